using System;
using yWorks.yFiles.UI.Drawing;

namespace BELROBEX.WizardService
{
    /// <summary>
    /// The label style of the service's name on the bus of the service graph (GuiServiceInfo.BusLabelStyle):
    /// the name is drawn with the text style it wraps.
    /// </summary>
    public class ProtocolBusLabelStyle : ILabelStyle
    {
        public ProtocolBusLabelStyle(ILabelStyle textStyle)
        {
            TextStyle = textStyle;
        }

        public ILabelStyle TextStyle { get; private set; }

        public ILabelStyleRenderer Renderer => TextStyle.Renderer;

        public object Clone()
        {
            return new ProtocolBusLabelStyle((ILabelStyle)TextStyle.Clone());
        }
    }
}
