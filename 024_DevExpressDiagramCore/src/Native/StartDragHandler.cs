/*
 * Callback that starts a drag from a start position and button and returns the InputState to use
 * next.
 */
using System.Windows;
namespace DevExpress.Diagram.Core.Native {
    public delegate InputState StartDragHandler(IDiagramControl diagram, IMouseArgs mouseArgs, Point startPosition, MouseButtonKind changedButton);
}
