// Stand-in for the DevExpress.Utils helpers of DevExpress.Diagram.Core that 023/024 use but do not
// hold: the undo transaction, the undo manager and the list that bridges keys to items.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.Utils {
    // A transaction records how to undo each executed step; Rollback undoes them newest first,
    // Commit hands them on to another transaction.
    public class Transaction : ITransaction {
        readonly List<Action> undoSteps = new List<Action>();

        public bool Commit(Transaction transaction, bool allowMerge = true) {
            if(transaction.undoSteps.Count == 0)
                return false;
            undoSteps.AddRange(transaction.undoSteps);
            transaction.undoSteps.Clear();
            return true;
        }
        public void Execute<TRedoState, TUndoState>(TRedoState redoState, Func<TRedoState, TUndoState> redo, Func<TUndoState, TRedoState> undo, Func<TUndoState, TUndoState, TUndoState> merge = null) where TRedoState : class where TUndoState : class {
            TUndoState undoState = redo(redoState);
            undoSteps.Add(() => undo(undoState));
        }
        public void Rollback() {
            for(int i = undoSteps.Count - 1; i >= 0; i--)
                undoSteps[i]();
            undoSteps.Clear();
        }
    }
    public class UndoManager : ITransactionBase {
        readonly Transaction history = new Transaction();

        public bool Commit(Transaction transaction, bool allowMerge = true) {
            return history.Commit(transaction, allowMerge);
        }
    }
    // A read-only list of items made from a list of keys, each item given by GetItemByKey.
    public abstract class BridgeList<TItem, TKey> : IList<TItem> {
        protected readonly IList<TKey> keys;

        protected BridgeList(IList<TKey> keys) {
            this.keys = keys;
        }
        protected abstract TItem GetItemByKey(TKey key, int index);

        public TItem this[int index] { get { return GetItemByKey(keys[index], index); } set { throw new NotSupportedException(); } }
        public int Count { get { return keys.Count; } }
        public bool IsReadOnly { get { return true; } }
        public void Add(TItem item) { throw new NotSupportedException(); }
        public void Clear() { throw new NotSupportedException(); }
        public bool Contains(TItem item) { return IndexOf(item) >= 0; }
        public void CopyTo(TItem[] array, int arrayIndex) {
            for(int i = 0; i < Count; i++)
                array[arrayIndex + i] = this[i];
        }
        public IEnumerator<TItem> GetEnumerator() {
            for(int i = 0; i < Count; i++)
                yield return this[i];
        }
        public int IndexOf(TItem item) {
            for(int i = 0; i < Count; i++)
                if(EqualityComparer<TItem>.Default.Equals(this[i], item))
                    return i;
            return -1;
        }
        public void Insert(int index, TItem item) { throw new NotSupportedException(); }
        public bool Remove(TItem item) { throw new NotSupportedException(); }
        public void RemoveAt(int index) { throw new NotSupportedException(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
