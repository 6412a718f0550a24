/*
 * Chooses each node's auto VLAN id on its own, testing four cases in order. A node that needs a
 * new id gets the next free VLAN index from the node itself. A node in a port-based service gets
 * 4097, and a node in a VLAN-based service gets 0. Any other node keeps the id the service
 * reports.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class VlanAutoVlanIdChecker : IAutoVlanIdChecker
    {
        public Dictionary<INode, int> CheckAndFixAutoVlanIds(IEnumerable<INode> nodes, IVlanService service)
        {
            var autoVlanIdNode = new Dictionary<INode, int>();
            foreach (var node in nodes)
            {
                if (NeedsNewAutoVlan(node, service))
                {
                    // The node must be an IMPLSNode; otherwise the as-cast yields null and this
                    // call throws.
                    autoVlanIdNode.Add(node, (node as IMPLSNode).GetNextAvailableVlanIndex());

                }
                else if (NeedsNoVlan(node, service))
                {
                    // Nodes inside the service never reach the first branch, because
                    // NeedsNewAutoVlan requires them to be outside it; in port-based services they
                    // get 4097 here.
                    autoVlanIdNode.Add(node, 4097);
                }
                else if (IsUserVlan(node, service))
                {
                    autoVlanIdNode.Add(node, 0);
                }
                else
                {
                    autoVlanIdNode.Add(node, service.GetAutoVlan(node));
                }
            }
            return autoVlanIdNode;
        }

        private bool IsUserVlan(INode node, IVlanService service)
        {
            if (service.IsVlanBased == false)
            {
                return false;
            }
            return service.NodeIsInService(node);
        }

        private bool NeedsNoVlan(INode node, IVlanService service)
        {
            if (service.IsVlanBased)
            {
                return false;
            }
            return service.NodeIsInService(node);
        }

        private bool NeedsNewAutoVlan(INode node, IVlanService service)
        {
            var nodeIsInService = service.NodeIsInService(node);
            var nodeIsInConnection = service.NodeIsInConnection(node);
            var vlan = service.GetAutoVlan(node);

            if (service.IsVlanBased)
            {
                return NeedsNewAutoVlanForVlanBasedService(node, nodeIsInService, nodeIsInConnection, vlan, service);
            }
            return NeedsNewAutoVlanForPortBasedService(node, nodeIsInService, nodeIsInConnection, vlan, service);
        }

        private bool NeedsNewAutoVlanForPortBasedService(INode node, bool nodeIsInService, bool nodeIsInConnection, int vlan, IVlanService service)
        {
            // Only nodes that are in the connection but not in the service qualify, and only if
            // their id is invalid for the node, 1 or lower, or 4097; for example, vlan 0 on such a
            // node gets a new index.
            return nodeIsInService == false && nodeIsInConnection && (!service.IsValidVlanForNode(node, vlan) || vlan <= 1 || vlan == 4097);
        }

        /// <summary>
        /// Same condition as the port-based check; only the caller's branch differs.
        /// </summary>
        private bool NeedsNewAutoVlanForVlanBasedService(INode node, bool nodeIsInService, bool nodeIsInConnection, int vlan, IVlanService service)
        {
            return
                nodeIsInService == false && nodeIsInConnection &&
                (!service.IsValidVlanForNode(node, vlan) || vlan <= 1 || vlan == 4097);
        }
    }
}
