/*
 * Pairs a caller-supplied list with a hash set, so Contains is a hash lookup while count, copying
 * and enumeration follow the list's order. The set is filled once in the constructor and then kept
 * in step only by this class's own Add, Clear and Remove, so changes made straight to the list are
 * not seen by Contains.
 */
namespace DevExpress.Diagram.Core.Native {
    using System.Collections;
    using System.Collections.Generic;
    using DevExpress.Diagram.Core;

	public sealed class ListAndSet<T> : ICollection<T> {
		readonly IList<T> list;
		readonly HashSet<T> set;
		public ListAndSet(IList<T> list) {
			this.list = list;
			// Duplicates in the list take a single set entry.
			set = new HashSet<T>(list);
		}
		int ICollection<T>.Count => list.Count;
		bool ICollection<T>.IsReadOnly => list.IsReadOnly;
		void ICollection<T>.Add(T item) {
			list.Add(item);
			set.Add(item);
		}
		void ICollection<T>.Clear() {
			list.Clear();
			set.Clear();
		}
		bool ICollection<T>.Contains(T item) {
			return set.Contains(item);
		}
		void ICollection<T>.CopyTo(T[] array, int arrayIndex) {
			list.CopyTo(array, arrayIndex);
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return list.GetEnumerator();
		}
		IEnumerator<T> IEnumerable<T>.GetEnumerator() {
			return list.GetEnumerator();
		}
		bool ICollection<T>.Remove(T item) {
			// Short-circuits, so the list is touched only when the set held the item.
			return set.Remove(item) && list.Remove(item);
		}
	}
}
