/*
 * Builds a WPF preview of a report page that shows only its watermark. A blank page with the
 * report's margins, paper kind, size and orientation is given a copy of the watermark. The page is
 * rendered to XAML and loaded back as a Canvas. The first TextBlock and the first Image found on
 * that canvas are then moved into a page-sized Grid that has a gray frame.
 */
using DevExpress.Xpf.Printing.Native;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraReports.UI;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtension{
	public static class ReportWatermarkPreviewHelper {
		public static FrameworkElement GetReportWatermarkPreview(this XtraReport report, Watermark watermark) {
			int pageMargin = 12;
			PSPage page = new PSPage(new ReadonlyPageData(report.Margins, new System.Drawing.Printing.Margins(), report.PaperKind, report.PageSize, report.Landscape));
			// The page receives a copy rather than the caller's watermark instance.
			Watermark wm = new Watermark();
			wm.CopyFrom(watermark);
			page.AssignWatermark(wm);
			var visualizer = new BrickPageVisualizer(XtraPrinting.XamlExport.TextMeasurementSystem.GDIPlus);
			var stream = visualizer.SaveToStream(page, 0, 0);
			var canvasPage = (Canvas)XamlReaderHelper.Load(stream);
			var place = new System.Windows.Controls.Grid {Height = report.PageSize.Height, Width = report.PageSize.Width};
			Border border = new Border();
			border.BorderBrush = Brushes.Gray;
			// A negative margin equal to the 12-unit thickness pushes the gray frame outside the
			// grid, so the inner area still matches the page size.
			border.Margin = new Thickness(-pageMargin, -pageMargin, -pageMargin, -pageMargin);
			border.BorderThickness = new Thickness(pageMargin);
			place.Children.Add(border);
			if(canvasPage.Children.Count == 0)
				return place;
			TextBlock textBlock = null;
			Image image = null;
			// Every canvas child is cast to Border. Only the first TextBlock and the first Image
			// are kept, and each is detached from its Border because a WPF element can have only
			// one parent.
			foreach(Border item in canvasPage.Children) {
				if(textBlock == null) {
					textBlock = item.Child as TextBlock;
					if(textBlock != null)
						item.Child = null;
				}
				if(image == null) {
					image = item.Child as Image;
					if(image != null)
						item.Child = null;
				}
			}
			if(image != null) {
				// Unless the image is clipped and not tiled, its fixed size is cleared to NaN
				// (auto) so it can fill the grid.
				if(watermark.ImageViewMode != ImageViewMode.Clip || watermark.ImageTiling) {
					image.Width = double.NaN;
					image.Height = double.NaN;
				}
				image.Margin = new Thickness(0, 0, 0, 0);
				place.Children.Add(image);
			}
			if(textBlock != null) {
				place.Children.Add(textBlock);
			}
			return place;
		}
	}
}
