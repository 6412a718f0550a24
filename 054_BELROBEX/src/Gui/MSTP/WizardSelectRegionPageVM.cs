/*
 * Backs the MSTP wizard page where the user names the protocol instance, chooses between CIST and
 * a regular instance, and either picks an existing region or defines a new one with a name and
 * revision. Property setters push each choice into a shared MstpDataHandler, which wraps the
 * wizard's current data object and is rebuilt whenever the wizard holds a different data object.
 * Each server round trip sets the handler's WizardStep, calls Statics.ItsIModel.WizardStep, and on
 * success stores the returned data on the wizard: GetRegions fills the region list, GetRegionInfo
 * loads an existing region, VerifyName checks the protocol name, and GetVlanServices picks the
 * instance ID on Next. The page is valid only when both the name flag and the region flag are set,
 * and changing the region selection clears the loaded state of the later pages so they fetch
 * again.
 */
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GuiRD.Common;

namespace BELROBEX.Gui.MSTP
{
    /// <summary>
    /// VM for  the select region page in the create MSTP wizard.
    /// </summary>
    public class WizardSelectRegionPageVM : WizardBasePageViewModel
    {
        /// <summary>
        /// Display entries for the region combo box; when filled, position 0 is the translated
        /// "create new region" entry and positions from 1 hold existing region names.
        /// </summary>
        private ObservableCollection<string> regionList = new ObservableCollection<string>();
        /// <summary>
        /// Existing regions keyed by their position in regionList, so the selected combo index can
        /// be used directly as the key; index 0 never has an entry.
        /// </summary>
        private Dictionary<int, MstpRegion> regions = new Dictionary<int, MstpRegion>();
        private string protocolName;
        private bool createRegion;
        private string regionName;
        private int selectedRegionIndex;
        private int regionRevision;
        private bool createCist;
        /// <summary>
        /// Set by CheckName and on load paths; IsValid needs both this and regionValid.
        /// </summary>
        private bool instanceValid;
        private bool regionValid;
        /// <summary>
        /// Read through the DataHandler property, which recreates it when stale; a few methods read
        /// this field directly and rely on an earlier DataHandler access having set it.
        /// </summary>
        private MstpDataHandler dataHandler;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="gWiz">A reference to the view's gui wizard ancestor</param>
        public WizardSelectRegionPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        /// <summary>
        /// Dispose the view model.
        /// </summary>
        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Wizard data.
        /// </summary>
        public MstpDataHandler DataHandler
        {
            get
            {
                // The handler is rebuilt when the wizard's data object has been replaced, for
                // example after a WizardStep result is stored, so writes never go to an outdated
                // object.
                if (this.dataHandler == null || this.dataHandler.WizardData != this.ItsGuiWizard.WizardData)
                {
                    // The cast with as yields null when the wizard data is not MstpWizardData.
                    this.dataHandler = new MstpDataHandler(this.ItsGuiWizard.WizardData as MstpWizardData);
                }

                return this.dataHandler;
            }
        }

        /// <summary>
        /// Protocol name.
        /// </summary>
        public string ProtocolName
        {
            get { return this.protocolName; }
            set
            {
                this.protocolName = value;
                OnPropertyChanged("ProtocolName");
                // Empty names are not pushed, so the handler keeps the last non-empty name.
                if (!string.IsNullOrEmpty(this.protocolName))
                {
                    this.DataHandler.Name = this.protocolName;
                }
            }
        }

        /// <summary>
        /// Create region flag.
        /// </summary>
        public bool CreateRegion
        {
            get { return this.createRegion; }
            set
            {
                this.createRegion = value;
                OnPropertyChanged("CreateRegion");
                // Runs on every assignment, even when the value is unchanged, because
                // GetPageChanges depends on CreateRegion.
                PagesVisibilityChange();
            }
        }

        /// <summary>
        /// Region name.
        /// </summary>
        public string RegionName
        {
            get { return this.regionName; }
            set
            {
                this.regionName = value;
                OnPropertyChanged("RegionName");
                // Region validity follows the name: any non-empty name marks the region valid
                // here, while CheckRegionName may later reject a duplicate.
                if (!string.IsNullOrEmpty(this.regionName))
                {
                    this.DataHandler.RegionName = this.regionName;
                    regionValid = true;
                }
                else
                {
                    regionValid = false;
                }
            }
        }

        /// <summary>
        /// Region revision.
        /// </summary>
        public int RegionRevision
        {
            get { return this.regionRevision; }
            set
            {
                this.regionRevision = value;
                OnPropertyChanged("RegionRevision");
                this.DataHandler.RegionRevision = value;
            }
        }

        /// <summary>
        /// Selected region index.
        /// </summary>
        public int SelectedRegionIndex
        {
            get { return this.selectedRegionIndex; }
            set
            {
                this.selectedRegionIndex = value;
                OnPropertyChanged("SelectedRegionIndex");

                // -1 means no selection, as set by FillRegionsAndInstanceList; the change is
                // announced but nothing is reset and later pages are not reloaded.
                if (value == -1) return;
                // Index 0 is the "create new region" entry, so the name and revision are cleared
                // for the user to type new ones.
                if (this.selectedRegionIndex == 0)
                {
                    CreateRegion = true;
                    RegionName = string.Empty;
                    regionValid = false;
                    RegionRevision = 0;
                }
                else
                {
                    CreateRegion = false;
                    regionValid = true;
                    // For an index without a stored region the name and revision stay as they
                    // were, but the region is still marked valid.
                    if (regions.ContainsKey(this.selectedRegionIndex))
                    {
                        RegionName = regions[this.selectedRegionIndex].Name;
                        RegionRevision = regions[this.selectedRegionIndex].Revision;
                    }
                }

                // Any real selection marks the card, VLAN, configuration and summary pages as not
                // loaded so they reread data matching the new region.
                ReloadOtherPages();
            }
        }

        /// <summary>
        /// Create Cist flag.
        /// </summary>
        public bool CreateCist
        {
            get { return this.createCist; }
            set
            {
                // The guard matters because the setter clears the region name and calls the model;
                // reassigning the same value does nothing.
                if (this.CreateCist != value)
                {
                    this.createCist = value;
                    OnPropertyChanged("CreateCist");
                    this.DataHandler.CIST = value;
                    // Clearing the name also sets regionValid to false, so a region must be chosen
                    // again after toggling CIST.
                    RegionName = string.Empty;

                    // With CIST on, the refilled list holds only the "create new region" entry,
                    // since existing regions are fetched only when CIST is off.
                    FillRegionsAndInstanceList();
                    PagesVisibilityChange();
                }

            }
        }

        #region Lists

        /// <summary>
        /// Available regions.
        /// </summary>
        public ObservableCollection<string> RegionList
        {
            get { return this.regionList; }
        }
        #endregion

        #region Min Max

        /// <summary>
        /// Region Revision Min value
        /// </summary>
        public int MinRevision
        {
            get { return 0; }
        }

        /// <summary>
        /// Region Revision Max value
        /// </summary>
        public int MaxRevision
        {
            // The revision range exposed for binding is 0 to 65535.
            get { return 65535; }
        }
        #endregion

        /// <summary>
        /// Page's title.
        /// </summary>
        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardRingProtectionSelectRegionPage", ModuleType.Wizard); }
        }

        #region BasePageViewModel

        /// <summary>
        /// Returns <code>True</code> when the page has been successfully completed. E.g. Success remains <code>True</code> if a back navigation has been made.
        /// </summary>
        /// <returns>
        /// <code>True</code> if wizard page was completed successfully, <code>False</code> if not.
        /// </returns>
        public override bool IsSuccess()
        {
            return this.IsValid();
        }

        /// <summary>
        /// Returns <code>True</code> when all of the page's data contents are valid.
        /// </summary>
        /// <returns>
        /// <code>True</code> if the page's data is valid, <code>False</code> if not.
        /// </returns>
        public override bool IsValid()
        {
            // Both flags start false, so a new page is invalid until the name passes CheckName and
            // a region is chosen or named.
            return instanceValid && regionValid;
        }

        /// <summary>
        /// Check all pages from this page to the current one are valid.
        /// </summary>
        /// <returns>
        /// <code>True</code> if the pages are valid, <code>False</code> if not.
        /// </returns>
        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Execute the step required to load the page's content.
        /// </summary>
        public override void LoadPage()
        {
            //If the flag is active, this page has already been loaded so there is no need to do anything else
            if (this.ItsGuiWizard.IsPageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                // A page already loaded keeps its fields; instanceValid is set because the name
                // was accepted on the earlier visit.
                instanceValid = true;
                return;
            }

            // Load data in case of Modify action
            if (this.ItsGuiWizard.ModifyAction)
            {
                WCFWizardData ModifyWizardData;
                // On failure the page stays invalid, since both flags keep their false defaults.
                if (!this.ItsGuiWizard.RetrieveData(out ModifyWizardData))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "MSTP Wizard RetrieveData step failure");
                    return;
                }
                // Storing the retrieved data first makes the next DataHandler access build a
                // handler around it before LoadWizardData runs.
                this.ItsGuiWizard.WizardData = ModifyWizardData;
                DataHandler.LoadWizardData(ModifyWizardData);

                // The fields are set in this order; CreateCist goes before RegionName because its setter clears
                // RegionName and refetches regions whenever the value changes.
                CreateRegion = false;
                // The fields are read back from the handler so the bindings show the stored
                // protocol.
                ProtocolName = DataHandler.Name;
                CreateCist = DataHandler.CIST;
                RegionName = DataHandler.RegionName;
                RegionRevision = DataHandler.RegionRevision;
                // In modify mode the stored name and region are taken as valid without running the
                // validation commands.
                regionValid = true;
                instanceValid = true;

                return;
            }

            // For a new protocol the region list is fetched from the model.
            FillRegionsAndInstanceList();
        }

        /// <summary>
        /// Execute the step required when the page's content has been completely loaded.
        /// </summary>
        public override void PageLoaded()
        {
            // Recording the page as loaded makes the next LoadPage return early instead of
            // refetching regions.
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            // Clears any cursor override so the normal cursor shows once the page is loaded.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Perform the work that needs to be done when the user has clicked the Next page button. 
        /// </summary>
        public override void NextPage()
        {
            // In modify mode the instance ID loaded from the stored protocol is kept.
            if(!this.ItsGuiWizard.ModifyAction)
            {
                SetFirstAvailableInstanceId();
            }
        }

        /// <summary>
        /// Gets a list containing the pages whith a change in their visibility
        /// </summary>
        public override Dictionary<int, BasePageViewModel.PageVisibility> GetPageChanges()
        {
            Dictionary<int, PageVisibility> pageVisibilityChanges = new Dictionary<int, PageVisibility>();
            // DataHandler.SelectedInterfaceModules drives both the VLAN and the configuration
            // page.
            bool hasInterfaceModulesSelected = DataHandler.SelectedInterfaceModules.Any();

            // The card page is shown only when a new region is created. Example: an existing
            // region, CIST off and one module selected gives card hidden, VLAN visible,
            // configuration visible.
            if (CreateRegion)
            {
                pageVisibilityChanges.Add(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectCardPageVM).Name), PageVisibility.Visible);
            }
            else
            {
                pageVisibilityChanges.Add(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectCardPageVM).Name), PageVisibility.NotVisible);
            }

            // The VLAN page is hidden for CIST or when no interface module is selected.
            if (CreateCist || !hasInterfaceModulesSelected)
            {
                pageVisibilityChanges.Add(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectVlanPageVM).Name), PageVisibility.NotVisible);
            }
            else
            {
                pageVisibilityChanges.Add(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectVlanPageVM).Name), PageVisibility.Visible);
            }
            
            if(!hasInterfaceModulesSelected)
            {
                pageVisibilityChanges.Add(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardConfigMstpPageVM).Name), PageVisibility.NotVisible);
            }
            else
            {
                pageVisibilityChanges.Add(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardConfigMstpPageVM).Name), PageVisibility.Visible);
            }

            return pageVisibilityChanges;
        }

        #endregion

        #region Commands

        private RelayCommand<ValidationEventArgs> validateCommand;
        public RelayCommand<ValidationEventArgs> ValidateCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterward.
                return validateCommand ?? (validateCommand = new RelayCommand<ValidationEventArgs>(CheckName));
            }
        }

        private void CheckName(ValidationEventArgs e)
        {
            // An empty name marks the page invalid without setting an editor error.
            if ((e.Value == null) || string.IsNullOrEmpty(e.Value.ToString()))
            {
                instanceValid = false;
                return;
            }

            // The step and the name are set on the handler before the call, so the model checks
            // exactly the typed value.
            DataHandler.WizardStep = MstpDataHandler.WizardSteps.VerifyName;
            this.DataHandler.Name = e.Value.ToString();
            MethodResult methodResults;
            // The preceding DataHandler accesses ensure the dataHandler field is set here.
            Statics.ItsIModel.WizardStep(this.dataHandler.WizardData, out methodResults);
            // Only the first error is shown: the loop returns on its first pass, so any error code
            // makes the name invalid.
            foreach (ErrorCode error2 in methodResults.ErrorCodes)
            {
                e.SetError(error2.ErrorText, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default);
                instanceValid = false;
                return;
            }

            // Reaching here means the model reported no errors, so any old error text is cleared.
            e.SetError(string.Empty, DevExpress.XtraEditors.DXErrorProvider.ErrorType.None);

            instanceValid = true;
        }

        private RelayCommand<ValidationEventArgs> validateRegionCommand;
        public RelayCommand<ValidationEventArgs> ValidateRegionCommand
        {
            get
            {
                return validateRegionCommand ?? (validateRegionCommand = new RelayCommand<ValidationEventArgs>(CheckRegionName));
            }
        }

        private void CheckRegionName(ValidationEventArgs e)
        {
            // Null or empty input leaves both regionValid and any shown error unchanged.
            if (e.Value == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(e.Value.ToString()))
            {
                return;
            }

            if (createRegion == true)
            {
                // The check compares against every entry, including the "create new region" text
                // at position 0, so typing that text is also rejected as a duplicate.
                if (regionList.Contains(e.Value.ToString()))
                {
                    regionValid = false;
                    e.SetError(GuiTranslation.Translate("MstpDuplicatedRegionName", ModuleType.Wizard), DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default);
                    return;
                }
            }

            e.SetError(string.Empty, DevExpress.XtraEditors.DXErrorProvider.ErrorType.None);
            regionValid = true;
        }

        private RelayCommand getRegionInfoCommand;
        public RelayCommand GetRegionInfoCommand
        {
            get
            {
                return getRegionInfoCommand ?? (getRegionInfoCommand = new RelayCommand(GetRegionInfo));
            }
        }

        private void GetRegionInfo()
        {
            // A new region starts with no selected services, interface modules or L2CP ports;
            // empty lists are assigned rather than null.
            if (createRegion == true)
            {
                dataHandler.SelectedServices = new List<Address>();
                dataHandler.SelectedInterfaceModules = new List<Address>();
                dataHandler.SelectedL2CPPorts = new List<Address>();
                return;
            }
            else
            {
                // An existing region is queried only once a valid region is set.
                if (!regionValid)
                {
                    return;
                }

                this.DataHandler.WizardStep = MstpDataHandler.WizardSteps.GetRegionInfo;
                MethodResult methodResults;
                // The handler already holds the region name and revision from the setters, so they
                // go to the model with this step.
                WCFWizardData getRegionInfoWizardData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out methodResults);
                if (!methodResults.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                        "Mstp Wizard GetRegionInfo step failure: {0}.", new object[] { methodResults.Errors[0].ErrorText });
                    return;
                }
                // The returned data replaces the wizard's data, and the DataHandler getter then
                // compares against it and rebuilds the handler when they differ.
                this.ItsGuiWizard.WizardData = getRegionInfoWizardData;
                this.DataHandler.LoadWizardData(getRegionInfoWizardData);
                // Visibility is recomputed because the loaded interface module selection decides
                // whether the VLAN and configuration pages appear.
                PagesVisibilityChange();
            }
        }

        #endregion

        #region Services

        /// <summary>
        /// Resetting CreateCist refills the region list only when it was true; the name and
        /// revision go through their setters so the handler and regionValid follow.
        /// </summary>
        private void ClearPage()
        {
            this.CreateCist = false;
            this.RegionName = string.Empty;
            this.RegionRevision = 0;
        }

        void FillRegionsAndInstanceList()
        {
            regionList.Clear();
            regions.Clear();

            // With no services in the model the list stays empty, without even the "create new
            // region" entry, and CreateRegion is left unchanged.
            if (Statics.ItsIModel.GetServices().Count == 0)
            {
                return;
            }

            // Defaults to the existing-region mode; the setter also updates page visibility.
            this.CreateRegion = false;
            regionList.Add(GuiTranslation.Translate("MstpCreateNewRegion", ModuleType.Wizard));

            // CIST does not use a region from the list, so no regions are fetched and only the
            // create entry is offered.
            if (!CreateCist)
            {
                DataHandler.WizardStep = MstpDataHandler.WizardSteps.GetRegions;
                MethodResult methodResults;
                WCFWizardData getRegionsWizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out methodResults);
                if (!methodResults.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                        "Mstp Wizard GetRegions step failure: {0}.", new object[] { methodResults.Errors[0].ErrorText });
                    return;
                }
                this.ItsGuiWizard.WizardData = getRegionsWizardData;
                DataHandler.LoadWizardData(getRegionsWizardData);

                // Numbering starts at 1 to match the list positions after the create entry.
                // Example: regions A and B give regionList [create, A, B] and keys 1 to A, 2 to B.
                int idx = 1;
                foreach (MstpRegion region in DataHandler.Regions)
                {
                    regions.Add(idx, region);

                    regionList.Add(region.Name);
                    ++idx;
                }
            }

            // The backing field is written directly, so no setter side effects run: nothing is
            // reset, later pages are not reloaded and no change is announced. On a GetRegions
            // failure this line is not reached.
            this.selectedRegionIndex = -1;
        }

        private void SetFirstAvailableInstanceId()
        {
            // CIST always uses instance ID 0, without a call to the model.
            if (CreateCist)
            {
                DataHandler.InstanceId = 0;
                return;
            }

            DataHandler.WizardStep = MstpDataHandler.WizardSteps.GetVlanServices;
            MethodResult methodResults;
            // The GetVlanServices step returns the instance IDs still free for this protocol.
            WCFWizardData availableIdsWizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out methodResults);
            if (!methodResults.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                    "Mstp Wizard GetVlanServices step failure: {0}.", new object[] { methodResults.Errors[0].ErrorText });
                return;
            }
            this.ItsGuiWizard.WizardData = availableIdsWizardData;
            // The DataHandler getter wraps the data just stored on the wizard, so the IDs come
            // from this result; FirstOrDefault gives 0 when none are available.
            DataHandler.InstanceId = DataHandler.AvailableInstanceIds.FirstOrDefault();
        }

        /// <summary>
        /// Reload the data of the following pages
        /// </summary>
        protected virtual void ReloadOtherPages()
        {
            // Clearing the loaded flag makes each of these pages run its full LoadPage again when
            // next shown.
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectCardPageVM).Name), false);
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectVlanPageVM).Name), false);
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardConfigMstpPageVM).Name), false);
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageVM).Name), false);
        }
        #endregion
    }
}
