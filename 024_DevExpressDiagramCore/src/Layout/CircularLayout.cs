/*
 * Holds immutable settings for circular layout: spacing, order and start angle, plus a graph-level
 * wrapper that adds page info and an optional circle center.
 */
namespace DevExpress.Diagram.Core.Layout {
    using System.Windows;
    using DevExpress.Diagram.Core.Layout.Native;
    using DevExpress.Diagram.Core.Native;

    public struct CircularLayoutSettings {
        public readonly double NodesSpacing;
        public readonly CircularLayoutOrder Order;
        public readonly double StartAngle;
        /// <summary>
        /// StartAngle defaults to 0.0 when omitted.
        /// </summary>
        public CircularLayoutSettings(double nodesSpacing, CircularLayoutOrder order, double startAngle = 0.0) {
            NodesSpacing = nodesSpacing;
            Order = order;
            StartAngle = startAngle;
        }
    }
    public struct GraphCircularLayoutSettings {
        public readonly CircularLayoutSettings CircularLayout;
        public readonly PageInfo PageInfo;
        public readonly Point? CircleCenter;
        /// <summary>
        /// CircleCenter defaults to null, which leaves the center unset.
        /// </summary>
        public GraphCircularLayoutSettings(CircularLayoutSettings circularLayout, PageInfo pageInfo, Point? circleCenter = null) {
            CircularLayout = circularLayout;
            PageInfo = pageInfo;
            CircleCenter = circleCenter;
        }
    }
}
