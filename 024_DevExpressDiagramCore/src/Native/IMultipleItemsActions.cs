/*
 * Batch operations over many items under a root transaction: run an action, or set or reset one
 * property on each item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.Native {
    interface IMultipleItemsActions {
        void ExecuteTransactionAction(ITransaction rootTransaction, Action<ITransaction> transactionAction);
        /// <summary>
        /// getRootFinder yields a finder for each root item, and getComponent maps that item to its
        /// T component.
        /// </summary>
        void ResetPropertyValues<TRoot, T>(ITransaction rootTransaction, IEnumerable<TRoot> items, PropertyDescriptor property, Func<TRoot, IItemFinder<TRoot>> getRootFinder, Func<TRoot, T> getComponent);
        /// <summary>
        /// values carries the new values; otherwise the inputs match ResetPropertyValues.
        /// </summary>
        void SetPropertyValues<TRoot, T>(ITransaction rootTransaction, IEnumerable<TRoot> items, PropertyDescriptor property, IEnumerable<object> values, Func<TRoot, IItemFinder<TRoot>> getRootFinder, Func<TRoot, T> getComponent);
    }
}
