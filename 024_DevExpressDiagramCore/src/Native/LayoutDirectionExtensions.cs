/*
 * Converts a LayoutDirection to the Direction it runs toward, the reverse of
 * DirectionExtensions.ToLayoutDirection; for example, TopToBottom gives Down. Any other value
 * throws InvalidOperationException.
 */
namespace DevExpress.Diagram.Core.Native {
    using DevExpress.Diagram.Core.Layout;

	public static class LayoutDirectionExtensions {
		public static Direction ToDirection(this LayoutDirection layoutDirection) {
			switch (layoutDirection) {
				case LayoutDirection.TopToBottom:
					return Direction.Down;
				case LayoutDirection.BottomToTop:
					return Direction.Up;
				case LayoutDirection.LeftToRight:
					return Direction.Right;
				case LayoutDirection.RightToLeft:
					return Direction.Left;
				default: throw new System.InvalidOperationException();
			}
		}
	}
}
