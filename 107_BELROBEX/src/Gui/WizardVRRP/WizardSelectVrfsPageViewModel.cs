/*
 * Lets the user name a VRRP, choose its id and build groups of VRF interfaces for it. All state
 * lives in ItsGuiWizard.WizardData: each action wraps that data in a new VRRPDataHandler, usually
 * sends a step to Statics.ItsIModel.WizardStep, and stores the returned data as the new wizard
 * data. Ticking rows in ServiceSelectionElementRowTags collects pending interfaces in
 * selectedInterfaces. AddGroup turns the pending interfaces into a group and DeleteGroup removes
 * one, and after either the VrrpGroupsRowTags table and the interface table are rebuilt. The name
 * and id validation commands set the shared isValid flag, and IsValid combines that flag with the
 * name and the grouped interfaces.
 */
namespace BELROBEX.Gui.WizardVRRP
{
    using GalaSoft.MvvmLight.Command;
    using EvveLia;
    using GuiRD;
    using NetworkConfigurator;
    using NetworkConfigurator.VRRP;
    using NetworkConfigurator.Wizard;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using GUIModel;
    using System.Windows;
    using Common;
    using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
    using DevExpress.Xpf.Editors;

    using VRRP;
    using VRRP = BELROBEX.Gui.VRRP;

    public class WizardSelectVrfsPageViewModel : WizardBasePageViewModel, IWizardButtonsControl
    {
        private string vrrpName;

        private int vrrpId;


        /// <summary>
        /// Result of the latest name or id check; LoadPage also sets it to true on a revisit and
        /// when it retrieves an existing VRRP.
        /// </summary>
        private bool isValid;

        #region Id
        public int VRRPId {
            get => vrrpId;
            // The id is stored and change is raised only when the handler accepts it through
            // SetVRRPId; a rejected value keeps the old id and raises nothing.
            set {
                if (VRRPId == value) { return; }
                VRRPDataHandler dh = new VRRPDataHandler(ItsGuiWizard.WizardData);
                MethodResult mr = MethodResult.OK;
                dh.SetVRRPId(value, ref mr);
                if (mr.Success)
                {
                    vrrpId = value;
                    this.OnPropertyChanged(nameof(VRRPId));
                }
               
            }
        }
        #endregion

        public string VrrpName
        {
            get => vrrpName;
            // The name is stored first, then written to a handler over the current wizard data, so
            // a repeated value skips both steps.
            set
            {
                if (vrrpName == value) { return; }
                vrrpName = value;
                VRRPDataHandler handler = new VRRPDataHandler(ItsGuiWizard.WizardData);
                handler.Name = VrrpName;
                this.OnPropertyChanged(nameof(VrrpName));
            }
        }

        private VRRP.VRRPRowTag selectedGroup;
        /// <summary>
        /// Row picked in the groups table; DeleteCommand is enabled only while it is non-null.
        /// </summary>
        public VRRP.VRRPRowTag SelectedGroup
        {
            get
            {
                return selectedGroup;
            }
            set
            {
                selectedGroup = value;
                this.OnPropertyChanged(nameof(SelectedGroup));
            }
        }

        /// <summary>
        /// Interfaces ticked but not yet made into a group; Reset clears them.
        /// </summary>
        private readonly List<SelectedInterface> selectedInterfaces = new List<SelectedInterface>();

        private readonly Dictionary<int, List<SelectedInterface>> interfacesPerGroup = new Dictionary<int, List<SelectedInterface>>();


        public ObservableCollection<VRRPRowTag> ServiceSelectionElementRowTags
        {
            get;
            private set;
        } = new ObservableCollection<VRRPRowTag>();

        public ObservableCollection<VRRPRowTag> VrrpGroupsRowTags
        {
            get;
            private set;
        } = new ObservableCollection<VRRPRowTag>();

        public WizardSelectVrfsPageViewModel(GuiWizard gWiz) : base(gWiz)
        {
            Init();
        }



        protected override void OnDispose()
        {
        }

        public override string DisplayName => GuiTranslation.Translate("TitleWizardCreatePage");

        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// The checks run in order: an empty name fails, then having no grouped interfaces in the
        /// wizard data fails, and only after both pass does the last validation result decide.
        /// </summary>
        public override bool IsValid()
        {
            if (string.IsNullOrEmpty(VrrpName))
                return false;
            VRRPDataHandler dh = new VRRPDataHandler(ItsGuiWizard.WizardData);
            if(!dh.SelectedInterfaces.Any())
                return false;
            return isValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// There are three paths. On a revisit nothing is fetched. On a new VRRP the initial data
        /// is fetched. In modify mode the existing VRRP is retrieved once. Every path that gets
        /// this far rebuilds the interface table.
        /// </summary>
        public override void LoadPage()
        {
            // Loaded is set by PageLoaded, so coming back to the page keeps the current tables and
            // wizard data and marks the page valid.
            if (Loaded)
            {
                isValid = true;
                return;
            }
            VRRPDataHandler handler = new VRRPDataHandler(ItsGuiWizard.WizardData);
            if (!ItsGuiWizard.ModifyAction)
            {
                handler.WizardStep = VRRPWizardStep.InitializeVRRPStep;
                MethodResult mr;
                WCFWizardData res = Statics.ItsIModel.WizardStep(handler.WizardData, out mr);
                if (!mr.Success)
                {
                    Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error,
                        mr.ToString() + GuiTranslation.Translate(mr.ToString()));
                    return;
                }
                handler.LoadWizardData(res);
                ItsGuiWizard.WizardData = res;
                // Picks the lowest available id, so AvailableVRRPIds must be non-empty here.
                VRRPId = handler.AvailableVRRPIds.Min();
            } else if(ItsGuiWizard.ModifyAction && !ItsGuiWizard.WizardDataFetched)
            {
                // Modify mode, first fetch: the element being edited is named as the created
                // protocol so that RetrieveVRRP returns its current settings.
                handler.CreatedProtocol = ItsGuiWizard.ElementAddress;
                handler.IsModifying = ItsGuiWizard.ModifyAction;
                handler.WizardStep = VRRPWizardStep.RetrieveVRRP;
                MethodResult mr;
                WCFWizardData res = Statics.ItsIModel.WizardStep(handler.WizardData, out mr);
                if (!mr.Success)
                {
                    Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error,
                        mr.ToString() + GuiTranslation.Translate(mr.ToString()));
                    return;
                }
                // The data is stored before FillVrrpGroupsTable, which reads
                // ItsGuiWizard.WizardData through its own handler.
                ItsGuiWizard.WizardData = res;
                handler.LoadWizardData(res);
                // Goes through the VrrpName setter, so the retrieved name is written back into the
                // handler's data.
                VrrpName = handler.Name;
                FillVrrpGroupsTable();
                VRRPId = handler.VRRPId;
                isValid = true;

            }
            // Modify mode after the data has already been fetched skips both branches and only
            // refreshes the interfaces; a failed fetch returns earlier and leaves the table as it
            // was.
            FillInterfacesTable();
            
        }

        /// <summary>
        /// Loaded is set here, after the view shows the page, and LoadPage's revisit path checks
        /// it.
        /// </summary>
        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
            Loaded = true;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }


        #region button texts
        public string AddContent => GuiTranslation.Translate("ButtonAdd");

        public string DeleteContent => GuiTranslation.Translate("ButtonDelete");

        public string ResetContent => GuiTranslation.Translate("ButtonCancel");

        #endregion

        #region validation

        private RelayCommand<ValidationEventArgs> validateNameCommand;

        public RelayCommand<ValidationEventArgs> ValidateNameCommand => validateNameCommand ?? (validateNameCommand = new RelayCommand<ValidationEventArgs>(CheckName));

        /// <summary>
        /// An empty value leaves isValid and the error display unchanged. Otherwise the
        /// CheckVRRPName step checks the name with the model, and on failure the first error's text
        /// is shown as critical and the page is marked invalid.
        /// </summary>
        private void CheckName(ValidationEventArgs e)
        {
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
                return;
            MethodResult result;
            VRRPDataHandler handler = new VRRPDataHandler(ItsGuiWizard.WizardData);
            handler.WizardStep = VRRPWizardStep.CheckVRRPName;
            handler.Name = e.Value.ToString();
            
            WCFWizardData newWizdata = Statics.ItsIModel.WizardStep(handler.WizardData, out result);
            if (!result.Success)
            {
                e.SetError(result.Errors[0].ErrorText, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                isValid = false;
                return;
            }
            isValid = true;
        }
        #endregion



        #region VRRP id

        private RelayCommand<ValidationEventArgs> validateVRRPIdCommand;

        public RelayCommand<ValidationEventArgs> ValidateVRRPIdCommand => validateVRRPIdCommand ?? (validateVRRPIdCommand = new RelayCommand<ValidationEventArgs>(CheckVRRPId));

        /// <summary>
        /// Text that is not an integer marks the page invalid without an error message. For
        /// example, "abc" fails TryParse. An integer is checked by the handler's SetVRRPId, and a
        /// rejection shows the first error code's text.
        /// </summary>
        private void CheckVRRPId(ValidationEventArgs e)
        {
            VRRPDataHandler handler = new VRRPDataHandler(ItsGuiWizard.WizardData);
            if (e.Value == null || !int.TryParse(e.Value.ToString(), out int entered))
            {
                isValid = false;
                return;
            }
            MethodResult result = MethodResult.OK;

            handler.SetVRRPId(entered, ref result);
            if (!result.Success)
            {
                isValid = false;
                e.SetError(result.ErrorCodes.First().ErrorText, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                return;
            }
            isValid = true;

        }

        #endregion

        #region commands
        private ICommand addCommand;

        public ICommand AddCommand
        {
            get
            {
                // Enabled only while CanAddGroup holds, that is, while at least two interfaces are
                // pending.
                return addCommand ?? (addCommand = new RelayCommand(
                                          () =>
                                          {
                                              AddGroup();
                                          },
                                          () => CanAddGroup));
            }
        }

        private ICommand resetCommand;

        public ICommand ResetCommand
        {
            get { return resetCommand ?? (resetCommand = new RelayCommand(Reset)); }
        }


        private ICommand deleteCommand;

        public ICommand DeleteCommand
        {
            get
            {
                return deleteCommand ?? (deleteCommand = new RelayCommand(
                                             () =>
                                             {
                                                 DeleteGroup();
                                             },
                                             () => CanDeleteGroup));
            }
        }


        private ICommand selectCommand;

        public ICommand SelectCommand
        {
            get
            {
                if (selectCommand == null)
                {
                    selectCommand = new RelayCommand<object>(param => SelectCommandExecute(param));
                }
                return selectCommand;
            }
        }

        /// <summary>
        /// Runs when an interface row's checkbox changes. It updates the pending set, rebuilds the
        /// interface table, filtered by the first ticked row's interface if any, and then re-ticks
        /// the rebuilt rows.
        /// </summary>
        private void SelectCommandExecute(object param)
        {
            VRRPDataHandler handler = new VRRPDataHandler(ItsGuiWizard.WizardData);
            // Rows without a display name are ignored.
            if (!(param is VRRP.VRRPRowTag rowTag) || rowTag.DisplayName == null)
                return;
            // ElementSelected already holds the new checkbox state when the command runs.
            if (rowTag.ElementSelected.Value)
            {
                selectedInterfaces.Add(new SelectedInterface(rowTag.VRFAddress, rowTag.InterfaceAddress));
            }
            else
            {
                // List.Remove matches the entry by SelectedInterface's Equals.
                selectedInterfaces.Remove(new SelectedInterface(rowTag.VRFAddress, rowTag.InterfaceAddress));
            }

            // Checked on the old rows before they are rebuilt. The filter passes the first ticked
            // interface to GetSelectableInterfaces.
            if (ServiceSelectionElementRowTags.Any(rwtg => rwtg.ElementSelected == true))
            {
                FillInterfacesTable(ServiceSelectionElementRowTags.First(rwtg => rwtg.ElementSelected == true).InterfaceAddress);
            }
            else
            {
                FillInterfacesTable();
            }

            // The rebuilt rows all start unticked, so ticks are restored from selectedInterfaces.
            // The interface and VRF tests run separately: a row is ticked when its interface
            // matches any pending entry and its VRF matches any pending entry.
            foreach (VRRP.VRRPRowTag rwTg in ServiceSelectionElementRowTags)
            {
                if(selectedInterfaces.Select(i=>i.InterfaceAddress).Any(i=>i.Equals(rwTg.InterfaceAddress)))
                {
                    if(selectedInterfaces.Select(i => i.ProtocolAddress).Any(i => i.Equals(rwTg.VRFAddress)))
                    {
                        rwTg.ElementSelected = true;
                    }
                }
            }

        }
        #endregion
        private void Init()
        {
        }

        #region add/remove commands
        /// <summary>
        /// Moves the pending interfaces into a group, resets the selection and tables, then asks
        /// the model for the ids that are still free.
        /// </summary>
        private void AddGroup()
        {
            MethodResult mr;
            VRRPDataHandler handler = new VRRPDataHandler(ItsGuiWizard.WizardData);
            handler.AddGroupOfInterfacesToSelection(selectedInterfaces);
            // Reset runs before the id refresh, so both tables are rebuilt from the wizard data as
            // the handler left it.
            Reset();
            handler.WizardStep = VRRPWizardStep.GetAvailableVRRPIds;
            WCFWizardData res = Statics.ItsIModel.WizardStep(handler.WizardData, out mr);
            // On failure the error is logged, and the previous wizard data and id are kept.
            if (!mr.Success)
            {
                Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error,
                    string.Format("{0}: {1}", nameof(AddGroup), mr.ToString()));
                return;
            }
            ItsGuiWizard.WizardData = res;
            handler.LoadWizardData(ItsGuiWizard.WizardData);
            // If the current id is no longer free, the lowest free one is chosen. For example,
            // with free ids {2, 5} and current id 1, VRRPId becomes 2.
            if (!handler.AvailableVRRPIds.Contains(VRRPId))
            {
                VRRPId = handler.AvailableVRRPIds.Min();
            }
        }

        /// <summary>
        /// True only for two or more pending interfaces. For example, one ticked row leaves Add
        /// disabled.
        /// </summary>
        private bool CanAddGroup
        {
            get
            {
                if (!selectedInterfaces.Any())
                    return false;
                if (selectedInterfaces.Count < 2)
                    return false;
                return true;
            }
        }


        /// <summary>
        /// Removes the selected group by its GroupId, resets the selection and tables, and
        /// refreshes the free ids. Unlike AddGroup it does not re-pick VRRPId.
        /// </summary>
        private void DeleteGroup()
        {
            MethodResult mr;
            VRRPDataHandler handler = new VRRPDataHandler(ItsGuiWizard.WizardData);
            // Relies on CanDeleteGroup having kept SelectedGroup non-null.
            handler.RemoveGroup(SelectedGroup.GroupId);
            Reset();
            handler.WizardStep = VRRPWizardStep.GetAvailableVRRPIds;
            WCFWizardData res = Statics.ItsIModel.WizardStep(handler.WizardData, out mr);
            if (!mr.Success)
            {
                Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error,
                    string.Format("{0}: {1}", nameof(DeleteGroup), mr.ToString()));
                return;
            }
            ItsGuiWizard.WizardData = res;
            handler.LoadWizardData(ItsGuiWizard.WizardData);
        }

        private bool CanDeleteGroup
        {
            get
            {
                return SelectedGroup != null;
            }
        }

        /// <summary>
        /// Clears the pending selection and unticks and re-enables the rows that have a ParentId,
        /// then rebuilds both tables from the wizard data.
        /// </summary>
        private void Reset()
        {
            selectedInterfaces.Clear();
            foreach(VRRP.VRRPRowTag rwtg in ServiceSelectionElementRowTags.Where(rwtg => !string.IsNullOrEmpty(rwtg.ParentId)))
            {
                ((RowTag)rwtg).ElementSelected = false;
                ((RowTag)rwtg).ElementSelectedEnable = true;
            }
            FillVrrpGroupsTable();
            FillInterfacesTable();

        } 
        #endregion

        /// <summary>
        /// Asks the model for the GUI limits, then lists one row per VLAN of each selectable VRF,
        /// limited by selectedInterface when one is given.
        /// </summary>
        private void FillInterfacesTable(Common.Address selectedInterface=null)
        {
            VRRPDataHandler handler = new VRRPDataHandler(ItsGuiWizard.WizardData);
            handler.WizardStep = VRRPWizardStep.CheckLimitsForGUI;
            MethodResult mr;
            // The returned data is loaded into this local handler only and is not stored as the
            // wizard's data.
            handler.LoadWizardData(Statics.ItsIModel.WizardStep(handler.WizardData, out mr));
            // On failure the error is logged and the existing rows stay in place.
            if (!mr.Success)
            {
                Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error,
                    string.Format("{0}: {1}",nameof(FillInterfacesTable),mr.ToString()));
                return;
            }
            ServiceSelectionElementRowTags.Clear();
            Dictionary<Common.Address, List<VRFVirtualLan>> selectableInterfaces = selectedInterface == null ?
                handler.GetSelectableInterfaces(null) : handler.GetSelectableInterfaces(selectedInterface);
            foreach (KeyValuePair<Common.Address, List<VRFVirtualLan>> vrf in selectableInterfaces)
            {
                foreach (VRFVirtualLan vlan in vrf.Value)
                {
                    // The display text is "VLAN address : IP address". Each row carries the shared
                    // SelectCommand so that ticking it reaches SelectCommandExecute.
                    VRRP.VRRPRowTag rowTag = new VRRP.VRRPRowTag(string.Format("{0} : {1}", vlan.VirtualLanAddress, vlan.IPAddress))
                    {
                        VRFAddress = vrf.Key,
                        ElementSelected = false,
                        SelectCommand = SelectCommand,
                        InterfaceAddress = vlan.VirtualLanAddress,                      
                    };
                    // Each VRF key must be present in handler.VRFs for First to succeed. Rows of a
                    // VRF that cannot be used in VRRP show its first error text and cannot be
                    // ticked.
                    if (!handler.VRFs.First(v => v.VRFAddress.Equals(vrf.Key)).CanBeUsedInVRRP)
                    {
                        rowTag.NotSelectableRemark = handler.VRFs.First(v => v.VRFAddress.Equals(vrf.Key)).VRFUnuseableReason.Errors.First().ErrorText;
                        rowTag.ElementSelected = false;
                        rowTag.ElementSelectedEnable = false;
                    }
                    ServiceSelectionElementRowTags.Add(rowTag);

                }
            }
            
        }
        /// <summary>
        /// Rebuilds the groups table with one row per grouped interface in the wizard data. Each
        /// row carries its GroupId, which DeleteGroup uses.
        /// </summary>
        private void FillVrrpGroupsTable()
        {
            VrrpGroupsRowTags.Clear();
            VRRPDataHandler handler = new VRRPDataHandler(ItsGuiWizard.WizardData);
            foreach(SelectedInterface si in handler.SelectedInterfaces)
            {
                // Each row gets an empty VRRPDetail; the display text is "VRF name : interface
                // address".
                VRRP.VRRPRowTag rowTag = new VRRP.VRRPRowTag(string.Format("{0} : {1}", si.ProtocolAddress.Name, si.InterfaceAddress), new VRRPDetail())
                {
                    VRFAddress = si.ProtocolAddress,
                    InterfaceAddress = si.InterfaceAddress,
                    GroupId = si.GroupId
                };
                VrrpGroupsRowTags.Add(rowTag);
            }
        }

    }
}
