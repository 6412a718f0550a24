/*
 * Defines the OSPF protocol type on ProtocolType, where each of the four overrides is a minimal
 * stub.
 */
using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.OSPF
{
    public class OSPFType : ProtocolType
    {
        /// <summary>
        /// Uses OSPF.ProtocolTypeName as the type name; the second constructor accepts any name.
        /// </summary>
        public OSPFType(INetworkElementContainer owner)
            : base(owner, OSPF.ProtocolTypeName)
        {
        }
        public OSPFType(INetworkElementContainer nc, string protocolType)
            : base(nc, protocolType)
        {

        }

        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            // Returns null rather than an empty list, unlike GetSpecificDDMibPropertyNames.
            return null;
        }

        public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
        {
            return null;
        }

        public override Scenario LoadElement(ILoadableElementNC node)
        {
            // Builds a new Scenario from the node's address with true on every call.
            return new Scenario(node.Address, true);
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }
    }
}
