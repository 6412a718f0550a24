/*
 * Circular layout stage that puts nodes on rings per custom group and places the partitions
 * cyclically. Both overrides only delegate to the CircularLayouter set as core.
 */
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Circular;

namespace BELROBEX.EvveLia
{
    public class MyOspfLayouter : AbstractLayoutStage
    {
        public MyOspfLayouter(int nodeDistance = 50)
        {
            var layouter = new CircularLayouter()
            {

                LayoutStyle = LayoutStyle.CircularCustomGroups,
                ConsiderNodeLabels = true,
                LabelLayouterEnabled = false,  
                ParallelEdgeLayouterEnabled = true,
                PartitionLayoutStyle = PartitionLayoutStyle.Cyclic,
            };

            // Ring spacing is fixed at 50 here, so nodeDistance only reaches the balloon layouter.
            // That layouter also forbids overlaps.
            layouter.SingleCycleLayouter.MinimalNodeDistance = 50;

            layouter.BalloonLayouter.MinimalNodeDistance = nodeDistance;
            layouter.BalloonLayouter.CompactnessFactor = 0.1d;
            layouter.BalloonLayouter.AllowOverlaps = false;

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
