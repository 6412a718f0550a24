/*
 * Declares two transaction contracts: a base that commits a given transaction, merging by default,
 * and a full transaction that records work as paired redo and undo functions and can roll it back.
 */
using System;

namespace DevExpress.Utils {
    public interface ITransactionBase {
        bool Commit(Transaction transaction, Boolean allowMerge = true);
    }
    public interface ITransaction : ITransactionBase {
        /// <summary>
        /// Redo turns the redo state into an undo state, and undo turns it back; merge, when
        /// supplied, folds two undo states into one.
        /// </summary>
        void Execute<TRedoState, TUndoState>(TRedoState redoState, Func<TRedoState, TUndoState> redo, Func<TUndoState, TRedoState> undo, Func<TUndoState, TUndoState, TUndoState> merge = null) where TRedoState : class where TUndoState : class;
        void Rollback();
    }
}
