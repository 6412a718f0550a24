/*
 * Runs a caller's action inside nested transactions: an inner transaction given to the action is
 * committed into a wrapping transaction, and the wrapping transaction is committed into a root
 * transaction. The root is the supplied one or, if that is null, the diagram's undo manager. The
 * constructor runs beforeExecute on the wrapping transaction before the inner one exists, and
 * ExecuteAndCommit rolls both back and rethrows on failure.
 */
using System;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;

namespace DevExpress.Utils {
	public sealed class WrappedExecuteHelper {
		readonly ITransactionBase rootTransaction;
		readonly Transaction wrappingTransaction;
		readonly Transaction transaction;
		readonly Action<ITransaction> afterExecute;
		readonly bool allowMerge;
		public ITransaction Transaction { get { return transaction; } }
		public WrappedExecuteHelper(IDiagramControl diagram, Action<ITransaction> beforeExecute, Action<ITransaction> afterExecute, bool allowMerge, ITransactionBase rootTransaction) {
			this.rootTransaction = rootTransaction ?? diagram.UndoManagerCore();
			this.allowMerge = allowMerge;
			this.afterExecute = afterExecute;
			this.wrappingTransaction = new Transaction();
			beforeExecute(this.wrappingTransaction);
			this.transaction = new Transaction();
		}
		public void ExecuteAndCommit(Action<ITransaction> action) {
			try {
				action(Transaction);
			} catch {
				Rollback();
				throw;
			}
			Commit();
		}
		public void Commit() {
			// If committing the inner transaction returns false, afterExecute is skipped and the
			// wrapper is rolled back. The wrapper is still committed to the root either way.
			if(wrappingTransaction.Commit(transaction, true))
				afterExecute(wrappingTransaction);
			else
				wrappingTransaction.Rollback();
			rootTransaction.Commit(wrappingTransaction, allowMerge);
		}
		public void Rollback() {
			transaction.Rollback();
			wrappingTransaction.Rollback();
		}
	}
}
