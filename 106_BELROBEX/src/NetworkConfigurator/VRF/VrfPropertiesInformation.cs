/*
 * Describes VRF configuration data and registers the DDMib helper for virtual routers.
 * VrfPropertiesInformation holds optional per-VRF IP and ARP settings. VRFLoadInformation groups
 * the ports and VLAN interfaces to load, unload or modify for one VRF, with per-item settings text
 * and VLAN interface table indexes. VrfDDMibHandler ties the VirtualRouter protocol type to the
 * DDMib factory and names the helpers it depends on.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using System.Collections.Generic;


namespace BELROBEX.NetworkConfigurator.VRF
{
    public class VrfPropertiesInformation
    {
        /// <summary>
        /// Each setting is nullable, so a value can be absent rather than false or zero.
        /// </summary>
        public bool? SendIPRedirects { get; set; }
        public bool? SendIPUnreachables { get; set; }
        public bool? SendIPMaskReplies { get; set; }
        public bool? SendIPEchoReplies { get; set; }
        public int? DefaultTTL { get; set; }
        public int? ARPTimeout { get; set; }
        public int? ARPRetries { get; set; }
        public string Name { get; set; }
    }

    public class VRFLoadInformation
    {
        /// <summary>
        /// Every collection starts empty and VrfId starts at 0, so callers can add items without
        /// null checks.
        /// </summary>
        public VRFLoadInformation()
        {
            VrfId = 0;
            PortsToLoad = new List<IVrfPort>();
            PortsToUnload = new List<IVrfPort>();
            PortsToModify = new List<IVrfPort>();
            VlansToLoad = new List<IVrfEnabledInterface>();
            VlansToUnload = new List<IVrfEnabledInterface>();
            VlansToModify = new List<IVrfEnabledInterface>();
            // Settings text is stored per port; calling Add twice with the same port throws, as
            // with any Dictionary.
            PortSettings = new Dictionary<IVrfPort, string>();
            VlanSettings = new Dictionary<IVrfEnabledInterface, string>();
            VlanIFTableIndexes = new Dictionary<IVrfEnabledInterface, int>();
        }

        public int VrfId { get; set; }
        public List<IVrfPort> PortsToLoad { get; set; }
        public List<IVrfPort> PortsToUnload { get; set; }
        public List<IVrfPort> PortsToModify { get; set; }
        public Dictionary<IVrfPort, string> PortSettings { get; set; }
        public List<IVrfEnabledInterface> VlansToLoad { get; set; }
        public List<IVrfEnabledInterface> VlansToUnload { get; set; }
        public List<IVrfEnabledInterface> VlansToModify { get; set; }
        public Dictionary<IVrfEnabledInterface, string> VlanSettings { get; set; }
        /// <summary>
        /// Maps each VLAN interface to an integer table index, kept apart from its settings text.
        /// </summary>
        public Dictionary<IVrfEnabledInterface, int> VlanIFTableIndexes { get; set; }
    }

    [N50DDMIBHelper]
    public class VrfDDMibHandler : DDMibFactoryProtocolHelper<VirtualRouter>
    {
        /// <summary>
        /// Passes VirtualRouter.ProtocolTypeName so the base factory binds this helper to the
        /// virtual router protocol.
        /// </summary>
        public VrfDDMibHandler(NetworkConfigurator nc)
            : base(nc, VirtualRouter.ProtocolTypeName)
        {
        }
        protected override IEnumerable<string> PrerequisiteHelpers
        {
            get
            {
                // Names the two helpers this one depends on, as plain strings; a new array is
                // built on each get.
                return new string[] { "XtranServiceLoadHelper", "LoopbackLoadHelper" };
            }
        }
    }
}
