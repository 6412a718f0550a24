/*
 * Draws a thin black X across the port square, centred on the port location and inset 1 unit from
 * each edge.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Media;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Support.Windows;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.GuiYRD
{
    public class RouterExtraVisual: IExtraVisual
    {
        public void SetExtraVisual(DrawingContext context, IPort portView, double portSize)
        {
            Pen x = new Pen(Brushes.Black, 0.5);
            // With portSize 8 at (50, 50), the first diagonal runs from (47, 47) to (53, 53).
            context.DrawLine(x, new Point(portView.Location.X - portSize / 2 + 1, portView.Location.Y - portSize / 2 + 1), new Point(portView.Location.X + portSize / 2 - 1, portView.Location.Y + portSize / 2 - 1));
            context.DrawLine(x, new Point(portView.Location.X - portSize / 2 + 1, portView.Location.Y + portSize / 2 - 1), new Point(portView.Location.X + portSize / 2 - 1, portView.Location.Y - portSize / 2 + 1));
        }
    }
}
