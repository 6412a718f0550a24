/*
 * Keeps a shared registry of line-jump shapes keyed by id, filled with nine built-in jumps when
 * the class is first used. Each jump pairs a lazily localized name with a geometry function taking
 * size, position and angle in degrees. Every geometry function lays out its segments around the
 * origin along the x axis, from -width/2 to +width/2. GetSegments then rotates and offsets them
 * into place. The angle also picks which side the jump bulges toward, through
 * GetBowArcSweepDirection and GetMultiplyer.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Diagram.Core.Shapes;
using DevExpress.Diagram.Core.Localization;

namespace DevExpress.Diagram.Core {
	public static class LineJumpDescriptions {
		/// <summary>
		/// Keyed by the id passed to RegisterLineJump, which need not match the description's own
		/// Id; LineJumps enumerates its values live.
		/// </summary>
		static readonly Dictionary<string, LineJumpDescription> lineJumpsCore;
		/// <summary>
		/// These properties return null once their id has been unregistered, since they go through
		/// GetLineJump.
		/// </summary>
		public static LineJumpDescription Bow { get { return GetLineJump("Bow"); } }
		public static LineJumpDescription Gap { get { return GetLineJump("Gap"); } }
		public static LineJumpDescription Square { get { return GetLineJump("Square"); } }
		public static LineJumpDescription TwoSides { get { return GetLineJump("TwoSides"); } }
		public static LineJumpDescription ThreeSides { get { return GetLineJump("ThreeSides"); } }
		public static LineJumpDescription FourSides { get { return GetLineJump("FourSides"); } }
		public static LineJumpDescription FiveSides { get { return GetLineJump("FiveSides"); } }
		public static LineJumpDescription SixSides { get { return GetLineJump("SixSides"); } }
		public static LineJumpDescription SevenSides { get { return GetLineJump("SevenSides"); } }
		static LineJumpDescriptions() {
			// Must be created before any RegisterLineJump call, because each registration adds to
			// it.
			lineJumpsCore = new Dictionary<string, LineJumpDescription>();
#pragma warning disable 612, 618
			// The name is passed as a lambda, so the localized string is fetched whenever it is
			// invoked rather than once here.
			RegisterLineJump("Bow", LineJumpDescription.Create("Bow", () => DiagramControlLocalizer.GetString(ShapeRegistratorHelper.GetLineJumpStringId("Bow")), GetBowSegments));
			RegisterLineJump("Gap", LineJumpDescription.Create("Gap", () => DiagramControlLocalizer.GetString(ShapeRegistratorHelper.GetLineJumpStringId("Gap")), GetGapSegments));
			RegisterLineJump("Square", LineJumpDescription.Create("Square", () => DiagramControlLocalizer.GetString(ShapeRegistratorHelper.GetLineJumpStringId("Square")), GetSquareSegments));
			RegisterLineJump("TwoSides", LineJumpDescription.Create("TwoSides", () => DiagramControlLocalizer.GetString(ShapeRegistratorHelper.GetLineJumpStringId("TwoSides")), GetTwoSidesSegments));
			RegisterLineJump("ThreeSides", LineJumpDescription.Create("ThreeSides", () => DiagramControlLocalizer.GetString(ShapeRegistratorHelper.GetLineJumpStringId("ThreeSides")), GetThreeSidesSegments));
			RegisterLineJump("FourSides", LineJumpDescription.Create("FourSides", () => DiagramControlLocalizer.GetString(ShapeRegistratorHelper.GetLineJumpStringId("FourSides")), GetFourSidesSegments));
			RegisterLineJump("FiveSides", LineJumpDescription.Create("FiveSides", () => DiagramControlLocalizer.GetString(ShapeRegistratorHelper.GetLineJumpStringId("FiveSides")), GetFiveSidesSegments));
			RegisterLineJump("SixSides", LineJumpDescription.Create("SixSides", () => DiagramControlLocalizer.GetString(ShapeRegistratorHelper.GetLineJumpStringId("SixSides")), GetSixSidesSegments));
			RegisterLineJump("SevenSides", LineJumpDescription.Create("SevenSides", () => DiagramControlLocalizer.GetString(ShapeRegistratorHelper.GetLineJumpStringId("SevenSides")), GetSevenSidesSegments));
#pragma warning restore 612, 618
		}
		public static LineJumpDescription DefaultLineJump { get { return Bow; } }
		/// <summary>
		/// Dictionary.Values is a live view; registering or unregistering while a caller enumerates
		/// it throws InvalidOperationException.
		/// </summary>
		public static IEnumerable<LineJumpDescription> LineJumps { get { return lineJumpsCore.Values; } }
		/// <summary>
		/// Draws a line to the left edge, then an arc of radii (width/2, height) to the right edge,
		/// giving a half-ellipse bump whose side follows the angle.
		/// </summary>
		static ShapeSegmentCollection GetBowSegments(Size size, Point position, double angle) {
			return GetSegments(position, angle, new ShapeSegment[] {
				LineSegment.Create(-size.Width / 2, 0),
				ArcSegment.Create(+size.Width / 2, 0, new Size(size.Width / 2, size.Height), GetBowArcSweepDirection(angle)),
			});
		}
		/// <summary>
		/// The move segment with GeometryKind.None skips to the right edge without drawing, leaving
		/// the crossing blank.
		/// </summary>
		static ShapeSegmentCollection GetGapSegments(Size size, Point position, double angle) {
			return GetSegments(position, angle, new ShapeSegment[] {
				LineSegment.Create(-size.Width / 2, 0),
				MoveSegment.Create(new Point(+size.Width / 2, 0), GeometryKind.None),
			});
		}
		/// <summary>
		/// CreateSegments mirrors the left points; with width 10, height 4 and multiplier -1 the
		/// path is (-5,0), (-5,-4), (5,-4), (5,0).
		/// </summary>
		static ShapeSegmentCollection GetSquareSegments(Size size, Point position, double angle) {
            return GetSegments(position, angle, CreateSegments(
                new Point(-size.Width / 2, 0),
				new Point(-size.Width / 2, GetMultiplyer(angle) * size.Height)));
		}
		static ShapeSegmentCollection GetTwoSidesSegments(Size size, Point position, double angle) {
			return GetSegments(position, angle, new ShapeSegment[] {
				LineSegment.Create(-size.Width / 2, 0),
				LineSegment.Create(0, GetMultiplyer(angle) * size.Height),
				LineSegment.Create(+size.Width / 2, 0),
			});
		}
		/// <summary>
		/// For height &lt;= width the top corner moves inward: width 10 and height 5 give x ≈
		/// -2.74, a trapezoid. At height == width the formula gives (w - 4w)/6 = -w/2, matching the
		/// other branch, so the shape changes continuously.
		/// </summary>
		static ShapeSegmentCollection GetThreeSidesSegments(Size size, Point position, double angle) {
			return GetSegments(position, angle, CreateSegments(
                new Point(-size.Width / 2, 0),
				new Point(size.Height > size.Width ? -size.Width / 2 : (size.Width - 2 * Math.Sqrt(Math.Pow(size.Width, 2) + 3 * Math.Pow(size.Height, 2))) / 6, GetMultiplyer(angle) * size.Height)));
		}
		static ShapeSegmentCollection GetFourSidesSegments(Size size, Point position, double angle) {
			return CreateMultisideSegments(size, position, angle, 4);
		}
		static ShapeSegmentCollection GetFiveSidesSegments(Size size, Point position, double angle) {
			return CreateMultisideSegments(size, position, angle, 5);
		}
		static ShapeSegmentCollection GetSixSidesSegments(Size size, Point position, double angle) {
			return CreateMultisideSegments(size, position, angle, 6);
		}
		static ShapeSegmentCollection GetSevenSidesSegments(Size size, Point position, double angle) {
			return CreateMultisideSegments(size, position, angle, 7);
		}
		/// <summary>
		/// Builds the upper half of a regular polygon and stretches it horizontally. Each x is
		/// -(width/2)·cos, so the ends sit at ±width/2. For odd side counts, dividing by cos(π/2n)
		/// makes the top vertices land exactly at height. Example: 4 sides, width 10, height 4
		/// gives R=4 and points (-5,0), (-3.54,±2.83), (~0,±4). The peak's x is a rounding residue
		/// above -1e-10, so it is not mirrored twice.
		/// </summary>
		static ShapeSegmentCollection CreateMultisideSegments(Size size, Point position, double angle, int numberOfSides) {
			var circumscribedRadius = numberOfSides % 2 == 0 ? size.Height : size.Height / Math.Cos(Math.PI / (2 * numberOfSides));
			var multiplyer = GetMultiplyer(angle);
			var zoom = size.Width / (2 * circumscribedRadius);
			var points = Enumerable.Range(0, 1 + numberOfSides / 2).Select(i => {
				var currentAngle = Math.PI * i / numberOfSides;
				return new Point(-circumscribedRadius * zoom * Math.Cos(currentAngle), multiplyer * circumscribedRadius * Math.Sin(currentAngle));
			}).ToArray();
			return GetSegments(position, angle, CreateSegments(points));
		}
		static ShapeSegmentCollection GetSegments(Point position, double angle, ShapeSegment[] segments) {
			// Rotation is applied while coordinates are still relative to the jump's center, and
			// only then offset to position. The array is turned into a collection through the
			// cast.
			return (ShapeSegmentCollection)segments.Select(x => x.Rotate(angle).Offset(position)).ToArray();
		}
		/// <summary>
		/// The angle is in degrees. A cosine above zero gives Clockwise and below zero gives
		/// Counterclockwise. A vertical angle falls back to the sine: 90° gives Counterclockwise
		/// and 270° gives Clockwise.
		/// </summary>
		static SweepDirectionKind GetBowArcSweepDirection(double angle) {
			var degreeToRadianMultiplyer = angle * Math.PI / 180;
			// The equality test below depends on RemoveBias with target 0 and tolerance 1e-10. It
			// catches angles like 90°, whose computed cosine is about 6e-17 rather than 0.
			var cosinus = Native.MathHelper.RemoveBias(Math.Cos(degreeToRadianMultiplyer), 0, 1e-10);
			if(cosinus == 0) {
				cosinus = Math.Sin(degreeToRadianMultiplyer);
				return Math.Sign(cosinus) <= 0 ? SweepDirectionKind.Clockwise : SweepDirectionKind.Counterclockwise;
			}
			return Math.Sign(cosinus) <= 0 ? SweepDirectionKind.Counterclockwise : SweepDirectionKind.Clockwise;
		}
		/// <summary>
		/// Appends mirrored copies (|x|, y) of the points with x &lt; -1e-10, in reverse order, so
		/// the path runs symmetrically from left to right. Points on the axis are not duplicated.
		/// </summary>
		static ShapeSegment[] CreateSegments(params Point[] points) {
			return points.Select(p => LineSegment.Create(p)).Concat(points.Where(p => p.X <-1e-10).Reverse().Select(p => LineSegment.Create(Math.Abs(p.X), p.Y))).ToArray();
		}
		static double GetMultiplyer(double angle) {
			// Returns -1 unless the bow rule yields Counterclockwise, so 0° gives -1 and 180°
			// gives +1. The sides of the other jump shapes therefore follow the same angle rule.
			return GetBowArcSweepDirection(angle) != SweepDirectionKind.Counterclockwise ? -1 : 1;
		}
		public static LineJumpDescription RegisterLineJump(string id, LineJumpDescription arrow) {
			// Dictionary.Add throws ArgumentException for a duplicate id and ArgumentNullException
			// for a null one.
			lineJumpsCore.Add(id, arrow);
			return arrow;
		}
		public static void UnregisterLineJump(string id) {
			// The guard compares against Bow's Id. Removing an unknown id is a silent no-op.
			if(id == DefaultLineJump.Id)
				throw new ArgumentException("it's impossible to unregister the default line jump");
			lineJumpsCore.Remove(id);
		}
		public static LineJumpDescription GetLineJump(string id) {
			LineJumpDescription result = null;
			// Returns null for an unknown id; a null id makes TryGetValue throw.
			return lineJumpsCore.TryGetValue(id, out result) ? result : null;
		}
	}
}
