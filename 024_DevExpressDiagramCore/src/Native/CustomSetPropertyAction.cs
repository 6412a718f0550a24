/*
 * Declares a generic delegate that receives an item, its old and new values, and an action type.
 */
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.Native {
	public delegate void CustomSetPropertyUndoAction<T>(T item, object oldValue, object newValue, ActionType actionType);
}
