/*
 * Lets the graph-level tree settings reuse the tree layout helpers by passing along their own
 * TreeLayoutSettings and PageInfo.
 */
using System;
using System.Windows;

namespace DevExpress.Diagram.Core.Layout.Native {
    static class GraphTreeLayoutSettingsExtension {
        internal static double GetBreadth(this GraphTreeLayoutSettings graphSettings, Size totalSize) {
            return graphSettings.TreeLayoutSettings.GetBreadth(totalSize);
        }
        internal static double GetPagesBreadth(this GraphTreeLayoutSettings graphSettings, double totalBreadth) {
            // Page breadth comes from the page size, with an empty thickness rather than the page
            // margin.
            return GraphOperationsCore.GetPagesBreadth(graphSettings.GetBreadth(graphSettings.PageInfo.PageSize), totalBreadth, new ThicknessInfo());
        }
        internal static double GetStartTotalDepth(this GraphTreeLayoutSettings settings) {
            return settings.TreeLayoutSettings.GetStartTotalDepth(settings.PageInfo);
        }
        internal static Tuple<double, Point> GetOffsetAndAdvanceDepth(this GraphTreeLayoutSettings graphSettings, Size size, double totalDepth, double totalBreadth) {
            // The page offset is computed first from the page info, then passed to the
            // depth-advancing step.
            return graphSettings.TreeLayoutSettings.GetOffsetAndAdvanceDepth(size, totalDepth, graphSettings.TreeLayoutSettings.GetPageOffset(graphSettings.PageInfo, size, totalBreadth));
        }
    }
}
