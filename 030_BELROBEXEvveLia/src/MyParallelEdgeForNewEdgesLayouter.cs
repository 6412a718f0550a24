/*
 * Layout stage whose core is a SequentialLayouter holding one ParallelEdgeLayouter, set to
 * adaptive line distances with a base spacing of 10. After the core runs, it removes the
 * ParallelEdgeLayouter scope data provider from the graph, so that scope is cleared once the stage
 * finishes.
 */
namespace BELROBEX.EvveLia
{
    using yWorks.yFiles.Layout;

    public class MyParallelEdgeForNewEdgesLayouter : AbstractLayoutStage
    {
        private ParallelEdgeLayouter parallelEdgeLayouter;

        public MyParallelEdgeForNewEdgesLayouter()
        {
            this.parallelEdgeLayouter = new ParallelEdgeLayouter();
            this.parallelEdgeLayouter.AdaptiveLineDistances = true;
            this.parallelEdgeLayouter.LineDistance = 10;

            SequentialLayouter coreLayouter = new SequentialLayouter();
            coreLayouter.AppendLayouter(this.parallelEdgeLayouter);
            CoreLayouter = coreLayouter;
        }

        public override bool CanLayout(LayoutGraph graph)
        {
            return CanLayoutCore(graph);
        }

        public override void DoLayout(LayoutGraph graph)
        {
            DoLayoutCore(graph);
            // The removal runs after every layout, whether or not the caller registered a scope
            // provider.
            graph.RemoveDataProvider(ParallelEdgeLayouter.ScopeDpKey);
        }
    }
}
