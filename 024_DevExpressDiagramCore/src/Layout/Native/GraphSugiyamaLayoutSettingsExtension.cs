/*
 * Computes page geometry for the Sugiyama layout from its depth and breadth orientations, its
 * logical direction and the page info. GetStartTotalDepth gives the first depth.
 * GetOffsetAndAdvanceDepth returns the position for a block of the given size together with the
 * depth after it plus layer spacing, so each result can seed the next call. The breadth helpers
 * place a block across the page by its breadth and the total breadth.
 */
using System;
using System.Linq;
using System.Windows;
using DevExpress.Diagram.Core.Native;

namespace DevExpress.Diagram.Core.Layout.Native {
    static class GraphSugiyamaLayoutSettingsExtension {
        internal static double GetStartTotalDepth(this GraphSugiyamaLayoutSettings settings) {
            SugiyamaLayoutSettings layoutSettings = settings.SugiyamaLayout;
            // The depth coordinates of the two canvas corners, each moved inward by the margin on
            // the direction's side, are the two candidate starts; the logical direction picks one.
            double point1 = layoutSettings.DepthOrientation.GetPoint(settings.PageInfo.Canvas.TopLeft);
            double point2 = layoutSettings.DepthOrientation.GetPoint(settings.PageInfo.Canvas.BottomRight);
            double num1 = layoutSettings.Direction.GetValue(settings.PageInfo.PageMargin);
            return layoutSettings.LogicalDirection.ChooseDirectionStartValue(point1 + num1, point2 - num1);
        }

        internal static double GetBreadth(this GraphSugiyamaLayoutSettings graphSettings, Size size) {
            return graphSettings.SugiyamaLayout.BreadthOrientation.GetSize(size);
        }

        internal static double GetPagesBreadth(this GraphSugiyamaLayoutSettings graphSettings, double totalBreadth) {
            // Passes an empty thickness rather than the page margin.
            return GraphOperationsCore.GetPagesBreadth(graphSettings.GetBreadth(graphSettings.PageInfo.PageSize), totalBreadth, new ThicknessInfo());
        }

        internal static double GetPageOffset(this GraphSugiyamaLayoutSettings settings, Size size, double totalBreadth) {
            SugiyamaLayoutSettings layoutSettings = settings.SugiyamaLayout;
            return GraphOperationsCore.GetPageOffset(layoutSettings.BreadthOrientation.GetLocation(settings.PageInfo.Canvas), totalBreadth, settings.SugiyamaLayout.BreadthOrientation.GetSize(size), settings.PageInfo.PageMargin);
        }

        internal static Tuple<double, Point> GetOffsetAndAdvanceDepth(this GraphSugiyamaLayoutSettings settings, Size size, double totalDepth, double totalBreadth) {
            SugiyamaLayoutSettings layoutSettings = settings.SugiyamaLayout;
            double directedValue = layoutSettings.LogicalDirection.GetDirectedValue(layoutSettings.DepthOrientation.GetSize(size));
            // Backward adds the block's depth before the point is made, Forward after it. With a
            // directed size of 40 and directed spacing of 20, depth 100 gives a point at 100 and
            // next depth 160 for Forward, and a point at 140 and next depth 160 for Backward.
            if (layoutSettings.LogicalDirection == LogicalDirectionKind.Backward)
                totalDepth += directedValue;
            Point point = layoutSettings.BreadthOrientation.MakePoint(settings.GetPageOffset(size, totalBreadth), totalDepth);
            if (layoutSettings.LogicalDirection == LogicalDirectionKind.Forward)
                totalDepth += directedValue;
            totalDepth += layoutSettings.LogicalDirection.GetDirectedValue(layoutSettings.LayerSpacing);
            return Tuple.Create(totalDepth, point);
        }
    }
}
