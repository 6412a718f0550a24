/*
 * Applies property edits to diagram items inside one undoable transaction, routing each item's
 * change through SetPropertyWithIndicesRestoreHelper. Resets go through the generic multi-item
 * reset. Values pair with components by position, so both sequences must match in order and count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils;


namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native {
	internal sealed class AffectsCollectionIndicesAction : ICustomAction {
		void ICustomAction.SetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, global::System.ComponentModel.PropertyDescriptor property, IEnumerable<object> values, 
				System.Func<TRoot, IItemFinder<TRoot>> getFinder, System.Func<TRoot, T> getComponent) {
			SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, transaction => {
				var i = 0;
				// Materialized once so values can be indexed by position; if there are fewer
				// values than components, the extra item throws IndexOutOfRangeException.
				var valuesArray = values.ToArray();
				foreach(var item in components) {
					// The cast goes through object because TRoot is unconstrained; a component
					// that is not an IDiagramItem throws InvalidCastException.
					IDiagramItem owner = (IDiagramItem)(object)item;
					SetPropertyWithIndicesRestoreHelper.SetProperty(transaction, owner, property, valuesArray[i++]);
				}
			});
		}

		void ICustomAction.ResetPropertyValues<TRoot, T>(IDiagramControl diagram, ITransaction rootTransaction, bool allowMerge, IEnumerable<TRoot> components, global::System.ComponentModel.PropertyDescriptor property,
				System.Func<TRoot, IItemFinder<TRoot>> getFinder, System.Func<TRoot, T> getComponent) {
			SelectionActions.ExecuteInTransaction(diagram, rootTransaction, allowMerge, transaction => PropertyActions.ResetMultipleItemsPropertyValues(transaction, components, property, getFinder, getComponent));
		}
	}
}
