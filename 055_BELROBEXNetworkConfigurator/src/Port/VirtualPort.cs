using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Common.Model;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Port
{
    /// <summary>
    /// This class is used to model virtual ports that are implemented on top of the ports on switch. For example having Pseudo ports on a switch.
    /// This will be a part of a link in the system.
    /// </summary>
    public class VirtualPort : BELROBEX.NetworkConfigurator.Layer2.NCPort, IVirtualPort
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public VirtualPort(INetworkConfigurator nc, NetworkElementData networkElementData, INetworkElement parent)
            :base (nc, networkElementData, parent)
        {
        }

        /// <summary>
        /// Pseudo wire that this Virtual port is a part of.
        /// </summary>
        public IPseudoWire PseudoWire { get; private set; }

        /// <summary>
        /// Gets the type of port this is.
        /// </summary>
        public override string PortType
        {
            // Returns fixed text that is the same for every virtual port and does not depend on
            // its element data or its pseudo wire.
            get
            {
                // Callers see this exact string as the port type, so any change to its wording
                // changes what they display or compare.
                return "Virtual Port, part of a port on the switch";
            }
        }
    }
}
