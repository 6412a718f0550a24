/*
 * Exposes a 2D axis's constant lines and strips as child elements of its diagram container. Both
 * collections are adapted into one list of chart elements, so either kind can appear under the
 * axis in the diagram.
 */
using System.Collections.Generic;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native;
using DevExpress.XtraCharts;
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public class ChartAxis2DDiagramItem<T> : XRChartElementDiagramContainer where T : Axis2D {
        public new T XRObject { get { return (T)base.XRObject; } }
        internal override IList<ChartElement> CreateElements() {
            var constantLines = ListAdapter<ConstantLine>.FromObjectList(XRObject.ConstantLines);
            var strips = ListAdapter<Strip>.FromObjectList(XRObject.Strips);
            // The adapters wrap the axis's own collections, so the result reflects the live
            // ConstantLines and Strips.
            var items = ListAdapter<ChartElement>.FromTwoLists<ConstantLine, Strip>(constantLines, strips);
            return items;
        }
    }
}
