/*
 * Gives the diagram item a typed view of a 3D chart axis.
 */
using DevExpress.Xpf.Diagram;
using DevExpress.XtraCharts;
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public class ChartAxis3DDiagramItem : XRChartElementDiagramItem {
        public new Axis3D XRObject { get { return (Axis3D)base.XRObject; } }
    }
}
