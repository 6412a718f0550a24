/*
 * Diagram item that also exposes read-only ReportElementLayoutProperties describing its layout
 * settings.
 */
using DevExpress.Diagram.Core;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	public interface IReportElementDiagramItem : IDiagramItem {
		ReportElementLayoutProperties LayoutProperties { get; }
	}
}
