/*
 * Drag data contract: a membership test plus cursors for the no-action and default states.
 */
namespace DevExpress.Diagram.Core.Native {
    public interface IDragDropData {
        bool ContainsItem(IDiagramItem item);
        DiagramCursor GetNoActionCursor(MoveEffect? moveEffect, IMouseArgs mouse);
        DiagramCursor GetDefaultCursor(MoveEffect? moveEffect, IMouseArgs mouse);
    }
}
