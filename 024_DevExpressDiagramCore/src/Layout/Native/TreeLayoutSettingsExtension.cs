/*
 * Computes where tree blocks go on the page for any depth orientation and direction.
 * GetStartTotalDepth gives the first depth and GetPageOffset the breadth position.
 * GetOffsetAndAdvanceDepth gives the block's point plus the depth after it, so its returned depth
 * can seed the next call.
 */
using System;
using System.Linq;
using System.Windows;
using DevExpress.Diagram.Core.Native;

namespace DevExpress.Diagram.Core.Layout.Native {
    static class TreeLayoutSettingsExtension {
        internal static double GetStartTotalDepth(this TreeLayoutSettings settings, PageInfo pageInfo) {
            // The canvas corners, moved inward by the margin on the direction's side, give the two
            // possible starts.
            var point1 = settings.DepthOrientation.GetPoint(pageInfo.Canvas.TopLeft);
            var point2 = settings.DepthOrientation.GetPoint(pageInfo.Canvas.BottomRight);
            var val = settings.Direction.GetValue(pageInfo.PageMargin);
            return settings.LogicalDirection.ChooseDirectionStartValue(point1 + val, point2 - val);
        }
        internal static double GetBreadth(this TreeLayoutSettings settings, Size size) {
            return settings.BreadthOrientation.GetSize(size);
        }
        internal static double GetPageOffset(this TreeLayoutSettings settings, PageInfo pageInfo, Size size, double totalBreadth) {
            return GraphOperationsCore.GetPageOffset(settings.BreadthOrientation.GetLocation(pageInfo.Canvas), totalBreadth, settings.BreadthOrientation.GetSize(size), pageInfo.PageMargin);
        }
        internal static Tuple<double, Point> GetOffsetAndAdvanceDepth(this TreeLayoutSettings settings, Size size, double totalDepth, double pageOffset) {
            var directedValue = settings.LogicalDirection.GetDirectedValue(settings.DepthOrientation.GetSize(size));
            // Backward moves the depth before the point is made, Forward after it, and spacing is
            // the depth part of the Spacing size. A directed size of 40 and directed spacing of 20
            // at depth 100 give next depth 160.
            if (settings.LogicalDirection == LogicalDirectionKind.Backward)
                totalDepth += directedValue;
            var result = settings.BreadthOrientation.MakePoint(pageOffset, totalDepth);
            if (settings.LogicalDirection == LogicalDirectionKind.Forward)
                totalDepth += directedValue;
            totalDepth += settings.LogicalDirection.GetDirectedValue(settings.DepthOrientation.GetSize(settings.Spacing));
            return Tuple.Create(totalDepth, result);
        }
    }
}
