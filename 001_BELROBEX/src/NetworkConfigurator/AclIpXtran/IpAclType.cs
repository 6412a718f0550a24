/*
 * Defines the IP ACL protocol type with minimal behaviour. New elements get no default protocol,
 * and no wizard data or type-specific DD-MIB property names are offered. Loading an element only
 * yields a scenario for its address.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Wizard.DAO;

namespace BELROBEX.NetworkConfigurator.AclIpXtran
{
    public class IpAclType : ProtocolType
    {
        public IpAclType(INetworkElementContainer nc)
            : base(nc, IPACL.ProtocolTypeName)
        {
        }

        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            // A new empty list each call, so no IP ACL protocol is created for a new element.
            return new List<INCProtocol>();
        }

        public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
        {
            // No wizard data for this type; result is left unchanged.
            return null;
        }

        public override Scenario LoadElement(ILoadableElementNC node)
        {
            // Scenario targets the node's address, with the second argument set to true.
            return new Scenario(node.Address, true);
        }

        public override List<String> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }
    }
}
