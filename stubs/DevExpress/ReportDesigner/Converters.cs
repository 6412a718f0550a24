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
        public static float ToFloat(double value, double dpi) { return (float)(value * dpi / WpfDpi); }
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
