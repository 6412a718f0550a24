/*
 * Wraps a SmartOrganicLayouter as the core of a layout stage. CanLayout and DoLayout forward to it
 * unchanged, so the constructor's settings decide the result.
 */
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Organic;

namespace BELROBEX.EvveLia
{
 public class MyOrganicLayouter : AbstractLayoutStage
    {
     public MyOrganicLayouter(int nodeDistance = 50)
     {

         // Nodes stay at least nodeDistance apart and may not overlap. Their sizes and labels are
         // taken into account.
         var layouter = new SmartOrganicLayouter()
         {
             SmartComponentLayout = true,
             SubgraphLayouterEnabled = false,
             OrientationLayouterEnabled = false,
             ConsiderNodeLabels = true,
             MinimalNodeDistance = nodeDistance,
             NodeOverlapsAllowed = false,
             NodeSizeAware = true,
             ParallelEdgeLayouterEnabled = true
         };

         // The as-cast leaves the settings untouched if the parallel edge layouter is some other
         // type. Otherwise parallel edges run 15 apart and are joined 10 units from their ends.
         var parallelEdgeLayouter = layouter.ParallelEdgeLayouter as ParallelEdgeLayouter;

         if (parallelEdgeLayouter != null)
         {
             parallelEdgeLayouter.AdaptiveLineDistances = false;
             parallelEdgeLayouter.LineDistance = 15;
             parallelEdgeLayouter.JoinEnds = true;
             parallelEdgeLayouter.AbsJoinEndDistance = 10;
         }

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
