/*
 * Helpers that simplify and edit connector polylines, plus a straight routing strategy that checks
 * a connector's existing points instead of computing new ones. RemoveMiddlePoints drops points
 * that IsCorner rejects or that lie within 0.1 of their predecessor. MoveMiddlePoint relocates one
 * point, shifts or inserts neighbours so the adjacent segments follow, then simplifies.
 * StraightRoutingStrategy rejects a route whose first or last segment crosses its attached item,
 * and otherwise returns the simplified points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;

namespace DevExpress.Diagram.Core.Routing {
    static class RoutingHelper {
        public static IEnumerable<Point> RemoveMiddlePoints(IEnumerable<Point> points) {
            var list = points.ToList();
            // Only index i+1 is ever removed, so the first and last points always survive; after a
            // removal, i steps back one so the earlier point is rechecked against its new
            // neighbour.
            for(int i = 0; i < list.Count - 2; ) {
                var p1 = list[i];
                var p2 = list[i + 1];
                // Example: with p1 at (0,0) and p2 at (0.05,0), the distance 0.05 is below 0.1, so
                // p2 is removed.
                if(!p1.IsCorner(p2, list[i + 2]) || p1.Distance(p2) < 0.1) {
                    list.RemoveAt(i + 1);
                    i = Math.Max(0, i - 1);
                }
                else
                    i++;
            }
            return list;
        }
        public static IEnumerable<Point> RemoveMiddlePoints(IEnumerable<Point> points, Point begin, Point end) {
            var list = points.ToList();
            // Wrapping the points with begin and end lets the first and last inner points be
            // judged against the real endpoints.
            list.Insert(0, begin);
            list.Add(end);
            list = RemoveMiddlePoints(list).ToList();
            // The simplification never removes the first or last point, so these calls drop the
            // wrapping endpoints again.
            list.Remove(begin);
            list.Remove(end);
            return list.ToArray();
        }
        /// <summary>
        /// True only for interior indices; with four points, only 1 and 2 qualify.
        /// </summary>
        static bool CanMovePoint(IEnumerable<Point> points, int value) {
            int count = points.Count();
            return value > 0 && value < count - 1;
        }
        /// <summary>
        /// pointIndex needs a neighbour on each side, otherwise the list lookups below go out of
        /// range.
        /// </summary>
        public static IEnumerable<Point> MoveMiddlePoint(IEnumerable<Point> points, int pointIndex, Point point) {
            List<Point> list = points.ToList();
            Point oldPoint = list[pointIndex];
            Point previousPoint = list[pointIndex - 1];
            Point nextPoint = list[pointIndex + 1];
            bool isCorner = previousPoint.IsCorner(oldPoint, nextPoint);
            Vector diff = point - oldPoint;
            bool canMovePoint0 = CanMovePoint(list, pointIndex + 1);
            bool canMovePoint1 = CanMovePoint(list, pointIndex - 1);
            Vector v0 = oldPoint - previousPoint;
            Vector v1 = nextPoint - oldPoint;
            list[pointIndex] = point;
            // The offset has the length of the move's component perpendicular to the next segment:
            // a vector on the Y axis rotated by that segment's angle to the X axis.
            Vector v1d0 = (Vector)((Point)new Point(0, GetVectorProjection(diff, v1))).Rotate(-Vector.AngleBetween(v1, new Vector(1, 0)));
            Vector v0d1 = (Vector)((Point)new Point(0, GetVectorProjection(diff, v0))).Rotate(-Vector.AngleBetween(v0, new Vector(1, 0)));
            // An interior neighbour is shifted by the offset; an endpoint neighbour stays fixed,
            // so a jog of two points is inserted halfway along the segment.
            if(canMovePoint0) {
                list[pointIndex + 1] -= v1d0;
                if(!isCorner) {
                    list.Insert(pointIndex + 2, nextPoint);
                }
            } else {
                Point o1 = oldPoint + v1 * 0.5;
                list.Insert(pointIndex + 1, o1);
                // Inserting at the same index again places o1 - v1d0 before o1, so the jog runs
                // from the moved point to o1.
                list.Insert(pointIndex + 1, o1 - v1d0);
            }
            if(canMovePoint1) {
                list[pointIndex - 1] -= v0d1;
                if(!isCorner) {
                    list.Insert(pointIndex - 1, previousPoint);
                }
            } else {
                Point o0 = oldPoint - v0 * 0.5;
                // Both points go in at pointIndex, ahead of the moved point, giving the order o0,
                // o0 - v0d1, moved point.
                list.Insert(pointIndex, o0 - v0d1);
                list.Insert(pointIndex, o0);
            }
            return RemoveMiddlePoints(list);
        }
        static double GetVectorProjection(Vector vector1, Vector vector2) {
            // AngleBetween gives degrees, converted to radians for Math.Sin.
            return vector1.Length * Math.Sin(Vector.AngleBetween(vector1, vector2) * Math.PI / 180.0);
        }
        public static bool HasItemIntersections(IDiagramItem item, Point itemPoint, Point point) {
            // Intersections that equal itemPoint after RemoveBias are ignored, so touching at the
            // connection point itself does not count.
            var points = item.Controller.GetIntersectionPoints(itemPoint, point).Where(x => !x.RemoveBias(itemPoint).Equals(itemPoint));
            return points.Any(p => p.IsLinePoint(itemPoint, point));
        }
        public static bool IsOrthogonal(Point begin, IEnumerable<Point> points, Point end) {
            var path = new List<Point>();
            path.Add(begin);
            path.AddRange(points);
            path.Add(end);
            bool isOrthogonal = true;
            // Each turn, rounded, must be a multiple of 90 but not of 180, which rules out
            // straight-through and reversing joints.
            path.Take(path.Count() - 2).ForEach((p, i) => {
                var p0 = path.ElementAt(i + 1);
                var p1 = path.ElementAt(i + 2);
                var angle = Math.Round(MathHelper.GetAngle(p, p0, p1));
                isOrthogonal &= (angle % 90) == 0;
                isOrthogonal &= (angle % 180) != 0;
            });
            // Every segment must also share an X or a Y between its ends.
            path.Take(path.Count() - 1).ForEach((p, i) => {
                var p0 = path.ElementAt(i + 1);
                isOrthogonal &= p0.X == p.X.RemoveBias(p0.X) || p0.Y == p.Y.RemoveBias(p0.Y);
            });
            return isOrthogonal;
        }
    }
    public class StraightRoutingStrategy: DiagramRoutingStrategy {
        public StraightRoutingStrategy()
            : base() { }
        protected override IEnumerable<Point> GetRoutePoints(IDiagramControl diagram, IEnumerable<IDiagramItem> items, Native.ConnectorProxy proxy) {
            // Nothing is computed here; the connector keeps the points it already has.
            return Enumerable.Empty<Point>();
        }
        protected override IEnumerable<Point> GetValidatedRoute(IDiagramControl diagram, IEnumerable<IDiagramItem> items, Native.ConnectorProxy connectorProxy) {
            var beginItem = connectorProxy.Begin.Item;
            var endItem = connectorProxy.End.Item;
            if(!connectorProxy.Points.Any())
                return null;
            var beginPoint = connectorProxy.ActualPoint(ConnectorPointType.Begin);
            if(beginItem != null && RoutingHelper.HasItemIntersections(beginItem, beginPoint, connectorProxy.Points.First()))
                return null;
            var endPoint = connectorProxy.ActualPoint(ConnectorPointType.End);
            if(endItem != null && RoutingHelper.HasItemIntersections(endItem, endPoint, connectorProxy.Points.Last()))
                return null;
            return RoutingHelper.RemoveMiddlePoints(connectorProxy.Points, beginPoint, endPoint);
        }
    }
}
