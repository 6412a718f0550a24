using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using System.Linq;
using BELROBEX.NetworkConfigurator.Port;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// Sets how the VLAN tag of an egress packet is changed.
    /// </summary>
    public enum EgressVlanConversionMode
    {
        EgressVlanConversionNoChange,   // Egress packet is forwarded unchanged. VLAN_PRI is not used.
        EgressVlanConversionTranslate,  // Egress packet VLAN ID is translated with the VLAN_XLATE VID field value, and the VLAN_PRI field value is used. 
        EgressVlanConversionAddTag,     // An additional VLAN tag with the VLAN_XLATE VID field value and the VLAN_PRI field value is added to egress packets. 
        EgressVlanConversionRemoveTag,  // An additional VLAN tag is removed for each egress packet.
        EgressVlanConversionReplaceTag, // An additional VLAN tag's VLAN ID field is replaced with the VLAN_XLATE VID field value, and the VLAN_PRI field value is used.
    };


    #region ILsp


    #region ILSP
 
    /// <summary>
    /// An MPLS tunnel (LSP) along a route of WAN links. It carries pseudowires and holds the
    /// per-link labels.
    /// </summary>
    public interface ILSP : INCPropertyContainer
    {
        Guid Guid { get; }
        List<IXtranConnection> Connections { get; }
        IXtranConnection Connection { get; }
        string ConnectionsString { get; }
        string ServicesString { get; }
        bool IsShareableLsp { get; }
        Boolean UseHQos { get; } // determine whether should use hardware QoS or software QoS, currently it is used to calculate bandwidth profile.
        int HQosApplicationPriority { get; set; }
        INetworkElementContainer NetworkConfigurator { get; set; }
        void Enable();
        void ReEnable();
        /// <summary>
        /// The ID of a new LSP must not be one of the IDs in excludedLspIds.
        /// </summary>
        void Enable(LSPLink lspLink, List<int> excludedLspIds);
        bool FreeResources();

        Address Address { get; }
        Int32 TunnelID { get; set; }
        Int32 TunnelInstanceId { get; set; }
        /// <summary>
        /// Derived from TunnelID and TunnelInstanceId.
        /// </summary>
        Int32 FullTunnelId { get; }
        Int32 BfdSessionId { get; }
        Int32 BfdSessionInterval { get; set; }

        void InitBfdSessionId();
        string TunnelIndex { get; }


        List<IPseudoWire> PseudoWires { get; }



        #region pseudowire management

        /// <summary>
        /// Add a pseudo wire to the LSP. 
        /// </summary>
        /// <param name="pseudoWireToAdd"></param>
        /// <param name="result">result code is LSPHasIncompatiblePolicies if QoS policies of pw are incompatible to other pws</param>
        void AddPseudoWire(IPseudoWire pseudoWireToAdd, ref MethodResult result);

        /// <summary>
        /// Remove the pseudo wire from the LSP. 
        /// </summary>
        /// <param name="pseudoWireToRemove"></param>
        void RemovePseudoWire(IPseudoWire pseudoWireToRemove);
        #endregion

        bool HasPseudoWires();
        IPseudoWire FindPseudowireForService(IService service);
        IXtranConnection GetConnectionInLsp(IPseudoWire pw);
        List<IWanLink> Links { get; }
        /// <summary>
        /// Forward and reverse labels are kept per link, one for each direction of the route.
        /// </summary>
        Dictionary<IWanLink, int> ForwardLabels { get; }
        Dictionary<IWanLink, int> ReverseLabels { get; }
        /// <summary>
        /// Labels stored per port address, alongside the per-link ones.
        /// </summary>
        Dictionary<Address, int> PortBasedForwardLabels { get; }
        Dictionary<Address, int> PortBasedReverseLabels { get; }
        List<IFrontPort> LinkPorts { get; }
        List<INode> Route { get; }
        IWanLink GetReverseLink(INode node);
        IWanLink GetForwardLink(INode node);
        IWanLink FindMeasuredLinkFromConfiguredLink(IWanLink wanLink);
        INode SourceNode { get; }
        INode DestinationNode { get; }
        Boolean IsBetweenNodes(INode node1, INode node2);
        IFrontPort SourcePort {get;}
        IFrontPort DestinationPort {get;}

        List<IFrontPort> ConnectedPorts { get; }
        int SourceNodeId { get; }
        int DestinationNodeId { get; }
        List<int> UsedNodeIds { get; }
        List<INode> EdgeNodes { get; }
        /// <summary>
        /// The label depends on the node as well as the link, since each end of a link sees the
        /// forward and reverse labels the other way round.
        /// </summary>
        int GetIncomingLabel(IWanLink link, INode node);
        int GetOutgoingLabel(IWanLink link, INode node);
        /// <summary>
        /// Returns false when the label is rejected, and the reason is put in result.
        /// </summary>
        bool SetForwardLabel(IWanLink link, int newForwardLabel, ref MethodResult result);
        bool SetReverseLabel(IWanLink link, int newReverseLabel, ref MethodResult result);
        int GetOutgoingInterface(IWanLink link, INode node);
        int GetIncomingInterface(IWanLink link, INode node);

        #region Link management

        LSPLink FindLspLink(IWanLink link);
        /// <summary>
        /// Adds a link to this Lsp and tries to automatically create incoming and outgoing labels
        /// </summary>
        /// <param name="link">link to add</param>
        /// <param name="index">position in route</param>
        /// <param name="result">tracks success and stores information for the user, e.g. to know why adding the link failed</param>
        /// <returns>LspLink if link is added. Otherwise null</returns>
        LSPLink AddLink(IWanLink link, int index, ref MethodResult result);
        /// <summary>
        /// In case this LSP has a route provider pseudo wires will be removed
        /// </summary>
        /// <param name="link"></param>
        /// <param name="result"></param>
        /// <returns>number of removed pseudo wires because of route provider limitation</returns>
        int RemoveLink(IWanLink link, ref MethodResult result);
        List<INode> GetInvolvedNodesToLoad();
        #endregion



        void AddDefaultMPLSLabels();
        /// <summary>
        /// A protection LSP backs up ProtectedLsp, and a protected LSP points to its backup through
        /// ProtectionLsp.
        /// </summary>
        bool IsProtectionLsp { get; set; }
        NCDefinitions.PathProtectionType ProtectionType { get; set; }
        ILSP ProtectedLsp { get; }
        ILSP ProtectionLsp { get; }
        NCDefinitions.TopologyTypes ConnectionTopologyType { get; }
        BandwidthProfile Bwp { get; set; }
        /// <summary>
        /// The bandwidth is looked up per WAN port and per priority.
        /// </summary>
        BandwidthProfile GetWanPortBandwidth(IFrontPort wanPort, int priority);
        /// <summary>
        /// IsIdenticalTo and IsSimilarTo are separate checks; similar is a looser match than
        /// identical.
        /// </summary>
        bool IsIdenticalTo(ILSP otherLsp);
        WanPolicerConfigurationData GetWanPolicerConfigurationData(IFrontPort wanPort, int priority, BandwidthProfile confBw);
        bool IsSimilarTo(ILSP otherLsp);

        int GetIncomingLabel(INCPort port);
        void CheckCurrentLabels(ref MethodResult result);

        void AddConnection(IXtranConnection xtranConnection, ref MethodResult result);

        void RemoveConnection(IXtranConnection xtranConnection, ref MethodResult result);

        Scenario LoadToNode(INode node, ref MethodResult result);
        /// <summary>
        /// BFD is loaded and unloaded apart from the tunnel itself.
        /// </summary>
        Scenario LoadBfdToNode(INode node, ref MethodResult result);

        Scenario UnloadFromNode(INode node, ref MethodResult result);
        Scenario UnloadBfdFromNode(INode node, ref MethodResult result);

        Boolean IsMeasured { get; }

    }

    #endregion

    #endregion
}
