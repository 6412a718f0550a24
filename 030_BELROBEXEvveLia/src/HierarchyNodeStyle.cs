using System;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Node style that paints a filled rectangle for hierarchy nodes.
    /// </summary>
    public class HierarchyNodeStyle : SimpleAbstractNodeStyle<DrawingVisual>
    {
        private readonly double borderThickness = 1;

        /// <summary>
        /// Creates the render data cache for the node.
        /// </summary>
        private RenderDataCache CreateRenderDataCache( IRenderContext context, INode node )
        {
            return new RenderDataCache(true);
        }

		/// <summary>
		/// Creates and initializes a visual for rendering the node.
		/// </summary>
		/// <param name="node">The node to which this style instance is assigned.</param>
		/// <param name="renderContext">The render context.</param>
		/// <returns>A new <see cref="DrawingVisual"/> holding the rendered node.</returns>
        protected override DrawingVisual CreateVisual(INode node, IRenderContext renderContext)
		{
            var drawingVisual = new DrawingVisual();
            var cache = CreateRenderDataCache(renderContext, node);
            Render(drawingVisual, node, cache, renderContext);
			return drawingVisual;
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
        protected override DrawingVisual UpdateVisual(INode node, IRenderContext renderContext, DrawingVisual oldVisual)
        {
            var cache = CreateRenderDataCache(renderContext, node);
            oldVisual.Children.Clear();
            Render(oldVisual, node, cache, renderContext);
            return oldVisual;
        }

        private void Render(DrawingVisual visual, INode nodeView, RenderDataCache cache, IRenderContext renderContext)
        {
            try
            {
                // Any other tag leaves the visual empty; a previous drawing is kept until
                // RenderOpen is called again.
                if (nodeView.Tag is HierarchyNodeTag)
                {
                    using (var context = visual.RenderOpen())
                    {
                        // The transparent pen makes the border thickness invisible; only the
                        // green-yellow fill shows.
                        context.DrawRectangle(Brushes.GreenYellow, new Pen(Brushes.Transparent, borderThickness),
                            new Rect(nodeView.Layout.X, nodeView.Layout.Y, nodeView.Layout.Width, nodeView.Layout.Height));
                    }
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(System.Windows.Application.Current.MainWindow, "HierarchyNodeStyle rendering: " + ex.Message);
            }

        }

        /// <summary>
        /// Returns the layout of the visual created in <see cref="M:yWorks.yFiles.UI.Drawing.NodeStyleBase.CreateVisual(yWorks.yFiles.UI.Model.INode,yWorks.Canvas.Drawing.IRenderContext)" />
        /// </summary>
        /// <param name="node">The node to which this style instance is assigned.</param>
        /// <param name="canvasContext">The context that will be used for rendering.</param>
        protected override RectD GetBounds(INode node, ICanvasContext canvasContext)
        {
           // The bounds follow the layout rectangle that Render uses, widened by half the border.
           var half = borderThickness / 2;
           return new RectD(node.Layout.X - half, node.Layout.Y - half,
               node.Layout.Width + borderThickness, node.Layout.Height + borderThickness);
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
