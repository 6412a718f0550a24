/*
 * Input contract for elements found on a layer. After a mouse press it builds the InputState for
 * the pointer, item or connector tool, gives each tool's cursor, and reports hit info at a point.
 * ItemInputElementKind separates items from selection adorners.
 */
using System;
using System.Windows;

namespace DevExpress.Diagram.Core.Native {
    public enum ItemInputElementKind {
        Item,
        SelectionAdorner
    }
    public interface IInputElement {
        /// <summary>
        /// Each Create method returns the InputState that follows a press; the item and connector
        /// variants also receive the active tool or connector.
        /// </summary>
        InputState CreatePointerToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs);
        InputState CreateItemToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs, ItemTool tool);
        InputState CreateConnectorToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs, IDiagramConnector connector);
        /// <summary>
        /// The cursor methods mirror the three tools; only the pointer variant omits the diagram.
        /// </summary>
        DiagramCursor GetPointerToolCursor(IMouseArgs mouse);
        DiagramCursor GetItemToolCursor(IDiagramControl diagram, IMouseArgs mouse);
        DiagramCursor GetConnectorToolCursor(IDiagramControl diagram, IMouseArgs mouse, IDiagramConnector connector);
        /// <summary>
        /// Returns a callback that, given HitInfoCallbacks, reports what lies at a point in
        /// root-item coordinates.
        /// </summary>
        Action<HitInfoCallbacks> GetHitInfo(Point rootItemPoint);
    }
}
