/*
 * Tells a caller whether to go ahead with an action or cancel it.
 */
namespace DevExpress.Diagram.Core.Native {
	public enum CancelEventResult {
		Proceed,
		Cancel
	}
}
