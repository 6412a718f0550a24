/*
 * The MRP protocol type, which allows several MRP protocols on one element. It never creates a
 * default protocol. Instead, a new VLAN service is added as a data service to the existing MRPs
 * that match it. Loading an element yields a new scenario for the node's address.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.MRP
{
    public class MRPType : ProtocolType
    {
        public override bool AllowMultipleProtocolsForElement => true;

        public MRPType(INetworkElementContainer nc) : base(nc, "MRP")
        {
        }

        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            IVlanService service = newElement as IVlanService;
            if (service != null)
                foreach ( MRP mrp in FindProtocols<MRP>().Where(p => !p.InsertedPorts.Except(service.InsertedPorts).Any()))
	            {
                    mrp.InsertDataService(service.Address);
                }
            return new List<INCProtocol>();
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
