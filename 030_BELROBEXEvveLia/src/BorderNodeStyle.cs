using System;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Node style that paints a rounded highlight border around the visual of an inner node style.
    /// </summary>
    public class BorderNodeStyle : SimpleAbstractNodeStyle<CanvasContainer>
    {
        private readonly double borderThickness;
        private Brush brushEnabled;
        private Brush brushDisabled;
        private readonly INodeStyle innerNodeStyle;

        /// <summary>
        /// The enabled and disabled brushes are stored but not used in the drawing; the border
        /// colour comes from the tag's ExtraHighlightBrush.
        /// </summary>
        public BorderNodeStyle(Brush brushEnabled, Brush brushDisabled, double borderThickness, INodeStyle innerNodeStyle)
        {
            this.brushEnabled = brushEnabled;
            this.brushDisabled = brushDisabled;
            this.borderThickness = borderThickness;
            this.innerNodeStyle = innerNodeStyle;
        }

        /// <summary>
        /// Creates the render data cache for the node.
        /// </summary>
        private static RenderDataCache CreateRenderDataCache(IRenderContext context, INode node)
        {
            return new RenderDataCache(true);
        }

		/// <summary>
		/// Creates and initializes a container holding the border and the inner node's visual.
		/// </summary>
		/// <param name="node">The node to which this style instance is assigned.</param>
		/// <param name="renderContext">The render context.</param>
		/// <returns>A new <see cref="CanvasContainer"/> holding the rendered node.</returns>
		protected override CanvasContainer CreateVisual(INode node, IRenderContext renderContext)
		{
			CanvasContainer container = new CanvasContainer();
			RenderDataCache cache = CreateRenderDataCache(renderContext, node);
			Render(container, node, cache, renderContext);
			return container;
		}

        /// <summary>
        /// Updates the visual previously created by <see cref="M:yWorks.yFiles.UI.Drawing.NodeStyleBase.CreateVisual(yWorks.yFiles.UI.Model.INode,yWorks.Canvas.Drawing.IRenderContext)" />
        /// for the provided item.
        /// </summary>
        /// <param name="node">The node to which this style instance is assigned.</param>
        /// <param name="renderContext">The render context.</param>
        /// <param name="oldVisual">The visual that has been created in an earlier call to the
        /// <see cref="M:yWorks.yFiles.UI.Drawing.NodeStyleBase.CreateVisual(yWorks.yFiles.UI.Model.INode,yWorks.Canvas.Drawing.IRenderContext)" /> method.</param>
        /// <returns>The provided visual, rendered again.</returns>
        protected override CanvasContainer UpdateVisual(INode node, IRenderContext renderContext, CanvasContainer oldVisual)
        {
            RenderDataCache cache = CreateRenderDataCache(renderContext, node);
            // The border and inner visuals are rebuilt each time, so the old children are removed
            // first to avoid stacking duplicates.
            oldVisual.Children.Clear();
            Render(oldVisual, node, cache, renderContext);
            return oldVisual;
        }

        private void Render(CanvasContainer container, INode nodeView, RenderDataCache cache, IRenderContext renderContext)
        {
            try
            {
                // Nodes without a ModelItemTag get no border but still show the inner style's
                // visual.
                var tag = nodeView.Tag as ModelItemTag;
                Visual visual;

                if (tag != null)
                {
                    var drawingVisual = new DrawingVisual();
                    using (var context = drawingVisual.RenderOpen())
                    {
                        // The 18-unit offset matches the margin added in GetBounds, so the rounded
                        // frame surrounds the inner node with 18 units on each side.
                        context.DrawRoundedRectangle(Brushes.Transparent,
                            new Pen(tag.ExtraHighlightBrush, borderThickness),
                            new Rect(nodeView.Layout.X - 18, nodeView.Layout.Y - 18, GetBounds(nodeView, renderContext).Width,
                                GetBounds(nodeView, renderContext).Height), 10, 10);
                    }

                    // The border is added before the inner visual so the inner node is painted
                    // over it.
                    container.Add(drawingVisual);
                }

                // The inner visual is created fresh on every render and is never updated in place.
                visual = innerNodeStyle.Renderer.GetVisualCreator(nodeView, innerNodeStyle).CreateVisual(renderContext);
                container.Add(visual);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(System.Windows.Application.Current.MainWindow, "BorderNodeStyle rendering: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the layout of the visual created in <see cref="M:yWorks.yFiles.UI.Drawing.NodeStyleBase.CreateVisual(yWorks.yFiles.UI.Model.INode,yWorks.Canvas.Drawing.IRenderContext)" />
        /// </summary>
        /// <param name="node">The node to which this style instance is assigned.</param>
        /// <param name="canvasContext">The context that will be used for rendering.</param>
        protected override RectD GetBounds(INode node, ICanvasContext canvasContext)
        {
            // The inner style's bounds grown by 18 on every side. Example: a 42 x 22 inner node
            // becomes 78 x 58.
            var to = innerNodeStyle.Renderer.GetBoundsProvider(node, innerNodeStyle).GetBounds(canvasContext);
            to = to.GetEnlarged(new InsetsD(18));
            return to;

        }
             
        private struct RenderDataCache 
        {
            public RenderDataCache(bool selected) : this()
            {
                Selected = selected;
            }

            private bool Selected { get; set; }

            private bool Equals(RenderDataCache other)
            {
                return other.Selected == Selected;
            }

            public override bool Equals(object obj)
            {
                if (obj == null) return false;
                if (obj.GetType() != typeof (RenderDataCache)) return false;
                return Equals((RenderDataCache) obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

    }
}
