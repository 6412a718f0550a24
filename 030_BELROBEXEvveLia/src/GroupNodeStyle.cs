using System;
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

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Renders group nodes.
    /// </summary>
    public class GroupNodeStyle : SimpleAbstractNodeStyle<CanvasContainer>, IDefaultNodeStyle
    {
        /// <summary>
        /// Fill brush used when no element status is shown.
        /// </summary>
        private readonly Brush groupBrush = Brushes.PowderBlue;

        private readonly SolidColorLedConverter ledConverter = new SolidColorLedConverter();

        #region Arrange and Update

        /// <summary>
        /// Returns the basic node size.
        /// </summary>
        /// <value>The node size.</value>
        public virtual SizeD NodeSize => BaseNodeSize;

        /// <summary>
        /// Returns this style instance.
        /// </summary>
        /// <value>The style used for rendering.</value>
        public virtual INodeStyle ItsStyle => this;

        /// <summary>
        /// Creates the visual for the given node.
        /// </summary>
        /// <param name="node">The node for which to create a visual.</param>
        /// <param name="renderContext">The context that will be used for rendering.</param>
        /// <returns>
        /// A new visual that is the visual representation of the given node for the given
        /// context.
        /// </returns>
        protected override CanvasContainer CreateVisual(INode node, IRenderContext renderContext)
        {
            var container = new CanvasContainer();

            var cache = CreateRenderDataCache(renderContext, node);
            Render(renderContext, node, container, cache);
            container.SetCanvasArrangeRect(node.Layout.ToRectD().ToRect());
            return container;
        }
        #endregion

        /// <summary>
        /// Updates the visual to reflect the state of the given node.
        /// <para>
        /// This implementation checks <see cref="M:yWorks.Support.Windows.UIElementExtensions.GetRenderDataCache``1(System.Windows.Media.Visual)" />
        /// for a possible <see cref="T:BELROBEX.EvveLia.GroupNodeStyle.RenderDataCache" /> object. If both objects
        /// are unequal, the visual is updated.
        /// </para>
        /// </summary>
        /// <param name="node">The node for which to update the visual.</param>
        /// <param name="renderContext">The context that will be used for rendering.</param>
        /// <param name="oldVisual">
        /// The old visual instance that is going to be updated so that the it depicts the given node
        /// in the given context.
        /// </param>
        /// <returns>
        /// The updated <paramref name="oldVisual" /> instance.
        /// </returns>
        protected override CanvasContainer UpdateVisual(INode node, IRenderContext renderContext,
            CanvasContainer oldVisual)
        {
            // The cache stored by the last Render; comparing it with one built from the node's
            // current tag decides whether the drawing must be rebuilt.
            var oldCache = oldVisual.GetRenderDataCache<RenderDataCache>();
            var currentCache = CreateRenderDataCache(renderContext, node);

            // Rebuild only when status, opacity or the rerender flag changed; otherwise the
            // existing drawing is kept and only moved or resized.
            if (!currentCache.Equals(oldCache))
            {
                oldVisual.Children.Clear();
                Render(renderContext, node, oldVisual, currentCache);
            }

            // Runs on every update, even without a redraw, so the visual follows node moves and
            // resizes.
            oldVisual.SetCanvasArrangeRect(node.Layout.ToRectD().ToRect());
            return oldVisual;
        }

        /// <summary>
        /// Returns the current outline of this style instance.
        /// This implementation returns an outline of the geometry of the given
        /// node.
        /// </summary>
        /// <param name="node">The node to determine the outline for.</param>
        /// <returns>
        /// A copy of the outline of this visual. This may be used to hit test
        /// the visual.
        /// </returns>
        protected override GeneralPath GetOutline(INode node)
        {
            var rect = node.Layout.ToRectD();
            var result = new GeneralPath();

            var nodeTag = node.Tag as NetworkNodeTag;
            // A node with a border status gets a 6-unit margin on every side so hits on the border
            // decoration count; otherwise the margin is 1 unit, matching the disabled overlay.
            if (nodeTag != null && nodeTag.NodeBorderStatus != NetworkNodeTag.EnumNodeStatus.eNormal)
            {
                // Example: a 100 x 50 node at (0, 0) gets the hit outline (-6, -6, 112, 62).
                rect.X -= 6.0;
                rect.Y -= 6.0;
                rect.Width += 12.0;
                rect.Height += 12.0;
            }
            else
            {
                rect.X -= 1.0;
                rect.Y -= 1.0;
                rect.Width += 2.0;
                rect.Height += 2.0;
            }

            result.AppendRectangle(rect.ToRectangle(), false);
            return result;
        }


        /// <summary>
        /// Base node size.
        /// </summary>
        private static readonly SizeD BaseNodeSize = new SizeD(100, 50);

        /// <summary>
        /// Base node corner radius (3).
        /// </summary>
        public const double BaseRadius = 3;

        /// <summary>
        /// Base node border thickness (2).
        /// </summary>
        public const double NodeBorderThickness = 2;

        /// <summary>
        /// Creates a render data cache for rendering.
        /// </summary>
        /// <param name="context">The render context.</param>
        /// <param name="node">The node to render.</param>
        /// <returns></returns>
        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, INode node)
        {
            // A missing or foreign tag gives an enabled=false, no-status, fully opaque,
            // no-rerender cache.
            var nodeTag = node.Tag as GroupNodeTag;
            var groupEnabled = nodeTag != null && nodeTag.NodeEnabledStatus;
            var showElement = nodeTag != null && nodeTag.ShowElementStatus;
            var opacity = nodeTag?.Opacity ?? 1.0;
            var rerender = nodeTag != null && nodeTag.ReRenderElement;
            var cache = new RenderDataCache(groupEnabled, showElement, opacity, rerender);
            return cache;
        }

        /// <summary>
        /// Renders the group node into the container and stores the render data cache.
        /// </summary>
        protected virtual void Render(IRenderContext renderContext, INode node, CanvasContainer container, RenderDataCache cache)
        {
            // The flag is cleared before the cache is stored, so the stored cache never asks for a
            // rerender; a tag that keeps ReRenderElement set will differ from it on every update
            // and force a redraw each time.
            cache.ReRenderNode = false;
            container.SetRenderDataCache(cache);

            var visual = new DrawingVisual();
            var groupNodeTag = node.Tag as GroupNodeTag;
            // Without a group node, an empty visual is still added so the container always holds
            // exactly one child.
            if (groupNodeTag?.ItsGroupNode != null)
                using (var context = visual.RenderOpen())
                {
                    // The order sets the layering: base fill first, then the disabled shading over
                    // it, then the follow-me frame on top.
                    DrawNodeBase(context, node, groupNodeTag);
                    DrawDisabledOverlay(context, node, groupNodeTag);
                    DrawFollowMe(context, node, groupNodeTag);
                }

            container.Children.Add(visual);
        }

        private Brush GetBaseBrush(GroupNodeTag groupNodeTag)
        {
            // With element status shown, the fill comes from the LED converter for the element's
            // status; otherwise the fixed group brush is used.
            var brush = ((groupNodeTag != null && groupNodeTag.ShowElementStatus)
                ? ConverterExtensions.Convert<Brush>(ledConverter, groupNodeTag.ItsElement.ElementStatus, null, null)
                : groupBrush)
                .Clone();
            brush.Opacity = groupNodeTag?.Opacity ?? 1.0;
            return brush;
        }

        protected virtual void DrawNodeBase(DrawingContext context, INode node, GroupNodeTag groupNodeTag)
        {
            if (groupNodeTag == null) return;
            var brush = GetBaseBrush(groupNodeTag);
            var pen = new Pen(Brushes.Black, NodeBorderThickness);
            context.DrawRoundedRectangle(
                brush,
                pen,
                new Rect(0, 0, node.Layout.Width, node.Layout.Height),
                BaseRadius,
                BaseRadius);
        }

        protected virtual void DrawDisabledOverlay(DrawingContext context, INode node, GroupNodeTag groupNodeTag)
        {
            // The shading is drawn only for a disabled group whose element status is hidden; with
            // status shown the status colour stays unshaded.
            if (groupNodeTag == null || groupNodeTag.ShowElementStatus || groupNodeTag.NodeEnabledStatus) return;
            var brush = MyBrushes.DisabledNodeBrush().Clone();
            brush.Opacity = groupNodeTag.Opacity;
            // Grown by 1 unit per side and the corner radius by half the border thickness, so the
            // shading covers the 2-unit outer border: radius 3 + 1 = 4.
            context.DrawRoundedRectangle(brush, null,
                new Rect(-1, -1, node.Layout.Width + 2, node.Layout.Height + 2),
                BaseRadius + NodeBorderThickness / 2, BaseRadius + NodeBorderThickness / 2);
        }

        protected virtual void DrawFollowMe(DrawingContext context, INode node, GroupNodeTag groupNodeTag)
        {
            if (groupNodeTag == null) return;
            if (!groupNodeTag.FollowElement) return;
            var pen = new Pen(MyBrushes.FollowMeEdgeBrush(), 8);
            // Centred 5 units outside the node with an 8-unit pen, the frame spans from 1 to 9
            // units outside the node edge.
            context.DrawRoundedRectangle(null, pen,
                new Rect(-5, -5, node.Layout.Width + 10, node.Layout.Height + 10), BaseRadius + 5,
                BaseRadius + 5);
        }

        /// <summary>
        /// Stores information relevant to the rendering code.
        /// </summary>
        protected struct RenderDataCache
        {
            public RenderDataCache(bool groupEnableStatus, bool showElementStatus, double opacity, bool reRender) :
                this()
            {
                GroupEnabledStatus = groupEnableStatus;
                ShowElementStatus = showElementStatus;
                Opacity = opacity;
                ReRenderNode = reRender;
            }

            public bool GroupEnabledStatus { get; private set; }
            public bool ShowElementStatus { get; private set; }
            public double Opacity { get; private set; }
            public bool ReRenderNode { get; set; }


            public bool Equals(RenderDataCache other)
            {
                // Opacity counts as equal within 0.001, so tiny float changes do not cause a
                // redraw.
                return other.GroupEnabledStatus.Equals(GroupEnabledStatus) &&
                       other.ShowElementStatus.Equals(ShowElementStatus) &&
                       Math.Abs(other.Opacity - Opacity) < 0.001 &&
                       other.ReRenderNode.Equals(ReRenderNode);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (obj.GetType() != typeof(RenderDataCache)) return false;
                return Equals((RenderDataCache) obj);
            }

            public override int GetHashCode()
            {
                // The hash is not built from the fields used by Equals.
                return base.GetHashCode();
            }
        }
    }
}
