/*
 * Parameters for removing a pseudowire: its ID, VPLS index, main-table index, attachment ports and
 * the WAN policer configuration, with no logic.
 */
namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    using System.Collections.Generic;

    using BELROBEX.NetworkConfigurator.Layer2;

    public class RemovePseudowireData
    {
        public int PwId { get; set; }
        public uint VpnVplsIndex { get; set; }
        public int IndexInMainTable { get; set; }
        public IEnumerable<INCPort> VcPorts { get; set; }
        public WanPolicerConfigurationData PolicerConfiguration { get; set; }
    }
}
