/*
 * Singleton input element that stands in for the absence of any element; the private constructor
 * leaves Instance as the only object. Every method that would start a pointer, item or connector
 * tool's mouse-pressed state, or that would compute hit info, throws NotSupportedException, so
 * callers must not send presses or hit tests to it. Each cursor query returns
 * DiagramCursor.Default whatever its arguments.
 */
using System;
using System.Windows;
namespace DevExpress.Diagram.Core.Native {
    public sealed class NullInputElement : IInputElement {
        public static readonly IInputElement Instance = new NullInputElement();
        NullInputElement() {
        }
        /// <summary>
        /// Members are implemented explicitly, so they are reachable only through an IInputElement
        /// reference.
        /// </summary>
        InputState IInputElement.CreatePointerToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs) {
            throw new NotSupportedException();
        }
        InputState IInputElement.CreateItemToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs, ItemTool tool) {
            throw new NotSupportedException();
        }
        InputState IInputElement.CreateConnectorToolMousePressedState(IDiagramControl diagram, IMouseButtonArgs mouseArgs, IDiagramConnector connector) {
            throw new NotSupportedException();
        }
        Action<HitInfoCallbacks> IInputElement.GetHitInfo(Point rootItemPoint) {
            throw new NotSupportedException();
        }
        DiagramCursor IInputElement.GetPointerToolCursor(IMouseArgs mouse) {
            return DiagramCursor.Default;
        }
        DiagramCursor IInputElement.GetItemToolCursor(IDiagramControl diagram, IMouseArgs mouse) {
            return DiagramCursor.Default;
        }
        DiagramCursor IInputElement.GetConnectorToolCursor(IDiagramControl diagram, IMouseArgs mouse, IDiagramConnector connector) {
            return DiagramCursor.Default;
        }
    }
}
