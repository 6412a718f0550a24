/*
 * Node style for virtual routers that draws a 50×50 circle with a cross inside it. The fill comes
 * from the node tag, and the outline turns blue when the node is highlighted. CreateVisual and
 * UpdateVisual share Render and the stored render data cache. An update redraws only when the
 * ReRender flag of a fresh cache differs from the stored one, and it always resets the arrange
 * rectangle so moving a node needs no redraw.
 */
using System.Windows;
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
    public class VirtualRouterNodeStyle : SimpleAbstractNodeStyle<CanvasContainer>
    {
        /// <summary>
        /// Edge length of the drawing in local coordinates. Every shape below is computed from it,
        /// not from the node layout.
        /// </summary>
        private static readonly double Size = 50;
        private static readonly SizeD CustomNodeSize = new SizeD(Size, Size);

        #region Arrange and Update

        public SizeD NodeSize => CustomNodeSize;

        protected override CanvasContainer CreateVisual(INode node, IRenderContext renderContext)
        {
            var container = new CanvasContainer();

            var cache = CreateRenderDataCache(renderContext, node);
            Render(renderContext, node, container, cache);
            container.SetCanvasArrangeRect(node.Layout.ToRectD().ToRect());
            return container;
        }

        protected override CanvasContainer UpdateVisual(INode node, IRenderContext renderContext,
            CanvasContainer oldVisual)
        {
            var oldCache = oldVisual.GetRenderDataCache<RenderDataCache>();
            var currentCache = CreateRenderDataCache(renderContext, node);

            // Fill, info brush and highlight changes on the tag are not part of the cache. They
            // appear only once ReRenderElement is set and the node is redrawn.
            if (!currentCache.Equals(oldCache))
            {
                oldVisual.Children.Clear();
                Render(renderContext, node, oldVisual, currentCache);
            }

            oldVisual.SetCanvasArrangeRect(node.Layout.ToRectD().ToRect());
            return oldVisual;
        }

        /// <summary>
        /// Stores information relevant to the rendering code.
        /// </summary>
        protected struct RenderDataCache
        {
            public bool ReRender { get; set; }

            public RenderDataCache(bool rerender) : this()
            {
                ReRender = rerender;
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (obj.GetType() != typeof(RenderDataCache)) return false;
                return Equals((RenderDataCache) obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Compares only ReRender. The public Equals(object) reaches this overload after its
            /// type check.
            /// </summary>
            private bool Equals(RenderDataCache other)
            {
                return other.ReRender == ReRender;
            }
        }

        #endregion

        protected VirtualRouterNodeStyle.RenderDataCache CreateRenderDataCache(IRenderContext context, INode node)
        {
            var tag = node.Tag as VirtualRouterNodeTag;
            // Without a VirtualRouterNodeTag the cache carries ReRender false, which matches the
            // stored cache. Such nodes are drawn once and then left alone.
            return tag == null ? new RenderDataCache(false) : new RenderDataCache(tag.ReRenderElement);
        }

        protected void Render(IRenderContext renderContext, INode node, CanvasContainer container, RenderDataCache cache)
        {
            // The cache is stored with the flag cleared, so a node whose tag still asks for a
            // rerender is drawn again on the next update.
            cache.ReRender = false;
            // cache is a struct passed by value, so clearing the flag changes only this copy,
            // which is the one stored. The caller's value is untouched.
            container.SetRenderDataCache(cache);
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                var tag = node.Tag as VirtualRouterNodeTag;
                if (tag != null)
                {
                    // With Size 50, the cross is inset by 10 and every line is 2.5 wide.
                    var borderSpace = Size / 5;
                    var outline = Size / 20;
                    var outlinePen = new Pen(Brushes.Black, outline);
                    // Falls back to light gray unless the tag enables its info brush.
                    var color = tag.InfoBrushEnabled ? tag.InfoBrush : Brushes.LightGray;
                    if (tag.Highlight)
                    {
                        outlinePen = new Pen(Brushes.Blue, outline);
                    }
                    // Circle centred at (25,25) with radius 25, so it fills the square.
                    context.DrawEllipse(
                        color,
                        outlinePen,
                        new Point(Size / 2, Size / 2),
                        Size / 2,
                        Size / 2);
                    // Diagonal from (10,10) to (40,40). The next line runs from (40,10) to
                    // (10,40), and together they form an X.
                    context.DrawLine(
                        outlinePen,
                        new Point(0 + borderSpace, 0 + borderSpace),
                        new Point(Size - borderSpace, Size - borderSpace)
                        );
                    context.DrawLine(
                        outlinePen,
                        new Point(Size - borderSpace, 0 + borderSpace),
                        new Point(0 + borderSpace, Size - borderSpace)
                        );
                }
            }

            container.Children.Add(visual);
        }
    }
}
