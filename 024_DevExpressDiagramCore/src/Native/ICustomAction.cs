/*
 * Contract for custom setting and resetting of one property across many components inside a
 * diagram, under a root transaction.
 */
using System.ComponentModel;
using DevExpress.Utils;
using System;
using System.Collections.Generic;

namespace DevExpress.Diagram.Core.Native {
    interface ICustomAction {
        /// <summary>
        /// getFinder gives a finder for each TRoot, getComponent maps that root to its T component,
        /// and values carries the new values; allowMerge is passed next to the root transaction.
        /// </summary>
        void SetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, PropertyDescriptor property, IEnumerable<object> values, Func<TRoot, IItemFinder<TRoot>> getFinder, Func<TRoot, T> getComponent);
        /// <summary>
        /// Same inputs as SetPropertyValues but without values, since a reset needs none.
        /// </summary>
        void ResetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, PropertyDescriptor property, Func<TRoot, IItemFinder<TRoot>> getFinder, Func<TRoot, T> getComponent);
    }
}
