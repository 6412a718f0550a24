/*
 * Event data pairing an item with its ItemsChangedAction.
 */
namespace DevExpress.Diagram.Core.Native {
    public interface IDiagramItemsChangedEventArgs {
        IDiagramItem Item { get; }
        ItemsChangedAction Action { get; }
    }
}
