/*
 * Registers IGMP as a protocol type and answers the base type's hooks with no default protocols,
 * no wizard data, a scenario built from the node's address and no extra MIB property names.
 */
namespace BELROBEX.NetworkConfigurator.IGMP
{
    using Interface;
    using BELROBEX.NetworkConfigurator.Protocol;
    using System.Collections.Generic;
    using Common;

    public class IGMPType : ProtocolType
    {
        /// <summary>
        /// Takes the type name from IGMP.ProtocolTypeName, so callers pass only the owner.
        /// </summary>
        public IGMPType(INetworkElementContainer owner)
            : base(owner, IGMP.ProtocolTypeName) { }

        public IGMPType(INetworkElementContainer nc, string protocolType)
            : base(nc, protocolType)
        {
        }

        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            // Returns null rather than an empty list, so callers must handle null.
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
            // Each call returns a new empty list.
            return new List<string>();
        }
    }
}
