/*
 * Backs a wizard page where the user picks which VRF interfaces, VLANs and router ports, to
 * include in an OSPF configuration. LoadPage asks the model for the available VRFs and interfaces,
 * and FillVrfTable turns the result into a flat list of row tags: one VRF row followed by its
 * child rows, each indexed in a dictionary by a (VRF address, element address) key. Each child
 * row's check box runs SelectCommand. That command adds or removes the interface in the wizard
 * data handler and selects or unselects the parent VRF depending on whether any of its children
 * remain checked. It then re-queries the model so UpdateVrfTable can refresh which rows may still
 * be changed. The page counts as valid once at least one VRF or interface is selected.
 */
using System;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.Gui.WizardOSPF;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using BELROBEX.NetworkConfigurator.Wizard;
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using BELROBEX.EvveLia;
using Service = BELROBEX.GUIModel.Service;
using Port = BELROBEX.GUIModel.Port;
using System.Windows;
using BELROBEX.Gui;

namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    /// Viewmodel for the first wizard page.
    /// </summary>
    public class WizardSelectVrfInterfacesPageViewModel : WizardOspfPageViewModel
    {
        private bool loadPageFinished;
        private bool expandAllNodes;

        /// <summary>
        /// The setter raises the change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool ExpandAllNodes
        {
            get
            {
                return expandAllNodes;
            }
            set
            {
                expandAllNodes = value;
                this.OnPropertyChanged("ExpandAllNodes");
            }
        }
        /// <summary>
        /// Created lazily by the SelectCommand getter and assigned to every child row, so all rows
        /// run the same handler.
        /// </summary>
        private ICommand selectCommand;

        //Fields
        private Dictionary<ProtocolAndInterfaceAddressKey, OspfVrfSelectRowTag>
            vrfSelectionElements = new Dictionary<ProtocolAndInterfaceAddressKey, OspfVrfSelectRowTag>();

        private Dictionary<Address, List<Address>>
            vrfSelectedElementsPerVrf = new Dictionary<Address, List<Address>>();

        /// <summary>
        /// Maps each VRF address to the addresses of its VLAN and router port children, in the
        /// order FillVrfTable added them; CheckToAddOrRemoveVrf walks this list to decide whether
        /// the VRF stays selected. A VRF with no entry is skipped by that check, while one with an
        /// empty list is removed from the selection.
        /// </summary>
        private Dictionary<Address, List<Address>>
            vrfChildElementsPerVrf = new Dictionary<Address, List<Address>>();

        //Properties
        /// <summary>
        /// All readOnly properties for VRFID and parent element colletion
        /// </summary>
        public ObservableCollection<OspfVrfSelectRowTag> VrfSelectionElementRowTags { get; private set; } =
            new ObservableCollection<OspfVrfSelectRowTag>();


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gWiz"></param>
        public WizardSelectVrfInterfacesPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {

        }

        protected override void OnDispose()
        {
            // do nothing!
            // why overriding? code analysis forces this!
        }

        #region WizardPageViewModel overrides
        /// <summary>
        /// Gets the wizard dialog window display name.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardOSPFVrfSelectionPage");
            }
        }

        /// <summary>
        /// Indicates whether or not the user's data are valid.
        /// </summary>
        /// <returns></returns>
        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Checks if wizard data is valid
        /// </summary>
        /// <returns>True if valid</returns>
        public override bool IsValid()
        {
            // Valid as long as either collection is non-empty; for example, one selected VRF with
            // no interfaces still passes.
            IOSPFDataHandler handler = GetWizardDataHandler(ItsGuiWizard.WizardData);
            if (handler.SelectedVRFs.Count == 0 && handler.SelectedInterfaces.Count == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Indicates if previous page is valid.
        /// </summary>
        /// <returns>Always true</returns>
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Prepares wizard page data before the page is loaded.
        /// </summary>
        public override void LoadPage()
        {
            MethodResult res;
            IOSPFDataHandler dataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);
            dataHandler.WizardStep = OSPFWizardStep.GetAvailableVRFAndInterfaces;
            // Asks the model for the VRFs and interfaces available for this step; the out result
            // decides whether the returned data replaces the wizard data.
            WCFWizardData wizData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out res);
            if (res.Success)
            {
                // The returned data is stored before FillVrfTable because the table reads
                // ItsGuiWizard.WizardData, not wizData. If the call fails, the previous table and
                // wizard data stay as they are.
                ItsGuiWizard.WizardData = wizData;
                FillVrfTable();
            }

            // In modify mode, this marks the wizard data as fetched after this page has loaded it.
            if (ItsGuiWizard.ModifyAction && !ItsGuiWizard.WizardDataFetched)
                ItsGuiWizard.WizardDataFetched = true;

            loadPageFinished = true;
        }

        /// <summary>
        /// Handle page load finished
        /// </summary>
        public override void PageLoaded()
        {
            // page content loaded
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);  // True = Always load page even if not modify mode

            // Clears the wait cursor that NextPage or PrevPage set for the page transition.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Prepares wizard for transition to the next wizard page.
        /// </summary>
        public override void NextPage()
        {
            // The wait cursor stays on until a PageLoaded call resets Mouse.OverrideCursor to
            // null.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Prepares wizard for transition to the previous wizard page.
        /// </summary>
        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }
        #endregion

        public ICommand SelectCommand
        {
            get
            {
                if (selectCommand == null)
                {
                    // The command passes its parameter through unchanged; SelectCommandExecute
                    // ignores anything that is not an OspfVrfSelectRowTag.
                    selectCommand = new RelayCommand<object>(param => SelectCommandExecute(param));
                }

                return selectCommand;
            }
        }

        /// <summary>
        /// Runs when a child row's check box is used and reads that row's current ElementSelected
        /// value. True adds the (parent VRF, element) pair to SelectedInterfaces if it is missing;
        /// false or null removes it if present. Repeated clicks therefore never add a duplicate or
        /// remove twice. Service and Port elements are handled the same way.
        /// </summary>
        private void SelectCommandExecute(object param, bool updateParent = true)
        {
            OspfVrfSelectRowTag tag = param as OspfVrfSelectRowTag;

            // Rows without a display name are ignored as well, so no selection change or model
            // call happens for them.
            if (tag == null || tag.ElementDisplayName == null)
                return;

            var dataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);

            // New select / unselect command to apply new check box behavior causing no more lanchback 

            // The node is an interface
            GUIModel.Service service = tag.ItsElement as GUIModel.Service;

            if (service != null)
            {
                // Interface checked
                if (tag.ElementSelected.HasValue && tag.ElementSelected.Value)
                {
                    // Add interface to SelectedInterface
                    if (!dataHandler.SelectedInterfaces.ContainsKey(new ProtocolAndInterfaceAddressKey(tag.ItsParentElement.ElementAddress, service.ElementAddress)))
                    {
                        dataHandler.AddInterface(tag.ItsParentElement.ElementAddress, service.ElementAddress);
                    }
                }

                // Remove interface from SelectedInterface
                else if (dataHandler.SelectedInterfaces.ContainsKey(new ProtocolAndInterfaceAddressKey(tag.ItsParentElement.ElementAddress, service.ElementAddress)))
                {
                    dataHandler.RemoveInterface(tag.ItsParentElement.ElementAddress, service.ElementAddress);
                }
            }

            // The node is a port
            Port port = tag.ItsElement as Port;

            if (port != null)
            {
                // Port checked
                if (tag.ElementSelected.HasValue && tag.ElementSelected.Value)
                {
                    // Add interface to SelectedInterface
                    if (!dataHandler.SelectedInterfaces.ContainsKey(new ProtocolAndInterfaceAddressKey(tag.ItsParentElement.ElementAddress, port.ElementAddress)))
                    {
                        dataHandler.AddInterface(tag.ItsParentElement.ElementAddress, port.ElementAddress);
                    }
                }

                // Remove interface from SelectedInterface
                else if (dataHandler.SelectedInterfaces.ContainsKey(new ProtocolAndInterfaceAddressKey(tag.ItsParentElement.ElementAddress, port.ElementAddress)))
                {
                    dataHandler.RemoveInterface(tag.ItsParentElement.ElementAddress, port.ElementAddress);
                }
            }

            // Runs after the interface change so the VRF selection matches the new state. For
            // example, checking the first VLAN of VRF A also adds A to SelectedVRFs, and
            // unchecking its last checked child removes A.
            CheckToAddOrRemoveVrf(tag.ItsParentElement);

            MethodResult res = MethodResult.OK;
            IOSPFDataHandler dataHandler2 = GetWizardDataHandler(ItsGuiWizard.WizardData);
            dataHandler2.WizardStep = OSPFWizardStep.GetAvailableVRFAndInterfaces;
            // Re-queries the model with the changed selection so the forbidden-insertion remarks
            // are recomputed. UpdateVrfTable then refreshes the existing rows in place instead of
            // clearing and rebuilding the row collection as FillVrfTable would.
            WCFWizardData wizData = Statics.ItsIModel.WizardStep(dataHandler2.WizardData, out res);
            if (res.Success)
            {
                ItsGuiWizard.WizardData = wizData;
                UpdateVrfTable();
            }

            // Reports the VRF parameter page to the wizard after every selection change, passing
            // false where PageLoaded passes true.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardConfigVRFParamPageViewModel).Name), false);
        }

        #region fill gui

        /// <summary>
        /// Rebuilds every row from scratch. It clears the collections, then, for each available
        /// VRF, adds a VRF row, its VLAN rows and its router port rows in that order. Each row is
        /// registered under its key, and the VRF's child list is recorded.
        /// </summary>
        private void FillVrfTable(Address selectedVrf = null)
        {
            VrfSelectionElementRowTags.Clear();

            vrfSelectionElements.Clear();

            vrfSelectedElementsPerVrf.Clear();
            vrfChildElementsPerVrf.Clear();

            // A fresh OSPFDataHandler over the current wizard data supplies the available VRFs,
            // the selected interfaces and the forbidden entries.
            OSPFDataHandler dataHandler = new OSPFDataHandler(ItsGuiWizard.WizardData);

            foreach (VRFData vrf in dataHandler.AvailableVRFs)
            {
                IElement vrfElement = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(vrf.VRFAddress);

                if (vrfElement == null)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "ModelGetConfiguredElement, element not found : {0}", vrf.VRFAddress.ToString());
                    // Returning here stops the whole fill, so later VRFs are not added and
                    // ExpandTreeViews is not called; the same holds for the child lookups below.
                    return;
                }

                // Remark of a forbidden module or VRF, empty if insertion is allowed
                string notSelectableRemark = dataHandler.ForbiddenModulesVRFsToInsert.ContainsKey(vrf.LoadOwner)
                    ? dataHandler.ForbiddenModulesVRFsToInsert[vrf.LoadOwner].ErrorCodes[0].ErrorText
                    : string.Empty;
                // The VRF's own entry takes precedence over its load owner's: if both are
                // forbidden, the VRF's error text is kept. If neither is forbidden, the remark
                // stays empty and the children stay enabled. Only the first error code's text is
                // used.
                notSelectableRemark = dataHandler.ForbiddenModulesVRFsToInsert.ContainsKey(vrf.VRFAddress)
                    ? dataHandler.ForbiddenModulesVRFsToInsert[vrf.VRFAddress].ErrorCodes[0].ErrorText
                    : notSelectableRemark;

                // The VRF row has no parent and its check box is hidden, so it is never toggled
                // directly; its selection follows from its children through CheckToAddOrRemoveVrf.
                OspfVrfSelectRowTag vrfRowTag =
                    new OspfVrfSelectRowTag(vrfElement, null, true, false, "", "");

                vrfRowTag.ElementSelected = false;
                vrfRowTag.NotSelectableRemark = notSelectableRemark;
                vrfRowTag.ElementSelectedVisible = false;
                VrfSelectionElementRowTags.Add(vrfRowTag);
                // The VRF row is keyed with its own address twice, which keeps it apart from any
                // (VRF, child) key; Dictionary.Add throws if the same key is registered again.
                vrfSelectionElements.Add(new ProtocolAndInterfaceAddressKey(vrf.VRFAddress, vrf.VRFAddress), vrfRowTag);

                List<Address> childElements = new List<Address>();

                // Add children (VLANs) to vrf
                foreach (VRFVirtualLan virtualLan in vrf.Vlans)
                {
                    IElement childElement = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(virtualLan.VirtualLanAddress);

                    if (childElement == null)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Information, "ModelGetConfiguredElement, element not found : {0}", virtualLan.VirtualLanAddress.ToString());
                        return;
                    }

                    OspfVrfSelectRowTag childRowTag =
                        new OspfVrfSelectRowTag(childElement, vrfElement, true, false, virtualLan.IPAddress, "");
                    // A child starts checked when its (VRF, VLAN) pair is already in
                    // SelectedInterfaces, so choices already held in the wizard data are shown
                    // again.
                    childRowTag.ElementSelected = dataHandler.SelectedInterfaces.ContainsKey(
                            new ProtocolAndInterfaceAddressKey(vrfElement.ElementAddress, virtualLan.VirtualLanAddress));
                    childRowTag.SelectCommand = SelectCommand;
                    // A child of a forbidden VRF stays enabled only while it is checked, so the
                    // user can still uncheck it but cannot check new ones. The != false test also
                    // treats a null selection as checked, unlike the == true test used for router
                    // ports.
                    childRowTag.ElementSelectedEnable = notSelectableRemark.Equals(string.Empty) || childRowTag.ElementSelected != false;
                    childRowTag.NotSelectableRemark = notSelectableRemark;

                    VrfSelectionElementRowTags.Add(childRowTag);
                    vrfSelectionElements.Add(
                        new ProtocolAndInterfaceAddressKey(vrfElement.ElementAddress, virtualLan.VirtualLanAddress),
                        childRowTag);
                    childElements.Add(childElement.ElementAddress);
                }

                // Add children (router ports) to vrf
                foreach (VRFPort port in vrf.RouterPorts)
                {
                    IElement childElement = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(port.PortAddress);

                    if (childElement == null)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Information, "ModelGetConfiguredElement, element not found : {0}", port.PortAddress.ToString());
                        return;
                    }

                    OspfVrfSelectRowTag childRowTag =
                        new OspfVrfSelectRowTag(childElement, vrfElement, true, false, port.IPAddress, "");
                    childRowTag.ElementSelected = dataHandler.SelectedInterfaces.ContainsKey(
                            new ProtocolAndInterfaceAddressKey(vrfElement.ElementAddress, port.PortAddress));
                    childRowTag.SelectCommand = SelectCommand;
                    childRowTag.ElementSelectedEnable = notSelectableRemark.Equals(string.Empty) || childRowTag.ElementSelected == true;
                    childRowTag.NotSelectableRemark = notSelectableRemark;

                    VrfSelectionElementRowTags.Add(childRowTag);
                    vrfSelectionElements.Add(
                        new ProtocolAndInterfaceAddressKey(vrfElement.ElementAddress, port.PortAddress),
                        childRowTag);
                    childElements.Add(childElement.ElementAddress);
                }

                // Every VRF that reaches this point gets an entry, even when it has no VLANs or
                // router ports.
                vrfChildElementsPerVrf.Add(vrf.VRFAddress, childElements);
            }

            ExpandTreeViews();
        }

        /// <summary>
        /// Applies new forbidden-insertion remarks to rows that already exist, matching them by
        /// key. It never adds, removes or re-checks rows, so VRFs or children not created by the
        /// last FillVrfTable are ignored.
        /// </summary>
        private void UpdateVrfTable()
        {
            OSPFDataHandler dataHandler = new OSPFDataHandler(ItsGuiWizard.WizardData);

            foreach (VRFData vrf in dataHandler.AvailableVRFs)
            {
                IElement vrfElement = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(vrf.VRFAddress);

                // Remark of a forbidden module or VRF, empty if insertion is allowed
                string notSelectableRemark = dataHandler.ForbiddenModulesVRFsToInsert.ContainsKey(vrf.LoadOwner)
                    ? dataHandler.ForbiddenModulesVRFsToInsert[vrf.LoadOwner].ErrorCodes[0].ErrorText
                    : string.Empty;
                notSelectableRemark = dataHandler.ForbiddenModulesVRFsToInsert.ContainsKey(vrf.VRFAddress)
                    ? dataHandler.ForbiddenModulesVRFsToInsert[vrf.VRFAddress].ErrorCodes[0].ErrorText
                    : notSelectableRemark;

                // VRF rows are keyed by their own address twice, as in FillVrfTable.
                ProtocolAndInterfaceAddressKey vrfKey = new ProtocolAndInterfaceAddressKey(vrf.VRFAddress, vrf.VRFAddress);

                if (vrfSelectionElements.ContainsKey(vrfKey))
                {
                    vrfSelectionElements[vrfKey].NotSelectableRemark = notSelectableRemark;

                    // Update children (VLANs) of vrf

                    foreach (VRFVirtualLan virtualLan in vrf.Vlans)
                    {
                        ProtocolAndInterfaceAddressKey childKey =
                            new ProtocolAndInterfaceAddressKey(vrf.VRFAddress, virtualLan.VirtualLanAddress);

                        if (vrfSelectionElements.ContainsKey(childKey))
                        {
                            OspfVrfSelectRowTag childRowTag = vrfSelectionElements[childKey];
                            // Re-evaluates whether the check box may be used: it is enabled when
                            // the VRF is not forbidden, or while the row is still checked so it
                            // can be cleared.
                            childRowTag.ElementSelectedEnable = notSelectableRemark.Equals(string.Empty) || childRowTag.ElementSelected != false;
                            childRowTag.NotSelectableRemark = notSelectableRemark;
                        }
                    }

                    // Update children (router ports) of vrf

                    foreach (VRFPort port in vrf.RouterPorts)
                    {
                        ProtocolAndInterfaceAddressKey childKey = new ProtocolAndInterfaceAddressKey(vrf.VRFAddress, port.PortAddress);

                        if (vrfSelectionElements.ContainsKey(childKey))
                        {
                            OspfVrfSelectRowTag childRowTag = vrfSelectionElements[childKey];
                            childRowTag.ElementSelectedEnable = notSelectableRemark.Equals(string.Empty) || childRowTag.ElementSelected == true;
                            childRowTag.NotSelectableRemark = notSelectableRemark;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the VRF in the data handler when at least one of its recorded children is
        /// checked, and unselects it otherwise. AddVRF and RemoveVRF are called only when the VRF's
        /// membership actually changes. A null VRF, or one with no child list, is left alone.
        /// </summary>
        private void CheckToAddOrRemoveVrf(IElement vrf)
        {
            if (vrf == null)
                return;

            // Vrf has no children, nothing to check
            if (!vrfChildElementsPerVrf.ContainsKey(vrf.ElementAddress))
                return;

            IOSPFDataHandler dataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);

            bool childrenSelected = false;

            foreach (Address childElement in vrfChildElementsPerVrf[vrf.ElementAddress])
            {
                ProtocolAndInterfaceAddressKey childKey =
                    new ProtocolAndInterfaceAddressKey(vrf.ElementAddress, childElement);

                // See if children are selected
                if (vrfSelectionElements.ContainsKey(childKey))
                {
                    OspfVrfSelectRowTag childRowTag = vrfSelectionElements[childKey];

                    // The loop stops at the first checked child; a null ElementSelected counts as
                    // unchecked here.
                    if (childRowTag.ElementSelected.HasValue)
                        if (childRowTag.ElementSelected.Value)
                        {
                            childrenSelected = true;
                            break;
                        }
                }
            }

            // Vrf gets selected
            if (childrenSelected)
            {
                if (!dataHandler.SelectedVRFs.ContainsKey(vrf.ElementAddress))
                {
                    dataHandler.AddVRF(vrf.ElementAddress);
                }
            }

            // Vrf gets unselected
            else if (dataHandler.SelectedVRFs.ContainsKey(vrf.ElementAddress))
            {
                dataHandler.RemoveVRF(vrf.ElementAddress);
            }
        }

        /// <summary>
        /// Setting false and then true makes anything bound to ExpandAllNodes see a change to true,
        /// so the tree expands again after each rebuild even if the property was already true.
        /// </summary>
        private void ExpandTreeViews()
        {
            // Expand also first level of ospf nodes
            ExpandAllNodes = false; 
            ExpandAllNodes = true;
        }

        #endregion
    }
}
