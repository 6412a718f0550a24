/*
 * Declares inserting and removing an item at a list index, where the list is found through an item
 * finder and the change runs within a transaction.
 */
using System.Collections.Generic;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.Native {
	public interface IAddRemoveActions {
		void RemoveItem<T>(ITransaction transaction, IItemFinder<IList<T>> owner, int index);
		void InsertItem<T>(ITransaction transaction, IItemFinder<IList<T>> owner, T item, int index);
	}
}
