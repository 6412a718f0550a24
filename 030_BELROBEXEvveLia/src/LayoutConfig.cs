/*
 * Sets up and runs yFiles layouts over the graph held by the base class: node layouts (orthogonal,
 * circular, organic), edge routings (straight, orthogonal, organic, parallel) and hierarchy-node
 * placement. Each entry point not ending in Old first clears the data-provider keys the class uses
 * from the graph's mapper registry. It then registers fresh boolean mappers marking the nodes or
 * edges to act on, builds a layouter chain and hands it to DoCustomLayoutNetwork with the
 * animation time and false. Node layouts wrap the core layouter in a PartialLayouter inside a
 * FixNodeLayoutStage and follow it with DefaultHierarchyNodeLayouter. The Old methods instead use
 * the base's partial layouters or run a core layouter on its own.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Organic;
using yWorks.yFiles.Layout.Orthogonal;
using yWorks.yFiles.Layout.Partial;
using yWorks.yFiles.Layout.Router;
using yWorks.yFiles.Layout.Circular;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class LayoutConfig : LayoutDefault, ILayoutConfig, ILayoutDefault, ILayoutBase
    {
        /// <summary>
        /// Spacing between parallel edges, given to every ParallelEdgeLayouter this class
        /// configures itself.
        /// </summary>
        public const double ParallelEdgeLayouterLineDistance = 10;

        public LayoutConfig(IMyGraphBase graphBase)
            : base(graphBase)
        {
            // Set once here; no method in this class sets it again.
            FitGraphBoundsAfterLayout = false;
        }

        /// <summary>
        /// Removes eight keys, covering every key AddNodesMappers and AddEdgesMappers can register,
        /// so marks from an earlier call never steer the next layout. Every entry point not ending
        /// in Old calls this first. The string key "HierarchyNodes" must match the one used in
        /// AddNodesMappers.
        /// </summary>
        protected void ClearMapperRegistry()
        {
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(FixNodeLayoutStage.FixedNodeDpKey);
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(PartialLayouter.PartialNodesDpKey);
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(PartialLayouter.PartialEdgesDpKey);
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper("HierarchyNodes");
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(OrganicEdgeRouter.RouteEdgeDpKey);
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(LayouterKeys.SelectedEdgesDpKey);
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(StraightEdgeLayouter.RouteEdgeDpKey);
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(ParallelEdgeLayouter.ScopeDpKey);
        }

        /// <summary>
        /// Each given node goes into both the partial-node map and the fixed-node map. Each
        /// hierarchy node whose Tag is a HierarchyNodeTag goes into the "HierarchyNodes" map and
        /// the fixed-node map; untagged hierarchy nodes are dropped. A null argument registers
        /// nothing for its key, but the fixed-node map is registered in every case, and is empty
        /// when both arguments are null. Example: nodes {A} and hierarchyNodes {H, X} with only H
        /// tagged give partial {A}, hierarchy {H} and fixed {A, H}.
        /// </summary>
        protected virtual void AddNodesMappers(IEnumerable<INode> nodes, IEnumerable<INode> hierarchyNodes)
        {
            var fixedNodesMap = new DictionaryMapper<INode, bool>();

            if (nodes != null)
            {
                var partNodesMap = new DictionaryMapper<INode, bool>();
                foreach (var node in nodes)
                {
                    partNodesMap[node] = true;
                    fixedNodesMap[node] = true;
                }
                ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(PartialLayouter.PartialNodesDpKey, partNodesMap);
            }

            if (hierarchyNodes != null)
            {
                var hierarchyNodesMap = new DictionaryMapper<INode, bool>();
                foreach (var node in hierarchyNodes.Where(n => n.Tag is HierarchyNodeTag))
                {
                    hierarchyNodesMap[node] = true;
                    fixedNodesMap[node] = true;
                }
                ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper("HierarchyNodes", hierarchyNodesMap);
            }

            ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(FixNodeLayoutStage.FixedNodeDpKey, fixedNodesMap);
        }

        /// <summary>
        /// One map marking the given edges is registered under four keys, so whichever router or
        /// stage runs next (organic router, selected-edge routing, straight-edge stage,
        /// parallel-edge scope) reads the same edge set. With null edges nothing is registered, and
        /// after ClearMapperRegistry all four keys stay absent.
        /// </summary>
        protected virtual void AddEdgesMappers(IEnumerable<IEdge> edges)
        {
            if (edges != null)
            {
                var edgesMap = new DictionaryMapper<IEdge, bool>();
                foreach (var edge in edges)
                {
                    edgesMap[edge] = true;
                }
                ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(OrganicEdgeRouter.RouteEdgeDpKey, edgesMap);
                ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(LayouterKeys.SelectedEdgesDpKey, edgesMap);
                ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(StraightEdgeLayouter.RouteEdgeDpKey, edgesMap);
                ItsGraphBase.ItsGraphVM.MapperRegistry.AddMapper(ParallelEdgeLayouter.ScopeDpKey, edgesMap);
            }
        }

        /// <summary>
        /// Orthogonal layout on a 50 grid that starts from the current drawing. Order matters:
        /// clearing before adding mappers leaves only this call's marks. PartialLayouter then lays
        /// out the marked partial nodes and routes the connecting edges orthogonally,
        /// FixNodeLayoutStage wraps it using the fixed-node marks, and DefaultHierarchyNodeLayouter
        /// runs last on the result.
        /// </summary>
        public void DoItsLayoutOrtho(IEnumerable<INode> nodes = null, IEnumerable<INode> hierarchyNodes = null, int animationTime = 300)
        {
            ClearMapperRegistry();
            AddNodesMappers(nodes, hierarchyNodes);
            var innerLayouter = new OrthogonalLayouter
            {
                UseSketchDrawing = true,
                Grid = 50,
                ParallelEdgeLayouterEnabled = true
            };

            // The cast yields null if the property holds another implementation or nothing, and
            // the spacing settings are then skipped; the node layouts below repeat this pattern.
            var parallelEdgeLayouter = innerLayouter.ParallelEdgeLayouter as ParallelEdgeLayouter;
            if (parallelEdgeLayouter != null)
            {
                parallelEdgeLayouter.AdaptiveLineDistances = true;
                parallelEdgeLayouter.LineDistance = ParallelEdgeLayouterLineDistance;
            }

            var ihl = new PartialLayouter
            {
                CoreLayouter = innerLayouter,
                EdgeRoutingStrategy = EdgeRoutingStrategy.Orthogonal,
                ComponentAssignmentStrategy = ComponentAssignmentStrategy.Connected,
                MinimalNodeDistance = 50
            };

            // The hierarchy-node pass is appended second so it runs after the partial layout has
            // moved the other nodes.
            var sl = new SequentialLayouter();
            sl.AppendLayouter(new FixNodeLayoutStage(ihl));
            sl.AppendLayouter(new DefaultHierarchyNodeLayouter());
            DoCustomLayoutNetwork(sl, animationTime, false);
        }

        /// <summary>
        /// Circular single-cycle layout. Single-cycle spacing is fixed at 50, and the
        /// PartialLayouter also keeps 50; minimalNodeDistance only reaches the balloon layouter.
        /// Edges between moved partial nodes and the rest are routed organically. Mapper setup and
        /// the chain follow DoItsLayoutOrtho.
        /// </summary>
        public void DoItsLayoutCircle(IEnumerable<INode> nodes = null, IEnumerable<INode> hierarchyNodes = null, int animationTime = 300, int minimalNodeDistance = 50)
        {
            ClearMapperRegistry();
            AddNodesMappers(nodes, hierarchyNodes);
            var innerLayouter = new CircularLayouter
            {
                LayoutStyle = LayoutStyle.SingleCycle,
                ConsiderNodeLabels = true,
                LabelLayouterEnabled = false,
                ParallelEdgeLayouterEnabled = true,
                PartitionLayoutStyle = PartitionLayoutStyle.Cyclic
            };
            innerLayouter.SingleCycleLayouter.MinimalNodeDistance = 50;
            innerLayouter.BalloonLayouter.MinimalNodeDistance = minimalNodeDistance;
            innerLayouter.BalloonLayouter.CompactnessFactor = 0.1;
            innerLayouter.BalloonLayouter.AllowOverlaps = false;

            var parallelEdgeLayouter = innerLayouter.ParallelEdgeLayouter as ParallelEdgeLayouter;
            if (parallelEdgeLayouter != null)
            {
                parallelEdgeLayouter.AdaptiveLineDistances = true;
                parallelEdgeLayouter.LineDistance = ParallelEdgeLayouterLineDistance;
            }

            var ihl = new PartialLayouter
            {
                CoreLayouter = innerLayouter,
                EdgeRoutingStrategy = EdgeRoutingStrategy.Organic,
                ComponentAssignmentStrategy = ComponentAssignmentStrategy.Connected,
                MinimalNodeDistance = 50
            };

            var sl = new SequentialLayouter();
            sl.AppendLayouter(new FixNodeLayoutStage(ihl));
            sl.AppendLayouter(new DefaultHierarchyNodeLayouter());
            DoCustomLayoutNetwork(sl, animationTime, false);
        }

        /// <summary>
        /// Organic layout in which minimalNodeDistance sets spacing in both the core layouter and
        /// the PartialLayouter, unlike DoItsLayoutCircle. Node overlaps are disallowed and node
        /// sizes are taken into account, while node-edge overlap avoidance is off.
        /// </summary>
        public void DoItsLayoutOrganic(IEnumerable<INode> nodes = null, IEnumerable<INode> hierarchyNodes = null, int animationTime = 300, int minimalNodeDistance = 50)
        {
            ClearMapperRegistry();
            AddNodesMappers(nodes, hierarchyNodes);
            var innerLayouter = new SmartOrganicLayouter
            {
                SmartComponentLayout = true,
                ConsiderNodeLabels = true,
                SubgraphLayouterEnabled = false,
                OrientationLayouterEnabled = false,
                MinimalNodeDistance = minimalNodeDistance,
                NodeOverlapsAllowed = false,
                NodeEdgeOverlapAvoided = false,
                NodeSizeAware = true,
                ParallelEdgeLayouterEnabled = true
            };

            var parallelEdgeLayouter = innerLayouter.ParallelEdgeLayouter as ParallelEdgeLayouter;
            if (parallelEdgeLayouter != null)
            {
                parallelEdgeLayouter.AdaptiveLineDistances = true;
                parallelEdgeLayouter.LineDistance = ParallelEdgeLayouterLineDistance;
            }

            var ihl = new PartialLayouter
            {
                CoreLayouter = innerLayouter,
                EdgeRoutingStrategy = EdgeRoutingStrategy.Organic,
                ComponentAssignmentStrategy = ComponentAssignmentStrategy.Connected,
                MinimalNodeDistance = minimalNodeDistance
            };

            var sl = new SequentialLayouter();
            sl.AppendLayouter(new FixNodeLayoutStage(ihl));
            sl.AppendLayouter(new DefaultHierarchyNodeLayouter());
            DoCustomLayoutNetwork(sl, animationTime, false);
        }

        /// <summary>
        /// Places only hierarchy nodes. With null input, every graph node whose Tag is a
        /// HierarchyNodeTag is used. AddNodesMappers filters by the same tag again, so untagged
        /// nodes in an explicit list are ignored. No partial-node map is registered because the
        /// first argument is null.
        /// </summary>
        public void DoItsLayoutHierarchyNodes(IEnumerable<INode> hierarchyNodes, int animationTime = 300)
        {
            ClearMapperRegistry();
            AddNodesMappers(null, hierarchyNodes ?? ItsGraphBase.ItsGraphVM.Nodes.Where(n => n.Tag is HierarchyNodeTag));
            DoCustomLayoutNetwork(new FixNodeLayoutStage(new DefaultHierarchyNodeLayouter()), animationTime, false);
        }

        /// <summary>
        /// The OrganicEdgeRouter, with bends off, sits inside a StraightEdgeLayouter, and a
        /// ParallelEdgeLayouter runs afterwards to spread edges that share end nodes. Which edges
        /// are touched depends on the mappers from AddEdgesMappers; with null edges none are
        /// registered.
        /// </summary>
        public void DoItsLayoutDirectEdge(IEnumerable<IEdge> edges = null, int animationTime = 300)
        {
            ClearMapperRegistry();
            AddEdgesMappers(edges);
            var r = new OrganicEdgeRouter { UsingBends = false, EdgeNodeOverlapAllowed = false, RoutingAll = true };
            var p = new ParallelEdgeLayouter { AdaptiveLineDistances = true, LineDistance = ParallelEdgeLayouterLineDistance };
            var sl = new SequentialLayouter();
            sl.AppendLayouter(new StraightEdgeLayouter(r));
            sl.AppendLayouter(p);
            DoCustomLayoutNetwork(sl, animationTime, false);
        }

        public void DoItsLayoutOrthoEdge(IEnumerable<IEdge> edges = null, int animationTime = 300)
        {
            ClearMapperRegistry();
            AddEdgesMappers(edges);
            // Routes on a 10-unit grid and only touches selected edges, read from the
            // SelectedEdgesDpKey mapper registered just before. With null edges that key stays
            // absent after clearing.
            var r = new OrthogonalEdgeRouter { GridRouting = true, GridSpacing = 10, SphereOfAction = SphereOfAction.RouteSelectedEdges };
            var p = new ParallelEdgeLayouter { AdaptiveLineDistances = true, LineDistance = ParallelEdgeLayouterLineDistance };
            var sl = new SequentialLayouter();
            sl.AppendLayouter(r);
            sl.AppendLayouter(p);
            DoCustomLayoutNetwork(sl, animationTime, false);
        }

        /// <summary>
        /// Same chain as DoItsLayoutDirectEdge, but the router runs directly, without the
        /// StraightEdgeLayouter wrapper.
        /// </summary>
        public void DoItsLayoutOrganicEdge(IEnumerable<IEdge> edges = null, int animationTime = 300)
        {
            ClearMapperRegistry();
            AddEdgesMappers(edges);
            var r = new OrganicEdgeRouter { UsingBends = false, EdgeNodeOverlapAllowed = false, RoutingAll = true };
            var p = new ParallelEdgeLayouter { AdaptiveLineDistances = true, LineDistance = ParallelEdgeLayouterLineDistance };
            var sl = new SequentialLayouter();
            sl.AppendLayouter(r);
            sl.AppendLayouter(p);
            DoCustomLayoutNetwork(sl, animationTime, false);
        }

        /// <summary>
        /// Only spreads parallel edges, limited to the given edges through the scope key.
        /// AdjustLeadingEdge is false here; the other parallel-edge stages in this class leave it
        /// unset.
        /// </summary>
        public void DoItsLayoutParallelEdge(IEnumerable<IEdge> edges = null, int animationTime = 300)
        {
            ClearMapperRegistry();
            AddEdgesMappers(edges);

            var p = new ParallelEdgeLayouter
            {
                AdaptiveLineDistances = true,
                LineDistance = ParallelEdgeLayouterLineDistance,
                AdjustLeadingEdge = false
            };
            DoCustomLayoutNetwork(p, animationTime, false);
        }

        /// <summary>
        /// Removes only the parallel-edge scope key, so a scope left by an earlier edge call does
        /// not limit the Old layouts' parallel-edge stage. Other keys from earlier calls remain
        /// registered.
        /// </summary>
        private void CleanMappers()
        {
            ItsGraphBase.ItsGraphVM.MapperRegistry.RemoveMapper(ParallelEdgeLayouter.ScopeDpKey);
        }

        /// <summary>
        /// Passes two empty lists and true to InitNodeLinkPartial, then runs the base's
        /// PartialNodeLayouter.
        /// </summary>
        public void DoItsLayoutNodePartialOld(int animationTime = 300)
        {
            InitNodeLinkPartial(new List<IElement>(), new List<IElement>(), true);
            DoCustomLayoutNetwork(PartialNodeLayouter, animationTime, false);
        }

        /// <summary>
        /// Prepares the base's partial edge setup with an empty list. When ortho is false,
        /// PartialDirectEdgeLayouter runs after PartialEdgeLayouter in one sequence.
        /// </summary>
        public void DoItsLayoutEdgePartial(bool ortho = true, int animationTime = 300)
        {
            InitEdgePartial(new List<IElement>(), ortho);
            if (ortho)
            {
                DoCustomLayoutNetwork(PartialEdgeLayouter, animationTime, false);
            }
            else
            {
                var sl = new SequentialLayouter();
                sl.AppendLayouter(PartialEdgeLayouter);
                sl.AppendLayouter(PartialDirectEdgeLayouter);
                DoCustomLayoutNetwork(sl, animationTime, false);
            }
        }

        /// <summary>
        /// Runs the orthogonal layouter on its own, with no partial or fixed-node wrapping and no
        /// hierarchy-node pass, after dropping only the parallel-edge scope key.
        /// </summary>
        public void DoItsLayoutOrthoOld(int animationTime = 300)
        {
            CleanMappers();
            var innerLayouter = new OrthogonalLayouter
            {
                UseSketchDrawing = true,
                Grid = 50,
                ParallelEdgeLayouterEnabled = true
            };

            var parallelEdgeLayouter = innerLayouter.ParallelEdgeLayouter as ParallelEdgeLayouter;
            if (parallelEdgeLayouter != null)
            {
                parallelEdgeLayouter.AdaptiveLineDistances = true;
                parallelEdgeLayouter.LineDistance = ParallelEdgeLayouterLineDistance;
            }

            DoCustomLayoutNetwork(innerLayouter, animationTime, false);
        }

        /// <summary>
        /// Takes the edges from GetConfiguredLinks, which receives result by reference, and routes
        /// them orthogonally through the base's partial edge layouter.
        /// </summary>
        public void DoItsLayoutOrthoEdgeOld(int animationTime = 300)
        {
            var result = MethodResult.OK;
            var edges = Statics.ItsIModel.GetConfiguredLinks(ref result);
            InitEdgePartial(edges, true);
            DoCustomLayoutNetwork(PartialEdgeLayouter, animationTime, false);
        }

        /// <summary>
        /// Uses the same edge source as DoItsLayoutOrthoEdgeOld, but sets up non-orthogonal partial
        /// routing and appends PartialDirectEdgeLayouter.
        /// </summary>
        public void DoItsLayoutDirectEdgeOld(int animationTime = 300)
        {
            var result = MethodResult.OK;
            var edges = Statics.ItsIModel.GetConfiguredLinks(ref result);
            InitEdgePartial(edges, false);
            var sl = new SequentialLayouter();
            sl.AppendLayouter(PartialEdgeLayouter);
            sl.AppendLayouter(PartialDirectEdgeLayouter);
            DoCustomLayoutNetwork(sl, animationTime, false);
        }

        /// <summary>
        /// Circular layout in the BccIsolated style with single-cycle spacing of 300, run without
        /// partial wrapping. Node labels are not taken into account.
        /// </summary>
        public void DoItsLayoutCircleOld(int animationTime = 300)
        {
            CleanMappers();
            var innerLayouter = new CircularLayouter
            {
                LayoutStyle = LayoutStyle.BccIsolated
            };
            innerLayouter.SingleCycleLayouter.MinimalNodeDistance = 300;
            innerLayouter.BalloonLayouter.MinimalEdgeLength = 50;
            innerLayouter.BalloonLayouter.CompactnessFactor = 0.1;
            innerLayouter.ConsiderNodeLabels = false;
            innerLayouter.LabelLayouterEnabled = false;
            innerLayouter.ParallelEdgeLayouterEnabled = true;

            var parallelEdgeLayouter = innerLayouter.ParallelEdgeLayouter as ParallelEdgeLayouter;
            if (parallelEdgeLayouter != null)
            {
                parallelEdgeLayouter.AdaptiveLineDistances = true;
                parallelEdgeLayouter.LineDistance = ParallelEdgeLayouterLineDistance;
            }

            DoCustomLayoutNetwork(innerLayouter, animationTime, false);
        }

        /// <summary>
        /// Organic layout without partial wrapping; Scope.All lets every node move, with spacing
        /// 200.
        /// </summary>
        public void DoItsLayoutOrganicOld(int animationTime = 300)
        {
            CleanMappers();
            var innerLayouter = new SmartOrganicLayouter
            {
                SmartComponentLayout = true,
                ConsiderNodeLabels = true,
                SubgraphLayouterEnabled = false,
                OrientationLayouterEnabled = false,
                MinimalNodeDistance = 200,
                NodeOverlapsAllowed = false,
                NodeEdgeOverlapAvoided = false,
                NodeSizeAware = true,
                ParallelEdgeLayouterEnabled = true,
                Scope = yWorks.yFiles.Layout.Organic.Scope.All
            };

            var parallelEdgeLayouter = innerLayouter.ParallelEdgeLayouter as ParallelEdgeLayouter;
            if (parallelEdgeLayouter != null)
            {
                parallelEdgeLayouter.AdaptiveLineDistances = true;
                parallelEdgeLayouter.LineDistance = ParallelEdgeLayouterLineDistance;
            }
            DoCustomLayoutNetwork(innerLayouter, animationTime, false);
        }
    }
}
