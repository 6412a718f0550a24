/*
 * Builds a circular layout stage whose core is a configured yFiles CircularLayouter. CanLayout and
 * DoLayout pass the graph straight to that core, so the result depends only on the settings fixed
 * in the constructor.
 */
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Circular;

namespace BELROBEX.EvveLia
{
 public class MyCircularLayouter : AbstractLayoutStage
    {
        /// <summary>
        /// nodeDistance sets the minimum node spacing both on the single ring and in the balloon
        /// trees. The other distances are constants.
        /// </summary>
        public MyCircularLayouter(int nodeDistance = 50)
        {
            var layouter = new CircularLayouter
            {
                PlaceChildrenOnCommonRadius = false,
                LayoutStyle = LayoutStyle.BccCompact,
                                     
            };
            #region SingleCycleLayouter initialazation
            layouter.SingleCycleLayouter.MinimalNodeDistance = nodeDistance;
            #endregion

            #region BalloonLayouter initialazation
            layouter.BalloonLayouter.MinimalEdgeLength = 100;
            layouter.BalloonLayouter.MinimalNodeDistance = nodeDistance;
            layouter.BalloonLayouter.CompactnessFactor = 0.1d;
            #endregion

            layouter.SingleCycleLayouter.AutomaticRadius = true;
            layouter.ConsiderNodeLabels = false;
            layouter.LabelLayouterEnabled = false;
            // Parallel edges are bundled at a fixed 10-unit spacing because adaptive distances are
            // switched off. Node labels are ignored and not placed.
            layouter.ParallelEdgeLayouterEnabled = true;
            ((ParallelEdgeLayouter) layouter.ParallelEdgeLayouter).AdaptiveLineDistances = false;
            ((ParallelEdgeLayouter)layouter.ParallelEdgeLayouter).LineDistance = 10;

            CoreLayouter = layouter;       
        }

        public override bool CanLayout(LayoutGraph graph)
        {
           return CanLayoutCore(graph);
        }

        public override void DoLayout(LayoutGraph graph)
        {
            DoLayoutCore(graph);
        }
    }
}
