/*
 * Extends IService with a default VLAN, per-element auto VLAN ids, and checks whether a VLAN id is
 * valid for one node or for all involved nodes.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Service
{
    public interface IVlanService : IService
    {
        int DefaultVlan { get; set; }

        bool HasVlanTranslation { get; }
        List<int> GetUsedVlanIdsFor(INode node);
        int GetAutoVlan(IElementNc element);
        void SetAutoVlan(IElementNc element, int value);
        bool IsValidVlanForNode(INode node, int vid);

        bool IsValidAutoVlanForAllInvolvedNodes(int vlanId, bool usedNoWhere);

        bool NodesHaveInvalidAutoVlanId();
    }
}
