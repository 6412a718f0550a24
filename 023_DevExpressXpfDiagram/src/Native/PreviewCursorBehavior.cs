/*
 * Switches the cursor of the attached element between the diagram's open-hand and grabbing-hand
 * preview cursors: entering the element or releasing the left button shows the open hand, and
 * pressing it shows the grabbing hand.
 */
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows.Input;

namespace DevExpress.Xpf.Diagram.Native {
    public class PreviewCursorBehavior : Behavior<System.Windows.FrameworkElement> {
        protected override void OnAttached() {
            base.OnAttached();
            AssociatedObject.MouseEnter += OnMouseEnter;
            // Preview events tunnel before child elements see the click, so the cursor still
            // changes when a child handles the button press.
            AssociatedObject.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
        }
        /// <summary>
        /// Removes the same three handlers, so after detaching the element keeps no references to
        /// this behavior.
        /// </summary>
        protected override void OnDetaching() {
            base.OnDetaching();
            AssociatedObject.MouseEnter -= OnMouseEnter;
            AssociatedObject.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
        }
        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            AssociatedObject.Cursor = DiagramCursors.ToCursor(DiagramCursor.HandPreview);
        }
        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            AssociatedObject.Cursor = DiagramCursors.ToCursor(DiagramCursor.HandDragPreview);
        }
        private void OnMouseEnter(object sender, MouseEventArgs e) {
            AssociatedObject.Cursor = DiagramCursors.ToCursor(DiagramCursor.HandPreview);
        }
    }
}
