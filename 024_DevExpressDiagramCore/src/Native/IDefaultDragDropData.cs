/*
 * Drag data that carries a read-only item list; the internal variant adds the diagram-side drag
 * sequence of allow check, enter, over, leave and drop.
 */
using System.Collections.ObjectModel;

namespace DevExpress.Diagram.Core.Native {
    public interface IDefaultDragDropData : IDragDropData {
        ReadOnlyCollection<object> Items { get; }
    }
    interface IDefaultDragDropDataInternal : IDefaultDragDropData, IDragDropData {
        bool AllowDrop(IDiagramControl diagram);
        /// <summary>
        /// cursor is passed by ref so the handler can replace it; effect is nullable and may be
        /// absent.
        /// </summary>
        void DragEntered(IDiagramControl diagram, IMouseArgs mouse, MoveEffect? effect, ref DiagramCursor cursor);
        void DragOver(IDiagramControl diagram, IMouseArgs mouse, MoveEffect? effect, ref DiagramCursor cursor);
        void DragLeave(IDiagramControl diagram, IMouseArgs mouse);
        /// <summary>
        /// Unlike enter and over, drop takes no cursor to update.
        /// </summary>
        void Drop(IDiagramControl diagram, IMouseArgs mouse, MoveEffect? effect);
    }
}
