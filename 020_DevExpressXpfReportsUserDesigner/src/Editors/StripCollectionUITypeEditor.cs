/*
 * Edits a chart's collection of strips. Each new entry is a Strip, named through
 * GetDisplayPropertyName and wrapped as a diagram item by the item factory of the owning chart,
 * which is found from the main component behind EditValue. The static constructor overrides the
 * default style key.
 */
using System;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraCharts;
using IDiagramItem = DevExpress.Diagram.Core.IDiagramItem;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
    public class StripCollectionUITypeEditor : DiagramItemCollectionUITypeEditor<ChartStripDiagramItem> {
        static StripCollectionUITypeEditor() {
            DependencyPropertyRegistrator<StripCollectionUITypeEditor>.New().OverrideDefaultStyleKey();
        }
        public override object CreateItem() {
            XRChartDiagramItem xrChartDiagramItem = GetOwnerByType<XRChartDiagramItem>(DiagramItemPropertiesProviderHelper<IDiagramItem>.GetMainComponent(EditValue));
            Func<ChartElement, Diagram.DiagramItem> itemFactory = xrChartDiagramItem.ItemFactory;
            // Unlike the axis editors, the factory result is returned without a cast.
            return itemFactory(new Strip() { Name = GetDisplayPropertyName("Strip ") });
        }
    }
}
