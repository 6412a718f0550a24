/*
 * Describes the RGERP protocol type, which allows several protocols per element, creates no
 * default protocol and offers no wizard data or specific DD MIB property names. Its one side
 * effect attaches a new VLAN service to matching RGERPs.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.MRP
{
public class RGERPType : ProtocolType
{
    public override bool AllowMultipleProtocolsForElement => true;

    public RGERPType(INetworkElementContainer nc)
        : base(nc, "RGERP")
    {
    }

    public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
    {
        var service = newElement as IVlanService;
        if (service != null)
        {
            // Matches each RGERP whose inserted ports all lie among the service's ports; an RGERP
            // without ports also matches, since Except then yields nothing.
            var rgerps = FindProtocols<RGERP>().Where(p => !p.InsertedPorts.Except(service.InsertedPorts).Any());
            foreach (var rgerp in rgerps)
            {
                rgerp.InsertDataService(service.Address);
            }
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
