/*
 * Edits the sub-bands of a report band. New entries are SubBand components wrapped by the report
 * diagram's item factory. The IsEditorItem filter keeps band-controls container items out of the
 * list, and the static constructor overrides the default style key.
 */
using System;
using System.ComponentModel;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using IDiagramItem = DevExpress.Diagram.Core.IDiagramItem;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
    public class SubBandCollectionUITypeEditor : DiagramItemCollectionUITypeEditor<SubBandDiagramItem> {
        static SubBandCollectionUITypeEditor() {
            DependencyPropertyRegistrator<SubBandCollectionUITypeEditor>.New().OverrideDefaultStyleKey();
        }
        public override object CreateItem() {
            // The item comes from ReportModel's diagram factory instead of an owner found through
            // EditValue.
            return ReportModel.Diagram.ItemFactory((IComponent)new SubBand());
        }
        public override Predicate<IMultiModel> IsEditorItem {
            get {
                return item => {
                    var subBand = SelectionModelHelper<IDiagramItem, Diagram.DiagramItem>.GetUnderlyingItem(item) as SubBandDiagramItem;
                    // Only BandControlsContainerDiagramItem entries are excluded. An item that is
                    // not a SubBandDiagramItem gives null here, so it is still accepted.
                    return !(subBand is BandControlsContainerDiagramItem);
                };
            }
        }
    }
}
