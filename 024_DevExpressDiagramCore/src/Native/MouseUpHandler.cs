/*
 * Callback taking the diagram and the button data for a mouse-up.
 */
namespace DevExpress.Diagram.Core.Native {
    public delegate void MouseUpHandler(IDiagramControl diagram, IMouseButtonArgs mouseArgs);
}
