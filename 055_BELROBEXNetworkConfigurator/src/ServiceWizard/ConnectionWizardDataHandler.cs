using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// The data of the connection wizard (XTRAN connections, their LSPs, labels, protection and
    /// hierarchical QoS, external LANs and rings) on a ConnectionWizardData: its lists are held
    /// by the wizard data, single values as its named properties, addresses as its involved
    /// element lists.
    /// </summary>
    public class ConnectionWizardDataHandler : WizardDataHandler, IConnectionWizardDataHandler
    {
        public enum ConnectionWizardStep
        {
            GetAvailableNodes,
            GetPossibleNeigborNodes,
            GetAvailableLogicalRings,
            SelectingTopology,
            SelectingNNIs,
            SelectPath,
            SelectedLinksInPath,
            SelectingLsp,
            SelectIpLans,
            TunnelProtection,
            TunnelProtectionRing,
            PROTECTION,
            VerifyProtectedPath,
            VerifySubRingNode,
            ReconfigRingSelectInteractionNodes,
            XTRANRCRING,
            HQOS,
            SelectingQos,
            GetAvailableLabels,
            ApplyDefaultAvailableLabels,
            CheckMplsLabels,
            CheckName,
            VerifyConnection,
            VerifyXTRANConnection,
            CreateXTRANConnection,
            RetrieveConnectionConfig,
            RetrieveElanConnectionConfig,
            RetrieveSummaryConnectionConfig,
            ViewXTRANConnectionSummaryInformation,
            SetProtectionState,
            SendProtectionCommand,
            SendRingProtectionCommand,
            SendCommandAndUpdateConnectionConfig,
            Summary,
            SummaryElan,
            SummaryTransportEnhancedLsp,
            Finish
        }

        public ConnectionWizardDataHandler() : base("ConnectionWizard")
        {
        }

        public ConnectionWizardDataHandler(WCFWizardData data) : base(data)
        {
        }

        public ConnectionWizardDataHandler(string wizardType) : base(wizardType)
        {
        }

        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new ConnectionWizardData(type);
        }

        /// <summary>
        /// The wizard data as connection wizard data; other wizard data is taken over into one.
        /// </summary>
        private ConnectionWizardData Data
        {
            get
            {
                var data = WizardData as ConnectionWizardData;
                if (data == null)
                {
                    data = new ConnectionWizardData(WizardData);
                    LoadWizardData(data);
                }
                return data;
            }
        }

        private Address GetAddress(string name)
        {
            return WizardData.GetInvolvedElements<Address>(name).FirstOrDefault();
        }

        private void SetAddress(string name, Address value)
        {
            WizardData.ClearInvolvedElementList(name);
            if (value != null)
            {
                WizardData.AddInvolvedElement(name, value);
            }
        }

        private List<Address> GetAddresses(string name)
        {
            return WizardData.GetInvolvedElements<Address>(name);
        }

        private void SetAddresses(string name, IEnumerable<Address> value)
        {
            WizardData.SetInvolvedElementList(name, value ?? new List<Address>());
        }

        #region Names, nodes and links

        public string ConnectionName
        {
            get { return WizardData.GetProperty("ConnectionName", ""); }
            set { WizardData.SetProperty("ConnectionName", value); }
        }

        /// <summary>The level of the ring of the connection (0 for a main ring).</summary>
        public int SubRingLevel
        {
            get { return WizardData.GetProperty("SubRingLevel", 0); }
            set { WizardData.SetProperty("SubRingLevel", value); }
        }

        public List<Address> AvailableNodes
        {
            get { return Data.AvailableNodes; }
            set { Data.AvailableNodes = value; }
        }

        public List<Address> SelectedNodes
        {
            get { return GetAddresses("SelectedNodes"); }
            set { SetAddresses("SelectedNodes", value); }
        }

        public void ClearSelectedNodes()
        {
            WizardData.ClearInvolvedElementList("SelectedNodes");
        }

        public void AddSelectedNodes(Address address)
        {
            WizardData.AddInvolvedElement("SelectedNodes", address);
        }

        public void RemoveSelectedNodes(Address address)
        {
            WizardData.RemoveInvolvedElement("SelectedNodes", address);
        }

        public Address ProtectNode
        {
            get { return GetAddress("ProtectNode"); }
            set { SetAddress("ProtectNode", value); }
        }

        public Address NeighborNode
        {
            get { return GetAddress("NeighborNode"); }
            set { SetAddress("NeighborNode", value); }
        }

        public List<Address> PossibleNeigborNodes
        {
            get { return GetAddresses("PossibleNeigborNodes"); }
            set { SetAddresses("PossibleNeigborNodes", value); }
        }

        public List<Address> SelectedLinks
        {
            get { return Data.SelectedLinks; }
            set { Data.SelectedLinks = value; }
        }

        public void ClearSelectedLinks()
        {
            Data.SelectedLinks.Clear();
        }

        public void AddSelectedLinks(Address address)
        {
            Data.SelectedLinks.Add(address);
        }

        public void RemoveSelectedLinks(Address address)
        {
            Data.SelectedLinks.Remove(address);
        }

        public List<int> AvailableTopologies
        {
            get { return Data.AvailableTopologies; }
            set { Data.AvailableTopologies = value; }
        }

        public int SelectedTopology
        {
            get { return WizardData.GetProperty("SelectedTopology", 0); }
            set { WizardData.SetProperty("SelectedTopology", value); }
        }

        public Address XTRANConnection
        {
            get { return GetAddress("XTRANConnection"); }
            set { SetAddress("XTRANConnection", value); }
        }

        /// <summary>The description of the XTRAN connection (the first of the wizard's list).</summary>
        public ConnectionInfo XTRANConnectionInfo
        {
            get { return Data.ConnectionInfoList.FirstOrDefault(); }
            set
            {
                Data.ConnectionInfoList.Clear();
                if (value != null)
                {
                    Data.ConnectionInfoList.Add(value);
                }
            }
        }

        /// <summary>
        /// The end nodes a script names to pick one LSP of the connection (the scripting API's AddProtection).
        /// </summary>
        public Address CurrentScriptingLSPFromNode
        {
            get { return GetAddress("CurrentScriptingLSPFromNode"); }
            set { SetAddress("CurrentScriptingLSPFromNode", value); }
        }

        public Address CurrentScriptingLSPToNode
        {
            get { return GetAddress("CurrentScriptingLSPToNode"); }
            set { SetAddress("CurrentScriptingLSPToNode", value); }
        }

        /// <summary>
        /// The LSP of the XTRAN connection whose edge nodes are the script's from and to nodes; null when none joins them.
        /// </summary>
        public LSPInfo ScriptingCurrentSelectedLSP
        {
            get
            {
                var connection = XTRANConnectionInfo;
                if (connection == null || connection.LSPs == null)
                {
                    return null;
                }
                return connection.LSPs.FirstOrDefault(lsp => lsp.EdgeNodes != null
                    && lsp.EdgeNodes.Contains(CurrentScriptingLSPFromNode) && lsp.EdgeNodes.Contains(CurrentScriptingLSPToNode));
            }
        }

        public Address ELANConnection
        {
            get { return GetAddress("ELANConnection"); }
            set { SetAddress("ELANConnection", value); }
        }

        public ConnectionWizardStep ConnectionWizardStepSelection
        {
            // The wizard data's step number: the GUI pages set it there (GuiConnectionWizard.DoValidStep).
            get { return (ConnectionWizardStep)WizardData.WizardStep; }
            set { WizardData.WizardStep = (int)value; }
        }

        #endregion

        #region Protection

        public Dictionary<LSPInfo, List<Address>> SelectedProtectionLinks
        {
            get { return Data.SelectedProtectionLinks; }
        }

        public void ClearSelectedProtectionLinks()
        {
            Data.SelectedProtectionLinks.Clear();
        }

        public void AddSelectedProtectionLink(Address linkAddress, LSPInfo lsp)
        {
            List<Address> links;
            if (!Data.SelectedProtectionLinks.TryGetValue(lsp, out links))
            {
                Data.SelectedProtectionLinks[lsp] = links = new List<Address>();
            }
            links.Add(linkAddress);
        }

        public void RemoveSelectedProtectionLink(Address linkAddress, LSPInfo lsp)
        {
            List<Address> links;
            if (Data.SelectedProtectionLinks.TryGetValue(lsp, out links))
            {
                links.Remove(linkAddress);
            }
        }

        public int WtrTime
        {
            get { return WizardData.GetProperty("WtrTime", 0); }
            set { WizardData.SetProperty("WtrTime", value); }
        }

        public bool IsProtectionRevertive
        {
            get { return WizardData.GetProperty("IsProtectionRevertive", false); }
            set { WizardData.SetProperty("IsProtectionRevertive", value); }
        }

        public Dictionary<LSPInfo, NCDefinitions.PathProtectionType> SelectedProtectionModes
        {
            get { return Data.SelectedProtectionModes; }
        }

        public void ClearSelectedProtectionModes()
        {
            Data.SelectedProtectionModes.Clear();
        }

        public void SetProtectionMode(LSPInfo lsp, NCDefinitions.PathProtectionType protectionMode)
        {
            Data.SelectedProtectionModes[lsp] = protectionMode;
        }

        public void AddSelectedProtectionMode(LSPInfo lsp, NCDefinitions.PathProtectionType protectionMode)
        {
            SetProtectionMode(lsp, protectionMode);
        }

        /// <summary>The protection mode chosen for the LSP, none if not chosen.</summary>
        public NCDefinitions.PathProtectionType GetProtectionMode(LSPInfo lsp)
        {
            NCDefinitions.PathProtectionType mode;
            return Data.SelectedProtectionModes.TryGetValue(lsp, out mode) ? mode : NCDefinitions.PathProtectionType.None;
        }

        /// <summary>The protection modes the wizard offers.</summary>
        public List<int> AvailableProtectionModes
        {
            get { return System.Enum.GetValues(typeof(NCDefinitions.PathProtectionType)).Cast<int>().ToList(); }
        }

        public ProtectionCommand ProtectionCommand
        {
            get { return (ProtectionCommand)WizardData.GetProperty("ProtectionCommand", 0); }
            set { WizardData.SetProperty("ProtectionCommand", (int)value); }
        }

        public Address ProtectionCommandSourceNode
        {
            get { return GetAddress("ProtectionCommandSourceNode"); }
            set { SetAddress("ProtectionCommandSourceNode", value); }
        }

        public Address ProtectionCommandDestinationNode
        {
            get { return GetAddress("ProtectionCommandDestinationNode"); }
            set { SetAddress("ProtectionCommandDestinationNode", value); }
        }

        public bool SendProtectionCommandToSourceNode
        {
            get { return WizardData.GetProperty("SendProtectionCommandToSourceNode", false); }
            set { WizardData.SetProperty("SendProtectionCommandToSourceNode", value); }
        }

        public RingProtectionCommand RingProtectionCommand
        {
            get { return (RingProtectionCommand)WizardData.GetProperty("RingProtectionCommand", 0); }
            set { WizardData.SetProperty("RingProtectionCommand", (int)value); }
        }

        public Address RingProtectionClearNode
        {
            get { return GetAddress("RingProtectionClearNode"); }
            set { SetAddress("RingProtectionClearNode", value); }
        }

        public Address RingProtectionBlockPort
        {
            get { return GetAddress("RingProtectionBlockPort"); }
            set { SetAddress("RingProtectionBlockPort", value); }
        }

        public Address MasterRing
        {
            get { return GetAddress("MasterRing"); }
            set { SetAddress("MasterRing", value); }
        }

        /// <summary>
        /// Drops a tunnel from the selection: the selected tunnel of the ring page is the master ring.
        /// </summary>
        public void RemoveSelectedTunnels(Address tunnel)
        {
            if (tunnel != null && tunnel.Equals(MasterRing))
            {
                MasterRing = null;
            }
        }

        public List<Address> AvailableLogicalRings
        {
            get { return GetAddresses("AvailableLogicalRings"); }
            set { SetAddresses("AvailableLogicalRings", value); }
        }

        public int BfdSessionInterval
        {
            get { return WizardData.GetProperty("BfdSessionInterval", 0); }
            set { WizardData.SetProperty("BfdSessionInterval", value); }
        }

        public int MaxBfdSessionInterval
        {
            get { return WizardData.GetProperty("MaxBfdSessionInterval", 0); }
            set { WizardData.SetProperty("MaxBfdSessionInterval", value); }
        }

        public int MinBfdSessionInterval
        {
            get { return WizardData.GetProperty("MinBfdSessionInterval", 0); }
            set { WizardData.SetProperty("MinBfdSessionInterval", value); }
        }

        #endregion

        #region Labels

        public List<PseudowireInfo> PseudoWires
        {
            get { return Data.PseudoWires; }
            set { Data.PseudoWires = value; }
        }

        public List<LinkLabels> LabelInformation
        {
            get { return Data.LabelInformation; }
            set { Data.LabelInformation = value; }
        }

        public List<LinkLabels> AvailableLabels
        {
            get { return Data.AvailableLabels; }
            set { Data.AvailableLabels = value; }
        }

        public Dictionary<LSPLinkInfo, int> ForwardLabels
        {
            get { return LabelInformation.ToDictionary(l => l.LspLinkInfo, l => l.ForwardLabel); }
        }

        public Dictionary<LSPLinkInfo, int> ReverseLabels
        {
            get { return LabelInformation.ToDictionary(l => l.LspLinkInfo, l => l.ReverseLabel); }
        }

        public Dictionary<LSPLinkInfo, int> AvailableForwardLabels
        {
            get { return AvailableLabels.ToDictionary(l => l.LspLinkInfo, l => l.ForwardLabel); }
        }

        public Dictionary<LSPLinkInfo, int> AvailableReverseLabels
        {
            get { return AvailableLabels.ToDictionary(l => l.LspLinkInfo, l => l.ReverseLabel); }
        }

        /// <summary>Sets the forward label of every LSP on the link.</summary>
        public void SetForwardLabel(LinkAddress linkAddress, int fwLabel, ref MethodResult result)
        {
            foreach (LinkLabels labels in LabelsOfLink(linkAddress, NCErrorCode.LinkNotFoundInLabelInformationForward, ref result))
            {
                labels.ForwardLabel = fwLabel;
            }
        }

        public void SetReverseLabel(LinkAddress linkAddress, int revLabel, ref MethodResult result)
        {
            foreach (LinkLabels labels in LabelsOfLink(linkAddress, NCErrorCode.LinkNotFoundInLabelInformationReverse, ref result))
            {
                labels.ReverseLabel = revLabel;
            }
        }

        private List<LinkLabels> LabelsOfLink(LinkAddress linkAddress, NCErrorCode notFound, ref MethodResult result)
        {
            var labels = LabelInformation.Where(l => Equals(l.LspLinkInfo.Link, linkAddress)).ToList();
            if (labels.Count == 0)
            {
                result.AddErrorCode(new NCMethodResult(notFound, new object[] { linkAddress }));
            }
            return labels;
        }

        #endregion

        #region QoS

        public bool UseSharedLsps
        {
            get { return WizardData.GetProperty("UseSharedLsps", false); }
            set { WizardData.SetProperty("UseSharedLsps", value); }
        }

        public bool UseHQos
        {
            get { return WizardData.GetProperty("UseHQos", false); }
            set { WizardData.SetProperty("UseHQos", value); }
        }

        public int HQosApplicationPriority
        {
            get { return WizardData.GetProperty("HQosApplicationPriority", 0); }
            set { WizardData.SetProperty("HQosApplicationPriority", value); }
        }

        public int RingPriority
        {
            get { return WizardData.GetProperty("RingPriority", 0); }
            set { WizardData.SetProperty("RingPriority", value); }
        }

        public int MinRingPriority
        {
            get { return WizardData.GetProperty("MinRingPriority", 0); }
            set { WizardData.SetProperty("MinRingPriority", value); }
        }

        public int MaxRingPriority
        {
            get { return WizardData.GetProperty("MaxRingPriority", 0); }
            set { WizardData.SetProperty("MaxRingPriority", value); }
        }

        public int DefaultRingPriority
        {
            get { return WizardData.GetProperty("DefaultRingPriority", 0); }
            set { WizardData.SetProperty("DefaultRingPriority", value); }
        }

        public int HQosMinAppPriority
        {
            get { return WizardData.GetProperty("HQosMinAppPriority", 0); }
            set { WizardData.SetProperty("HQosMinAppPriority", value); }
        }

        public int HQosMaxAppPriority
        {
            get { return WizardData.GetProperty("HQosMaxAppPriority", 0); }
            set { WizardData.SetProperty("HQosMaxAppPriority", value); }
        }

        public int HQosDefaultAppPriority
        {
            get { return WizardData.GetProperty("HQosDefaultAppPriority", 0); }
            set { WizardData.SetProperty("HQosDefaultAppPriority", value); }
        }

        public IList<KeyValuePair<Address, int>> WanPortQosIndexes
        {
            get { return Data.WanPortQosIndexes; }
            set { Data.WanPortQosIndexes = value; }
        }

        #endregion

        public List<ErrorCode> Remarks
        {
            get { return WizardData.Remarks; }
        }
    }
}
