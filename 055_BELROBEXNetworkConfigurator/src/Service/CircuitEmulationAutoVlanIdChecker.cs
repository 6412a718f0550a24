/*
 * Assigns auto VLAN ids to a group of nodes as one unit. If any node's current auto VLAN is 1 or
 * lower, or is 4097, every node gets one new id from the shared calculator, resolved through the
 * IoC container. Otherwise each node keeps the id the service reports for it.
 */
using System.Collections.Generic;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class CircuitEmulationAutoVlanIdChecker : IAutoVlanIdChecker
    {
        public Dictionary<INode, int> CheckAndFixAutoVlanIds(IEnumerable<INode> nodes, IVlanService service)
        {
            var autoVlanIdNode = new Dictionary<INode, int>();
            var needNewVlan = false;
            var newVlanId = 0;
            foreach (var node in nodes)
            {
                if (NeedsNewAutoVlan(node, service))
                {
                    needNewVlan = true;
                    // The calculator runs once for the whole group, and break ends the scan at the
                    // first node that needs a new id.
                    newVlanId = IoContainer.Container.GetInstanceOf<ISharedAutoVlanIdCalculator>().GetNewVlanId(nodes, service, false);
                    break;
                }
            }
            foreach (var node in nodes)
            {
                // all nodes need new id
                if (needNewVlan)
                {
                    // Dictionary.Add throws if the same node is enumerated twice; nodes is also
                    // enumerated a second time here.
                    autoVlanIdNode.Add(node, newVlanId);
                    continue;
                }
                else
                {
                    // no new autovlan needed, share autovlanid with others
                    autoVlanIdNode.Add(node, service.GetAutoVlan(node));
                }
            }
            return autoVlanIdNode;
        }

        private bool NeedsNewAutoVlan(INode node, IVlanService service)
        {
            var vlan = service.GetAutoVlan(node);
            return vlan <= 1 || vlan == 4097;
        }
    }
}
