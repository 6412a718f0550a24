/*
 * Works like the circuit emulation checker but uses a wider test. If any node needs a new auto
 * VLAN, every node gets one id from the shared calculator; otherwise each node keeps its current
 * id.
 */
using System.Collections.Generic;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class SerialEthernetAutoVlanIdChecker : IAutoVlanIdChecker
    {
        public Dictionary<INode, int> CheckAndFixAutoVlanIds(IEnumerable<INode> nodes, IVlanService service)
        {
            var autoVlanIdNode = new Dictionary<INode, int>();
            var needsNewVlan = false;
            var newVlanId = 0;
            foreach (var node in nodes)
            {
                if (NeedsNewAutoVlan(node, service))
                {
                    needsNewVlan = true;
                    // The calculator is resolved and called at most once, with forceNew set to
                    // false.
                    newVlanId = IoContainer.Container.GetInstanceOf<ISharedAutoVlanIdCalculator>().GetNewVlanId(nodes, service, false);
                    break;
                }
            }
            foreach (var node in nodes)
            {
                // all nodes need new id
                if (needsNewVlan)
                {
                    autoVlanIdNode.Add(node, newVlanId);
                    continue;
                }
                // no new autovlan needed, share autovlanid with others
                autoVlanIdNode.Add(node, service.GetAutoVlan(node));
            }
            return autoVlanIdNode;
        }

        private bool NeedsNewAutoVlan(INode node, IVlanService service)
        {
            var vlan = service.GetAutoVlan(node);
            // The local test catches ids of 1 or lower and 4097. The service-wide checks, for
            // invalid ids or an id not valid on all involved nodes, can flag any node; for
            // example, if one node rejects id 3000, the whole group is renewed.
            return vlan <= 1 || vlan == 4097
                   || (service.NodesHaveInvalidAutoVlanId() ||
                   service.IsValidAutoVlanForAllInvolvedNodes(vlan, false) == false);
        }
    }
}
