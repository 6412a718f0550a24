using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Data behind the connection wizard; it holds selections and per-LSP protection and label
    /// settings.
    /// </summary>
    public interface IConnectionWizardDataHandler : IPortDependentWizardDataHandler
    {

        /// <summary>
        /// Gets/Sets the name of the connection
        /// </summary>
        string ConnectionName { get; set; }

        /// <summary>
        /// Level of the sub ring in a ring hierarchy.
        /// </summary>
        int SubRingLevel { get; }

        /// <summary>
        /// Gets/Sets the nodes that the connection uses
        /// </summary>
        List<Address> AvailableNodes { get; set; }

        /// <summary>
        /// Gets/Sets the nodes that the connection uses
        /// </summary>
        List<Address> SelectedNodes { get; set; }
        
        /// <summary>
        /// Clears the selected nodes
        /// </summary>
        void ClearSelectedNodes();

        /// <summary>
        /// Adds to the selected nodes
        /// </summary>
        /// <param name="address">The addressof the node to add</param>
        void AddSelectedNodes(Address address);

        /// <summary>
        /// Removes from the selected nodes
        /// </summary>
        /// <param name="address">The address to remove</param>
        void RemoveSelectedNodes(Address address);

        /// <summary>
        /// Gets/Sets the node to protect that is used in the Connection
        /// </summary>
        Address ProtectNode { get; set; }

        /// <summary>
        /// Gets/Sets the neighbor node that is used in the connection
        /// </summary>
        Address NeighborNode { get; set; }

        /// <summary>
        /// Gets/Sets the list of probable neighbors
        /// </summary>
        List<Address> PossibleNeigborNodes { get; set; }

        /// <summary>
        /// Gets/Sets the selected links that are used
        /// </summary>
        List<Address> SelectedLinks { get; set; }

        /// <summary>
        /// Clears the links that are used
        /// </summary>
        void ClearSelectedLinks();

        /// <summary>
        /// Adds a link to the selected links
        /// </summary>
        /// <param name="address">The address of the link that is added</param>
        void AddSelectedLinks(Address address);

        /// <summary>
        /// Removes a link from the selected links
        /// </summary>
        /// <param name="address">The address of the link to remove</param>
        void RemoveSelectedLinks(Address address);

        /// <summary>
        /// Gets the selected protection links that are used
        /// </summary>
        Dictionary<LSPInfo, List<Address>> SelectedProtectionLinks { get; }

        /// <summary>
        /// Clear the selected protection links
        /// </summary>
        void ClearSelectedProtectionLinks();

        /// <summary>
        /// Adds a protection link to the protect list
        /// </summary>
        /// <param name="linkAddress">The address of the link</param>
        /// <param name="lsp">THe lsp index of the link</param>
        void AddSelectedProtectionLink(Address linkAddress, LSPInfo lsp );

        /// <summary>
        /// Removes a protection link from the protect list
        /// </summary>
        /// <param name="linkAddress">The address of the link</param>
        /// <param name="lsp">THe lsp index of the link</param>
        void RemoveSelectedProtectionLink(Address linkAddress, LSPInfo lsp);

        /// <summary>
        /// Gets/Sets the wtr time
        /// </summary>
        int WtrTime { get; set; }

        /// <summary>
        /// Gets/Sets wether or not revertive is selected
        /// </summary>
        bool IsProtectionRevertive { get; set; }

        /// <summary>
        /// Gets the protection mode for each lsp that is used
        /// </summary>
        Dictionary<LSPInfo, NCDefinitions.PathProtectionType> SelectedProtectionModes { get; }

        /// <summary>
        /// Protection mode per LSP; SelectedProtectionModes exposes the same mapping.
        /// </summary>
        void SetProtectionMode(LSPInfo lsp, NCDefinitions.PathProtectionType protectionMode);
        NCDefinitions.PathProtectionType GetProtectionMode(LSPInfo lsp);
        /// <summary>
        /// Gets/Sets the selected step of the connection wizard
        /// </summary>
        ConnectionWizardDataHandler.ConnectionWizardStep ConnectionWizardStepSelection { get; set; }

        /// <summary>
        /// Gets the forward labels for all available links
        /// </summary>
        Dictionary<LSPLinkInfo, int> ForwardLabels { get; }

        /// <summary>
        /// Sets a link's MPLS label for one direction; invalid values are reported through result.
        /// </summary>
        void SetForwardLabel(LinkAddress linkAddress, int fwLabel, ref MethodResult result);
        void SetReverseLabel(LinkAddress linkAddress, int revLabel, ref MethodResult result);

        /// <summary>
        /// Gets the reverse labels for all available links
        /// </summary>
        Dictionary<LSPLinkInfo, int> ReverseLabels { get; }

        /// <summary>
        /// Labels assigned per link; AvailableLabels holds the labels that can still be chosen.
        /// </summary>
        List<LinkLabels> LabelInformation { get; set; }

        List<LinkLabels> AvailableLabels { get; set; }

        Dictionary<LSPLinkInfo, int> AvailableForwardLabels { get; }
        Dictionary<LSPLinkInfo, int> AvailableReverseLabels { get; }

        /// <summary>
        /// Topologies that can be chosen, and the one selected.
        /// </summary>
        List<int> AvailableTopologies { get; set; }
        int SelectedTopology { get; set; }

        /// <summary>
        /// Gets the available protection modes (only use this for Hw protect connections)
        /// </summary>
        List<int> AvailableProtectionModes { get; }

        /// <summary>
        /// Gets/Sets the XTran connection that shall be inserted.
        /// </summary>
        Address XTRANConnection { get; set; }

        /// <summary>
        /// Gets the XTran connection information
        /// </summary>
        ConnectionInfo XTRANConnectionInfo { get; set; }

        /// <summary>
        /// BFD session interval; the value is kept between MinBfdSessionInterval and
        /// MaxBfdSessionInterval.
        /// </summary>
        int BfdSessionInterval { get; set; }
        
        int MaxBfdSessionInterval { get; set; }
        int MinBfdSessionInterval { get; set; }

        /// <summary>
        /// Gets/Sets the external Lan connection to use.
        /// </summary>
        Address ELANConnection { get; set; }

        /// <summary>
        /// Gets/Sets a protection command to manage the traffic flow of protection switching.
        /// </summary>
        ProtectionCommand ProtectionCommand {get; set;}

        /// <summary>
        /// Gets/Sets a source node for a manual switch. This node will be used for the direction of protect traffic.
        /// </summary>
        Address ProtectionCommandSourceNode { get; set; }

        /// <summary>
        /// Gets/Sets the destination node to be reached over the traffic flow.
        /// </summary>
        Address ProtectionCommandDestinationNode { get; set; }

        /// <summary>
        /// When true, the protection command is sent to the source node.
        /// </summary>
        bool SendProtectionCommandToSourceNode { get; set; }

        /// <summary>
        /// Ring protection command and the nodes and port it applies to.
        /// </summary>
        RingProtectionCommand RingProtectionCommand { get; set; }
        Address RingProtectionClearNode { get; set; }
        Address RingProtectionBlockPort { get; set; }
        Address MasterRing { get; set; }
        List<Address> AvailableLogicalRings { get; set; }

        /// <summary>
        /// When true, the connection reuses LSPs that already exist instead of creating new ones.
        /// </summary>
        bool UseSharedLsps { get; set; }

        bool UseHQos { get; set; }
        /// <summary>
        /// H-QoS application priority, kept between HQosMinAppPriority and HQosMaxAppPriority.
        /// </summary>
        int HQosApplicationPriority { get; set; }
        /// <summary>
        /// Ring priority, kept between MinRingPriority and MaxRingPriority, with
        /// DefaultRingPriority as the default.
        /// </summary>
        int RingPriority { get; set; }

        int MinRingPriority { get; set; }
        int MaxRingPriority { get; set; }
        int DefaultRingPriority { get; set; }


        int HQosMinAppPriority { get; set; }
        int HQosMaxAppPriority { get; set; }
        int HQosDefaultAppPriority { get; set; }

        /// <summary>
        /// Quality of service index for each WAN port, as address and index pairs.
        /// </summary>
        IList<KeyValuePair<Address, int>> WanPortQosIndexes { get; set; }

        /// <summary>
        /// Non-blocking remarks collected while the wizard runs.
        /// </summary>
        List<ErrorCode> Remarks { get; }
    }
}
