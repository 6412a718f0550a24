/*
 * Bundles the arguments for deleting an MSTP instance: a reset flag, the instance id, the VLAN
 * services and VRF ports involved, and ports that other ring protection protocols already cover.
 */
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.MSTP
{
    /// <summary>
    /// Container for NCMSTP.DeleteMSTP(...) arguments. 
    /// </summary>
    public class DeleteMstpHelper
    {
        public bool ResetMstp { get; set; }
        public int InstanceId { get; set; }
        public List<IVlanService> VlanServices { get; set; }
        public List<INCPort> VrfPorts { get; set; }
        public List<INCPort> PortsCoveredByOtherRingProtectionProtocols { get; set; }

        /// <summary>
        /// All three lists start empty rather than null, so callers can add to them at once.
        /// </summary>
        public DeleteMstpHelper()
        {
            VlanServices = new List<IVlanService>();
            VrfPorts = new List<INCPort>();
            PortsCoveredByOtherRingProtectionProtocols = new List<INCPort>();
        }
    }
}
