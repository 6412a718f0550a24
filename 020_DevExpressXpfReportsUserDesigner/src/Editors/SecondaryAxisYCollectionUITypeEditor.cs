/*
 * Edits a chart's collection of secondary Y axes. Each new entry is a SecondaryAxisY, named
 * through GetDisplayPropertyName and wrapped as a diagram item by the item factory of the owning
 * chart. The static constructor overrides the default style key so the control uses its own style.
 */
using System;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraCharts;
using IDiagramItem = DevExpress.Diagram.Core.IDiagramItem;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
    public class SecondaryAxisYCollectionUITypeEditor : DiagramItemCollectionUITypeEditor<ChartAxisDiagramItem<SecondaryAxisY>> {
        static SecondaryAxisYCollectionUITypeEditor() {
            DependencyPropertyRegistrator<SecondaryAxisYCollectionUITypeEditor>.New().OverrideDefaultStyleKey();
        }
        public override object CreateItem() {
            // The chart item is found from the main component behind EditValue. The factory result
            // is cast, so the factory must return a ChartAxisDiagramItem<SecondaryAxisY> for this
            // axis or the cast throws.
            XRChartDiagramItem xrChartDiagramItem = GetOwnerByType<XRChartDiagramItem>(DiagramItemPropertiesProviderHelper<IDiagramItem>.GetMainComponent(EditValue));
            Func<ChartElement, Diagram.DiagramItem> itemFactory = xrChartDiagramItem.ItemFactory;
            return (ChartAxisDiagramItem<SecondaryAxisY>)itemFactory(new SecondaryAxisY() { Name = GetDisplayPropertyName("Secondary AxisY ") });
        }
    }
}
