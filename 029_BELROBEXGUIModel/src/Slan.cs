using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// A LAN connection of the network configurator whose address subtype is neither ELAN nor TUNNEL; its children are loaded with AddChildsAsync.
    /// </summary>
    public class Slan : Connection
    {
        public Slan(Address connectionAddress, EnumLedStatus status) : base(connectionAddress, status)
        {
        }
    }
}
