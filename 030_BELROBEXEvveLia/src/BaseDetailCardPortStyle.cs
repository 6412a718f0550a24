/*
 * Draws detail-view card nodes in WPF canvas containers. Each render places a name tag built from
 * the application's "CardNameTag" template above the node, a disabled overlay, and the text of
 * visible labels. UpdateVisual compares a snapshot of the node's enabled status with the snapshot
 * stored on the container, and redraws only when that status changes. Port and label coordinates
 * come from four protected tables keyed by element address name. The lookup methods read those
 * tables, and the slot queries return fixed defaults that derived styles can override.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support;
using yWorks.Support.Extensions;
using yWorks.Support.Windows;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI.LabelModels;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Abstract because NodeSize and ItsStyle must come from a derived style; NodeSize sets the
    /// size of the disabled overlay.
    /// </summary>
    public abstract class BaseDetailCardPortStyle : SimpleAbstractNodeStyle<CanvasContainer>, IDetailNodePortStyle
    {
        #region constructors
        protected BaseDetailCardPortStyle()
        {
        }
        #endregion

        #region Public methods
        public abstract SizeD NodeSize { get; }

        public abstract INodeStyle ItsStyle { get; }

        /// <summary>
        /// At this level the slot container and both position dictionaries are null, so code using
        /// this base directly must handle a missing container.
        /// </summary>
        public ISlotContainer SlotContainer { get { return null; } }

        public Dictionary<string, PointD> SlotPositions { get { return null; } }

        public Dictionary<string, ILabelModelParameter> LabelPositions { get { return null; } }

        /// <summary>
        /// Looks up the port's address name in the port-location tables. A null port or an unknown
        /// name returns false and leaves both ref values as the caller passed them. Presence is
        /// tested in the Y table, then values are read from the X and Y tables.
        /// </summary>
        public virtual bool XYParamForPortLocationModel(IElement port, ref double portLocationX, ref double portLocationY)
        {
            if (port == null)
            {
                return false;
            }
            if (!YParamsforPortLocationModel.ContainsKey(port.ElementAddress.Name))
            {
                return false;
            }
            portLocationX = XParamsforPortLocationModel[port.ElementAddress.Name];
            portLocationY = YParamsforPortLocationModel[port.ElementAddress.Name];
            return true;
        }

        /// <summary>
        /// Only Port elements get a label location; any other element, or a null, returns false
        /// with the ref values unchanged.
        /// </summary>
        public virtual bool XYParamForCardLabelLocation(IElement card, ref double cardLocationX, ref double cardLocationY)
        {
            var port = card as Port;
            if (port == null)
            {
                return false;
            }
            if (!YParamsforLabelLocationModel.ContainsKey(port.ElementAddress.Name))
            {
                return false;
            }
            cardLocationX = XParamsforLabelLocationModel[port.ElementAddress.Name];
            cardLocationY = YParamsforLabelLocationModel[port.ElementAddress.Name];
            return true;
        }

        /// <summary>
        /// Always returns true with ExteriorLabelModel.North, whatever element is passed.
        /// </summary>
        public virtual bool ModelParamForCardLabelLocation(IElement card, ref ILabelModelParameter labelModelParameter)
        {
            labelModelParameter = ExteriorLabelModel.North;
            return true;
        }

        /// <summary>
        /// The slot-related defaults below are all zero, origin or North, so a style that does not
        /// override them has no slot geometry.
        /// </summary>
        public virtual SizeD NodeCreationSize { get { return new SizeD(0, 0); } }

        public virtual PointD OffsetCard { get { return new PointD(0, 0); } }

        public virtual double XSpaceBetweenSlots { get { return 0; } }

        public virtual PointD SlotPosition(string slotName)
        {
            return PointD.Origin;
        }

        public virtual ILabelModelParameter LabelPosition(string slotName)
        {
            return ExteriorLabelModel.North;
        }

        public virtual SizeD SlotSize(SlotType slotType)
        {
            return new SizeD(0, 0);
        }

        public virtual List<string> L3CardSlots { get; set; }

        #endregion

        #region Protected methods
        protected override CanvasContainer CreateVisual(INode node, IRenderContext renderContext)
        {
            // Drops are disabled on the container.
            CanvasContainer container = new CanvasContainer { AllowDrop = false };
            RenderDataCache cache = this.CreateRenderDataCache(renderContext, node);
            this.Render(renderContext, node, container, cache);
            // Places the container at the node's layout bounds, so drawing coordinates are
            // relative to the node's top-left corner.
            container.SetCanvasArrangeRect(node.Layout.ToRectD().ToRect());
            return container;
        }

        protected override CanvasContainer UpdateVisual(INode node, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            // get old cached data
            RenderDataCache oldCache = oldVisual.GetRenderDataCache<RenderDataCache>();
            // get current data
            RenderDataCache newCache = this.CreateRenderDataCache(renderContext, node);
            // Only NodeEnabledStatus takes part in the comparison. A change to label text or label
            // visibility alone keeps the old drawing until the enabled flag flips. For example,
            // disabling the node redraws it with the grey overlay, but renaming a label does not.
            if (!newCache.Equals(oldCache))
            {
                // something changed, update visual
                oldVisual.Children.Clear();
                Render(renderContext, node, oldVisual, newCache);
            }
            // Runs even when nothing is redrawn, so moves and resizes of the node still take
            // effect.
            oldVisual.SetCanvasArrangeRect(node.Layout.ToRectD().ToRect());
            return oldVisual;
        }

        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, INode node)
        {
            var defaultTag = node.Tag as DefaultElementTag;
            // A node without a DefaultElementTag counts as disabled in the snapshot.
            return new RenderDataCache(defaultTag?.NodeEnabledStatus ?? false);
        }

        protected virtual void Render(IRenderContext renderContext, INode node, CanvasContainer container, RenderDataCache cache)
        {
            // store new cach
            container.SetRenderDataCache(cache);
            var nameTemplate = Application.Current.Resources["CardNameTag"] as DataTemplate;
            // If the resource is missing or its root is not a Grid, the name tag is skipped and
            // the rest still renders.
            if (nameTemplate != null)
            {
                var templateNode = nameTemplate.LoadContent() as System.Windows.Controls.Grid;
                if (templateNode != null)
                {
                    templateNode.DataContext = node.Tag;
                    // A top margin of -25 lifts the name tag 25 units above the node's top edge.
                    templateNode.Margin = new InsetsD(0, -25, 0, 0);
                    container.Children.Add(templateNode);
                }
            }
            var dv = new DrawingVisual();
            using (var dc = dv.RenderOpen())
            {
                var defaultNodeTag = node.Tag as DefaultElementTag;
                if (defaultNodeTag != null)
                {
                    if (!defaultNodeTag.NodeEnabledStatus)
                    {
                        // The overlay covers NodeSize with corner radius 3, not the node's actual
                        // layout size.
                        dc.DrawRoundedRectangle(MyBrushes.DisabledNodeBrush(), Pens.Transparent, new Rect(0, 0, NodeSize.Width, NodeSize.Height), 3, 3);
                    }
                }

                foreach (var label in node.Labels)
                {
                    // Only labels tagged with TwoStylesLabelTag and marked visible are drawn;
                    // other labels add nothing here.
                    var nodeTag = label.Tag as TwoStylesLabelTag;
                    if (nodeTag != null && nodeTag.LabelIsVisible)
                    {
                        var typeface = new Typeface("Arial");
                        var ft = new FormattedText(label.Text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, 10, Brushes.Black);
                        // Shifts the text 24 units right of the label's relative point and centres
                        // it vertically on that point. Example: point (10, 40) with a text height
                        // of 12 gives (34, 34).
                        var pos = new Point(nodeTag.RelativePointInDetailStyle.X + 24, (nodeTag.RelativePointInDetailStyle.Y - (ft.Height * 0.5)));
                        dc.DrawText(ft, pos);
                    }
                }

            }
            // Added after the name tag, so the drawing sits above it in z-order.
            container.Children.Add(dv);
        }

        protected override RectD GetBounds(INode node, ICanvasContext canvasContext)
        {
            return node.Layout.ToRectD();
        }

        protected override bool IsVisible(INode node, RectD clip, ICanvasContext canvasContext)
        {
            // check the node itself first
            if (base.IsVisible(node, clip, canvasContext))
            {
                return true;
            }
            // then check labels
            clip = clip.GetEnlarged(10);
            foreach (var label in node.Labels)
            {
                // The node is treated as visible when the segment from its centre to any label's
                // centre crosses the clip, which keeps far-placed labels on screen.
                if (clip.IntersectsLine(node.Layout.GetCenter(), label.Layout.GetCenter()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Derived styles fill these tables by address name. The lookup methods above return false
        /// for names absent from the Y tables.
        /// </summary>
        protected Dictionary<string, double> YParamsforPortLocationModel { get; set; } = new Dictionary<string, double>();
        protected Dictionary<string, double> XParamsforPortLocationModel { get; set; } = new Dictionary<string, double>();
        protected Dictionary<string, double> XParamsforLabelLocationModel { get; set; } = new Dictionary<string, double>();
        protected Dictionary<string, double> YParamsforLabelLocationModel { get; set; } = new Dictionary<string, double>();

        #endregion

        #region protected structs
        /// <summary>
        /// The snapshot also carries NodeBorderStatus and ReRenderNode, but its Equals compares
        /// only NodeEnabledStatus.
        /// </summary>
        protected struct RenderDataCache
        {
            public RenderDataCache(bool nodeEnableStatus) : this()
            {
                NodeEnabledStatus = nodeEnableStatus;
            }

            public bool NodeEnabledStatus { get; private set; }
            public NetworkNodeTag.EnumNodeStatus NodeBorderStatus { get; private set; }
            public bool ReRenderNode { get; set; }

            public bool Equals(RenderDataCache other)
            {
                return other.NodeEnabledStatus.Equals(NodeEnabledStatus);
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
