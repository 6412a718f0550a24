/*
 * Defines a PIM protocol type that supplies minimal behaviour: it gives no default protocols and
 * no wizard data, and it reports no extra MIB property names, while loading a node builds a
 * Scenario from that node's address.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Resources;
using System.Xml.Serialization;

namespace BELROBEX.NetworkConfigurator.PIM
{
    public class PIMType : ProtocolType
    {
        /// <summary>
        /// Uses PIM.ProtocolTypeName as the protocol type name.
        /// </summary>
        public PIMType(INetworkElementContainer owner)
            : base(owner, PIM.ProtocolTypeName)
        {
        }

        public PIMType(INetworkElementContainer nc, string protocolType)
            : base(nc, protocolType)
        {
        }

        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            // Returns null, not an empty list, so callers get no list to iterate.
            return null;
        }

        public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
        {
            return null;
        }

        public override Scenario LoadElement(ILoadableElementNC node)
        {
            // The node must implement IAddressable, or the cast throws InvalidCastException.
            return new Scenario(((IAddressable)node).Address, true);
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }
    }
}
