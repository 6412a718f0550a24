/*
 * Declares a collection editor controller: adding, moving and removing items by index, listing
 * editor items as IMultiModel, running an action over matching indexes, and committing or rolling
 * back through an editor transaction.
 */
using DevExpress.Utils;
using System;
using System.Collections.Generic;
using DevExpress.Diagram.Core.Native;
namespace DevExpress.Xpf.Diagram.Native {
	public interface ICollectionEditorController {
		void Add(object item);
		void Move(int firstIndex, bool moveDown);
		void RemoveAt(int index);
		IEnumerable<IMultiModel> GetCollectionEditorItems();
		void DoWithEditorItems(Action<int> action, Predicate<IMultiModel> predicate, bool doInReverseOrder = true, bool breakOnFirstItemFound = false);
		void Commit();
		void RollBack();
		void InitializeModel();
		ITransaction GetEditorTransaction();
		int GeNextEditorItemIndex(int firstIndex, bool getHigherIndex);
	}
}
