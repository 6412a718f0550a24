/*
 * Fixed top-to-bottom geometry for tip-over trees: depth is Y starting at the top page margin,
 * breadth is width, and blocks step down by their height plus VerticalSpacing.
 */
using System;
using System.Windows;
using DevExpress.Diagram.Core.Native;

namespace DevExpress.Diagram.Core.Layout.Native {
    static class TipOverTreeLayoutSettingsExtension {
        internal static double GetStartTotalDepth(this TipOverTreeLayoutSettings settings, PageInfo pageInfo) {
            return pageInfo.PageMargin.Top;
        }

        internal static double GetBreadth(this TipOverTreeLayoutSettings settings, Size size) {
            return size.Width;
        }

        internal static double GetPageOffset(this TipOverTreeLayoutSettings settings, PageInfo pageInfo, Size size, double totalBreadth) {
            return GraphOperationsCore.GetPageOffset(pageInfo.Canvas.Left, totalBreadth, size.Width, pageInfo.PageMargin);
        }

        internal static Tuple<double, Point> GetOffsetAndAdvanceDepth(this TipOverTreeLayoutSettings settings, Size size, double totalDepth, double pageOffset) {
            // Depth 10, height 30 and spacing 5 place the block at (pageOffset, 10) and return 45
            // as the next depth.
            return Tuple.Create(totalDepth + size.Height + settings.VerticalSpacing, new Point(pageOffset, totalDepth));
        }
    }
}
