/*
 * Bundles the arguments for modifying an MSTP instance: region and bridge settings, VLAN services
 * to add or delete, per-port property changes, ports to delete or disable, and ports that other
 * ring protection protocols already cover.
 */
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.MSTP
{
    /// <summary>
    /// Container for NCMSTP.ModifyMSTP(...) arguments. 
    /// </summary>
    public class ModifyMstpHelper
    {
        /// <summary>
        /// OldInstanceId and the region and bridge settings are nullable and can stay unset, while
        /// InstanceId defaults to 0.
        /// </summary>
        public int? OldInstanceId { get; set; }
        public int InstanceId { get; set; }
        public string RegionName { get; set; }
        public int? RegionRevision { get; set; }
        public int? BridgePriority { get; set; }
        public List<IVlanService> VlanServicesToAdd { get; set; }
        public List<IVlanService> VlanServicesToDelete { get; set; }
        public Dictionary<IMstpPort, MstpPortProperties> PortPropertiesToModify { get; set; }
        public List<IMstpPort> PortsToDelete { get; set; }
        public Dictionary<IMstpPort, List<int>> PortsToDisable { get; set; }
        public List<INCPort> PortsCoveredByOtherRingProtectionProtocols { get; set; }

        /// <summary>
        /// Every collection starts empty rather than null, so callers can add entries without
        /// creating the collection first.
        /// </summary>
        public ModifyMstpHelper()
        {
            VlanServicesToAdd = new List<IVlanService>();
            VlanServicesToDelete = new List<IVlanService>();
            PortPropertiesToModify = new Dictionary<IMstpPort, MstpPortProperties>();
            PortsToDelete = new List<IMstpPort>();
            PortsToDisable = new Dictionary<IMstpPort, List<int>>();
            PortsCoveredByOtherRingProtectionProtocols = new List<INCPort>();
        }
    }
}
