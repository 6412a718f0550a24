/*
 * Wraps diagram transactions in steps that restore the selection, the init state or the selection
 * properties when the transaction is done, undone or redone. RestoreSelectionInfo picks which
 * items to reselect after the action: none, the selection current when the helper is created, or a
 * given array. Each helper passes WrappedExecuteHelper two callbacks that each record a
 * transaction step. For selection restore, the first step reselects the selection current when it
 * is recorded, but only on undo. The second reselects the chosen items, but only on do and redo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Utils;
using DevExpress.Internal;
namespace DevExpress.Diagram.Core.Native {
    public abstract class RestoreSelectionInfo {
        /// <summary>
        /// A null result means no selection is restored, because RestoreSelection skips null
        /// finders.
        /// </summary>
        internal abstract IDiagramItem[] GetRestoreSelectionItems(IDiagramControl diagram);
        public static readonly RestoreSelectionInfo NoRestore = new NoRestoreSelectionInfo();
        public static readonly RestoreSelectionInfo RestoreSelectedItems = new RestoreSelectedItemsInfo();
        public static RestoreSelectionInfo RestoreSpecificItems(IDiagramItem[] items) {
            return new RestoreSpecificItemsInfo(items);
        }
        /// <summary>
        /// The private constructor lets only the nested classes derive, so the set of strategies is
        /// closed.
        /// </summary>
        RestoreSelectionInfo() {
        }
        sealed class NoRestoreSelectionInfo : RestoreSelectionInfo {
            internal override IDiagramItem[] GetRestoreSelectionItems(IDiagramControl diagram) {
                return null;
            }
        }
        sealed class RestoreSelectedItemsInfo : RestoreSelectionInfo {
            internal override IDiagramItem[] GetRestoreSelectionItems(IDiagramControl diagram) {
                // ToArray takes a snapshot, so later selection changes do not alter the result.
                return diagram.SelectedItems.ToArray();
            }
        }
        sealed class RestoreSpecificItemsInfo : RestoreSelectionInfo {
            readonly IDiagramItem[] items;
            public RestoreSpecificItemsInfo(IDiagramItem[] items) {
                this.items = items;
            }
            internal override IDiagramItem[] GetRestoreSelectionItems(IDiagramControl diagram) {
                return items;
            }
        }
    }
    public static class ExecuteWithSelectionRestoreHelper {
        public static WrappedExecuteHelper Create(IDiagramControl diagram, bool allowMerge = false, RestoreSelectionInfo restoreSelectionInfo = null, ITransactionBase rootTransaction = null) {
            // Resolved when Create is called, so the default RestoreSelectedItems captures the
            // selection before the action runs.
            var items = (restoreSelectionInfo ?? RestoreSelectionInfo.RestoreSelectedItems).GetRestoreSelectionItems(diagram);
            // The IsInDiagram filter runs when the second step is recorded, so items the action
            // removed are left out of the restored selection.
            return new WrappedExecuteHelper(diagram, t => RestoreCore(t, diagram, diagram.SelectedItems, true), t => RestoreCore(t, diagram, items.With(y => y.Where(x => x.IsInDiagram())), false), allowMerge, rootTransaction);
        }
        static void RestoreCore(ITransaction transaction, IDiagramControl diagram, IEnumerable<IDiagramItem> items, bool restoreOnUndo) {
            // Items are kept as finders and found again with FindItem each time the step runs.
            var data = new {
                Finders = items.With(x => x.Select(y => y.GetFinder()).ToArray()),
                Diagram = diagram,
                RestoreOnUndo = restoreOnUndo
            };
            // The do callback acts only for the step recorded after the action, and the undo
            // callback only for the step recorded before it.
            transaction.Execute(data, x => {
                if(!x.RestoreOnUndo)
                    RestoreSelection(x.Diagram, x.Finders);

                return x;
            }, x => {
                if(x.RestoreOnUndo)
                    RestoreSelection(x.Diagram, x.Finders);

                return x;
            }, (x1, x2) => {
                // Two steps are empty duplicates when both lack finders or their finder sequences
                // are equal item by item; otherwise the merge returns null instead of a combined
                // state.
                var isEmptyMerge = (x1.Finders == null && x2.Finders == null) || (x1.Finders != null && x2.Finders != null && x1.Finders.SequenceEqual(x2.Finders));

                return isEmptyMerge ? x1 : null;
            });
        }
        static void RestoreSelection(IDiagramControl diagram, IItemFinder<IDiagramItem>[] finders) {
            if(finders != null) {
                diagram.SelectItems(finders.Select(finder => finder.FindItem()), ModifySelectionMode.ReplaceSelection);
            }
        }
    }
    public static class ExecuteWithBeginEndInitHelper {
        public static WrappedExecuteHelper Create(IDiagramControl diagram, bool allowMerge = false, ITransactionBase rootTransaction = null) {
            // The callbacks swap BeginInit and EndInit. On do, the action is bracketed by
            // OnBeginInit then OnEndInit, and an undo that replays the steps in reverse order
            // brackets it the same way.
            return new WrappedExecuteHelper(diagram, t => t.Execute(diagram, BeginInit, EndInit, MergeBeginEndInitActions), t => t.Execute(diagram, EndInit, BeginInit, MergeBeginEndInitActions), allowMerge, rootTransaction);
        }
        /// <summary>
        /// Both states are the same diagram, so keeping the first loses nothing.
        /// </summary>
        static IDiagramControl MergeBeginEndInitActions(IDiagramControl x1, IDiagramControl x2) {
            return x1;
        }
        static IDiagramControl BeginInit(IDiagramControl diagram) {
            diagram.Controller.OnBeginInit();
            return diagram;
        }
        static IDiagramControl EndInit(IDiagramControl diagram) {
            diagram.Controller.OnEndInit();
            return diagram;
        }
    }
    public static class ExecuteWithUpdatePropertiesHelper {
        public static WrappedExecuteHelper Create(IDiagramControl diagram, bool allowMerge = false, ITransactionBase rootTransaction = null) {
            // The first step refreshes properties only on undo and the second only on do, so the
            // refresh follows the action in either direction.
            return new WrappedExecuteHelper(diagram, t => t.Execute(diagram, x => x, UpdateProperties), t => t.Execute(diagram, UpdateProperties, x => x), allowMerge, rootTransaction);
        }
        static IDiagramControl UpdateProperties(IDiagramControl diagramControl) {
            IMultiModel multiModel = diagramControl.SelectionModel;
            multiModel.Do(x => { x.PropertiesProvider.UpdateProperties(); });
            return diagramControl;
        }
    }
}
