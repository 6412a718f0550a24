/*
 * Adds the axis's scale breaks to the constant lines and strips that the 2D base already supplies.
 * The result is one combined list of child elements for the axis container.
 */
using System.Collections.Generic;
using DevExpress.Mvvm.Native;
using DevExpress.XtraCharts;
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
    public class ChartAxisDiagramItem<T> : ChartAxis2DDiagramItem<T> where T : Axis {
        public new T XRObject { get { return base.XRObject; } }
        internal override IList<ChartElement> CreateElements() {
            var items = base.CreateElements();
            var scaleBreaks = ListAdapter<ScaleBreak>.FromObjectList(XRObject.ScaleBreaks);
            // Scale breaks are passed as the first list and the base elements as the second.
            items = ListAdapter<ChartElement>.FromTwoLists<ScaleBreak, ChartElement>(scaleBreaks, items);
            return items;
        }
    }
}
