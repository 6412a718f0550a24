/*
 * Drives the wizard page on which static routing rules are assembled: the user checks or types a
 * destination and a via, chooses a VRF and a distance, and adds the result to RulesTable. LoadPage
 * asks the model for possible destinations and vias, and in modify mode first for the device's
 * current rules. Each reply is stored in ItsGuiWizard.WizardData, which every helper then reads
 * through a fresh StaticRoutingDataHandler. The row check commands, DefaultRoute and the typed
 * boxes share the selection flags that CanAddRule and CreateRule read. ResetRule clears that state
 * after every add or delete and rebuilds the VRF list and the via table.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Wizard.DAO;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardRouting
{
    public class WizardCreateRoutingPageViewModel : WizardBasePageViewModel, IWizardButtonsControl
    {
        #region public commands
        private ICommand selectViaCommand = null;
        private ICommand addCommand = null;
        private ICommand resetCommand = null;
        private ICommand deleteCommand = null;
        #endregion

        #region attributes
        private bool defaultRoute = false;
        /// <summary>
        /// True while a destination row is checked; AddRule then builds rules from the checked rows
        /// instead of DestinationIpAddress.
        /// </summary>
        private bool minOneDestSelected = false;
        /// <summary>
        /// True while a via row is checked; CreateRule then takes the via from that row instead of
        /// ViaIpAddress.
        /// </summary>
        private bool minOneViaSelected = false;
        private bool ipDestBoxDisabled = false;
        private bool ipViaBoxDisabled = false;

        private ICommand selectDestinationCommand = null;
        #endregion

        #region public Properties

        public string AddContent { get { return GuiTranslation.Translate("ButtonAdd"); } }

        public string DeleteContent { get { return GuiTranslation.Translate("ButtonDelete"); } }

        public string ResetContent { get { return GuiTranslation.Translate("ButtonCancel"); } }

        public bool IpDestBoxDisabled
        {
            get { return ipDestBoxDisabled; }
            set
            {
                if (value == ipDestBoxDisabled)
                    return;
                ipDestBoxDisabled = value;
                OnPropertyChanged("IpDestBoxDisabled");
            }
        }

        public bool IpViaBoxDisabled
        {
            get { return ipViaBoxDisabled; }
            set
            {
                if (value == ipViaBoxDisabled)
                    return;
                ipViaBoxDisabled = value;
                OnPropertyChanged("IpViaBoxDisabled");
            }
        }

        public bool MinOneDestSelected
        {
            get { return minOneDestSelected; }
            set
            {
                if (value == minOneDestSelected)
                    return;
                minOneDestSelected = value;
                // Checking a destination row also disables the typed destination box, so the
                // address comes from one source only.
                IpDestBoxDisabled = value;

                OnPropertyChanged("MinOneDestSelected");
            }
        }

        public bool MinOneViaSelected
        {
            get { return minOneViaSelected; }
            set
            {
                if (value == minOneViaSelected)
                    return;
                minOneViaSelected = value;
                // Checking a via row likewise disables the typed via box.
                IpViaBoxDisabled = value;

                OnPropertyChanged("MinOneViaSelected");
            }
        }

        public bool DefaultRoute
        {
            get { return defaultRoute; }
            set
            {
                if (value == defaultRoute)
                    return;
                defaultRoute = value;

                IpDestBoxDisabled = value;
                if (defaultRoute)
                {
                    DisableTable(DestinationTable);
                    DestinationIpAddress = "0.0.0.0/0";
                }
                else
                {
                    EnableTable(DestinationTable);
                    // Turning the option off leaves the box empty rather than restoring an address
                    // typed earlier.
                    DestinationIpAddress = string.Empty;
                }

                OnPropertyChanged("DefaultRoute");
            }
        }

        private string viaIpAddress = string.Empty;
        public string ViaIpAddress
        {
            get { return viaIpAddress; }
            set
            {
                viaIpAddress = value;
                OnPropertyChanged("ViaIpAddress");
            }
        }

        private string destinationIpAddress = string.Empty;
        public string DestinationIpAddress
        {
            get { return destinationIpAddress; }
            set
            {
                destinationIpAddress = value;
                OnPropertyChanged("DestinationIpAddress");
            }
        }

        public ObservableCollection<ExtraInfoStringRowTag> ViaTable { get; set; } = new ObservableCollection<ExtraInfoStringRowTag>();

        public ObservableCollection<ExtraInfoStringRowTag> DestinationTable { get; set; } = new ObservableCollection<ExtraInfoStringRowTag>();

        private string selectedVrf = string.Empty;
        public string SelectedVrf
        {
            get { return selectedVrf; }
            set
            {
                // A null or unchanged value is ignored, so the via table is rebuilt only when the
                // VRF actually changes.
                if (value == null || value.Equals(selectedVrf))
                {
                    return;
                }
                selectedVrf = value;
                OnPropertyChanged("SelectedVrf");
                // The via table lists only vias of the selected VRF, so it must follow each
                // change.
                FillViaTable();
            }
        }

        public ObservableCollection<string> KnownVrfs { get; set; } = new ObservableCollection<string>();

        private int distance = 1;
        public int Distance
        {
            get { return distance; }
            set
            {
                distance = value;
                OnPropertyChanged("Distance");
            }
        }

        /// <summary>
        /// The bounds 1 to 254 are exposed for binding; the Distance setter itself does not clamp,
        /// so the range holds only as far as the view enforces it.
        /// </summary>
        public int MinimumDistance { get { return 1; } }

        public int MaximumDistance { get { return 254; } }

        public ObservableCollection<StaticRoutingRule> RulesTable { get; set; } = new ObservableCollection<StaticRoutingRule>();
        
        /// <summary>
        /// CanDeleteRule requires a non-null DestinationAddress on this rule before Delete is
        /// enabled.
        /// </summary>
        private StaticRoutingRule selectedRule = new StaticRoutingRule();
        public StaticRoutingRule SelectedRule
        {
            get
            {
                return selectedRule;
            }
            set
            {
                selectedRule = value;
                OnPropertyChanged("SelectedRule");
            }
        }
        #endregion

        #region Constructor
        public WizardCreateRoutingPageViewModel(GuiWizard gWiz) : base(gWiz) { }

        #endregion

        protected override void OnDispose() { }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardCreatePage"); }
        }

        #region Implementation of abstract members
        public override bool IsSuccess()
        {
            return true;
        }

        public override bool IsValid()
        {
            // The page can be left only once at least one rule exists, whether added here or
            // loaded from the device.
            return RulesTable.Count > 0;
        }

        public override bool IsPreviousPageValid()
        {
            // In modify mode, going back to the previous page is blocked.
            return !((GuiWizardBase)ItsGuiWizard).ModifyAction;
        }

        public override void LoadPage()
        {
            // Clears selections and inputs first, so every visit to the page starts with an empty
            // rule form.
            ResetRule();

            MethodResult methodResult;
            StaticRoutingDataHandler wizHandler = new StaticRoutingDataHandler(ItsGuiWizard.WizardData);

            // The current rules are fetched only in modify mode and only before PageLoaded has set
            // Loaded. Coming back to this page therefore does not add the device's rules to
            // RulesTable a second time.
            if (((GuiWizardBase)ItsGuiWizard).ModifyAction && !Loaded)
            {
                //Pobieranie aktualnego stanu urządzenia 
                wizHandler.WizardStep = StaticRoutingDataHandler.StaticRoutingWizardStep.retrieveCurrentConfiguration;
                // Tells the model which existing element to read the configuration from.
                wizHandler.CreatedProtocol = ((GuiWizardBase)ItsGuiWizard).ElementAddress;

                // Each WizardStep reply replaces WizardData and is reloaded into the handler, so
                // the next step is sent with the state returned by the previous one.
                WCFWizardData wizRetrieveAllRules = GUIModel.Statics.ItsIModel.WizardStep(wizHandler.WizardData, out methodResult);
                if (!methodResult.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                        GuiTranslation.Translate(methodResult.ToString()));
                    // On failure, the error is logged and the method returns before any table is
                    // filled.
                    return;
                }
                else
                {
                    ItsGuiWizard.WizardData = wizRetrieveAllRules;
                    wizHandler.LoadWizardData(wizRetrieveAllRules);
                }

                //Pobiera możliwe docelowe adresy i interfejsy pośrednie
                wizHandler.WizardStep = StaticRoutingDataHandler.StaticRoutingWizardStep.retrievePossibleDestinationsAndVias;

                wizRetrieveAllRules = GUIModel.Statics.ItsIModel.WizardStep(wizHandler.WizardData, out methodResult);
                if (!methodResult.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                        GuiTranslation.Translate(methodResult.ToString()));
                    return;
                }
                else
                {
                    ItsGuiWizard.WizardData = wizRetrieveAllRules;
                    wizHandler.LoadWizardData(wizRetrieveAllRules);
                }
                
                //wypełnia tabelę uprzednio pobranymi z urządzenia regułami
                foreach (var rule in wizHandler.RoutingRules)
                {
                    // Rules already on the device seed RulesTable, so IsValid is true even without
                    // adding a new rule.
                    RulesTable.Add(rule);
                }
            }
            else
            {
                // Pobiera możliwe docelowe adresy i interfejsy pośrednie
                wizHandler.WizardStep = StaticRoutingDataHandler.StaticRoutingWizardStep.retrievePossibleDestinationsAndVias;

                // In create mode, and in modify mode after the first load, only the possible
                // destinations and vias are fetched.
                WCFWizardData wizRetrieveAllDestAndVias = GUIModel.Statics.ItsIModel.WizardStep(wizHandler.WizardData, out methodResult);

                if (!methodResult.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                        GuiTranslation.Translate(methodResult.ToString()));
                    return;
                }
                else
                {
                    ItsGuiWizard.WizardData = wizRetrieveAllDestAndVias;
                }
            }
            
            // Both lists are built from the WizardData just stored; FillKnownVrfsCollection
            // selects the first VRF, which rebuilds the via table when that VRF differs from the
            // current one.
            FillDestinationTable();
            FillKnownVrfsCollection();
        }

        public override void PageLoaded()
        {
            Loaded = true;
            // Clears the wait cursor that NextPage sets.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }
        #endregion

        #region Commands handlers
        public ICommand SelectDestinationCommand
        {
            get
            {
                // Created once and cached, so every destination row gets the same command
                // instance.
                if (selectDestinationCommand == null)
                {
                    selectDestinationCommand = new RelayCommand<Object>((param) =>
                    {
                        SelectDestinationCommandExecute(param);
                    });
                }

                return selectDestinationCommand;
            }
        }
        private void SelectDestinationCommandExecute(object param)
        {
            // The parameter is expected to be a destination row; anything else is ignored.
            var rwTag = param as ExtraInfoStringRowTag;
            if (rwTag == null)
                return;
            
            StaticRoutingDataHandler wizHandler = new StaticRoutingDataHandler(ItsGuiWizard.WizardData);
            // Checking a row copies its IP into the destination box and locks the other unchecked
            // rows; unchecking re-enables every row and clears the box.
            if (rwTag.ElementSelected.Value)
            {
                MinOneDestSelected = true;
                DisableTable(DestinationTable);
                DestinationIpAddress = rwTag.ExtraInfo;
            }
            else
            {
                MinOneDestSelected = false;
                EnableTable(DestinationTable);
                DestinationIpAddress = string.Empty;
            }
            // The VRF list depends on the checked destination, so it is rebuilt after each change;
            // a different first VRF then rebuilds the via table as well.
            FillKnownVrfsCollection();
        }

        public ICommand SelectViaCommand
        {
            get
            {
                if (selectViaCommand == null)
                {
                    selectViaCommand = new RelayCommand<Object>((param) =>
                    {
                        SelectViaCommandExecute(param);
                    });
                }

                return selectViaCommand;
            }
        }
        private void SelectViaCommandExecute(object param)
        {
            var rwTag = param as ExtraInfoStringRowTag;
            if (rwTag == null)
                return;

            StaticRoutingDataHandler wizHandler = new StaticRoutingDataHandler(ItsGuiWizard.WizardData);

            if (rwTag.ElementSelected.Value)
            {
                DisableTable(ViaTable);
                minOneViaSelected = true;
                ViaIpAddress = rwTag.ExtraInfo.Split('/')[0];
            }
            else
            {
                EnableTable(ViaTable);
                minOneViaSelected = false;
                ViaIpAddress = string.Empty;
            }
        }

        public ICommand AddCommand
        {
            get
            {
                // Created on first access; CanAddRule serves as its CanExecute test.
                return addCommand ?? (addCommand = new RelayCommand(
                     () => {
                         AddRule();
                     },
                     () => CanAddRule));
            }
        }

        private void AddRule()
        {
            var wizHandler = new StaticRoutingDataHandler(ItsGuiWizard.WizardData);

            // With a checked destination row, one rule is created per checked row; otherwise the
            // typed address or the default-route address is used.
            if (minOneDestSelected)
            {
                foreach (var selectedDest in DestinationTable.Where(rwtg => rwtg.ElementSelected.Value))
                {
                    CreateRule(wizHandler, selectedDest.ExtraInfo);
                }
            }
            else
            {
                CreateRule(wizHandler, DestinationIpAddress);
            }

            // The form is reset after adding, whether or not CreateRule succeeded.
            ResetRule();
        }


        bool CanAddRule
        {
            get
            {
                // A checked via row makes the via valid without testing the typed box; likewise
                // DefaultRoute or a checked destination row bypasses the destination address test.
                bool viaOk = MinOneViaSelected || ViaIpAddress.IsValidIPAddress(false);  //jesli minOneViaSelected to zwraca true
                bool destOk = DefaultRoute || MinOneDestSelected || DestinationIpAddress.IsValidIPAddress(true);//jesli MinOneDestSelected to zwraca true

                //sprawdzanie czy składana reguła jest już zdefiniowana
                string destIp = DestinationTable.FirstOrDefault(rwtg => rwtg.ElementSelected == true)?.ExtraInfo;
                // Duplicate detection uses the first checked destination and via rows; when no row
                // is checked, both values are null and Equals finds no match.
                string viaIp = ViaTable.FirstOrDefault(rwtg => rwtg.ElementSelected == true)?.ExtraInfo;

                foreach (var rule in RulesTable)
                {
                    // An existing rule with the same destination and via blocks adding, whatever
                    // its distance.
                    if (rule.DestinationAddress.Equals(destIp) && rule.ViaAddress.Equals(viaIp))
                        return false;
                }

                return viaOk && destOk;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return deleteCommand ?? (deleteCommand = new RelayCommand(
                     () => {
                         DeleteRule();
                     },
                     () => CanDeleteRule));
            }
        }
        /// <summary>
        /// Passes the handler new rules holding only the destination, distance and via of the
        /// affected entries, then drops those entries from RulesTable and resets the form.
        /// </summary>
        private void DeleteRule(bool all = false)
        {
            var methodResult = MethodResult.OK;
            var wizHandler = new StaticRoutingDataHandler(ItsGuiWizard.WizardData);
            // With all set, every rule is removed from the handler before the table is cleared.
            if (all)
            {
                foreach(var rule in RulesTable)
                {
                    var tmpRule = new StaticRoutingRule();
                    tmpRule.DestinationAddress = rule.DestinationAddress;
                    tmpRule.Distance = rule.Distance;
                    tmpRule.ViaAddress = rule.ViaAddress;
                    wizHandler.RemoveRoutingRule(tmpRule, ref methodResult);
                }
                RulesTable.Clear();
            }
            else
            {
                var tmpRule = new StaticRoutingRule();
                tmpRule.DestinationAddress = SelectedRule.DestinationAddress;
                tmpRule.Distance = SelectedRule.Distance;
                tmpRule.ViaAddress = SelectedRule.ViaAddress;

                wizHandler.RemoveRoutingRule(tmpRule, ref methodResult);
                RulesTable.Remove(SelectedRule);
            }
            ResetRule();
        }

        private bool CanDeleteRule
        {
            get
            {
                // A null selection, or a rule without a destination, disables Delete.
                return SelectedRule?.DestinationAddress != null;
            }
        }

        public ICommand ResetCommand
        {
            get
            {
                return resetCommand ?? (resetCommand = new RelayCommand(ResetRule));
            }
        }
        /// <summary>
        /// The flag setters run first, because setting DefaultRoute to false re-enables the
        /// destination rows and empties the box. ClearTableSelection then unchecks every row before
        /// the VRF list and via table are rebuilt from the unselected state.
        /// </summary>
        private void ResetRule()
        {
            MinOneDestSelected = false;
            MinOneViaSelected = false;
            DefaultRoute = false;

            //czyszczenie zaznaczonych wierszy
            ClearTableSelection(ViaTable);
            ClearTableSelection(DestinationTable);
            IpDestBoxDisabled = false;
            IpViaBoxDisabled = false;
            ViaIpAddress = string.Empty;
            DestinationIpAddress = string.Empty;
            Distance = 1;

            FillKnownVrfsCollection();
            // Called explicitly because SelectedVrf triggers FillViaTable only when the first VRF
            // differs from the current one.
            FillViaTable();
        }
        #endregion

        #region Private methods
        private void FillDestinationTable()
        {
            // Rebuilds the destination rows from WizardData: each row shows the configured
            // element's address name for dest.Address and carries dest.IpAddress in ExtraInfo.
            DestinationTable.Clear();

            var wizHandler = new StaticRoutingDataHandler();
            wizHandler.LoadWizardData(ItsGuiWizard.WizardData);

            foreach (var dest in wizHandler.AvailableDestinations)
            {
                var rule = new ExtraInfoStringRowTag(GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<IElement>(dest.Address).ElementAddressName);
                rule.ExtraInfo = dest.IpAddress;
                // Wires each row's check box to SelectDestinationCommandExecute.
                rule.SelectCommand = SelectDestinationCommand;
                DestinationTable.Add(rule);
            }
        }

        private void FillKnownVrfsCollection()
        {
            KnownVrfs.Clear();

            var wizHandler = new StaticRoutingDataHandler();
            wizHandler.LoadWizardData(ItsGuiWizard.WizardData);

            // The checked row's DisplayName, which is the element address name, is parsed back
            // into an Address; with no checked row, all known vias are used.
            string selectedDest = DestinationTable.FirstOrDefault(r => r.ElementSelected == true)?.DisplayName;

            IEnumerable<StaticRoutingAddress> knownVias = string.IsNullOrEmpty(selectedDest) ?
                wizHandler.KnownViaList : wizHandler.GetViasForDestination(Address.FromString(selectedDest));
                
            // Each VRF appears once, in the order it is first met among the vias.
            foreach (var vrf in knownVias.Select(v => v.VrfInstance).Distinct())
            {
                KnownVrfs.Add(vrf.ToString());
            }

            // Selecting the first VRF triggers FillViaTable through the SelectedVrf setter when
            // the value changes; with no VRFs, SelectedVrf keeps its old value.
            if (KnownVrfs.Any())
                SelectedVrf = KnownVrfs.First();
        }

        private void FillViaTable()
        {
            ViaTable.Clear();
            // The flag is reset because the old rows, including any checked one, are discarded.
            minOneViaSelected = false;
            var wizHandler = new StaticRoutingDataHandler();
            wizHandler.LoadWizardData(ItsGuiWizard.WizardData);

            string selectedDest = DestinationTable.FirstOrDefault(r => r.ElementSelected == true)?.DisplayName;

            IEnumerable<StaticRoutingAddress> knownVias = string.IsNullOrEmpty(selectedDest) ? 
                wizHandler.KnownViaList : wizHandler.GetViasForDestination(Address.FromString(selectedDest));

            // Keeps only vias whose VRF equals SelectedVrf parsed as an Address.
            foreach (var via in knownVias.Where(v => v.VrfInstance.Equals(Address.FromString(SelectedVrf))))
            {
                var rule = new ExtraInfoStringRowTag(GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<IElement>(via.Address).ElementAddressName);
                rule.ExtraInfo = via.IpAddress;
                rule.SelectCommand = SelectViaCommand;
                ViaTable.Add(rule);
            }
        }

        private void EnableTable(ObservableCollection<ExtraInfoStringRowTag> table)
        {
            foreach (var row in table)
            {
                row.ElementSelectedEnable = true;
            }
        }

        private void DisableTable(ObservableCollection<ExtraInfoStringRowTag> table)
        {
            foreach (var row in table)
            {
                // Leaves the checked row enabled so it can still be unchecked; only the other rows
                // are locked.
                if (!row.ElementSelected.Value)
                {
                    row.ElementSelectedEnable = false;
                }
            }
        }

        private void ClearTableSelection(ObservableCollection<ExtraInfoStringRowTag> table)
        {
            foreach (var row in table)
            {
                // Unchecks and re-enables every row, undoing DisableTable.
                row.ElementSelected = false;
                row.ElementSelectedEnable = true;
            }
        }

        void CreateRule(StaticRoutingDataHandler wizHandler, string destAddress)
        {
            MethodResult methodResult = MethodResult.OK;
            StaticRoutingRule rule = new StaticRoutingRule();

            rule.DestinationAddress = destAddress;
            // With a checked via row, the via is that row's full ExtraInfo including any prefix;
            // otherwise it is the typed ViaIpAddress.
            rule.ViaAddress = MinOneViaSelected ? 
                ViaTable.First(rwtg => rwtg.ElementSelected.Value).ExtraInfo : ViaIpAddress;
            rule.Distance = Distance;

            wizHandler.AddRoutingRule(rule, ref methodResult);
            // The rule reaches RulesTable only if the handler accepted it; otherwise the first
            // error's text is shown and nothing is added.
            if (methodResult.Success)
                RulesTable.Add(rule);
            else
                DXMessageBox.Show(GuiTranslation.Translate(methodResult.ErrorCodes.First().ErrorText),
                    GuiTranslation.Translate("TitleActionResultFailed"),
                    MessageBoxButton.OK,MessageBoxImage.Hand);
        }
        #endregion
    }
}
