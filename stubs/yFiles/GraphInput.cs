// Stand-in for yWorks yFiles for WPF graph input modes (yWorks.yFiles.UI.Input): the viewer and editor
// modes with their settings, child modes and events, port candidates, reparenting and node drop.
// There is no mouse or keyboard here: events are raised only by the callers' own code.
using System;
using System.Collections.Generic;
using System.Linq;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace yWorks.yFiles.UI.Input
{
    /// <summary>Event data of a change of the hovered item.</summary>
    public class HoveredItemChangedEventArgs : ItemEventArgs<IModelItem>
    {
        public HoveredItemChangedEventArgs(IModelItem item, IModelItem oldItem) : base(item)
        {
            OldItem = oldItem;
        }

        public IModelItem OldItem { get; private set; }
    }

    /// <summary>Reports the item under the mouse.</summary>
    public class ItemHoverInputMode : AbstractInputMode
    {
        public GraphItemTypes HoverItems { get; set; }
        public event EventHandler<HoveredItemChangedEventArgs> HoveredItemChanged;
    }

    /// <summary>Moves items (no mouse here).</summary>
    public class MoveInputMode : AbstractInputMode
    {
        public event EventHandler DragFinished;
        public event EventHandler DragStarted;
    }

    /// <summary>How group nodes align when they are resized to their contents.</summary>
    public enum NodeAlignmentPolicy
    {
        None,
        TopLeft,
        TopCenter,
        TopRight,
        Center,
        BottomLeft,
        BottomRight,
        Mixed,
    }

    /// <summary>Keyboard navigation and group collapsing.</summary>
    public class NavigationInputMode : AbstractInputMode
    {
        public NodeAlignmentPolicy AutoGroupNodeAlignmentPolicy { get; set; }
    }

    /// <summary>Creates bends (no mouse here).</summary>
    public class CreateBendInputMode : AbstractInputMode
    {
        public event EventHandler<ItemEventArgs<IBend>> BendCreated;
    }

    /// <summary>What snaps to the grid.</summary>
    public enum GridSnapType
    {
        None,
        GridPoints,
        Lines,
    }

    /// <summary>A grid: origin and spacing.</summary>
    public class GridInfo
    {
        public GridInfo() : this(25) { }
        public GridInfo(double spacing) { HorizontalSpacing = spacing; VerticalSpacing = spacing; }
        public PointD Origin { get; set; }
        public double HorizontalSpacing { get; set; }
        public double VerticalSpacing { get; set; }
    }

    /// <summary>Gives the grid points items snap to.</summary>
    public interface ISnapGridConstraintProvider<T>
    {
        PointD GetGridPoint(PointD location);
    }

    /// <summary>Snaps to the nearest point of a grid.</summary>
    public class SimpleGridConstraintProvider<T> : ISnapGridConstraintProvider<T>
    {
        public SimpleGridConstraintProvider(GridInfo gridInfo) { GridInfo = gridInfo; }

        public GridInfo GridInfo { get; private set; }

        public PointD GetGridPoint(PointD location)
        {
            var g = GridInfo;
            return new PointD(g.Origin.X + Math.Round((location.X - g.Origin.X) / g.HorizontalSpacing) * g.HorizontalSpacing,
                              g.Origin.Y + Math.Round((location.Y - g.Origin.Y) / g.VerticalSpacing) * g.VerticalSpacing);
        }
    }

    /// <summary>Snapping settings of the editor.</summary>
    public class GraphSnapContext
    {
        public ISnapGridConstraintProvider<INode> NodeGridConstraintProvider { get; set; }
        public ISnapGridConstraintProvider<IBend> BendGridConstraintProvider { get; set; }
        public GridSnapType GridSnapType { get; set; }

        public GraphSnapContext()
        {
            Enabled = true;
        }

        public bool Enabled { get; set; }
        public double NodeToNodeDistance { get; set; }
        public double NodeToEdgeDistance { get; set; }
    }

    /// <summary>A place where an edge can connect.</summary>
    public interface IPortCandidate
    {
        IPortOwner Owner { get; }
        IPort Port { get; }
        IPortLocationModelParameter LocationModelParameter { get; }
        object CandidateTag { get; }
        PortCandidateValidity Validity { get; }
        IPort GetInstance();
    }

    /// <summary>Whether a port candidate may be used.</summary>
    public enum PortCandidateValidity
    {
        Valid,
        Invalid,
    }

    /// <summary>A port candidate of an existing port, or of a new port at a parameter.</summary>
    public class DefaultPortCandidate : IPortCandidate
    {
        public DefaultPortCandidate(IPort port)
        {
            Port = port;
            Owner = port.Owner;
            LocationModelParameter = port.LocationModelParameter;
        }

        public DefaultPortCandidate(IPortOwner owner, IPortLocationModelParameter locationModelParameter)
        {
            Owner = owner;
            LocationModelParameter = locationModelParameter;
        }

        public IPortOwner Owner { get; private set; }
        public IPort Port { get; private set; }
        public IPortLocationModelParameter LocationModelParameter { get; private set; }
        public object CandidateTag { get; set; }
        public PortCandidateValidity Validity { get; set; }

        /// <summary>The existing port, or a new port added to the owner's graph at the parameter.</summary>
        public IPort GetInstance()
        {
            if (Port != null) return Port;
            var item = Owner as SimpleModelItem;
            var graph = item != null ? item.Graph : null;
            if (graph != null) Port = graph.AddPort(Owner, LocationModelParameter, null, null);
            return Port;
        }
    }

    /// <summary>Gives the port candidates of an item.</summary>
    public interface IPortCandidateProvider
    {
        IEnumerable<IPortCandidate> GetSourcePortCandidates(IInputModeContext context);
        IEnumerable<IPortCandidate> GetTargetPortCandidates(IInputModeContext context);
    }

    /// <summary>Base of port candidate providers: the subclass gives the candidates.</summary>
    public abstract class AbstractPortCandidateProvider : IPortCandidateProvider
    {
        protected abstract IEnumerable<IPortCandidate> GetPortCandidates(IInputModeContext context);

        public virtual IEnumerable<IPortCandidate> GetSourcePortCandidates(IInputModeContext context) { return GetPortCandidates(context); }
        public virtual IEnumerable<IPortCandidate> GetTargetPortCandidates(IInputModeContext context) { return GetPortCandidates(context); }
    }

    /// <summary>Creates edges (no mouse here).</summary>
    public class CreateEdgeInputMode : AbstractInputMode
    {
        public bool OrthogonalEdgeCreation { get; set; }
        public IEdgeStyle EdgeStyle { get; set; }
        public bool CaptureInputWithMutex { get; set; }
        public bool ForceSnapToCandidate { get; set; }
        public bool SnapToTargetCandidate { get; set; }
        public bool BendCreationAllowed { get; set; }
        public bool ConnectToCandidatesOnly { get; set; }
        public bool ShowPortCandidates { get; set; }
        public yWorks.Canvas.Drawing.IHitTestable BeginHitTestable { get; set; }

        public event EventHandler<ItemEventArgs<IEdge>> EdgeCreated;
        public event EventHandler EdgeCreationCancelled;

        public virtual void DoStartEdgeCreation(IPortCandidate sourcePortCandidate) { }

        /// <summary>Ends an edge creation in progress (there is none here).</summary>
        public virtual void Cancel() { }

        /// <summary>Called when an edge creation is cancelled.</summary>
        protected virtual void Cancel(Transition transition) { }

        protected virtual IPortCandidate GetSourcePortCandidate(IPortCandidateProvider provider, PointD location, bool resolveCandidates)
        {
            return provider != null ? provider.GetSourcePortCandidates(InputModeContext).FirstOrDefault() : null;
        }

        protected virtual IPortCandidate GetClosestTargetCandidate(IEnumerable<IPortCandidate> candidates, PointD location)
        {
            return candidates.FirstOrDefault();
        }
    }

    /// <summary>Decides to which group a node may be moved.</summary>
    public class ReparentNodeHandler
    {
        public virtual bool CanReparent(IInputModeContext context, INode node) { return true; }

        public virtual void Reparent(IInputModeContext context, INode node, INode newParent)
        {
            var grouped = GroupedGraphExtensions.GetGroupedGraph(context);
            if (grouped != null) grouped.SetParent(node, newParent);
        }
    }

    /// <summary>Drops nodes dragged onto the canvas.</summary>
    public class NodeDropInputMode : DropInputMode
    {
        public NodeDropInputMode() : base(typeof(INode)) { }
        public NodeDropInputMode(Type expectedType) : base(expectedType) { }

        public bool ShowPreview { get; set; }
        public yWorks.Canvas.Drawing.IHitTestable ValidDropHitTestable { get; set; }

        /// <summary>The node being dragged (none here).</summary>
        protected virtual INode GetDraggedNode() { return null; }
        public Func<IInputModeContext, IGraph, INode, RectD, INode> NodeCreator { get; set; }

        protected virtual IModelItem GetDropTarget(PointD dragLocation) { return null; }

        public INode GetDropTargetNode() { return GetDropTarget(MousePosition) as INode; }
    }

    /// <summary>The viewer mode: click, hover, marquee and viewport child modes.</summary>
    public class GraphViewerInputMode : MainInputMode
    {
        public GraphViewerInputMode()
        {
            ItemHoverInputMode = new ItemHoverInputMode();
            NavigationInputMode = new NavigationInputMode();
            ClickableItems = GraphItemTypes.All;
            SelectableItems = GraphItemTypes.All;
            MarqueeSelectableItems = GraphItemTypes.All;
        }

        public ItemHoverInputMode ItemHoverInputMode { get; set; }
        public NavigationInputMode NavigationInputMode { get; set; }

        public GraphItemTypes ClickableItems { get; set; }
        public GraphItemTypes SelectableItems { get; set; }
        public GraphItemTypes MarqueeSelectableItems { get; set; }
        public GraphItemTypes FocusableItems { get; set; }
        public GraphItemTypes ToolTipItems { get; set; }

        public event EventHandler<ItemInputEventArgs<IModelItem>> ItemClicked;
        public event EventHandler<ItemInputEventArgs<IModelItem>> ItemDoubleClicked;
        public event EventHandler<ClickEventArgs> CanvasClicked;

        /// <summary>Raises <see cref="ItemClicked"/> for an item.</summary>
        protected virtual void OnItemClicked(ItemInputEventArgs<IModelItem> args)
        {
            var handler = ItemClicked;
            if (handler != null) handler(this, args);
        }
    }

    /// <summary>The editor mode: the viewer's child modes plus creation, moving and reparenting.</summary>
    public class GraphEditorInputMode : GraphViewerInputMode
    {
        public GraphEditorInputMode()
        {
            CreateEdgeInputMode = new CreateEdgeInputMode();
            CreateBendInputMode = new CreateBendInputMode();
            MoveInputMode = new MoveInputMode();
            ReparentNodeHandler = new ReparentNodeHandler();
            MovableItems = GraphItemTypes.All;
            NodeCreationAllowed = true;
            EdgeCreationAllowed = true;
            BendCreationAllowed = true;
        }

        public CreateEdgeInputMode CreateEdgeInputMode { get; set; }
        public CreateBendInputMode CreateBendInputMode { get; set; }
        public MoveInputMode MoveInputMode { get; set; }
        public ReparentNodeHandler ReparentNodeHandler { get; set; }
        public GraphSnapContext SnapContext { get; set; }
        public NodeDropInputMode NodeDropInputMode { get; set; }

        public GraphItemTypes MovableItems { get; set; }
        public bool NodeCreationAllowed { get; set; }
        public bool EdgeCreationAllowed { get; set; }
        public bool BendCreationAllowed { get; set; }
        public bool AutoRemoveEmptyLabels { get; set; }
        public bool AdjustGroupNodeSizeAllowed { get; set; }
        public bool GroupSelectionAllowed { get; set; }

        /// <summary>The selection of the control.</summary>
        public IGraphSelection SelectionModel
        {
            get { var control = CanvasControl as GraphControl; return control != null ? control.Selection : null; }
        }

        /// <summary>Grows the selected group nodes to their contents.</summary>
        public void AdjustGroupNodeSizes()
        {
            var selection = SelectionModel;
            if (selection != null) AdjustGroupNodeSize(selection.OfType<INode>().ToList());
        }

        /// <summary>Grows the given group nodes to their contents.</summary>
        public void AdjustGroupNodeSize(IEnumerable<INode> nodes)
        {
            var control = CanvasControl as GraphControl;
            var grouped = control != null ? GroupedGraphExtensions.GetGroupedGraph(control.Graph) : null;
            if (grouped == null) return;
            foreach (var node in nodes.Where(grouped.IsGroupNode).ToList())
                grouped.AdjustGroupNodeBounds(node);
        }

        public event EventHandler<HierarchyEventArgs<INode>> NodeReparented;
        public event EventHandler MultiSelectionFinished;

        /// <summary>Selects or deselects an item in the control's selection.</summary>
        public void SetSelected(IModelItem item, bool selected)
        {
            var control = CanvasControl as GraphControl;
            if (control != null) control.Selection.SetSelected(item, selected);
        }

        /// <summary>The topmost node, edge or port at the location (plain bounds test).</summary>
        public IModelItem FindItem(PointD location, params GraphItemTypes[] typeList)
        {
            var types = typeList.Aggregate(GraphItemTypes.None, (all, t) => all | t);
            var control = CanvasControl as GraphControl;
            var graph = control != null ? control.Graph : null;
            if (graph == null) return null;
            if ((types & GraphItemTypes.Node) != 0)
            {
                var node = graph.Nodes.LastOrDefault(n => new RectD(n.Layout).Contains(location));
                if (node != null) return node;
            }
            return null;
        }

        protected virtual void OnMoveInputModeDragFinished(object sender, EventArgs e) { }
        protected virtual bool ShouldBeClickSelected(IModelItem item) { return true; }
        protected virtual bool Click(IInputModeContext context, IModelItem item) { return false; }
    }
}
