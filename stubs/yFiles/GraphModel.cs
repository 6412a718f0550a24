// Stand-in for yWorks yFiles for WPF graph model (yWorks.yFiles.UI.Model): nodes, edges, ports, labels
// and bends in a plain working graph (DefaultGraph) that holds what is added and answers what is asked.
using System;
using System.Collections.Generic;
using System.Linq;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.Drawing;

namespace yWorks.yFiles.UI.Model
{
    /// <summary>Kinds of graph items.</summary>
    [Flags]
    public enum GraphItemTypes
    {
        None = 0,
        Node = 1,
        Edge = 2,
        Label = 4,
        Port = 8,
        Bend = 16,
        NodeLabel = 32,
        EdgeLabel = 64,
        PortLabel = 128,
        All = Node | Edge | Label | Port | Bend | NodeLabel | EdgeLabel | PortLabel,
    }

    /// <summary>An item that owns labels.</summary>
    public interface ILabeledItem : IModelItem
    {
        IListEnumerable<ILabel> Labels { get; }
    }

    /// <summary>An item that owns ports.</summary>
    public interface IPortOwner : IModelItem
    {
        IListEnumerable<IPort> Ports { get; }
    }

    /// <summary>A node.</summary>
    public interface INode : IPortOwner, ILabeledItem
    {
        IRectangle Layout { get; }
        INodeStyle Style { get; }
    }

    /// <summary>An edge between two ports.</summary>
    public interface IEdge : IPortOwner, ILabeledItem
    {
        IPort SourcePort { get; }
        IPort TargetPort { get; }
        IListEnumerable<IBend> Bends { get; }
        IEdgeStyle Style { get; }
    }

    /// <summary>A port of a node (or edge).</summary>
    public interface IPort : IModelItem
    {
        IPortOwner Owner { get; }
        IPortLocationModelParameter LocationModelParameter { get; }
        IPortStyle Style { get; }
        IPoint Location { get; }
    }

    /// <summary>A label of a node or edge.</summary>
    public interface ILabel : IModelItem
    {
        ILabeledItem Owner { get; }
        string Text { get; }
        ILabelModelParameter LabelModelParameter { get; }
        ILabelStyle Style { get; }
        SizeD PreferredSize { get; }
        IOrientedRectangle Layout { get; }
    }

    /// <summary>A bend of an edge.</summary>
    public interface IBend : IModelItem
    {
        IEdge Owner { get; }
        IPoint Location { get; }
    }

    /// <summary>Places a label relative to its owner.</summary>
    public interface ILabelModel : ILookup
    {
        IOrientedRectangle GetGeometry(ILabel label, ILabelModelParameter parameter);
        ILabelModelParameter CreateDefaultParameter();
    }

    /// <summary>A parameter of a label model.</summary>
    public interface ILabelModelParameter : ICloneable
    {
        ILabelModel Model { get; }
        bool Supports(ILabel label);
    }

    /// <summary>Places a port relative to its owner.</summary>
    public interface IPortLocationModel : ILookup
    {
        PointD GetLocation(IPort port, IPortLocationModelParameter parameter);
        IPortLocationModelParameter CreateParameter(IPortOwner owner, PointD location);
    }

    /// <summary>A parameter of a port location model.</summary>
    public interface IPortLocationModelParameter : ICloneable
    {
        IPortLocationModel Model { get; }
        bool Supports(IPortOwner owner);
    }

    /// <summary>The parent/child relation of grouped nodes.</summary>
    public interface IHierarchy<T>
    {
        T Root { get; }
        T GetParent(T item);
        IEnumerable<T> GetChildren(T item);
        int GetChildCount(T item);
        bool IsLeaf(T item);
        bool Contains(T item);
    }

    /// <summary>Event data of a change in the hierarchy.</summary>
    public class HierarchyEventArgs<T> : ItemEventArgs<T>
    {
        public HierarchyEventArgs(T item, T oldParent, T newParent) : base(item)
        {
            OldParent = oldParent;
            NewParent = newParent;
        }

        public T OldParent { get; private set; }
        public T NewParent { get; private set; }
    }

    /// <summary>A graph.</summary>
    public interface IGraph : ILookup
    {
        ICollectionModel<INode> Nodes { get; }
        ICollectionModel<IEdge> Edges { get; }
        IEnumerable<ILabel> Labels { get; }
        IEnumerable<ILabel> NodeLabels { get; }
        IEnumerable<ILabel> EdgeLabels { get; }
        IEnumerable<IPort> Ports { get; }
        IEnumerable<IBend> Bends { get; }
        INodeDefaults NodeDefaults { get; set; }
        IEdgeDefaults EdgeDefaults { get; set; }
        IMapperRegistry MapperRegistry { get; }

        INode CreateNode(RectD layout, INodeStyle style, object tag);
        IEdge CreateEdge(IPort sourcePort, IPort targetPort, IEdgeStyle style, object tag);
        IEdge CreateEdge(INode source, INode target, IEdgeStyle style, object tag);
        IPort AddPort(IPortOwner owner, IPortLocationModelParameter locationParameter, IPortStyle style, object tag);
        ILabel AddLabel(ILabeledItem item, ILabelModelParameter labelModelParameter, ILabelStyle style, string text, SizeD preferredSize, object tag);
        IBend AddBend(IEdge edge, int index, PointD location);
        void Remove(IModelItem item);
        bool Contains(IModelItem item);

        void SetBounds(INode item, RectD layout);
        void SetStyle(INode node, INodeStyle style);
        void SetStyle(IEdge edge, IEdgeStyle style);
        void SetStyle(IPort port, IPortStyle style);
        void SetStyle(ILabel label, ILabelStyle style);
        void SetLabelText(ILabel label, string text);
        void SetLabelModelParameter(ILabel label, ILabelModelParameter parameter);
        void SetPreferredSize(ILabel label, SizeD preferredSize);
        void SetLocationModelParameter(IPort port, IPortLocationModelParameter locationParameter);
        void SetPorts(IEdge edge, IPort sourcePort, IPort targetPort);
        void SetBendLocation(IBend bend, PointD location);

        IListEnumerable<IEdge> EdgesAt(IPortOwner owner, AdjacencyTypes type);
        IListEnumerable<IEdge> EdgesAt(IPort port, AdjacencyTypes type);

        void InvalidateDisplays();

        event EventHandler<ItemEventArgs<INode>> NodeCreated;
        event EventHandler<ItemEventArgs<INode>> NodeRemoved;
        event EventHandler<ItemEventArgs<IEdge>> EdgeCreated;
        event EventHandler<ItemEventArgs<IEdge>> EdgeRemoved;
        event EventHandler<ItemEventArgs<IPort>> PortAdded;
        event EventHandler<ItemEventArgs<IPort>> PortRemoved;
        event EventHandler<ItemEventArgs<ILabel>> LabelAdded;
        event EventHandler<ItemEventArgs<ILabel>> LabelRemoved;
        event EventHandler<ItemEventArgs<IBend>> BendAdded;
        event EventHandler<ItemEventArgs<IBend>> BendRemoved;
        event EventHandler DisplaysInvalidated;
    }

    /// <summary>Weighs label candidates by their descriptors (label placement is not reproduced).</summary>
    public class ExtendedLabelCandidateProfitModel
    {
    }

    /// <summary>Which edges at a node or port.</summary>
    [Flags]
    public enum AdjacencyTypes
    {
        None = 0,
        Incoming = 1,
        Outgoing = 2,
        All = 3,
    }

    /// <summary>Defaults for new labels.</summary>
    public interface ILabelDefaults
    {
        ILabelStyle Style { get; set; }
        ILabelModelParameter LabelModelParameter { get; set; }
    }

    /// <summary>Defaults for new ports.</summary>
    public interface IPortDefaults
    {
        IPortStyle Style { get; set; }
        IPortLocationModelParameter LocationModelParameter { get; set; }
        bool AutoCleanup { get; set; }
    }

    /// <summary>Defaults for new nodes.</summary>
    public interface INodeDefaults
    {
        INodeStyle Style { get; set; }
        SizeD Size { get; set; }
        ILabelDefaults Labels { get; set; }
        IPortDefaults Ports { get; set; }
    }

    /// <summary>Defaults for new edges.</summary>
    public interface IEdgeDefaults
    {
        IEdgeStyle Style { get; set; }
        ILabelDefaults Labels { get; set; }
        IPortDefaults Ports { get; set; }
    }

    public class LabelDefaults : ILabelDefaults
    {
        public ILabelStyle Style { get; set; }
        public ILabelModelParameter LabelModelParameter { get; set; }
    }

    public class PortDefaults : IPortDefaults
    {
        public PortDefaults() { AutoCleanup = true; }
        public IPortStyle Style { get; set; }
        public IPortLocationModelParameter LocationModelParameter { get; set; }
        public bool AutoCleanup { get; set; }
    }

    public class NodeDefaults : INodeDefaults
    {
        public NodeDefaults()
        {
            Size = new SizeD(30, 30);
            Labels = new LabelDefaults();
            Ports = new PortDefaults();
        }

        public INodeStyle Style { get; set; }
        public SizeD Size { get; set; }
        public ILabelDefaults Labels { get; set; }
        public IPortDefaults Ports { get; set; }
    }

    public class EdgeDefaults : IEdgeDefaults
    {
        public EdgeDefaults()
        {
            Labels = new LabelDefaults();
            Ports = new PortDefaults();
        }

        public IEdgeStyle Style { get; set; }
        public ILabelDefaults Labels { get; set; }
        public IPortDefaults Ports { get; set; }
    }

    /// <summary>Base of the plain graph items: a tag and a lookup that asks the graph's decorators.</summary>
    public abstract class SimpleModelItem : IModelItem
    {
        internal DefaultGraph graph;

        public object Tag { get; set; }
        internal IGraph Graph { get { return graph; } }

        public virtual object Lookup(Type type)
        {
            if (graph != null)
            {
                var found = graph.LookupFor(this, type);
                if (found != null) return found;
            }
            return type.IsInstanceOfType(this) ? this : null;
        }
    }

    /// <summary>A plain node.</summary>
    public class SimpleNode : SimpleModelItem, INode
    {
        internal readonly ListEnumerable<ILabel> labels = new ListEnumerable<ILabel>();
        internal readonly ListEnumerable<IPort> ports = new ListEnumerable<IPort>();

        public SimpleNode()
        {
            Layout = new MutableRectangle(0, 0, 30, 30);
        }

        public IRectangle Layout { get; set; }
        public INodeStyle Style { get; set; }
        public IListEnumerable<ILabel> Labels { get { return labels; } }
        public IListEnumerable<IPort> Ports { get { return ports; } }
        public override string ToString() { return "Node " + Layout.X + "," + Layout.Y; }
    }

    /// <summary>A plain edge.</summary>
    public class SimpleEdge : SimpleModelItem, IEdge
    {
        internal readonly ListEnumerable<ILabel> labels = new ListEnumerable<ILabel>();
        internal readonly ListEnumerable<IPort> ports = new ListEnumerable<IPort>();
        internal readonly ListEnumerable<IBend> bends = new ListEnumerable<IBend>();

        public SimpleEdge() { }

        public SimpleEdge(IPort sourcePort, IPort targetPort)
        {
            SourcePort = sourcePort;
            TargetPort = targetPort;
        }

        public IPort SourcePort { get; set; }
        public IPort TargetPort { get; set; }
        public IEdgeStyle Style { get; set; }
        public IListEnumerable<ILabel> Labels { get { return labels; } }
        public IListEnumerable<IPort> Ports { get { return ports; } }
        public IListEnumerable<IBend> Bends { get { return bends; } }
    }

    /// <summary>A plain port; its location follows its owner through its location model parameter.</summary>
    public class SimplePort : SimpleModelItem, IPort
    {
        public SimplePort() { }

        public SimplePort(IPortOwner owner, IPortLocationModelParameter locationParameter)
        {
            Owner = owner;
            LocationModelParameter = locationParameter;
        }

        public IPortOwner Owner { get; set; }
        public IPortLocationModelParameter LocationModelParameter { get; set; }
        public IPortStyle Style { get; set; }

        public IPoint Location
        {
            get
            {
                if (LocationModelParameter != null && LocationModelParameter.Model != null)
                    return LocationModelParameter.Model.GetLocation(this, LocationModelParameter);
                var node = Owner as INode;
                return node != null ? (IPoint)new PointD(node.Layout.X + node.Layout.Width / 2, node.Layout.Y + node.Layout.Height / 2) : PointD.Origin;
            }
        }
    }

    /// <summary>A plain label.</summary>
    public class SimpleLabel : SimpleModelItem, ILabel
    {
        public SimpleLabel() { }

        public SimpleLabel(ILabeledItem owner, string text, ILabelModelParameter parameter)
        {
            Owner = owner;
            Text = text;
            LabelModelParameter = parameter;
        }

        public ILabeledItem Owner { get; set; }
        public string Text { get; set; }
        public ILabelModelParameter LabelModelParameter { get; set; }
        public ILabelStyle Style { get; set; }
        public SizeD PreferredSize { get; set; }

        public IOrientedRectangle Layout
        {
            get
            {
                if (LabelModelParameter != null && LabelModelParameter.Model != null)
                    return LabelModelParameter.Model.GetGeometry(this, LabelModelParameter);
                return new OrientedRectangle(0, PreferredSize.Height, PreferredSize.Width, PreferredSize.Height, 0, -1);
            }
        }
    }

    /// <summary>A plain bend.</summary>
    public class SimpleBend : SimpleModelItem, IBend
    {
        internal PointD location;

        public IEdge Owner { get; set; }
        public IPoint Location { get { return location; } }
    }

    /// <summary>The working graph: holds nodes, edges, ports, labels and bends, groups and mappers.</summary>
    public class DefaultGraph : IGraph
    {
        private readonly CollectionModel<INode> nodes = new CollectionModel<INode>();
        private readonly CollectionModel<IEdge> edges = new CollectionModel<IEdge>();
        private readonly MapperRegistry mapperRegistry = new MapperRegistry();
        private readonly GroupedGraph groupedGraph;
        internal readonly GraphDecorator decorator;
        private readonly UndoEngine undoEngine = new UndoEngine();

        public DefaultGraph()
        {
            NodeDefaults = new NodeDefaults();
            EdgeDefaults = new EdgeDefaults();
            groupedGraph = new GroupedGraph(this);
            decorator = new GraphDecorator(this);
        }

        internal IFoldedGraph FoldedView { get; set; }
        public bool GroupingSupported { get; set; }
        public bool UndoEngineEnabled { get; set; }
        public IGroupedGraph GroupedGraph { get { return groupedGraph; } }

        public ICollectionModel<INode> Nodes { get { return nodes; } }
        public ICollectionModel<IEdge> Edges { get { return edges; } }
        public IEnumerable<ILabel> Labels { get { return NodeLabels.Concat(EdgeLabels).ToList(); } }
        public IEnumerable<ILabel> NodeLabels { get { return nodes.SelectMany(n => n.Labels).ToList(); } }
        public IEnumerable<ILabel> EdgeLabels { get { return edges.SelectMany(e => e.Labels).ToList(); } }
        public IEnumerable<IPort> Ports { get { return nodes.SelectMany(n => n.Ports).Concat(edges.SelectMany(e => e.Ports)); } }
        public IEnumerable<IBend> Bends { get { return edges.SelectMany(e => e.Bends); } }
        public INodeDefaults NodeDefaults { get; set; }
        public IEdgeDefaults EdgeDefaults { get; set; }
        public IMapperRegistry MapperRegistry { get { return mapperRegistry; } }

        public event EventHandler<ItemEventArgs<INode>> NodeCreated;
        public event EventHandler<ItemEventArgs<INode>> NodeRemoved;
        public event EventHandler<ItemEventArgs<IEdge>> EdgeCreated;
        public event EventHandler<ItemEventArgs<IEdge>> EdgeRemoved;
        public event EventHandler<ItemEventArgs<IPort>> PortAdded;
        public event EventHandler<ItemEventArgs<IPort>> PortRemoved;
        public event EventHandler<ItemEventArgs<ILabel>> LabelAdded;
        public event EventHandler<ItemEventArgs<ILabel>> LabelRemoved;
        public event EventHandler<ItemEventArgs<IBend>> BendAdded;
        public event EventHandler<ItemEventArgs<IBend>> BendRemoved;
        public event EventHandler DisplaysInvalidated;

        private static void Raise<T>(EventHandler<ItemEventArgs<T>> handler, object sender, T item)
        {
            if (handler != null) handler(sender, new ItemEventArgs<T>(item));
        }

        public virtual object Lookup(Type type)
        {
            if (type == typeof(IGroupedGraph) || type == typeof(GroupedGraph)) return GroupingSupported ? groupedGraph : null;
            if (type == typeof(GraphDecorator)) return decorator;
            if (type == typeof(IFoldedGraph)) return FoldedView;
            if (type == typeof(UndoEngine)) return UndoEngineEnabled ? undoEngine : null;
            return type.IsInstanceOfType(this) ? this : null;
        }

        internal object LookupFor(IModelItem item, Type type)
        {
            return decorator.Lookup(item, type);
        }

        public INode CreateNode(RectD layout, INodeStyle style, object tag)
        {
            var node = new SimpleNode
            {
                graph = this,
                Layout = new MutableRectangle(layout),
                Style = style ?? NodeDefaults.Style,
                Tag = tag,
            };
            nodes.Add(node);
            Raise(NodeCreated, this, (INode)node);
            return node;
        }

        public IEdge CreateEdge(INode source, INode target, IEdgeStyle style, object tag)
        {
            return CreateEdge(AddPort(source, null, null, null), AddPort(target, null, null, null), style, tag);
        }

        public IEdge CreateEdge(IPort sourcePort, IPort targetPort, IEdgeStyle style, object tag)
        {
            if (sourcePort == null || targetPort == null) throw new ArgumentNullException(sourcePort == null ? "sourcePort" : "targetPort");
            var edge = new SimpleEdge(sourcePort, targetPort) { graph = this, Style = style ?? EdgeDefaults.Style, Tag = tag };
            edges.Add(edge);
            Raise(EdgeCreated, this, (IEdge)edge);
            return edge;
        }

        public IPort AddPort(IPortOwner owner, IPortLocationModelParameter locationParameter, IPortStyle style, object tag)
        {
            var port = new SimplePort(owner, locationParameter) { graph = this, Style = style, Tag = tag };
            PortList(owner).Add(port);
            Raise(PortAdded, this, (IPort)port);
            return port;
        }

        public ILabel AddLabel(ILabeledItem item, ILabelModelParameter labelModelParameter, ILabelStyle style, string text, SizeD preferredSize, object tag)
        {
            var label = new SimpleLabel(item, text, labelModelParameter)
            {
                graph = this,
                Style = style,
                PreferredSize = preferredSize,
                Tag = tag,
            };
            LabelList(item).Add(label);
            Raise(LabelAdded, this, (ILabel)label);
            return label;
        }

        public IBend AddBend(IEdge edge, int index, PointD location)
        {
            var bends = ((SimpleEdge)edge).bends;
            var bend = new SimpleBend { graph = this, Owner = edge, location = location };
            bends.Insert(index < 0 || index > bends.Count ? bends.Count : index, bend);
            Raise(BendAdded, this, (IBend)bend);
            return bend;
        }

        private static ListEnumerable<IPort> PortList(IPortOwner owner)
        {
            var node = owner as SimpleNode;
            if (node != null) return node.ports;
            var edge = owner as SimpleEdge;
            if (edge != null) return edge.ports;
            throw new ArgumentException("owner is not an item of this graph");
        }

        private static ListEnumerable<ILabel> LabelList(ILabeledItem owner)
        {
            var node = owner as SimpleNode;
            if (node != null) return node.labels;
            var edge = owner as SimpleEdge;
            if (edge != null) return edge.labels;
            throw new ArgumentException("owner is not an item of this graph");
        }

        public bool Contains(IModelItem item)
        {
            var node = item as INode;
            if (node != null) return nodes.Contains(node);
            var edge = item as IEdge;
            if (edge != null) return edges.Contains(edge);
            var port = item as IPort;
            if (port != null) return port.Owner != null && Contains(port.Owner) && port.Owner.Ports.Contains(port);
            var label = item as ILabel;
            if (label != null) return label.Owner != null && Contains(label.Owner) && label.Owner.Labels.Contains(label);
            var bend = item as IBend;
            if (bend != null) return bend.Owner != null && Contains(bend.Owner) && bend.Owner.Bends.Contains(bend);
            return false;
        }

        /// <summary>Removes the item and what depends on it (edges at a node or port, a group's children stay and move up).</summary>
        public void Remove(IModelItem item)
        {
            if (item == null || !Contains(item)) return;
            var node = item as INode;
            if (node != null)
            {
                foreach (var edge in EdgesAt(node, AdjacencyTypes.All).ToList()) Remove(edge);
                foreach (var port in node.Ports.ToList()) Remove(port);
                foreach (var label in node.Labels.ToList()) Remove(label);
                groupedGraph.RemoveFromHierarchy(node);
                nodes.Remove(node);
                Raise(NodeRemoved, this, node);
                return;
            }
            var e = item as IEdge;
            if (e != null)
            {
                foreach (var port in e.Ports.ToList()) Remove(port);
                foreach (var label in e.Labels.ToList()) Remove(label);
                edges.Remove(e);
                Raise(EdgeRemoved, this, e);
                if (NodeDefaults.Ports.AutoCleanup)
                {
                    foreach (var port in new[] { e.SourcePort, e.TargetPort })
                    {
                        if (port.Owner is INode && !EdgesAt(port, AdjacencyTypes.All).Any() && ((SimplePort)port).Style == null)
                            Remove(port);
                    }
                }
                return;
            }
            var p = item as IPort;
            if (p != null)
            {
                foreach (var edge in EdgesAt(p, AdjacencyTypes.All).ToList()) Remove(edge);
                PortList(p.Owner).Remove(p);
                Raise(PortRemoved, this, p);
                return;
            }
            var l = item as ILabel;
            if (l != null)
            {
                LabelList(l.Owner).Remove(l);
                Raise(LabelRemoved, this, l);
                return;
            }
            var b = item as IBend;
            if (b != null)
            {
                ((SimpleEdge)b.Owner).bends.Remove(b);
                Raise(BendRemoved, this, b);
            }
        }

        public void SetBounds(INode item, RectD layout)
        {
            var r = (IMutableRectangle)item.Layout;
            r.X = layout.X;
            r.Y = layout.Y;
            r.Width = layout.Width;
            r.Height = layout.Height;
        }

        public void SetStyle(INode node, INodeStyle style) { ((SimpleNode)node).Style = style; }
        public void SetStyle(IEdge edge, IEdgeStyle style) { ((SimpleEdge)edge).Style = style; }
        public void SetStyle(IPort port, IPortStyle style) { ((SimplePort)port).Style = style; }
        public void SetStyle(ILabel label, ILabelStyle style) { ((SimpleLabel)label).Style = style; }
        public void SetLabelText(ILabel label, string text) { ((SimpleLabel)label).Text = text; }
        public void SetLabelModelParameter(ILabel label, ILabelModelParameter parameter) { ((SimpleLabel)label).LabelModelParameter = parameter; }
        public void SetPreferredSize(ILabel label, SizeD preferredSize) { ((SimpleLabel)label).PreferredSize = preferredSize; }
        public void SetLocationModelParameter(IPort port, IPortLocationModelParameter locationParameter) { ((SimplePort)port).LocationModelParameter = locationParameter; }
        public void SetBendLocation(IBend bend, PointD location) { ((SimpleBend)bend).location = location; }

        public void SetPorts(IEdge edge, IPort sourcePort, IPort targetPort)
        {
            var e = (SimpleEdge)edge;
            e.SourcePort = sourcePort;
            e.TargetPort = targetPort;
        }

        public IListEnumerable<IEdge> EdgesAt(IPortOwner owner, AdjacencyTypes type)
        {
            return new ListEnumerable<IEdge>(edges.Where(e => ((type & AdjacencyTypes.Outgoing) != 0 && e.SourcePort.Owner == owner)
                                                           || ((type & AdjacencyTypes.Incoming) != 0 && e.TargetPort.Owner == owner)));
        }

        public IListEnumerable<IEdge> EdgesAt(IPort port, AdjacencyTypes type)
        {
            return new ListEnumerable<IEdge>(edges.Where(e => ((type & AdjacencyTypes.Outgoing) != 0 && e.SourcePort == port)
                                                           || ((type & AdjacencyTypes.Incoming) != 0 && e.TargetPort == port)));
        }

        /// <summary>Removes every item (and the hierarchy).</summary>
        public void Clear()
        {
            foreach (var edge in edges.ToList()) Remove(edge);
            foreach (var node in nodes.ToList()) Remove(node);
        }

        public void InvalidateDisplays()
        {
            var handler = DisplaysInvalidated;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }

    /// <summary>Group nodes of a graph: a plain parent/child hierarchy.</summary>
    public interface IGroupedGraph
    {
        IGraph Graph { get; }
        IHierarchy<INode> Hierarchy { get; }
        INodeDefaults GroupNodeDefaults { get; set; }
        bool AutoAdjustGroupNodeBounds { get; set; }
        INode CreateGroupNode(INode parent, RectD layout, INodeStyle style, object tag);
        INode CreateNode(INode parent, RectD layout, INodeStyle style, object tag);
        void SetParent(INode node, INode parent);
        INode GetParent(INode node);
        bool IsGroupNode(INode node);
        void SetIsGroupNode(INode node, bool isGroupNode);
        void AdjustGroupNodeBounds(INode groupNode);
    }

    /// <summary>The grouping of a <see cref="DefaultGraph"/>.</summary>
    public class GroupedGraph : IGroupedGraph, IHierarchy<INode>
    {
        private readonly DefaultGraph graph;
        private readonly Dictionary<INode, INode> parents = new Dictionary<INode, INode>();
        private readonly HashSet<INode> groupNodes = new HashSet<INode>();

        public GroupedGraph(DefaultGraph graph)
        {
            this.graph = graph;
            GroupNodeDefaults = new NodeDefaults();
        }

        public IGraph Graph { get { return graph; } }
        public IHierarchy<INode> Hierarchy { get { return this; } }
        public INodeDefaults GroupNodeDefaults { get; set; }
        public bool AutoAdjustGroupNodeBounds { get; set; }

        public INode Root { get { return null; } }

        public INode CreateGroupNode(INode parent, RectD layout, INodeStyle style, object tag)
        {
            var node = graph.CreateNode(layout, style ?? GroupNodeDefaults.Style, tag);
            groupNodes.Add(node);
            SetParent(node, parent);
            return node;
        }

        public INode CreateNode(INode parent, RectD layout, INodeStyle style, object tag)
        {
            var node = graph.CreateNode(layout, style, tag);
            SetParent(node, parent);
            return node;
        }

        public void SetParent(INode node, INode parent)
        {
            if (parent == null)
            {
                parents.Remove(node);
            }
            else
            {
                groupNodes.Add(parent);
                parents[node] = parent;
                if (AutoAdjustGroupNodeBounds) AdjustGroupNodeBounds(parent);
            }
        }

        public INode GetParent(INode node)
        {
            INode parent;
            return node != null && parents.TryGetValue(node, out parent) ? parent : null;
        }

        public IEnumerable<INode> GetChildren(INode item)
        {
            return graph.Nodes.Where(n => GetParent(n) == item).ToList();
        }

        public int GetChildCount(INode item)
        {
            return GetChildren(item).Count();
        }

        public bool IsLeaf(INode item)
        {
            return !IsGroupNode(item);
        }

        public bool Contains(INode item)
        {
            return item == null || graph.Nodes.Contains(item);
        }

        public bool IsGroupNode(INode node)
        {
            return groupNodes.Contains(node);
        }

        public void SetIsGroupNode(INode node, bool isGroupNode)
        {
            if (isGroupNode) groupNodes.Add(node); else groupNodes.Remove(node);
        }

        /// <summary>Grows the group node to enclose its children.</summary>
        public void AdjustGroupNodeBounds(INode groupNode)
        {
            var bounds = RectD.Empty;
            foreach (var child in GetChildren(groupNode))
                bounds = RectD.Add(bounds, new RectD(child.Layout));
            if (!bounds.IsEmpty)
                graph.SetBounds(groupNode, RectD.Add(new RectD(groupNode.Layout), bounds.GetEnlarged(5)));
        }

        internal void RemoveFromHierarchy(INode node)
        {
            var parent = GetParent(node);
            foreach (var child in GetChildren(node)) SetParent(child, parent);
            parents.Remove(node);
            groupNodes.Remove(node);
        }
    }
}
