/*
 * Extension methods that run a diagram edit inside nested transaction wrappers, each committed by
 * the wrapper's ExecuteAndCommit. The combined variants nest wrappers by passing the outer
 * transaction to the inner one as rootTransaction. Live layout is disabled outermost, begin/end
 * update comes next, and selection restore is innermost. The ExecuteInTransaction variants either
 * reuse a caller's transaction or start new wrappers.
 */
using System;
using System.Windows;
using DevExpress.Diagram.Core.InteractiveLayout;
using DevExpress.Diagram.Core.Layout;
using DevExpress.Utils;
namespace DevExpress.Diagram.Core.Native {
    public static class SelectionActions {
        /// <summary>
        /// allowMerge defaults to true here, while the helpers' own Create methods default to
        /// false.
        /// </summary>
        public static void ExecuteWithSelectionRestore(this IDiagramControl diagram, Action<ITransaction> action, RestoreSelectionInfo restoreSelectionInfo = null, bool allowMerge = true, ITransactionBase rootTransaction = null) {
            ExecuteWithSelectionRestoreHelper.Create(diagram, allowMerge, restoreSelectionInfo, rootTransaction).ExecuteAndCommit(action);
        }
        public static void ExecuteWithDisabledLiveLayoutAndSelectionRestore(this IDiagramControl diagram, Action<ITransaction> action, RestoreSelectionInfo restoreSelectionInfo = null, bool allowMerge = true, ITransactionBase rootTransaction = null) {
            // The selection-restore wrapper is nested in the live-layout transaction by receiving
            // it as its root.
            diagram.ExecuteWithDisabledLiveLayout(transaction => ExecuteWithSelectionRestore(diagram, action, restoreSelectionInfo, allowMerge, transaction), rootTransaction);
        }
        public static void ExecuteWithBeginEndUpdate(this IDiagramControl diagram, Action<ITransaction> action, bool allowMerge = true, ITransactionBase rootTransaction = null) {
            ExecuteWithBeginEndInitHelper.Create(diagram, allowMerge, rootTransaction).ExecuteAndCommit(action);
        }
        public static void ExecuteWithDisabledLiveLayoutAndBeginEndUpdate(this IDiagramControl diagram, Action<ITransaction> action, bool allowMerge = true, ITransactionBase rootTransaction = null) {
            diagram.ExecuteWithDisabledLiveLayout(transaction => ExecuteWithBeginEndInitHelper.Create(diagram, allowMerge, transaction).ExecuteAndCommit(action), rootTransaction);
        }
        public static void ExecuteWithBeginEndUpdateAndSelectionRestore(this IDiagramControl diagram, Action<ITransaction> action, RestoreSelectionInfo restoreSelectionInfo = null, bool allowMerge = true) {
            // The begin/end update layer always merges and has no root; the caller's allowMerge
            // reaches only the selection-restore layer.
            diagram.ExecuteWithBeginEndUpdate(transaction => ExecuteWithSelectionRestore(diagram, action, restoreSelectionInfo, allowMerge, transaction), true, null);
        }
        public static void ExecuteWithDisabledLiveLayoutAndBeginEndUpdateAndSelectionRestore(this IDiagramControl diagram, Action<ITransaction> action, RestoreSelectionInfo restoreSelectionInfo = null, bool allowMerge = true) {
            // Three layers nest here: the live-layout transaction roots the begin/end update,
            // whose transaction roots the selection restore that runs the action.
            diagram.ExecuteWithDisabledLiveLayout(transaction => diagram.ExecuteWithBeginEndUpdate(innerTransaction => ExecuteWithSelectionRestore(diagram, action, restoreSelectionInfo, allowMerge, innerTransaction), true, transaction), null);
        }
        public static void ExecuteWithUpdateProperties(this IDiagramControl diagram, Action<ITransaction> action, bool allowMerge = true, ITransactionBase rootTransaction = null) {
            ExecuteWithUpdatePropertiesHelper.Create(diagram, allowMerge, rootTransaction).ExecuteAndCommit(action);
        }
        public static void ExecuteInTransaction(this IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, Action<ITransaction> action) {
            // With a caller transaction, the action runs directly in it, and no begin/end update
            // or selection restore step is added.
            if(rootTransaction != null) {
                action(rootTransaction);
            } else {
                diagram.ExecuteWithBeginEndUpdateAndSelectionRestore(action, allowMerge: allowMerge);
            }
        }
        public static void ExecuteInTransactionWithDisabledLiveLayout(this IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, Action<ITransaction> action) {
            // A caller transaction is rejected, and the exception message is the method's name.
            if(rootTransaction != null) {
                throw new InvalidOperationException("ExecuteInTransactionWithDisabledLiveLayout");
            } else {
                diagram.ExecuteWithDisabledLiveLayoutAndBeginEndUpdateAndSelectionRestore(action, allowMerge: allowMerge);
            }
        }
        public static void ExecuteDoMoveItems(this IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, ItemMoveInfo[] moveInfos, bool cutOutOfBounds = false) {
            // Throws when rootTransaction is not null, because it goes through
            // ExecuteInTransactionWithDisabledLiveLayout.
            diagram.ExecuteInTransactionWithDisabledLiveLayout(rootTransaction, allowMerge, transaction => MoveHelper.DoMoveItems(diagram, transaction, moveInfos, cutOutOfBounds, true));
        }
    }
}
