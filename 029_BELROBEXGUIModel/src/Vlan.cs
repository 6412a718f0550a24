using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// A virtual LAN service of the network configurator; its children (the external LANs) are loaded with AddChildsAsync.
    /// </summary>
    public class Vlan : Service
    {
        public Vlan(Address serviceAddress, EnumLedStatus status) : base(serviceAddress, status)
        {
        }
    }
}
