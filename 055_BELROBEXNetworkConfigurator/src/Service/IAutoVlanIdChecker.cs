/*
 * Checks and fixes a service's auto VLAN ids across nodes, returning one integer per node.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service
{
    public interface IAutoVlanIdChecker
    {
        Dictionary<INode, int> CheckAndFixAutoVlanIds(IEnumerable<INode> nodes, IVlanService service);
    }
}
