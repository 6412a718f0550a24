// Stand-in for the report designer's collection editors with one selected item or several
// (DevExpress.Xpf.Reports.UserDesigner.Editors): the selection the base editor's move and remove act on, and the
// component whose list an editor edits.
using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.Diagram.Native;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors
{
    public class SingleSelectionCollectionEditor : CollectionEditorBase
    {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(IMultiModel), typeof(SingleSelectionCollectionEditor),
            new PropertyMetadata(null, (d, e) => ((SingleSelectionCollectionEditor)d).OnSelectedItemChanged()));

        public IMultiModel SelectedItem
        {
            get { return (IMultiModel)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        protected virtual void OnSelectedItemChanged() { }
        protected override void SetSelected(object item) { SelectedItem = (IMultiModel)item; }
        protected override bool ItemIsSelected(object item) { return item != null && item == SelectedItem; }
        protected override bool CanExecuteRemoveItemCommand() { return base.CanExecuteRemoveItemCommand() && SelectedItem != null; }
    }

    /// <summary>The component a model's properties provider edits first (its main component).</summary>
    public static class DiagramItemPropertiesProviderHelper<T>
    {
        public static T GetMainComponent(IMultiModel model)
        {
            object provider = model.PropertiesProvider;
            return (T)provider.GetType().GetProperty("MainComponent").GetValue(provider);
        }
    }

    public class ExtendedSelectionCollectionEditor : CollectionEditorBase
    {
        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

        protected override void SetSelected(object item)
        {
            SelectedItems.Clear();
            SelectedItems.Add(item);
        }
        protected override bool ItemIsSelected(object item) { return SelectedItems.Contains(item); }
        protected override bool CanExecuteRemoveItemCommand() { return base.CanExecuteRemoveItemCommand() && SelectedItems.Count > 0; }
    }
}
