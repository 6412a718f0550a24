/*
 * Turns the network model's LSPs, pseudowires and protection connections into flat data objects
 * for one node, and defines three of those data classes. ToCreateCfmData for a pseudowire starts
 * from the result for its LSP and then overrides the fields that belong to the pseudowire. Both
 * that method and the ERPS builders take their maintenance IDs from GetMaintId. The ERPS,
 * remove-LSP and create-LSP builders pick per-node values by comparing the given node with the
 * pseudowire ends or the LSP link ends, so the same model object gives different data on each
 * node.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using System;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// Static extension methods, and each call builds and returns a new data object, so every node
    /// gets its own instance.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Fills CFM creation data from the LSP alone. The BFD session ID also serves as the
        /// maintenance entity group ID, and the BFD offload flag is read from application settings
        /// on every call rather than from the LSP.
        /// </summary>
        public static CreateCfmData ToCreateCfmData(this ILSP lsp)
        {
            return new CreateCfmData
            {
                EnableProtocols = true,
                MaintenanceEntityGroupId = lsp.BfdSessionId,
                TunnelId = lsp.TunnelID,
                TunnelInstanceId = lsp.TunnelInstanceId,
                TunnelStartNode = lsp.SourceNode,
                TunnelEndNode = lsp.DestinationNode,
                BfdSessionId = lsp.BfdSessionId,
                UseBfdOffload = NetworkConfigurator.NC.AppSettings.GetSetting<bool>("UseBfdOffload"),
                BfdSessionInterval = lsp.BfdSessionInterval
            };
        }

        /// <summary>
        /// Builds pseudowire CFM data for the given node by taking the LSP's data and overriding
        /// some fields. The PW index is the source-side index when node is the pseudowire's source
        /// node and the destination-side index otherwise, so each end of the pseudowire gets its
        /// own value. The maintenance ID from GetMaintId replaces the BFD-based MEG ID set by the
        /// LSP version and is also used as the domain ID, at the fixed domain level 6.
        /// </summary>
        public static CreateCfmData ToCreateCfmData(this IPseudoWire pseudoWire, INode node, int vid)
        {
            // UsedLSP must be non-null. The tunnel fields, the BFD settings and EnableProtocols
            // come from here unchanged.
            var baseResult = pseudoWire.UsedLSP.ToCreateCfmData();
            var mepId = pseudoWire.GetMaintId();

            baseResult.PwIndexInMainTable = node == pseudoWire.SourceNode ? pseudoWire.SourcePwIndex : pseudoWire.DestinationPwIndex;
            baseResult.VlanId = vid;
            baseResult.MaintenanceDomainId = mepId;
            baseResult.MaintenanceDomainLevel = (int)MaintenanceDomainLevel.Level6;
            baseResult.MaintenanceEntityGroupId = mepId;
            baseResult.BfdSessionId = pseudoWire.UsedLSP.BfdSessionId;

            return baseResult;
        }

        /// <summary>
        /// Asks the pseudowire's service for the maintenance ID. The service must implement
        /// IServiceRaps, because the as-cast yields null for any other service type.
        /// </summary>
        public static int GetMaintId(this IPseudoWire pseudoWire)
        {
            return (pseudoWire.Service as IServiceRaps).GetMaintenanceIdForPseudoWire(pseudoWire);
        }

        /// <summary>
        /// Pairs a working LSP and a protection LSP into one protection group whose ID is the
        /// working LSP's tunnel ID. The two BFD session IDs become the MEG IDs through a cast to
        /// uint, and ContextId stays at 0.
        /// </summary>
        public static ElpsConfigurationData ToElpsConfigurationData(this XtranConnection connection, ILSP workingLsp, ILSP protectionLsp)
        {
            return new ElpsConfigurationData
            {
                PgId = workingLsp.TunnelID,
                WorkingMegId = (uint)workingLsp.BfdSessionId,
                ProtectionMegId = (uint)protectionLsp.BfdSessionId,
                WorkingTunnelIndex = workingLsp.TunnelIndex,
                ProtectionTunnelIndex = protectionLsp.TunnelIndex,
                WtrTime = connection.ProtectionWtrTime,
                IsRevertive = connection.IsProtectionRevertive
            };
        }

        /// <summary>
        /// Builds ERPS data for one node of a ring with two ring ports. Index 0 of portList,
        /// pseudoWires and l2CpRowIds describes the first ring port and index 1 the second, so each
        /// list needs at least two entries. The service of pseudoWires[0] must also hold at least
        /// one connection, because the ring name comes from it.
        /// </summary>
        public static ErpsConfigurationData ToErpsConfigurationData(
            this RingXtranConnection connection,
            IList<INCPort> portList,
            IList<IPseudoWire> pseudoWires,
            List<int> l2CpRowIds,
            int ringId,
            int vid,
            INode node,
            IPseudoWire protectPw)
        {
            // For each pseudowire, if node is its source the source PW index and the remote label
            // are used, otherwise the destination PW index and the local label. The LSP label is
            // the incoming label of the pseudowire's LSP on the port with the same list index.
            // WtrTime is forced to at least 1: a ProtectionWtrTime of 0 or -3 becomes 1, while 5
            // stays 5. L2cpRows refers to the caller's list itself, not a copy.
            var erpsConfigData = new ErpsConfigurationData
            {
                RingId = ringId,
                RingName = pseudoWires[0].Service.ConnectionList[0].ConnectionName,
                VlanId = vid,
                Meg1Id = pseudoWires[0].GetMaintId(),
                Meg2Id = pseudoWires[1].GetMaintId(),
                WtrTime = (uint)(connection.ProtectionWtrTime > 0 ? connection.ProtectionWtrTime : 1),
                IsRevertive = connection.IsProtectionRevertive,

                PwRaps1Id = pseudoWires[0].SourceNode == node ? pseudoWires[0].SourcePwIndex : pseudoWires[0].DestinationPwIndex,
                PwLabel1 = pseudoWires[0].SourceNode == node ? pseudoWires[0].RemoteLabel: pseudoWires[0].LocalLabel,
                LspLabel1 = pseudoWires[0].UsedLSP.GetIncomingLabel(portList[0]),

                PwRaps2Id = pseudoWires[1].SourceNode == node ? pseudoWires[1].SourcePwIndex : pseudoWires[1].DestinationPwIndex,
                PwLabel2 = pseudoWires[1].SourceNode == node ? pseudoWires[1].RemoteLabel: pseudoWires[1].LocalLabel,
                LspLabel2 = pseudoWires[1].UsedLSP.GetIncomingLabel(portList[1]),

                L2CpIndex1 = l2CpRowIds[0],
                L2CpIndex2 = l2CpRowIds[1],

                Port1 = portList[0],
                Port2 = portList[1],

                L2cpRows = l2CpRowIds,
                RingPriority = connection.RingPriority
            };

            // Only the protect node, and only with a non-null protectPw, gets a real protect-port
            // PW index, chosen by the same source/destination rule. Every other case gets -1.
            if (node == connection.ProtectNode && protectPw != null)
            {
                erpsConfigData.ProtectPortPwIndex = node == protectPw.SourceNode
                    ? protectPw.SourcePwIndex
                    : protectPw.DestinationPwIndex;
            }
            else
            {
                erpsConfigData.ProtectPortPwIndex = -1;
            }


            // The neighbour index follows the same rule. A node that is both ProtectNode and
            // NeighbourNode gets the same protectPw index in both fields.
            if (node == connection.NeighbourNode && protectPw != null)
            {
                erpsConfigData.NeighbourPortPwIndex = node == protectPw.SourceNode
                    ? protectPw.SourcePwIndex
                        : protectPw.DestinationPwIndex;
            }
            else
            {
                erpsConfigData.NeighbourPortPwIndex = -1;
            }

            erpsConfigData.IsSubring = connection.IsSubring;

            return erpsConfigData;
        }

        /// <summary>
        /// Interconnection variant of ToErpsConfigurationData that reads only the first entry of
        /// each list, so one port, one pseudowire and one L2CP row are enough. Meg2Id, PwRaps2Id,
        /// PwLabel2, LspLabel2, L2CpIndex2 and Port2 keep their defaults (0 or null).
        /// </summary>
        public static ErpsConfigurationData ToErpsInterconnectionConfigurationData(
            this RingXtranConnection connection,
            IList<INCPort> portList,
            IList<IPseudoWire> pseudoWires,
            List<int> l2CpRowIds,
            int ringId,
            int vid,
            INode node,
            IPseudoWire protectPw)
        {
            var erpsConfigData = new ErpsConfigurationData
            {
                RingId = ringId,
                RingName = pseudoWires[0].Service.ConnectionList[0].ConnectionName,
                VlanId = vid,
                Meg1Id = pseudoWires[0].GetMaintId(),
                WtrTime = (uint)(connection.ProtectionWtrTime > 0 ? connection.ProtectionWtrTime : 1),
                IsRevertive = connection.IsProtectionRevertive,

                PwRaps1Id = pseudoWires[0].SourceNode == node ? pseudoWires[0].SourcePwIndex : pseudoWires[0].DestinationPwIndex,
                PwLabel1 = pseudoWires[0].SourceNode == node ? pseudoWires[0].RemoteLabel : pseudoWires[0].LocalLabel,
                LspLabel1 = pseudoWires[0].UsedLSP.GetIncomingLabel(portList[0]),

                L2CpIndex1 = l2CpRowIds[0],

                Port1 = portList[0],

                L2cpRows = l2CpRowIds,
                RingPriority = connection.RingPriority
            };
            erpsConfigData.IsInterConnected = true;
            // The protect and neighbour indexes follow the same node checks and -1 default as in
            // ToErpsConfigurationData.
            if (node == connection.ProtectNode && protectPw != null)
            {
                erpsConfigData.ProtectPortPwIndex = node == protectPw.SourceNode
                    ? protectPw.SourcePwIndex
                    : protectPw.DestinationPwIndex;
            }
            else
            {
                erpsConfigData.ProtectPortPwIndex = -1;
            }


            if (node == connection.NeighbourNode && protectPw != null)
            {
                erpsConfigData.NeighbourPortPwIndex = node == protectPw.SourceNode
                    ? protectPw.SourcePwIndex
                    : protectPw.DestinationPwIndex;
            }
            else
            {
                erpsConfigData.NeighbourPortPwIndex = -1;
            }
            erpsConfigData.IsSubring = connection.IsSubring;
            return erpsConfigData;
        }

        /// <summary>
        /// Collects the identifiers and labels needed to remove the LSP on the given node. The
        /// node's reverse link and forward link are handled one after the other, and where the node
        /// has only one of them, the labels for the other stay null. When both links are found, the
        /// reverse block writes CrossConnectionIndex first and the forward block overwrites it, so
        /// the forward link's value is kept.
        /// </summary>
        public static RemoveLspData ToRemoveLspData(this ILSP lsp, INode node)
        {
            var result = new RemoveLspData();

            result.TunnelId = (uint)lsp.TunnelID;
            result.Index = lsp.TunnelIndex;
            result.TunnelInstanceId = (uint)lsp.TunnelInstanceId;
            result.StartNodeId = lsp.SourceNodeId;
            result.EndNodeId = lsp.DestinationNodeId;

            // Handle in-label and out-label for reverse tunnel
            var linkReverse = lsp.GetReverseLink(node);
            // On the reverse link, the incoming label is stored as ForwardInLabel and the outgoing
            // label as ReverseOutLabel. Both use the link's port on this node.
            if (linkReverse != null)
            {
                var inLabelReverse = new LabelConfigurationData();
                inLabelReverse.MplsTunnelIndex = lsp.GetIncomingInterface(linkReverse, node);
                inLabelReverse.LabelName = (uint)lsp.GetIncomingLabel(linkReverse, node);
                inLabelReverse.Port = linkReverse.GetPortInNode(node);
                result.ForwardInLabel = inLabelReverse;

                var outLabelReverse = new LabelConfigurationData();
                outLabelReverse.MplsTunnelIndex = lsp.GetOutgoingInterface(linkReverse, node);
                outLabelReverse.LabelName = (uint)lsp.GetOutgoingLabel(linkReverse, node);
                outLabelReverse.Port = linkReverse.GetPortInNode(node);
                result.ReverseOutLabel = outLabelReverse;

                // Cross-connect and segment indexes are stored per link end. If the link ends at
                // this node the destination-side values apply, and if it starts here the
                // source-side values apply. If the LSP has no record for the link, these values
                // stay unset.
                var lspLinkReverse = lsp.FindLspLink(linkReverse);
                if (lspLinkReverse != null && lspLinkReverse.Link.ToNode == node)
                {
                    result.CrossConnectionIndex = (uint)lspLinkReverse.DestinationNodeXConnIndex;
                    result.ForwardInLabel.SegmentIndex = lspLinkReverse.DestinationNodeXConnInSegmentIndex;
                    result.ForwardInLabel.QosLspIndex = lspLinkReverse.DestinationPortLspIndex;
                    result.ReverseOutLabel.SegmentIndex = lspLinkReverse.DestinationNodeXConnOutSegmentIndex;
                }
                else if (lspLinkReverse != null && lspLinkReverse.Link.FromNode == node)
                {
                    result.CrossConnectionIndex = (uint)lspLinkReverse.SourceNodeXConnIndex;
                    result.ForwardInLabel.SegmentIndex = lspLinkReverse.SourceNodeXConnInSegmentIndex;
                    result.ForwardInLabel.QosLspIndex = lspLinkReverse.SourcePortLspIndex;
                    result.ReverseOutLabel.SegmentIndex = lspLinkReverse.SourceNodeXConnOutSegmentIndex;
                }
            }

            // Handle in-label and out-label for forward tunnel
            var linkForwards = lsp.GetForwardLink(node);
            // The forward link mirrors the mapping: its incoming label becomes ReverseInLabel and
            // its outgoing label becomes ForwardOutLabel.
            if (linkForwards != null)
            {
                var inLabelForward = new LabelConfigurationData();
                inLabelForward.MplsTunnelIndex = lsp.GetIncomingInterface(linkForwards, node);
                inLabelForward.LabelName = (uint)lsp.GetIncomingLabel(linkForwards, node);
                inLabelForward.Port = linkForwards.GetPortInNode(node);
                result.ReverseInLabel = inLabelForward;

                var outLabelForward = new LabelConfigurationData();
                outLabelForward.MplsTunnelIndex = lsp.GetOutgoingInterface(linkForwards, node);
                outLabelForward.LabelName = (uint)lsp.GetOutgoingLabel(linkForwards, node);
                outLabelForward.Port = linkForwards.GetPortInNode(node);
                result.ForwardOutLabel = outLabelForward;

                // Here the check order is reversed, testing the link that starts at this node
                // first, but the rule is the same: the start end uses source-side indexes and the
                // far end uses destination-side ones.
                var lspLinkForward = lsp.FindLspLink(linkForwards);
                if (lspLinkForward != null && lspLinkForward.Link.FromNode == node)
                {
                    result.CrossConnectionIndex = (uint)lspLinkForward.SourceNodeXConnIndex;
                    result.ReverseInLabel.SegmentIndex = lspLinkForward.SourceNodeXConnInSegmentIndex;
                    result.ReverseInLabel.QosLspIndex = lspLinkForward.SourcePortLspIndex;
                    result.ForwardOutLabel.SegmentIndex = lspLinkForward.SourceNodeXConnOutSegmentIndex;
                }
                else if (lspLinkForward != null && lspLinkForward.Link.ToNode == node)
                {
                    result.CrossConnectionIndex = (uint)lspLinkForward.DestinationNodeXConnIndex;
                    result.ReverseInLabel.SegmentIndex = lspLinkForward.DestinationNodeXConnInSegmentIndex;
                    result.ReverseInLabel.QosLspIndex = lspLinkForward.DestinationPortLspIndex;
                    result.ForwardOutLabel.SegmentIndex = lspLinkForward.DestinationNodeXConnOutSegmentIndex;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the data for creating the LSP on the given node. Labels and indexes are chosen as
        /// in ToRemoveLspData, except that the cross-connect index is stored without a uint cast.
        /// The data also carries the node, both end nodes and a tunnel name.
        /// </summary>
        public static CreateLspData ToCreateLspData(this ILSP lsp, INode node, string connectionName)
        {
            var data = new CreateLspData();

            data.Node = node;
            data.Index = lsp.TunnelIndex;
            data.StartNode = lsp.SourceNode;
            data.EndNode = lsp.DestinationNode;

            // A missing end node is written as "?" instead of causing a failure. For example,
            // connection "A" with source "N1" and no destination passes "A", "N1", "?" to the
            // format.
            var sourceNodeName = lsp.SourceNode == null ? "?" : lsp.SourceNode.Name;
            var destinationNodeName = lsp.DestinationNode == null ? "?" : lsp.DestinationNode.Name;
            // The format receives the connection name, source name and destination name as
            // arguments 0, 1 and 2.
            data.Name = string.Format(DEFINES.TUNNELNAME_FORMAT, connectionName, sourceNodeName, destinationNodeName);

            data.Description = data.Name;

            // Handle in-label and out-label for reverse tunnel
            var linkReverse = lsp.GetReverseLink(node);
            if (linkReverse != null)
            {
                var inLabelReverse = new LabelConfigurationData();
                inLabelReverse.MplsTunnelIndex = lsp.GetIncomingInterface(linkReverse, node);
                inLabelReverse.LabelName = (uint)lsp.GetIncomingLabel(linkReverse, node);
                inLabelReverse.Port = linkReverse.GetPortInNode(node);
                data.ForwardInLabel = inLabelReverse;

                var outLabelReverse = new LabelConfigurationData();
                outLabelReverse.MplsTunnelIndex = lsp.GetOutgoingInterface(linkReverse, node);
                outLabelReverse.LabelName = (uint)lsp.GetOutgoingLabel(linkReverse, node);
                outLabelReverse.Port = linkReverse.GetPortInNode(node);
                data.ReverseOutLabel = outLabelReverse;

                var lspLinkReverse = lsp.FindLspLink(linkReverse);
                // This uses the same end-of-link choice as the reverse block in ToRemoveLspData.
                if (lspLinkReverse != null && lspLinkReverse.Link.ToNode == node)
                {
                    data.CrossConnectionIndex = lspLinkReverse.DestinationNodeXConnIndex;
                    data.ForwardInLabel.SegmentIndex = lspLinkReverse.DestinationNodeXConnInSegmentIndex;
                    data.ForwardInLabel.QosLspIndex = lspLinkReverse.DestinationPortLspIndex;
                    data.ReverseOutLabel.SegmentIndex = lspLinkReverse.DestinationNodeXConnOutSegmentIndex;
                }
                else if (lspLinkReverse != null && lspLinkReverse.Link.FromNode == node)
                {
                    data.CrossConnectionIndex = lspLinkReverse.SourceNodeXConnIndex;
                    data.ForwardInLabel.SegmentIndex = lspLinkReverse.SourceNodeXConnInSegmentIndex;
                    data.ForwardInLabel.QosLspIndex = lspLinkReverse.SourcePortLspIndex;
                    data.ReverseOutLabel.SegmentIndex = lspLinkReverse.SourceNodeXConnOutSegmentIndex;
                }
            }

            // Handle in-label and out-label for forward tunnel
            var linkForwards = lsp.GetForwardLink(node);
            if (linkForwards != null)
            {
                var inLabelForward = new LabelConfigurationData();
                inLabelForward.MplsTunnelIndex = lsp.GetIncomingInterface(linkForwards, node);
                inLabelForward.LabelName = (uint)lsp.GetIncomingLabel(linkForwards, node);
                inLabelForward.Port = linkForwards.GetPortInNode(node);
                data.ReverseInLabel = inLabelForward;

                var outLabelForward = new LabelConfigurationData();
                outLabelForward.MplsTunnelIndex = lsp.GetOutgoingInterface(linkForwards, node);
                outLabelForward.LabelName = (uint)lsp.GetOutgoingLabel(linkForwards, node);
                outLabelForward.Port = linkForwards.GetPortInNode(node);
                data.ForwardOutLabel = outLabelForward;

                // When this link record is found, it overwrites the CrossConnectionIndex set by
                // the reverse block.
                var lspLinkForward = lsp.FindLspLink(linkForwards);
                if (lspLinkForward != null && lspLinkForward.Link.FromNode == node)
                {
                    data.CrossConnectionIndex = lspLinkForward.SourceNodeXConnIndex;
                    data.ReverseInLabel.SegmentIndex = lspLinkForward.SourceNodeXConnInSegmentIndex;
                    data.ReverseInLabel.QosLspIndex = lspLinkForward.SourcePortLspIndex;
                    data.ForwardOutLabel.SegmentIndex = lspLinkForward.SourceNodeXConnOutSegmentIndex;
                }
                else if (lspLinkForward != null && lspLinkForward.Link.ToNode == node)
                {
                    data.CrossConnectionIndex = lspLinkForward.DestinationNodeXConnIndex;
                    data.ReverseInLabel.SegmentIndex = lspLinkForward.DestinationNodeXConnInSegmentIndex;
                    data.ReverseInLabel.QosLspIndex = lspLinkForward.DestinationPortLspIndex;
                    data.ForwardOutLabel.SegmentIndex = lspLinkForward.DestinationNodeXConnOutSegmentIndex;
                }
            }

            return data;
        }
    }

    /// <summary>
    /// Protection group data filled by ToElpsConfigurationData. The tunnel indexes are strings
    /// because ILSP.TunnelIndex is assigned to them directly.
    /// </summary>
    public class ElpsConfigurationData
    {
        /// <summary>
        /// ToElpsConfigurationData does not fill this, so it stays 0 unless a caller sets it.
        /// </summary>
        public int ContextId { get; set; }
        public int PgId { get; set; }
        public uint WorkingMegId { get; set; }
        public uint ProtectionMegId { get; set; }
        public string WorkingTunnelIndex { get; set; }
        public string ProtectionTunnelIndex { get; set; }
        public int WtrTime { get; set; }
        public bool IsRevertive { get; set; }
    }

    /// <summary>
    /// ERPS data for one node. Fields ending in 1 and 2 describe the first and second ring port,
    /// and the interconnection builder fills only the fields ending in 1.
    /// </summary>
    public class ErpsConfigurationData
    {
        public int RingId { get; set; }
        public string RingName { get; set; }
        public int PwRaps1Id { get; set; }
        public int PwRaps2Id { get; set; }
        public int PwLabel1 { get; set; }
        public int PwLabel2 { get; set; }
        public int LspLabel1 { get; set; }
        public int LspLabel2 { get; set; }
        public int L2CpIndex1 { get; set; }
        public int L2CpIndex2 { get; set; }
        public INCPort Port1 { get; set; }
        public INCPort Port2 { get; set; }
        public uint WtrTime { get; set; }
        public bool IsRevertive { get; set; }
        public int VlanId { get; set; }
        /// <summary>
        /// This is -1 unless the node is the connection's protect node and a protect pseudowire was
        /// given.
        /// </summary>
        public int ProtectPortPwIndex { get; set; }
        /// <summary>
        /// This is -1 unless the node is the connection's neighbour node and a protect pseudowire
        /// was given.
        /// </summary>
        public int NeighbourPortPwIndex { get; set; }
        public int Meg1Id { get; set; }
        public int Meg2Id { get; set; }
        /// <summary>
        /// Neither ERPS builder in Extensions sets this.
        /// </summary>
        public int ContextId { get; set; }
        public bool IsInterConnected { get; set; }
        public bool IsSubring { get; set; }
        /// <summary>
        /// This is the same list instance as the l2CpRowIds argument, so later changes by the
        /// caller show up here.
        /// </summary>
        public List<int> L2cpRows { get; set; }
        public int RingPriority { get; set; }

    }

    /// <summary>
    /// One label entry for one direction on one node. LabelName holds the int label from the LSP
    /// cast to uint.
    /// </summary>
    public class LabelConfigurationData
    {
        public uint LabelName { get; set; }
        /// <summary>
        /// The LSP builders never set this field or QosPseudoWireIndex, so both stay null in their
        /// results.
        /// </summary>
        public int? PseudoWireLabel { get; set; }
        public int? QosPseudoWireIndex { get; set; }
        public int MplsTunnelIndex { get; set; }
        public INCPort Port { get; set; }
        public int SegmentIndex { get; set; }
        public int QosLspIndex { get; set; }
    }
}
