/*
 * Base for input modes: each subclass turns mouse, escape and modifier events into an InputResult,
 * and carries a cursor fixed at construction.
 */
namespace DevExpress.Diagram.Core.Native {
	public abstract class InputState {
		/// <summary>
		/// Assigned once in the constructor and exposed read-only through Cursor.
		/// </summary>
		readonly DiagramCursor cursor;
		public abstract InputResult HandleMouseUp(IInputElement item, IMouseButtonArgs mouseArgs);
		public abstract InputResult HandleMouseDown(IInputElement item, IMouseButtonArgs mouseArgs);
		public abstract InputResult HandleMouseMove(IInputElement item, IMouseArgs mouseArgs);
		public abstract InputResult HandleEscape(IMouseArgs mouse);
		public abstract InputResult HandleMouseLeave(IMouseArgs mouse);
		public abstract InputResult HandleModifiersChanged(IMouseArgs mouseArgs);
		public InputState(DiagramCursor cursor) {
			this.cursor = cursor;
		}
		public DiagramCursor Cursor { get { return cursor; } }
	}
}
