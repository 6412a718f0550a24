/*
 * Runs a sub-ring layout, then port grouping, then label placement on a copy of the graph. The
 * result is committed back to the original graph, and the elapsed milliseconds are logged. Because
 * all three steps work on the same copy in this order, ports and labels are placed against the
 * node positions the sub-ring step produced.
 */
namespace BELROBEX.EvveLia
{
    using System.Diagnostics;

    using BELROBEX.Common;

    using yWorks.yFiles.Layout;

    public class MyServiceSubRingLayouter : AbstractLayoutStage
    {
        private readonly ILayouter subrRingLayouter;

        private readonly ILayouter portLayouter;

        private readonly ILayouter labelLayouter;

        /// <summary>
        /// nodeDistance reaches only the sub-ring layouter; the port layouter is fixed at 30.
        /// </summary>
        public MyServiceSubRingLayouter(int nodeDistance = 30)
        {
            subrRingLayouter = new MySubRingLayouter(nodeDistance);
            portLayouter = new MyPortGroupedLayouter(30);
            labelLayouter = new MyLabelLayouter(true, true);
        }

        public override bool CanLayout(LayoutGraph graph)
        {
            return CanLayoutCore(graph);
        }

        public override void DoLayout(LayoutGraph originalGraph)
        {
            // The watch is running from StartNew, so the timing covers the copy as well as the
            // three layouters and the commit.
            var sw = Stopwatch.StartNew();
            var graph = new CopiedLayoutGraph(originalGraph);
            sw.Start();
            subrRingLayouter.DoLayout(graph);
            portLayouter.DoLayout(graph);
            labelLayouter.DoLayout(graph);
            graph.CommitLayoutToOriginalGraph();
            sw.Stop();
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MyServiceSubRingLayouter {0})", sw.ElapsedMilliseconds);
        }
    }
}
