/*
 * Builds the wizard page where the user picks the ports of a node that form a link aggregation,
 * and sets its description, protocol, negotiation mode, duplex, speed and flow control. Each
 * editable property writes straight into the shared ItsGuiWizard.WizardData through a new
 * LinkAggregationWizardDataHandler, so later pages read the user's choices from there. LoadPage
 * asks the model for the node's available ports and turns them into a flat list of node, card,
 * aggregation and port rows. In modify mode it then fetches the existing aggregation, ticks its
 * ports and swaps in that configuration. Ticking a row inserts or removes the port and re-queries
 * which ports stay selectable. NextPage runs a check step and records the outcome for IsSuccess.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.LinkAggregation;
using BELROBEX.NetworkConfigurator.LinkAggregation.Wizard;

#endregion

namespace BELROBEX.Gui.WizardLinkAggregation
{
    /// <summary>
    /// Except for display state, everything the following pages need is kept in
    /// ItsGuiWizard.WizardData, not in fields of this view model.
    /// </summary>
    public class WizardSelectPortsPageViewModel : WizardBasePageViewModel
    {
        #region Fields

        /// <summary>
        /// Outcome of the last NextPage call, returned by IsSuccess; it stays false until a check
        /// step succeeds.
        /// </summary>
        private bool isSuccess;

        #endregion

        #region Properties

        /// <summary>
        /// Rows in the order they were added: the node, then for each port its card, any
        /// aggregation row and the port itself. Every row is also indexed in
        /// lagPortSelectionRowTag.
        /// </summary>
        public ObservableCollection<ElementRowTag> LagPortSelectionElements { get; private set; }

        public ObservableCollection<ElementRowTag> LagPortSelectionElementsSelection { get; set; }

        /// <summary>
        /// Maps each element to its row so an element is added only once and a checkbox can be
        /// reached by element; it is cleared together with LagPortSelectionElements and filled with
        /// it in the Add methods, so both hold the same rows.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> lagPortSelectionRowTag = new Dictionary<IElement, ElementRowTag>();

        private string lagDescription;

        public string LagDescription
        {
            get { return lagDescription; }
            // The equality check skips unchanged values; any other value, including the
            // constructor's empty string and the text loaded in LoadPage, is written into the
            // wizard data.
            set
            {
                if (lagDescription == value)
                    return;

                lagDescription = value;
                // The handler is built from the current ItsGuiWizard.WizardData on each write, so
                // it picks up the object that LoadPage or NextPage may have swapped in.
                LinkAggregationWizardDataHandler dh = new LinkAggregationWizardDataHandler(ItsGuiWizard.WizardData);
                dh.LinkAggregationPortDescription = lagDescription;

                OnPropertyChanged();
            }
        }

        private bool lacpProtocol;

        public bool LacpProtocol
        {
            get { return lacpProtocol; }
            set
            {
                if (value == lacpProtocol)
                    return;

                // In modify mode the protocol is fixed: the field is not changed, nothing is
                // written and no change notification is raised.
                if (ItsGuiWizard.ModifyAction)
                    return;

                lacpProtocol = value;
                LinkAggregationWizardDataHandler dh = new LinkAggregationWizardDataHandler(ItsGuiWizard.WizardData);
                // true is stored as LACP and false as Manual.
                if (lacpProtocol)
                    dh.Protocol = LinkAggregation.LinkAggregationProtocol.LACP;
                else
                    dh.Protocol = LinkAggregation.LinkAggregationProtocol.Manual;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Recomputed on each read as the inverse of ModifyAction; no change notification is raised
        /// for it.
        /// </summary>
        public bool IsCreate
        {
            get { return !ItsGuiWizard.ModifyAction; }
        }

        #region CtrlMode

        /// <summary>
        /// Maps each negotiation value to its translated label. The keys are the values the
        /// CtrlModeSelected setter stores.
        /// </summary>
        public Dictionary<LinkAggregationWizardDataHandler.MelremexPortCtrlModeValues, string> CtrlModeList { get; set; }

        private LinkAggregationWizardDataHandler.MelremexPortCtrlModeValues ctrlModeSelected;

        public LinkAggregationWizardDataHandler.MelremexPortCtrlModeValues CtrlModeSelected
        {
            get { return ctrlModeSelected; }
            set
            {
                if (ctrlModeSelected != value)
                {
                    ctrlModeSelected = value;
                    // Values below zero are kept in the field and notified but not written. Any
                    // other value is stored as an int in NegotiationMode, then
                    // DisableOtherPropsWhenAuto recomputes the state of the dependent controls.
                    if (ctrlModeSelected >= 0)
                    {
                        LinkAggregationWizardDataHandler dh = new LinkAggregationWizardDataHandler(ItsGuiWizard.WizardData);
                        dh.NegotiationMode = (int)ctrlModeSelected;
                        DisableOtherPropsWhenAuto(ref dh);
                    }

                    OnPropertyChanged();
                }
            }
        }

        private bool ctrlModeEnabled;

        public bool CtrlModeEnabled
        {
            get { return ctrlModeEnabled; }
            set
            {
                ctrlModeEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set only by DisableOtherPropsWhenAuto; before that it has the enum's default value,
        /// Visibility.Visible.
        /// </summary>
        private Visibility speedSettingsVisible;

        public Visibility SpeedSettingsVisible
        {
            get { return speedSettingsVisible; }
            set
            {
                speedSettingsVisible = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region CtrlDuplex

        public Dictionary<LinkAggregationWizardDataHandler.MelremexPortCtrlDuplexValues, string> CtrlDuplexList { get; set; }

        private LinkAggregationWizardDataHandler.MelremexPortCtrlDuplexValues ctrlDuplexSelected;

        public LinkAggregationWizardDataHandler.MelremexPortCtrlDuplexValues CtrlDuplexSelected
        {
            get { return ctrlDuplexSelected; }
            set
            {
                if (ctrlDuplexSelected != value)
                {
                    // A stored duplex value also decides through DisableOtherPropsWhenHalfDuplex
                    // whether flow control can be edited.
                    ctrlDuplexSelected = value;
                    if (ctrlDuplexSelected >= 0)
                    {
                        LinkAggregationWizardDataHandler dh = new LinkAggregationWizardDataHandler(ItsGuiWizard.WizardData);
                        dh.DuplexMode = (int)ctrlDuplexSelected;
                        DisableOtherPropsWhenHalfDuplex(ref dh);
                    }

                    OnPropertyChanged();
                }
            }
        }

        private bool ctrlDuplexEnabled;

        public bool CtrlDuplexEnabled
        {
            get { return ctrlDuplexEnabled; }
            set
            {
                ctrlDuplexEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set to -1 by the helpers to clear the combo's selection. Otherwise it changes only
        /// through binding.
        /// </summary>
        private int ctrlDuplexIndex;
        public int CtrlDuplexIndex
        {
            get { return ctrlDuplexIndex; }
            set
            {
                ctrlDuplexIndex = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region CtrlSpeed

        public Dictionary<LinkAggregationWizardDataHandler.MelremexPortCtrlSpeedValues, string> CtrlSpeedList { get; set; }

        private LinkAggregationWizardDataHandler.MelremexPortCtrlSpeedValues ctrlSpeedSelected;

        public LinkAggregationWizardDataHandler.MelremexPortCtrlSpeedValues CtrlSpeedSelected
        {
            get { return ctrlSpeedSelected; }
            set
            {
                // Speed has no dependent controls, so a change only writes the int value into the
                // wizard data.
                if (ctrlSpeedSelected != value)
                {
                    ctrlSpeedSelected = value;
                    if (ctrlSpeedSelected >= 0)
                    {
                        LinkAggregationWizardDataHandler dh = new LinkAggregationWizardDataHandler(ItsGuiWizard.WizardData);
                        dh.Speed = (int)ctrlSpeedSelected;
                    }

                    OnPropertyChanged();
                }
            }
        }

        private bool ctrlSpeedEnabled;

        public bool CtrlSpeedEnabled
        {
            get { return ctrlSpeedEnabled; }
            set
            {
                ctrlSpeedEnabled = value;
                OnPropertyChanged();
            }
        }

        private int ctrlSpeedIndex;
        public int CtrlSpeedIndex
        {
            get { return ctrlSpeedIndex; }
            set
            {
                ctrlSpeedIndex = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region CtrlFlowControl

        public Dictionary<LinkAggregationWizardDataHandler.MelremexPortCtrlFlowControlValues, string> CtrlFlowControlList { get; set; }

        private LinkAggregationWizardDataHandler.MelremexPortCtrlFlowControlValues ctrlFlowControlSelected;

        public LinkAggregationWizardDataHandler.MelremexPortCtrlFlowControlValues CtrlFlowControlSelected
        {
            get { return ctrlFlowControlSelected; }
            set
            {
                // Follows the same pattern as the other combos: a new value of zero or more is
                // written as an int into FlowControl.
                if (ctrlFlowControlSelected != value)
                {
                    ctrlFlowControlSelected = value;
                    if (ctrlFlowControlSelected >= 0)
                    {
                        LinkAggregationWizardDataHandler dh = new LinkAggregationWizardDataHandler(ItsGuiWizard.WizardData);
                        dh.FlowControl = (int)ctrlFlowControlSelected;

                    }
                    OnPropertyChanged();
                }
            }
        }

        private bool ctrlFlowControlEnabled;

        public bool CtrlFlowControlEnabled
        {
            get { return ctrlFlowControlEnabled; }
            set
            {
                ctrlFlowControlEnabled = value;
                OnPropertyChanged();
            }
        }

        private int ctrlFlowControlIndex;
        public int CtrlFlowControlIndex
        {
            get { return ctrlFlowControlIndex; }
            set
            {
                ctrlFlowControlIndex = value;
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// The node whose ports are listed. LoadPage sets it, and SelectCommandExecute reads it to
        /// re-query available ports. While it is null no rows are built and the re-query returns an
        /// empty list.
        /// </summary>
        private ConfiguredNode itsNode;

        #endregion

        /// <summary>
        /// The base constructor must have set ItsGuiWizard: assigning LagDescription here changes
        /// it from null to empty and so writes through to the wizard data.
        /// </summary>
        public WizardSelectPortsPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            LagDescription = string.Empty;
            InitTables();

            #region CtrlMode

            CtrlModeList = new Dictionary<LinkAggregationWizardDataHandler.MelremexPortCtrlModeValues, string>
            {
                { LinkAggregationWizardDataHandler.MelremexPortCtrlModeValues.auto, GuiTranslation.Translate("auto") },
                { LinkAggregationWizardDataHandler.MelremexPortCtrlModeValues.noNegotiation, GuiTranslation.Translate("noNegotiation") }
            };

            #endregion

            #region CtrlDuplex

            CtrlDuplexList = new Dictionary<LinkAggregationWizardDataHandler.MelremexPortCtrlDuplexValues, string>
            {
                { LinkAggregationWizardDataHandler.MelremexPortCtrlDuplexValues.full, GuiTranslation.Translate("full") },
                { LinkAggregationWizardDataHandler.MelremexPortCtrlDuplexValues.half, GuiTranslation.Translate("half") }
            };

            #endregion

            #region CtrlSpeed

            CtrlSpeedList = new Dictionary<LinkAggregationWizardDataHandler.MelremexPortCtrlSpeedValues, string>
            {
                { LinkAggregationWizardDataHandler.MelremexPortCtrlSpeedValues.tenMBPS, GuiTranslation.Translate("tenMBPS") },
                { LinkAggregationWizardDataHandler.MelremexPortCtrlSpeedValues.hundredMBPS, GuiTranslation.Translate("hundredMBPS") },
                { LinkAggregationWizardDataHandler.MelremexPortCtrlSpeedValues.oneGB, GuiTranslation.Translate("oneGB") },
                { LinkAggregationWizardDataHandler.MelremexPortCtrlSpeedValues.tenGB, GuiTranslation.Translate("tenGB") }
            };

            #endregion

            #region CtrlFlowControl

            // The enable key is shown under the "symmetric" translation.
            CtrlFlowControlList = new Dictionary<LinkAggregationWizardDataHandler.MelremexPortCtrlFlowControlValues, string>
            {
                { LinkAggregationWizardDataHandler.MelremexPortCtrlFlowControlValues.disable,  GuiTranslation.Translate("disable")},
                { LinkAggregationWizardDataHandler.MelremexPortCtrlFlowControlValues.enable,  GuiTranslation.Translate("symmetric")}
            };

            #endregion
        }

        protected override void OnDispose()
        {
        }

        #region WizardBasePageViewModel Members

        /// <summary>
        /// The modify title is used only when a wizard exists and ModifyAction is set; every other
        /// case gets the create title.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                if (ItsGuiWizard != null)
                {
                    if (ItsGuiWizard.ModifyAction)
                    {
                        return GuiTranslation.Translate("TitleWizardModifyPage");
                    }
                    else
                    {
                        return GuiTranslation.Translate("TitleWizardCreatePage");
                    }
                }
                else
                {
                    return GuiTranslation.Translate("TitleWizardCreatePage");
                }
            }
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        /// <summary>
        /// The page is valid once the wizard data holds at least two inserted ports: one ticked
        /// port gives false, two give true.
        /// </summary>
        public override bool IsValid()
        {
            LinkAggregationWizardDataHandler dh = new LinkAggregationWizardDataHandler(ItsGuiWizard.WizardData);

            if (dh.InsertedPorts.Count < 2)
                return false;
            else
                return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Once PageLoaded has set Loaded, returning to the page keeps the existing rows, ticks and
        /// combo values instead of rebuilding them.
        /// </summary>
        public override void LoadPage()
        {
            if (Loaded)
                return;

            LagPortSelectionElements.Clear();
            lagPortSelectionRowTag.Clear();

            Statics.ItsIModel.GetConfiguredNodes();

            MethodResult result;

            LinkAggregationWizardDataHandler dh = new LinkAggregationWizardDataHandler(ItsGuiWizard.WizardData);

            // The step selection must be set before WizardStep so the model call returns the
            // available ports.
            dh.LinkAggregationWizardStepSelection =
                LinkAggregationWizardDataHandler.LinkAggregationWizardStep.getAvailablePorts;
            // In modify mode ElementAddress is the existing aggregation port and the node is
            // reached through it. In create mode ElementAddress is the node itself.
            if (ItsGuiWizard.ModifyAction)
            {
                dh.CreatedLinkAggregation = ItsGuiWizard.ElementAddress;

                Port configuredPort;
                configuredPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(ItsGuiWizard.ElementAddress);
                if (configuredPort != null)
                {
                    itsNode = configuredPort.GetNode() as ConfiguredNode;
                }
            }
            else
            {
                dh.CreatedLinkAggregation = null;
                itsNode = (ConfiguredNode)Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(ItsGuiWizard.ElementAddress);
            }

            // If no node was found, no rows are built and the available-ports request is not made.
            if (itsNode != null)
            {
                dh.SelectedParentElement = itsNode.ElementAddress;

                WCFWizardData data = Statics.ItsIModel.WizardStep(dh.WizardData, out result);
                // On failure the error is only logged, and the page stays without rows.
                if (result.Success == false)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, result + GuiTranslation.Translate(result.ToString()));
                }
                else
                {
                    dh.LoadWizardData(data);

                    AddNodeWithPorts(itsNode, dh.AvailablePorts);
                }
            }

            // This second step must run after AddNodeWithPorts, because MarkPorts can only tick
            // rows that already exist.
            if (ItsGuiWizard.ModifyAction)
            {
                dh.LinkAggregationWizardStepSelection =
                    LinkAggregationWizardDataHandler.LinkAggregationWizardStep.getLinkAggregationConfiguration;
                WCFWizardData actualData = Statics.ItsIModel.WizardStep(dh.WizardData, out result);

                if (result.Success == false)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, result + GuiTranslation.Translate(result.ToString()));
                }
                else
                {
                    dh.LoadWizardData(actualData);
                    MarkPorts(dh.InsertedPorts);
                    // The description is assigned before WizardData is replaced by actualData
                    // below.
                    LagDescription = dh.LinkAggregationPortDescription;

                    //  Se guarda en el Data la configuracion actual 
                    ItsGuiWizard.WizardData = actualData;
                }
            }

            // Each assignment runs its setter, which writes the value back and updates dependent
            // controls. A value equal to the current one is skipped, so on a repeated load the
            // enabled states are not recomputed.
            CtrlModeSelected = (LinkAggregationWizardDataHandler.MelremexPortCtrlModeValues)dh.NegotiationMode;
            CtrlDuplexSelected = (LinkAggregationWizardDataHandler.MelremexPortCtrlDuplexValues)dh.DuplexMode;
            CtrlSpeedSelected = (LinkAggregationWizardDataHandler.MelremexPortCtrlSpeedValues)dh.Speed;
            CtrlFlowControlSelected = (LinkAggregationWizardDataHandler.MelremexPortCtrlFlowControlValues)dh.FlowControl;
            
            // Writes the backing field directly. This bypasses the modify-mode guard and the
            // write-back and raises no PropertyChanged.
            lacpProtocol = dh.Protocol == LinkAggregation.LinkAggregationProtocol.LACP;
        }
        
        /// <summary>
        /// Marks the page as loaded so later LoadPage calls return early, and clears the wait
        /// cursor that NextPage sets.
        /// </summary>
        public override void PageLoaded()
        {
            if (Loaded == false)
            {
                Loaded = true;
            }

            Mouse.OverrideCursor = null;
        }



        public override void NextPage()
        {
            // The wait cursor is not reset in this method; PageLoaded clears it.
            Mouse.OverrideCursor = Cursors.Wait;
            LinkAggregationWizardDataHandler dh = new LinkAggregationWizardDataHandler(ItsGuiWizard.WizardData);
            dh.LinkAggregationWizardStepSelection = LinkAggregationWizardDataHandler.LinkAggregationWizardStep.checkLinkAggregationAffectedServicesWizardStep;

            MethodResult result;
            WCFWizardData data = Statics.ItsIModel.WizardStep(dh.WizardData, out result);

            // On success the check step's result becomes the wizard data for the following pages,
            // and isSuccess is set.
            if (result.Success)
            {
                ItsGuiWizard.WizardData = data;
                dh.LoadWizardData(data);
                isSuccess = true;
            }
            else
            {
                isSuccess = false;
                // The title joins three translations: the wizard name, the modify or create
                // action, and the failure text. The body holds the error code and the translated
                // result.
                string guiWizardTitle = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " "
                    + GuiTranslation.Translate("TitleActionResultFailed");
                string guiResultAction = GuiTranslation.Translate("Error Code") + ": " + result.SimpleCode.ToString() + "\r\n\r\n" + GuiTranslation.Translate(result.ToString());
                ToolWindowViewModel viewModel = new ToolWindowViewModel(guiWizardTitle, "", GuiTranslation.Translate("ButtonOK"), guiResultAction, ToolWindowViewModel.ToolWindowType.Result, Statics.Icon);
                viewModel.ShowWindow(Statics.MainWindow);
            }
        }

        #endregion

        private void InitTables()
        {
            LagPortSelectionElements = new ObservableCollection<ElementRowTag>();
            LagPortSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
        }

        #region Helpers

        private ICommand selectPortCommand;

        public ICommand SelectPortCommand
        {
            // Created once on first read. The same instance is attached to every port row in
            // AddPort.
            get { return selectPortCommand ?? (selectPortCommand = new RelayCommand<object>(param => SelectCommandExecute(param))); }
        }

        /// <summary>
        /// Reads the row's current ElementSelected. true inserts the port's address into the wizard
        /// data, while false or null removes it. The available ports are then re-queried and the
        /// row enable states refreshed, even when param is not a port row.
        /// </summary>
        private void SelectCommandExecute(object param)
        {
            var item = param as ElementRowTag;
            if (item != null && item.ItsElement != null)
            {
                var port = item.ItsElement as Port;
                if (port != null)
                {
                    var result = new MethodResult(MethodResult.OK);
                    LinkAggregationWizardDataHandler dh = new LinkAggregationWizardDataHandler(ItsGuiWizard.WizardData);
                    if (item.ElementSelected == true)
                    {
                        dh.InsertPort(port.ElementAddress);
                    }
                    else
                    {
                        dh.RemovePort(port.ElementAddress);
                    }
                }
            }
            EnableDisablePorts(GetAvailablePortsList(itsNode));
        }

        /// <summary>
        /// An empty list returns before the node row is added. For each port the card is its
        /// grandparent when the parent is itself a port address, i.e. an aggregation; otherwise it
        /// is the parent. Example: a port under an aggregation under a card yields rows for the
        /// card, the aggregation and the port.
        /// </summary>
        private void AddNodeWithPorts(IElement node, List<Address> ports)
        {
            if (ports.Count == 0)
                return;

            if (!lagPortSelectionRowTag.ContainsKey(node))
                AddNode(node);

            foreach (Address item in ports)
            {
                var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(item);
                if (port != null)
                {
                    IElement card = port.Parent != null &&
                                    port.Parent.ElementAddress.AddressType == AddressType.PortAddress
                        ? port.Parent.Parent
                        : port.Parent;

                    if (!lagPortSelectionRowTag.ContainsKey(card))
                        AddCard(node, card);

                    if (port.Parent != null && port.Parent.ElementAddress.AddressType == AddressType.PortAddress)
                        AddLag(card, port);
                    else
                        AddPort(port);
                }
            }
        }

        /// <summary>
        /// Node rows are labels only: the checkbox is hidden, disabled and unticked.
        /// </summary>
        private void AddNode(IElement node)
        {
            var elementRowTag = new ElementRowTag(node, null, false, false);
            elementRowTag.ElementSelected = false;
            elementRowTag.ElementSelectedEnable = false;
            elementRowTag.ElementSelectedThreestate = false;
            elementRowTag.ElementSelectedVisible = false;

            lagPortSelectionRowTag.Add(node, elementRowTag);
            LagPortSelectionElements.Add(elementRowTag);
        }

        /// <summary>
        /// Card rows take the node as parent and are also label-only.
        /// </summary>
        private void AddCard(IElement node, IElement card)
        {
            var elementRowTag = new ElementRowTag(card, node, false, false);
            elementRowTag.ElementSelected = false;
            elementRowTag.ElementSelectedEnable = false;
            elementRowTag.ElementSelectedThreestate = false;
            elementRowTag.ElementSelectedVisible = false;

            lagPortSelectionRowTag.Add(card, elementRowTag);
            LagPortSelectionElements.Add(elementRowTag);
        }

        /// <summary>
        /// The aggregation row is added once per aggregation with its checkbox hidden. The port row
        /// follows it, so ports appear beneath their aggregation.
        /// </summary>
        private void AddLag(IElement card, IElement port)
        {
            if (!lagPortSelectionRowTag.ContainsKey(port.Parent))
            {
                var elementRowTag = new ElementRowTag(port.Parent, card, false, false);
                elementRowTag.ElementSelectedVisible = false;

                LagPortSelectionElements.Add(elementRowTag);
                lagPortSelectionRowTag.Add(port.Parent, elementRowTag);
            }
            AddPort(port);
        }

        /// <summary>
        /// Duplicates are ignored. The enable and visibility flags keep the constructor's values,
        /// and SelectCommand ties the row's checkbox to SelectCommandExecute.
        /// </summary>
        private void AddPort(IElement port)
        {
            if (lagPortSelectionRowTag.ContainsKey(port))
                return;

            var elementRowTag = new ElementRowTag(port, port.Parent, false, false);
            elementRowTag.ElementSelected = false;
            elementRowTag.SelectCommand = SelectPortCommand;

            LagPortSelectionElements.Add(elementRowTag);
            lagPortSelectionRowTag.Add(port, elementRowTag);
        }

        /// <summary>
        /// A null node gives an empty list. If the model call fails, the error is logged and
        /// AvailablePorts is read from the wizard data as it was before the call.
        /// </summary>
        private List<Address> GetAvailablePortsList(ConfiguredNode node)
        {
            if (node == null)
                return new List<Address>();

            var result = new MethodResult(MethodResult.OK);
            LinkAggregationWizardDataHandler dh = new LinkAggregationWizardDataHandler(ItsGuiWizard.WizardData);

            dh.LinkAggregationWizardStepSelection =
                LinkAggregationWizardDataHandler.LinkAggregationWizardStep.getAvailablePorts;
            dh.SelectedParentElement = node.ElementAddress;

            WCFWizardData data = Statics.ItsIModel.WizardStep(dh.WizardData, out result);
            if (result.Success == false)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result + GuiTranslation.Translate(result.ToString()));
            }
            else
            {
                dh.LoadWizardData(data);
            }

            return dh.AvailablePorts;
        }

        /// <summary>
        /// An empty list leaves every row as it is. Otherwise all rows, node and card rows
        /// included, are disabled first, and then only rows whose port is in the list are enabled
        /// again.
        /// </summary>
        private void EnableDisablePorts(List<Address> ports)
        {
            if (ports.Count == 0) return;

            foreach (var item in lagPortSelectionRowTag)
            {
                item.Value.ElementSelectedEnable = false;
            }
            foreach (Address item in ports)
            {
                var configuredPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(item);
                if (configuredPort != null && lagPortSelectionRowTag.ContainsKey(configuredPort))
                {
                    lagPortSelectionRowTag[configuredPort].ElementSelectedEnable = true;
                }
            }

        }

        /// <summary>
        /// Only ticks rows for ports already in the wizard data; it does not call InsertPort.
        /// Addresses with no row are skipped.
        /// </summary>
        private void MarkPorts(List<Address> ports)
        {
            if (ports.Count == 0) return;

            foreach (Address item in ports)
            {
                var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(item) as IElement;
                if (port != null && lagPortSelectionRowTag.ContainsKey(port))
                {
                    lagPortSelectionRowTag[port].ElementSelected = true;
                }
            }
        }

        /// <summary>
        /// The flag is true when NegotiationMode equals 2. In that case the speed settings are
        /// shown and the duplex, flow control and speed combos are enabled. Otherwise they are
        /// hidden and disabled, and their indices are cleared to -1 while the stored values stay
        /// unchanged.
        /// </summary>
        private void DisableOtherPropsWhenAuto(ref LinkAggregationWizardDataHandler wizHandlerData)
        {
            bool isAutoEnabled = wizHandlerData.NegotiationMode == 2;

            SpeedSettingsVisible = isAutoEnabled ? Visibility.Visible : Visibility.Collapsed;

            CtrlDuplexEnabled = isAutoEnabled;
            CtrlFlowControlEnabled = isAutoEnabled;
            CtrlSpeedEnabled = isAutoEnabled;

            if (!isAutoEnabled)
            {
                CtrlDuplexIndex = -1;
                CtrlFlowControlIndex = -1;
                CtrlSpeedIndex = -1;
            }
        }

        /// <summary>
        /// Flow control is enabled only when DuplexMode equals 1, and its selection is cleared
        /// otherwise. This runs regardless of negotiation mode, so whichever of the two setters ran
        /// last decides CtrlFlowControlEnabled.
        /// </summary>
        private void DisableOtherPropsWhenHalfDuplex(ref LinkAggregationWizardDataHandler wizHandlerData)
        {
            bool isFullDuplex = wizHandlerData.DuplexMode == 1;

            CtrlFlowControlEnabled = isFullDuplex;

            if (!isFullDuplex)
                CtrlFlowControlIndex = -1;
        }

        /// <summary>
        /// Toggles the row of a known element; null counts as unticked and becomes ticked. Rows
        /// whose checkbox is disabled are left unchanged, and an element without a row makes the
        /// dictionary lookup throw KeyNotFoundException.
        /// </summary>
        private void ElementSelected(IElement element)
        {
            if (!lagPortSelectionRowTag[element].ElementSelectedEnable)
                return;

            lagPortSelectionRowTag[element].ElementSelected = !(lagPortSelectionRowTag[element].ElementSelected == true);
        }

        #endregion

    }
}
