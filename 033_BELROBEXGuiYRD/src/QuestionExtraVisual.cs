/*
 * Draws a red 10-unit Arial question mark at the upper right of the port square, anchored 1 unit
 * inside its right edge and 2 units above its top edge.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Media;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.GuiYRD
{
    public class QuestionExtraVisual : IExtraVisual
    {
        public void SetExtraVisual(DrawingContext context, IPort portView, double portSize)
        {
            Typeface typeface = new Typeface("Arial");
            FormattedText formattedText = new FormattedText("?", System.Globalization.CultureInfo.CurrentCulture, FlowDirection.RightToLeft, typeface, 10.0, Brushes.Red);
            Point point = new Point(portView.Location.X + portSize / 2 - 1, portView.Location.Y - portSize / 2 - 2);
            context.DrawText(formattedText, point);
        }
    }
}
