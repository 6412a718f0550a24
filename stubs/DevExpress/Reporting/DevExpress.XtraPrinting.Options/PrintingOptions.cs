// Stands in for the option and drawing types of DevExpress XtraPrinting (DevExpress.Printing.Core): export
// options, paddings, alignment, watermarks, shapes, bar codes and their helpers, as the report designer uses
// them. Plain: properties keep their values; nothing is exported or drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;

namespace DevExpress.XtraPrinting
{
    public enum TextAlignment
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 4,
        MiddleLeft = 16,
        MiddleCenter = 32,
        MiddleRight = 64,
        BottomLeft = 256,
        BottomCenter = 512,
        BottomRight = 1024,
        TopJustify = 2048,
        MiddleJustify = 4096,
        BottomJustify = 8192,
    }

    public enum BorderDashStyle { Solid, Dash, Dot, DashDot, DashDotDot, Double }

    [Flags]
    public enum BorderSide
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        All = Left | Top | Right | Bottom,
    }

    public struct PaddingInfo
    {
        public PaddingInfo(int left, int right, int top, int bottom) : this() { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }

    public class ExportOptionsBase { }

    public class PageByPageExportOptionsBase : ExportOptionsBase
    {
        public string PageRange { get; set; } = string.Empty;
    }

    public class HtmlExportOptionsBase : PageByPageExportOptionsBase
    {
        public int PageBorderWidth { get; set; } = 1;
    }

    public class HtmlExportOptions : HtmlExportOptionsBase { }
    public class MhtExportOptions : HtmlExportOptionsBase { }
    public class XlsxExportOptions : ExportOptionsBase { }
    public class TextExportOptions : ExportOptionsBase { }
    public class RtfExportOptions : PageByPageExportOptionsBase { }

    public class PdfExportOptions : PageByPageExportOptionsBase
    {
        public string NeverEmbeddedFonts { get; set; } = string.Empty;
    }

    public class ImageExportOptions : PageByPageExportOptionsBase
    {
        public int PageBorderWidth { get; set; } = 1;
    }

    public class NativeFormatOptions { }
    public class PdfDocumentOptions { }
    public class PdfPasswordSecurityOptions { }
    public class PrintPreviewOptions { }
    public class PrinterSettingsUsing { }
    public class RecipientCollection : List<Recipient> { }
    public class Recipient { }

    /// <summary>Dots per inch of the document units.</summary>
    public static class GraphicsDpi
    {
        public const float Pixel = 96f;
        public const float Inch = 1f;
        public const float HundredthsOfAnInch = 100f;
        public const float TenthsOfAMillimeter = 254f;
        public const float Document = 300f;
        public const float Point = 72f;
    }

    public static class GraphicsUnitConverter
    {
        public static float Convert(float value, float fromDpi, float toDpi) { return value * toDpi / fromDpi; }

        public static Size Convert(Size size, float fromDpi, float toDpi)
        {
            return new Size((int)Math.Round(Convert(size.Width, fromDpi, toDpi)), (int)Math.Round(Convert(size.Height, fromDpi, toDpi)));
        }
    }

    public class PrintingSystemBase : Component { }
}

namespace DevExpress.XtraPrinting.Drawing
{
    public class Watermark
    {
        public string Text { get; set; } = string.Empty;
        public Image Image { get; set; }
        public ImageViewMode ImageViewMode { get; set; } = ImageViewMode.Clip;
        public bool ImageTiling { get; set; }
        public string PageRange { get; set; } = string.Empty;
        public int TextTransparency { get; set; } = 50;
        public int ImageTransparency { get; set; }

        public void CopyFrom(Watermark watermark)
        {
            Text = watermark.Text;
            Image = watermark.Image;
            ImageViewMode = watermark.ImageViewMode;
            ImageTiling = watermark.ImageTiling;
            PageRange = watermark.PageRange;
            TextTransparency = watermark.TextTransparency;
            ImageTransparency = watermark.ImageTransparency;
        }
    }

    public class PageWatermark : Watermark { }
    public enum ImageViewMode
    {
        Clip,
        Stretch,
        Zoom,
    }
}

namespace DevExpress.XtraPrinting.Shape
{
    public abstract class ShapeBase
    {
        public abstract string ShapeName { get; }
    }

    public class ShapeRectangle : ShapeBase { public override string ShapeName { get { return "Rectangle"; } } }
    public class ShapeEllipse : ShapeBase { public override string ShapeName { get { return "Ellipse"; } } }
    public class ShapeLine : ShapeBase { public override string ShapeName { get { return "Line"; } } }

    /// <summary>A shape with the angle it is turned by.</summary>
    public class RotatedShape
    {
        public RotatedShape(ShapeBase shape) : this(shape, 0) { }
        public RotatedShape(ShapeBase shape, int angle) { Shape = shape; Angle = angle; }

        public ShapeBase Shape { get; private set; }
        public int Angle { get; set; }
        public bool HasAngle { get { return true; } }
    }
}

namespace DevExpress.XtraPrinting.Shape.Native
{
    using DevExpress.XtraPrinting.Shape;

    public enum ShapeId
    {
        Rectangle,
        Ellipse,
        Line,
    }

    public static class ShapeFactory
    {
        public static readonly ShapeId[] ShapeNamesIds = (ShapeId[])Enum.GetValues(typeof(ShapeId));

        /// <summary>One sample image a shape id, in the order of ShapeNamesIds: a blank 16x16 picture each.</summary>
        public static readonly ImageCollection SampleImages = new ImageCollection(ShapeNamesIds.Select(x => (Image)new Bitmap(16, 16)).ToList());

        public static RotatedShape Create(ShapeId id)
        {
            switch (id)
            {
                case ShapeId.Ellipse: return new RotatedShape(new ShapeEllipse());
                case ShapeId.Line: return new RotatedShape(new ShapeLine());
                default: return new RotatedShape(new ShapeRectangle());
            }
        }
    }

    public class ImageCollection
    {
        public ImageCollection(IList<Image> images) { Images = images; }
        public IList<Image> Images { get; private set; }
    }
}

namespace DevExpress.XtraPrinting.BarCode
{
    public abstract class BarCodeGeneratorBase { }
    public class Code128Generator : BarCodeGeneratorBase { }
    public class Code39Generator : BarCodeGeneratorBase { }
    public class QRCodeGenerator : BarCodeGeneratorBase { }

    public enum BarCodeSymbology
    {
        Code128,
        Code39,
        QRCode,
    }
}

namespace DevExpress.XtraPrinting.BarCode.Native
{
    public static class BarCodeGeneratorFactory
    {
        public static BarCodeGeneratorBase Create(BarCodeSymbology symbology)
        {
            switch (symbology)
            {
                case BarCodeSymbology.Code39: return new Code39Generator();
                case BarCodeSymbology.QRCode: return new QRCodeGenerator();
                default: return new Code128Generator();
            }
        }
    }
}

namespace DevExpress.XtraPrinting.Localization
{
    public enum PreviewStringId
    {
        None,
    }

    public static class PreviewLocalizer
    {
        public static string GetString(PreviewStringId id) { return id == PreviewStringId.None ? "(none)" : id.ToString(); }
    }
}

namespace DevExpress.XtraPrinting.Design
{
    using DevExpress.XtraPrinting.Drawing;

    /// <summary>Shows a watermark as its text, or "(Image)" or "(none)".</summary>
    public class WatermarkConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            var watermark = value as Watermark;
            if (destinationType == typeof(string) && watermark != null)
                return !string.IsNullOrEmpty(watermark.Text) ? watermark.Text : watermark.Image != null ? "(Image)" : "(none)";
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

namespace DevExpress.XtraPrinting.Native
{
    using DevExpress.XtraPrinting.Drawing;

    public static class StringHelper
    {
        /// <summary>Throws ArgumentNullException or FormatException when the format string is not valid.</summary>
        public static void ValidateFormatString(string format)
        {
            if (format == null)
                throw new ArgumentNullException("format");
            string.Format(format, new object[10]);
        }
    }

    public static class PageSizeInfo
    {
        static readonly Dictionary<PaperKind, Size> sizes = new Dictionary<PaperKind, Size>
        {
            { PaperKind.Letter, new Size(850, 1100) },
            { PaperKind.Legal, new Size(850, 1400) },
            { PaperKind.A4, new Size(827, 1169) },
            { PaperKind.A3, new Size(1169, 1654) },
            { PaperKind.A5, new Size(583, 827) },
            { PaperKind.Executive, new Size(725, 1050) },
        };

        /// <summary>The paper's size in the given units a inch; sizes are known for the common kinds, others are Letter.</summary>
        public static Size GetPageSize(PaperKind kind, float dpi)
        {
            Size size;
            if (!sizes.TryGetValue(kind, out size))
                size = sizes[PaperKind.Letter];
            return GraphicsUnitConverter.Convert(size, 100f, dpi);
        }

        /// <summary>A named paper of a printer; no printers are known, so the given size.</summary>
        public static Size GetPageSize(string paperName, string printerName, Size defaultSize) { return defaultSize; }
    }

    public class ReadonlyPageData
    {
        public ReadonlyPageData(Margins margins, Margins minMargins, PaperKind paperKind, Size pageSize, bool landscape)
        {
            Margins = margins;
            MinMargins = minMargins;
            PaperKind = paperKind;
            PageSize = pageSize;
            Landscape = landscape;
        }

        public Margins Margins { get; private set; }
        public Margins MinMargins { get; private set; }
        public PaperKind PaperKind { get; private set; }
        public Size PageSize { get; private set; }
        public bool Landscape { get; private set; }
    }

    public class PSPage
    {
        public PSPage(ReadonlyPageData pageData) { PageData = pageData; }
        public ReadonlyPageData PageData { get; private set; }
        public Watermark Watermark { get; private set; }
        public void AssignWatermark(Watermark watermark) { Watermark = watermark; }
    }
}

namespace DevExpress.XtraPrinting.XamlExport
{
    public enum TextMeasurementSystem
    {
        GDIPlus,
        DirectWrite,
    }
}
