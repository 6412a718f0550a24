/*
 * Extends the port node to a taller 42 by 22 body and writes the tag's ExtraInfo in the first row.
 * PortAsNodeStyle moves the port name to its second row at y = 12 whenever ExtraInfo is set, which
 * leaves the first row free for this text.
 */
using System.Windows;
using System.Windows.Media;
using BELROBEX.GUIModel;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Port rendering as a node. Additionally paints the extra info of the port in the first row.
    /// </summary>
    public  class ExtendedPortAsNodeStyle: PortAsNodeStyle
    {
        public override SizeD NodeSize { get; } = new SizeD(42D, 22D);

        protected override void Render(IRenderContext renderContext, INode node, CanvasContainer container, RenderDataCache cache)
        {
            base.Render(renderContext, node, container, cache);

            var drawingVisual = new DrawingVisual();

            using (DrawingContext context = drawingVisual.RenderOpen())
            {
                PortAsNodeTag tag = node.Tag as PortAsNodeTag;

                // Each early return leaves Render before the overlay is added, so only the base
                // visuals remain. This happens when there is no ExtraInfo or when the port is a
                // back-end port.
                if (string.IsNullOrEmpty(tag?.ExtraInfo)) return;

                Port port = tag.ItsElement as Port;
                if (port != null && port.IsBackEndPort()) return;

                // Draw port marker
                Typeface typeFace = new Typeface("Arial");
                Brush fontBrush = Brushes.Black;

                FormattedText ftTitle = new FormattedText(
                    tag.ExtraInfo,
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight, typeFace,
                    8, fontBrush);

                // The 8-point text at (2, 2) fills the first row, above the port name drawn at y =
                // 12.
                context.DrawText(ftTitle, new Point(2, 2));
            }

            container.Children.Add(drawingVisual);
        }

    }
}
