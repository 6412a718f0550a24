// Stand-in for DevExpress WPF helpers the report designer uses: the super tip control and DX image lookup
// (DevExpress.Xpf.Core), image source and DX image helpers (Xpf.Core.Native), bar item collections and separators
// (Xpf.Bars), the keyboard modifier helper (Xpf.Editors.Helpers), the custom dialog service (Xpf.Editors.DialogService),
// the code view's command provider and view model command names (Xpf.CodeView), and the print preview's page
// visualizer and XAML reader (Xpf.Printing.Native). Plain: images are made lazily from their URIs and pages are
// not drawn.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DevExpress.Xpf.Core
{
    public class SuperTipControl : Control
    {
    }

    /// <summary>A DevExpress image by its file name.</summary>
    public class DXImageInfo
    {
        public DXImageInfo(string imageName) { ImageName = imageName; }

        public string ImageName { get; private set; }

        public Uri MakeUri() { return new Uri("pack://application:,,,/DevExpress.Xpf;component/Images/" + ImageName, UriKind.Absolute); }
    }

    public class DXImageConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) { return sourceType == typeof(string); }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is string ? new DXImageInfo((string)value) : base.ConvertFrom(context, culture, value);
        }
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public static class ImageSourceHelper
    {
        /// <summary>The image at the URI, read when it is first drawn.</summary>
        public static ImageSource GetImageSource(Uri uri)
        {
            if (uri == null)
                return null;
            var image = new BitmapImage();
            image.BeginInit();
            image.CreateOptions = BitmapCreateOptions.DelayCreation;
            image.UriSource = uri;
            image.EndInit();
            return image;
        }
    }

    public static class DXImageHelper
    {
        /// <summary>A DevExpress image by its path among the DevExpress images.</summary>
        public static ImageSource GetImageSource(string path)
        {
            return ImageSourceHelper.GetImageSource(new DXImageInfo(path).MakeUri());
        }
    }
}

namespace DevExpress.Xpf.Bars
{
    public class BarItemCollection : ObservableCollection<BarItem>
    {
    }

    public class BarItemSeparator : BarItem
    {
    }
}

namespace DevExpress.Xpf.Editors.Helpers
{
    public static class ModifierKeysHelper
    {
        public static ModifierKeys GetKeyboardModifiers() { return Keyboard.Modifiers; }
    }
}

namespace DevExpress.Xpf.Editors.DialogService
{
    /// <summary>Shows a dialog with the given title over the view model; true when the user accepts it.</summary>
    public interface ICustomDialogService
    {
        bool ShowDialog(string title, object viewModel);
    }
}

namespace DevExpress.Xpf.CodeView
{
    /// <summary>The commands of a code editor, by their names.</summary>
    public interface ICommandBindingProvider
    {
        object this[string commandName] { get; }
    }
}

namespace DevExpress.Xpf.CodeView.Editing
{
    public class EditingViewModel
    {
        public const string nameofCutToClipboard = "CutToClipboard";
        public const string nameofInsertFromClipboard = "InsertFromClipboard";
    }
}

namespace DevExpress.Xpf.CodeView.Selection
{
    public interface ISelectionViewModel
    {
    }

    public class SelectionViewModel : ISelectionViewModel
    {
        public const string nameofCopySelectedText = "CopySelectedText";
    }
}

namespace DevExpress.Xpf.Printing.Native
{
    using DevExpress.XtraPrinting.Native;
    using DevExpress.XtraPrinting.XamlExport;

    /// <summary>Turns a printed page into XAML; pages are not drawn here, so the XAML is an empty canvas.</summary>
    public class BrickPageVisualizer
    {
        public BrickPageVisualizer(TextMeasurementSystem textMeasurementSystem) { }

        public Stream SaveToStream(PSPage page, int pageIndex, int pageCount)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes("<Canvas xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" />"));
        }
    }

    public static class XamlReaderHelper
    {
        public static object Load(Stream stream) { return System.Windows.Markup.XamlReader.Load(stream); }
    }
}
