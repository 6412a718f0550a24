/*
 * Edits the address pools of a DHCP server wizard through a form bound to ConfigDhcpPool, which is
 * a copy of the selected pool or a blank one. Selecting a row copies its pool into the form and
 * splits its lease time into days, hours and minutes. Add, Save, Delete and Cancel then act on the
 * data handler and the row list, and Save is done as a delete of the selected pool followed by an
 * add of the form values. The start address identifies a pool: Add needs a start address different
 * from the selected row's, while Save needs the same one. After each add or delete, the option and
 * summary pages are marked for reload so they rebuild from the changed pool list.
 */
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.NetworkConfigurator.DHCPServer;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardDHCPServer
{
    public class WizardPoolConfigPageViewModel : WizardBasePageViewModel
    {
        public ObservableCollection<DhcpRowTag> DhcpPoolRowTags { get; set; } = new ObservableCollection<DhcpRowTag>();
        public ObservableCollection<DhcpRowTag> SelectedDhcpPoolRowTags { get; set; } = new ObservableCollection<DhcpRowTag>();

        private DHCPServerDataHandler dataHandler;

        private DHCPPool configDhcpPool;
        /// <summary>
        /// Combo box index of the NetBIOS node type; -1 means none chosen and keeps the form
        /// invalid.
        /// </summary>
        private int selectedIndexNetbiosType;

        private int leaseTimeDays;
        private int leaseTimeHours;
        private int leaseTimeMinutes;

        private DhcpRowTag selectedDhcpPoolRowTag;

        public WizardPoolConfigPageViewModel(GuiWizard gWiz) : base(gWiz)
        {
            // Prepares the NetBIOS node type list used to map between combo indexes and node
            // types, then starts with a blank form.
            DhcpComboBoxItems.SetNetBiosTypes();
            SetConfigDhcpPool();
        }

        public DhcpRowTag SelectedDhcpPoolRowTag
        {
            get { return selectedDhcpPoolRowTag; }
            set
            {
                if (value == null) return;

                // Before switching rows, if the form holds valid unsaved edits of the current pool
                // (CanSaveCommand), the user is asked whether to save. Answering No drops the
                // edits, because the form is then overwritten with the new row's pool.
                if (CanSaveCommand && DXMessageBox.Show(GuiTranslation.Translate("DhcpSaveDhcpPoolText", ModuleType.Wizard), GuiTranslation.Translate("DhcpSaveDhcpPoolCaption", ModuleType.Wizard), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    SaveCommandExecute();
                }

                selectedDhcpPoolRowTag = value;
                // The form gets a copy, so edits do not touch the row's pool until Save.
                SetConfigDhcpPool(selectedDhcpPoolRowTag.TagDhcpPool);
                SelectedDhcpPoolRowTags.Clear();
            }
        }

        public DHCPServerDataHandler DataHandler
        {
            get
            {
                // Rebuilt when the wizard's data object is replaced, as RetrieveDHCPServer does; a
                // non-DHCPServerWizardData gives the handler null.
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new DHCPServerDataHandler(ItsGuiWizard.WizardData as DHCPServerWizardData);
                }
                return dataHandler;
            }
        }

        /// <summary>
        /// Replaced rather than edited in place by SetConfigDhcpPool; the change notification lets
        /// bindings switch to the new object.
        /// </summary>
        public DHCPPool ConfigDhcpPool
        {
            get { return configDhcpPool; }
            set
            {
                configDhcpPool = value;
                OnPropertyChanged("ConfigDhcpPool");
            }
        }

        public int SelectedIndexNetbiosType
        {
            get { return selectedIndexNetbiosType; }
            set
            {
                selectedIndexNetbiosType = value;
                OnPropertyChanged("SelectedIndexNetbiosType");
            }
        }

        /// <summary>
        /// Lease fields are not range-checked; e.g. 90 minutes is accepted and simply adds 5400
        /// seconds to LeaseTime.
        /// </summary>
        public int LeaseTimeDays
        {
            get { return leaseTimeDays; }
            set
            {
                leaseTimeDays = value;
                OnPropertyChanged("LeaseTimeDays");
            }
        }

        public int LeaseTimeHours
        {
            get { return leaseTimeHours; }
            set
            {
                leaseTimeHours = value;
                OnPropertyChanged("LeaseTimeHours");
            }
        }

        public int LeaseTimeMinutes
        {
            get { return leaseTimeMinutes; }
            set
            {
                leaseTimeMinutes = value;
                OnPropertyChanged("LeaseTimeMinutes");
            }
        }

        /// <summary>
        /// Total lease in seconds; e.g. 1 day, 2 hours, 30 minutes gives (1440 + 120 + 30) * 60 =
        /// 95400.
        /// </summary>
        public int LeaseTime
        {
            get { return (LeaseTimeDays * 24 * 60 + LeaseTimeHours * 60 + LeaseTimeMinutes) * 60; }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardDhcpPoolConfig", ModuleType.Wizard); }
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
            return true;
        }

        public override void LoadPage()
        {
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            // The table is filled from the handler only when modifying an existing server; for a
            // new server it starts empty and Add fills it.
            if (ItsGuiWizard.ModifyAction)
            {
                FillDhcpPoolTable();
            }
        }


        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        private void RetrieveDHCPServer()
        {
            // Marks the handler as modifying and points it at the wizard's element address before
            // asking the model to run the retrieve step.
            DataHandler.IsModifying = true;
            DataHandler.CreatedProtocol = ItsGuiWizard.ElementAddress;
            DataHandler.WizardStep = DHCPServerWizardStep.RetrieveDHCPServer;
            MethodResult methodResult;
            var returnWizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult.ToString());
                return;
            }
            // On success the wizard's data is replaced, so DataHandler builds a new handler on its
            // next access; on failure only a log entry is written and the old data stays.
            ItsGuiWizard.WizardData = returnWizardData;
        }

        private void FillDhcpPoolTable()
        {
            DhcpPoolRowTags.Clear();
            foreach (var pool in DataHandler.DhcpPools)
            {
                DhcpPoolRowTags.Add(new DhcpRowTag(pool));
            }
        }

        private void ReloadOtherPages()
        {
            // Both dependent pages are reset so their next LoadPage rebuilds from the changed pool
            // list.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardOptionPageViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);
        }

        private void SetConfigDhcpPool(DHCPPool pool = null)
        {
            // A blank form has no node type chosen (-1), which keeps IsConfigDhcpValid false until
            // the user picks one.
            if (pool == null)
            {
                ConfigDhcpPool = new DHCPPool("", "");
                SelectedIndexNetbiosType = -1;
            }
            else
            {
                ConfigDhcpPool = new DHCPPool(pool.Name, pool.StartIPAddress, pool.EndIPAddress, pool.LeaseTime, pool.UtilizationThreshold, pool.DnsServer, pool.NetBiosNameServer, pool.NetBiosNodeType, pool.DefaultGateway);
                SelectedIndexNetbiosType = DhcpComboBoxItems.GetIndexNetBiosTypes(ConfigDhcpPool.NetBiosNodeType);
            }

            // The stored lease is in seconds; it becomes whole minutes, then days, hours and
            // minutes, and leftover seconds are dropped. E.g. 90061 s gives 1501 min: 1501 / 1440
            // = 1 day, 61 / 60 = 1 hour, 1501 % 60 = 1 minute.
            int leaseTime = (ConfigDhcpPool.LeaseTime / 60);

            LeaseTimeDays = leaseTime / 1440;
            LeaseTimeHours = (leaseTime % 1440) / 60;
            LeaseTimeMinutes = (leaseTime % 60);
        }

        private bool IsConfigDhcpValid()
        {
            // Requires start and end address, a default gateway and a node type; other fields are
            // not checked here.
            if (string.IsNullOrEmpty(ConfigDhcpPool.StartIPAddress) || string.IsNullOrEmpty(ConfigDhcpPool.EndIPAddress))
            {
                return false;
            }
            if (string.IsNullOrEmpty(ConfigDhcpPool.DefaultGateway))
            {
                return false;
            }
            if (SelectedIndexNetbiosType == -1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares the form with the selected row's pool on end address, gateway, DNS server,
        /// NetBIOS name server, lease time (as the seconds total), utilization threshold and node
        /// type (as a combo index). The name is not compared, and with no selection it reports no
        /// difference.
        /// </summary>
        private bool IsConfigDifferentFromSelectedWithoutStartAddress()
        {
            if (SelectedDhcpPoolRowTag == null)
                return false;

            if (ConfigDhcpPool.EndIPAddress != SelectedDhcpPoolRowTag.TagDhcpPool.EndIPAddress)
            {
                return true;
            }
            if (ConfigDhcpPool.DefaultGateway != SelectedDhcpPoolRowTag.TagDhcpPool.DefaultGateway)
            {
                return true;
            }
            if (ConfigDhcpPool.DnsServer != SelectedDhcpPoolRowTag.TagDhcpPool.DnsServer)
            {
                return true;
            }
            if (ConfigDhcpPool.NetBiosNameServer != SelectedDhcpPoolRowTag.TagDhcpPool.NetBiosNameServer)
            {
                return true;
            }
            if (ConfigDhcpPool.DnsServer != SelectedDhcpPoolRowTag.TagDhcpPool.DnsServer)
            {
                return true;
            }
            if (LeaseTime != SelectedDhcpPoolRowTag.TagDhcpPool.LeaseTime)
            {
                return true;
            }
            if (ConfigDhcpPool.UtilizationThreshold != SelectedDhcpPoolRowTag.TagDhcpPool.UtilizationThreshold)
            {
                return true;
            }
            if (ConfigDhcpPool.NetBiosNameServer != SelectedDhcpPoolRowTag.TagDhcpPool.NetBiosNameServer)
            {
                return true;
            }
            if (SelectedIndexNetbiosType != DhcpComboBoxItems.GetIndexNetBiosTypes(SelectedDhcpPoolRowTag.TagDhcpPool.NetBiosNodeType))
            {
                return true;
            }
            return false;
        }

        #region AddCommand

        private ICommand addCommand;
        public ICommand AddCommand
        {
            get { return addCommand ?? (addCommand = new RelayCommand(AddCommandExecute, () => CanAddCommand)); }
        }

        private bool CanAddCommand
        {
            get
            {
                if (!IsConfigDhcpValid())
                    return false;

                // The same start address as the selected pool means an edit of that pool, which
                // goes through Save instead.
                if (SelectedDhcpPoolRowTag != null && ConfigDhcpPool.StartIPAddress == SelectedDhcpPoolRowTag.TagDhcpPool.StartIPAddress)
                    return false;

                return true;
            }
        }

        private void AddCommandExecute()
        {
            int leaseTimeInSec = (LeaseTimeDays * 24 * 60 + LeaseTimeHours * 60 + LeaseTimeMinutes) * 60;

            DHCPPool newDhcpPool = new DHCPPool(ConfigDhcpPool.Name, ConfigDhcpPool.StartIPAddress, ConfigDhcpPool.EndIPAddress, leaseTimeInSec,
                ConfigDhcpPool.UtilizationThreshold, ConfigDhcpPool.DnsServer, ConfigDhcpPool.NetBiosNameServer,
                DhcpComboBoxItems.GetNetBiosTypes(SelectedIndexNetbiosType), ConfigDhcpPool.DefaultGateway);

            MethodResult methodResult = MethodResult.OK;
            // The row is added only when the handler accepts the pool; SaveCommandExecute relies
            // on this to detect a failed add by the unchanged row count.
            DataHandler.AddDhcpPool(newDhcpPool, ref methodResult);
            if (methodResult.Success)
            {
                DhcpPoolRowTags.Add(new DhcpRowTag(newDhcpPool));
                // Success clears the form for the next pool.
                SetConfigDhcpPool();
            }
            else
            {
                // On failure the form keeps its values so the user can correct them; only the
                // first error's text is logged.
                new ShowError(methodResult, "").Show(true);
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "DHCP server Wizard:", methodResult.Errors[0].ErrorText);
            }

            ReloadOtherPages();
        }
        #endregion

        #region DeleteCommand

        private ICommand deleteCommand;
        public ICommand DeleteCommand
        {
            get { return deleteCommand ?? (deleteCommand = new RelayCommand(DeleteCommandExecute, () => CanDeleteCommand)); }
        }

        private bool CanDeleteCommand
        {
            get
            {
                if (SelectedDhcpPoolRowTag == null)
                    return false;

                return true;
            }
        }

        private void DeleteCommandExecute()
        {
            if (DeleteSelectedRowTag())
            {
                // The form is cleared only after a successful delete; a failed delete leaves the
                // selection and form as they were.
                SetConfigDhcpPool();
            }
        }

        private bool DeleteSelectedRowTag()
        {
            bool returnValue = false;
            if (SelectedDhcpPoolRowTag == null)
                return returnValue;

            MethodResult methodResult = MethodResult.OK;
            // Pools are removed by start address.
            DataHandler.RemoveDhcpPool(SelectedDhcpPoolRowTag.TagDhcpPool.StartIPAddress, ref methodResult);
            if (methodResult.Success)
            {
                returnValue = true;
                DhcpPoolRowTags.Remove(SelectedDhcpPoolRowTag);
                // The field is cleared directly, bypassing the setter, which ignores null and
                // could also prompt to save.
                selectedDhcpPoolRowTag = null;
            }
            else
            {
                new ShowError(methodResult, "").Show(true);
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "DHCP server Wizard:", methodResult.Errors[0].ErrorText);
            }

            // Runs after a failed delete as well.
            ReloadOtherPages();
            return returnValue;
        }
        #endregion

        #region CancelCommand

        private ICommand cancelCommand;
        public ICommand CancelCommand
        {
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(CancelCommandExecute, () => CanCancelCommand)); }
        }

        private bool CanCancelCommand
        {
            get { return true; }
        }

        private void CancelCommandExecute()
        {
            // Resets the form and drops the selection without touching the handler, again through
            // the field so the setter's save prompt does not run.
            SetConfigDhcpPool();
            selectedDhcpPoolRowTag = null;
            SelectedDhcpPoolRowTags.Clear();
        }
        #endregion

        #region SaveCommand

        private ICommand saveCommand;
        public ICommand SaveCommand
        {
            get { return saveCommand ?? (saveCommand = new RelayCommand(SaveCommandExecute, () => CanSaveCommand)); }
        }

        private bool CanSaveCommand
        {
            get
            {
                if (!IsConfigDhcpValid())
                    return false;

                // Save applies only to the selected pool under its own start address, and only
                // when some compared field changed; with no selection the difference check returns
                // false, so Save stays disabled.
                if (SelectedDhcpPoolRowTag != null && ConfigDhcpPool.StartIPAddress != SelectedDhcpPoolRowTag.TagDhcpPool.StartIPAddress)
                    return false;

                if (IsConfigDifferentFromSelectedWithoutStartAddress())
                    return true;

                return false;
            }
        }

        private void SaveCommandExecute()
        {
            // Save is a delete followed by an add. If the delete fails, nothing is added.
            // DeleteSelectedRowTag does not reset the form, so the edited values are still there
            // for the add. If the add fails, the original pool and its row are put back.
            DhcpRowTag originalRowTag = SelectedDhcpPoolRowTag;
            // The index is kept so a restored row returns to its old position; -1 (row not in the
            // list) puts it at the end.
            int originalIndex = DhcpPoolRowTags.IndexOf(originalRowTag);
            if (DeleteSelectedRowTag())
            {
                int rowCount = DhcpPoolRowTags.Count;
                AddCommandExecute();
                // AddCommandExecute adds a row only on success, so an unchanged count means the
                // handler rejected the edited pool.
                if (DhcpPoolRowTags.Count == rowCount)
                {
                    MethodResult restoreResult = MethodResult.OK;
                    // The original pool object is added back; if that also fails, no row is
                    // restored.
                    DataHandler.AddDhcpPool(originalRowTag.TagDhcpPool, ref restoreResult);
                    if (restoreResult.Success)
                    {
                        DhcpPoolRowTags.Insert(originalIndex < 0 ? DhcpPoolRowTags.Count : originalIndex, originalRowTag);
                        // Reselects the original row through the field, avoiding the setter's save
                        // prompt; the form keeps the edited values because the failed add did not
                        // reset it.
                        selectedDhcpPoolRowTag = originalRowTag;
                    }
                }
            }
        }
        #endregion
    }
}
