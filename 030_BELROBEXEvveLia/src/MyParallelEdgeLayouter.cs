/*
 * Layout stage that runs one ParallelEdgeLayouter, with adaptive line distances and a base spacing
 * of 10, as its core. Afterwards it removes the ParallelEdgeLayouter scope data provider from the
 * graph. It does the same work as the sequential variant, without the wrapping SequentialLayouter.
 */
namespace BELROBEX.EvveLia
{
    using yWorks.yFiles.Layout;

    public class MyParallelEdgeLayouter : AbstractLayoutStage
    {
        private ParallelEdgeLayouter parallelEdgeLayouter;

        public MyParallelEdgeLayouter()
        {
            this.parallelEdgeLayouter = new ParallelEdgeLayouter();
            this.parallelEdgeLayouter.AdaptiveLineDistances = true;
            this.parallelEdgeLayouter.LineDistance = 10;
            CoreLayouter = parallelEdgeLayouter;
        }

        public override bool CanLayout(LayoutGraph graph)
        {
            return CanLayoutCore(graph);
        }

        public override void DoLayout(LayoutGraph graph)
        {
            DoLayoutCore(graph);
            graph.RemoveDataProvider(ParallelEdgeLayouter.ScopeDpKey);
        }
    }
}
