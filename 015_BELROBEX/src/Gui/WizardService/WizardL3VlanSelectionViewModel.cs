/*
 * A wizard page view model that lets the user define VLAN IDs with names, tick which selected
 * switch ports carry each VLAN, and choose how each port handles untagged ingress traffic. On
 * load, a BackgroundWorker completion handler builds a node, subrack and port row tree from the
 * ports held in the wizard data, rebuilds the VLAN list, fills the check-box matrix, and disables
 * combinations that the model reports as already used on a switch. Adding or deleting a VLAN
 * updates knownVlanIds, AllVlans, the page's grid columns and each visible row's cells together,
 * then rebuilds the untagged-traffic combo lists. Both NextPage and PrevPage write the matrix and
 * the tag/untag choices back into the shared WizardData through a data handler. NextPage then asks
 * the wizard to validate the step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.XtraEditors.DXErrorProvider;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.WizardService;

namespace BELROBEX.Gui.WizardService
{
    public class WizardL3VlanSelectionViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// Lowest VLAN ID the page accepts, matching the lower bound in CheckVlanId(int). The load
        /// handler resets VlanId to this value and validates it, so the Add command starts enabled.
        /// </summary>
        public const int MIN_VLANID = 2;

        /// <summary>
        /// Result of the last complete IsValid run. PageMessage returns pageMessage only while this
        /// is false. NextPage passes pageMessage by ref to DoValidStep, so the wizard step can also
        /// replace the text.
        /// </summary>
        private bool isValid = true;
        /// <summary>
        /// Default message for a page where some visible row has no VLAN ticked. IsValid swaps in
        /// the duplicate-name message when needed and restores this one on the next pass.
        /// </summary>
        private string pageMessage = GuiTranslation.Translate("L3VlanSelectionError", ModuleType.Wizard);

        /// <summary>
        /// Backing field for VlanId. AddVlan reads both the field and the property, which hold the
        /// same value.
        /// </summary>
        private int vlanId = 2;

        private bool childServiceNameValid;
        /// <summary>
        /// Outcome of the most recent CheckVlanId(int) call. CanAddVlan returns it once its own
        /// checks pass, so it reflects the last validated input rather than a fresh check of
        /// VlanId.
        /// </summary>
        private bool isVlanValid;
        private string invalidVlanIdResult;
        private object currentRowTag;

        /// <summary>
        /// One row tag per node, subrack and port element. Rows are looked up here so an element
        /// reached through several selected ports gets a single row. The map is cleared and
        /// refilled on every load, and all cell and combo updates walk it.
        /// </summary>
        private Dictionary<IElement, VlanSelectionRowTag> availablePorts = new Dictionary<IElement, VlanSelectionRowTag>();
        /// <summary>
        /// Elements already placed in the tree. Its count feeds the progress text shown while
        /// loading.
        /// </summary>
        private Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Port elements only, in the order their rows were created. They are passed to the page to
        /// build the column matrix.
        /// </summary>
        private List<IElement> involvedPorts = new List<IElement>();
        /// <summary>
        /// VLAN ID to name for every VLAN on the page. The sorted keys give the position at which
        /// each row goes into AllVlans, so the two must stay in step.
        /// </summary>
        private Dictionary<int, string> knownVlanIds = new Dictionary<int, string>();
        /// <summary>
        /// For each port, the VLAN IDs already used on its switch, with the usage text shown in the
        /// disabled cell's tooltip. Each call for a port replaces its whole entry.
        /// </summary>
        private Dictionary<IElement, Dictionary<int, string>> excludeVlans = new Dictionary<IElement, Dictionary<int, string>>();

        private bool isSuccess;
        
        /// <summary>
        ///  object of the selected Vlan ID (index = 0) in the ComboBox
        /// </summary>
        public object CurrentRowTag
        {
            get { return currentRowTag; }
            set
            {
                currentRowTag = value;
                OnPropertyChanged("CurrentRowTag");
            }
        }

        public WizardL3VlanSelectionPage
            WizardL3VlanSelectionPage { get; set; }

        /// <summary>
        /// Combo text to VLAN ID: the translated "don't use" entry maps to -1, and each "tag with
        /// VLAN n" entry maps to n. It is rebuilt by RefreshUntaggedTrafficSelection, and
        /// SaveAllToDataHandler uses it to turn a row's selected text back into an ID.
        /// </summary>
        public Dictionary<string, int> UnTaggedTrafficSelectionItems { get; set; }
        /// <summary>
        /// VLAN rows kept in ascending ID order. Each row's DisplayName is parsed with
        /// Convert.ToInt32 in several places, so it must be the decimal ID.
        /// </summary>
        public ObservableCollection<VlanIdNameRowTag> AllVlans { get; private set; }
        public ObservableCollection<VlanIdNameRowTag> AllVlansSelection { get; set; }
        /// <summary>
        /// Flattened tree rows in creation order: a node row, then its subrack row, then port rows.
        /// It is also the source for the selection matrix.
        /// </summary>
        public ObservableCollection<VlanSelectionRowTag> PortSelectionElements { get; private set; }
        public ObservableCollection<VlanSelectionRowTag> PortSelectionElementsSelection { get; set; }
        public ObservableCollection<VlanSelectionRowTag> PortSelectionElementsSelectionTableView { get; set; }

        public sealed override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardL3VlanSelection", ModuleType.Wizard); }
        }

        public int VlanId
        {
            get { return vlanId; }
            set { vlanId = value; }
        }

        public WizardL3VlanSelectionViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // Creates the collections before any binding reads them. LoadPage recreates them.
            InitTables();
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// A VLAN with an empty name fails at once and leaves isValid and pageMessage as they were.
        /// Otherwise, names are checked for duplicates, and then each visible port row must have at
        /// least one VLAN ticked.
        /// </summary>
        public override bool IsValid()
        {
            List<string> vlanNames = new List<string>();
            foreach (VlanIdNameRowTag vlan in AllVlans)
            {
                if (string.IsNullOrEmpty(vlan.VlanName))
                {
                    return false;
                }
                vlanNames.Add(vlan.VlanName);
            }

            //Also check duplicate VLAN names
            if (vlanNames.GroupBy(s => s.ToUpper())
                .SelectMany(grp => grp.Skip(1))
                .Count() > 0)
            {
                // Names are compared case-insensitively via ToUpper. For example, "Lab" and "LAB"
                // fall into one group, Skip(1) leaves one surplus entry, and the count of 1 marks
                // the page invalid.
                isValid = false;
                pageMessage = GuiTranslation.Translate("L3VlanDuplicateVlanNamesError", ModuleType.Wizard);
                return false;
            }

            // Restores the default message first, so a duplicate-name message from an earlier call
            // does not remain once the names are fixed.
            pageMessage = GuiTranslation.Translate("L3VlanSelectionError", ModuleType.Wizard);
            isValid = CheckValid();
            return isValid;
        }

        public override string PageMessage()
        {
            if (!isValid)
            {
                return pageMessage;
            }
            return string.Empty;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override void LoadPage()
        {
            // Replaces every collection, then fills them asynchronously. The grid is populated
            // only when the worker completes.
            InitTables();

            HandleFePorts();

        }

        public override void PageLoaded()
        {
            // Clears the wait cursor that the AllVlans CollectionChanged handler sets whenever the
            // list changes.
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // Saves first, so the validation step runs against the current ticks and untagged
            // choices.
            SaveAllToDataHandler();

            // On failure, DoValidStep can write its own text into pageMessage through the ref
            // argument, and the grid is reset.
            isSuccess = ((GuiServiceWizard)ItsGuiWizard).DoValidStep(ServiceWizardDataHandler.ServiceWizardStep.checkValidVlanSelection, ref pageMessage, true);
            if (!isSuccess)
            {
                ResetGrid();
            }
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        public override void PrevPage()
        {
            // Saves on the way back as well, so the selections survive a return to this page.
            SaveAllToDataHandler();
        }

        /// <summary>
        /// Works in two passes. First, it writes the ticked VLAN IDs of each visible row. Second,
        /// it writes a tag/untag config for each Port row according to its untagged-traffic combo.
        /// </summary>
        private void SaveAllToDataHandler()
        {

            IDatahandlerServiceWizardEthernet datahandlerServiceWizard = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);

            // Contains only visible rows, so hidden rows are never written.
            Dictionary<IElement, Dictionary<int, bool>> portVlanSelectionMatrix = RetrievePortVlanSlectionMatrix();
            MethodResult result = MethodResult.OK;
            foreach (KeyValuePair<IElement, Dictionary<int, bool>> portSelection in portVlanSelectionMatrix)
            {
                // Keeps only the ticked IDs. For example, {10: true, 20: false, 30: true} becomes
                // [10, 30], which replaces the list for that element's address.
                List<int> selectedVlanIds = new List<int>();
                foreach (KeyValuePair<int, bool> vlanIdSelection in portSelection.Value)
                {
                    if (vlanIdSelection.Value)
                    {
                        selectedVlanIds.Add(vlanIdSelection.Key);
                    }
                }
                datahandlerServiceWizard.SetVlanIdsForPort(portSelection.Key.ElementAddress, selectedVlanIds, ref result);
            }

            // Only Port rows carry an untagged-traffic choice. Node and subrack rows are skipped.
            foreach (VlanSelectionRowTag vlanSelection in PortSelectionElements)
            {
                // If untagged traffic selection is used
                if (vlanSelection.ElementRowTag.ItsElement is Port)
                {
                    // Index 0 is the "don't use" entry that every combo list starts with, so the
                    // lookup yields -1. This config is written only over configs that already
                    // exist for the port in either dictionary, so a port without a stored config
                    // gets none.
                    if (vlanSelection.VlanSelectionData.UnTaggedTrafficSelectionIndex == 0)
                    {
                        var portVlanTagUntagConfig =
                            new EthernetPortVlanTagUntagConfig(
                                vlanSelection.ElementRowTag.ItsElement.ElementAddress,
                                UnTaggedTrafficSelectionItems[vlanSelection.VlanSelectionData.UnTaggedTrafficSelectionString]);
                        if (datahandlerServiceWizard.VlanTagUntagConfigPerPort.ContainsKey(vlanSelection.ElementRowTag.ItsElement.ElementAddress))
                        {
                            datahandlerServiceWizard.SetVlanTagUntagConfig(
                                vlanSelection.ElementRowTag.ItsElement.ElementAddress,
                                portVlanTagUntagConfig,
                                ref result);
                        }
                        if (datahandlerServiceWizard.VlanTagUntagConfigPerSwitchPortForMixedService.ContainsKey(vlanSelection.ElementRowTag.ItsElement.ElementAddress))
                        {
                            datahandlerServiceWizard.SetVlanTagUntagConfig(
                                vlanSelection.ElementRowTag.ItsElement.ElementAddress,
                                portVlanTagUntagConfig,
                                ref result);
                        }
                    }
                    else
                    {
                        // Any other choice writes a full config with fixed ingress and conversion
                        // modes and the chosen VLAN ID as its last argument.
                        // RefreshUntaggedTrafficSelection later finds a port's choice through a
                        // config whose IngressConvertUntagged is Tag.
                        var portVlanTagUntagConfig =
                            new EthernetPortVlanTagUntagConfig(
                                vlanSelection.ElementRowTag.ItsElement.ElementAddress,
                                EthernetDefines.IngressConvertMode.Tag,
                                null,
                                EthernetDefines.IngressConvertMode.Tag,
                                null,
                                EthernetDefines.IngressConvertMode.Drop,
                                null,
                                EthernetDefines.VlanTagConversionMode.OtherTag,
                                UnTaggedTrafficSelectionItems[vlanSelection.VlanSelectionData.UnTaggedTrafficSelectionString]);
                        datahandlerServiceWizard.SetVlanTagUntagConfig(
                            vlanSelection.ElementRowTag.ItsElement.ElementAddress,
                            portVlanTagUntagConfig,
                            ref result);
                    }
                }
            }
        }

        public override int GetNextPageDiff()
        {
            // Pre check of current page if something went wrong a step for this wizard is not set
            if (!(ItsGuiWizard.GetDataHandler() is DatahandlerServiceWizardEthernet))
            {
                return 1;
            }
            var wizard = ItsGuiWizard as GuiServiceWizard;

            if (wizard != null)
            {
                if (wizard.SkipTagUntagPage)
                {
                    return 2;
                }
            }

            return 1;
        }

        public override bool PageHandlesRefreshGrid()
        {
            return true;
        }

        private void InitTables()
        {
            AllVlans = new ObservableCollection<VlanIdNameRowTag>();
            // Any change to the VLAN list shows the wait cursor. PageLoaded is where the cursor is
            // cleared.
            AllVlans.CollectionChanged += (c, d) => System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            AllVlansSelection = new ObservableCollection<VlanIdNameRowTag>();

            PortSelectionElements = new ObservableCollection<VlanSelectionRowTag>();
            PortSelectionElementsSelection = new ObservableCollection<VlanSelectionRowTag>();
            PortSelectionElementsSelectionTableView = new ObservableCollection<VlanSelectionRowTag>();

            // Filled by RefreshUntaggedTrafficSelection once VLANs are known.
            UnTaggedTrafficSelectionItems = new Dictionary<string, int>();
        }

        /// <summary>
        /// Each command is created on first read of its property and cached in these fields.
        /// </summary>
        private ICommand addVlanCommand;
        private ICommand checkVlanCommand;
        private ICommand deleteVlanCommand;
        private ICommand vlanNameCommand;
        RelayCommand<object> validateCommand;
        private RelayCommand<ValidationEventArgs> validateVlanIdCommand;

        /// <summary>
        ///     Returns the command.
        /// </summary>
        public ICommand AddVlanCommand
        {
            get
            {
                return addVlanCommand
                       ?? (addVlanCommand = new RelayCommand<object>(
                           param => AddVlan(),
                           param => CanAddVlan));
            }
        }

        /// <summary>
        /// Blocks ID 0 and IDs already listed. Otherwise, it returns the result of the last range
        /// check.
        /// </summary>
        private bool CanAddVlan
        {
            get
            {
                if (VlanId == 0)
                {
                    return false;
                }

                foreach (VlanIdNameRowTag vlan in AllVlans)
                {
                    // Compares the row text with the ID text. For example, with a row showing
                    // "10", entering 10 disables Add.
                    if (vlan.DisplayName.Equals(VlanId.ToString()))
                    {
                        return false;
                    }
                }

                return isVlanValid;
            }
        }

        /// <summary>
        /// Registers the VLAN in knownVlanIds and the data handler, inserts its row in sorted
        /// position, then updates the combo lists, grid column, row cells and exclusions, in that
        /// order.
        /// </summary>
        private void AddVlan()
        {
            // Guards against adding the same key twice in knownVlanIds.
            if (!knownVlanIds.ContainsKey(vlanId))
            {
                knownVlanIds.Add(VlanId, "");
            }

            IDatahandlerServiceWizardEthernet datahandlerServiceWizard = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            // Adds the VLAN with an empty name, then reads back whatever name the handler holds
            // for that ID, which becomes the row's initial name.
            datahandlerServiceWizard.AddMixedVlan(vlanId, String.Empty);
            string vlanName = String.Empty;
            if (datahandlerServiceWizard.SelectedMixedVlanIDsAndNames.ContainsKey(vlanId))
            {
                vlanName = datahandlerServiceWizard.SelectedMixedVlanIDsAndNames[vlanId];
            }

            // Finds the insert position from the sorted known IDs, which already include the new
            // one. For example, with known {5, 20}, adding 10 gives [5, 10, 20] and index 1, so
            // the row lands between 5 and 20. This relies on AllVlans matching knownVlanIds in
            // content and order.
            List<int> sortedKnownVlanIDs = knownVlanIds.Keys.ToList();
            sortedKnownVlanIDs.Sort();

            var newR3VlanIdNameTag = new VlanIdNameRowTag(VlanId, vlanName, VlanNameCommand, ValidateCommand);
            AllVlans.Insert(sortedKnownVlanIDs.IndexOf(vlanId), newR3VlanIdNameTag);
            // Selects the new row.
            CurrentRowTag = newR3VlanIdNameTag;

            // Order matters. Cells must be added to the rows before ExcludePortVlanCombination
            // runs, because it can only disable cells that exist.
            RefreshUntaggedTrafficSelection();
            WizardL3VlanSelectionPage.AddVlanColumn(VlanId, false);
            AddVlanIdInPortRowTags(VlanId);
            ExcludePortVlanCombination();
        }

        /// <summary>
        /// Asks the model, via the getAvailableVlanIDsPerOwnerForSelectedVlans step, which VLAN IDs
        /// are still free per switch. It stores the returned wizard data, records the known IDs
        /// that are taken on each switch for that switch's port rows, and then disables those
        /// cells.
        /// </summary>
        private void ExcludePortVlanCombination()
        {
            // Reload cluster
            MethodResult result = MethodResult.OK;
            IDatahandlerServiceWizardEthernet datahandlerServiceWizard = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            datahandlerServiceWizard.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.getAvailableVlanIDsPerOwnerForSelectedVlans;
            WCFWizardData wizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            // On failure, it logs and returns without changing exclusions or cells.
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "AddVlan {0}", result.Errors);
                return;
            }
            // The returned data replaces the wizard's data, so a new handler is created to read
            // the results from it.
            ItsGuiWizard.WizardData = wizardData;
            datahandlerServiceWizard = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            foreach (KeyValuePair<Address, List<int>> availableVlansForSwitch in datahandlerServiceWizard.AvailableMixedVlanIds)
            {
                foreach (var port in PortSelectionElements)
                {
                    // Matches port rows to the switch by their parent's address.
                    if (port.ElementRowTag.ItsElement is Port && port.ElementRowTag.ItsElement.Parent.ElementAddress.Equals(availableVlansForSwitch.Key))
                    {
                        // Get all Vlan-IDs on the Switch sorted out by the missing ones
                        var usedVlans = new Dictionary<int, string>();
                        // Known IDs not in the switch's available list are candidates. For
                        // example, known {10, 20, 30} with available [10, 30] leaves 20. It is
                        // excluded only if UsedMixedVlanIds holds a text for 20 on that switch.
                        foreach (int vlanId in knownVlanIds.Keys.Except(availableVlansForSwitch.Value).ToList())
                        {
                            if (datahandlerServiceWizard.UsedMixedVlanIds.ContainsKey(availableVlansForSwitch.Key))
                            {
                                if (datahandlerServiceWizard.UsedMixedVlanIds[availableVlansForSwitch.Key].ContainsKey(vlanId))
                                {
                                    usedVlans.Add(vlanId, datahandlerServiceWizard.UsedMixedVlanIds[availableVlansForSwitch.Key][vlanId]);
                                }
                            }
                        }

                        // Add the exclude vlans to the port
                        if (usedVlans.Count > 0)
                        {
                            // A port with no used VLANs in this pass keeps any exclusion entry it
                            // got earlier.
                            ExcludePortVlanCombination(port.ElementRowTag.ItsElement, usedVlans);
                        }
                    }
                }
            }

            // Runs once after all switches are processed.
            DisableCheckboxPortVlanCombination();
        }

        /// <summary>
        ///     Returns the command.
        /// </summary>
        public ICommand CheckVlanCommand
        {
            get
            {
                return checkVlanCommand
                       ?? (checkVlanCommand = new RelayCommand<object>(
                           param => CheckVlanRefreshComboBoxList(param)));
            }
        }

        /// <summary>
        /// Rebuilds one row's untagged-traffic items: "don't use" first, then "tag with VLAN n" for
        /// each VLAN ticked on that row, in AllVlans order. Rows that are not visible are absent
        /// from the matrix and are left unchanged.
        /// </summary>
        private void CheckVlanRefreshComboBoxList(object sender)
        {
            var vlanSelectionData = sender as VlanSelectionData;
            if (vlanSelectionData == null)
            {
                return;
            }

            // Get selected PortVlan combinations
            Dictionary<IElement, Dictionary<int, bool>> portVlanSelectionMatrix = RetrievePortVlanSlectionMatrix();
            if (portVlanSelectionMatrix.ContainsKey(vlanSelectionData.ItsElement))
            {
                var selectionList = new Dictionary<string, int>();
                selectionList.Add(GuiTranslation.Translate("VlanSelectionDontuse", ModuleType.Wizard), -1);
                foreach (VlanIdNameRowTag vlan in AllVlans)
                {
                    int vlanId = Convert.ToInt32(vlan.DisplayName);
                    if (portVlanSelectionMatrix[vlanSelectionData.ItsElement].ContainsKey(vlanId) && portVlanSelectionMatrix[vlanSelectionData.ItsElement][vlanId])
                    {
                        selectionList.Add(GuiTranslation.Translate("VlanSelectionTagWithVlan", ModuleType.Wizard) + " " + vlan.DisplayName, Convert.ToInt32(vlan.DisplayName));
                    }
                }

                // Only the item list is replaced here. The selected index is set afterwards by
                // RefreshUntaggedTrafficSelection.
                vlanSelectionData.UnTaggedTrafficSelectionItems = selectionList.Keys.ToList();
            }

        }

        /// <summary>
        /// Maps each visible row's element to its VlanIdChecked dictionary. SaveAllToDataHandler,
        /// CheckValid and the combo refresh all read selections through this.
        /// </summary>
        private Dictionary<IElement, Dictionary<int, bool>> RetrievePortVlanSlectionMatrix()
        {
            var portVlanSelectionMatrix = new Dictionary<IElement, Dictionary<int, bool>>();
            foreach (VlanSelectionRowTag rowTag in PortSelectionElements)
            {
                if (rowTag.VlanSelectionData.IsVisible)
                {
                    portVlanSelectionMatrix.Add(rowTag.VlanSelectionData.ItsElement, rowTag.VlanSelectionData.VlanIdChecked);
                }
            }
            return portVlanSelectionMatrix;
        }


        /// <summary>
        ///     Returns the delete command.
        /// </summary>
        public ICommand DeleteVlanCommand
        {
            get
            {
                return deleteVlanCommand
                       ?? (deleteVlanCommand = new RelayCommand<object>(
                           param => DeleteVlan(),
                           param => CanDeleteVlan));
            }
        }

        private bool CanDeleteVlan
        {
            get
            {
                // Enabled while at least one VLAN row is selected.
                return AllVlansSelection.Count != 0;
            }
        }

        private void DeleteVlan()
        {
            // Iterates over a copy of the selection, so the loop is unaffected if removing rows
            // changes AllVlansSelection.
            var selectedIds = new ObservableCollection<VlanIdNameRowTag>(AllVlansSelection);
            var datahandlerServiceWizard = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            foreach (VlanIdNameRowTag r3id in selectedIds)
            {
                int vlanId = r3id.VlanId;

                // For each VLAN, removes it from the known IDs, the list, the page column, every
                // visible row's cells and the data handler. Exclusion entries for it are left in
                // place.
                knownVlanIds.Remove(vlanId);
                AllVlans.Remove(r3id);
                WizardL3VlanSelectionPage.RemoveVlanColumn(vlanId, false);
                RemoveVlanIdFromPortRowTags(vlanId);

                datahandlerServiceWizard.DeleteMixedVlan(vlanId);
            }

            // A single refresh after all deletions rebuilds the combo lists without the removed
            // VLANs.
            RefreshUntaggedTrafficSelection();
        }

        /// <summary>
        ///     Returns the command.
        /// </summary>
        public ICommand VlanNameCommand
        {
            get
            {
                return vlanNameCommand
                       ?? (vlanNameCommand = new RelayCommand<object>(
                           param => SetVlanNameCommand(param)));
            }
        }

        /// <summary>
        /// Stores the row's current name in the data handler under its VLAN ID.
        /// </summary>
        private void SetVlanNameCommand(object sender)
        {
            var vlanIdNameRowTag = sender as VlanIdNameRowTag;
            if (vlanIdNameRowTag == null)
            {
                return;
            }
            var datahandlerServiceWizard = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            datahandlerServiceWizard.SetMixedVlanName(vlanIdNameRowTag.VlanId, vlanIdNameRowTag.VlanName);
        }

        public RelayCommand<object> ValidateCommand
        {
            get
            {
                return validateCommand
                       ?? (validateCommand = new RelayCommand<object>(CheckName));
            }
        }

        /// <summary>
        /// Validates a name as it is typed. It stores the candidate text as the VLAN name, runs the
        /// checkValidService wizard step with LoadBehavior None, and sets a critical error when any
        /// of the three name error codes comes back.
        /// </summary>
        private void CheckName(object sender)
        {
            var vlanIdNameRowTag = sender as VlanIdNameRowTag;
            if (vlanIdNameRowTag == null)
            {
                return;
            }
            var datahandlerServiceWizard = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            datahandlerServiceWizard.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.checkValidService;
            datahandlerServiceWizard.LoadBehavior = LoadBehavior.None;
            // The candidate name is written into the data before validation, so it is stored even
            // when it turns out invalid.
            datahandlerServiceWizard.SetMixedVlanName(vlanIdNameRowTag.VlanId, vlanIdNameRowTag.ValidationArgs.Value.ToString());

            MethodResult result;
            Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);

            if (result.Contains(ServiceWizardError.ErrorDomain, (int)ServiceWizardError.ErrorCode.InvalidC2Name) ||
                result.Contains(ServiceWizardError.ErrorDomain, (int)ServiceWizardError.ErrorCode.InvalidName) ||
                result.Contains(ServiceWizardError.ErrorDomain, (int)ServiceWizardError.ErrorCode.InvalidNameAfterKeywordRename))
            {
                // Shows the text of the first error in the result.
                vlanIdNameRowTag.ValidationArgs.SetError(result.Errors[0].ErrorText, ErrorType.Critical);
                childServiceNameValid = false;
            }
            else
            {
                vlanIdNameRowTag.ValidationArgs.SetError(string.Empty,ErrorType.None);
                // Any other result clears the error on the row.
                childServiceNameValid = true;
            }
        }

        public RelayCommand<ValidationEventArgs> ValidateVlanIdCommand
        {
            get
            {
                return validateVlanIdCommand
                       ?? (validateVlanIdCommand = new RelayCommand<ValidationEventArgs>((CheckVlanId)));
            }
        }

        private void CheckVlanId(ValidationEventArgs e)
        {
            // Null or empty input returns without touching isVlanValid or the error, so the
            // previous state stays.
            if (e.Value == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(e.Value.ToString()))
            {
                return;
            }

            int id = Convert.ToInt32(e.Value);

            string s = CheckVlanId(id);
            e.SetError(s);
        }

        /// <summary>
        /// Accepts 2 to 4000 except the block 3700 to 3801. For example, 1 and 4001 get the
        /// out-of-range message, 3700 and 3801 get the L3 range message, and 3802 is accepted.
        /// InvalidVlanIdResult is set only on failure and keeps its old text after a valid value.
        /// </summary>
        private string CheckVlanId(int value)
        {
            var s = string.Empty;
            if ((value < 2) || (value > 4000))
            {
                s = GuiTranslation.Translate("ServiceWizardVlanOutOfRangeErrorTooltip", ModuleType.Wizard);
                InvalidVlanIdResult = GuiTranslation.Translate("ServiceWizardVlanOutOfRangeErrorTooltip", ModuleType.Wizard);
                isVlanValid = false;
            }
            else if ((value >= 3700) && (value < 3802))
            {
                s = GuiTranslation.Translate("ServiceWizardL3VlanOutOfRangeErrorTooltip", ModuleType.Wizard);
                InvalidVlanIdResult = GuiTranslation.Translate("ServiceWizardL3VlanOutOfRangeErrorTooltip", ModuleType.Wizard);
                isVlanValid = false;
            }
            else
            {
                isVlanValid = true;
            }

            return s;
        }

        public string InvalidVlanIdResult
        {
            get
            {
                return invalidVlanIdResult;
            }

            set
            {
                invalidVlanIdResult = value;
                OnPropertyChanged("InvalidVlanIdResult");
            }
        }
        private void HandleFePorts()
        {
            // DoWork only sets a result. The real loading happens in RunWorkerCompleted, which
            // BackgroundWorker raises on the thread that started it when that thread has a
            // synchronization context, such as the WPF UI thread.
            ShowBusyIndicator();
            var bw = new BackgroundWorker();
            bw.DoWork += Step_DoWork;
            bw.RunWorkerCompleted += Step_RunWorkerCompleted;
            bw.RunWorkerAsync();
        }

        private void Step_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = new EventArgs();
        }

        /// <summary>
        /// Builds the row tree from the selected ports, rebuilds the VLAN list from the data,
        /// creates and ticks cells, refreshes the combo lists and applies exclusions. The busy
        /// indicator is removed at the end.
        /// </summary>
        private void Step_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var selectionStatus = GuiTranslation.Translate("CommonLoadingTable", ModuleType.Wizard);
            SetGrid(selectionStatus);

            // Row numbers start at 1 and rise by one for each new node, subrack or port row, in
            // creation order.
            int row = 1;

            elementRowTag.Clear();
            availablePorts.Clear();
            involvedPorts.Clear();

            var dh = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            foreach (Address portId in dh.SelectedPorts)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portId);
                // Skips ports that are not configured, whose parent is not a switch card, that are
                // back-end ports, or that have no node.
                if (port == null || !(port.Parent is ISwitchCard))
                {
                    continue;
                }
                // No BackEnd-Ports
                if (port.IsBackEndPort())
                {
                    continue;
                }


                var node = port.GetNode();
                if (node == null)
                {
                    continue;
                }

                VlanSelectionRowTag nodeRowTag;

                // A node row is created once with no parent row and reused for later ports on the
                // same node.
                if (availablePorts.ContainsKey(node))
                {
                    nodeRowTag = availablePorts[node];
                }
                else
                {
                    nodeRowTag = new VlanSelectionRowTag(
                        node,
                        new VlanSelectionData(node),
                        row,
                        null);
                    row ++;

                    availablePorts.Add(node, nodeRowTag);
                }

                // Add the available Nodes to the table
                if (!PortSelectionElements.Contains(nodeRowTag))
                {
                    PortSelectionElements.Add(nodeRowTag);
                }

                // Add Node to the rowTag list
                if (!elementRowTag.ContainsKey(node))
                {
                    elementRowTag.Add(node, nodeRowTag);
                }

                // The port's parent, the switch card, is used as the subrack row, with the node as
                // its parent row.
                var subrack = port.Parent;

                VlanSelectionRowTag subrackRowTag;
                if (availablePorts.ContainsKey(subrack))
                {
                    subrackRowTag = availablePorts[subrack];
                }
                else
                {
                    subrackRowTag = new VlanSelectionRowTag(
                        subrack,
                        new VlanSelectionData(subrack),
                        row,
                        node);
                    row ++;

                    availablePorts.Add(subrack, subrackRowTag);
                }

                // Add the available Nodes to the table
                if (!PortSelectionElements.Contains(subrackRowTag))
                {
                    PortSelectionElements.Add(subrackRowTag);
                }

                // Add Node to the rowTag list
                if (!elementRowTag.ContainsKey(subrack))
                {
                    elementRowTag.Add(subrack, subrackRowTag);
                }

                // Add this card to the tree, if it's subrack was selected
                if (elementRowTag.ContainsKey(port.Parent))
                {
                    VlanSelectionRowTag newRowTag;
                    if (availablePorts.ContainsKey(port))
                    {
                        newRowTag = availablePorts[port];
                    }
                    else
                    {
                        // A port row starts with only the "don't use" item. Its real items are
                        // filled in by RefreshAllComboBoxLists later in this handler.
                        VlanSelectionData rowData =
                            new VlanSelectionData(
                                port,
                                new List<string>() {GuiTranslation.Translate("VlanSelectionDontuse", ModuleType.Wizard)},
                                true);
                        newRowTag = new VlanSelectionRowTag(
                            port,
                            rowData,
                            row,
                            port.Parent);
                        row ++;
                        newRowTag.ElementDisplayName = port.GetCardPortName();
                        availablePorts.Add(port, newRowTag);
                        involvedPorts.Add(port);
                        // Virtual ports get a disabled untagged-traffic combo.
                        newRowTag.ComboBoxEnabled = !port.IsVirtualPort();
                    }
                    PortSelectionElements.Add(newRowTag);
                    elementRowTag.Add(port, newRowTag);

                    // Progress text is the loading label followed by the number of elements placed
                    // so far.
                    string timeStatus = selectionStatus + elementRowTag.Count;
                    SetGrid(timeStatus);

                    // Default
                    newRowTag.VlanSelectionData.UnTaggedTrafficSelectionIndex = 0;
                }
            }

            selectionStatus = GuiTranslation.Translate("CommonLoadingTable", ModuleType.Wizard);
            SetGrid(selectionStatus);

            // Resets the entry ID to 2 and validates it, which sets isVlanValid to true.
            vlanId = MIN_VLANID;
            CheckVlanId(vlanId);

            Loaded = true;
            // Reports the page as loaded before the VLAN list and matrix are built.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);

            dh = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            knownVlanIds.Clear();
            AllVlans.Clear();
            // Collects every VLAN ID assigned to any port. The first new ID also pulls in all
            // named mixed VLANs from the data, so named VLANs on no port appear only when at least
            // one port has a VLAN.
            foreach (KeyValuePair<Address, List<int>> portVlanIdList in dh.GetPortVlanIdList())
            {
                foreach (int vlanId in portVlanIdList.Value)
                {
                    if (!knownVlanIds.ContainsKey(vlanId))
                    {
                        string vlanName = string.Empty;
                        if (dh.SelectedMixedVlanIDsAndNames.ContainsKey(vlanId))
                        {
                            vlanName = dh.SelectedMixedVlanIDsAndNames[vlanId];
                        }
                        knownVlanIds.Add(vlanId, vlanName);
                        foreach (var VlanIdMixedVlanNameCombination in dh.SelectedMixedVlanIDsAndNames)
                        {
                            if (!knownVlanIds.ContainsKey(VlanIdMixedVlanNameCombination.Key))
                            {
                                knownVlanIds.Add(VlanIdMixedVlanNameCombination.Key, VlanIdMixedVlanNameCombination.Value);
                            }
                        }
                    }
                }
            }

            //Sort (from lower to highest Vlan)
            List<int> sortedVlanIDs = knownVlanIds.Keys.ToList();
            sortedVlanIDs.Sort();
            // IDs are visited in ascending order, so each index equals the current count and every
            // row is appended.
            foreach (int key in sortedVlanIDs)
            {
                var r3VlanIdNameTag = new VlanIdNameRowTag(key, knownVlanIds[key], VlanNameCommand, ValidateCommand);
                AllVlans.Insert(sortedVlanIDs.IndexOf(key), r3VlanIdNameTag);
                SetGrid(selectionStatus + AllVlans.Count);
            }

            // The page builds its columns first. Then the cell data is created, combo lists are
            // refreshed from the ticks, and exclusions are fetched last.
            WizardL3VlanSelectionPage.BuildVlanColumMatrix(PortSelectionElements.Count, involvedPorts, knownVlanIds, dh.GetPortVlanIdList());

            SetGrid(GuiTranslation.Translate("CommonLoadingSettings", ModuleType.Wizard));
            BuildVlanColumMatrix(sortedVlanIDs, dh.GetPortVlanIdList());

            RefreshUntaggedTrafficSelection();

            SetGrid(GuiTranslation.Translate("CommonLoadingStep", ModuleType.Wizard));
            ExcludePortVlanCombination();

            ExpandTreeViews();
            RemoveBusyIndicator();
        }

        /// <summary>
        /// Rebuilds the shared text-to-ID map, then each row's combo items. It then restores each
        /// switch port's selected entry from the stored tag/untag configs.
        /// </summary>
        private void RefreshUntaggedTrafficSelection()
        {
            UnTaggedTrafficSelectionItems.Clear();
            UnTaggedTrafficSelectionItems.Add(GuiTranslation.Translate("VlanSelectionDontuse", ModuleType.Wizard), -1);
            foreach (VlanIdNameRowTag vlan in AllVlans)
            {
                // For example, with VLANs 10 and 20 the map is {don't use: -1, tag with VLAN 10:
                // 10, tag with VLAN 20: 20}, using the translated texts.
                UnTaggedTrafficSelectionItems.Add(GuiTranslation.Translate("VlanSelectionTagWithVlan", ModuleType.Wizard) + " " + vlan.DisplayName, Convert.ToInt32(vlan.DisplayName));
            }

            RefreshAllComboBoxLists();

            var datahandlerServiceWizard = new DatahandlerServiceWizardEthernet(ItsGuiWizard.WizardData);
            foreach (KeyValuePair<Address, Dictionary<int, EthernetPortVlanTagUntagConfig>> portVlanTagUntagConfiguration in datahandlerServiceWizard.VlanTagUntagConfigPerSwitchPortForMixedService)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portVlanTagUntagConfiguration.Key);
                if (port != null)
                {
                    RefreshUntaggedTrafficSelection(port, portVlanTagUntagConfiguration.Value);
                }
            }
        }

        /// <summary>
        /// Uses the first config whose untagged ingress mode is Tag and builds the matching item
        /// text from its egress VLAN. That item is selected if the row offers it, and index 0
        /// otherwise. For example, a config for VLAN 20 on a port where 20 is not ticked falls back
        /// to "don't use".
        /// </summary>
        private void RefreshUntaggedTrafficSelection(IElement element, Dictionary<int, EthernetPortVlanTagUntagConfig> vlanTagUntagConfigs)
        {
            if (!availablePorts.ContainsKey(element))
            {
                return;
            }

            var trafficSelection = availablePorts[element];
            EthernetPortVlanTagUntagConfig untaggedVlanTagUntagConfig = null;
            string rowText = string.Empty;
            foreach (var vlanTagUntagConfigPair in vlanTagUntagConfigs)
            {
                if (vlanTagUntagConfigPair.Value.IngressConvertUntagged == EthernetDefines.IngressConvertMode.Tag)
                {
                    untaggedVlanTagUntagConfig = vlanTagUntagConfigPair.Value;
                    rowText = GuiTranslation.Translate("VlanSelectionTagWithVlan", ModuleType.Wizard) + " " +
                              vlanTagUntagConfigPair.Value.EgressConvertVlan;
                    break;
                }
            }

            if (untaggedVlanTagUntagConfig != null && trafficSelection.VlanSelectionData.UnTaggedTrafficSelectionItems.Contains(rowText))
            {
                trafficSelection.VlanSelectionData.UnTaggedTrafficSelectionIndex = trafficSelection.VlanSelectionData.UnTaggedTrafficSelectionItems.IndexOf(rowText);
            }
            else
            {
                trafficSelection.VlanSelectionData.UnTaggedTrafficSelectionIndex = 0;
            }
        }

        private void RefreshAllComboBoxLists()
        {
            foreach (var element in PortSelectionElements)
            {
                // Only enabled rows are refreshed, and CheckVlanRefreshComboBoxList further skips
                // rows that are not visible.
                if (element.VlanSelectionData != null && element.VlanSelectionData.IsEnabled)
                {
                    CheckVlanRefreshComboBoxList(element.VlanSelectionData);
                }
            }
        }

        /// <summary>
        /// Every visible row needs at least one ticked VLAN. A row with an empty dictionary fails,
        /// and with no visible rows the check passes.
        /// </summary>
        private bool CheckValid()
        {
            Dictionary<IElement, Dictionary<int, bool>> portVlanSelectionMatrix = RetrievePortVlanSlectionMatrix();

            foreach (KeyValuePair<IElement, Dictionary<int, bool>> portVlanCombination in portVlanSelectionMatrix)
            {
                bool portConfiguredValid = false;
                foreach (var vlanSelectionCombination in portVlanCombination.Value)
                {
                    if (vlanSelectionCombination.Value)
                    {
                        portConfiguredValid = true;
                        break;
                    }
                }

                if (!portConfiguredValid)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gives each visible row one unticked cell per VLAN ID, wired to CheckVlanCommand and its
        /// row. It then ticks the cells for VLANs stored per port in the data.
        /// </summary>
        private void BuildVlanColumMatrix(List<int> allVlanIDs, Dictionary<Address, List<int>> portVlanIdList)
        {
            foreach (KeyValuePair<IElement, VlanSelectionRowTag> import in availablePorts)
            {
                if (import.Value.VlanSelectionData.IsVisible)
                {
                    var cellDatas = new Dictionary<int, CellData>();
                    foreach (int vlanId in allVlanIDs)
                    {
                        var cellData = new CellData {VlanCheckCommand = CheckVlanCommand, ParentRow = import.Value.VlanSelectionData};
                        cellDatas.Add(vlanId, cellData);
                    }
                    import.Value.VlanSelectionData.VlanCellData.AddRange(cellDatas);
                }
            }

            foreach (KeyValuePair<Address, List<int>> port in portVlanIdList)
            {
                var element = Statics.ItsIModel.ModelGetConfiguredElement<Port>(port.Key);
                // Ports that are not configured or have no row are skipped, as are IDs that have
                // no cell.
                if (element != null && availablePorts.ContainsKey(element))
                {
                    foreach (int vlanId in portVlanIdList[port.Key])
                    {
                        if (availablePorts[element].VlanSelectionData.IsVisible &&
                            availablePorts[element].VlanSelectionData.VlanCellData.ContainsKey(vlanId))
                        {
                            availablePorts[element].VlanSelectionData.VlanCellData[vlanId].CheckBoxIsChecked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an unticked cell for the new VLAN to each visible row that lacks one.
        /// </summary>
        private void AddVlanIdInPortRowTags(int vlanId)
        {
            foreach (KeyValuePair<IElement, VlanSelectionRowTag> import in availablePorts)
            {
                if (import.Value.VlanSelectionData.IsVisible &&
                    !import.Value.VlanSelectionData.VlanCellData.ContainsKey(vlanId))
                {
                    var cellData = new CellData {VlanCheckCommand = CheckVlanCommand, ParentRow = import.Value.VlanSelectionData};
                    import.Value.VlanSelectionData.VlanCellData.Add(vlanId, cellData);
                }
            }
        }

        /// <summary>
        /// Drops the VLAN's cell from each visible row that has one.
        /// </summary>
        private void RemoveVlanIdFromPortRowTags(int id)
        {
            foreach (KeyValuePair<IElement, VlanSelectionRowTag> import in availablePorts)
            {
                if (import.Value.VlanSelectionData.IsVisible &&
                    import.Value.VlanSelectionData.VlanCellData.ContainsKey(id))
                {
                    import.Value.VlanSelectionData.VlanCellData.Remove(id);
                }
            }
        }

        private void ExcludePortVlanCombination(IElement element, Dictionary<int, string> excludeVlans)
        {
            // Replaces any earlier entry for the element with the new set.
            if (this.excludeVlans.ContainsKey(element))
            {
                this.excludeVlans.Remove(element);
            }
            this.excludeVlans.Add(element, excludeVlans);
        }

        /// <summary>
        /// Disables each visible cell whose port and VLAN are in excludeVlans, and sets a tooltip
        /// from the VLAN ID, the switch address and the usage text. No code here re-enables a cell.
        /// </summary>
        private void DisableCheckboxPortVlanCombination()
        {
            foreach (KeyValuePair<IElement, VlanSelectionRowTag> availablePort in availablePorts)
            {
                if (availablePort.Value.VlanSelectionData.IsVisible)
                {
                    foreach (KeyValuePair<int, CellData> vlanCells in availablePort.Value.VlanSelectionData.VlanCellData)
                    {
                        if (excludeVlans.ContainsKey(availablePort.Key) && excludeVlans[availablePort.Key].ContainsKey(vlanCells.Key))
                        {
                            vlanCells.Value.CheckBoxIsEnabled = false;

                            vlanCells.Value.HelpIconTooltip = String.Format(GuiTranslation.Translate("ServiceWizardL3VlanSelectionTooltip", ModuleType.Wizard),
                                vlanCells.Key,
                                availablePort.Key.Parent.ElementAddress,
                                excludeVlans[availablePort.Key][vlanCells.Key]);
                        }
                    }
                }
            }
        }
    }
}
