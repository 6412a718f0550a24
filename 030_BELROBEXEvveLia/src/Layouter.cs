/*
 * Node positions, group layouts, bus routes and label placements are computed here for yFiles
 * layout graphs. Several stages hand their work to a core layouter, usually a
 * RecursiveGroupLayouter that wraps an organic, circular or do-nothing layouter, and forward
 * CanLayout and DoLayout to it. Other classes set node centers directly, as a grid or a single
 * row. MyPortGroupedLayouter saves the edge bend points before its core runs and writes them back
 * afterwards. MyBusLayouter needs two data providers on the graph, routes the marked edges 100
 * units below their ends, and stores the bus width and label point on one edge's tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using yWorks.yFiles.Layout;
using yWorks.yFiles.UI;
using yWorks.yFiles.Layout.Organic;
using yWorks.yFiles.Layout.Circular;
using yWorks.yFiles.Layout.Grouping;
using yWorks.yFiles.Layout.Labeling;
using yWorks.yFiles.Layout.Hierarchic;
using yWorks.yFiles.Layout.Orthogonal;

using yWorks.yFiles.Layout.Router;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Places nodes in a grid of rows with ceil(sqrt(n)) nodes each. It never calls its core
    /// layouter.
    /// </summary>
    public class MyPortInGroupLayouter : AbstractLayoutStage
    {
        /// <summary>
        /// Horizontal step between neighbours in a row. The first node of each row lands at this x,
        /// not at 0.
        /// </summary>
        private readonly int portDistanceX;
        /// <summary>
        /// Vertical step between rows. The first row sits at y = 0.
        /// </summary>
        private readonly int portDistanceY;

        public MyPortInGroupLayouter(int portDistanceX = 60, int portDistanceY = 40)
        {
            this.portDistanceX = portDistanceX;
            this.portDistanceY = portDistanceY;
        }

        public override bool CanLayout(LayoutGraph graph)
        {
            return CanLayoutCore(graph);
        }

        /// <summary>
        /// Trace for 9 nodes: sqrt is 3, so nodes 1–3 get x = 60, 120, 180 at y = 0, and node 4
        /// starts a new row at (60, 40). For 10 nodes, sqrt is about 3.16, so rows hold 4 nodes. An
        /// empty graph is left unchanged.
        /// </summary>
        public override void DoLayout(LayoutGraph graph)
        {
            double x = 0.0, y = 0.0;
            double sqrt = Math.Sqrt(graph.NodeCount);
            double count = 0.0;
            foreach (yWorks.yFiles.Algorithms.Node n in graph.Nodes)
            {

                if (count < sqrt)
                    x += portDistanceX;
                else
                {
                    // The row's first node is placed here and counted at the end of the loop, so
                    // each new row also ends up with the same count of nodes.
                    count = 0;
                    x = portDistanceX;
                    y += portDistanceY;
                }

                graph.SetCenter(n, x, y);
                count++;
            }
        }
    }

    public class MyPortGroupedLayouter : AbstractLayoutStage
    {
        /// <summary>
        /// Kept as a field so that SetPortGroupDistance can change the organic layouter already
        /// wrapped inside the core.
        /// </summary>
        SmartOrganicLayouter cl;

        public MyPortGroupedLayouter(int nodeDistance = 30)
        {
            // With Scope.Subset the organic layouter moves only the nodes chosen for its subset.
            // Because the subgraph, orientation and label stages are off, only node placement is
            // done here.
            cl = new SmartOrganicLayouter
            {
                ConsiderNodeLabels = true,
                SmartComponentLayout = true,
                SubgraphLayouterEnabled = false,
                OrientationLayouterEnabled = false,        
                MinimalNodeDistance = nodeDistance,
                NodeOverlapsAllowed = false,
                NodeEdgeOverlapAvoided = true,
                NodeSizeAware = true,
                Scope = yWorks.yFiles.Layout.Organic.Scope.Subset,
                LabelLayouterEnabled = false
            };
            
            // The FixNodeLayoutStage shifts the result so that nodes marked as fixed stay where
            // they were, while the group layouter runs the organic layout inside each group.
            FixNodeLayoutStage fnls = new FixNodeLayoutStage(new RecursiveGroupLayouter(cl)
            {
                AutoAssignPortCandidates = true,
                ConsiderSketch = true
            });

            CoreLayouter = fnls;
        }

        /// <summary>
        /// Takes effect on the next DoLayout, because cl is the same instance the core uses.
        /// </summary>
        public void SetPortGroupDistance(int distance)
        {
            cl.MinimalNodeDistance = distance;
        }

        public override bool CanLayout(LayoutGraph graph)
        {
            return CanLayoutCore(graph);
        }

        public override void DoLayout(LayoutGraph graph)
        {
            try
            {
                // Snapshot of every bend point, taken before the core layout can reroute edges.
                Dictionary<yWorks.yFiles.Algorithms.Edge, System.Collections.Generic.List<yWorks.yFiles.Algorithms.Geometry.YPoint>> bends = new Dictionary<yWorks.yFiles.Algorithms.Edge, System.Collections.Generic.List<yWorks.yFiles.Algorithms.Geometry.YPoint>>();
                foreach (yWorks.yFiles.Algorithms.Edge e in graph.Edges)
                {
                    IEdgeLayout el = graph.GetEdgeLayout(e);
                    // Edges with no bends are not recorded, so they keep whatever route the core
                    // produces.
                    if (el.PointCount() > 0)
                    {
                        System.Collections.Generic.List<yWorks.yFiles.Algorithms.Geometry.YPoint> list = new System.Collections.Generic.List<yWorks.yFiles.Algorithms.Geometry.YPoint>();
                        for (int i = 0; i < el.PointCount(); i++)
                        {
                            list.Add(el.GetPoint(i));
                        }
                        bends.Add(e, list);
                    }
                }

                DoLayoutCore(graph);

                // Replaces the core's bends with the saved ones, so only node positions come from
                // the organic layout.
                foreach (var kvp in bends)
                {
                    IEdgeLayout el = graph.GetEdgeLayout(kvp.Key);
                    el.ClearPoints();
                    foreach (var p in kvp.Value)
                    {
                        el.AddPoint(p.X, p.Y);
                    }
                }
            }
            catch (Exception)
            { }
        }
    }

    /// <summary>
    /// Places each group's content in a compact circular layout, based on biconnected components,
    /// inside a recursive group layout.
    /// </summary>
    public class MyGroupLayouter : AbstractLayoutStage
    {
        public MyGroupLayouter(int nodeDistance = 50)
        {          
            // nodeDistance sets both the node spacing on single cycles and the minimal edge length
            // of the balloon parts.
            CircularLayouter cl = new CircularLayouter
            {
                LayoutStyle = yWorks.yFiles.Layout.Circular.LayoutStyle.BccCompact,
                SingleCycleLayouter = { MinimalNodeDistance = nodeDistance },
                BalloonLayouter = { MinimalEdgeLength = nodeDistance, CompactnessFactor = 0.1 },
                ConsiderNodeLabels = false,
                LabelLayouterEnabled = false,
                ParallelEdgeLayouterEnabled = true,
            };

            (cl.ParallelEdgeLayouter as yWorks.yFiles.Layout.ParallelEdgeLayouter).AdaptiveLineDistances = true;
            (cl.ParallelEdgeLayouter as yWorks.yFiles.Layout.ParallelEdgeLayouter).LineDistance = 30d;

            // Auto-assigned port candidates let edges that cross group borders get ports that suit
            // the inner layout.
            RecursiveGroupLayouter rgl = new RecursiveGroupLayouter(cl)
            {
                AutoAssignPortCandidates = true,
                ConsiderSketch = true
            };
            CoreLayouter = rgl;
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

    /// <summary>
    /// Runs only the recursive group handling and port assignment. The content of each group is not
    /// moved, because the inner layouter does nothing.
    /// </summary>
    public class EmptyGroupLayouter : AbstractLayoutStage
    {
        public EmptyGroupLayouter()
        {
            RecursiveGroupLayouter rgl = new RecursiveGroupLayouter(new EmptyLayouter())
            {
                AutoAssignPortCandidates = true,
                ConsiderSketch = true
            };
            CoreLayouter = rgl;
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

    /// <summary>
    /// Accepts any graph and leaves it unchanged, as the inner layouter of EmptyGroupLayouter.
    /// </summary>
    public class EmptyLayouter : ILayouter
    {
        public bool CanLayout(LayoutGraph graph)
        {
            return true;
        }

        public void DoLayout(LayoutGraph graph)
        {
            // Unternehmen Sie nichts.
        }
    }

    /// <summary>
    /// Lines nodes up on y = 0 with 60 units between them, starting at x = 60. Any exception is
    /// shown in a message box instead of being passed on.
    /// </summary>
    public class ServicePortGroupLayouter : ILayouter
    {
        public bool CanLayout(LayoutGraph graph)
        {
            return true;
        }

        public void DoLayout(LayoutGraph graph)
        {
            try
            {
                double x = 0.0;
                foreach (yWorks.yFiles.Algorithms.Node n in graph.Nodes)
                {
                    x += 60;
                    graph.SetCenter(n, x, 0.0);
                }
            }
            catch(Exception ex)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show("ServicePortGroupLayouter: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Routes bus edges and stores the bus extent on the rightmost edge's ProtocolEdgeTag.
    /// </summary>
    public class MyBusLayouter : ILayouter
    {
        public bool CanLayout(LayoutGraph graph)
        {
            return true;
        }

        public void DoLayout(LayoutGraph graph)
        {
            // "MyBus" maps edges to ProtocolEdgeTag objects, and the edge subset provider marks
            // the edges that belong to the bus.
            yWorks.yFiles.Algorithms.IDataProvider busClassification = graph.GetDataProvider("MyBus");
            yWorks.yFiles.Algorithms.IDataProvider subsetEdges = graph.GetDataProvider(BusRouter.EdgeSubsetDpKey);
            // If either provider is missing, no edge or tag is touched.
            if (busClassification != null && subsetEdges != null)
            {
                yWorks.yFiles.Algorithms.Edge rightmost = null;
                double min = Double.MaxValue;
                double max = Double.MinValue;
                double y = 0.0;
                foreach (yWorks.yFiles.Algorithms.Edge e in graph.Edges)
                {
                    // Each bus edge goes down 100 units, across, and back up, which gives all bus
                    // edges a common horizontal line when their ends share a y.
                    if (subsetEdges.GetBool(e))
                    {
                        graph.GetEdgeLayout(e).ClearPoints();
                        graph.GetEdgeLayout(e).AddPoint(graph.GetSourcePointAbs(e).X, graph.GetSourcePointAbs(e).Y + 100);
                        graph.GetEdgeLayout(e).AddPoint(graph.GetTargetPointAbs(e).X, graph.GetTargetPointAbs(e).Y + 100);

                        // The y of the last bus edge visited wins, so it is used for the label.
                        y = graph.GetTargetPointAbs(e).Y + 100;

                        // Rightmost means the largest x of either end. A tie keeps the earlier
                        // edge.
                        if (rightmost == null)
                        {
                            rightmost = e;
                        }
                        else if (Math.Max(graph.GetSourcePointAbs(e).X, graph.GetTargetPointAbs(e).X) > Math.Max(graph.GetSourcePointAbs(rightmost).X, graph.GetTargetPointAbs(rightmost).X))
                        {
                            rightmost = e;
                        }

                        // Example: bus edges spanning x 0–200 and 150–400 give min 0 and max 400,
                        // so BusLength is 400 and the label sits at x 200.
                        double tmpMin = Math.Min(graph.GetSourcePointAbs(e).X, graph.GetTargetPointAbs(e).X);
                        if (min > tmpMin) min = tmpMin;

                        double tmpMax = Math.Max(graph.GetSourcePointAbs(e).X, graph.GetTargetPointAbs(e).X);
                        if (max < tmpMax) max = tmpMax;
                    }
                    
                    // BusEnd is cleared on every tagged edge first, so at most one edge holds it
                    // afterwards.
                    ProtocolEdgeTag tag = busClassification.Get(e) as ProtocolEdgeTag;
                    if (tag != null)
                    {
                        tag.BusEnd = false;
                    }
                }
                // The rightmost edge may have no tag, and in that case no bus data is written.
                ProtocolEdgeTag busTag = rightmost != null ? busClassification.Get(rightmost) as ProtocolEdgeTag : null;
                if (rightmost != null && busTag != null)
                {
                    busTag.BusEnd = true;
                    busTag.LabelPosition = new yWorks.Canvas.Geometry.Structs.PointD(min + (max - min) / 2, y);
                    busTag.BusLength = max - min;
                }
            }
        }
    }

    /// <summary>
    /// Places node and/or edge labels with a greedy independent-set labeling that tries to limit
    /// label overlaps.
    /// </summary>
    public class MyLabelLayouter : ILayouter
    {
        private GreedyMISLabeling labelLayouter;

        public MyLabelLayouter(bool nodeLabels, bool edgeLabels)
        {
            labelLayouter = new GreedyMISLabeling
            {
                // set options
                OptimizationStrategy = OptimizationStrategy.LabelOverlap,
                PlaceEdgeLabels = edgeLabels,
                PlaceNodeLabels = nodeLabels,
                ApplyPostprocessing = true,
                ProfitModel = new yWorks.yFiles.UI.Model.ExtendedLabelCandidateProfitModel(),
            };
        }

        public bool CanLayout(LayoutGraph graph)
        {
            return true;
        }

        public void DoLayout(LayoutGraph graph)
        {
            // Runs the configured labeling directly on the graph. The flags from the constructor
            // decide which label kinds are placed.
            labelLayouter.DoLayout(graph);
        }
    }
}
