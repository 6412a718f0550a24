/*
 * Extends the VLAN service contract with ring data: a ring id, per-node role checks, L2CP row ids
 * per node, and maintenance ids keyed by name or pseudowire.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;

namespace BELROBEX.NetworkConfigurator.Service
{
    public interface IServiceRaps : IVlanService
    {
        Dictionary<string, int> MaintenanceIds { get; }
        bool IsLspNode(INode node);

        bool IsInterconnectedNode(INode node);

        int RingId { get; }
        List<int> GetL2cpRowIdsForNode(INode node);
        List<int> GetL2cpRowIdsForInterConnectedNode(INode node);

        int GetMaintenanceIdForPseudoWire(IPseudoWire pseudoWire);
    }
}
