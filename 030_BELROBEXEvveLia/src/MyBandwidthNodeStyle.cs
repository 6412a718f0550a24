/*
 * Draws the end of a bandwidth edge as an upright ellipse whose size follows the tag's EdgeHeight
 * and whose colors depend on the edge type. CreateVisual and UpdateVisual both go through Render.
 * Render reads the BanwidthLinkTag, chooses brushes, stroke width and a half-height per EdgeType,
 * storing the half-height in the nodeHeight field, and then chooses one of two looks from Reverse
 * and IsSource. GetBounds computes its size from the same tag on its own, without reading
 * nodeHeight. Errors during drawing are caught and shown in a message box instead of propagating.
 */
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
    /// <summary>Node style that paints the end of a bandwidth edge as an ellipse.</summary>
    public class MyBandwidthNodeStyle : SimpleAbstractNodeStyle<DrawingVisual>
    {
        /// <summary>
        /// Black at alpha 35 of 255, a faint see-through tone used as the default outer fill and as
        /// the pen of the filled look.
        /// </summary>
        private readonly Brush tranparentBlack = new SolidColorBrush(Color.FromArgb(35, 0, 0, 0));

        /// <summary>
        /// Half-height of the ellipse, rewritten by Render from the current tag on each call; as a
        /// field it is shared by every node drawn with this style instance.
        /// </summary>
        private double nodeHeight = 0;
            
        /// <summary>
        /// Creates the render data cache for the node.
        /// </summary>
        private static RenderDataCache CreateRenderDataCache(IRenderContext context, INode node)
        {
            // Every cache built here carries true, so any two of them compare equal.
            return new RenderDataCache(true);
        }

		/// <summary>
		/// Creates and initializes a visual for rendering the node.
		/// </summary>
		/// <param name="node">The node to which this style instance is assigned.</param>
		/// <param name="renderContext">The render context.</param>
		/// <returns>A new initialized visual instance.</returns>
		protected override DrawingVisual CreateVisual(INode node, IRenderContext renderContext)
		{
            DrawingVisual visual = new DrawingVisual(); 
            var cache = CreateRenderDataCache(renderContext, node);
            Render(visual, node, cache);
            return visual;
		}

        private void Render(DrawingVisual visual, INode nodeView, RenderDataCache cache)
        {
            try
            {
                // Nodes without a BanwidthLinkTag get no drawing.
                var tag = nodeView.Tag as BanwidthLinkTag;

                if (tag != null)
                {
                    using (var context = visual.RenderOpen())
                    {
                        Brush outerBrush = tranparentBlack;
                        Brush innerBrush = tranparentBlack;
                        Brush outerLayerColor = Brushes.DarkGray;
                        // These are the defaults before the switch. Link and connection ends keep
                        // a stroke width of 0, so their hollow look has no visible outline.
                        double strokeWidth = 0;

                        switch (tag.EdgeType)
                        {
                            case BanwidthLinkTag.EnumEdgeType.eLink:
                                outerLayerColor = MyBrushes.LinkLayerBrush();
                                // Link ends have a floor of 100 before halving: EdgeHeight 60
                                // gives 50, and EdgeHeight 240 gives 120.
                                nodeHeight = Math.Max(100, tag.EdgeHeight)/2;

                            break;
                            case BanwidthLinkTag.EnumEdgeType.eConnection:
                                // Connection ends have no floor, so the ellipse shrinks along with
                                // EdgeHeight.
                                nodeHeight = tag.EdgeHeight/2;
                                outerLayerColor = MyBrushes.ConnectionLayerBrush();
                                break;
                            // Service ends have a floor of 10 and a dark gray outer fill. Their
                            // outline is 6 wide when EdgeHeight is above 100 and 2 wide otherwise.
                            case BanwidthLinkTag.EnumEdgeType.eService:

                                nodeHeight = tag.EdgeHeight / 2;
                                nodeHeight = Math.Max(10, tag.EdgeHeight) / 2;
                                outerLayerColor = MyBrushes.ServiceLayerBrush();
                                outerBrush = Brushes.DarkGray;
                                strokeWidth = tag.EdgeHeight > 100 ? 6 : 2; 
                                break;

                            case BanwidthLinkTag.EnumEdgeType.eDcn:

                                // DCN ends use the same floor of 10 and a fixed outline of 2 in
                                // the disabled-node brush.
                                nodeHeight = Math.Max(10, tag.EdgeHeight) / 2;
                                outerLayerColor = MyBrushes.DisabledNodeBrush();
                                outerBrush = Brushes.DarkGray;
                                strokeWidth = 2;
                                break;
                        }

                        // There are two looks. The hollow look uses outerBrush as fill and the
                        // layer color as outline at strokeWidth; the filled look uses the layer
                        // color as fill and a 1-wide translucent pen. The filled look is drawn
                        // exactly when Reverse and IsSource differ, so reversing an edge swaps the
                        // looks of its source and target ends.
                        if (tag.Reverse)
                        {
                            if (tag.IsSource)
                            {
                                // The radii nodeHeight / 2 and nodeHeight give an upright ellipse;
                                // a nodeHeight of 50 draws it 50 wide and 100 tall around the
                                // layout center.
                                context.DrawEllipse(outerBrush,
                                    new Pen(outerLayerColor, strokeWidth),
                                    nodeView.Layout.GetCenter(),
                                    nodeHeight / 2, nodeHeight);
                            }
                            else
                            {
                                context.DrawEllipse(outerLayerColor,
                                    new Pen(innerBrush, 1),
                                    nodeView.Layout.GetCenter(),
                                    nodeHeight / 2, nodeHeight);
                            }
                        }
                        else
                        {
                            if (tag.IsSource)
                            {
                                context.DrawEllipse(outerLayerColor,
                                    new Pen(innerBrush, 1),
                                    nodeView.Layout.GetCenter(),
                                    nodeHeight / 2, nodeHeight);
                            }
                            else
                            {
                                context.DrawEllipse(outerBrush,
                                    new Pen(outerLayerColor, strokeWidth),
                                    nodeView.Layout.GetCenter(),
                                    nodeHeight / 2, nodeHeight);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Drawing errors go to a message box owned by the main window rather than out of
                // the render call.
                DXMessageBox.Show(System.Windows.Application.Current.MainWindow, "RouterProtocolStyle rendering: " + ex.Message);
            }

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
            // The same visual is drawn again; RenderOpen replaces its earlier drawing content.
            Render(oldVisual, node, cache);
            return oldVisual;
        }

        /// <summary>
        /// Returns the layout of the visual created in <see cref="M:yWorks.yFiles.UI.Drawing.NodeStyleBase.CreateVisual(yWorks.yFiles.UI.Model.INode,yWorks.Canvas.Drawing.IRenderContext)" />
        /// </summary>
        /// <param name="node">The node to which this style instance is assigned.</param>
        /// <param name="canvasContext">The context that will be used for rendering.</param>
        protected override RectD GetBounds(INode node, ICanvasContext canvasContext)
        {
            var tag = node.Tag as BanwidthLinkTag;
            // Applies the link floor of 100 to every edge type, and uses 100 when there is no tag.
            // Example: EdgeHeight 60 gives 50, which yields a 50 by 100 rectangle centered on the
            // layout's X and Y.
            var dim = tag != null ? Math.Max(100, tag.EdgeHeight) / 2 : 100;
            return RectD.FromCenter(new System.Windows.Point(node.Layout.X, node.Layout.Y), new SizeD(dim, dim * 2));
        }

        /// <summary>
        /// Holds a single flag, and Equals compares only that flag.
        /// </summary>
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
