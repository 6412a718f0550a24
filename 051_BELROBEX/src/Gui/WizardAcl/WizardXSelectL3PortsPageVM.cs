/*
 * Wizard page where the user toggles MAC ACL on the switch ports of the selected nodes and adds or
 * removes MAC address rules for them. All port and rule data lives in the wizard's
 * MacAclWizardData and is read and changed through MACACLDataHandler instances. After every
 * change, FillTables rebuilds the flat PortElements list of node, port and rule rows, which are
 * linked by parent id, and then restores SelectedItems. Each edit also resets the loaded flag of
 * the node selection and summary pages. NextPage asks the model to check limits and reports any
 * failure in a message box.
 */
namespace BELROBEX.Gui.WizardAcl
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using DevExpress.Xpf.Core;

    using GalaSoft.MvvmLight.Command;

    using BELROBEX.Common;
    using BELROBEX.EvveLia;
    using BELROBEX.GuiRD;
    using BELROBEX.GUIModel;
    using BELROBEX.NetworkConfigurator.MACACL;
    using BELROBEX.NetworkConfigurator.Wizard;

    public class WizardXSelectL3PortsPageVM : WizardBasePageViewModel
    {
        /// <summary>
        /// This is the cached handler behind DataHandler. It is rebuilt whenever the wizard's
        /// WizardData reference changes, so commands always work on the current data object.
        /// </summary>
        private MACACLDataHandler dataHandler;

        /// <summary>
        /// Maps each port element to its port row and is refilled by FillTables. A rule row is
        /// added only for a port already in this map, so a port's row must be added before its
        /// rules.
        /// </summary>
        private readonly Dictionary<IElement, AclRowTag> allPorts = new Dictionary<IElement, AclRowTag>();

        private bool isValid;

        public MACACLDataHandler DataHandler
        {
            get
            {
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new MACACLDataHandler(ItsGuiWizard.WizardData as MacAclWizardData);
                }

                return dataHandler;
            }
        }

        /// <summary>
        /// Holds the MAC address the user typed. AddRule replaces colons with hyphens before it
        /// stores the address, so "00:11:22:33:44:55" is stored as "00-11-22-33-44-55".
        /// </summary>
        public string MacAddress { get; set; }

        public ObservableCollection<AclRowTag> PortElements { get; set; }

        public ObservableCollection<AclRowTag> SelectedItems { get; set; }
        
        public WizardXSelectL3PortsPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
            PortElements = new ObservableCollection<AclRowTag>();
            SelectedItems = new ObservableCollection<AclRowTag>();
        }

        /// <summary>
        /// Any exception from base disposal is logged as a warning and swallowed, so disposing the
        /// page does not throw.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                base.OnDispose();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        #region WizardBasePage

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardXACLSwitchPortSelectionPage", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// The page is valid when the wizard data holds at least one MAC ACL rule on any port. This
        /// read uses a fresh handler and overwrites the value that CheckValid stored.
        /// </summary>
        public override bool IsValid()
        {
            MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);
            this.isValid = dataHandler.MACACLRules.Any();

            return this.isValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        public override void LoadPage()
        {
            // The wizard's loaded flag for this page is set by PageLoaded. ReloadOtherPages on
            // other pages can clear it. While the flag is set, the current rows and selection are
            // kept.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData)
            {
                ModifyMode = ItsGuiWizard.ModifyAction
            };

            // Without a selected VLAN the page is not filled and keeps whatever rows it had.
            if (dataHandler.SelectedVLAN == null)
            {
                return;
            }

            ClearPage();
            FillTables();
            CheckValid();
        }

        public override void NextPage()
        {
            // The step must be set before the model call, because the model's WizardStep receives
            // it through the wizard data.
            DataHandler.WizardStep = MACACLWizardStep.CheckLimits;

            MethodResult result;

            Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);

            if (!result.Success)
            {
                isSuccess = false;

                string title = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " "
                               + GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " "
                               + GuiTranslation.Translate("TitleActionResultFailed");
                // The message is the error code, then a blank line, then one translated line for
                // each entry in ErrorCodes.
                string text = GuiTranslation.Translate("ErrorCode", ModuleType.MainApp) + ": " + result.SimpleCode + "\r\n\r\n";

                foreach (ErrorCode error in result.ErrorCodes)
                {
                    text += GuiTranslation.Translate(error.ErrorText) + "\r\n";
                }

                DXMessageBox.Show(text, title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                isSuccess = true;
            }

            // The wait cursor is set only on success. PageLoaded resets it.
            Mouse.OverrideCursor = isSuccess ? Cursors.Wait : null;
        }

        /// <summary>
        /// Returns how far back the previous page lies: 1 when the handler reports any CSM ports,
        /// otherwise 2.
        /// </summary>
        public override int GetPrevPageDiff()
        {
            MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);

            if (dataHandler.CSMPorts.Any())
            {
                return 1;
            }

            return 2;
        }

        #endregion

        /// <summary>
        /// Setting the loaded flag makes the next LoadPage keep the current rows. It also clears
        /// the wait cursor that NextPage set on success.
        /// </summary>
        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        #region Commands

        public ICommand EnablePortCommand
        {
            get
            {
                // The command is created on first use. RelayCommand asks CanEnablePort whether it
                // may run, so the command needs at least one selected port row.
                return this.enablePortCommand
                       ?? (this.enablePortCommand = new RelayCommand(this.EnablePort, () => this.CanEnablePort));
            }
        }

        private bool CanEnablePort
        {
            get
            {
                return this.GetSelectedPorts().Any();
            }
        }

        /// <summary>
        /// Toggles rather than sets. Each selected port that has a MACACL port entry flips its
        /// enabled state. A port whose current state cannot be read (result not successful) keeps
        /// its state. Afterwards the tables are rebuilt and the dependent pages are flagged for
        /// reload.
        /// </summary>
        private void EnablePort()
        {
            MethodResult result = MethodResult.OK;

            foreach (Address port in GetSelectedPorts())
            {
                if (DataHandler.MACACLPorts.FirstOrDefault(p => p.Key.Equals(port)).Value != null)
                {
                    bool enabled = DataHandler.GetPortAclEnabled(port, ref result);

                    if (result.Success)
                    {
                        DataHandler.SetPortAclEnabled(port, !enabled, ref result);
                    }
                }
            }

            this.FillTables();
            this.ReloadOtherPages();
        }

        public ICommand AddRuleCommand
        {
            get
            {
                return this.addRuleCommand
                       ?? (this.addRuleCommand = new RelayCommand(this.AddRule, () => this.CanAddRule));
            }
        }

        private bool CanAddRule
        {
            get
            {
                // Both a non-empty MAC address and at least one selected port row are needed.
                return !string.IsNullOrEmpty(this.MacAddress) && GetSelectedPorts().Any();
            }
        }

        /// <summary>
        /// For each selected port that has a MACACL port entry, adds the normalized address unless
        /// that port already has the same string. The duplicate check uses the hyphen form, so
        /// "AA:BB:…" and "AA-BB-…" count as the same address.
        /// </summary>
        private void AddRule()
        {
            foreach (Address portAddress in GetSelectedPorts())
            {
                MACACLPortDetailedProperty port = DataHandler.MACACLPorts.FirstOrDefault(p => p.Key.Equals(portAddress)).Value;

                string macAddress = MacAddress.Replace(':', '-');

                if (port != null && !DataHandler.MACACLRules.Any(r => r.Value.PortAddress.Equals(portAddress) && r.Value.MacAddress == macAddress))
                {
                    MethodResult result = MethodResult.OK;
                    DataHandler.AddMACAddress(portAddress, macAddress, ref result);
                }
            }

            this.FillTables();
            this.ReloadOtherPages();
        }

        public ICommand DeleteRuleCommand
        {
            get
            {
                return this.deleteRuleCommand
                       ?? (this.deleteRuleCommand = new RelayCommand(this.DeleteRule, () => this.CanDeleteRule));
            }
        }

        private bool CanDeleteRule
        {
            get
            {
                return GetSelectedRules().Any();
            }
        }

        /// <summary>
        /// Each selected rule row finds its port row through ParentId, which FillTables set to the
        /// port row's Id. The rule's MAC text is then removed from that port's address.
        /// </summary>
        private void DeleteRule()
        {
            ObservableCollection<AclRowTag> deleteRules = new ObservableCollection<AclRowTag>();

            foreach (AclRowTag rule in GetSelectedRules())
            {
                AclRowTag parent = this.PortElements.FirstOrDefault(p => p.Id.Equals(rule.ParentId));
                MethodResult result = MethodResult.OK;
                DataHandler.RemoveMACAddress(parent.PortAddress, rule.MacData, ref result);
                deleteRules.Add(rule);
            }

            this.FillTables();
            this.ReloadOtherPages();
        }

        #endregion

        #region Helpers

        private IEnumerable<Address> GetSelectedPorts()
        {
            // Only port rows count for port commands. Node rows and rule rows in the selection are
            // ignored.
            return this.SelectedItems.Where(i => i.IsPort).Select(p => p.PortAddress);
        }

        private IEnumerable<AclRowTag> GetSelectedRules()
        {
            return this.SelectedItems.Where(i => i.IsRule);
        }

        private void ClearPage()
        {
            this.PortElements.Clear();
        }

        private void FillTables()
        {
            // The selection is copied before the rows are cleared, so it can be restored against
            // the rebuilt rows at the end.
            ObservableCollection<AclRowTag> selectedItems = new ObservableCollection<AclRowTag>(this.SelectedItems);

            this.allPorts.Clear();
            this.PortElements.Clear();

            MethodResult result = MethodResult.OK;

            MACACLDataHandler handler = new MACACLDataHandler((MacAclWizardData)this.ItsGuiWizard.WizardData);

            // Nodes that the model does not return as configured are skipped. For each node the
            // order is: node row, then its ports sorted by address, then under each switch port
            // one rule row for each MAC line. Ports that are not ISwitchPort get no rows.
            foreach (MACACLNode aclNode in handler.MACACLNodes)
            {
                ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(aclNode.Address);

                if (node != null)
                {
                    // add nodes
                    this.AddElementToTableX(node);

                    foreach (KeyValuePair<Address, MACACLPortDetailedProperty> virtualPort in
                        handler.GetAclPortsForNode(node.ElementAddress).OrderBy(p => p.Key))
                    {
                        Port prt = Statics.ItsIModel.ModelGetConfiguredElement<Port>(virtualPort.Key);

                        if (prt is ISwitchPort)
                        {
                            // add physical switch ports
                            this.AddElementToTableX(prt, node, virtualPort.Value.MACACLAvailable, virtualPort.Value.MACACLEnabled);

                            string macAdresses = handler.GetMacAddressesForElement(virtualPort.Key, ref result);

                            if (!string.IsNullOrEmpty(macAdresses))
                            {
                                // The MAC text holds one address per line. Splitting on CR and LF
                                // with empty entries removed copes with "\r\n" endings: "A\r\nB"
                                // gives ["A", "B"], shown as rule 1 and rule 2.
                                var allAddresses = macAdresses.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                                foreach (string address in allAddresses)
                                {
                                    // IndexOf returns the first match, so repeated address strings
                                    // on one port get the same rule number.
                                    this.AddElementToTableX(prt, null, false, false, address, allAddresses.IndexOf(address));
                                }
                            }
                        }
                    }
                }
            }

            // put back selected items
            this.SelectedItems.Clear();
            foreach (var sel in selectedItems)
            {
                // The selection is restored by port address. Each old item reselects the first row
                // with that PortAddress. Rule rows carry their port's address and come after the
                // port row, so a selected rule comes back as its port row.
                if (this.PortElements.Where(e => e.PortAddress != null).Any(e => e.PortAddress.Equals(sel.PortAddress)))
                {
                    this.SelectedItems.Add(this.PortElements.Where(e => e.PortAddress != null).First(e => e.PortAddress.Equals(sel.PortAddress)));
                }
            }
        }

        /// <summary>
        /// Adds at most one row, chosen by the element's address type. A node gets a row keyed by
        /// its short name. A port gets a row under its node's row. With macData set, a rule row
        /// goes under the port's row. Other address types add nothing.
        /// </summary>
        private void AddElementToTableX(IElement element, IElement parentElement = null, bool portCanBeChecked = false, bool isPortEnabled = false, string macData = null, int ruleNumber = 0)
        {
            if (element == null)
            {
                return;
            }

            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    {
                        AclRowTag defaultRowElement = new AclRowTag(element.ElementShortName);

                        // Node rows are unique by display name, so two nodes with the same short
                        // name share one row.
                        if (this.PortElements.Any(e => e.DisplayName.Equals(defaultRowElement.DisplayName)))
                        {
                            return;
                        }

                        this.PortElements.Add(defaultRowElement);
                        break;
                    }

                case AddressType.PortAddress:
                    {
                        if (macData != null)
                        {
                            // A rule row is added only when its port row was registered earlier in
                            // this rebuild. The port row's Id becomes the rule's ParentId.
                            if (this.allPorts.ContainsKey(element))
                            {
                                AclRowTag defaultRowElement = new AclRowTag(
                                    string.Format(
                                        GuiTranslation.Translate("MacAclWizardRuleNumber", ModuleType.Wizard),
                                        ruleNumber + 1), this.allPorts[element].Id, portCanBeChecked, isPortEnabled, macData) {IsRule = true, PortAddress = element.ElementAddress};

                                if (!this.PortElements.Contains(defaultRowElement))
                                {
                                    this.PortElements.Add(defaultRowElement);
                                }
                            }
                        }
                        else
                        {
                            if (parentElement != null)
                            {
                                // The node row is found by the same short-name key used when it
                                // was added. If no such row exists, the port gets no row and is
                                // not registered in allPorts.
                                string parentId = this.PortElements.FirstOrDefault(e => e.DisplayName.Equals(parentElement.ElementShortName))?.Id;
                                if (parentId != null)
                                {
                                    AclRowTag newPort = new AclRowTag(element.GetCardPortName(), parentId, portCanBeChecked, isPortEnabled) {IsPort = true, PortAddress = element.ElementAddress};

                                    if (!this.PortElements.Contains(newPort))
                                    {
                                        this.PortElements.Add(newPort);
                                    }

                                    if (!this.allPorts.ContainsKey(element))
                                    {
                                        this.allPorts.Add(element, newPort);
                                    }
                                }
                            }
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// The page becomes invalid as soon as any port with MAC ACL enabled has no MAC addresses.
        /// A node whose ports all have addresses, or are disabled, leaves it valid.
        /// </summary>
        private void CheckValid()
        {
            MethodResult result = new MethodResult(MethodResult.OK);
            MACACLDataHandler handler = new MACACLDataHandler((MacAclWizardData)this.ItsGuiWizard.WizardData);

            foreach (MACACLNode node in handler.MACACLNodes)
            {
                foreach (var port in handler.GetAclPortsForNode(node.Address))
                {
                    string macAddresses = handler.GetMacAddressesForElement(port.Key, ref result);

                    if (port.Value.MACACLEnabled && string.IsNullOrEmpty(macAddresses))
                    {
                        this.isValid = false;
                        return;
                    }
                }
            }

            this.isValid = true;
        }

        /// <summary>
        /// Resets the loaded flag of these pages, the same flag this page's LoadPage checks before
        /// returning early, so they can rebuild from the changed data.
        /// </summary>
        private void ReloadOtherPages()
        {
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardXSelectNodePageVM).Name), false);
            this.ItsGuiWizard.PageContentLoaded(this.ItsGuiWizard.GetWizardPageNumber(typeof(WizardXSummaryPageVM).Name), false);
        }

        #endregion

        private RelayCommand addRuleCommand;

        private RelayCommand deleteRuleCommand;

        private RelayCommand enablePortCommand;

        /// <summary>
        /// Set by NextPage from the model's limit check and returned by IsSuccess.
        /// </summary>
        private bool isSuccess;
    }
}
