using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using LinkLabels = BELROBEX.NetworkConfigurator.ServiceWizard.DAO.LinkLabels;
using IService = BELROBEX.NetworkConfigurator.Service.IService;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
  using BELROBEX.NetworkConfigurator.Interface;

  /// <summary>
  ///   Interface for the extended Xtran connection
  /// </summary>
  public interface IXtranConnection : IConnection
  {
    /// <summary>
    ///   List of MPLS-TP label switch path links
    /// </summary>
    /// <returns></returns>
    List<ILSP> LSPs { get; }

    /// <summary>
    ///   Uses the label switch path list to connect the selected nodes
    /// </summary>
    /// <param name = "lspListToSet"></param>
    /// <param name = "nodeList">list of nodes that need to be connected</param>
    /// <param name = "forwardLabels">the forward labels to set</param>
    /// <param name = "reverseLabels">the reverse labels to set</param>
    /// <param name = "result">method result</param>
    void SetLSPList(IEnumerable<ILSP> lspListToSet, ICollection<INode> nodeList, Dictionary<ServiceWizard.DAO.LSPLinkInfo, int> forwardLabels, Dictionary<ServiceWizard.DAO.LSPLinkInfo, int> reverseLabels, ref MethodResult result);

    /// <summary>
    ///   adds lsp to the list with label switch paths
    /// </summary>
    /// <param name = "lspToAdd">label switch path that needs to be added</param>
    /// <param name = "result"></param>
    /// <param name = "measuredModel"></param>
    void AddLSP(ILSP lspToAdd, ref MethodResult result, bool measuredModel = false);

    /// <summary>
    ///   removes lsp from the lsp list
    /// </summary>
    /// <param name = "lspToRemove">the lsp that needs to be removed</param>
    /// <param name = "result"></param>
    void RemoveLSP(ILSP lspToRemove, ref MethodResult result);

    /// <summary>
    ///   gets the number of LSPs that are connected for the specified node.
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    int GetNumberConnectedLspsForNode(INode node);

    /// <summary>
    ///   find an existing lsp based on 2 nodes
    /// </summary>
    /// <param name = "source"></param>
    /// <param name = "destination"></param>
    /// <param name = "protection"></param>
    /// <returns>null if not found</returns>
    ILSP FindLSP(INode source, INode destination, bool protection);

    /// <summary>
    ///   Searches an LSP that compliments the LSP that is requested
    /// </summary>
    /// <param name="lsp"></param>
    /// <returns></returns>
    ILSP FindLspFromOtherLsp(ILSP lsp);

    /// <summary>
    ///   sets the forward labels for the specified lsp
    /// </summary>
    /// <param name = "link">selected linked</param>
    /// <param name = "lsp">lsp </param>
    /// <param name = "fwLabel">new forward label</param>
    /// <param name = "result"></param>
    /// <returns>true if the forward labels are set</returns>
    bool SetForwardLabelForLink(IWanLink link, LSPInfo lsp, int fwLabel, ref MethodResult result);

    /// <summary>
    ///   sets the reverse labels for the specified lsp.
    /// </summary>
    /// <param name = "link">selected linked</param>
    /// <param name = "lsp">lsp </param>
    /// <param name = "revLabel">new reverse label</param>
    /// <param name = "result"></param>
    /// <returns>true if the reverse labels are set</returns>
    bool SetReverseLabelForLink(IWanLink link, LSPInfo lsp, int revLabel, ref MethodResult result);

    /// <summary>
    ///   Creates pseudo wires for the selected links.
    /// </summary>
    /// <param name = "links"></param>
    /// <param name="nodeList"></param>
    /// <param name = "verifyConnection">verifies when the connection should be verified</param>
    /// <param name="hqosPrio"></param>
    /// <param name="labels"></param>
    /// <param name="result">The result.</param>
    /// <returns></returns>
    List<ILSP> CreatePseudiWiresForSelectedLinks(IEnumerable<IWanLink> links, List<INode> nodeList, bool verifyConnection, int hqosPrio, List<LinkLabels> labels, ref MethodResult result);

    /// <summary>
    ///   verify whether the connection is correct
    /// </summary>
    /// <param name = "lspList">list of lsps to verify</param>
    /// <param name="nodeList"></param>
    /// <param name = "result">method result</param>
    void VerifyCorrectConnection(ICollection<ILSP> lspList, ICollection<INode> nodeList, ref MethodResult result);

    /// <summary>
    ///  supported Xtran topology types
    /// </summary>
    NCDefinitions.TopologyTypes TopologyType { get; set; }

    /// <summary>
    /// gets configured the BFD session interval in milliseconds.
    /// </summary>
    int RequestedBfdSessionInterval { get; }

    /// <summary>
    /// gets the wait-to-restore time in seconds.
    /// </summary>
    int ProtectionWtrTime { get; }

    /// <summary>
    /// sets the wait-to-restore time in seconds for the xtran channel protection.
    /// </summary>
    /// <param name="value">the wait-to-restore time in seconds </param>
    /// <param name="result">The method result</param>
    void SetProtectionWtrTime(int value, ref MethodResult result);

    /// <summary>
    /// Sets the BFD session interval in milliseconds for this connection
    /// </summary>
    /// <param name="bfdSessionInterval">standard bfd session interval in milliseconds. 0 to disable bfd.</param>
    /// <param name="hqosPrio"></param>
    /// <param name="result">result</param>
    void SetRequestedBfdSessionInterval(int bfdSessionInterval, int hqosPrio, ref MethodResult result);

    /// <summary>
    ///   Which protection options has been used for the tunnel creation.
    /// </summary>
    /// <returns></returns>
    bool IsProtectionRevertive { get; set; }

    /// <summary>
    ///   Is the LSP to be used locally in protection shared or standard.
    /// </summary>
    /// <returns></returns>
    bool UseSharedLsps { get; set; }

    /// <summary>
    ///   Is hQos enabled on this connection?
    /// </summary>
    bool UseHQos { get; }

    /// <summary>
    ///   hQos application priority for this connection
    /// </summary>
    int HQosApplicationPriority { get; }

    /// <summary>
    /// verifies if the hQos configuration is within the allowed limits
    /// </summary>
    /// <param name="enabled"></param>
    /// <param name="prio"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    bool CheckHQosConfiguration(bool enabled, int prio, ref MethodResult result);

    /// <summary>
    ///   Loads the node in this connection from measured to configured.
    /// </summary>
    /// <param name = "node">node to load to configured</param>
    /// <param name = "result"></param>
    /// <returns></returns>
    Scenario LoadToNode(INode node, ref MethodResult result);

    /// <summary>
    ///  Unloads node with serup lsp and pw onto the node.
    /// </summary>
    /// <param name="node"></param>
    /// <param name="result"></param>
    /// <param name="nc"></param>
    /// <returns></returns>
    Scenario UnloadFromNode(INode node, INetworkConfigurator nc, ref MethodResult result);

    /// <summary>
    /// returns the wizard data of this lsp
    /// </summary>
    /// <returns></returns>
    WCFWizardData GetWizardData();

    /// <summary>
    ///   check if there is a protective ILSP in the node
    /// </summary>
    /// <param name = "node">node </param>
    /// <param name = "lsps">lsp list </param>
    /// <returns></returns>
    bool IsProtectiveInNode(INode node, ICollection<ILSP> lsps);

    /// <summary>
    /// Finds all possible routes through this connection based on the given source and destination node
    /// </summary>
    /// <param name="sourceNode">The source node.</param>
    /// <param name="destinationNode">The destination node.</param>
    /// <param name="canChoose">True if the protection can also route from the destination</param>
    /// <returns>
    /// List of list of wanlinks a interconnected route from source to destination
    /// </returns>
    List<List<IWanLink>> FindRouteThroughConnection(INode sourceNode, INode destinationNode, bool canChoose);

    /// <summary>
    /// Finds all possible routes through this connection based on the given source and destination node
    /// </summary>
    /// <param name="sourceNode">The source node.</param>
    /// <param name="destinationNode">The destination node.</param>
    /// <param name="canChoose">True if the protection can also route from the destination</param>
    /// <returns>
    /// List of list of wanlinks a interconnected route from source to destination
    /// </returns>
    List<List<IWanLink>> FindRouteThroughConnection(INode sourceNode, List<INode> destinationNode, bool canChoose);

    /// <summary>
    /// Fixes the node mismatches before connection modification
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="measuredConnection">The measured connection.</param>
    /// <param name="result">The result.</param>
    /// <returns></returns>
    Scenario FixNodeMismatchesBeforeConnectionModify(INode node, IXtranConnection measuredConnection, ref MethodResult result);

    /// <summary>
    /// Fixes the node mismatches connection modify.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="measuredConnection">The measured connection.</param>
    /// <param name="result">The result.</param>
    /// <returns></returns>
    Scenario FixNodeMismatchesConnectionModify(INode node, IXtranConnection measuredConnection, ref MethodResult result);
  }
}
