/*
 * Lists the display states that a binding indicator adorner can be updated to.
 */
namespace DevExpress.Diagram.Core.Native {
	public enum BindingIndicatorState {
		Hidden,
		Inactive,
		HoverInactive,
		Active
	}
}
