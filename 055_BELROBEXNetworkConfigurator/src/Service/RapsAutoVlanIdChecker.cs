/*
 * Maps each node to the auto VLAN id the service already holds for it, with no validation and no
 * request for a new id.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class RapsAutoVlanIdChecker : IAutoVlanIdChecker
    {
        public Dictionary<INode, int> CheckAndFixAutoVlanIds(IEnumerable<INode> nodes, IVlanService service)
        {
            var autoVlanIdNode = new Dictionary<INode, int>();
            foreach (var node in nodes)
            {
                // Add throws if a node is enumerated twice.
                autoVlanIdNode.Add(node, service.GetAutoVlan(node));
            }
            return autoVlanIdNode;
        }
    }
}
