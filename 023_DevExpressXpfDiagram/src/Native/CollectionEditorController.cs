/*
 * Adapts a collection editor to a diagram collection model through one edit session. The
 * constructor reads the editor's edit value as a collection model, begins the session on it and
 * gives the session's working model back to the editor. Add, Move and RemoveAt change only that
 * working model, and Commit or RollBack end the session. Indices always refer to positions in the
 * full model, but stepping and iteration pass over items the editor's IsEditorItem rejects. Every
 * method reads diagramCollectionEditor, so InitializeModel must run first, as the constructor
 * does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils;

namespace DevExpress.Xpf.Diagram.Native {
    public class CollectionEditorController<TCollection, TItem> : ICollectionEditorController where TCollection : IList<TItem> {
        readonly CollectionEditorBase editor;
        DiagramCollectionEditor<TCollection, TItem> diagramCollectionEditor;

        public CollectionEditorController(CollectionEditorBase editor) {
            this.editor = editor;
            ((ICollectionEditorController)this).InitializeModel();
        }
        #region ICollectionEditorController
        void ICollectionEditorController.InitializeModel() {
            // The cast goes through object because the generic types are unrelated at compile
            // time; an edit value of any other type throws InvalidCastException here.
            var collectionModel = (CollectionModel<IDiagramItem, TCollection, TItem>)(object)editor.EditValue;
            this.diagramCollectionEditor = DiagramCollectionEditorHelper.BeginEdit<TCollection, TItem>(collectionModel, editor.AddRemoveActions);
            editor.EditableCollectionModel = diagramCollectionEditor.Model;
        }
        void ICollectionEditorController.Add(object item) {
            // A null item means a fresh one is built by the editor instead.
            if (item == null) 
                diagramCollectionEditor.Model.Add((TItem)editor.CreateItem());
            else 
                diagramCollectionEditor.Model.Add((TItem)item);
        }
        void ICollectionEditorController.Move(int firstIndex, bool moveDown) {
            // The target index is found before anything is removed, so a missing neighbour throws
            // and leaves the model unchanged. With [A,B,C], moving index 0 down gives target 1:
            // removing A leaves [B,C], inserting at 1 gives [B,A,C].
            int secondIndex = ((ICollectionEditorController)this).GeNextEditorItemIndex(firstIndex, moveDown);
            TItem item = diagramCollectionEditor.Model.RemoveAt(firstIndex);
            diagramCollectionEditor.Model.Insert(secondIndex, item);
        }
        void ICollectionEditorController.RemoveAt(int index) {
            diagramCollectionEditor.Model.RemoveAt(index);
        }
        void ICollectionEditorController.Commit() {
            diagramCollectionEditor.Commit();
        }
        void ICollectionEditorController.RollBack() {
            diagramCollectionEditor.Rollback();
        }
        IEnumerable<IMultiModel> ICollectionEditorController.GetCollectionEditorItems() {
            foreach(IMultiModel item in (IEnumerable<IMultiModel>)diagramCollectionEditor.Model)
                if( editor.IsEditorItem(item) )
                    yield return item;
        }
        void ICollectionEditorController.DoWithEditorItems(Action<int> action, Predicate<IMultiModel> predicate, bool doInReverseOrder, bool breakOnFirstItemFound) {
            EditCollectionHelper.StandaloneCollectionModel<IDiagramItem, TCollection, TItem> collectionModel = diagramCollectionEditor.Model;
            // The model is copied to an array first, so the indices passed to action are positions
            // in the model as it was at the start.
            IMultiModel[] items = collectionModel.Select(x => x).ToArray();
            if(doInReverseOrder) {
                // Walking backward keeps the lower indices valid if action removes the item at i.
                for(int i = items.Length - 1; i >= 0; i--) {
                    if(editor.IsEditorItem(items[i]) && predicate(items[i])) {
                        action(i);
                        if(breakOnFirstItemFound)
                            return;
                    }
                }
            } else {
                for(int i = 0; i < items.Length; i++) {
                    if(editor.IsEditorItem(items[i]) && predicate(items[i])) {
                        action(i);
                        if(breakOnFirstItemFound)
                            return;
                    }
                }
            }
        }
        int ICollectionEditorController.GeNextEditorItemIndex(int firstIndex, bool getHigherIndex) {
            EditCollectionHelper.StandaloneCollectionModel<IDiagramItem, TCollection, TItem> collectionModel = diagramCollectionEditor.Model;
            IMultiModel[] items = collectionModel.Select(x => x).ToArray();
            int index = firstIndex;
            if(getHigherIndex) {
                // The bound stops at Length - 1 so ++index stays in range. With [A, x, C] where x
                // is no editor item, starting at 0 checks index 1, then returns 2.
                for(int i = firstIndex; i < items.Length - 1; i++) {
                    if(editor.IsEditorItem(items[++index]))
                        return index;
                }
            } else {
                for(int i = firstIndex; i > 0; i--) {
                    if(editor.IsEditorItem(items[--index]))
                        return index;
                }
            }
            // No editor item in that direction.
            throw new InvalidOperationException();
        }
        ITransaction ICollectionEditorController.GetEditorTransaction() {
            return diagramCollectionEditor.Transaction;
        }
        #endregion
    }
}
