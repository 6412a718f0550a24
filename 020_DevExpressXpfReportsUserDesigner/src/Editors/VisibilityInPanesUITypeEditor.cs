/*
 * Edits which panes of a 2D chart axis are visible, as an undoable designer operation. When
 * ReportModel changes, the editor reads the primary selection. If that selection is an axis, the
 * editor turns each entry of the axis's pane-visibility table into a PaneVisibleItem and publishes
 * the list as Items. SaveCommand runs one undo-manager transaction that applies Items back to the
 * axis. The axis item captured at selection time is shared between these two steps. The same
 * state-swapping method serves as both the redo and the undo step.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.Native;
    using DevExpress.Mvvm.UI;
    using DevExpress.Mvvm.UI.Interactivity;
    using DevExpress.Mvvm.UI.Native;
    using DevExpress.Utils;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Diagram;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Settings;
    using DevExpress.Xpf.Reports.UserDesigner.Editors.Native;
    using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
    using DevExpress.XtraCharts;
    using DevExpress.XtraCharts.Native;
    using DevExpress.XtraReports.UI;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class VisibilityInPanesUITypeEditor : Control {
        public static readonly DependencyProperty ReportModelProperty;
        public static readonly DependencyProperty ItemsProperty;
        static readonly DependencyPropertyKey ItemsPropertyKey;
        readonly ICommand saveCommand;
        /// <summary>
        /// OnReportModelChanged sets this field and Save reads it to get the axis finder. Save
        /// therefore relies on a ReportModel change having found an axis first.
        /// </summary>
        XRChartElementDiagramItem axisDiagramItem;
        static VisibilityInPanesUITypeEditor() {
            DependencyPropertyRegistrator<VisibilityInPanesUITypeEditor>.New()
                .Register(d => d.ReportModel, out ReportModelProperty, null, d => d.OnReportModelChanged())
                .RegisterReadOnly(d => d.Items, out ItemsPropertyKey, out ItemsProperty, null)
                .OverrideDefaultStyleKey();
        }
        public VisibilityInPanesUITypeEditor() {
            saveCommand = DelegateCommandFactory.Create(Save);
        }
        public ICommand SaveCommand {
            get { return saveCommand; }
        }
        public XtraReportDiagramItem ReportModel {
            get { return (XtraReportDiagramItem)GetValue(ReportModelProperty); }
            set { SetValue(ReportModelProperty, value); }
        }
        void OnReportModelChanged() {
            // With no model or no axis selected, the method returns early and Items keeps its
            // previous value. The field below is still overwritten, even when the result is null.
            if(ReportModel == null) return;
            axisDiagramItem = ReportModel.Diagram.PrimarySelection as XRChartElementDiagramItem;
            if(axisDiagramItem == null || !(axisDiagramItem.XRObject is Axis2D)) return;
            Axis2D axis = (Axis2D)axisDiagramItem.XRObject;
            List<PaneVisibleItem> tempItems = new List<PaneVisibleItem>();
            XRChartDiagramItem chart = axisDiagramItem.Chart;
            // Each entry maps a pane key to a boxed bool. Each item stores a finder for the pane's
            // diagram item, so the pane can be located again later through that finder.
            foreach(DictionaryEntry item in axis.VisibilityInPanes) {
                XYDiagramPaneBase pane = (XYDiagramPaneBase)item.Key;
                DiagramItemFinder finder = chart.ItemFactory(pane).GetFinder();
                tempItems.Add(new PaneVisibleItem(finder) { Visible = (bool)item.Value });
            }
            Items = tempItems;
        }
        public IEnumerable<PaneVisibleItem> Items {
            get { return (IEnumerable<PaneVisibleItem>)GetValue(ItemsProperty); }
            private set { SetValue(ItemsPropertyKey, value); }
        }
        void Save() {
            // Save records the axis finder and the edited Items as one state. ChangePaneVisibility
            // is passed as both the forward and the backward step, because each call returns the
            // state that reverses it.
            ReportModel.Diagram.UndoManager.Execute(transaction => {
                transaction.Execute(new PaneVisibilityState(axisDiagramItem.GetFinder(), Items), ChangePaneVisibility, ChangePaneVisibility, null);
            }, true);
        }
        /// <summary>
        /// The method snapshots the axis's current visibility first, then applies the incoming
        /// state, and returns the snapshot. Example: pane A is visible and the state says hidden.
        /// The call hides A and returns {A: visible}, and running it again with that result shows A
        /// and returns {A: hidden}.
        /// </summary>
        PaneVisibilityState ChangePaneVisibility(PaneVisibilityState state) {
            List<PaneVisibleItem> tempItems = new List<PaneVisibleItem>();
            // The axis is resolved through the finder on every call, not taken from the field this
            // local shadows. Undo and redo therefore act on whatever item the finder resolves at
            // that moment.
            XRChartElementDiagramItem axisDiagramItem = (XRChartElementDiagramItem)state.Finder.FindItem();
            Axis2D axis = (Axis2D)axisDiagramItem.XRObject;
            foreach(DictionaryEntry item in axis.VisibilityInPanes) {
                XYDiagramPaneBase pane = (XYDiagramPaneBase)item.Key;
                DiagramItemFinder finder = axisDiagramItem.Chart.ItemFactory(pane).GetFinder();
                tempItems.Add(new PaneVisibleItem(finder) { Visible = (bool)item.Value });
            }
            // This loop runs after the snapshot is built, so tempItems holds the values from
            // before the change.
            foreach(PaneVisibleItem item in state.Items)
                axis.SetVisibilityInPane(item.Visible, item.Pane);
            return new PaneVisibilityState(state.Finder, tempItems);
        }
        /// <summary>
        /// An immutable pair of the axis finder and the per-pane visibility list, handed back and
        /// forth between the undo manager and ChangePaneVisibility.
        /// </summary>
        class PaneVisibilityState {
            readonly DiagramItemFinder finder;
            readonly IEnumerable<PaneVisibleItem> items;
            public PaneVisibilityState(DiagramItemFinder finder, IEnumerable<PaneVisibleItem> items) {
                this.finder = finder;
                this.items = items;
            }
            public DiagramItemFinder Finder {
                get { return finder; }
            }
            public IEnumerable<PaneVisibleItem> Items {
                get { return items; }
            }
        }
    }
}
