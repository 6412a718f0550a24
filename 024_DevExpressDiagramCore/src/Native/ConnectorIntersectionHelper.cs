/*
 * Finds where the straight segments of diagram connectors cross, both between connectors and
 * within a single connector, and wraps each crossing in an IntersectionInfo. The collection-level
 * GetIntersections walks the connectors and yields each one's self-crossings. It then tests that
 * connector against every later connector whose outline bounds overlap, so each unordered pair is
 * checked once. A pair test crosses every segment of one connector with every segment of the other
 * and keeps only the pairs that yield a point. IntersectionInfo can also judge whether a crossing
 * lies near a segment end for line-jump drawing, and can be remapped through a point transform.
 */
using DevExpress.Internal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DevExpress.Diagram.Core.Native {
	public static class ConnectorIntersectionHelper {
		/// <summary>
		/// The input is copied to an array so the inner loop can index later items; j starting at i
		/// + 1 means pair (A, B) is never also tested as (B, A). The bounds overlap is a cheap
		/// filter applied before the segment-by-segment test.
		/// </summary>
		public static IEnumerable<IntersectionInfo> GetIntersections(this IEnumerable<IDiagramConnector> connectors) {
			var connectorArray = connectors.ToArray();
			for(int i = 0; i < connectorArray.Length; i++) {
				var connector = connectorArray[i];
				foreach(var intersection in connector.GetIntersections())
					yield return intersection;

				var bounds = connector.GetOutlineDiagramBounds();
				for(int j = i + 1; j < connectorArray.Length; j++) {
					var connector2 = connectorArray[j];
					if(bounds.IntersectsWith(connector2.GetOutlineDiagramBounds()))
						foreach(var intersection in connector.GetIntersections(connector2))
							yield return intersection;
				}
			}
		}
		public static IEnumerable<IntersectionInfo> GetIntersections(this IDiagramConnector connector, IEnumerable<IDiagramConnector> connectors) {
			if(connector.IsCurvedConnector())
				return EmptyArray<IntersectionInfo>.Instance;
			// The connector itself is excluded by reference, and curved connectors on either side
			// produce nothing.
			return connectors.Where(x => !object.ReferenceEquals(connector, x) && !x.IsCurvedConnector()).SelectMany(c => connector.GetIntersections(c));
		}
		/// <summary>
		/// Matches by reference against the shared ConnectorType.Curved instance, not by value.
		/// </summary>
		static bool IsCurvedConnector(this IDiagramConnector connector) { return object.ReferenceEquals(ConnectorType.Curved, connector.Type); }
		public static IEnumerable<IntersectionInfo> GetIntersections(this IDiagramConnector connector, IDiagramConnector with) {
			IEnumerable<ConnectorSegment> segments = connector.Segments(), connector2Segments = with.Segments();
			// Connectors with 3 and 2 segments give 6 candidate pairs; pairs with no crossing come
			// back null and are dropped below.
			var tmp = segments.SelectMany(segment => connector2Segments.Select(segment2 => IntersectionInfo.Create(segment, segment2)));
			return tmp.Where(info => info != null);
		}
		public static IEnumerable<IntersectionInfo> GetIntersections(this IDiagramConnector connector) {
			if(connector.IsCurvedConnector())
				return EmptyArray<IntersectionInfo>.Instance;
			var segments = connector.Segments();
			// Skip(i + 2) pairs segment i only with segments at least two places later, so a
			// segment is never tested against itself or its neighbour. With 4 segments the pairs
			// are (0,2), (0,3) and (1,3).
			var tmp = segments.SelectMany((s, i) => segments.Skip(i + 2).Select(s2 => IntersectionInfo.Create(s, s2)));
			return tmp.Where(x => x != null);
		}
	}
	public class IntersectionInfo {
		readonly Point intersectionPoint;
		/// <summary>
		/// Returns null when the segments do not cross, which is why callers filter out nulls.
		/// </summary>
		public static IntersectionInfo Create(ConnectorSegment segment1, ConnectorSegment segment2) {
			var point = segment1.GetIntersectPoint(segment2);
			if(!point.HasValue) return null;
			return new IntersectionInfo(segment1, segment2, point.Value);
		}
		public ConnectorSegment Segment1 { get; private set; }
		public ConnectorSegment Segment2 { get; private set; }
		public Point IntersectionPoint { get { return intersectionPoint; } }
		IntersectionInfo(ConnectorSegment segment1, ConnectorSegment segment2, Point intersectionPoint) {
			Segment1 = segment1;
			Segment2 = segment2;
			this.intersectionPoint = intersectionPoint;
		}
		public override bool Equals(object obj) {
			var info = obj as IntersectionInfo;
			if(info == null) return false;
			if(!IntersectionPoint.Equals(info.IntersectionPoint)) return false;
			return Segment1.Equals(info.Segment1) && Segment2.Equals(info.Segment2);
		}
		/// <summary>
		/// The hash leaves out the point, which still agrees with Equals, since equal infos always
		/// have equal segments.
		/// </summary>
		public override int GetHashCode() { return Segment1.GetHashCode() ^ Segment2.GetHashCode(); }
		public bool GetIsEdgeIntersection(LineJumpPlacement placement, Size lineJumpSize) {
			if(placement == LineJumpPlacement.None) return false;
			var horizontalSegment = ConnectorsController.GetHorizontalSegment(this);
			// Whichever segment is not the horizontal one, compared by reference, is treated as
			// the vertical one.
			var verticalSegment = ReferenceEquals(Segment1, horizontalSegment) ? Segment2 : Segment1;
			// Endpoints of the crossing segment are passed ordered: by Y, smaller first, for
			// horizontal placement, and by X, smaller first, otherwise.
			if(placement == LineJumpPlacement.HorizontalLines) {
				return IsSegmentsEdge(horizontalSegment, lineJumpSize, IntersectionPoint,
					verticalSegment.Start.Y < verticalSegment.End.Y ? verticalSegment.Start : verticalSegment.End,
					verticalSegment.Start.Y < verticalSegment.End.Y ? verticalSegment.End : verticalSegment.Start);
			}
			return IsSegmentsEdge(verticalSegment, lineJumpSize, IntersectionPoint,
				horizontalSegment.Start.X < horizontalSegment.End.X ? horizontalSegment.Start : horizontalSegment.End,
				horizontalSegment.Start.X < horizontalSegment.End.X ? horizontalSegment.End : horizontalSegment.Start);
		}
		static bool IsSegmentsEdge(ConnectorSegment segment, Size lineJumpSize, Point p, Point p1, Point p2) {
			// True if p is within half the jump width of either end of the segment, within the
			// jump height of p1, or within 1 unit of p2. For example, with width 10 and height 8,
			// a point 4 from the segment start counts, as does a point 7 from p1.
			return segment.IsSegmentEdge(p, lineJumpSize.Width / 2) || (MathHelper.Distance(p1, p) <= lineJumpSize.Height || MathHelper.Distance(p2, p) <= 1);
		}
		public IntersectionInfo Translate(Func<Point, Point> translate) {
			Point p = translate(intersectionPoint);
			return new IntersectionInfo(Segment1.Translate(translate), Segment2.Translate(translate), p);
		}
	}
	public class ConnectorSegment {
		public double AngleRad { get; private set; }
		/// <summary>
		/// Exact coordinate comparison with no tolerance.
		/// </summary>
		public bool IsHorizontal { get { return Start.Y == End.Y; } }
		public bool IsVertical { get { return Start.X == End.X; } }
		public Point Start { get; private set; }
		public Point End { get; private set; }
		public IDiagramConnector Connector { get; private set; }
		public int Index { get; private set; }
		public ConnectorSegment(IDiagramConnector connector, Point start, Point end, int index) {
			Connector = connector;
			Start = start;
			End = end;
			Index = index;
			// The angle is computed once here; Start and End are set only in constructors, so it
			// stays in step with them.
			AngleRad = MathHelper.GetAngleRad(End, Start);
		}
		public Point? GetIntersectPoint(ConnectorSegment segment) {
			return MathHelper.GetIntersectionPoint(Start, End, segment.Start, segment.End);
		}
		/// <summary>
		/// Equal means same runtime type, same connector reference and equal Start and End. Index
		/// is ignored, and a reversed segment is not equal.
		/// </summary>
		public override bool Equals(object obj) {
			if(obj == null || obj.GetType() != GetType()) return false;
			if(ReferenceEquals(this, obj)) return true;
			var segment = (ConnectorSegment)obj;
			if(ReferenceEquals(Connector, segment.Connector))
				if(Start.Equals(segment.Start)) return End.Equals(segment.End);
			return false;
		}
		public override int GetHashCode() { return Connector.GetHashCode() ^ Start.GetHashCode() ^ End.GetHashCode(); }
		/// <summary>
		/// Both bounds are inclusive, so a distance equal to delta counts as an edge.
		/// </summary>
		public bool IsSegmentEdge(Point point, double delta) {
			return MathHelper.Distance(Start, point) <= delta || MathHelper.Distance(End, point) <= delta;
		}
		public ConnectorSegment Translate(Func<Point, Point> translate) {
			// Goes through the constructor, so AngleRad is recomputed for the moved endpoints.
			return new ConnectorSegment(Connector, translate(Start), translate(End), Index);
		}
	}
}
