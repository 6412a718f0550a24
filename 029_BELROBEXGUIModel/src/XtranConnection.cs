using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// An XTRAN transport connection (external LAN address, subtype TUNNEL) of the network configurator.
    /// </summary>
    public class XtranConnection : Connection
    {
        public XtranConnection(Address connectionAddress, EnumLedStatus status) : base(connectionAddress, status)
        {
        }
    }
}
