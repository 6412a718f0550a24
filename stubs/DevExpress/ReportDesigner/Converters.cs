// Stand-in for helpers of the DevExpress WPF report designer (DevExpress.Xpf.ReportDesigner,
// DevExpress.Xpf.Reports.UserDesigner.Native) that the part's own classes use: converting report units to and
// from WPF units, the measure units' resolutions, turning System.Drawing images into WPF image sources, and the
// markup extension that provides a new converter. Small working replacements.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Utils;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Thickness = System.Windows.Thickness;

namespace DevExpress.Xpf.Reports.UserDesigner.Native
{
    /// <summary>
    /// Converts between report units (a resolution in dots per inch) and WPF units (96 a inch).
    /// </summary>
    public static class BoundsConverter
    {
        const double WpfDpi = 96.0;

        public static double ToDouble(float value, double dpi) { return value * WpfDpi / dpi; }
        public static double ToDouble(int value, double dpi) { return value * WpfDpi / dpi; }
        public static float ToFloat(this double value, double dpi) { return (float)(value * dpi / WpfDpi); }
        public static int ToInt(double value, double dpi) { return (int)Math.Round(value * dpi / WpfDpi); }
        public static Size ToSize(SizeF size, double dpi) { return new Size(ToDouble(size.Width, dpi), ToDouble(size.Height, dpi)); }
        public static SizeF ToSizeF(Size size, double dpi) { return new SizeF(ToFloat(size.Width, dpi), ToFloat(size.Height, dpi)); }
        public static Point ToPoint(PointF point, double dpi) { return new Point(ToDouble(point.X, dpi), ToDouble(point.Y, dpi)); }
        public static Point ToPoint(PointFloat point, double dpi) { return new Point(ToDouble(point.X, dpi), ToDouble(point.Y, dpi)); }
        public static PointFloat ToPointFloat(Point point, double dpi) { return new PointFloat(ToFloat(point.X, dpi), ToFloat(point.Y, dpi)); }
        public static Thickness ToThickness(Margins margins, double dpi) { return new Thickness(ToDouble(margins.Left, dpi), ToDouble(margins.Top, dpi), ToDouble(margins.Right, dpi), ToDouble(margins.Bottom, dpi)); }
        public static Margins ToMargins(Thickness thickness, double dpi) { return new Margins(ToInt(thickness.Left, dpi), ToInt(thickness.Right, dpi), ToInt(thickness.Top, dpi), ToInt(thickness.Bottom, dpi)); }
    }

    /// <summary>A unit of measure and its resolution in dots per inch.</summary>
    public sealed class MeasureUnits
    {
        public static readonly MeasureUnits Inches = new MeasureUnits(100f);
        public static readonly MeasureUnits Millimeters = new MeasureUnits(254f);
        public static readonly MeasureUnits Pixels = new MeasureUnits(96f);

        MeasureUnits(float dpi) { Dpi = dpi; }

        public float Dpi { get; private set; }
    }

    public static class WinImageHelper
    {
        /// <summary>The image as a WPF image source, through PNG.</summary>
        public static ImageSource GetImageSource(Image image)
        {
            if (image == null)
                return null;
            var stream = new MemoryStream();
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Position = 0;
            var result = new BitmapImage();
            result.BeginInit();
            result.StreamSource = stream;
            result.CacheOption = BitmapCacheOption.OnLoad;
            result.EndInit();
            return result;
        }
    }

    /// <summary>A markup extension that gives a new T.</summary>
    public abstract class MarkupExtension<T> : MarkupExtension where T : new()
    {
        public override object ProvideValue(IServiceProvider serviceProvider) { return new T(); }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.Native
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Data;
    using DevExpress.XtraCharts;
    using DevExpress.XtraReports;

    /// <summary>A value converter made of two functions; without the second one it converts one way only.</summary>
    public static class GenericValueConverter
    {
        public static IValueConverter Create<TSource, TTarget>(Func<TSource, TTarget> convert, Func<TTarget, TSource> convertBack)
        {
            return new Converter<TSource, TTarget>(convert, convertBack);
        }

        class Converter<TSource, TTarget> : IValueConverter
        {
            readonly Func<TSource, TTarget> convert;
            readonly Func<TTarget, TSource> convertBack;

            public Converter(Func<TSource, TTarget> convert, Func<TTarget, TSource> convertBack)
            {
                this.convert = convert;
                this.convertBack = convertBack;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) { return convert((TSource)value); }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (convertBack == null)
                    throw new NotSupportedException();
                return convertBack((TTarget)value);
            }
        }
    }

    /// <summary>
    /// For a binding that writes a designer value to a report object: a value of the wrong type (an editor's
    /// value before it is committed) is not written; the object's current value is written instead.
    /// </summary>
    public static class IncorrectValuePreventer
    {
        public static IValueConverter Create<T>(Func<T> getCurrentValue) { return new Converter<T>(getCurrentValue); }

        class Converter<T> : IValueConverter
        {
            readonly Func<T> getCurrentValue;

            public Converter(Func<T> getCurrentValue) { this.getCurrentValue = getCurrentValue; }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) { return value; }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value is T ? value : getCurrentValue();
            }
        }
    }

    /// <summary>Converts between System.Drawing colours (report side) and WPF colours (designer side).</summary>
    public class DrawingColorToMediaColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var color = (System.Drawing.Color)value;
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var color = (System.Windows.Media.Color)value;
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }

    /// <summary>Keeps one wrapper object for each key object, for as long as the key lives.</summary>
    public class WrappersManager<TKey, TWrapper> where TKey : class where TWrapper : class
    {
        readonly ConditionalWeakTable<TKey, TWrapper> wrappers = new ConditionalWeakTable<TKey, TWrapper>();

        public TWrapper Wrap(TKey key, Func<TKey, TWrapper> createWrapper)
        {
            return wrappers.GetValue(key, x => createWrapper(x));
        }
    }

    /// <summary>A report's scripts with their language.</summary>
    public class ScriptContent
    {
        public ScriptContent(ScriptLanguage language, string script)
        {
            Language = language;
            Script = script;
        }

        public ScriptLanguage Language { get; private set; }
        public string Script { get; private set; }
    }

    /// <summary>A value read and written through assigned functions, that tells when it changed.</summary>
    public class Observable<T>
    {
        Func<T> getValue;
        Action<T> setValue;

        public void Assign(Func<T> getValue, Action<T> setValue)
        {
            this.getValue = getValue;
            this.setValue = setValue;
            RaiseValueChanged();
        }

        public T Value
        {
            get { return getValue == null ? default(T) : getValue(); }
            set { setValue?.Invoke(value); }
        }

        public event EventHandler ValueChanged;

        public void RaiseValueChanged() { ValueChanged?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>The palettes of a chart's palette repository, as the palettes editor edits them.</summary>
    public class PaletteCollection : IList<Palette>, IList
    {
        readonly PaletteRepository repository;

        public PaletteCollection(PaletteRepository repository) { this.repository = repository; }

        public Palette this[int index] { get { return repository[index]; } set { repository[index] = value; } }
        object IList.this[int index] { get { return this[index]; } set { this[index] = (Palette)value; } }
        public int Count { get { return repository.Count; } }
        public bool IsReadOnly { get { return false; } }
        bool IList.IsFixedSize { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        bool ICollection.IsSynchronized { get { return false; } }
        public void Add(Palette item) { repository.Add(item); }
        int IList.Add(object value) { Add((Palette)value); return Count - 1; }
        public void Clear() { repository.RemoveAll(x => !x.Predefined); }
        public bool Contains(Palette item) { return repository.Contains(item); }
        bool IList.Contains(object value) { return Contains(value as Palette); }
        public void CopyTo(Palette[] array, int arrayIndex) { repository.CopyTo(array, arrayIndex); }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)repository).CopyTo(array, index); }
        public IEnumerator<Palette> GetEnumerator() { return repository.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public int IndexOf(Palette item) { return repository.IndexOf(item); }
        int IList.IndexOf(object value) { return IndexOf(value as Palette); }
        public void Insert(int index, Palette item) { repository.Insert(index, item); }
        void IList.Insert(int index, object value) { Insert(index, (Palette)value); }
        public bool Remove(Palette item) { return !item.Predefined && repository.Remove(item); }
        void IList.Remove(object value) { Remove(value as Palette); }
        public void RemoveAt(int index) { Remove(this[index]); }
    }

    /// <summary>A palette as the palette lists show it: its name and colours.</summary>
    public class PaletteViewModel
    {
        public PaletteViewModel(Palette palette)
        {
            Palette = palette;
            Colors = palette.Cast<PaletteEntry>().Select(x => System.Windows.Media.Color.FromArgb(x.Color.A, x.Color.R, x.Color.G, x.Color.B)).ToArray();
        }

        public Palette Palette { get; private set; }
        public string Name { get { return Palette.DisplayName; } }
        public System.Windows.Media.Color[] Colors { get; private set; }
    }

    public static class PaletteHelper
    {
        public static IEnumerable<PaletteViewModel> GetPaletteViewModels(PaletteRepository repository)
        {
            return repository.Select(x => new PaletteViewModel(x)).ToArray();
        }

        /// <summary>Where a user palette goes among the user palettes: in name order.</summary>
        public static int GetInsertIndex(PaletteRepository repository, Palette palette)
        {
            return repository.Where(x => !x.Predefined).Count(x => string.CompareOrdinal(x.Name, palette.Name) < 0);
        }
    }

    /// <summary>The tree of nodes a hierarchical list shows, with the templates of its items.</summary>
    public class HierarchyCollectionViewSource
    {
        public IEnumerable Items { get; set; }
    }

    public static class StatusInfoHelper
    {
        /// <summary>What the status bar shows for the selected model: the report object's type and name.</summary>
        public static object GetStatusInfo(object model)
        {
            var item = model as DevExpress.Xpf.Reports.UserDesigner.XRDiagram.IXRDiagramItem;
            var component = item == null ? null : item.XRObject as System.ComponentModel.IComponent;
            if (component == null)
                return null;
            string name = component.Site == null ? null : component.Site.Name;
            return string.IsNullOrEmpty(name) ? component.GetType().Name : component.GetType().Name + " " + name;
        }
    }
}
