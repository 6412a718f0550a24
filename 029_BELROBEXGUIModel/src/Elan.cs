using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// An E-LAN connection (external LAN address, subtype ELAN) of the network configurator.
    /// </summary>
    public class Elan : Connection
    {
        public Elan(Address connectionAddress, EnumLedStatus status) : base(connectionAddress, status)
        {
        }
    }
}
