/*
 * Result enums that tell an event's caller whether the event was handled or whether default
 * processing should proceed.
 */
namespace DevExpress.Diagram.Core.Native {
	public enum DragEventResult {
		Handled
	}
	public enum DragHandledEventResult {
		Proceed,
		Handled
	}

	public enum HandledEventResult {
		Proceed,
		Handled
	}
}
