/*
 * Lets the user pick one L3 owner card, then router ports and VLANs of that card, and name a
 * virtual router instance. LoadPage runs the getAvailableOwners wizard step and fills the owner
 * table, grouping cards under a non-selectable row for their parent; in modify mode it also
 * retrieves the stored configuration and ticks its owner, VLANs and ports. Ticking a card clears
 * and refills the port and VLAN tables from two more wizard steps, and ticking a port or VLAN
 * inserts or removes its address through a short-lived VrfDataHandler over
 * ItsGuiWizard.WizardData. IsValid combines these selections with the name check done by
 * CheckName.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.XtraEditors.DXErrorProvider;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.WizardVRF;

namespace BELROBEX.Gui.WizardVRF
{

    public class WizardSelectNodePageViewModel : WizardBasePageViewModel
    {
        #region Fields

        /// <summary>
        /// Starts false and is set only by CheckName or by the modify branch of LoadPage; IsValid
        /// reads it as its last check.
        /// </summary>
        private bool isValid;
        private bool isSuccess;
        private string pageMessage;
        private RelayCommand<ValidationEventArgs> validateCommand;
        private ICommand selectRouterPortCommand;
        private ICommand selectVlanCommand;
        private ICommand selectL3CardCommand;
        /// <summary>
        /// Maps each element shown in the owner table, parent rows and card rows alike, to its row;
        /// FillL3Owners uses it to skip duplicates and LoadPage uses it to find the stored owner's
        /// row to tick.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> l3OwnerSelectionRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Maps each listed VLAN service to its row, so FillTables skips services already shown and
        /// LoadPage can tick stored VLANs.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> vlanSelectionRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Maps each router port, and each port's parent, to its row; ClearTables empties it
        /// together with RouterPortElements so the two stay in step.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> routerPortSelectionRowTag = new Dictionary<IElement, ElementRowTag>();
        #endregion


        #region Properties
        public ObservableCollection<ElementRowTag> L3OwnerSelectionElements { get; private set; }
        public ObservableCollection<ElementRowTag> L3OwnerSelectionElementsSelection { get; set; }
        public ObservableCollection<ElementRowTag> RouterPortElements { get; set; }
        public ObservableCollection<ElementRowTag> RouterPortsElementsSelection { get; set; }
      
        public ObservableCollection<ElementRowTag> VlanElements { get; set; }
        public ObservableCollection<ElementRowTag> VlanElementsSelection { get; set; }

        private string virtualRouterName = string.Empty;
        /// <summary>
        /// A new name is also stored as InstanceName through a fresh VrfDataHandler over the wizard
        /// data; an unchanged value skips both the store and the change notification.
        /// </summary>
        public string VirtualRouterName
        {
            get { return virtualRouterName; }
            set
            {
                if (virtualRouterName == value)
                {
                    return;
                }

                virtualRouterName = value;
                VrfDataHandler wizardModel = new VrfDataHandler(ItsGuiWizard.WizardData);
                wizardModel.InstanceName = virtualRouterName;
                OnPropertyChanged("VirtualRouterName");
            }
        }

        #endregion


        #region Constructor

        /// <summary>Class constructor</summary>
        /// <param name="gWiz">the parent wizard</param>
        public WizardSelectNodePageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            InitTables();
        }

        #endregion

        #region WizardBasePageViewModel Members

        protected override void OnDispose()
        {
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardCreatePage"); }
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        /// <summary>
        /// Three checks in order: at least one router port or VLAN inserted in the wizard data, a
        /// non-empty VirtualRouterName, then the isValid flag. In create mode a page with a port
        /// ticked but no name yet accepted by CheckName stays invalid, because isValid starts
        /// false.
        /// </summary>
        public override bool IsValid()
        {
            // check if we have selected anything
            VrfDataHandler wizardModel = new VrfDataHandler(ItsGuiWizard.WizardData);
            if (wizardModel.InsertedRouterPorts.Count == 0 && wizardModel.InsertedVirtualLans.Count == 0)
            {
               return false;
            }

            if (string.IsNullOrEmpty(VirtualRouterName))
            {
                return false;
            }

            return isValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override void LoadPage()
        {
            // check if we have some data to load
            if (Loaded)
            {
                return;
            }
            
            VrfDataHandler wizHandler = new VrfDataHandler(ItsGuiWizard.WizardData);
            wizHandler.WizardStep = VrfDataHandler.VrfWizardStep.getAvailableOwners;

            MethodResult methodResult;
            // On a failed step the result is logged and the owner table stays empty.
            WCFWizardData divaWizardData = Statics.ItsIModel.WizardStep(wizHandler.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, methodResult + GuiTranslation.Translate(methodResult.ToString()));
                return;
            }

            wizHandler.LoadWizardData(divaWizardData);

            // AvailableForVRF pairs each candidate owner address with its own check result, which
            // FillL3Owners uses to disable cards that failed.
            FillL3Owners(wizHandler.AvailableForVRF);

            // we are in modify state - init the table with selected values
            
            if (ItsGuiWizard.ModifyAction)
            {
                // now we have input
                isValid = true;
                // In modify mode the name already exists, so isValid is set without a CheckName
                // round; the handler is told which instance is being modified before the
                // retrieveCurrentConfiguration step runs.
                wizHandler.CreatedVRFInstance = ItsGuiWizard.ElementAddress;
                wizHandler.IsModifying = true;

                wizHandler.WizardStep = VrfDataHandler.VrfWizardStep.retrieveCurrentConfiguration;
                WCFWizardData tempWizardData = Statics.ItsIModel.WizardStep(wizHandler.WizardData, out methodResult);
                if (!methodResult.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, methodResult + GuiTranslation.Translate(methodResult.ToString()));
                    return;
                }

                // The retrieved configuration replaces the wizard data, so later handlers and
                // steps on this page start from the stored owner, name, ports and VLANs.
                ItsGuiWizard.WizardData = tempWizardData;
                wizHandler.LoadWizardData(tempWizardData);

                // The stored owner's card drives the port and VLAN tables; if the model cannot
                // resolve it, the tables stay empty but the data is still marked as fetched.
                ConfiguredCard l3Card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(wizHandler.SelectedOwner);
                if (l3Card != null)
                {
                    // Goes through the setter, so the name is written back as InstanceName as
                    // well.
                    VirtualRouterName = wizHandler.InstanceName;

                    FillTables(l3Card);
                    // First throws InvalidOperationException when no owner row has the stored
                    // address, for example when getAvailableOwners did not list that card.
                    var pair = l3OwnerSelectionRowTag.First(rw => rw.Key.ElementAddress.Equals(wizHandler.SelectedOwner));
                    pair.Value.ElementSelected = true;

                    // Ticks each stored VLAN that has a row among the available ones; stored
                    // addresses without a row are passed over silently. Ports are handled the same
                    // way below.
                    foreach (Address address in wizHandler.InsertedVirtualLans)
                    {
                        foreach (var element in vlanSelectionRowTag)
                        {
                            if (element.Key.ElementAddress.Equals(address))
                            {
                                element.Value.ElementSelected = true;
                            }
                        }
                    }

                    foreach (Address address in wizHandler.InsertedRouterPorts)
                    {
                        foreach (var element in routerPortSelectionRowTag)
                        {
                            if (element.Key.ElementAddress.Equals(address))
                            {
                                element.Value.ElementSelected = true;
                            }
                        }
                    }
                }

                // Set only in modify mode, after the current configuration has been retrieved.
                ItsGuiWizard.WizardDataFetched = true;
            }
        }

        public override void PageLoaded()
        {
            Loaded = true;
            // Clears a wait cursor left by page switching, such as the one NextPage or the summary
            // page's PrevPage sets.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // The wizard runs the CheckRouterPortsAndVlansSelection step; its outcome is kept for
            // IsSuccess, and pageMessage is passed by reference for the step's message. The wait
            // cursor stays until a PageLoaded resets it.
            isSuccess = (ItsGuiWizard as GuiVRFWizard).DoValidStep(VrfDataHandler.VrfWizardStep.CheckRouterPortsAndVlansSelection, ref pageMessage, true);
        }

        #endregion


        /// <summary>
        /// Called from the constructor, so every bound collection exists before LoadPage or a
        /// binding touches it.
        /// </summary>
        private void InitTables()
        {
            L3OwnerSelectionElements = new ObservableCollection<ElementRowTag>();
            L3OwnerSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
            RouterPortElements = new ObservableCollection<ElementRowTag>();
            RouterPortsElementsSelection = new ObservableCollection<ElementRowTag>();
            VlanElements = new ObservableCollection<ElementRowTag>();
            VlanElementsSelection = new ObservableCollection<ElementRowTag>();
        }
        
        /// <summary>
        /// Virtual router name validation command
        /// </summary>
        public RelayCommand<ValidationEventArgs> ValidateCommand
        {
            get
            {
                // Created once and cached, so the binding always gets the same command instance;
                // the other select commands below follow the same pattern.
                return validateCommand ?? (validateCommand = new RelayCommand<ValidationEventArgs>(CheckName));
            }
        }

        /// <summary>
        /// Check virtual router name
        /// </summary>
        /// <param name="e">the validation event arguments</param>
        private void CheckName(ValidationEventArgs e)
        {
            // An empty value is not sent to the model and leaves isValid as it was; IsValid
            // rejects an empty name on its own.
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
            {
                return;
            }

            MethodResult methodResult;
            VrfDataHandler wizardModel = new VrfDataHandler(ItsGuiWizard.WizardData);
            wizardModel.WizardStep = VrfDataHandler.VrfWizardStep.CheckRouterName;
            wizardModel.InstanceName = e.Value.ToString();
            // Only the result is used: the returned wizard data is discarded, so the check does
            // not replace ItsGuiWizard.WizardData.
            Statics.ItsIModel.WizardStep(wizardModel.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                // The first error text is shown on the editor as a critical error, and the page
                // stays invalid until a later name passes.
                e.SetError(methodResult.Errors[0].ErrorText, ErrorType.Critical);
                isValid = false;
                return;
            }

            isValid = true;
        }

        /// <summary>
        /// Select Router port command
        /// </summary>
        public ICommand SelectRouterPortCommand
        {
            get
            {
                if (selectRouterPortCommand == null)
                {
                    // FillTables hands this one instance to every port row, and each row is
                    // expected to pass itself as the parameter.
                    selectRouterPortCommand = new RelayCommand<object>(param =>
                    {
                        SelectRouterPortCommandExecute(param); 
                    });
                }

                return selectRouterPortCommand;
            }
        }

        /// <summary>
        /// Select Router port command execution
        /// </summary>
        /// <param name="param"></param>
        private void SelectRouterPortCommandExecute(object param)
        {
            ElementRowTag tag = param as ElementRowTag;
            // Parameters that are not rows, or rows without an element, are ignored.
            if (tag == null || tag.ItsElement == null)
            {
                return;
            }

            VrfDataHandler wizardModel = new VrfDataHandler(ItsGuiWizard.WizardData);
            // The row's current tick decides the change: ticked inserts the port address into the
            // wizard selection, unticked removes it. Only port rows carry this command, and they
            // start with ElementSelected false, so Value has a state to read.
            if (tag.ElementSelected.Value)
            {
                wizardModel.InsertPort(tag.ItsElement.ElementAddress);
            }
            else
            {
                wizardModel.RemovePort(tag.ItsElement.ElementAddress);
            }
        }

        /// <summary>
        /// Select VLAN command
        /// </summary>
        public ICommand SelectVlanCommand
        {
            get
            {
                if (selectVlanCommand == null)
                {
                    selectVlanCommand = new RelayCommand<object>(param =>
                    {
                        SelectVlanCommandExecute(param);
                    });
                }

                return selectVlanCommand;
            }
        }

        /// <summary>
        /// Select VLAN command execution
        /// </summary>
        /// <param name="param"></param>
        private void SelectVlanCommandExecute(object param)
        {
            ElementRowTag tag = param as ElementRowTag;
            if (tag == null || tag.ItsElement == null)
            {
                return;
            }

            VrfDataHandler wizardModel = new VrfDataHandler(ItsGuiWizard.WizardData);

            // Same rule as for ports: ticked inserts the VLAN address, unticked removes it.
            if (tag.ElementSelected.Value)
            {
                wizardModel.InsertVirtualLan(tag.ItsElement.ElementAddress);
            }
            else
            {
                wizardModel.RemoveVirtualLan(tag.ItsElement.ElementAddress);
            }
        }


        /// <summary>
        /// Select L3 card command
        /// </summary>
        public ICommand SelectL3CardCommand
        {
            get
            {
                if (selectL3CardCommand == null)
                {
                    selectL3CardCommand = new RelayCommand<object>(param =>
                    {
                        SelectCommandExecute(param);
                    });
                }

                return selectL3CardCommand;
            }
        }


        /// <summary>
        /// Select L3 card command execution
        /// </summary>
        /// <param name="param"></param>
        private void SelectCommandExecute(object param)  
        {
            ElementRowTag tag = param as ElementRowTag;
            if (tag == null || tag.ItsElement == null)
            {
                return;
            }

           // allow only one selection - uncheck all 
            foreach (ElementRowTag elementRowTag in L3OwnerSelectionElements)
            {
                // Makes the owner column single-choice: every other row, parent rows included, is
                // unticked before the clicked row is looked at.
                if (!tag.ItsElement.Equals(elementRowTag.ItsElement))
                {
                    elementRowTag.ElementSelected = false;
                }
            }
            
            // we have single selection
            if (tag.ElementSelected.Value)
            {
                // we must clear all elements
                ClearTables();
                // Switching cards discards earlier picks, because ClearTables also removes every
                // inserted port and VLAN from the wizard data. Example: card A is ticked with two
                // ports; ticking card B unticks A, drops both ports and loads B's ports and VLANs.
                FillTables(tag.ItsElement);
            }

            // allow user to start fresh when no card is selected
            if (L3OwnerSelectionElements.All(e => e.ElementSelected != true))
            {
                // Once the only ticked card is unticked, no row equals true (three-state parent
                // rows count as unticked), so the port and VLAN tables and their selections are
                // cleared.
                ClearTables();
            }
        }

        /// <summary>
        /// Get available router ports for current L3 card
        /// </summary>
        /// <param name="l3Address">the L3 card address</param>
        /// <returns>list of available router ports</returns>
        private Dictionary<Address, Address> GetAvailablePortsList(Address l3Address)
        {
            MethodResult methodResult;

            VrfDataHandler wizardModel = new VrfDataHandler(ItsGuiWizard.WizardData);
            wizardModel.WizardStep = VrfDataHandler.VrfWizardStep.getAvailableRouterPorts;
            // Asks getAvailableRouterPorts for the ports of the given owner; a failed step yields
            // an empty dictionary, so the port table stays empty and no message is shown.
            wizardModel.SelectedOwner = l3Address;

            WCFWizardData divaWizardData = Statics.ItsIModel.WizardStep(wizardModel.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                return new Dictionary<Address, Address>();
            }

            // save Wizard data
            ItsGuiWizard.WizardData = divaWizardData;
            // The returned data has already become the wizard data, so the VLAN step that
            // FillTables runs next starts from it.
            wizardModel.LoadWizardData(divaWizardData);

            // order the ports according to port ID  sorted by port number
            List<Address> sortedAddresses = new List<Address>(wizardModel.AvailableRouterPorts.Keys);
            // Keys are sorted with Statics.ElementAddressCompare and then added one by one in that
            // order, the order in which FillTables walks them to add port rows.
            sortedAddresses.Sort(Statics.ElementAddressCompare);

            Dictionary<Address, Address> sortedList = new Dictionary<Address, Address>();
            foreach (Address sortedAddress in sortedAddresses)
            {
                sortedList.Add(sortedAddress, wizardModel.AvailableRouterPorts[sortedAddress]);
            }

            return sortedList;
        }

        /// <summary>
        /// Get available VLAN for current L3 card
        /// </summary>
        /// <param name="l3Address">the L3 card address</param>
        /// <returns>list of available router VLANs</returns>
        private Dictionary<Address, int> GetAvailableVlanList(Address l3Address)
        {
            MethodResult methodResult;

            VrfDataHandler wizardModel = new VrfDataHandler(ItsGuiWizard.WizardData);
            wizardModel.WizardStep = VrfDataHandler.VrfWizardStep.getAvailableVLANs;
            // Same pattern for getAvailableVLANs; a failed step gives an empty dictionary and
            // therefore no VLAN rows.
            wizardModel.SelectedOwner = l3Address;

            WCFWizardData divaWizardData = Statics.ItsIModel.WizardStep(wizardModel.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                return new Dictionary<Address, int>();
            }

            // save Wizard data
            ItsGuiWizard.WizardData = divaWizardData;
            // Here the returned data is read through a new handler, and its AvailableVirtualLans
            // map is returned as it is, unsorted.
            wizardModel = new VrfDataHandler(divaWizardData);

            return wizardModel.AvailableVirtualLans;
        }

        /// <summary>
        /// Fill tables
        /// </summary>
        /// <param name="selectedCard">the selected L3 card</param>
        private void FillTables(IElement selectedCard)
        {
            // add router ports
            Dictionary<Address, Address> availablePorts = GetAvailablePortsList(selectedCard.ElementAddress);
            // add VirtualLans
            Dictionary<Address, int> availableVlan = GetAvailableVlanList(selectedCard.ElementAddress);

            // Ports are fetched before VLANs, and each fetch replaces ItsGuiWizard.WizardData, so
            // the VLAN step sees the data returned by the port step. Each VLAN address is resolved
            // to its configured service; unknown addresses and services already listed are
            // skipped, and the int value is passed to the row as text.
            foreach (var voService in availableVlan)
            {
                GUIModel.Service service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(voService.Key);
                if (service != null && !vlanSelectionRowTag.ContainsKey(service))
                {
                    ElementRowTag rowTag = new ElementRowTag(service, null, false, false, voService.Value.ToString(), "")
                    {
                        ElementSelected = false,
                        SelectCommand = SelectVlanCommand
                    };
                    VlanElements.Add(rowTag);
                    vlanSelectionRowTag.Add(service, rowTag);
                }
            }

            foreach (var port in availablePorts)
            {
                // Each port is listed under a row for its parent element. The parent row is added
                // only with the first of its ports and gets a hidden, disabled three-state box, so
                // it cannot be ticked; later ports of that parent add only their own row. Example:
                // ports P1 and P2 on parent S give rows S, P1, P2.
                Port routerPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(port.Key);
                if (routerPort != null && !routerPortSelectionRowTag.ContainsKey(routerPort))
                {
                    // add parent element - the least port on SFP
                    ElementRowTag leafRowtag = new ElementRowTag(routerPort.Parent, null, false, false, "", "");
                    // lead elements could repeat so test to prevent same elements to be in list again and again
                    if (!routerPortSelectionRowTag.ContainsKey(routerPort.Parent))
                    {
                        // add one left port as a leaf
                        leafRowtag.ElementSelected = false;
                        leafRowtag.ElementSelectedEnable = false;
                        leafRowtag.ElementSelectedThreestate = true;
                        leafRowtag.ElementSelectedVisible = false;

                        RouterPortElements.Add(leafRowtag);
                        routerPortSelectionRowTag.Add(routerPort.Parent, leafRowtag);
                    }


                    // the switch port on SFP
                    ElementRowTag rowTag = new ElementRowTag(routerPort, routerPort.Parent, false, false, "", "")
                    {
                        ElementSelected = false,
                        SelectCommand = SelectRouterPortCommand
                    };
                    RouterPortElements.Add(rowTag);
                    routerPortSelectionRowTag.Add(routerPort, rowTag);
                }
            }
        }


        /// <summary>
        /// Initialize L3 owners selection table
        /// Some cards has to be grouped SFP physical
        /// </summary>
        /// <param name="l3Owners">list of available L3 owners</param>
        /// <returns>true on success</returns>
        private bool FillL3Owners(Dictionary<Address, MethodResult> l3Owners)
        {
            // Local map from a card's parent to its group row, so cards that share a parent reuse
            // one row object.
            Dictionary<IElement, ElementRowTag> physical2ElementRowTag = new Dictionary<IElement, ElementRowTag>();

            // clear existing tables where we keep selected owners
            L3OwnerSelectionElements.Clear();
            // The owner table and its map are rebuilt on each call; with no owners the table is
            // left empty and false is returned.
            l3OwnerSelectionRowTag.Clear();
           
            // anything?
            if (l3Owners.Count == 0)
            {
                return false;
            }

            // is there anything to select?
            foreach (KeyValuePair<Address, MethodResult> l3Owner in l3Owners)
            {
                // get configured card
                ConfiguredCard configuredCard = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(l3Owner.Key);
                // Addresses the model cannot resolve to a configured card, and cards already
                // listed, are skipped.
                if (configuredCard == null || l3OwnerSelectionRowTag.ContainsKey(configuredCard))
                {
                    // non existing card or card already added
                    continue;
                }

                // add the card - first create parent element
                ElementRowTag leafRowtag;
                if (physical2ElementRowTag.ContainsKey(configuredCard.Parent))
                {
                    // already created - take it
                    leafRowtag = physical2ElementRowTag[configuredCard.Parent];
                }
                else
                {
                    // create it
                    leafRowtag = new ElementRowTag(configuredCard.Parent, null, false, false, "", "");
                    physical2ElementRowTag.Add(configuredCard.Parent, leafRowtag);
                }

                // add one card as a leaf
                leafRowtag.ElementSelected = false;
                // The group row's box is hidden, disabled and three-state, so only card rows can
                // be ticked; the flags are set again for each card of the group, always with the
                // same values.
                leafRowtag.ElementSelectedEnable = false;
                leafRowtag.ElementSelectedThreestate = true;
                leafRowtag.ElementSelectedVisible = false;
                // prevent duplicates
                if (!l3OwnerSelectionRowTag.ContainsKey(configuredCard.Parent))
                {
                    // The group row enters the table only once, ahead of the first card of its
                    // parent. Example: cards C1 and C2 on parent P give rows P, C1, C2.
                    L3OwnerSelectionElements.Add(leafRowtag);
                    l3OwnerSelectionRowTag.Add(configuredCard.Parent, leafRowtag);
                }

                // add another row which will be a logical configuration
                ElementRowTag rowTag = new ElementRowTag(configuredCard, configuredCard.Parent, false, false, "", "");
                rowTag.ElementSelected = false;
                // Card rows carry SelectL3CardCommand, which keeps the choice single and refills
                // the port and VLAN tables.
                rowTag.SelectCommand = SelectL3CardCommand;

                // if we are in modify mode - do not allow re-configuration
                if (ItsGuiWizard.ModifyAction)
                {
                    // In modify mode every card row is disabled, so the owner of an existing
                    // instance cannot be changed; LoadPage ticks the stored owner instead.
                    rowTag.ElementSelectedEnable = false;
                }
                else if (l3Owner.Value.Success == false)
                {
                    // disable selection
                    rowTag.ElementSelectedEnable = false;
                    // A card whose availability check failed stays listed but cannot be ticked;
                    // its error texts, one per line, become the row's ExtraInfoId.
                    rowTag.ExtraInfoId = string.Join(Environment.NewLine,
                        l3Owner.Value.ErrorCodes.Select(e => e.ErrorText));
                }

                L3OwnerSelectionElements.Add(rowTag);
                l3OwnerSelectionRowTag.Add(configuredCard, rowTag);
            }

            return true;
        }

        /// <summary>
        /// Clear column tables
        /// </summary>
        private void ClearTables()
        {
            // Empties both tables together with their maps, then removes every inserted port and
            // VLAN from the wizard data, so IsValid fails until new ones are ticked.
            RouterPortElements.Clear();
            routerPortSelectionRowTag.Clear();
            VlanElements.Clear();
            vlanSelectionRowTag.Clear();

            VrfDataHandler wizardModel = new VrfDataHandler(ItsGuiWizard.WizardData);
            foreach (Address address in wizardModel.InsertedRouterPorts)
            {
                wizardModel.RemovePort(address);
            }

            foreach (Address address in wizardModel.InsertedVirtualLans)
            {
                wizardModel.RemoveVirtualLan(address);
            }
        }
    }
}
