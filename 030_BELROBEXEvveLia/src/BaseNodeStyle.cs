/*
 * Base style for compact network nodes drawn as rounded rectangles in a canvas container. Render
 * layers several pieces in one DrawingVisual: the base fill, a selection tint, a disabled tint,
 * centred short-name text, a follow-me ring and a border-status ring. A RenderDataCache snapshot
 * of the node's tag flags is stored on the container, and UpdateVisual redraws only when a new
 * snapshot differs from it. Mouse enter and leave handlers add and remove a black hover ring. A
 * single HoverVisual reference is kept per style instance and shared by every container this style
 * created.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Extensions;
using yWorks.Support.Windows;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public abstract class BaseNodeStyle : SimpleAbstractNodeStyle<CanvasContainer>, IDefaultNodeStyle
    {
        /// <summary>
        /// Turns the element's status into a fill brush when the tag asks for status colours.
        /// </summary>
        private readonly SolidColorLedConverter ledConverter = new SolidColorLedConverter();

        /// <summary>
        /// Default size of 110 by 30. GetBaseSizeD and the hover ring both read it through
        /// NodeSize.
        /// </summary>
        private static readonly SizeD BaseNodeSize = new SizeD { Height = 30, Width = 110 };

        public const double Portnodewidth = 42.0;
        public const double Portnodeheight = 16.0;
        public const double NodeBorderThickness = 2;

        private IRenderContext RenderContext { get; set; }

        #region Constructors
        protected BaseNodeStyle()
        {
        }
        #endregion

        #region Style Specific Overrides
        /// <summary>
        /// The size members below are virtual, so derived styles such as GenericDeviceNodeStyle can
        /// change the shape of every layer.
        /// </summary>
        public virtual SizeD NodeSize { get { return BaseNodeSize; } }
        public virtual double BaseRadius { get { return 3; } }
        public virtual INodeStyle ItsStyle { get { return this; } }
        protected virtual Brush Brush { get { return Brushes.AliceBlue; } }
        #endregion

        #region Style Privates
        protected override CanvasContainer CreateVisual(INode node, IRenderContext renderContext)
        {
            var container = new CanvasContainer();
            var cache = CreateRenderDataCache(renderContext, node);
            Render(renderContext, node, container, cache);
            container.SetCanvasArrangeRect(node.Layout.ToRectD().ToRect());
            // Handlers are attached once, when the container is created. UpdateVisual reuses the
            // same container, so they stay attached.
            container.MouseEnter += Container_MouseEnter;
            container.MouseLeave += Container_MouseLeave;
            return container;
        }

        protected override CanvasContainer UpdateVisual(INode node, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            // get old cached data
            var oldCache = oldVisual.GetRenderDataCache<RenderDataCache>();
            // get current data
            var newCache = CreateRenderDataCache(renderContext, node);
            // All six snapshot fields are compared, including ReRenderNode.
            if (!newCache.Equals(oldCache))
            {
                // something changed, update visual
                var heldHover = HoverVisual != null && oldVisual.Children.Contains(HoverVisual);
                oldVisual.Children.Clear();
                // Clearing the children already removed the hover ring when this node held it, so
                // only then is the reference dropped to avoid removing a stale visual later.
                if (heldHover)
                {
                    HoverVisual = null;
                }
                Render(renderContext, node, oldVisual, newCache);
            }
            // Applied even without a redraw, so the container follows node moves and resizes.
            oldVisual.SetCanvasArrangeRect(node.Layout.ToRectD().ToRect());
            return oldVisual;
        }

        /// <summary>
        /// Outline is the node's layout rectangle grown on all sides. A node with a non-normal
        /// border status grows by 6, so a 110x30 node at (0,0) becomes (-6,-6,122,42), covering the
        /// status ring whose pen reaches out to -5.5. Otherwise the rectangle grows by 1, covering
        /// the 2-unit border pen centred on the edge.
        /// </summary>
        protected override GeneralPath GetOutline(INode node)
        {
            var boundingBox = node.Layout.ToRectD();
            GeneralPath path = new GeneralPath();
            var nodeTag = node.Tag as NetworkNodeTag;
            if ((nodeTag != null) && (nodeTag.NodeBorderStatus != NetworkNodeTag.EnumNodeStatus.eNormal))
            {
                boundingBox.X = boundingBox.X - 6;
                boundingBox.Y = boundingBox.Y - 6;
                boundingBox.Width = boundingBox.Width + 12;
                boundingBox.Height = boundingBox.Height + 12;
            }
            else
            {
                boundingBox.X = boundingBox.X - 1;
                boundingBox.Y = boundingBox.Y - 1;
                boundingBox.Width = boundingBox.Width + 2;
                boundingBox.Height = boundingBox.Height + 2;
            }
            path.AppendRectangle(boundingBox.ToRectangle(), false);
            return path;
        }

        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, INode node)
        {
            return new RenderDataCache(node);
        }

        protected virtual void Render(IRenderContext renderContext, INode node, CanvasContainer container, RenderDataCache cache)
        {
            RenderContext = renderContext;
            // Clearing the flag before storing means a tag whose ReRenderElement stays true yields
            // a differing snapshot on every UpdateVisual, so the node redraws each time.
            cache.ReRenderNode = false;
            // store new cach
            container.SetRenderDataCache(cache);
            var dv = new DrawingVisual();
            var defaultNodeTag = node.Tag as DefaultElementTag;
            var elem = defaultNodeTag?.ItsElement;
            // Without a DefaultElementTag carrying an element, the visual is added empty.
            if (elem != null)
            {
                using (var dc = dv.RenderOpen())
                {
                    // Later layers paint over earlier ones: base, selection tint, disabled tint,
                    // text, follow-me ring, then border-status ring.
                    DrawNodeBase(dc, node, defaultNodeTag);
                    DrawSelectedOverlay(dc, node, defaultNodeTag);
                    DrawDisabledOverlay(dc, node, defaultNodeTag);
                    var brush = GetBaseTextBrush(defaultNodeTag);
                    var str = elem.GetShortName();
                    var gft = new FormattedText(str, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface("Arial"), 10, brush);
                    // Centres the text on the node's actual layout size, not NodeSize. Example: a
                    // 110x30 node with 40x12 text gives (35, 9).
                    var p = new System.Windows.Point((node.Layout.Width - gft.Width) * .5,
                      (node.Layout.Height - gft.Height) * .5);
                    // Port elements get no short-name text.
                    if (!(elem is BELROBEX.GUIModel.Port))
                        dc.DrawText(gft, p);
                    DrawFollowMe(dc, node, defaultNodeTag);
                    DrawBorderStatus(dc, node, defaultNodeTag as NetworkNodeTag);
                }
            }
            container.Children.Add(dv);

        }

        protected virtual Brush GetBaseBrush(DefaultElementTag defaultnodeTag)
        {
            // Without a tag, or when status colours are off, the style's own Brush property is
            // used.
            if (defaultnodeTag == null || defaultnodeTag.ShowElementStatus == false)
            {
                return Brush;
            }
            return ledConverter.Convert<Brush>(defaultnodeTag.ItsElement.ElementStatus, null, null);
        }

        protected virtual Brush GetBaseTextBrush(DefaultElementTag defaultnodeTag)
        {
            return Brushes.Black;
        }

        protected virtual SizeD GetBaseSizeD(DefaultElementTag defaultnodeTag)
        {
            return NodeSize;
        }

        protected virtual void DrawNodeBase(DrawingContext context, INode node, DefaultElementTag defaultNodeTag)
        {
            if (defaultNodeTag == null)
            {
                return;
            }
            Brush baseBrush = GetBaseBrush(defaultNodeTag);
            Pen pen = new Pen(System.Windows.Media.Brushes.Black, NodeBorderThickness);
            // The 2-unit pen is centred on the rectangle edge, so the border extends 1 unit
            // outside the base size.
            context.DrawRoundedRectangle(baseBrush, pen, new System.Windows.Rect(0, 0, GetBaseSizeD(defaultNodeTag).Width, GetBaseSizeD(defaultNodeTag).Height), BaseRadius, BaseRadius);
        }

        protected virtual void DrawSelectedOverlay(DrawingContext context, INode node, DefaultElementTag defaultNodeTag)
        {
            if (defaultNodeTag == null || defaultNodeTag.NodeEnabledStatus == false || defaultNodeTag.ElementSelectedStatus == false)
            {
                return;
            }

            // Inset by half the border thickness, with the radius reduced by the same amount, so
            // the tint fills the inside of the border. Example: a base radius of 3 gives a radius
            // of 2.
            double radius = BaseRadius - NodeBorderThickness / 2;
            Brush brush = MyBrushes.SelectedNodeBrush();
            context.DrawRoundedRectangle(brush, null, new System.Windows.Rect(NodeBorderThickness / 2, NodeBorderThickness / 2, GetBaseSizeD(defaultNodeTag).Width - NodeBorderThickness, GetBaseSizeD(defaultNodeTag).Height - NodeBorderThickness), radius, radius);
        }

        protected virtual void DrawDisabledOverlay(DrawingContext context, INode node, DefaultElementTag defaultNodeTag)
        {
            // Drawn only for a disabled node that is not showing status colours. It is outset by 1
            // on each side with radius BaseRadius + 1, so it also covers the border.
            if (defaultNodeTag == null || defaultNodeTag.ShowElementStatus == true || defaultNodeTag.NodeEnabledStatus == true)
            {
                return;
            }
            double radius = BaseRadius + NodeBorderThickness / 2;
            Brush brush = MyBrushes.DisabledNodeBrush();
            context.DrawRoundedRectangle(brush, null, new System.Windows.Rect(-NodeBorderThickness / 2, -NodeBorderThickness / 2, GetBaseSizeD(defaultNodeTag).Width + NodeBorderThickness, GetBaseSizeD(defaultNodeTag).Height + NodeBorderThickness), radius, radius);
        }

        protected virtual void DrawBorderStatus(DrawingContext context, INode node, NetworkNodeTag networkNodeTag)
        {
            // Normal status, or a tag that is not a NetworkNodeTag, draws no ring.
            if (networkNodeTag == null || networkNodeTag.NodeBorderStatus == NetworkNodeTag.EnumNodeStatus.eNormal)
            {
                return;
            }

            Brush brushToUse;
            switch (networkNodeTag.NodeBorderStatus)
            {
                case NetworkNodeTag.EnumNodeStatus.eDevice:
                    brushToUse = Brushes.Black;
                    break;
                case NetworkNodeTag.EnumNodeStatus.eConnection:
                    brushToUse = MyBrushes.ConnectionLayerBrush();
                    break;
                case NetworkNodeTag.EnumNodeStatus.eService:
                    brushToUse = MyBrushes.ServiceLayerBrush();
                    break;
                case NetworkNodeTag.EnumNodeStatus.eProtocol:
                    brushToUse = MyBrushes.ProtocolLayerBrush();
                    break;
                default:
                    brushToUse = Brushes.White;
                    break;
            }

            // Offset 4 outside the base size with a 3-unit pen. With BaseRadius 3 this gives
            // radius 7, and the pen reaches 5.5 units beyond the node edge.
            double radius = BaseRadius + 2 * NodeBorderThickness;
            Pen selectionPen = new Pen(brushToUse, NodeBorderThickness * 1.5);
            context.DrawRoundedRectangle(null, selectionPen, new System.Windows.Rect(-2 * NodeBorderThickness, -2 * NodeBorderThickness, GetBaseSizeD(networkNodeTag).Width + 4 * NodeBorderThickness
                , GetBaseSizeD(networkNodeTag).Height + 4 * NodeBorderThickness), radius, radius);
        }

        protected virtual void DrawFollowMe(DrawingContext context, INode node, DefaultElementTag defaultNodeTag)
        {
            if (defaultNodeTag == null || defaultNodeTag.FollowElement == false)
            {
                return;
            }

            // Offset 5 outside the base size with an 8-unit pen, so the ring reaches 9 units
            // beyond the node edge.
            double radius = BaseRadius + NodeBorderThickness * 2.5;
            Pen followMePen = new Pen(MyBrushes.FollowMeEdgeBrush(), NodeBorderThickness * 4);
            context.DrawRoundedRectangle(null, followMePen, new System.Windows.Rect(-NodeBorderThickness * 2.5, -NodeBorderThickness * 2.5, GetBaseSizeD(defaultNodeTag).Width + 2 * NodeBorderThickness * 2.5,
              GetBaseSizeD(defaultNodeTag).Height + 2 * NodeBorderThickness * 2.5), radius, radius);
        }

        /// <summary>
        /// One reference per style instance, shared by all containers this style draws.
        /// </summary>
        private Visual HoverVisual { get; set; }

        /// <summary>
        /// Sets the shared reference to the new ring and adds it to the given container. The ring
        /// is offset 7 and uses NodeSize rather than GetBaseSizeD, with a 4-unit pen and radius
        /// BaseRadius + 7.
        /// </summary>
        private void CreateHoverVisual(CanvasContainer container)
        {
            HoverVisual = null;
            var dv = new DrawingVisual();
            using (var context = dv.RenderOpen())
            {
                double radius = BaseRadius + 2 * NodeBorderThickness + 3;
                var selectionPen = new Pen(Brushes.Black, 2 * NodeBorderThickness);
                context.DrawRoundedRectangle(null, selectionPen, new System.Windows.Rect(-2 * NodeBorderThickness - 3, -2 * NodeBorderThickness - 3,
                  NodeSize.Width + 2 * (2 * NodeBorderThickness + 3), NodeSize.Height + 2 * (2 * NodeBorderThickness + 3)), radius, radius);
            }
            HoverVisual = dv;
            container.Children.Add(dv);
        }

        private void Container_MouseEnter(object sender, MouseEventArgs e)
        {
            var container = sender as CanvasContainer;
            if (container == null)
            {
                return;
            }
            // Reads the snapshot stored by the last Render, so hover follows the CanSelectThisNode
            // value in effect at that render.
            var cache = container.GetRenderDataCache<RenderDataCache>();
            // check if we want to use node selection hover
            if (cache.CanSelectThisNode)
            {
                // Removes the previous ring before creating a new one, so repeated enters do not
                // stack rings.
                if (HoverVisual != null) container.Remove(HoverVisual);
                CreateHoverVisual(container);
            }
        }

        private void Container_MouseLeave(object sender, MouseEventArgs e)
        {
            var container = sender as CanvasContainer;
            if (container == null)
            {
                return;
            }
            // remove hover highlight, by removing the hover visual from the node container
            if (HoverVisual != null)
            {
                container.Children.Remove(HoverVisual);
            }
        }
        #endregion

        #region protected structs
        /// <summary>
        /// Immutable snapshot of the tag flags that decide how the node looks; only ReRenderNode is
        /// writable.
        /// </summary>
        protected struct RenderDataCache
        {
            public RenderDataCache(INode node) : this()
            {
                Node = node;
                var tag = node.Tag as DefaultElementTag;
                // A missing DefaultElementTag makes every flag false.
                NodeEnabledStatus = tag != null && tag.NodeEnabledStatus;
                ShowElementStatus = tag != null && tag.ShowElementStatus;
                NodeSelectedStatus = tag != null && tag.ElementSelectedStatus;
                CanSelectThisNode = tag != null && tag.CanSelectThisNode;
                ReRenderNode = tag != null && tag.ReRenderElement;

                var nodeTag = node.Tag as NetworkNodeTag;
                // Nodes without a NetworkNodeTag count as having normal border status.
                NodeBorderStatus = nodeTag?.NodeBorderStatus ?? NetworkNodeTag.EnumNodeStatus.eNormal;
            }

            public INode Node { get; private set; }
            public bool NodeEnabledStatus { get; private set; }
            public bool ShowElementStatus { get; private set; }
            public bool NodeSelectedStatus { get; private set; }
            public bool CanSelectThisNode { get; private set; }
            public NetworkNodeTag.EnumNodeStatus NodeBorderStatus { get; private set; }
            public bool ReRenderNode { get; set; }

            public bool Equals(RenderDataCache other)
            {
                return other.NodeEnabledStatus.Equals(NodeEnabledStatus) && other.ShowElementStatus.Equals(ShowElementStatus)
                    && other.NodeSelectedStatus.Equals(NodeSelectedStatus) && other.CanSelectThisNode.Equals(CanSelectThisNode)
                    && other.NodeBorderStatus.Equals(NodeBorderStatus) && other.ReRenderNode.Equals(ReRenderNode);
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                if (obj.GetType() != typeof(RenderDataCache))
                {
                    return false;
                }
                return Equals((RenderDataCache)obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
        #endregion
    }
}
