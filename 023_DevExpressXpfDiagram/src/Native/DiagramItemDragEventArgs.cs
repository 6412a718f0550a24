/*
 * Base class for routed drag events on diagram items, giving pointer positions relative to any
 * element.
 */
using System.Windows;

namespace DevExpress.Xpf.Diagram.Native {
    abstract class DiagramItemDragEventArgs : RoutedEventArgs {
        public DiagramItemDragEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source) {
        }
        /// <summary>
        /// Reads the mouse position at the moment of the call, not a position stored when the event
        /// was raised.
        /// </summary>
        public Point GetPosition(IInputElement relativeTo) {
            return System.Windows.Input.Mouse.GetPosition(relativeTo);
        }
    }
}
