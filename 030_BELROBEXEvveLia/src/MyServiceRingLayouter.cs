/*
 * Runs a circular layout, then port grouping, then label placement on a copy of the graph. The
 * result is committed back to the original graph, and the elapsed milliseconds are logged. The
 * steps run in a fixed order on the same copy, so each one sees the positions left by the one
 * before. The original is changed only at the final commit.
 */
namespace BELROBEX.EvveLia
{
    using System.Diagnostics;

    using BELROBEX.Common;

    using yWorks.yFiles.Layout;

    public class MyServiceRingLayouter : AbstractLayoutStage
    {
        private readonly ILayouter ringLayouter;

        private readonly ILayouter portLayouter;

        private readonly ILayouter labelLayouter;

        /// <summary>
        /// nodeDistance is passed only to the circular layouter; the port layouter always gets 30.
        /// </summary>
        public MyServiceRingLayouter(int nodeDistance = 30)
        {
            ringLayouter = new MyCircularLayouter(nodeDistance);
            portLayouter = new MyPortGroupedLayouter(30);
            labelLayouter = new MyLabelLayouter(true, true);
        }

        public override bool CanLayout(LayoutGraph graph)
        {
            return CanLayoutCore(graph);
        }

        public override void DoLayout(LayoutGraph originalGraph)
        {
            // StartNew already starts the watch, so the later Start has no effect; the logged time
            // includes building the copy.
            var sw = Stopwatch.StartNew();
            var graph = new CopiedLayoutGraph(originalGraph);
            sw.Start();
            ringLayouter.DoLayout(graph);
            portLayouter.DoLayout(graph);
            labelLayouter.DoLayout(graph);
            graph.CommitLayoutToOriginalGraph();
            sw.Stop();
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MyServiceSubRingLayouter {0})", sw.ElapsedMilliseconds);
        }
    }
}
