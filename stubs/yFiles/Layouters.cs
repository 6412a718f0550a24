// Stand-in for yWorks yFiles layout algorithms (yWorks.yFiles.Layout.*): the library's layouters keep
// their settings and data provider keys; their own algorithms are plain no-ops (stages still run
// their core layouter and added stages, so the callers' own layouters run).
using System;
using System.Collections.Generic;
using yWorks.yFiles.Algorithms;

namespace yWorks.yFiles.Layout
{
    /// <summary>Base of the library's layouters whose algorithm is not reproduced: leaves the layout as it is.</summary>
    public class PlainLayouter : ILayouter
    {
        public virtual bool CanLayout(LayoutGraph graph) { return true; }
        public virtual void DoLayout(LayoutGraph graph) { }
    }

    /// <summary>A layouter with optional stages; the stages added by the caller run around the (no-op) core.</summary>
    public class CanonicMultiStageLayouter : PlainLayouter
    {
        private readonly List<ILayoutStage> stages = new List<ILayoutStage>();

        public CanonicMultiStageLayouter()
        {
            ParallelEdgeLayouter = new ParallelEdgeLayouter();
        }

        public bool LabelLayouterEnabled { get; set; }
        public bool ParallelEdgeLayouterEnabled { get; set; }
        public bool OrientationLayouterEnabled { get; set; }
        public bool SubgraphLayouterEnabled { get; set; }
        public bool ComponentLayouterEnabled { get; set; }
        public ILayoutStage ParallelEdgeLayouter { get; set; }

        public void AppendStage(ILayoutStage stage) { stages.Add(stage); }

        public override void DoLayout(LayoutGraph graph)
        {
            ILayouter layouter = new PlainLayouter();
            foreach (var stage in stages)
            {
                stage.CoreLayouter = layouter;
                layouter = stage;
            }
            layouter.DoLayout(graph);
        }
    }

    /// <summary>Spreads parallel edges (not reproduced).</summary>
    public class ParallelEdgeLayouter : AbstractLayoutStage
    {
        public static readonly object ScopeDpKey = "ParallelEdgeLayouter.ScopeDpKey";

        public ParallelEdgeLayouter() { }
        public ParallelEdgeLayouter(ILayouter coreLayouter) : base(coreLayouter) { }

        public bool AdaptiveLineDistances { get; set; }
        public double LineDistance { get; set; }
        public bool DirectedMode { get; set; }
        public bool JoinEnds { get; set; }
        public double AbsJoinEndDistance { get; set; }
        public bool AdjustLeadingEdge { get; set; }

        public override bool CanLayout(LayoutGraph graph) { return CanLayoutCore(graph); }
        public override void DoLayout(LayoutGraph graph) { DoLayoutCore(graph); }
    }

    /// <summary>Runs layouters one after the other.</summary>
    public class SequentialLayouter : ILayouter
    {
        private readonly List<ILayouter> layouters = new List<ILayouter>();

        public void AppendLayouter(ILayouter layouter) { layouters.Add(layouter); }

        public bool CanLayout(LayoutGraph graph) { return layouters.TrueForAll(l => l.CanLayout(graph)); }
        public void DoLayout(LayoutGraph graph) { foreach (var l in layouters) l.DoLayout(graph); }
    }

    /// <summary>Keeps marked nodes in place while the core layouter runs (the core's moves are undone for them).</summary>
    public class FixNodeLayoutStage : AbstractLayoutStage
    {
        public static readonly object FixedNodeDpKey = "FixNodeLayoutStage.FixedNodeDpKey";

        public FixNodeLayoutStage() { }
        public FixNodeLayoutStage(ILayouter coreLayouter) : base(coreLayouter) { }

        public override bool CanLayout(LayoutGraph graph) { return CanLayoutCore(graph); }

        public override void DoLayout(LayoutGraph graph)
        {
            var fixedProvider = graph.GetDataProvider(FixedNodeDpKey);
            var kept = new Dictionary<Node, yWorks.yFiles.Algorithms.Geometry.YPoint>();
            if (fixedProvider != null)
                foreach (var node in graph.Nodes)
                    if (fixedProvider.GetBool(node)) kept[node] = graph.GetLocation(node);
            DoLayoutCore(graph);
            foreach (var entry in kept) graph.SetLocation(entry.Key, entry.Value);
        }
    }

    /// <summary>Lays out components (not reproduced).</summary>
    public class ComponentLayouter : AbstractLayoutStage
    {
        public static readonly object GivenComponentDpKey = "ComponentLayouter.GivenComponentDpKey";

        public ComponentLayouter() { }
        public ComponentLayouter(ILayouter coreLayouter) : base(coreLayouter) { }

        public override bool CanLayout(LayoutGraph graph) { return CanLayoutCore(graph); }
        public override void DoLayout(LayoutGraph graph) { DoLayoutCore(graph); }
    }

    /// <summary>Sides of a node.</summary>
    public enum PortSide
    {
        Any,
        North,
        East,
        South,
        West,
    }

    /// <summary>Where an edge must leave or reach its node.</summary>
    public class PortConstraint
    {
        private PortConstraint(PortSide side, bool strong)
        {
            Side = side;
            Strong = strong;
        }

        public PortSide Side { get; private set; }
        public bool Strong { get; private set; }

        public static PortConstraint Create(PortSide side) { return new PortConstraint(side, false); }
        public static PortConstraint Create(PortSide side, bool strong) { return new PortConstraint(side, strong); }
    }

    /// <summary>Data provider keys of port constraints.</summary>
    public static class PortConstraintKeys
    {
        public static readonly object SourcePortConstraintDpKey = "PortConstraintKeys.SourcePortConstraintDpKey";
        public static readonly object TargetPortConstraintDpKey = "PortConstraintKeys.TargetPortConstraintDpKey";
    }
}

namespace yWorks.yFiles.Layout
{
    /// <summary>Data provider keys shared by layouters.</summary>
    public static class LayouterKeys
    {
        public static readonly object SelectedNodesDpKey = "LayouterKeys.SelectedNodesDpKey";
        public static readonly object SelectedEdgesDpKey = "LayouterKeys.SelectedEdgesDpKey";
    }
}

namespace yWorks.yFiles.Layout.Circular
{
    /// <summary>Styles of the circular layouter.</summary>
    public enum LayoutStyle
    {
        BccCompact,
        BccIsolated,
        CircularCustomGroups,
        SingleCycle,
    }

    /// <summary>How the circular layouter partitions the graph.</summary>
    public enum PartitionLayoutStyle
    {
        Cyclic,
        Organic,
    }

    /// <summary>Places one cycle (settings only).</summary>
    public class SingleCycleLayouter : PlainLayouter
    {
        public double MinimalNodeDistance { get; set; }
        public bool AutomaticRadius { get; set; }
    }

    /// <summary>Places trees as balloons (settings only).</summary>
    public class BalloonLayouter : PlainLayouter
    {
        public double MinimalEdgeLength { get; set; }
        public double MinimalNodeDistance { get; set; }
        public double CompactnessFactor { get; set; }
        public bool AllowOverlaps { get; set; }
        public bool FromSketchMode { get; set; }
    }

    /// <summary>Circular layout (the algorithm is not reproduced).</summary>
    public class CircularLayouter : CanonicMultiStageLayouter
    {
        public static readonly object CircularCustomGroupsDpKey = "CircularLayouter.CircularCustomGroupsDpKey";

        public CircularLayouter()
        {
            SingleCycleLayouter = new SingleCycleLayouter();
            BalloonLayouter = new BalloonLayouter();
        }

        public LayoutStyle LayoutStyle { get; set; }
        public PartitionLayoutStyle PartitionLayoutStyle { get; set; }
        public SingleCycleLayouter SingleCycleLayouter { get; set; }
        public BalloonLayouter BalloonLayouter { get; set; }
        public bool ConsiderNodeLabels { get; set; }
        public bool PlaceChildrenOnCommonRadius { get; set; }
        public bool FromSketchMode { get; set; }
    }
}

namespace yWorks.yFiles.Layout.Organic
{
    /// <summary>Which nodes the organic layouter moves.</summary>
    public enum Scope
    {
        All,
        Subset,
    }

    /// <summary>Organic layout (the algorithm is not reproduced).</summary>
    public class SmartOrganicLayouter : CanonicMultiStageLayouter
    {
        public static readonly object NodeSubsetDpKey = "SmartOrganicLayouter.NodeSubsetDpKey";
        public static readonly object PreferredEdgeLengthDpKey = "SmartOrganicLayouter.PreferredEdgeLengthDpKey";

        public Scope Scope { get; set; }
        public double MinimalNodeDistance { get; set; }
        public double CompactnessFactor { get; set; }
        public bool NodeOverlapsAllowed { get; set; }
        public bool NodeSizeAware { get; set; }
        public bool ConsiderNodeLabels { get; set; }
        public bool SmartComponentLayout { get; set; }
        public bool NodeEdgeOverlapAvoided { get; set; }
    }

    /// <summary>Removes node overlaps (not reproduced).</summary>
    public class RemoveOverlapsLayoutStage : AbstractLayoutStage
    {
        public RemoveOverlapsLayoutStage(double minimalNodeDistance)
        {
            MinimalNodeDistance = minimalNodeDistance;
        }

        public double MinimalNodeDistance { get; set; }

        public override bool CanLayout(LayoutGraph graph) { return CanLayoutCore(graph); }
        public override void DoLayout(LayoutGraph graph) { DoLayoutCore(graph); }
    }
}

namespace yWorks.yFiles.Layout.Partial
{
    /// <summary>How the partial layouter routes edges.</summary>
    public enum EdgeRoutingStrategy
    {
        Automatic,
        Orthogonal,
        Straightline,
        Organic,
    }

    /// <summary>How the partial layouter forms components.</summary>
    public enum ComponentAssignmentStrategy
    {
        Single,
        Connected,
        Customized,
    }

    /// <summary>Orientations of the partial layouter.</summary>
    public enum LayoutOrientation
    {
        None,
        AutoDetect,
        TopToBottom,
        BottomToTop,
        LeftToRight,
        RightToLeft,
    }

    /// <summary>Places the marked part of a graph (the algorithm is not reproduced).</summary>
    public class PartialLayouter : AbstractLayoutStage
    {
        public static readonly object PartialNodesDpKey = "PartialLayouter.PartialNodesDpKey";
        public static readonly object PartialEdgesDpKey = "PartialLayouter.PartialEdgesDpKey";

        public PartialLayouter() { }
        public PartialLayouter(ILayouter coreLayouter) : base(coreLayouter) { }

        public EdgeRoutingStrategy EdgeRoutingStrategy { get; set; }
        public ComponentAssignmentStrategy ComponentAssignmentStrategy { get; set; }
        public LayoutOrientation LayoutOrientation { get; set; }
        public double MinimalNodeDistance { get; set; }
        public bool ConsiderNodeAlignment { get; set; }
        public bool OptimizeLayoutOrientation { get; set; }
        public bool PackComponents { get; set; }
        public bool FixedGroupResizingEnabled { get; set; }
        public ILayouter EdgeRouter { get; set; }

        public override bool CanLayout(LayoutGraph graph) { return CanLayoutCore(graph); }
        public override void DoLayout(LayoutGraph graph) { DoLayoutCore(graph); }
    }
}

namespace yWorks.yFiles.Layout.Grouping
{
    /// <summary>Lays out the contents of each group with the group's layouter, innermost first (recursion is not reproduced: the core runs once).</summary>
    public class RecursiveGroupLayouter : AbstractLayoutStage
    {
        public static readonly object GroupNodeLayouterDpKey = "RecursiveGroupLayouter.GroupNodeLayouterDpKey";

        public RecursiveGroupLayouter() { }
        public RecursiveGroupLayouter(ILayouter coreLayouter) : base(coreLayouter) { }

        public bool AutoAdjustGroupNodeBounds { get; set; }
        public bool ConsiderSketch { get; set; }
        public bool AutoAssignPortCandidates { get; set; }

        public override bool CanLayout(LayoutGraph graph) { return CanLayoutCore(graph); }
        public override void DoLayout(LayoutGraph graph) { DoLayoutCore(graph); }
    }
}

namespace yWorks.yFiles.Layout.Hierarchic.Incremental
{
    /// <summary>Data provider keys of the hierarchic layouters.</summary>
    public class HierarchicLayouter : CanonicMultiStageLayouter
    {
        public static readonly object EdgeLayoutDescriptorDpKey = "HierarchicLayouter.EdgeLayoutDescriptorDpKey";
    }

    /// <summary>Per-edge settings of the hierarchic layouter.</summary>
    public class EdgeLayoutDescriptor
    {
        public double MinimumFirstSegmentLength { get; set; }
        public double MinimumLastSegmentLength { get; set; }
        public double MinimumDistance { get; set; }
        public bool OrthogonallyRouted { get; set; }
    }

    /// <summary>Per-node settings of the hierarchic layouter.</summary>
    public class NodeLayoutDescriptor
    {
        public double LayerAlignment { get; set; }
        public double MinimumLayerHeight { get; set; }
        public double MinimumDistance { get; set; }
    }

    /// <summary>Constrains nodes to layers; the constraints are kept (the layouter that would read them is not reproduced).</summary>
    public interface ILayerConstraintFactory
    {
        void AddPlaceNodeAtTopConstraint(object node);
        void AddPlaceNodeAtBottomConstraint(object node);
        void AddPlaceNodeBelowConstraint(object referenceNode, object belowNode, int minDistance);
        void AddPlaceNodeAboveConstraint(object referenceNode, object aboveNode, int minDistance);
        void AddPlaceNodeInSameLayerConstraint(object referenceNode, object sameLayerNode);
        void RemoveConstraints(object node);
        void Dispose();
    }
}

namespace yWorks.yFiles.Layout.Hierarchic
{
    using yWorks.yFiles.Layout.Hierarchic.Incremental;

    /// <summary>Orientations of a layout.</summary>
    public enum LayoutOrientation
    {
        TopToBottom,
        LeftToRight,
        BottomToTop,
        RightToLeft,
    }

    /// <summary>Hierarchic layout (the algorithm is not reproduced).</summary>
    public class IncrementalHierarchicLayouter : CanonicMultiStageLayouter
    {
        public IncrementalHierarchicLayouter()
        {
            EdgeLayoutDescriptor = new EdgeLayoutDescriptor();
            NodeLayoutDescriptor = new NodeLayoutDescriptor();
        }

        public LayoutOrientation LayoutOrientation { get; set; }
        public EdgeLayoutDescriptor EdgeLayoutDescriptor { get; set; }
        public double NodeToNodeDistance { get; set; }
        public double NodeToEdgeDistance { get; set; }
        public double EdgeToEdgeDistance { get; set; }
        public bool OrthogonalRouting { get; set; }
        public bool IntegratedEdgeLabeling { get; set; }
        public bool ConsiderNodeLabels { get; set; }
        public bool RecursiveGroupLayering { get; set; }

        public NodeLayoutDescriptor NodeLayoutDescriptor { get; set; }

        public ILayerConstraintFactory CreateIncrementalLayerConstraintFactory(yWorks.yFiles.UI.Model.IGraph graph)
        {
            return new LayerConstraints();
        }

        /// <summary>The constraints of each node, kept by node.</summary>
        private class LayerConstraints : ILayerConstraintFactory
        {
            private readonly Dictionary<object, List<string>> constraints = new Dictionary<object, List<string>>();

            private void Add(object node, string constraint)
            {
                List<string> list;
                if (!constraints.TryGetValue(node, out list)) constraints[node] = list = new List<string>();
                list.Add(constraint);
            }

            public void AddPlaceNodeAtTopConstraint(object node) { Add(node, "top"); }
            public void AddPlaceNodeAtBottomConstraint(object node) { Add(node, "bottom"); }
            public void AddPlaceNodeBelowConstraint(object referenceNode, object belowNode, int minDistance) { Add(belowNode, "below"); }
            public void AddPlaceNodeAboveConstraint(object referenceNode, object aboveNode, int minDistance) { Add(aboveNode, "above"); }
            public void AddPlaceNodeInSameLayerConstraint(object referenceNode, object sameLayerNode) { Add(sameLayerNode, "same"); }
            public void RemoveConstraints(object node) { constraints.Remove(node); }
            public void Dispose() { constraints.Clear(); }
        }
    }
}

namespace yWorks.yFiles.Layout.Orthogonal
{
    /// <summary>Orthogonal layout (the algorithm is not reproduced).</summary>
    public class OrthogonalLayouter : CanonicMultiStageLayouter
    {
        public double Grid { get; set; }
        public bool UseSketchDrawing { get; set; }
        public bool ConsiderNodeLabels { get; set; }
    }
}

namespace yWorks.yFiles.Layout.Router
{
    /// <summary>Which edges a router routes.</summary>
    public enum SphereOfAction
    {
        RouteAllEdges,
        RouteSelectedEdges,
    }

    /// <summary>Routes edges orthogonally (not reproduced).</summary>
    public class OrthogonalEdgeRouter : PlainLayouter
    {
        public bool GridRouting { get; set; }
        public double GridSpacing { get; set; }
        public SphereOfAction SphereOfAction { get; set; }
        public double MinimumDistance { get; set; }
        public object SelectedEdgesDpKey { get; set; }
    }

    /// <summary>Routes edges organically (not reproduced).</summary>
    public class OrganicEdgeRouter : AbstractLayoutStage
    {
        public static readonly object RouteEdgeDpKey = "OrganicEdgeRouter.RouteEdgeDpKey";

        public bool UsingBends { get; set; }
        public bool RoutingAll { get; set; }
        public bool EdgeNodeOverlapAllowed { get; set; }

        public override bool CanLayout(LayoutGraph graph) { return CanLayoutCore(graph); }
        public override void DoLayout(LayoutGraph graph) { DoLayoutCore(graph); }
    }

    /// <summary>Routes edges as buses (not reproduced).</summary>
    public class BusRouter : PlainLayouter
    {
        public static readonly object EdgeSubsetDpKey = "BusRouter.EdgeSubsetDpKey";
    }
}

namespace yWorks.yFiles.Layout.Labeling
{
    /// <summary>How labels are placed.</summary>
    public enum OptimizationStrategy
    {
        Balanced,
        LabelOverlap,
        None,
    }

    /// <summary>Places labels (not reproduced).</summary>
    public class GreedyMISLabeling : PlainLayouter
    {
        public bool PlaceNodeLabels { get; set; }
        public bool PlaceEdgeLabels { get; set; }
        public bool ApplyPostprocessing { get; set; }
        public OptimizationStrategy OptimizationStrategy { get; set; }
        public object ProfitModel { get; set; }
    }
}

namespace yWorks.yFiles.Layout.Tree
{
    using yWorks.yFiles.Algorithms;

    /// <summary>Places a subtree.</summary>
    public interface INodePlacer
    {
    }

    /// <summary>Tree layout with a placer per node (the algorithm is not reproduced).</summary>
    public class GenericTreeLayouter : CanonicMultiStageLayouter
    {
        public static readonly object NodePlacerDpKey = "GenericTreeLayouter.NodePlacerDpKey";

    }

    /// <summary>Routing of the layered node placer.</summary>
    public enum LayeredRoutingStyle
    {
        Plain,
        Polyline,
        Orthogonal,
        Straight,
    }

    /// <summary>Base of placers that can be rotated.</summary>
    public abstract class AbstractRotatableNodePlacer : INodePlacer
    {
        protected AbstractRotatableNodePlacer(Matrix modificationMatrix)
        {
            ModificationMatrix = modificationMatrix;
        }

        public Matrix ModificationMatrix { get; private set; }
        public double Spacing { get; set; }

        /// <summary>A rotation of the placement.</summary>
        public sealed class Matrix
        {
            public static readonly Matrix Default = new Matrix(0);
            public static readonly Matrix Rot90 = new Matrix(90);
            public static readonly Matrix Rot270 = new Matrix(270);

            private Matrix(int angle) { Angle = angle; }

            public int Angle { get; private set; }
        }

        /// <summary>Where the root goes relative to its children.</summary>
        public sealed class RootAlignment
        {
            public static readonly RootAlignment Center = new RootAlignment();
            public static readonly RootAlignment Median = new RootAlignment();
            public static readonly RootAlignment Left = new RootAlignment();
            public static readonly RootAlignment Right = new RootAlignment();
        }
    }

    /// <summary>Places children in layers (settings only).</summary>
    public class LayeredNodePlacer : AbstractRotatableNodePlacer
    {
        public LayeredNodePlacer() : base(Matrix.Default) { }
        public LayeredNodePlacer(Matrix modificationMatrix, object id) : base(modificationMatrix) { Id = id; }

        public object Id { get; private set; }
        public new AbstractRotatableNodePlacer.RootAlignment RootAlignment { get; set; }
        public LayeredRoutingStyle RoutingStyle { get; set; }
        public double LayerSpacing { get; set; }
        public double VerticalAlignment { get; set; }
    }

    /// <summary>Hands children to two placers: upper-left and lower-right.</summary>
    public class DelegatingNodePlacer : AbstractRotatableNodePlacer
    {
        public DelegatingNodePlacer(Matrix modificationMatrix, INodePlacer placerUpperLeft, INodePlacer placerLowerRight) : base(modificationMatrix)
        {
            PlacerUpperLeft = placerUpperLeft;
            PlacerLowerRight = placerLowerRight;
        }

        public INodePlacer PlacerUpperLeft { get; private set; }
        public INodePlacer PlacerLowerRight { get; private set; }

        /// <summary>The first half of the children.</summary>
        protected virtual NodeList GetUpperLeftChildren(Node localRoot, LayoutGraph layoutGraph)
        {
            var children = new NodeList(localRoot.Successors);
            return new NodeList(children.GetRange(0, children.Count / 2));
        }

        /// <summary>The second half of the children.</summary>
        protected virtual NodeList GetLowerRightChildren(Node localRoot, LayoutGraph layoutGraph)
        {
            var children = new NodeList(localRoot.Successors);
            return new NodeList(children.GetRange(children.Count / 2, children.Count - children.Count / 2));
        }
    }
}
