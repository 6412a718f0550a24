/*
 * Wizard page where the user selects switch ports, turns IP ACL on for each port, and adds or
 * deletes rules. The data lives in an IpAclDataHandler, and FillTables rebuilds the node, port and
 * rule rows of PortElements from its PortConfiguration after each change. Commands act on
 * SelectedItems and then mark the ACL settings and summary pages for reload. LoadPage creates both
 * collections, so it must run before any command or FillTables. NextPage writes the checkbox
 * states back, runs the model's CheckLimits step, and records the outcome for IsSuccess.
 */
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Wizard.DAO;

namespace BELROBEX.Gui.WizardIpAclXtran
{
    public class WizardSetIpAclForSwitchPortsPageVM : WizardBasePageViewModel
    {
        #region Fields

        private string sourceIP = string.Empty;
        private string destIP = string.Empty;
        private int priority;
        private int filterSelection;
        private ICommand enablePortCommand;
        private ICommand addRulesCommand;
        private ICommand deleteRulesCommand;
        private bool expandAllNodes;
        private bool isSuccess = false;

        #endregion

        #region Properties

        public bool ExpandAllNodes
        {
            get { return expandAllNodes; }
            set
            {
                expandAllNodes = value;
                OnPropertyChanged("ExpandAllNodes");
            }
        }
        
        /// <summary>
        /// The handler is rebuilt whenever the wizard's WizardData differs from the object it was
        /// built from. This keeps the page working on the current wizard data.
        /// </summary>
        public IpAclDataHandler DataHandler
        {
            get
            {
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new IpAclDataHandler((ItsGuiWizard.WizardData as IpAclWizardData));
                }

                return dataHandler;
            }
        }

        IpAclDataHandler dataHandler;

        /// <summary>
        /// A new list is built on each read. The index chosen here is cast directly to the Filter
        /// enum in AddRules, so entry 0 (permit) and entry 1 (deny) must match that enum's numeric
        /// values.
        /// </summary>
        public List<string> Filter
        {
            get
            {
                return new List<string>
                {
                    GuiTranslation.Translate("IpAclWizardPermit", ModuleType.Wizard),
                    GuiTranslation.Translate("IpAclWizardDeny", ModuleType.Wizard)
                };
            }
        }

        public int FilterSelection
        {
            get { return filterSelection; }
            set
            {
                filterSelection = value;
                OnPropertyChanged("FilterSelection");
            }
        }

        public string SourceIP
        {
            get { return sourceIP; }
            set
            {
                sourceIP = value;
                OnPropertyChanged("SourceIP");
            }
        }

        public string DestinationIP
        {
            get { return destIP; }
            set
            {
                destIP = value;
                OnPropertyChanged("DestinationIP");
            }
        }
        
        /// <summary>
        /// Priority bounds offered to the view. ClearPage resets Priority to 1, the minimum.
        /// </summary>
        public int MaxPriority { get; } = 100;

        public int MinPriority { get; } = 1;

        public int Priority
        {
            get { return priority; }
            set
            {
                priority = value;
                OnPropertyChanged("Priority");
            }
        }

        public ObservableCollection<AclRowTag> PortElements { get; set; }
        
        /// <summary>
        /// The rows selected in the view. The commands read them, and FillTables maps them onto the
        /// rebuilt rows.
        /// </summary>
        public ObservableCollection<AclRowTag> SelectedItems { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// Maps each port element to its port row so that rule rows can take that row's Id as
        /// parent. It is cleared and refilled on every FillTables.
        /// </summary>
        Dictionary<IElement, AclRowTag> allPorts = new Dictionary<IElement, AclRowTag>();

        #endregion

        public WizardSetIpAclForSwitchPortsPageVM(GuiWizard gWiz) : base(gWiz) { }

        /// <summary>
        /// When the handler has no CSM ports in service, moving back goes two pages instead of one.
        /// </summary>
        public override int GetPrevPageDiff()
        {
            if (!DataHandler.CSMPortsInService.Any())
            {
                return 2;
            }

            return 1;
        }

        #region Command

        public ICommand EnablePortCommand
        {
            get
            {
                return
                    enablePortCommand ?? (enablePortCommand = new RelayCommand(EnablePort, () => CanEnablePort));
            }
        }

        bool CanEnablePort
        {
            get { return true; }
        }

        /// <summary>
        /// Copies each port row's checkbox into the PortConfiguration entry with the same address.
        /// Rows without a matching entry are skipped. The table is not rebuilt, but the other pages
        /// are marked for reload.
        /// </summary>
        void EnablePort()
        {
            foreach (var port in PortElements.Where(e => e.IsPort))
            {
                var cfg = DataHandler.PortConfiguration.FirstOrDefault(p => p.PortAddress.Equals(port.PortAddress));
                if (cfg != null)
                {
                    if (port.PortChecked)
                    {
                        cfg.EnableIpAcl = true;
                    }
                    else
                    {
                        cfg.EnableIpAcl = false;
                    }
                }
            }
            ReloadOtherPages();
        }

        public ICommand AddRulesCommand
        {
            get
            {
                return addRulesCommand ?? (addRulesCommand = new RelayCommand(AddRules, () => CanAddRules));
            }
        }

        /// <summary>
        /// Enabled only while at least one selected row is a port row.
        /// </summary>
        bool CanAddRules
        {
            get { return GetSelectedPorts().Any(); }
        }

        /// <summary>
        /// Adds one rule built from the current form values to each selected port that has a
        /// configuration entry. On the first failure it shows the error and returns without undoing
        /// earlier additions and without reloading, rebuilding or clearing the form. For example,
        /// with two ports selected and the second failing, only the first port has the new rule.
        /// </summary>
        void AddRules()
        {
            foreach (var port in GetSelectedPorts())
            {
                if (DataHandler.PortConfiguration.FirstOrDefault(p => p.PortAddress.Equals(port)) != null)
                {
                    var result = MethodResult.OK;
                    // FilterSelection is the list index from Filter, cast to the enum.
                    DataHandler.AddRule(port, SourceIP, DestinationIP, (BELROBEX.NetworkConfigurator.AclIpXtran.IPACL.Filter)FilterSelection, Priority, ref result);
                    if (!result.Success)
                    {
                        DXMessageBox.Show(result.ToMultiLineString(), GuiTranslation.Translate("TitleActionFailed"),
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
            }
            ReloadOtherPages();
            FillTables();
            ClearPage();
        }

        public ICommand DeleteRulesCommand
        {
            get
            {
                return
                    deleteRulesCommand ?? (deleteRulesCommand = new RelayCommand(DeleteRules, () => CanDeleteRules));
            }
        }

        /// <summary>
        /// Enabled only while at least one selected row is a rule row.
        /// </summary>
        bool CanDeleteRules
        {
            get { return GetSelectedRules().Any(); }
        }

        /// <summary>
        /// Each selected rule is removed from the port whose row Id equals the rule's ParentId. The
        /// rule is identified by port address plus source and destination address, not by its
        /// number. The form values are kept.
        /// </summary>
        void DeleteRules()
        {
            var delList = new ObservableCollection<AclRowTag>();
            foreach (var rule in GetSelectedRules())
            {
                // Rule rows whose parent port row is no longer in PortElements are skipped.
                var value = PortElements.FirstOrDefault(p => p.Id.Equals(rule.ParentId));
                if (value != null)
                {
                    var result = MethodResult.OK;
                    DataHandler.RemoveRule(value.PortAddress, rule.IpAclSource, rule.IpAclDest, ref result);
                    delList.Add(rule);
                }
            }
            ReloadOtherPages();
            FillTables();
        }

        /// <summary>
        /// Evaluated lazily, so each caller sees the selection as it is at the time of enumeration.
        /// </summary>
        IEnumerable<Address> GetSelectedPorts()
        {
            return SelectedItems.Where(i => i.IsPort).Select(p => p.PortAddress);
        }

        IEnumerable<AclRowTag> GetSelectedRules()
        {
            return SelectedItems.Where(i => i.IsRule);
        }

        #endregion

        #region Bindings for WizardPageBaseVM

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardXACLSwitchPortSelectionPage", ModuleType.Wizard); }
        }

        /// <summary>
        /// The page can advance once any port has at least one rule, whether or not IP ACL is
        /// enabled on that port.
        /// </summary>
        public override bool IsValid()
        {
            return DataHandler.PortConfiguration.Any(c => c.Rules.Any());
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        /// <summary>
        /// If the wizard marks this page as loaded, the existing rows and selection are kept.
        /// Otherwise both collections are replaced. They stay empty when the handler has no
        /// selected service, and are filled from the handler when it has one.
        /// </summary>
        public override void LoadPage()
        {
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            PortElements = new ObservableCollection<AclRowTag>();
            SelectedItems = new ObservableCollection<AclRowTag>();

            if (DataHandler.SelectedService == null)
            {
                return;
            }

            ClearPage();
            FillTables();
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Pushes every port row's checkbox state to the handler, which also covers boxes ticked
        /// without running EnablePort. It then sets the CheckLimits step and runs the model's
        /// wizard step, which fills result.
        /// </summary>
        public override void NextPage()
        {
            foreach (var port in PortElements.Where(e => e.IsPort))
            {
                DataHandler.SetPortEnabled(port.PortAddress, port.PortChecked);
            }

            DataHandler.WizardStep = IpAclDataHandler.IpAclWizardStep.CheckLimits;

            MethodResult result;

            Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);

            if (!result.Success)
            {
                isSuccess = false;
                // The caption reads as wizard name, then Modify or Create, then the failed text.
                // The message lists the error code followed by one line per error text.
                var caption = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " +
                              GuiTranslation.Translate(ItsGuiWizard.ModifyAction
                                  ? "TitleActionModify"
                                  : "TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed");

                string message = GuiTranslation.Translate("ErrorCode", ModuleType.MainApp) + ": " + result.SimpleCode + "\r\n\r\n";

                foreach (ErrorCode ec in result.ErrorCodes)
                {
                    message = message + GuiTranslation.Translate(ec.ErrorText) + "\r\n";
                }

                DXMessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                isSuccess = true;
            }

            // The Wait cursor is set whether or not the step succeeded.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        #endregion

        #region Main methods

        /// <summary>
        /// The selection is copied first because the rows it holds are discarded and rebuilt below.
        /// Ports are taken in address order. Only a port whose element exists, has a node and is an
        /// ISwitchPort gets its node row, its port row and then its rule rows, in that order, since
        /// each level looks up the row added before it.
        /// </summary>
        private void FillTables()
        {
            var selItems = new ObservableCollection<AclRowTag>(SelectedItems);
            PortElements.Clear();
            allPorts.Clear();
            foreach (var port in DataHandler.PortConfiguration.OrderBy(p => p.PortAddress))
            {
                var element = Statics.ItsIModel.ModelGetConfiguredElement<Port>(port.PortAddress);
                if (element?.GetNode() != null && element is ISwitchPort)
                {
                    AddElementToTableX(element.GetNode());
                    AddElementToTableX(element, element.GetNode(), port.EnableIpAcl, port.IpAclAvailable);
                    foreach (var rule in port.Rules)
                    {
                        AddElementToTableX(element, null, false, false, rule, port.Rules.IndexOf(rule));
                    }
                }
            }

            // Setting false then true raises two changes, so the view expands all nodes again even
            // when the value was already true.
            ExpandAllNodes = false;
            ExpandAllNodes = true;
            SelectedItems.Clear();
            // Each earlier selection is replaced by the first new row with an equal PortAddress.
            // Selections with no match are dropped. Node rows have a null PortAddress and are
            // never matched.
            foreach (var sel in selItems)
            {
                if (PortElements.Where(e => e.PortAddress != null).Any(e => e.PortAddress.Equals(sel.PortAddress)))
                {
                    SelectedItems.Add(PortElements.Where(e => e.PortAddress != null).First(e => e.PortAddress.Equals(sel.PortAddress)));
                }
            }
        }
        /// <summary>
        /// Adds one row depending on the element's address type, and ignores other address types. A
        /// node address gives one row per short name. A port address with a rule gives a rule row
        /// under the port's row in allPorts, which must already exist. A port address without a
        /// rule gives a port row under the node row whose name matches parentElement.
        /// </summary>
        private void AddElementToTableX(IElement element, IElement parentElement = null, bool portChecked = false, bool portCanBeChecked = false, IpAclRule rule = null, int ruleNumber = 0)
        {
            if (element == null)
            {
                return;
            }

            var elementType = element.ElementAddress.AddressType;
            switch (elementType)
            {
                case AddressType.NodeAddress:
                    var defaultRowElement = new AclRowTag(element.ElementShortName);
                    if (!PortElements.Any(e => e.DisplayName.Equals(defaultRowElement.DisplayName)))
                    {
                        PortElements.Add(defaultRowElement);
                    }
                    break;
                case AddressType.PortAddress:
                    if (rule != null)
                    {
                        if (allPorts.ContainsKey(element))
                        {
                            // The rule number is shown one-based, so ruleNumber 0 displays as 1.
                            // Allow can be set in the initializer only because the constructor
                            // already set it to an empty string.
                            var row = new AclRowTag(
                                string.Format(
                                    GuiTranslation.Translate("IpAclWizardRuleNumber", ModuleType.Wizard),
                                    ruleNumber + 1), allPorts[element].Id, portChecked,
                                rule.SourceNetworkAddress, rule.DestinationNetworkAddress)
                            {
                                IsRule = true,
                                Priority = rule.Priority,
                                Allow = rule.Filter.ToString()
                            };
                            if (!PortElements.Contains(row))
                            {
                                PortElements.Add(row);
                            }
                        }
                    }
                    else
                    {
                        if (parentElement != null)
                        {
                            // The parent node row is found by display name, so the node row must
                            // be added before its ports.
                            var parId =
                                PortElements.FirstOrDefault(e => e.DisplayName.Equals(parentElement.ElementShortName))?.Id;
                            if (parId != null)
                            {
                                var row = new AclRowTag(element.GetCardPortName(), parId,
                                    portChecked)
                                {
                                    PortCanBeChecked = portCanBeChecked,
                                    IsPort = true,
                                    PortAddress = element.ElementAddress,
                                };
                                if (!PortElements.Contains(row))
                                {
                                    PortElements.Add(row);
                                }
                                if (!allPorts.ContainsKey(element))
                                {
                                    allPorts.Add(element, row);
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Resets the form to empty addresses, the first filter entry and the minimum priority.
        /// </summary>
        void ClearPage()
        {
            SourceIP = string.Empty;
            DestinationIP = string.Empty;
            FilterSelection = 0;
            Priority = 1;
        }

        /// <summary>
        /// Marks the ACL settings page and the summary page as not loaded, which is the same flag
        /// this page's LoadPage checks before rebuilding.
        /// </summary>
        void ReloadOtherPages()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSetIpAclPageVM).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageVM).Name), false);
        }

        #endregion
    }
}
