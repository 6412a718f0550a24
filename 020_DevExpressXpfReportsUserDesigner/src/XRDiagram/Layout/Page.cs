/*
 * Describes a report page with immutable values: size, paper kind, paper and printer names,
 * orientation and DPI. Each Set method returns a new Page, and it recomputes the size only when
 * the paper kind requires it. Standard paper kinds take their size from the printing library at
 * the page's DPI, while custom pages keep and scale their own size. PageSize is stored unrotated,
 * and PageWidth and PageHeight swap its dimensions for landscape pages.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout {
    using System;
    using System.Drawing;
    using System.Drawing.Printing;
    using DevExpress.XtraReports.UI;
    public class Page {
        /// <summary>
        /// Letter paper at the default report page size, portrait, DPI 100, with empty paper and
        /// printer names.
        /// </summary>
        public static readonly Page Default = new Page(XtraReport.DefaultPageSize, PaperKind.Letter, "", "", false, 100f);
        public readonly Size PageSize;
        public readonly PaperKind PaperKind;
        public readonly string PaperName;
        public readonly string PrinterName;
        public readonly float Dpi;
        public readonly bool Landscape;
        public Page(Size pageSize, PaperKind paperKind, string paperName, string printerName, bool landscape, float dpi) {
            PageSize = pageSize;
            PaperKind = paperKind;
            PaperName = paperName;
            PrinterName = printerName;
            Dpi = dpi;
            Landscape = landscape;
        }
        public int PageWidth { get { return Landscape ? PageSize.Height : PageSize.Width; } }
        public int PageHeight { get { return Landscape ? PageSize.Width : PageSize.Height; } }
        /// <summary>
        /// A new size is accepted only for custom paper. Standard kinds keep their current size.
        /// </summary>
        public Page SetPageSize(Size pageSize) {
            var size = this.PaperKind == PaperKind.Custom ? pageSize : this.PageSize;
            return new Page(size, PaperKind, this.PaperName, PrinterName, Landscape, Dpi);
        }
        /// <summary>
        /// This applies only to custom paper. Because the stored size is unrotated, a landscape
        /// page writes the width into the stored height. Example: a landscape 850x1100 page given
        /// width 1200 becomes 850x1200, and PageWidth then returns 1200.
        /// </summary>
        public Page SetPageWidth(int pageWidth) {
            var size = this.PaperKind != PaperKind.Custom ? PageSize : Landscape ? new Size(PageSize.Width, pageWidth) : new Size(pageWidth, PageSize.Height);
            return new Page(size, PaperKind, PaperName, PrinterName, Landscape, Dpi);
        }
        /// <summary>
        /// This mirrors SetPageWidth: a landscape custom page writes the height into the stored
        /// width.
        /// </summary>
        public Page SetPageHeight(int pageHeight) {
            var size = this.PaperKind != PaperKind.Custom ? PageSize : Landscape ? new Size(pageHeight, PageSize.Height) : new Size(PageSize.Width, pageHeight);
            return new Page(size, PaperKind, PaperName, PrinterName, Landscape, Dpi);
        }
        /// <summary>
        /// Switching to custom keeps the current size. Any other kind looks up that kind's standard
        /// size at the current DPI.
        /// </summary>
        public Page SetPaperKind(PaperKind paperKind) {
            var size = paperKind == PaperKind.Custom ? this.PageSize : DevExpress.XtraPrinting.Native.PageSizeInfo.GetPageSize(paperKind, Dpi);
            return new Page(size, paperKind, this.PaperName, PrinterName, Landscape, Dpi);
        }
        /// <summary>
        /// The printer is asked for the named paper size only when the page is not custom and both
        /// names are non-empty. The current size is passed as the default. The result is converted
        /// from 100 units per inch to the page's DPI. Otherwise the size is kept.
        /// </summary>
        public Page SetPaperName(string paperName) {
            var size = PaperKind == PaperKind.Custom || string.IsNullOrEmpty(PrinterName) || string.IsNullOrEmpty(paperName)
                ? this.PageSize
                : DevExpress.XtraPrinting.GraphicsUnitConverter.Convert(DevExpress.XtraPrinting.Native.PageSizeInfo.GetPageSize(paperName, PrinterName, PageSize), 100f, Dpi);
            return new Page(size, PaperKind, paperName, PrinterName, Landscape, Dpi);
        }
        public Page SetPrinterName(string printerName) { return new Page(this.PageSize, PaperKind, this.PaperName, printerName, Landscape, Dpi); }
        /// <summary>
        /// A custom size is scaled from the old DPI to the new one. A standard kind looks up its
        /// size again at the new DPI.
        /// </summary>
        public Page SetDpi(float dpi) {
            var size = PaperKind == PaperKind.Custom 
                ? DevExpress.XtraPrinting.GraphicsUnitConverter.Convert(this.PageSize, Dpi, dpi)
                : DevExpress.XtraPrinting.Native.PageSizeInfo.GetPageSize(PaperKind, dpi);
            return new Page(size, PaperKind, PaperName, PrinterName, Landscape, dpi);
        }
        public Page SetLandscape(bool landscape) { return new Page(this.PageSize, PaperKind, this.PaperName, PrinterName, landscape, Dpi); }
    }
}
