/*
 * Runs a service-wizard page where the user picks back-end ports on L3 cards, both in a table of
 * node, card and port rows and in a graph control. LoadPage asks the model for back-end port
 * reservations. It builds rows only for nodes and cards that already hold a selected back-end
 * port, and lists the available back-end ports under those cards. Clicks from the table
 * (SelectCommand) and from the graph (PortSelection) both go through SelectElementCommand. That
 * method frees another selected port on the same card, moves its QoS settings to the clicked port
 * through the portQosSetting field, updates row check states and the graph, revalidates and clears
 * the loaded flag of later pages. The elementRowTag and elementSelected collections are the state
 * these methods share. PageLoaded marks the page as loaded so later LoadPage calls return at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using Mouse = System.Windows.Input.Mouse;
using BELROBEX.Common;
using Cursors = System.Windows.Input.Cursors;
using GalaSoft.MvvmLight.Command;
using yWorks.Canvas;
using yWorks.Geometry;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using yWorks.yFiles.UI.Model;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.Gui.WizardService;
using BELROBEX.WizardService;
using static BELROBEX.GUIModel.Statics;
using xLLM = BELROBEX.Common.Logging;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Page view model. Whether the page is valid depends on both a non-empty port selection and
    /// the result of the wizard's own check.
    /// </summary>
    public class WizardL3BackEndPortSelectionViewModel : WizardBasePageViewModel
    {
        #region Extra features

        bool nodePortsInTableView = false;
        ElementRowTag nodeRowFollowMe;
        /// <summary>
        /// Result of the last DoCheckValidPortSelection call. It starts false and stays false
        /// unless the wizard is a GuiServiceWizard.
        /// </summary>
        bool isValid;
        /// <summary>
        /// Filled by reference from the wizard's validation step; PageMessage returns it only while
        /// the page is invalid.
        /// </summary>
        string pageMessage;
        ElementRowTag tsElementFollowMe;
        /// <summary>
        /// Row that last received focus. ElementFollowMe sets it to that row when the follow-me
        /// helper returned an element and to null otherwise, and reads its card as the previously
        /// focused card.
        /// </summary>
        public ElementRowTag TsElementFollowMe
        {
            get { return tsElementFollowMe; }
            set
            {
                tsElementFollowMe = value;
                OnPropertyChanged("TsElementFollowMe");
            }
        }

        ConfiguredCard selectedL3Card;

        /// <summary>
        /// The setter raises change only under SelectedL3CardName, so bindings to the derived name
        /// refresh; no notification is raised under this property's own name.
        /// </summary>
        public ConfiguredCard SelectedL3Card
        {
            get { return selectedL3Card; }
            set
            {
                selectedL3Card = value;
                OnPropertyChanged("SelectedL3CardName");
            }
        }
        /// <summary>
        /// Empty string while no card is focused.
        /// </summary>
        public String SelectedL3CardName
        {
            get
            {
                return selectedL3Card != null ? this.selectedL3Card.ElementAddressName : string.Empty;
            }
        }

        /// <summary>
        /// Per-service bandwidth rows for the link label chosen in LabelSelection; cleared whenever
        /// the focus moves to a new card.
        /// </summary>
        public ObservableCollection<BandwidthProfileRowTag> ServiceElements { get; private set; }
        public ObservableCollection<BandwidthProfileRowTag> ServiceElementsSelection { get; set; }

        bool selectionVisible;
        public bool SelectionVisible
        {
            get
            {
                return selectionVisible;
            }
            set
            {
                selectionVisible = value;
                OnPropertyChanged("SelectionVisible");
            }
        }

        bool bandwidthInfoVisible;
        /// <summary>
        /// Toggled by LabelSelection and reset to false when ElementFollowMe rebuilds the graph for
        /// a new card.
        /// </summary>
        public bool BandwidthInfoVisible
        {
            get
            {
                return bandwidthInfoVisible;
            }
            set
            {
                bandwidthInfoVisible = value;
                OnPropertyChanged("BandwidthInfoVisible");
            }
        }
        GridLength bandwidthInfoHeight;

        #endregion

        IL3BackendPortSelection backEndPortSelectionControl;

        /// <summary>
        /// Created in LoadPage. Methods that call into it, such as ElementSelected and
        /// ElementFollowMe, rely on LoadPage having run first.
        /// </summary>
        public IL3BackendPortSelection BackEndPortSelectionControl
        {
            get
            {
                return backEndPortSelectionControl;
            }
            set
            {
                backEndPortSelectionControl = value;
                OnPropertyChanged("BackEndPortSelectionControl");
            }
        }

        /// <summary>
        /// Once the control reports it is initialized, this focuses the first card row found by
        /// HandleFreePorts and rebuilds the graph for it. When no card qualified, nothing happens.
        /// </summary>
        void BackEndPortSelectionControl_InitbackEndPortSelectionControlDone(object sender, EventArgs e)
        {
        	if (l3CapableCardRowTags.Count > 0)
            	ElementFollowMe(l3CapableCardRowTags[0], true);
        }

        /// <summary>
        /// Node, card and port rows, in the order HandleFreePorts created them.
        /// </summary>
        public ObservableCollection<ElementRowTag> PortSelectionElements { get; private set; }
        public ObservableCollection<ElementRowTag> PortSelectionElementsSelection { get; set; }

        /// <summary>
        /// Holds one row per element: nodes, cards and ports alike. Looking rows up here makes
        /// repeated ports on the same card or node reuse a single row. NextPage pushes every key of
        /// this map into the wizard's NodesInGraph.
        /// </summary>
        Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();

        /// <summary>
        /// Node rows have a card neither as element nor as parent, so ElementFollowMe ignores them;
        /// only card or port rows move the focus. The setter raises no property change and always
        /// clears the table selection.
        /// </summary>
        public ElementRowTag NodeRowFollowMe
        {
            get
            {
                return nodeRowFollowMe;
            }

            set
            {
                nodeRowFollowMe = value;
                if (nodeRowFollowMe != null)
                    ElementFollowMe(nodeRowFollowMe);
                PortSelectionElementsSelection.Clear();
            }
        }

        /// <summary>
        /// Each read builds a fresh handler over the wizard data current at that moment.
        /// </summary>
        private DatahandlerServiceWizardEthernet TheDatahandlerServiceWizardEthernet
        {
            get
            {
                return new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            }
        }

        public WizardL3BackEndPortSelectionViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            InitGraphIcons();
            InitTables();
        }

        /// <summary>
        /// Any error from disposing the control is logged at information level and swallowed, so
        /// page disposal goes on.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                if (BackEndPortSelectionControl != null)
                {
                    BackEndPortSelectionControl.Dispose();
                }
            }
            catch (Exception ex)
            {
                xLLM.Write(Common.KnownTracer.GUI, Common.TracingLevel.Information, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardBePortSelection", ModuleType.Wizard); }
        }
        /// <summary>
        /// Both conditions must hold. With no selected port the result is false, whatever the last
        /// wizard check said.
        /// </summary>
        public override bool IsValid()
        {
            if (elementSelected.Count < 1)
                return false;

            return this.isValid;
        }
        public override string PageMessage()
        {
            if (!isValid)
                return this.pageMessage;
            return string.Empty;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Returns early while the wizard flags this page's content as loaded; that flag is set in
        /// PageLoaded.
        /// </summary>
        public override void LoadPage()
        {
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name))) return;

            BackEndPortSelectionControl = new L3BePortSelectionControlVM(ItsGuiWizard, this);
            // Clearing the card makes the next ElementFollowMe treat any card as a change, so the
            // graph gets built.
            SelectedL3Card = null;

            //Find the free ports for to display in the l3BEPortSelectionControlVM
            HandleFreePorts();

            // The handler reads l3CapableCardRowTags, so HandleFreePorts has to fill that list
            // before this subscription.
            BackEndPortSelectionControl.InitbackEndPortSelectionControlDone += BackEndPortSelectionControl_InitbackEndPortSelectionControlDone;
        }

        /// <summary>
        /// Refreshes the wizard data from the model, then rebuilds every table row and the
        /// selected-port list from the handler's selected and available ports.
        /// </summary>
        private void HandleFreePorts()
        {
            #region DataHandler
            MethodResult res;
            ServiceWizardDataHandler wizardHandler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
            // The step code tells the model which data to compute. On success the returned data
            // replaces the wizard data. On failure only the first error is logged, and the page
            // carries on with the old data.
            wizardHandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.GetBackEndPortsReservedBandwidth;
            WCFWizardData wizD = ItsIModel.WizardStep(ItsGuiWizard.WizardData, out res);
            if (!res.Success)
            {
                Logging.Write(Common.KnownTracer.GUI, Common.TracingLevel.Information, "Service Wizard GetBEPortsBandwidth step failure: {0}.", res.Errors[0].ErrorText);

            }
            else
            {
                ItsGuiWizard.WizardData = wizD;
            }

            //Get the current status from the wizard data
            wizardHandler.LoadWizardData(ItsGuiWizard.WizardData);
            #endregion

            // Everything is cleared first, so reloading does not duplicate rows or selections.
            PortSelectionElements.Clear();
            PortSelectionElementsSelection.Clear();
            elementRowTag.Clear();
            elementSelected.Clear();
            l3CapableCardRowTags.Clear();
            // First pass: selected back-end ports decide which nodes and cards appear. Each node
            // and card row is disabled and three-state, with its check value null (indeterminate).
            foreach (Address address in wizardHandler.SelectedPorts)
            {

                var element = ItsIModel.ModelGetConfiguredElement<Port>(address);
                if (element == null || !((Port)element).IsBackEndPort())
                    continue;

                // Ports whose node cannot be resolved get no rows at all.
                var nodeElement = element.GetNode();
                if (nodeElement == null)
                    continue;

                ElementRowTag nodeElementRowTag;
                if (elementRowTag.ContainsKey(nodeElement))
                {
                    nodeElementRowTag = elementRowTag[nodeElement];
                }
                else
                {
                    nodeElementRowTag = new ElementRowTag(nodeElement, null, false, false);
                    PortSelectionElements.Add(nodeElementRowTag);
                    elementRowTag.Add(nodeElement, nodeElementRowTag);
                }
                nodeElementRowTag.ElementSelected = null;
                nodeElementRowTag.ElementSelectedEnable = false;
                nodeElementRowTag.ElementSelectedThreestate = true;

                // The card is the port's parent. Example: selected ports A1 and A2 on card A and
                // B1 on card B, all on node N, give rows N, A, B, and l3CapableCardRowTags becomes
                // A, B.
                IElement cardElement = element.Parent;

                ElementRowTag cardElementRowTag;
                if (elementRowTag.ContainsKey(cardElement))
                {
                    cardElementRowTag = elementRowTag[cardElement];
                }
                else
                {
                    cardElementRowTag = new ElementRowTag(cardElement, nodeElement, false, false, "", "");
                    elementRowTag.Add(cardElement, cardElementRowTag);
                    PortSelectionElements.Add(cardElementRowTag);
                    l3CapableCardRowTags.Add(cardElementRowTag);
                }
                cardElementRowTag.ElementSelected = null;
                cardElementRowTag.ElementSelectedEnable = false;
                cardElementRowTag.ElementSelectedThreestate = true;
            }

            // Second pass: only available back-end ports whose card already has a row are listed.
            // Each starts unchecked and is checked, and added to elementSelected, when it is also
            // a selected port. Example: available A1, A3 and C1 give a checked A1, an unchecked
            // A3, and no row for C1 because card C has none.
            foreach (Address address in wizardHandler.AvailablePorts)
            {
                var port = ItsIModel.ModelGetConfiguredElement<Port>(address);


                if (port == null || port.Parent == null || !elementRowTag.ContainsKey(port.Parent) || !((Port)port).IsBackEndPort())
                    continue;

                ElementRowTag tag;
                if (elementRowTag.ContainsKey(port))
                {
                    tag = elementRowTag[port];
                }
                else
                {
                    tag = new ElementRowTag(port, port.Parent, false, false);
                    // The row shows the card-port name instead of the element's own name.
                    tag.ElementDisplayName = port.GetCardPortName();
                    elementRowTag.Add(port, tag);
                    PortSelectionElements.Add(tag);
                }
                tag.ElementSelected = false;
                tag.SelectCommand = SelectCommand;

                if (wizardHandler.SelectedPorts.Contains(address))
                {
                    tag.ElementSelected = true;
                    elementSelected.Add(port);
                }
            }

            // Revalidates so isValid and pageMessage match the rebuilt selection.
            DoCheckValidPortSelection();

        }


        /// <summary>
        /// Setting the loaded flag makes the next LoadPage return early. It also clears the wait
        /// cursor.
        /// </summary>
        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }
        public override void NextPage()
        {
            // The wait cursor is set before the checks, so it is set even when the method returns
            // early.
            Mouse.OverrideCursor = Cursors.Wait;
            GuiServiceWizard wizard = ItsGuiWizard as GuiServiceWizard;
            if (wizard == null)
                return;

            // NodesInGraph is replaced only when the wizard reports a change in the number of
            // nodes. It then receives every key of elementRowTag, which includes card and port
            // elements as well as nodes.
            if (!wizard.NrNodesInGraphChanged)
                return;

            wizard.NodesInGraph.Clear();
            foreach (KeyValuePair<IElement, ElementRowTag> pair in elementRowTag)
            {
                wizard.NodesInGraph.Add(pair.Key);
            }

        }

        public override void PrevPage()
        {

        }

        /// <summary>
        /// The collections are created once here; HandleFreePorts only clears and refills them, so
        /// bound views keep the same instances.
        /// </summary>
        private void InitTables()
        {
            PortSelectionElements = new ObservableCollection<ElementRowTag>();
            PortSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
            ServiceElements = new ObservableCollection<BandwidthProfileRowTag>();
            ServiceElementsSelection = new ObservableCollection<BandwidthProfileRowTag>();
        }

        private void InitGraphIcons()
        {
        }

        private ICommand selectCommand;
        /// <summary>
        /// Created on first read; HandleFreePorts assigns this one instance to every port row.
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                if (selectCommand == null)
                {
                    selectCommand = new RelayCommand<object>((param) => { this.SelectCommandExecute(param); });
                }
                return selectCommand;
            }
        }
        /// <summary>
        /// Ignores anything other than an ElementRowTag that carries an element.
        /// </summary>
        protected virtual void SelectCommandExecute(object param)
        {
            var rowTag = param as ElementRowTag;
            if (rowTag == null || rowTag.ItsElement == null)
                return;
            SelectElementCommand(rowTag);
        }

        /// <summary>
        /// Handles a click from a table row or from a graph port tag, then toggles the clicked port
        /// through ElementSelected and revalidates.
        /// </summary>
        private void SelectElementCommand(BaseControl tag)
        {
            IElement element;
            ConfiguredCard configuredCard;
            if (tag is ElementRowTag)
            {
                ElementRowTag elementRowTag = tag as ElementRowTag;
                // Row path: if the row's flag reads false, it is set to true and the call ends,
                // leaving selection lists, wizard data and graph untouched. A true or null flag
                // continues.
                if (elementRowTag.ElementSelected == false)
                {
                    elementRowTag.ElementSelected = true;
                    return;
                }
                element = elementRowTag.ItsElement;
                configuredCard = element.Parent as ConfiguredCard;
            }
            else
            {
                TwoStylesPortTag portTag = tag as TwoStylesPortTag;

                if (portTag == null)
                    return;

                // Graph path: a port that is already selected keeps its selection. The flag is
                // reassigned, the displays are redrawn and the call ends.
                if (portTag.PortIsSelected)
                {
                    portTag.PortIsSelected = true;
                    BackEndPortSelectionControl.GetMyGraphBase().InvalidateDisplays();
                    return;
                }
                element = portTag?.ItsElement;
                configuredCard = (element?.Parent) as ConfiguredCard;
            }

            // Ports whose parent is not a ConfiguredCard are ignored.
            if (configuredCard == null) return;

            // Every card row built in HandleFreePorts is three-state, so here the first other
            // selected port on the same card is toggled off before the clicked port. Its QoS entry
            // stays in portQosSetting and is reused just below. Example: with P1 selected on card
            // A, a click on P2 removes P1 and adds P2, carrying P1's settings object readdressed
            // to P2.
            if (elementRowTag.ContainsKey(configuredCard) && elementRowTag[configuredCard].ElementSelectedThreestate)
            {
                foreach (IElement elementS in elementSelected)
                {
                    if (object.Equals(elementS.Parent, configuredCard) && !object.Equals(elementS, element))
                    {
                        ElementSelected(elementS);
                        break;
                    }
                }
            }

            // Toggles the clicked port: it is removed if already selected and added otherwise.
            ElementSelected(element);

            //**** DO CHECK IF THE SELECTION OF PORTS IS VALID! ****
            DoCheckValidPortSelection();
        }

        private ServiceWizardDataHandler GetDataHandler()
        {
            return new ServiceWizardDataHandler(ItsGuiWizard.WizardData);
        }
        /// <summary>
        /// Toggles one port in elementSelected and in the handler's selected ports and QoS
        /// settings, mirrors the change in the graph and the rows, then clears the loaded flag of
        /// later pages. The port's parent must be a ConfiguredCard with a non-null parent of its
        /// own.
        /// </summary>
        private void ElementSelected(IElement element)
        {
            ServiceWizardDataHandler handler = GetDataHandler();

            if (element.Parent == null || element.Parent.Parent == null)
                return;


            ConfiguredCard nodeElement = element.Parent as ConfiguredCard;

            if (nodeElement == null)
                return;

            if (elementSelected.Contains(element))
            {
                elementSelected.Remove(element);
                handler.RemoveSelectedPorts(element.ElementAddress);
                // The removed port must already have a QoS entry, since First throws when none
                // matches. The entry is kept in portQosSetting for the next addition.
                portQosSetting = handler.PortQosSettings.First(p => p.PortAddress.Equals(element.ElementAddress));
                handler.PortQosSettings.Remove(portQosSetting);
                BackEndPortSelectionControl.SelectDeselectPort(element, false);
                if (elementRowTag.ContainsKey(element))
                {
                    if (elementRowTag[element].ElementSelected != false)
                    {
                        elementRowTag[element].ElementSelected = false;
                    }
                }
                // The card row is unchecked only when no selected port remains on the card. The
                // row of the card's parent is unchecked only when no selected port sits under it.
                if (CheckNodeCardIconRemove(nodeElement))
                    if (elementRowTag.ContainsKey(nodeElement))
                    {
                        elementRowTag[nodeElement].ElementSelected = false;
                    }
                if (CheckNodeCardIconRemove(nodeElement.Parent))
                    if (elementRowTag.ContainsKey(nodeElement.Parent))
                    {
                        elementRowTag[nodeElement.Parent].ElementSelected = false;
                    }
            }
            else
            {
                elementSelected.Add(element);
                handler.AddSelectedPorts(element.ElementAddress);
                // With no carried-over setting, values are copied from the first QoS entry of a
                // port on the same card, matched by parent address. At least one such entry must
                // exist. Example: adding A3 while A1 has bandwidth X gives a new A3 entry with
                // bandwidth X.
                if (portQosSetting == null)
                {
                    portQosSetting = handler.PortQosSettings.First(p => p.PortAddress.ParentAddress.Equals(element.ElementAddress.ParentAddress));
                    var portQosSettingToAdd = new PortQosSettings();
                    portQosSettingToAdd.PortAddress = element.ElementAddress;
                    portQosSettingToAdd.AcBandwidth = portQosSetting.AcBandwidth;
                    portQosSettingToAdd.AcBurstSize = portQosSetting.AcBurstSize;
                    portQosSettingToAdd.AcMaximumFrameSize = portQosSetting.AcMaximumFrameSize;
                    portQosSettingToAdd.AcPeekBandwidth = portQosSetting.AcPeekBandwidth;
                    portQosSettingToAdd.AcPeekBurstSize = portQosSetting.AcPeekBurstSize;
                    handler.PortQosSettings.Add(portQosSettingToAdd);
                }
                else
                {
                    // The carried-over object itself is readdressed and re-added, so its values
                    // move from the deselected port to this one.
                    var portQosSettingToAdd = portQosSetting;
                    portQosSettingToAdd.PortAddress = element.ElementAddress;
                    handler.PortQosSettings.Add(portQosSettingToAdd);
                }
                // Reset so that a carried-over setting is used only once.
                portQosSetting = null;
                BackEndPortSelectionControl.SelectDeselectPort(element, true);
                if (elementRowTag.ContainsKey(element))
                {
                    if (elementRowTag[element].ElementSelected == false)
                    {
                        elementRowTag[element].ElementSelected = true;
                    }
                }
                // Null puts the card and node rows in the indeterminate, partly selected state.
                if (elementRowTag.ContainsKey(nodeElement))
                    elementRowTag[nodeElement].ElementSelected = null;
                if (elementRowTag.ContainsKey(nodeElement.Parent))
                    elementRowTag[nodeElement.Parent].ElementSelected = null;
            }
            ReloadOtherPages();
        }

        /// <summary>
        /// Holds a removed port's QoS entry from a deselection until the next addition, which may
        /// come in a later click.
        /// </summary>
        PortQosSettings portQosSetting = null;
        /// <summary>
        /// Only a GuiServiceWizard runs the check; with any other wizard, isValid keeps its
        /// previous value.
        /// </summary>
        virtual protected void DoCheckValidPortSelection()
        {
            if (ItsGuiWizard is GuiServiceWizard)
            {
                isValid = (ItsGuiWizard as GuiServiceWizard).DoValidStep(ServiceWizardDataHandler.ServiceWizardStep.checkValidBackEndPortSelection, ref pageMessage, false);
            }

        }

        /// <summary>
        /// Clears the loaded flag of the page after the port selection page and of the QoS, Xtran
        /// and summary pages, so those pages do not treat their content as current.
        /// </summary>
        virtual protected void ReloadOtherPages()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardPortSelectionViewModel).Name) + 1, false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardQosParamsPageViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardXtranSelectionViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);
        }

        /// <summary>
        /// Ports currently selected, in selection order. SelectElementCommand frees the first match
        /// on a card, so this order decides which port is released.
        /// </summary>
        List<IElement> elementSelected = new List<IElement>();


        /// <summary>
        /// Focuses the card of a card or port row. When updateL3Graph is set and the card differs
        /// from the current one, it refreshes the wizard data and rebuilds the graph for that card.
        /// </summary>
        private void ElementFollowMe(ElementRowTag tsElementRowTag, bool updateL3Graph = true)
        {
            if (tsElementRowTag == null) return;

            // A card row yields its element, a port row its parent; node rows yield neither and
            // return here.
            ConfiguredCard configuredCard = tsElementRowTag.ItsElement as ConfiguredCard ??
                                            tsElementRowTag.ItsParentElement as ConfiguredCard;


            if (configuredCard == null)
                return;


            ConfiguredCard configuredCardTsElementFollowMe =
                TsElementFollowMe != null
                    ? TsElementFollowMe.ItsElement as ConfiguredCard ??
                      TsElementFollowMe.ItsParentElement as ConfiguredCard
                    : null;

            IElement elementFollowMe = CustomExtensions.ElementFollowMe(configuredCard, configuredCardTsElementFollowMe, elementRowTag, BackEndPortSelectionControl.GetMyGraphBase(), false);

            TsElementFollowMe = elementFollowMe == null ? null : tsElementRowTag;

            // The flag is true when no card is focused yet or the focus moves to another card.
            // PortSelection passes false for updateL3Graph, so a graph click never rebuilds.
            bool flag = false;
            if (selectedL3Card == null)
                flag = true;
            else
                flag = !selectedL3Card.Equals(configuredCard);

            if (updateL3Graph & flag)
            {
                
                SelectedL3Card = configuredCard;

                List<IElement> slbePorts = new List<IElement>();
                List<IElement> fePorts = new List<IElement>();
                #region DataHandler
                MethodResult res = new MethodResult(MethodResult.OK);
                DatahandlerServiceWizardEthernet handler = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
                // The model step is repeated so that reservations and used bandwidth are current
                // for the new card.
                handler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.GetBackEndPortsReservedBandwidth;
                WCFWizardData wizD = ItsIModel.WizardStep(ItsGuiWizard.WizardData, out res);
                if (!res.Success)
                {
                    Logging.Write(Common.KnownTracer.GUI, Common.TracingLevel.Information, "Service Wizard FindSelectableBackEndPortsAndReservedBandwidth step failure: {0}.", res.Errors[0].ErrorText);

                }
                else
                {
                    ItsGuiWizard.WizardData = wizD;
                }
                handler.LoadWizardData(ItsGuiWizard.WizardData);

                #endregion

                // The graph receives the card's available back-end ports, its inserted front-end
                // ports and the bandwidth usage map.
                foreach (Address adr in handler.AvailablePorts)
                {
                    IElement element = ItsIModel.ModelGetConfiguredElement<Port>(adr);
                    if (element != null && element.Parent.Equals(SelectedL3Card) && ((Port)element).IsBackEndPort())
                        slbePorts.Add(element);
                }
                
                foreach (Address address in handler.InsertedPorts)
                {
                    IElement element = ItsIModel.ModelGetConfiguredElement<Port>(address);
                    if (element != null && element.Parent.Equals(SelectedL3Card) && ((Port)element).IsFrontEndPort())
                        fePorts.Add(element);
                }

                BackEndPortSelectionControl.UpdateNodeCardCombination(SelectedL3Card, fePorts, slbePorts, handler.BackEndPortsUsedBandwidthPercentageAndAvailableBandwidth);

                // No label is selected on a fresh graph, so the bandwidth panel is hidden and its
                // list cleared.
                BandwidthInfoVisible = false;
                ServiceElements.Clear();

                SelectionVisible = true;
                // After the rebuild, the card's already selected back-end ports are marked again
                // in the graph.
                foreach (Address address in handler.SelectedPorts)
                {
                    Port port = ItsIModel.ModelGetConfiguredElement<Port>(address);
                    if (port != null && port.Parent.Equals(SelectedL3Card) && port.IsBackEndPort())
                    {
                        BackEndPortSelectionControl.SelectDeselectPort(port, true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when no selected element has parentElement as its parent or grandparent.
        /// Example: with only A1 selected on card A of node N, the checks for A and N both return
        /// false; once A1 is removed, both return true.
        /// </summary>
        private bool CheckNodeCardIconRemove(IElement parentElement)
        {
            foreach (IElement elementS in elementSelected)
            {
                if (elementS != null && elementS.Parent != null && elementS.Parent.Equals(parentElement))
                {
                    return false;
                }
                if (elementS != null && elementS.Parent != null && elementS.Parent.Parent != null && elementS.Parent.Parent.Equals(parentElement))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null when the element has no row.
        /// </summary>
        protected ElementRowTag GetRowTag(IElement el)
        {
            if (elementRowTag.ContainsKey(el)) return elementRowTag[el];
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Card rows from HandleFreePorts, in first-seen order; the first one is focused after the
        /// control initializes.
        /// </summary>
        private List<ElementRowTag> l3CapableCardRowTags = new List<ElementRowTag>();
        
        /// <summary>
        /// Handles a port click in the graph. It returns false when the tag has no element or does
        /// not allow the action. Otherwise it focuses the port's card without rebuilding the graph,
        /// toggles the port as the table would, and returns true. A port with no row gives a null
        /// row, which ElementFollowMe ignores.
        /// </summary>
        public bool PortSelection(INode nodeView, IPort portView)
        {
            TwoStylesPortTag portTag = portView.Tag as TwoStylesPortTag;

            if (portTag?.ItsElement == null || !portTag.ActionAllowed)
                return false;

            ElementRowTag elementRowTag = GetRowTag(portTag.ItsElement);
            ElementFollowMe(elementRowTag, false);
            SelectElementCommand(portTag);
            return true;
        }

        /// <summary>
        /// The one label currently selected, or null.
        /// </summary>
        BanwidthOverviewLinkTag currentSelectedLinkTag;

        public void LabelSelection(ILabel labelView)
        {
            var linkTag = labelView.Tag as BanwidthOverviewLinkTag;

            if (linkTag?.ItsElement == null || !linkTag.ClickEnabled)
                return;

            // The panel follows the clicked label, and the previous label is deselected. Clicking
            // the same label twice sets it true, then false, and leaves no current label.
            linkTag.LabelSelected = !linkTag.LabelSelected;
            BandwidthInfoVisible = linkTag.LabelSelected;

            BackEndPortSelectionControl.GetMyGraphBase().InvalidateDisplays();

            if (currentSelectedLinkTag != null)
            {
                currentSelectedLinkTag.LabelSelected = false;
            }

            // Reads the backing field, which was just set from the clicked label.
            currentSelectedLinkTag = bandwidthInfoVisible ? linkTag : null;

            ServiceElements.Clear();
            ServiceWizardDataHandler handler = new ServiceWizardDataHandler(ItsGuiWizard.WizardData);

            // Services are read for the link's source port, keyed by service address. Unresolved
            // addresses and child services are skipped. The list is refilled even when the label
            // was just deselected and the panel is hidden.
            var element = ((ConfiguredLink)linkTag.ItsElement).SourcePort;
            if (element != null && handler.BackEndPortsBandwidthPerService.ContainsKey(element.ElementAddress))
                foreach (KeyValuePair<Address, BandwidthProfile> keyValuePair in handler.BackEndPortsBandwidthPerService[element.ElementAddress])
                {
                    GUIModel.Service taggedService = ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(keyValuePair.Key);
                    if (taggedService != null && !taggedService.IsChildService)
                    {
                        BandwidthProfileRowTag tag = new BandwidthProfileRowTag(taggedService, keyValuePair.Value);
                        ServiceElements.Add(tag);
                    }
                }
        }
    }
}
