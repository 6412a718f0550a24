/*
 * Finds where chart annotations sit in the designer's diagram tree. GetAnnotationOwner maps an
 * annotation's anchor point to the chart, pane or series point that holds it.
 * GetAnnotationDiagramItemOwner turns that owner into a diagram item: it uses the chart item
 * itself, or asks the chart item's ItemFactory for the element's item.
 */
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraReports.UI;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	static class XRChartElementHelper {
		internal static DiagramItem GetAnnotationDiagramItemOwner(AnnotationDiagramItem annotationDiagramItem) {
			XRChartDiagramItem ownerItem = annotationDiagramItem.Chart;
			object annotationOwner = GetAnnotationOwner(annotationDiagramItem.XRObject);
			if (annotationOwner is XRChart)
				return ownerItem;
			return ownerItem.ItemFactory((ChartElement)annotationOwner);
		}
		internal static object GetAnnotationOwner(Annotation annotation) {
			AnnotationAnchorPoint anchorPoint = annotation.AnchorPoint;
			if (anchorPoint is ChartAnchorPoint)
				return (XRChart)(object)CommonUtils.FindChartContainer(anchorPoint);
			if (anchorPoint is PaneAnchorPoint)
				return ((IAnnotationCollection)((PaneAnchorPoint)anchorPoint).Pane.Annotations).Owner;
			if (anchorPoint is SeriesPointAnchorPoint)
				return ((IAnnotationCollection)((SeriesPointAnchorPoint)anchorPoint).SeriesPoint.Annotations).Owner;
			// Anchor points other than chart, pane and series point anchors are rejected.
			throw new System.InvalidOperationException();
		}
		internal static XRChartDiagramItem GetChartDiagramItem(IDiagramItem diagramItem) {
			// Recurses up through ParentItem until it reaches an XRChartDiagramItem.
			return diagramItem as XRChartDiagramItem ?? GetChartDiagramItem(diagramItem.ParentItem());
		}
	}
}
