/*
 * Defines two layout stages for ring views. MySubRingLayouter4 hands the graph to the smart
 * organic layouter it configures as its core. MySubRingLayouter runs a circular layouter and then
 * a RemoveSubRingCross pass over the same graph, so that second pass always receives the circular
 * result.
 */
using yWorks.yFiles.Algorithms;
using yWorks.yFiles.Algorithms.Geometry;
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Circular;
using yWorks.yFiles.Layout.Organic;
using yWorks.yFiles.Layout.Partial;
using yWorks.yFiles.Util.Geom;

namespace BELROBEX.EvveLia
{
    public class MySubRingLayouter4 : AbstractLayoutStage
    {
        /// <summary>
        /// The layouter DoLayout runs is the one stored in CoreLayouter at the end of this
        /// constructor, core6.
        /// </summary>
        public MySubRingLayouter4(int nodeDistance=30)
        {
            yWorks.yFiles.Layout.Circular.CircularLayouter core3 = new CircularLayouter();
            core3.PlaceChildrenOnCommonRadius = false;
            core3.LayoutStyle = yWorks.yFiles.Layout.Circular.LayoutStyle.CircularCustomGroups;
            core3.SingleCycleLayouter.MinimalNodeDistance = 40;

            yWorks.yFiles.Layout.Circular.CircularLayouter core4 = new CircularLayouter();
            core4.PlaceChildrenOnCommonRadius = true;
            core4.LayoutStyle = yWorks.yFiles.Layout.Circular.LayoutStyle.SingleCycle;
            core4.SingleCycleLayouter.MinimalNodeDistance = nodeDistance;
            core4.SingleCycleLayouter.AutomaticRadius = true;
            core4.ConsiderNodeLabels = false;
            core4.LabelLayouterEnabled = false;
            core4.ParallelEdgeLayouterEnabled = true;
            core4.FromSketchMode = true;
            (core4.ParallelEdgeLayouter as yWorks.yFiles.Layout.ParallelEdgeLayouter).AdaptiveLineDistances = true;
            (core4.ParallelEdgeLayouter as yWorks.yFiles.Layout.ParallelEdgeLayouter).LineDistance = 30;


            yWorks.yFiles.Layout.Partial.PartialLayouter core5 = new PartialLayouter();
            core5.CoreLayouter = core4;            
            core5.EdgeRoutingStrategy = yWorks.yFiles.Layout.Partial.EdgeRoutingStrategy.Straightline;
            core5.MinimalNodeDistance = 200;
 
            //关键
            core5.FixedGroupResizingEnabled = false;
            core5.LayoutOrientation = yWorks.yFiles.Layout.Partial.LayoutOrientation.None;
            core5.ConsiderNodeAlignment = true;
            core5.PackComponents = true;
            core5.ComponentAssignmentStrategy = yWorks.yFiles.Layout.Partial.ComponentAssignmentStrategy.Customized;
            

            //设置布局的算法
            var core6 = new SmartOrganicLayouter();
            
            // Organic settings: at least 100 between nodes, no node overlaps and avoidance of
            // node-edge overlaps. With NodeSizeAware off, node sizes are not considered, and
            // Scope.All lets every node move.
            core6.ConsiderNodeLabels = true;
            core6.SmartComponentLayout = true;
            core6.SubgraphLayouterEnabled = false;
            core6.OrientationLayouterEnabled = false;
            core6.MinimalNodeDistance = 100;
            core6.NodeOverlapsAllowed = false;
            core6.NodeEdgeOverlapAvoided = true; //避免连线和节点重叠
            core6.NodeSizeAware = false;
            core6.Scope = yWorks.yFiles.Layout.Organic.Scope.All;
            var core =new yWorks.yFiles.Layout.Circular.CircularLayouter();
            core.SubgraphLayouterEnabled = true;

            SequentialLayouter sequentialLayouter = new SequentialLayouter();
            sequentialLayouter.AppendLayouter(core3);
            sequentialLayouter.AppendLayouter(core5);
            CoreLayouter = core6;
        }

        public override bool CanLayout(yWorks.yFiles.Layout.LayoutGraph graph)
        {
            // Both the capability check and the layout itself are delegated to the core organic
            // layouter.
            return CanLayoutCore(graph);
        }

        public override void DoLayout(yWorks.yFiles.Layout.LayoutGraph graph)
        {
            DoLayoutCore(graph);
        }




    }


    public class MySubRingLayouter:AbstractLayoutStage
    {
        private ILayouter removeSubringCross;

        /// <summary>
        /// nodeDistance sets the minimum spacing on single cycles (30 by default); balloon-placed
        /// parts keep 200 apart, and parallel edges are spread at a fixed 30 because adaptive
        /// distances are off.
        /// </summary>
        public MySubRingLayouter(int nodeDistance=30)
        {
            yWorks.yFiles.Layout.Circular.CircularLayouter core2 = new yWorks.yFiles.Layout.Circular.CircularLayouter();
            core2.PlaceChildrenOnCommonRadius = false;
            core2.LayoutStyle = yWorks.yFiles.Layout.Circular.LayoutStyle.CircularCustomGroups;
            core2.SingleCycleLayouter.MinimalNodeDistance = nodeDistance;
            core2.BalloonLayouter.MinimalNodeDistance = 200;
            core2.FromSketchMode = false;
            core2.BalloonLayouter.FromSketchMode = false;
            core2.BalloonLayouter.AllowOverlaps = false;
            core2.OrientationLayouterEnabled = true;
            core2.ParallelEdgeLayouterEnabled = true;
            (core2.ParallelEdgeLayouter as yWorks.yFiles.Layout.ParallelEdgeLayouter).AdaptiveLineDistances = false;
            (core2.ParallelEdgeLayouter as yWorks.yFiles.Layout.ParallelEdgeLayouter).LineDistance = 30;
            this.CoreLayouter = core2;

            // Created once per stage and reused on every DoLayout call.
            removeSubringCross = new RemoveSubRingCross();
        }

        public override bool CanLayout(LayoutGraph graph)
        {
            return CanLayoutCore(graph);
        }

        public override void DoLayout(LayoutGraph graph)
        {
            // The circular layout must run first, because the extra pass receives the graph as the
            // circular layout left it.
            DoLayoutCore(graph);

            removeSubringCross.DoLayout(graph);            
        }
    }

}
