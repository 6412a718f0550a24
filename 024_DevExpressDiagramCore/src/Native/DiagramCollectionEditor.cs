/*
 * Sets up editing of a diagram item's list property within one transaction. The constructor wraps
 * the root transaction in a selection-restoring execute helper, builds a multimodel context over
 * editable properties on that transaction, then begins collection editing. Callers work through
 * Model and finish with Commit or Rollback.
 */
using System;
using System.Collections.Generic;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.Native {
	public sealed class DiagramCollectionEditor<TList, TItem> where TList : IList<TItem> {
		public readonly EditCollectionHelper.StandaloneCollectionModel<IDiagramItem, TList, TItem> Model;
		readonly WrappedExecuteHelper helper;
		public DiagramCollectionEditor(IDiagramControl diagram, IDiagramItem item, Func<IDiagramItem, TList> getList, ITransaction rootTransaction, IAddRemoveActions addRemoveActions = null) {
			this.helper = ExecuteWithSelectionRestoreHelper.Create(diagram, false, null, rootTransaction);
			// The multimodel is created after the helper so that it can share the helper's
			// transaction rather than the root one.
			var multimodel = diagram.Controller.CreateDiagramMultimodelContext(typeof(SelectionModel<>), typeof(SelectionModel<>), getList, helper.Transaction, true, x => x.EditableProperties);
			Model = EditCollectionHelper.BeginEditCollection<IDiagramItem, TList, TItem>(item, helper.Transaction, multimodel, x => x.GetFinder(), addRemoveActions);
		}
		public ITransaction Transaction { get { return helper.Transaction; } }
		public void Commit() {
			helper.Commit();
		}
		public void Rollback() {
			helper.Rollback();
		}
	}
}
