/*
 * Backs a service-wizard page that shows attachment-circuit bandwidth per port and policer/shaper
 * QoS per LSP direction in two tables next to a graph of the service. LoadPage builds both tables
 * from the wizard data through ServiceWizardDataHandler, unless the wizard already marks this
 * page's content as loaded; Graph_InitGraphModelDone draws the graph and sets that mark. Choosing
 * a row or clicking a node moves a "follow me" highlight and its QoS label. The apply commands
 * write edited values back into the wizard data, refresh the labels and mark the summary page as
 * not loaded. Recalculate runs a model wizard step for default QoS values and reloads every label,
 * and the CRMI check turns its warnings into the page message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid.TreeList;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.WizardService;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.Service;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardService
{
    public class WizardQosParamsPageViewModel : WizardServicePageViewModel
    {
        #region Member Fields
        /// <summary>
        /// Maps each graph element (nodes and ports) to its port-table row. AddElementToTableX
        /// checks ContainsKey first, so a node shared by several ports gets a single row. Node
        /// clicks and the follow-me helpers look rows up here.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();
        private List<IElement> elementSelected = new List<IElement>();

        /// <summary>
        /// Keyed by the LSP name plus "F" or "R", so each LSP has two entries. Two LSPs with the
        /// same GetName() would make Dictionary.Add throw an ArgumentException while FillLspTable
        /// runs.
        /// </summary>
        private readonly Dictionary<LspKey, LspRowTag> lspRowTag = new Dictionary<LspKey, LspRowTag>();

        /// <summary>
        /// Element whose QoS label is currently shown as followed. It is whatever
        /// CustomExtensions.PortFollowMe returns, so it can differ from the row's own element.
        /// </summary>
        private IElement elementFollowMe;
        private QosPortRowTag portRowFollowMe;
        /// <summary>
        /// LSP key currently followed; it is set and cleared together with the graph highlight in
        /// the Follow Me methods.
        /// </summary>
        private LspKey lspFollowMe;
        private LspRowTag lspRowFollowMe;
        #endregion
        #region Var
        /// <summary>
        /// Set by NextPage and read through IsSuccess.
        /// </summary>
        private bool isSuccess;
        /// <summary>
        /// Newline-joined, translated warnings from the last CRMI check. It stays null until
        /// ValidationStepCheckCrmiConstraints first runs.
        /// </summary>
        private string pageMessage;
        private bool portEnabled;
        private bool lspEnabled;
        private bool isAdvanced = false;
        #endregion

        /// <summary>
        /// The setter raises no PropertyChanged, so a bound view only picks up the value it reads
        /// when it binds.
        /// </summary>
        public bool PortEnabled
        {
            get { return portEnabled; }
            set { portEnabled = value; }
        }

        public bool LspEnabled
        {
            get { return lspEnabled; }
            set { lspEnabled = value; }
        }

        /// <summary>
        /// When true, ApplyLsp also writes the shaper profile from the advanced bandwidth and burst
        /// fields. When false, only the policer is written.
        /// </summary>
        public bool IsAdvanced 
        {
            get => isAdvanced;
            set
            {
                isAdvanced = value;
                this.OnPropertyChanged("IsAdvanced");
            }
        }

        /// <summary>
        /// Returns the same instance as MyGraph; the class uses both names for that one graph.
        /// </summary>
        public IMyGraphBase MyGraphBase
        {
            get { return MyGraph; }
        }

        public IMyGraphBase MyGraph { get; private set; }

        public IGraph ItsGraphVM
        {
            get { return MyGraph.ItsGraphVM; }
        }

        protected GuiServiceInfo ItsServiceInfo { get; set; }

        public ObservableCollection<QosPortRowTag> PortElements { get; set; }

        public ObservableCollection<QosPortRowTag> PortElementsSelection { get; set; }

        public ObservableCollection<LspRowTag> LspElements { get; set; }

        public ObservableCollection<LspRowTag> LspElementsSelection { get; set; }

        /// <summary>
        /// Selecting the row that is already followed only clears the selection collection, so the
        /// highlight is not rebuilt. A different non-null row moves the follow-me to its element.
        /// Setting null only stores it and clears the selection; the highlight itself is removed by
        /// ClearElementFollowMe.
        /// </summary>
        public QosPortRowTag PortRowFollowMe
        {
            get { return portRowFollowMe; }
            set
            {
                if (portRowFollowMe != null && portRowFollowMe == value)
                {
                    PortElementsSelection.Clear();
                    return;
                }
                portRowFollowMe = value;
                if (portRowFollowMe != null)
                    SetElementFollowMe(portRowFollowMe.ItsElement);
                PortElementsSelection.Clear();
            }
        }

        /// <summary>
        /// Same pattern as PortRowFollowMe: reselecting the current LSP row only clears the
        /// selection, a new row moves the highlight through SetLspFollowMe, and null removes
        /// nothing by itself.
        /// </summary>
        public LspRowTag LspRowFollowMe
        {
            get { return lspRowFollowMe; }
            set
            {
                if (lspRowFollowMe != null && lspRowFollowMe == value)
                {
                    LspElementsSelection.Clear();
                    return;
                }
                lspRowFollowMe = value;
                if (lspRowFollowMe != null)
                    SetLspFollowMe(lspRowFollowMe.LspKey);
                LspElementsSelection.Clear();
            }
        }


        #region Ctor
        /// <summary>
        /// Constructor.
        /// </summary>
        public WizardQosParamsPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // The collections must exist before anything else runs, because the follow-me setters
            // and ClearPage clear them without null checks.
            InitTables();
            // The graph has to exist before the event hookups and ConfigureInteraction below,
            // which all go through MyGraph.
            MyGraph = new GraphDefaultLayerVM(true);
            // The "as" cast yields null when the wizard info is of another type. Every later use
            // of ItsServiceInfo would then throw a NullReferenceException.
            ItsServiceInfo = gWiz.GetWizardInfo() as GuiServiceInfo;

            // The graph content is loaded only once this event reports that the graph model is
            // ready, not in the constructor.
            MyGraph.InitGraphModelDone += Graph_InitGraphModelDone;
            MyGraph.LayoutEvent += this.MyGraphBase_LayoutEvent;

            ConfigureInteraction();
            // Port and LSP tables start enabled; ClearPage resets the port table to the same state.
            portEnabled = true;
            lspEnabled = true;
        }
        #endregion

        #region WizardPage
        /// <summary>
        /// Detaches the two graph handlers subscribed in the constructor. A failure is logged and
        /// not rethrown, so disposal always completes.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                MyGraph.InitGraphModelDone -= Graph_InitGraphModelDone;
                MyGraphBase.LayoutEvent -= this.MyGraphBase_LayoutEvent;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}",
                   GetType().Name, ex.ToString());
            }
        }

        private void InitTables()
        {
            this.PortElements = new ObservableCollection<QosPortRowTag>();
            this.PortElementsSelection = new ObservableCollection<QosPortRowTag>();
            this.LspElements = new ObservableCollection<LspRowTag>();
            this.LspElementsSelection = new ObservableCollection<LspRowTag>();
        }
        /// <summary>
        /// The follow-me state is cleared before the tables and dictionaries, because clearing the
        /// highlight passes elementRowTag and lspRowTag to CustomExtensions.
        /// </summary>
        private void ClearPage()
        {
            portEnabled = true;

            ClearElementFollowMe();
            ClearLspFollowMe();
            this.PortElements.Clear();
            this.PortElementsSelection.Clear();

            this.elementRowTag.Clear();

            this.LspElements.Clear();
            this.LspElementsSelection.Clear();

            this.lspRowTag.Clear();

            // The graph model is rebuilt later in Graph_InitGraphModelDone.
            this.MyGraphBase.RemoveGraphModel();
        }
        #endregion

        public override int GetNextPageDiff()
        {
            // Example: when back-end ports are needed the wizard moves one page ahead; otherwise
            // it moves two, skipping the next page.
            return ((GuiServiceWizard)ItsGuiWizard).NeedsBackEndPorts ? 1 : 2;
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardQosParams", ModuleType.Wizard); }
        }
        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        private bool canRecalculate = false;

        /// <summary>
        /// canRecalculate is computed before the loaded check, so it reflects the current wizard
        /// data on every visit, even when the tables are kept.
        /// </summary>
        public override void LoadPage()
        {
            ServiceWizardDataHandler dh = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            // Example: if the defaults have not yet been fetched and the calculation is port
            // based, recalculation is allowed. Once HasDefaultQosParameters is true it is blocked
            // whatever the other flags are.
            canRecalculate = !dh.HasDefaultQosParameters && (dh.PortBasedCalculation || !dh.ServiceNetworkBandwidthProfile.IsEmpty);

            // The loaded mark is set by Graph_InitGraphModelDone and reset by pages calling
            // PageContentLoaded with false. While it is set, the tables and graph are kept as they
            // are.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                return;
            ClearPage();

            /* fill the page according to the saved ServiceModel */
            FillTables();
            FillLspTable();

            // Runs after the tables are filled so that the page message matches the data just
            // shown.
            ValidationStepCheckCrmiConstraints();
        }

        public override void PageLoaded()
        {
            // Setting OverrideCursor to null gives the cursor back to normal WPF handling when the
            // page is shown.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            var syncMessage = string.Empty;
            // Both steps run in this order and share syncMessage; isSuccess keeps the result of
            // the second step.
            isSuccess = ((GuiServiceWizard)ItsGuiWizard).DoValidStep(ServiceWizardDataHandler.ServiceWizardStep.checkValidService, ref syncMessage, true);
            isSuccess = ((GuiServiceWizard)ItsGuiWizard).DoValidStep(ServiceWizardDataHandler.ServiceWizardStep.getDefaultLspQosSettingsForAcBandwidth, ref syncMessage, true);
        }

        public override string PageMessage()
        {
            return pageMessage;
        }

        #region MyGraph

        protected virtual void Graph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                // The input mode is added before the loaded check, so a cached page still reacts
                // to mouse input after its graph model is rebuilt.
                MyGraph.ItsGraphControl.InputModes.Add(MyGraph.EditorInputMode);

                if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                    return;

                // Any existing model is removed first, so RetrieveGraph draws the service from the
                // current wizard data onto an empty graph.
                MyGraph.RemoveGraphModel();
                ItsServiceInfo.RetrieveGraph(MyGraph, ItsGuiWizard.WizardData);

                // From now on LoadPage and this handler skip rebuilding until another page resets
                // the mark.
                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            }
            catch (Exception ex)
            {
                // Load failures are shown to the user and logged rather than propagated into the
                // graph event.
                DXMessageBox.Show("InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Reacts only to nodes tagged with a NetworkNodeTag that has an element. The dictionary
        /// indexer throws KeyNotFoundException for an element that has no row; that exception is
        /// caught and logged below.
        /// </summary>
        private void EditorInputMode_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            try
            {
                if (!(e.Item is INode node))
                    return;

                if (!(node.Tag is NetworkNodeTag tag) || tag.ItsElement == null)
                    return;

                // The "as" cast gives null for a row of another type, and the setter then only
                // clears the selection.
                PortRowFollowMe = elementRowTag[tag.ItsElement] as QosPortRowTag;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Selection_ItemSelected error: {0}",
                    ex.ToString());
            }
        }
       
        private void MyGraphBase_LayoutEvent(object sender, EventArgs e)
        {
            ItsServiceInfo.Layout();
        }
        #endregion

        #region Port Commands
        ICommand applyPortCommand;
        public System.Windows.Input.ICommand ApplyPortCommand
        {
            get
            {
                // The command is created on first access and cached, so bindings always get the
                // same instance.
                return applyPortCommand ?? (applyPortCommand = new RelayCommand(ApplyPort));
            }
        }
        /// <summary>
        /// Works only when the followed row is a port row; node rows have no editable values. After
        /// saving, the summary page is invalidated and the CRMI check runs again, so the page
        /// message follows the edit.
        /// </summary>
        void ApplyPort()
        {
            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            if (portRowFollowMe != null && portRowFollowMe.ItsElement.ElementAddress.AddressType == AddressType.PortAddress)
            {
                // The row's bandwidth and burst size form the AC bandwidth profile stored for that
                // port address.
                BandwidthProfile bp = new BandwidthProfile(portRowFollowMe.QosData.BandWidth, portRowFollowMe.QosData.BurstSize);
                dataHandler.SetPortAcBandwidth(portRowFollowMe.ItsElement.ElementAddress, bp);
                dataHandler.SetPortMaximumFrameSize(portRowFollowMe.ItsElement.ElementAddress, portRowFollowMe.MaxFrameSize);
                // The final true is passed to SetPortQosLabel here, while ReloadPortQosLabels
                // passes false.
                ItsServiceInfo.SetPortQosLabel(portRowFollowMe.ItsElement, portRowFollowMe.QosData, true);
                ReloadOtherPages();
                ValidationStepCheckCrmiConstraints();
            }
        }
        #endregion
        #region Lsp Commands
        ICommand applyLspCommand;
        public System.Windows.Input.ICommand ApplyLspCommand
        {
            get
            {
                return applyLspCommand ?? (applyLspCommand =
                    new RelayCommand(()=> { ApplyLsp(); }, ()=> { return CanApplyLsp(); }));
            }
        }
        /// <summary>
        /// Controls whether ApplyLspCommand can run: it is enabled only while an LSP row is
        /// followed.
        /// </summary>
        bool CanApplyLsp()
        {
            if (lspRowFollowMe != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The LSP's own source and destination ports decide the node pair. A forward row writes
        /// the policer from source node to destination node and the shaper in the opposite
        /// direction, and labels the destination port. A reverse row swaps both. If either port or
        /// node is not configured, nothing is written, but the summary page is still invalidated.
        /// </summary>
        void ApplyLsp()
        {
            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            if (lspRowFollowMe != null)
            {
                LSPInfo li = lspRowFollowMe.LspInfo;
                GUIModel.Port sourcePort = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(li.SourcePort);
                GUIModel.Port destPort = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(li.DestinationPort);
                if (sourcePort != null && destPort != null)
                {
                    GUIModel.ConfiguredNode sourceNode = sourcePort.GetNode() as GUIModel.ConfiguredNode;
                    GUIModel.ConfiguredNode destNode = destPort.GetNode() as GUIModel.ConfiguredNode;
                    if (sourceNode != null && destNode != null)
                    {
                        if(lspRowFollowMe.Forward)
                        {
                            BandwidthProfile bp = new BandwidthProfile(lspRowFollowMe.QosData.BandWidth, lspRowFollowMe.QosData.BurstSize);
                            dataHandler.SetLspPolicerBandwidthProfile(sourceNode.ElementAddress, destNode.ElementAddress,
                                lspRowFollowMe.QosData.IsProtectionOrHitless, bp);
                            // Best and worst case are read back after the new policer is stored,
                            // so the row shows values computed from the profile just written.
                            lspRowFollowMe.QosData.BandWidthBestCase = dataHandler.GetLspUserBandwidthBestCase(sourceNode.ElementAddress, destNode.ElementAddress, lspRowFollowMe.QosData.IsProtectionOrHitless);
                            lspRowFollowMe.QosData.BandWidthWorstCase = dataHandler.GetLspUserBandwidthWorstCase(sourceNode.ElementAddress, destNode.ElementAddress, lspRowFollowMe.QosData.IsProtectionOrHitless);
                            if (IsAdvanced)
                            {
                                // The shaper uses the advanced fields and is keyed with the node
                                // order reversed relative to the policer, matching how
                                // FillLspTable reads the shaper from the opposite direction's
                                // settings.
                                BandwidthProfile sbp = new BandwidthProfile(lspRowFollowMe.QosData.BandWidthAdvanced, lspRowFollowMe.QosData.BurstSizeAdvanced);
                                dataHandler.SetLspShaperBandwidthProfile(destNode.ElementAddress, sourceNode.ElementAddress,
                                    lspRowFollowMe.QosData.IsProtectionOrHitless, sbp);
                            }
                            // Forward LSP rows carry their label on the destination port;
                            // SetFollowLspPortQosLabel and ReloadLspQosLabels use the same port
                            // choice.
                            ItsServiceInfo.SetLspPortQosLabel(new LspPortKey(destPort, li.LspId), lspRowFollowMe.QosData, true);
                        }
                        else
                        {
                            BandwidthProfile bp = new BandwidthProfile(lspRowFollowMe.QosData.BandWidth, lspRowFollowMe.QosData.BurstSize);
                            dataHandler.SetLspPolicerBandwidthProfile(destNode.ElementAddress, sourceNode.ElementAddress,
                                lspRowFollowMe.QosData.IsProtectionOrHitless, bp);
                            lspRowFollowMe.QosData.BandWidthBestCase = dataHandler.GetLspUserBandwidthBestCase(destNode.ElementAddress, sourceNode.ElementAddress, lspRowFollowMe.QosData.IsProtectionOrHitless);
                            lspRowFollowMe.QosData.BandWidthWorstCase = dataHandler.GetLspUserBandwidthWorstCase(destNode.ElementAddress, sourceNode.ElementAddress, lspRowFollowMe.QosData.IsProtectionOrHitless);
                            if (IsAdvanced)
                            {
                                BandwidthProfile sbp = new BandwidthProfile(lspRowFollowMe.QosData.BandWidthAdvanced, lspRowFollowMe.QosData.BurstSizeAdvanced);
                                dataHandler.SetLspShaperBandwidthProfile(sourceNode.ElementAddress, destNode.ElementAddress,
                                    lspRowFollowMe.QosData.IsProtectionOrHitless, sbp);
                            }
                            ItsServiceInfo.SetLspPortQosLabel(new LspPortKey(sourcePort, li.LspId), lspRowFollowMe.QosData, true);
                        }
                        // The row is refreshed so that the best-case and worst-case values updated
                        // above become visible.
                        lspRowFollowMe.RefreshView();
                    }
                }
            }
            // This runs even when no row is followed or the ports could not be resolved.
            ReloadOtherPages();
        }

        ICommand recalcCommand;
        public ICommand RecalcCommand
        {
            get
            {
                if (recalcCommand == null)
                {
                    recalcCommand = new RelayCommand(() => { Recalculate(); }, () => { return CanRecalculate(); });
                }
                return recalcCommand;
            }
        }
        bool CanRecalculate()
        {
            return canRecalculate;
        }
        /// <summary>
        /// Returns early once default QoS parameters exist, matching CanRecalculate. On a failed
        /// step the first error is logged and the wizard data stays unchanged. On success the
        /// returned data replaces the wizard data and every port and LSP label is reloaded from it.
        /// </summary>
        private void Recalculate()
        {
            var result = new MethodResult(MethodResult.OK);
            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            if (dataHandler.HasDefaultQosParameters)
                return;
            // Port-based calculation asks for defaults derived from the network bandwidth;
            // otherwise the plain default-settings step is selected.
            if (dataHandler.PortBasedCalculation)
                dataHandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.getDefaultQosSettingsForNetworkBandwidth;
            else
                dataHandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.getDefaultQosSettings;
            // The model runs the step chosen by WizardStep just above and returns a new wizard
            // data object.
            WCFWizardData newWiz = GUIModel.Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Service Wizard getDefaultParameterSettings step failure: {0}.",
                    result.Errors[0].ErrorText);
                return;
            }
            // Replacing the wizard data lets the reload methods below create handlers that see the
            // new defaults.
            ItsGuiWizard.WizardData = newWiz;

            ReloadPortQosLabels();
            ReloadLspQosLabels();
        }
        #endregion

        RelayCommand<TreeListNodeValidationEventArgs> validateQosCommand;
        public RelayCommand<TreeListNodeValidationEventArgs> ValidateQosCommand
        {
            get
            {
                if (validateQosCommand == null)
                {
                    validateQosCommand = new RelayCommand<TreeListNodeValidationEventArgs>(CheckSettings);
                }
                return validateQosCommand;
            }
        }

        private void CheckSettings(TreeListNodeValidationEventArgs e)
        {
            object value = e.Value;
        }

        #region Interaction
        /// <summary>
        /// Nodes and labels can be selected and moved but not clicked, and highlights use the
        /// follow-me node installer and the follow-me edge brush. This must run after MyGraph is
        /// assigned, because it reaches the graph through it.
        /// </summary>
        private void ConfigureInteraction()
        {
            MyGraphBase.ViewIsChecked = true;
            MyGraphBase.EditorInputMode.ClickableItems = GraphItemTypes.None;
            MyGraphBase.EditorInputMode.SelectableItems = GraphItemTypes.Node | GraphItemTypes.NodeLabel | GraphItemTypes.EdgeLabel;
            MyGraphBase.EditorInputMode.MovableItems = GraphItemTypes.Node | GraphItemTypes.NodeLabel | GraphItemTypes.EdgeLabel;
            ItsGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(new NodeHighlightFollowMeInstaller());
            ItsGraphVM.GetDecorator().EdgeDecorator.HighlightDecorator.AddChainLink(new MyEdgeLookupChainLink(MyBrushes.FollowMeBrush()));
            MyGraph.EditorInputMode.ItemClicked += EditorInputMode_ItemClicked;
        }
        #endregion

        #region Tables
        /// <summary>
        /// Builds the port table from the AC bandwidth map: each port's node row is added before
        /// the port row, and ports that are not configured are skipped. Example: two ports on one
        /// node yield rows node, port1, port2, because the second node insert is skipped by
        /// ContainsKey. Maximum frame sizes are then copied into port rows that already exist.
        /// </summary>
        private void FillTables()
        {
            PortElements.Clear();
            elementRowTag.Clear();

            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            if (dataHandler.PortAcBandwidths != null && dataHandler.PortAcBandwidths.Count != 0)
            {
                foreach (KeyValuePair<Address, BandwidthProfile> portBandwidth in dataHandler.PortAcBandwidths)
                {
                    IElement port = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(portBandwidth.Key);
                    if (port == null)
                        continue;

                    IElement node = port.GetNode();
                    // CIR, CBS, PIR and PBS are copied so that the port row keeps the full
                    // profile, including the peak values.
                    int bandwidth = portBandwidth.Value.Cir;
                    int burstSize = portBandwidth.Value.Cbs;
                    int peakBandwidth = portBandwidth.Value.Pir;
                    int peakBurstSize = portBandwidth.Value.Pbs;
                    // The node row acts as a parent entry with no bandwidth values of its own.
                    AddElementToTableX(node, null, 0, 0, 0, 0);
                    AddElementToTableX(port, node, bandwidth, burstSize, peakBandwidth, peakBurstSize);
                }
            }

            if (dataHandler.PortMaximumFrameSizes != null && dataHandler.PortMaximumFrameSizes.Count != 0)
            {
                foreach (KeyValuePair<Address, int> frameSize in dataHandler.PortMaximumFrameSizes)
                {
                    IElement port = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(frameSize.Key);
                    // Frame sizes for ports that have no AC bandwidth entry find no row and are
                    // ignored.
                    if (port != null && elementRowTag.ContainsKey(port))
                    {
                        QosPortRowTag portRow = elementRowTag[port] as QosPortRowTag;
                        if (portRow != null)
                            portRow.MaxFrameSize = frameSize.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Only node and port addresses produce rows; any other address type is left out. Node rows
        /// get empty profiles, while port rows get the given profile plus editing limits from the
        /// base class.
        /// </summary>
        private void AddElementToTableX(IElement element, IElement parentElement = null, int bandwidth = 0, int burstSize = 0, int peakBandwidth = 0, int peakBurstSize = 0)
        {
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    if (!elementRowTag.ContainsKey(element))
                    {
                        QosPortRowTag nodeRow = new QosPortRowTag(element, parentElement,
                            new QosData(BandwidthProfile.Empty, BandwidthProfile.Empty, ApplyPortCommand, false, false));
                        PortElements.Add(nodeRow);
                        elementRowTag.Add(element, nodeRow);
                    }
                    break;
                case AddressType.PortAddress:
                    if (!elementRowTag.ContainsKey(element))
                    {
                        BandwidthProfile bp = new BandwidthProfile(bandwidth, burstSize, peakBandwidth, peakBurstSize);
                        QosPortRowTag portRow = new QosPortRowTag(element, parentElement,
                            new QosData(bp, BandwidthProfile.Empty, ApplyPortCommand, false, true));
                        // The minimum and maximum limits come from the base page and bound the
                        // values a user can enter in the row.
                        portRow.QosData.MinBandWidth = AcBandWidthMinValue;
                        portRow.QosData.MaxBandWidth = AcBandWidthMaxValue;
                        portRow.QosData.MinBurstSize = AcBurstSizeMinValue;
                        portRow.QosData.MaxBurstSize = AcBurstSizeMaxValue;
                        portRow.MinMaxFrameSize = MinOfMaxFrameSize;
                        portRow.MaxMaxFrameSize = MaxOfMaxFrameSize;
                        PortElements.Add(portRow);
                        elementRowTag.Add(element, portRow);
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds two rows per LSP, forward from EdgeNodes[0] to EdgeNodes[1] and reverse the other
        /// way, with settings fetched for both directions. A connection without
        /// ConnectionInfoFromDataHandler ends the whole method, so connections after it add no
        /// rows.
        /// </summary>
        private void FillLspTable()
        {
            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            foreach (KeyValuePair<GUIModel.Connection, bool> connection in ItsServiceInfo.GetUsedConnectionsExtraInfoForService(ItsGuiWizard.WizardData))
            {
                if (connection.Key.ConnectionInfoFromDataHandler == null)
                    return;

                foreach (LSPInfo lsp in connection.Key.ConnectionInfoFromDataHandler.LSPs)
                {
                    // The protection flag is true if either the LSP itself is a protection LSP or
                    // the connection's bool value is true. The same flag keys every data-handler
                    // lookup for this LSP.
                    bool isProtectionOrHitless = lsp.IsProtection || connection.Value;
                    GUIModel.ConfiguredNode firstNode = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.ConfiguredNode>(lsp.EdgeNodes[0]);
                    GUIModel.ConfiguredNode secondNode = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.ConfiguredNode>(lsp.EdgeNodes[1]);
                    // LSPs whose edge nodes are not configured in the model get no rows at all.
                    if (firstNode == null || secondNode == null)
                        continue;

                    LspQosSettings forwardSettings = dataHandler.GetLspQosSettings(firstNode.ElementAddress, secondNode.ElementAddress, isProtectionOrHitless);
                    LspQosSettings reverseSettings = dataHandler.GetLspQosSettings(secondNode.ElementAddress, firstNode.ElementAddress, isProtectionOrHitless);

                    BandwidthProfile forwardPolicer = forwardSettings.GetPolicerGrossBandwidthProfile();
                    // The forward row's shaper comes from the reverse-direction settings, while
                    // its useful profiles below come from the forward settings. The reverse row
                    // mirrors this.
                    BandwidthProfile forwardShaper = reverseSettings.GetShaperGrossBandwidthProfile();
                    QosData forwardQos = new QosData(forwardPolicer, forwardShaper, ApplyLspCommand, isProtectionOrHitless, true);
                    forwardQos.PolicerUsefulBandwidthProfile = forwardSettings.GetPolicerUsefulBandwidthProfile();
                    forwardQos.ShaperUsefulBandwidthProfile = forwardSettings.GetShaperUsefulBandwidthProfile();
                    forwardQos.MinBandWidth = AcBandWidthMinValue;
                    forwardQos.MaxBandWidth = AcBandWidthMaxValue;
                    forwardQos.MinBurstSize = AcBurstSizeMinValue;
                    forwardQos.MaxBurstSize = AcBurstSizeMaxValue;
                    forwardQos.BandWidthBestCase = dataHandler.GetLspUserBandwidthBestCase(firstNode.ElementAddress, secondNode.ElementAddress, isProtectionOrHitless);
                    forwardQos.BandWidthWorstCase = dataHandler.GetLspUserBandwidthWorstCase(firstNode.ElementAddress, secondNode.ElementAddress, isProtectionOrHitless);
                    // Example: an LSP named "L1" gets the keys "L1F" and "L1R".
                    LspKey forwardKey = new LspKey(lsp.GetName() + "F");
                    // Both rows share one display name, "connection name - LSP name", and are told
                    // apart by the Forward flag.
                    string lspName = connection.Key.GetElementName() + " - " + lsp.GetName();
                    LspRowTag forwardRow = new LspRowTag(lspName, firstNode, secondNode, true, forwardKey, lsp, forwardQos);
                    LspElements.Add(forwardRow);
                    lspRowTag.Add(forwardKey, forwardRow);

                    BandwidthProfile reversePolicer = reverseSettings.GetPolicerGrossBandwidthProfile();
                    BandwidthProfile reverseShaper = forwardSettings.GetShaperGrossBandwidthProfile();
                    QosData reverseQos = new QosData(reversePolicer, reverseShaper, ApplyLspCommand, isProtectionOrHitless, true);
                    reverseQos.PolicerUsefulBandwidthProfile = reverseSettings.GetPolicerUsefulBandwidthProfile();
                    reverseQos.ShaperUsefulBandwidthProfile = reverseSettings.GetShaperUsefulBandwidthProfile();
                    reverseQos.MinBandWidth = AcBandWidthMinValue;
                    reverseQos.MaxBandWidth = AcBandWidthMaxValue;
                    reverseQos.MinBurstSize = AcBurstSizeMinValue;
                    reverseQos.MaxBurstSize = AcBurstSizeMaxValue;
                    reverseQos.BandWidthBestCase = dataHandler.GetLspUserBandwidthBestCase(secondNode.ElementAddress, firstNode.ElementAddress, isProtectionOrHitless);
                    reverseQos.BandWidthWorstCase = dataHandler.GetLspUserBandwidthWorstCase(secondNode.ElementAddress, firstNode.ElementAddress, isProtectionOrHitless);
                    LspKey reverseKey = new LspKey(lsp.GetName() + "R");
                    LspRowTag reverseRow = new LspRowTag(lspName, secondNode, firstNode, false, reverseKey, lsp, reverseQos);
                    LspElements.Add(reverseRow);
                    lspRowTag.Add(reverseKey, reverseRow);
                }
            }
        }
        #endregion

        #region Follow Me
        /// <summary>
        /// The old label is turned off before CustomExtensions.PortFollowMe picks the new followed
        /// element, which it does from the clicked element, the previous one, the row map and the
        /// graph. The label is then turned on for that result.
        /// </summary>
        private void SetElementFollowMe(IElement element)
        {
            if (element == null)
                return;

            if (elementFollowMe != null)
                ItsServiceInfo.SetFollowQosLabel(elementFollowMe, false);

            elementFollowMe = CustomExtensions.PortFollowMe(element, elementFollowMe, elementRowTag, MyGraphBase);

            if (elementFollowMe != null)
                ItsServiceInfo.SetFollowQosLabel(elementFollowMe, true);
        }

        /// <summary>
        /// After the highlight is removed, setting PortRowFollowMe to null only clears the stored
        /// row and the selection, because the setter skips SetElementFollowMe for null.
        /// </summary>
        private void ClearElementFollowMe()
        {
            if (elementFollowMe == null)
                return;

            ItsServiceInfo.SetFollowQosLabel(elementFollowMe, false);
            CustomExtensions.ClearPortFollowMe(elementFollowMe, elementRowTag, MyGraphBase);
            elementFollowMe = null;
            PortRowFollowMe = null;
        }

        /// <summary>
        /// Same sequence as SetElementFollowMe, except that the label is switched through the LSP's
        /// port rather than an element.
        /// </summary>
        private void SetLspFollowMe(LspKey lspKey)
        {
            if (lspFollowMe != null)
                SetFollowLspPortQosLabel(lspFollowMe, false);

            lspFollowMe = CustomExtensions.LspFollowMe(lspKey, lspFollowMe, lspRowTag, MyGraphBase);

            if (lspFollowMe != null)
                SetFollowLspPortQosLabel(lspFollowMe, true);
        }

        /// <summary>
        /// lspFollowMe is nulled before LspRowFollowMe is reset, and the setter does not call back
        /// into SetLspFollowMe for null.
        /// </summary>
        private void ClearLspFollowMe()
        {
            if (lspFollowMe == null)
                return;

            SetFollowLspPortQosLabel(lspFollowMe, false);
            CustomExtensions.ClearLspFollowMe(lspFollowMe, lspRowTag, MyGraphBase);
            lspFollowMe = null;
            LspRowFollowMe = null;
        }

        /// <summary>
        /// Keys that are not in the table and LSPs whose ports are not configured are ignored.
        /// Otherwise the label sits on the destination port for forward rows and on the source port
        /// for reverse rows.
        /// </summary>
        private void SetFollowLspPortQosLabel(LspKey lspKey, bool follow)
        {
            if (!lspRowTag.ContainsKey(lspKey))
                return;

            LSPInfo li = lspRowTag[lspKey].LspInfo;
            GUIModel.Port sourcePort = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(li.SourcePort);
            GUIModel.Port destPort = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(li.DestinationPort);
            if (sourcePort == null || destPort == null)
                return;

            if (lspRowTag[lspKey].Forward)
                ItsServiceInfo.SetFollowQosLabel(new LspPortKey(destPort, li.LspId), follow);
            else
                ItsServiceInfo.SetFollowQosLabel(new LspPortKey(sourcePort, li.LspId), follow);
        }
        #endregion

        #region Reload
        /// <summary>
        /// Copies CIR and CBS from the current wizard data into each row whose address is in the
        /// bandwidth map. Node rows and unmatched ports keep their values, but every row's label is
        /// still redrawn.
        /// </summary>
        private void ReloadPortQosLabels()
        {
            ClearElementFollowMe();
            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            foreach (QosPortRowTag portRow in PortElements)
            {
                if (dataHandler.PortAcBandwidths.ContainsKey(portRow.ItsElement.ElementAddress))
                {
                    portRow.QosData.BandWidth = dataHandler.PortAcBandwidths[portRow.ItsElement.ElementAddress].Cir;
                    portRow.QosData.BurstSize = dataHandler.PortAcBandwidths[portRow.ItsElement.ElementAddress].Cbs;
                }
                ItsServiceInfo.SetPortQosLabel(portRow.ItsElement, portRow.QosData, false);
            }
        }

        /// <summary>
        /// Rereads policer, shaper and best/worst-case bandwidth for each row from the current
        /// wizard data and then redraws its label. Rows whose edge nodes are not configured keep
        /// their values but still get their label updated if both ports resolve.
        /// </summary>
        private void ReloadLspQosLabels()
        {
            ClearLspFollowMe();
            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            foreach (LspRowTag lspRow in LspElements)
            {
                LSPInfo li = lspRow.LspInfo;
                GUIModel.ConfiguredNode firstNode = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.ConfiguredNode>(lspRow.LspInfo.EdgeNodes[0]);
                GUIModel.ConfiguredNode secondNode = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.ConfiguredNode>(lspRow.LspInfo.EdgeNodes[1]);
                if (firstNode != null && secondNode != null)
                {
                    // Example: a forward row reads from EdgeNodes[0] to EdgeNodes[1], and a
                    // reverse row from EdgeNodes[1] to EdgeNodes[0]. The shaper below is read with
                    // the order swapped.
                    GUIModel.ConfiguredNode fromNode = lspRow.Forward ? firstNode : secondNode;
                    GUIModel.ConfiguredNode toNode = lspRow.Forward ? secondNode : firstNode;
                    bool isProtectionOrHitless = lspRow.QosData.IsProtectionOrHitless;

                    BandwidthProfile policer = dataHandler.GetLspPolicerGrossBandwidthProfile(fromNode.ElementAddress, toNode.ElementAddress, isProtectionOrHitless);
                    lspRow.QosData.BandWidth = policer.Cir;
                    lspRow.QosData.BurstSize = policer.Cbs;
                    BandwidthProfile shaper = dataHandler.GetLspShaperGrossBandwidthProfile(toNode.ElementAddress, fromNode.ElementAddress, isProtectionOrHitless);
                    lspRow.QosData.BandWidthAdvanced = shaper.Cir;
                    lspRow.QosData.BurstSizeAdvanced = shaper.Cbs;
                    lspRow.QosData.BandWidthBestCase = dataHandler.GetLspUserBandwidthBestCase(fromNode.ElementAddress, toNode.ElementAddress, isProtectionOrHitless);
                    lspRow.QosData.BandWidthWorstCase = dataHandler.GetLspUserBandwidthWorstCase(fromNode.ElementAddress, toNode.ElementAddress, isProtectionOrHitless);
                }

                GUIModel.Port sourcePort = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(li.SourcePort);
                GUIModel.Port destPort = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(li.DestinationPort);
                if (sourcePort != null && destPort != null)
                {
                    if (lspRow.Forward)
                        ItsServiceInfo.SetLspPortQosLabel(new LspPortKey(destPort, li.LspId), lspRow.QosData, false);
                    else
                        ItsServiceInfo.SetLspPortQosLabel(new LspPortKey(sourcePort, li.LspId), lspRow.QosData, false);
                }
            }
        }

        /// <summary>
        /// Runs the CRMI constraint step and uses only its warnings; the returned wizard data is
        /// ignored and errors add nothing to the message. Example: two warnings give their two
        /// translated texts separated by CR LF, and no warnings give an empty message.
        /// </summary>
        private void ValidationStepCheckCrmiConstraints()
        {
            var result = new MethodResult(MethodResult.OK);
            ServiceWizardDataHandler dataHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            dataHandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.checkCrmiConstraints;
            GUIModel.Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);

            string message = string.Empty;
            if (result.HasWarnings)
            {
                foreach (ErrorCode warning in result.Warnings)
                {
                    if (message.Length > 0)
                        message += "\r\n";
                    message += GuiTranslation.Translate(warning.ErrorText);
                }
            }
            pageMessage = message;
        }

        /// <summary>
        /// Clears the summary page's loaded mark so that it rebuilds from the changed wizard data
        /// the next time it is shown.
        /// </summary>
        protected virtual void ReloadOtherPages()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetSummaryPageNumber(), false);
        }
        #endregion
    }
}
