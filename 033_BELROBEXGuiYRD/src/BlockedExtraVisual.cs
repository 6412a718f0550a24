/*
 * Draws red X marks onto a WPF DrawingContext for a port whose Tag is a GUIModel.Port; any other
 * Tag draws nothing. A port with IsLag set gets one cross per child port returned by
 * GetAllChildsOfType, laid in a row centred on the port location. Any other port gets a single
 * cross over its own square.
 */
using BELROBEX.GuiRD;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.GuiYRD
{
    public class BlockedExtraVisual : IExtraVisual
    {
        public void SetExtraVisual(DrawingContext context, IPort portView, double portSize)
        {
            Pen x = new Pen(Brushes.Red, 1);
            BELROBEX.GUIModel.Port port = portView.Tag as BELROBEX.GUIModel.Port;
            if (port != null)
            {
                if (port.IsLag)
                {
                    double num = 0;
                    List<BELROBEX.GuiRD.IElement> allChildsOfType = port.GetAllChildsOfType(BELROBEX.Common.AddressType.PortAddress);
                    foreach (BELROBEX.GUIModel.Port port2 in allChildsOfType)
                    {
                        // Half the width of the whole row, the same for every child. With portSize
                        // 10 and 3 children it is 15, so the crosses start at X-15, X-5 and X+5
                        // and together span X-15 to X+15.
                        double num2 = portSize / 2.0 * allChildsOfType.Count;
                        double num3 = portView.Location.X - num2 + num * portSize;
                        // Each diagonal reaches 1 unit past its square on every side, so
                        // neighbouring crosses overlap slightly.
                        context.DrawLine(x, new Point(num3 - 1, portView.Location.Y - portSize / 2 - 1), new Point(num3 + portSize + 1, portView.Location.Y + portSize / 2 + 1));
                        context.DrawLine(x, new Point(num3 - 1, portView.Location.Y + portSize / 2 + 1), new Point(num3 + portSize + 1, portView.Location.Y - portSize / 2 - 1));
                        num += 1.0;
                    }
                }
                else
                {
                    // The single cross is centred on the port location and also reaches 1 unit
                    // past the port square on each side.
                    context.DrawLine(x, new Point(portView.Location.X - portSize / 2 - 1, portView.Location.Y - portSize / 2 - 1), new Point(portView.Location.X + portSize / 2 + 1, portView.Location.Y + portSize / 2 + 1));
                    context.DrawLine(x, new Point(portView.Location.X - portSize / 2 - 1, portView.Location.Y + portSize / 2 + 1), new Point(portView.Location.X + portSize / 2 + 1, portView.Location.Y - portSize / 2 - 1));
                }
            }
        }
    }

}
