/*
 * Node style for VRF service nodes that draws a fixed 50×50 square with transparent fill and
 * border. CreateVisual renders once and stores a render data cache on the container. UpdateVisual
 * rebuilds the drawing only when a freshly built cache differs from the stored one. It always
 * refreshes the arrange rectangle, so node moves take effect without redrawing.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Resources;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Extensions;
using yWorks.Support.Windows;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class VRFServiceNodeStyle : SimpleAbstractNodeStyle<CanvasContainer>
    {
        private static readonly SizeD CustomNodeSize = new SizeD(50, 50);

        #region Arrange and Update

        /// <summary>
        /// Fixed 50×50 size used for the drawn rectangle; the node's own layout size is not read.
        /// </summary>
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

            // Only the ReRender flag is compared, so the visual is redrawn exactly when that flag
            // differs from the stored one.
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

            /// <summary>
            /// Rejects null and any other type, then unboxes the object and runs the typed
            /// comparison below.
            /// </summary>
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

            private bool Equals(RenderDataCache other)
            {
                return other.ReRender == ReRender;
            }
        }

        #endregion

        protected VRFServiceNodeStyle.RenderDataCache CreateRenderDataCache(IRenderContext context, INode node)
        {
            // Nodes whose tag is not a VirtualRouterNodeTag get a cache with ReRender false.
            // Otherwise the tag's ReRenderElement flag is copied.
            var tag = node.Tag as VirtualRouterNodeTag;
            return tag == null ? new RenderDataCache(false) : new RenderDataCache(tag.ReRenderElement);
        }

        protected void Render(IRenderContext renderContext, INode node, CanvasContainer container, RenderDataCache cache)
        {
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                if (node.Tag is VirtualRouterNodeTag)
                {
                    // The pen is 50 / 20 = 2.5 wide. Pen and fill are both transparent, so the
                    // rectangle covers the node area without showing anything.
                    var borderSpace = CustomNodeSize.Height / 20;
                    var pen = new Pen(Brushes.Transparent, borderSpace);
                    context.DrawRectangle(Brushes.Transparent, pen,
                        new Rect(new Point(0, 0), NodeSize)
                        );
                }
            }

            container.Children.Add(visual);
            // Unlike VirtualRouterNodeStyle, the cache is stored with the tag's flag as received.
            // A node whose ReRenderElement stays true therefore compares equal on later updates
            // and is not drawn again.
            container.SetRenderDataCache(cache);
        }
    }
}
