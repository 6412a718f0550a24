/*
 * Applies a Forward or Backward logical direction to numbers. Forward keeps a value or picks the
 * near bound; Backward negates it (5 becomes -5) or picks the far bound.
 */
namespace DevExpress.Diagram.Core.Native {
    using DevExpress.Diagram.Core;

	public static class LogicalDirectionExtensions {
		public static double GetDirectedValue(this LogicalDirectionKind direction, double value) {
			return direction == LogicalDirectionKind.Forward ? value : -value;
		}
		public static double ChooseDirectionStartValue(this LogicalDirectionKind direction, double near, double far) {
			return direction == LogicalDirectionKind.Forward ? near : far;
		}
	}
}
