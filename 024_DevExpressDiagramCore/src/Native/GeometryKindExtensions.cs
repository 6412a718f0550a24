/*
 * Tests the Closed and Filled flags of a GeometryKind with Enum.HasFlag, so other bits set on the
 * same value do not affect the result.
 */
namespace DevExpress.Diagram.Core.Native {
	public static class GeometryKindExtensions {
		public static bool IsClosed(this GeometryKind kind) {
			return kind.HasFlag(GeometryKind.Closed);
		}
		public static bool IsFilled(this GeometryKind kind) {
			return kind.HasFlag(GeometryKind.Filled);
		}
	}
}
