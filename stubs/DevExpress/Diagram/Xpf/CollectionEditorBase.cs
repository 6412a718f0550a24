// Stand-in for DevExpress.Xpf.Diagram's CollectionEditorBase: the property grid's editor of a list
// property, which edits the list (EditValue, a CollectionModel) through a CollectionEditorController
// (023) made for the list's item type when the value is set, and commits or rolls back when it closes.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;

namespace DevExpress.Xpf.Diagram.Native {
    public class CollectionEditorBase : Control {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof(IMultiModel), typeof(CollectionEditorBase),
            new PropertyMetadata(null, (d, e) => ((CollectionEditorBase)d).OnEditValueChanged()));
        protected ICollectionEditorController controller;

        public CollectionEditorBase() {
            Unloaded += (s, e) => OnClosing();
        }
        public IMultiModel EditValue {
            get { return (IMultiModel)GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }
        public virtual IAddRemoveActions AddRemoveActions { get { return null; } }
        public IEnumerable<IMultiModel> EditableCollectionModel { get; set; }
        public virtual Predicate<IMultiModel> IsEditorItem { get { return item => true; } }
        protected bool ShouldCommitChanges { get; set; }
        public virtual object CreateItem() { return null; }

        // The controller is made for the list and item types of the edited CollectionModel<IDiagramItem, TList, TItem>.
        protected virtual void OnEditValueChanged() {
            controller = null;
            if(EditValue == null)
                return;
            Type[] arguments = EditValue.GetType().GetGenericArguments();
            Type controllerType = typeof(CollectionEditorController<,>).MakeGenericType(arguments[1], arguments[2]);
            controller = (ICollectionEditorController)Activator.CreateInstance(controllerType, this);
        }
        protected virtual void AddItem(object item) { controller.Add(item); }
        protected virtual void RemoveItem() { controller.DoWithEditorItems(controller.RemoveAt, x => ItemIsSelected(x), true, false); }
        protected void RemoveAllItems() { controller.DoWithEditorItems(controller.RemoveAt, x => true, true, false); }
        protected virtual void MoveItems(bool moveDown) { controller.DoWithEditorItems(i => controller.Move(i, moveDown), x => ItemIsSelected(x), moveDown, false); }
        protected virtual void SetSelected(object item) { }
        protected virtual bool ItemIsSelected(object item) { return false; }
        protected virtual bool CanExecuteMoveUpCommand() { return controller != null; }
        protected virtual bool CanExecuteMoveDownCommand() { return controller != null; }
        protected virtual bool CanExecuteRemoveItemCommand() { return controller != null; }
        protected virtual bool Validate() { return true; }
        protected virtual void OnClosing() {
            if(controller == null)
                return;
            if(ShouldCommitChanges)
                controller.Commit();
            else
                controller.RollBack();
        }
    }
}
