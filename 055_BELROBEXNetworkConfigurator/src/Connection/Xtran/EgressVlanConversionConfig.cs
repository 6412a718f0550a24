using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// This class represent the VLAN conversion configuration of a port
    /// </summary>
    public class EgressVlanConversionConfig
    {
        /// <summary>
        /// Gets or sets the VLAN conversion mode of a port, if such exist
        /// </summary>
        public EgressVlanConversionMode VlanConversionMode { get; set; }

        /// <summary>
        /// Gets or sets the new port configured VLAN ID if the VLAN conversion mode is configured and set to
        /// VLAN translation mode
        /// </summary>
        public int PortVlan { get; set; }
    }
}
