/*
 * Wraps a NodeControlNodeStyle that renders nodes from the resource named in the constructor and
 * places its visual in a CanvasContainer. A small cache stored on the container lets UpdateVisual
 * decide whether the inner visual is rebuilt, and the tag's ReRenderElement flag is what asks for
 * a rebuild.
 */
using System.Windows.Media;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;
using yWorks.Support.Windows;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Allows to use a DataTemplate for customized node painting.
    /// </summary>
    public class MyXamlNodeStyle : SimpleAbstractNodeStyle<CanvasContainer>
    {
        private readonly NodeControlNodeStyle innerNodeStyle;

        public MyXamlNodeStyle(string templateName)
        {
            // All drawing is delegated to this inner style, keyed by the given template name.
            innerNodeStyle = new NodeControlNodeStyle
            {
                StyleResourceKey = templateName
            };
        }

		protected override CanvasContainer CreateVisual(INode node, IRenderContext renderContext)
		{
			CanvasContainer container = new CanvasContainer();
			RenderDataCache cache = CreateRenderDataCache(renderContext, node);
			Render(renderContext, node, container, cache);

			return container;
		}

        protected override CanvasContainer UpdateVisual(INode node, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            var cache = oldVisual.GetRenderDataCache<RenderDataCache>();
            var newCache = CreateRenderDataCache(renderContext, node);
            // Render always stores the cache with Rerender reset to false, so the two caches
            // differ only when the tag asks for a re-render. Example: stored false and
            // ReRenderElement true, so the visual is cleared and rebuilt. With ReRenderElement
            // false, or with no ModelItemTag, the old visual is kept.
            if (!newCache.Equals(cache))
            {
                oldVisual.Children.Clear();
                Render(renderContext,node, oldVisual, newCache);
            }
            return oldVisual;
        }

        protected virtual RenderDataCache CreateRenderDataCache(IRenderContext context, INode node)
        {
            var tag = node.Tag as ModelItemTag;
            // Nodes without a ModelItemTag never ask for a rebuild.
            if (tag == null) return new RenderDataCache(false);
            
            return new RenderDataCache(tag.ReRenderElement);
        }

        private void Render(IRenderContext renderContext, INode node, CanvasContainer container, RenderDataCache cache)
        {
            // The cache is a struct copy, so clearing the flag changes only the value stored on
            // the container, which becomes the baseline for the next comparison.
            cache.Rerender = false;

            container.SetRenderDataCache(cache);

            Visual visual = innerNodeStyle.Renderer.GetVisualCreator(node, innerNodeStyle).CreateVisual(renderContext);
            container.Add(visual);
        }

        protected struct RenderDataCache
        {
            public bool Rerender { get; set; }

            public RenderDataCache(bool rerender) : this()
            {
                Rerender = rerender;
            }
            
            /// <summary>
            /// Equality rests only on the Rerender flag.
            /// </summary>
            public bool Equals(RenderDataCache other)
            {
                return other.Rerender.Equals(Rerender);
            }

            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                if (obj.GetType() != typeof(RenderDataCache)) return false;
                return Equals((RenderDataCache)obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

    }
}
