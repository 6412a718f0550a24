using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using System;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    /// <summary>
    /// Protocol Type for DHCP Server, used for starting the DHCP Server wizard
    /// </summary>
    public class DHCPServerType : ProtocolType
    {
        /// <summary>
        /// Uses DHCPServer.ProtocolTypeName, so the wizard type and the protocol always carry the
        /// same name.
        /// </summary>
        public DHCPServerType(INetworkElementContainer owner) : base(owner, DHCPServer.ProtocolTypeName) {   }

        public DHCPServerType(INetworkElementContainer nc, string protocolType) : base(nc, protocolType) {   }

        /// <summary>
        /// get the default protocol of the wizard (not used by this wizard, so null is returned)
        /// </summary>
        /// <param name="newElement">Element that is being added</param>
        /// <returns></returns>
        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {            
            return null;
        }

        /// <summary>
        /// get the protocol data (not used by this wizard, so null is returned)
        /// </summary>
        /// <param name="protocol">DHCPServer Protocol</param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override WCFWizardData GetProtocolData(NCProtocol protocol, Common.Cookie cookie, ref MethodResult result)
        {
            return null;
        }

        /// <summary>
        /// load the element. DHCPServer Wizard won't load anything
        /// </summary>
        /// <param name="node">the Element that should be loaded</param>
        /// <returns></returns>
        public override Scenario LoadElement(ILoadableElementNC node)
        {
            // Nothing is loaded. The returned scenario only carries the node's address.
            return new Scenario(node.Address, true);
        }

        /// <summary>
        /// gets all DDMib properties specific to the DHCP Server
        /// </summary>
        /// <returns>list of all property names</returns>
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            // A new empty list is returned on each call. DHCPServer's own override is the one that
            // lists the DDMib property names.
            List<string> propertyNames = new List<string>();
            return propertyNames;
        }

    }


}
