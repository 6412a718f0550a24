using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.ManagementDomain;
namespace BELROBEX.NetworkConfigurator.VRF
{
    /// <summary>
    /// Protocol type registered under VirtualRouter.ProtocolTypeName, so lookups by that name
    /// resolve to this type.
    /// </summary>
    public class VrfProtocolType : BELROBEX.NetworkConfigurator.Protocol.ProtocolType
    {
        public VrfProtocolType(INetworkElementContainer owner)
        : base(owner, VirtualRouter.ProtocolTypeName)
        {
        }
        /// <summary>
        /// Returns null, not an empty list, so callers must check for null before iterating.
        /// </summary>
        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            return null;
        }
        public override Scenario LoadElement(ILoadableElementNC node)
        {
            // Loading an element only wraps its address in a new Scenario; nothing is read from
            // the node itself.
            return new Scenario(node.Address, true);
        }
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }
    }
}
