/*
 * Drag data that also carries the ItemTool being dragged.
 */
namespace DevExpress.Diagram.Core.Native {
    public interface IItemToolDragDropData : IDefaultDragDropData, IDragDropData {
        ItemTool Tool { get; }
    }
}
