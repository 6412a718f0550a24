/*
 * Declares a ring connection over IXtranConnection with a RAPS service and protect and neighbour
 * nodes, each exposed both as an id and as an INode. A ring can have one MasterRing and several
 * SubRings, with RingPriority and SubRingLevel stored on it.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;


namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public interface IRingXtranConnection : IXtranConnection
    {
        IServiceRaps RapsService { get; }

        int ProtectNodeId { get; }

        Boolean IsSubring { get; }

        INode ProtectNode { get; }

        int NeighbourNodeId { get; }

        INode NeighbourNode { get; }

        IEnumerable<IRingXtranConnection> SubRings { get; }
        IRingXtranConnection MasterRing { get; }
        /// <summary>
        /// Linking to a master reports through result, while AddSubRing and RemoveSubRing on the
        /// master take no result.
        /// </summary>
        void SetMasterRing(IRingXtranConnection masterRing, ref MethodResult result);

        IEnumerable<INode> InterConnectedNodes { get; }

        IEnumerable<INode> RegularNodes { get; }

        int RingPriority { get; set; }

        int SubRingLevel { get; set; }

        /// <summary>
        /// Protect and neighbour nodes are set together in a single call that reports through
        /// result.
        /// </summary>
        void SetProtectAndNeighborNode(INode protectNode, INode neighborNode, ref MethodResult result);

        List<INode> GetInterConnectionNodes(ICollection<INode> nodes);

        List<INode> GetAllNodesForMasterAndSubRings();

        List<INode> GetAllNodesForMasterAndSubRings(List<IConnection> restrictionList);

        void AddSubRing(IRingXtranConnection ringXtranConnection);

        void RemoveSubRing(IRingXtranConnection ringXtranConnection);

        /// <summary>
        /// Takes no arguments, so any new level must come from the ring's own state.
        /// </summary>
        void UpdateSubRingLevel();
        
        IEnumerable<IRingXtranConnection> GetConnectionsThatUseInterconnectedNodesAsRegularNodes(IEnumerable<INode> interConnectedNodes);

        IEnumerable<IRingXtranConnection> GetConnectionsThatUseCurrentInterconnectedNodesAsRegularNodes();

    }
}
