/*
 * Classifies resize handles by the edges they move, and does edge arithmetic on single Side values
 * and on Sides flag sets. A ResizeMode maps to a Sides set and a cursor. A Side reads, writes and
 * offsets rectangle edges and margin values. SidesExtensions rotates a Sides set by an angle
 * through a table filled in its static constructor from SideExtensions.AllSides, which is in turn
 * derived from DirectionExtensions.AllDirections.
 */
namespace DevExpress.Diagram.Core.Native {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using DevExpress.Diagram.Core.InteractiveLayout;
    using DevExpress.Internal;

	public static class ResizeModeExtensions {
		public static bool IsTop(this ResizeMode mode) {
			return mode == ResizeMode.Top | mode == ResizeMode.TopLeft | mode == ResizeMode.TopRight;
		}
		public static bool IsBottom(this ResizeMode mode) {
            return mode == ResizeMode.Bottom | mode == ResizeMode.BottomLeft | mode == ResizeMode.BottomRight;
        }
		public static bool IsLeft(this ResizeMode mode) {
            return mode == ResizeMode.Left | mode == ResizeMode.BottomLeft | mode == ResizeMode.TopLeft;
        }
		public static bool IsRight(this ResizeMode mode) {
            return mode == ResizeMode.Right | mode == ResizeMode.BottomRight | mode == ResizeMode.TopRight;
        }
        public static bool IsHorizontal(this ResizeMode mode) {
            return IsLeft(mode) || IsRight(mode);
        }
        public static bool IsVertical(this ResizeMode mode) {
            return IsTop(mode) || IsBottom(mode);
        }
        /// <summary>
        /// True only for the four diagonal modes, since only those count as both horizontal and
        /// vertical.
        /// </summary>
        public static bool IsCorner(this ResizeMode mode) {
            return IsHorizontal(mode) && IsVertical(mode);
        }
        public static Sides GetSides(this ResizeMode mode) {
			switch (mode) {
				case ResizeMode.Bottom: return Sides.Bottom;
				case ResizeMode.BottomLeft: return Sides.Left | Sides.Bottom;
				case ResizeMode.BottomRight: return Sides.Right | Sides.Bottom;
				case ResizeMode.Left: return Sides.Left;
				case ResizeMode.Right: return Sides.Right;
				case ResizeMode.Top: return Sides.Top;
				case ResizeMode.TopLeft: return Sides.Left | Sides.Top;
				case ResizeMode.TopRight: return Sides.Top | Sides.Right;
				default: throw new InvalidOperationException();
			}
        }
		/// <summary>
		/// Opposite corners drag along the same diagonal and share a cursor; TopRight and
		/// BottomLeft both use SizeNESW.
		/// </summary>
		public static DiagramCursor GetCursor(this ResizeMode mode) {
			switch (mode) {
				case ResizeMode.Left:
				case ResizeMode.Right:
					return DiagramCursor.SizeWE;
				case ResizeMode.Top:
				case ResizeMode.Bottom:
					return DiagramCursor.SizeNS;
				case ResizeMode.TopRight:
				case ResizeMode.BottomLeft:
					return DiagramCursor.SizeNESW;
				case ResizeMode.TopLeft:
				case ResizeMode.BottomRight:
					return DiagramCursor.SizeNWSE;
				default:
					throw new InvalidOperationException();
			}
		}
	}
	/// <summary>
	/// Each table row is for a starting side and each column for a count of quarter turns. Main is
	/// the side reached after that many turns; All also includes the side one further turn on, to
	/// cover angles strictly between two multiples of 90.
	/// </summary>
	public static class SidesExtensions {
		public static readonly Sides[] AllSides;
		static SidesExtensions() {
			AllSides = SideExtensions.AllSides.Select(x => x.GetSides()).ToArray();
			// One quarter-turn step cycles Right to Top to Left to Bottom and back to Right.
			Func<Side, Side> rotate = d => {switch(d) {
					case Side.Right: return Side.Top;
					case Side.Top: return Side.Left;
					case Side.Left: return Side.Bottom;
					case Side.Bottom: return Side.Right;
					default: throw new InvalidOperationException();
			}};
			sidesCircle = new RotatedSide[AllSides.Length, AllSides.Length];
			foreach (var side in SideExtensions.AllSides) {
				// The stop test never fires, so Take bounds the unfolded sequence to one entry per
				// side.
				var angles = side.Unfold(rotate, _ => false).Take(AllSides.Length).ToArray();
				for(var i=0;i<angles.Length;i++) {
					var main = angles[i].GetSides();
					// Mod wraps i + 1, so the last column pairs its side with the one in column 0.
					var all = main | angles[MathHelper.Mod(i + 1, AllSides.Length)].GetSides();
					// Rows are indexed by the start side's integer value, and columns by the step
					// index.
					sidesCircle[(int)side, i] = new RotatedSide { Main = main, All = all };
				}
			}
		}
		public static Sides Rotate(this Sides sides, double angle) {
			// Rotating all four sides leaves all four, so the table is skipped.
			if (sides == Sides.All)
				return Sides.All;
			// n is the angle in quarter turns and fourthInt is its floor. At 90 degrees n is 1 and
			// even is true; at 135 degrees n is 1.5, the floor is 1 and even is false.
			double n = angle / 90, fourthInt = System.Math.Floor(n);
			var even = n == fourthInt;
			return sides.Enumerate()
				.Select(side => {
					// Each side present looks up its row at the quarter-turn count reduced by the
					// side count. A Sides.None input enumerates nothing and aggregates to None.
					var text = sidesCircle[(int)side, MathHelper.Mod((int)fourthInt, AllSides.Length)];
					// Exact multiples take the single Main side, while in-between angles take two
					// adjacent sides.
					return even ? text.Main : text.All;
				})
				.Aggregate();
		}
		/// <summary>
		/// Yields the single sides whose flags are set, in AllSides order.
		/// </summary>
		public static IEnumerable<Side> Enumerate(this Sides sides) {
			return AllSides.Where(x => (x & sides) != Sides.None).Select(side => {switch(side) {
					case Sides.Left: return Side.Left;
					case Sides.Top: return Side.Top;
					case Sides.Right: return Side.Right;
					case Sides.Bottom: return Side.Bottom;
					default: throw new InvalidOperationException();
			}});
		}
		public static Sides Aggregate(this IEnumerable<Sides> sides) {
			// The seed is Sides.None, so an empty sequence gives None.
			return sides.Aggregate(Sides.None, (a, b) => a | b);
		}
		public static bool HasSide(this Sides sides, Side side) {
			return sides.Enumerate().Contains(side);
		}
		public static bool HasTop(this Sides sides) {
			return (sides & Sides.Top) != Sides.None;
		}
		public static bool HasLeft(this Sides sides) {
			return (sides & Sides.Left) != Sides.None;
		}
		public static bool HasRight(this Sides sides) {
			return (sides & Sides.Right) != Sides.None;
		}
		public static bool HasBottom(this Sides sides) {
			return (sides & Sides.Bottom) != Sides.None;
		}
		public static bool HasAny(this Sides sides, OrientationKind orientation) {
			return orientation == OrientationKind.Horizontal ? sides.HasLeft() || sides.HasRight() : sides.HasTop() || sides.HasBottom();
		}
		public static bool HasBoth(this Sides sides, OrientationKind orientation) {
			return orientation == OrientationKind.Horizontal ? sides.HasLeft() && sides.HasRight() : sides.HasTop() && sides.HasBottom();
		}
		/// <summary>
		/// A set with both or neither edge on the axis is neither near nor far.
		/// </summary>
		public static bool IsNear(this Sides sides, OrientationKind orientation) {
			return orientation == OrientationKind.Horizontal ? sides.HasLeft() && !sides.HasRight() : sides.HasTop() && !sides.HasBottom();
		}
		public static bool IsFar(this Sides sides, OrientationKind orientation) {
			return orientation == OrientationKind.Horizontal ? !sides.HasLeft() && sides.HasRight() : !sides.HasTop() && sides.HasBottom();
		}
		struct RotatedSide {
			public Sides Main, All;
		}
		static readonly RotatedSide[,] sidesCircle;
	}
	public static class SideExtensions {
		/// <summary>
		/// The order follows AllDirections: Right, Bottom, Left, Top.
		/// </summary>
		public static readonly Side[] AllSides = DirectionExtensions.AllDirections.Select(x => x.GetSide()).ToArray();
		/// <summary>
		/// Left and Top are near, and Right and Bottom are far.
		/// </summary>
		public static bool IsNear(this Side side) {
			switch (side) {
				case Side.Left:
				case Side.Top:
					return true;
				case Side.Right:
				case Side.Bottom:
					return false;
				default: throw new InvalidOperationException();
			}
		}
		public static bool IsFar(this Side side) {
			return !IsNear(side);
		}
		public static OrientationKind GetOrientation(this Side side) {
			return side != Side.Bottom && side != Side.Top ? OrientationKind.Horizontal : OrientationKind.Vertical;
		}
		/// <summary>
		/// Near-side margins are negated, so a margin of 5 gives -5 on the left and 5 on the right.
		/// SetSideOffset undoes the negation, which lets CopySideOffset carry the value over
		/// unchanged.
		/// </summary>
		public static double GetSideOffset(this Side side, ThicknessInfo margin) {
			switch (side) {
				case Side.Left:
					return -margin.Left;
				case Side.Top:
					return -margin.Top;
				case Side.Right:
					return margin.Right;
				case Side.Bottom:
					return margin.Bottom;
				default: throw new InvalidOperationException();
			}
		}
		public static ThicknessInfo SetSideOffset(this Side side, ThicknessInfo margin, double value) {
			switch (side) {
				case Side.Left:
					return margin.SetLeft(-value);
				case Side.Top:
					return margin.SetTop(-value);
				case Side.Right:
					return margin.SetRight(value);
				case Side.Bottom:
					return margin.SetBottom(value);
				default: throw new InvalidOperationException();
			}
		}
		public static double GetSide(this Side side, Rect rect) {
			switch (side) {
				case Side.Left:
					return rect.Left;
				case Side.Top:
					return rect.Top;
				case Side.Right:
					return rect.Right;
				case Side.Bottom:
					return rect.Bottom;
				default: throw new InvalidOperationException();
			}
		}
		public static Rect SetSide(this Side side, Rect rect, double value) {
			switch (side) {
				case Side.Left:
					return rect.SetLeft(value);
				case Side.Top:
					return rect.SetTop(value);
				case Side.Right:
					return rect.SetRight(value);
				case Side.Bottom:
					return rect.SetBottom(value);
				default: throw new InvalidOperationException();
			}
		}
		public static Rect CopySide(this Side side, Rect to, Rect from) {
			return side.SetSide(to, side.GetSide(from));
		}
		/// <summary>
		/// Moves one edge by offset along its axis; for example, a Right edge at 30 with offset 5
		/// goes to 35.
		/// </summary>
		public static Rect OffsetSide(this Side side, Rect rect, double offset) {
			return side.SetSide(rect, side.GetSide(rect) + offset);
		}
		public static Sides GetSides(this Side side) {
			switch (side) {
				case Side.Left:
					return Sides.Left;
				case Side.Top:
					return Sides.Top;
				case Side.Right:
					return Sides.Right;
				case Side.Bottom:
					return Sides.Bottom;
				default: throw new InvalidOperationException();
			}
		}
		public static Sides GetSides(this IEnumerable<Side> sides) {
			return sides.Select(GetSides).Aggregate();
		}
		/// <summary>
		/// Copies one edge from the source rect while keeping the target's angle. It adds the
		/// copied side to the target's Sides set.
		/// </summary>
		public static Rect_Angle_Sides CopySide(this Side side, Rect_Angle_Sides target, Rect_Angle_Sides source) {
			return new Rect_Angle_Sides(side.CopySide(target.Rect, source.Rect), target.Angle, target.Sides | side.GetSides());
		}
		public static ThicknessInfo CopySideOffset(this Side side, ThicknessInfo target, ThicknessInfo source) {
			return side.SetSideOffset(target, side.GetSideOffset(source));
		}
		public static Side Opposite(this Side side) {
			switch (side) {
				case Side.Left:
					return Side.Right;
				case Side.Top:
					return Side.Bottom;
				case Side.Right:
					return Side.Left;
				case Side.Bottom:
					return Side.Top;
				default: throw new InvalidOperationException();
			}
		}
	}
}
