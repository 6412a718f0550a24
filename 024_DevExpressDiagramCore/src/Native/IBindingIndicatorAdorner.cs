/*
 * Declares an adorner that tracks whether the mouse is over it and is updated to a binding
 * indicator state.
 */
namespace DevExpress.Diagram.Core.Native {
	public interface IBindingIndicatorAdorner {
		bool IsMouseOver { get; set; }
		void Update(BindingIndicatorState state);
	}
}
