/*
 * Finds the report that owns a control. A DetailReportBand counts as its own report. For a diagram
 * item, the report is compared with the diagram's root item, or its model is looked up through the
 * root item's factory.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Diagram;
namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	public static class XRControlToReportExtensions {
		public static XtraReportBase GetReport(this XRControl control) {
			if(control is DetailReportBand) return (XtraReportBase)control;
			return control.Report;
		}
		public static IXRDiagramContainer GetReport(this XRControlDiagramItem xrItem) {
			var rootItem = XRDiagramItemBase.GetDiagram(xrItem).With(x => x.RootItem);
			// Returns null when the item has no diagram or the diagram has no root.
			if(rootItem == null) return null;
			XtraReportBase report = xrItem.XRObject.GetReport();
			if(report == rootItem.XRObject) return rootItem;
			if(report != rootItem.XRObject)
			return (IXRDiagramContainer) rootItem.Factory.GetModel(report);
			return rootItem;
		}
	}
}
