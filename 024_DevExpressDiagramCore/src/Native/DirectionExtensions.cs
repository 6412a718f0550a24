/*
 * Translates the four-valued Direction into layout directions, sides, orientation, forward or
 * backward sign and offsets. Each switch throws InvalidOperationException for any value other than
 * Left, Up, Right and Down. Rotating the resulting sides by an angle is handed to
 * SidesExtensions.Rotate.
 */
namespace DevExpress.Diagram.Core.Native {
    using System;
	using DevExpress.Diagram.Core.Layout;

	public static class DirectionExtensions {
		/// <summary>
		/// SideExtensions.AllSides is built from this array in the same order, and
		/// SidesExtensions.AllSides is built from that.
		/// </summary>
		public readonly static Direction[] AllDirections = new[] { Direction.Right, Direction.Down, Direction.Left, Direction.Up };
		public static LayoutDirection ToLayoutDirection(this Direction direction) {
			switch (direction) {
				case Direction.Down:
					return LayoutDirection.TopToBottom;
				case Direction.Up:
					return LayoutDirection.BottomToTop;
				case Direction.Left:
					return LayoutDirection.RightToLeft;
				case Direction.Right:
					return LayoutDirection.LeftToRight;
				default: throw new InvalidOperationException();
			}
		}
		public static Side GetSide(this Direction direction) {
			switch (direction) {
				case Direction.Left:
					return Side.Left;
				case Direction.Up:
					return Side.Top;
				case Direction.Right:
					return Side.Right;
				case Direction.Down:
					return Side.Bottom;
				default: throw new InvalidOperationException();
			}
		}
		public static Sides GetSides(this Direction direction) {
			switch (direction) {
				case Direction.Left:
					return Sides.Left;
				case Direction.Up:
					return Sides.Top;
				case Direction.Right:
					return Sides.Right;
				case Direction.Down:
					return Sides.Bottom;
				default: throw new InvalidOperationException();
			}
		}
		/// <summary>
		/// Turns the direction into a single side flag, then rotates it by an angle in degrees. A
		/// non-multiple of 90 yields two adjacent sides.
		/// </summary>
		public static Sides GetSides(this Direction direction, double angle) {
			return direction.GetSides().Rotate(angle);
		}
		public static OrientationKind GetOrientation(this Direction direction) {
			return direction == Direction.Down || direction == Direction.Up ? OrientationKind.Vertical : OrientationKind.Horizontal;
		}
		/// <summary>
		/// Right and Down are Forward, which matches the positive offsets that GetOffset gives
		/// them. Left and Up are Backward.
		/// </summary>
		public static DevExpress.Diagram.Core.LogicalDirectionKind GetLogicalDirection(this Direction direction) {
			return direction == Direction.Right || direction == Direction.Down ? DevExpress.Diagram.Core.LogicalDirectionKind.Forward : DevExpress.Diagram.Core.LogicalDirectionKind.Backward;
		}
		/// <summary>
		/// Gives one grid step along the direction; for example, Up with a 10x20 grid gives (0,
		/// -20).
		/// </summary>
		public static System.Windows.Point GetOffset(this Direction direction, System.Windows.Size gridSize) {
			switch (direction) {
				case Direction.Left:
					return new System.Windows.Point(-gridSize.Width, 0);
				case Direction.Up:
					return new System.Windows.Point(0, -gridSize.Height);
				case Direction.Right:
					return new System.Windows.Point(gridSize.Width, 0);
				case Direction.Down:
					return new System.Windows.Point(0, gridSize.Height);
				default: throw new InvalidOperationException();
			}
		}
		/// <summary>
		/// Checks only the component on the direction's axis, through MathHelper comparisons
		/// against zero. For Left, the Y component of the offset is ignored.
		/// </summary>
		public static bool IsRightDirection(this Direction direction, System.Windows.Point offset) {
			switch (direction) {
				case Direction.Left:
					return MathHelper.IsLessThan(offset.X, 0d);
				case Direction.Up:
					return MathHelper.IsLessThan(offset.Y, 0d);
				case Direction.Right:
					return MathHelper.IsGreaterThan(offset.X, 0d);
				case Direction.Down:
					return MathHelper.IsGreaterThan(offset.Y, 0d);
				default: throw new InvalidOperationException();
			}
		}
		public static Direction Inverse(this Direction direction) {
			switch (direction) {
				case Direction.Left:
					return Direction.Right;
				case Direction.Up:
					return Direction.Down;
				case Direction.Right:
					return Direction.Left;
				case Direction.Down:
					return Direction.Up;
				default: throw new InvalidOperationException();
			}
		}
		/// <summary>
		/// Reads the margin on the side opposite the direction. Moving Left reads the Right margin,
		/// and moving Down reads the Top margin.
		/// </summary>
		public static double GetValue(this Direction direction, ThicknessInfo pageMargin) {
			switch(direction) {
				case Direction.Left:
					return pageMargin.Right;
				case Direction.Up:
					return pageMargin.Bottom;
				case Direction.Right:
					return pageMargin.Left;
				case Direction.Down:
					return pageMargin.Top;
				default: throw new InvalidOperationException();
			}
		}
		/// <summary>
		/// Left keeps the right and top margins and Up keeps the left and bottom margins. Right and
		/// Down share the left and top margins.
		/// </summary>
		public static System.Windows.Point GetOffset(this Direction direction, ThicknessInfo pageMargin) {
			switch (direction) {
				case Direction.Left:
					return new System.Windows.Point(pageMargin.Right, pageMargin.Top);
				case Direction.Up:
					return new System.Windows.Point(pageMargin.Left, pageMargin.Bottom);
				case Direction.Right:
				case Direction.Down:
					return new System.Windows.Point(pageMargin.Left, pageMargin.Top);
				default: throw new InvalidOperationException();
			}
		}
	}
}
