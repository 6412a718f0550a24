/*
 * Registers the DHCP relay protocol type under DHCPRelay.ProtocolTypeName. It offers no default
 * protocol or wizard data, since both return null, and loads an element with a plain scenario at
 * its address. It reports no type-specific DDMib properties.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    public class DHCPRelayType : ProtocolType
    {
        public DHCPRelayType(INetworkElementContainer owner)
            : base(owner, DHCPRelay.ProtocolTypeName)
        {
        }

        /// <summary>
        /// Lets a caller supply its own type string instead of ProtocolTypeName.
        /// </summary>
        public DHCPRelayType(INetworkElementContainer nc, string protocolType)
            : base(nc, protocolType)
        {
        }

        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            return null;
        }

        public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
        {
            return null;
        }

        public override Scenario LoadElement(ILoadableElementNC node)
        {
            return new Scenario(node.Address, true);
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }
    }
}
