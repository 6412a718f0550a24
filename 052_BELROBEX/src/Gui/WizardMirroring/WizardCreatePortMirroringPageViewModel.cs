/*
 * Drives a wizard page where the user picks a node, then a destination port on it, then a
 * mirroring direction for each source port, and applies or deletes the resulting mirroring
 * sessions. Every exchange with the model follows one pattern: a fresh PortMirroringDataHandler is
 * built over ItsGuiWizard.WizardData and given a wizard step and selection, then sent through
 * Statics.ItsIModel.WizardStep; on success the returned data replaces ItsGuiWizard.WizardData and
 * is loaded back into the handler. Handlers are local, so that shared wizard data is the only
 * model state carried from one call to the next. LoadPage must run first, because it creates the
 * collections and selects the first node, which builds the destination and rules tables. Checking
 * a destination row fills the source table, and Add, Delete and Reset rebuild the tables
 * afterwards.
 */
namespace BELROBEX.Gui.WizardMirroring
{
    #region using
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using DevExpress.Xpf.Core;
    using BELROBEX.Common;
    using BELROBEX.GUIModel;
    using BELROBEX.EvveLia;
    using BELROBEX.GuiRD;
    using BELROBEX.Mirroring.NetworkConfigurator.Wizard;
    using BELROBEX.NetworkConfigurator.Mirroring;
    using BELROBEX.NetworkConfigurator.Wizard;
    #endregion

    public class WizardCreatePortMirroringPageViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// Captions for the add, delete and reset buttons, translated on each read; the reset
        /// caption uses the cancel text key.
        /// </summary>
        public string AddContent
        {
            get { return GuiTranslation.Translate("ButtonAdd"); }
        }

        public string DeleteContent
        {
            get { return GuiTranslation.Translate("ButtonDelete"); }
        }

        public string ResetContent
        {
            get { return GuiTranslation.Translate("ButtonCancel"); }
        }

        #region Fields
        private ICommand selectDestinationCommand;
        /// <summary>
        /// Held as the concrete RelayCommand type so SelectedIndexChangedCommandExecute can call
        /// RaiseCanExecuteChanged on it.
        /// </summary>
        private GalaSoft.MvvmLight.Command.RelayCommand addCommand;
        private ICommand deleteCommand;
        private ICommand resetCommand;
        private Address selectedInterfaceModule;
        private Address selectedDestinationPort;
        private ICommand selectedIndexChangedCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Nodes returned by the getAvailableNodes step; filled once per LoadPage.
        /// </summary>
        public ObservableCollection<Address> AvailableOwners { get; set; }
        /// <summary>
        /// Each port row follows the parent row that was created when a port of that parent first
        /// appeared.
        /// </summary>
        public ObservableCollection<ElementRowTag> DestinationTable { get; set; }
        /// <summary>
        /// Parent rows have no combo list; port rows carry a direction index into comboBoxList.
        /// </summary>
        public ObservableCollection<ComboBoxRowTag> SourceTable { get; set; }
        /// <summary>
        /// Flattened view of the node's sessions: a destination row without parent, followed by its
        /// source rows, whose ElementExtraInfo holds Rx, Tx or Rx/Tx.
        /// </summary>
        public ObservableCollection<ElementRowTag> SessionTable { get; set; }
        /// <summary>
        /// Rows picked in the rules table; DeleteRule acts only on the first one.
        /// </summary>
        public ObservableCollection<ElementRowTag> SessionSelection { get; set; }
        /// <summary>
        /// Assigning a node, even the same one again, clears the destination and source choices and
        /// rebuilds the destination and rules tables, each rebuild querying the model.
        /// </summary>
        public Address SelectedInterfaceModule
        {
            get { return this.selectedInterfaceModule; }
            set
            {
                this.selectedInterfaceModule = value;
                this.ResetRule();
                this.FillDestinationTable();
                this.FillRulesTable();
            }
        }

        /// <summary>
        /// Plain setter with no side effects; it is assigned by SelectDestinationCommandExecute and
        /// ResetRule and read by FillSourceTable, AddRule and CanAddRule.
        /// </summary>
        public Address SelectedDestinationPort
        {
            get { return this.selectedDestinationPort; }
            set
            {
                this.selectedDestinationPort = value;
            }
        }

        /// <summary>
        /// The index doubles as the direction code: 0 none, 1 Rx (ingress), 2 Tx (egress), 3 Rx/Tx
        /// (both). FillSourceTable, FillRulesTable and AddRule all depend on this order, so
        /// reordering the list changes their meaning.
        /// </summary>
        private readonly List<string> comboBoxList = new List<string>(new[] { string.Empty, "Rx", "Tx", "Rx/Tx" });
        public List<string> ComboBoxItems => this.comboBoxList;
        /// <summary>
        /// Keys both parent elements and ports to their DestinationTable rows, so a parent row is
        /// created only once per rebuild.
        /// </summary>
        private Dictionary<IElement, ElementRowTag> destinationPorts = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Only parent elements are keyed here; source port rows go straight into SourceTable, so
        /// later duplicate checks look in SourceTable instead.
        /// </summary>
        private Dictionary<IElement, ComboBoxRowTag> sourcePorts = new Dictionary<IElement, ComboBoxRowTag>();
        #endregion

        #region Construction & Initialization
        /// <summary>
        /// Marks the page as custom and starts with Next disabled; this class never sets
        /// NextButtonEnabled back to true.
        /// </summary>
        public WizardCreatePortMirroringPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            this.IsCustomPage = true;
            this.NextButtonEnabled = false;
        }

        protected override void OnDispose()
        {
        } 
        #endregion

        #region Overriding
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardCreatePortMirroringPage");
            }
        }

        /// <summary>
        /// These three checks return true unconditionally, so leaving the page never depends on the
        /// state of the tables.
        /// </summary>
        public override bool IsSuccess()
        {
            return true;
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Order matters: Init must run before FillOwnersTable, because the node setter triggered
        /// there writes into the collections.
        /// </summary>
        public override void LoadPage()
        {
            this.Init();
            this.FillOwnersTable();
        }

        /// <summary>
        /// Clears the wait cursor that NextPage and PrevPage set, once the page is shown.
        /// </summary>
        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
            this.Loaded = true;
        }

        /// <summary>
        /// The wait cursor stays until Mouse.OverrideCursor is reset, as PageLoaded does.
        /// </summary>
        public override void NextPage()
        {
            // show busy indicator
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override void PrevPage()
        {
            // show busy indicator
            Mouse.OverrideCursor = Cursors.Wait;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Creates new empty collections on every load, dropping all rows from an earlier visit.
        /// </summary>
        private void Init()
        {
            this.AvailableOwners = new ObservableCollection<Address>();
            this.DestinationTable = new ObservableCollection<ElementRowTag>();
            this.SourceTable = new ObservableCollection<ComboBoxRowTag>();
            this.SessionTable = new ObservableCollection<ElementRowTag>();
            this.SessionSelection = new ObservableCollection<ElementRowTag>();
        }

        /// <summary>
        /// Sends the getAvailableNodes step. If it fails, AvailableOwners stays empty and no node
        /// is selected. On success the first node, or null for an empty list, goes through the
        /// SelectedInterfaceModule setter, which builds the other tables.
        /// </summary>
        private void FillOwnersTable()
        {
            MethodResult result;
            
            PortMirroringDataHandler handler = new PortMirroringDataHandler(this.ItsGuiWizard.WizardData);
            handler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.getAvailableNodes;
            
            WCFWizardData wfcWizardData = Statics.ItsIModel.WizardStep(handler.WizardData, out result);
            if (!result.Success)
            {
                return;
            }

            this.ItsGuiWizard.WizardData = wfcWizardData;
            handler.LoadWizardData(wfcWizardData);

            foreach (var nodeAddress in handler.AvailableNodes)
            {
                this.AvailableOwners.Add(nodeAddress);
            }
            this.SelectedInterfaceModule = this.AvailableOwners.FirstOrDefault();
        }

        /// <summary>
        /// Runs two steps in sequence, retrieveCurrentConfiguration and then
        /// getAvailableDestinationPorts, for the selected node. If either step fails, the method
        /// returns before touching the table, leaving whatever rows were there.
        /// </summary>
        private void FillDestinationTable()
        {
            MethodResult result;
            var handler = new PortMirroringDataHandler(this.ItsGuiWizard.WizardData);
            
            handler.SelectedNode = this.SelectedInterfaceModule;
            handler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.retrieveCurrentConfiguration;

            WCFWizardData wfcWizardData = Statics.ItsIModel.WizardStep(handler.WizardData, out result);
            if (!result.Success)
            {
                return;
            }

            this.ItsGuiWizard.WizardData = wfcWizardData;
            handler.LoadWizardData(wfcWizardData);

            // Built again so the second step starts from the data returned by the first.
            handler = new PortMirroringDataHandler(this.ItsGuiWizard.WizardData);
            handler.SelectedNode = this.SelectedInterfaceModule;
            handler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.getAvailableDestinationPorts;

            wfcWizardData = Statics.ItsIModel.WizardStep(handler.WizardData, out result);
            if (!result.Success)
            {
                return;
            }

            this.ItsGuiWizard.WizardData = wfcWizardData;
            handler.LoadWizardData(wfcWizardData);

            // Rows are appended in list order, with a parent row inserted the first time its
            // parent is met. Example: ports A1, B1, A2 (A and B being parents) give the rows A,
            // A1, B, B1, A2.
            this.DestinationTable.Clear();
            this.destinationPorts.Clear();
            foreach (var addr in handler.AvailableDestinationPorts)
            {
                // Addresses that do not resolve to a configured Port add no row.
                var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(addr);
                if (port != null)
                {
                    IElement parentElement = port.Parent;

                    ElementRowTag parentRowTag;
                    if (!destinationPorts.ContainsKey(parentElement))
                    {
                        parentRowTag = new ElementRowTag(parentElement, null, false, false, string.Empty, string.Empty);
                        destinationPorts.Add(parentElement, parentRowTag);
                        this.DestinationTable.Add(parentRowTag);
                    }
                    else
                    {
                        parentRowTag = destinationPorts[parentElement];
                    }

                    // Parent rows are made three-state and disabled so that only port rows can be
                    // checked; this is reapplied for every child port.
                    parentRowTag.ElementSelected = false;
                    parentRowTag.ElementSelectedEnable = false;
                    parentRowTag.ElementSelectedThreestate = true;

                    var portElement = new ElementRowTag(port, parentElement, false, false, string.Empty, string.Empty);
                    portElement.SelectCommand = SelectDestinationCommand;
                    // Dictionary.Add throws on a key already present, so each port address is
                    // expected only once in AvailableDestinationPorts.
                    this.destinationPorts.Add(port, portElement);
                    this.DestinationTable.Add(portElement);
                }
            }
        }

        /// <summary>
        /// Builds the source table for the checked destination port. It reads the current
        /// configuration and, if no session targets that port yet, sends the
        /// selectedDestinationPort step. It then takes the matching session as the active one,
        /// fetches the available source ports, and preselects each port's direction from the
        /// retrieved session.
        /// </summary>
        private void FillSourceTable()
        {
            MethodResult result;
            //first handle source table
            var handler = new PortMirroringDataHandler(this.ItsGuiWizard.WizardData);

            handler.SelectedDestinationPort = this.SelectedDestinationPort;
            handler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.retrieveCurrentConfiguration;

            WCFWizardData wfcWizardData = Statics.ItsIModel.WizardStep(handler.WizardData, out result);
            if (!result.Success)
            {
                return;
            }

            this.ItsGuiWizard.WizardData = wfcWizardData;
            handler.LoadWizardData(wfcWizardData);

            // The session lookup compares destination addresses with object.Equals, which also
            // matches when both are null.
            bool activeSessionExists = handler.SessionElements.Any(v => object.Equals(v.DestinationPort, this.SelectedDestinationPort));

            if (!activeSessionExists)
            {
                handler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.selectedDestinationPort;
                wfcWizardData = Statics.ItsIModel.WizardStep(handler.WizardData, out result);

                if (!result.Success)
                {
                    return;
                }

                this.ItsGuiWizard.WizardData = wfcWizardData;
                handler.LoadWizardData(wfcWizardData);
            }

            handler.ActiveSession = handler.SessionElements.FirstOrDefault(v => object.Equals(v.DestinationPort, this.SelectedDestinationPort));

            // Returning here skips the Clear below, so the source rows from an earlier destination
            // remain.
            if (handler.ActiveSession == null)
            {
                return;
            }

            handler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.getAvailableSourcePorts;
            wfcWizardData = Statics.ItsIModel.WizardStep(handler.WizardData, out result);
            if (!result.Success)
            {
                return;
            }

            this.ItsGuiWizard.WizardData = wfcWizardData;
            handler.LoadWizardData(wfcWizardData);

            // Rebuilt with the same parent grouping as the destination table; every port row
            // starts at the empty direction entry.
            this.SourceTable.Clear();
            this.sourcePorts.Clear();
            foreach (var addr in handler.AvailableSourcePorts)
            {
                var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(addr);

                if (port != null)
                {
                    IElement parentElement = port.Parent;

                    ComboBoxRowTag parentRowTag;

                    if (!sourcePorts.ContainsKey(parentElement))
                    {
                        parentRowTag = new ComboBoxRowTag(parentElement, null, null);
                        sourcePorts.Add(parentElement, parentRowTag);
                        this.SourceTable.Add(parentRowTag);
                    }
                    else
                    {
                        parentRowTag = sourcePorts[parentElement];
                    }

                    parentRowTag.ElementSelected = false;
                    parentRowTag.ElementSelectedEnable = false;

                    var sourceElement = new ComboBoxRowTag(port, parentElement, this.comboBoxList);
                    sourceElement.SelectedIndexChangedCommand = SelectedIndexChangedCommand;
                    sourceElement.SelectedValue = comboBoxList[0];
                    this.SourceTable.Add(sourceElement);
                }
            }

            // The preselection uses RetrievedSessionElements rather than SessionElements, matching
            // on the checked destination port.
            var currentSession = handler.RetrievedSessionElements.FirstOrDefault(s => object.Equals(s.DestinationPort, this.selectedDestinationPort));
            if (currentSession == null)
            {
                return;
            }

            // Ingress-only ports get Rx (index 1). A port that was not offered as a source is
            // appended, with its parent row added first if that parent has no row yet.
            foreach (Address a in currentSession.IngressPorts.Except(currentSession.EgressPorts))
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(a);
                if (port != null)
                {
                    if (!this.SourceTable.Any(t => t.ItsElement.Equals(port)))
                    {
                        IElement parentElement = port.Parent;

                        if (!this.sourcePorts.ContainsKey(parentElement))
                        {
                            ComboBoxRowTag portElement = new ComboBoxRowTag(parentElement, null, null);
                            this.sourcePorts.Add(parentElement, portElement);
                            this.SourceTable.Add(portElement);
                        }

                        var sourceElement = new ComboBoxRowTag(port, parentElement, this.comboBoxList);
                        sourceElement.SelectedIndex = 1;
                        sourceElement.SelectedIndexChangedCommand = SelectedIndexChangedCommand;
                        this.SourceTable.Add(sourceElement);
                    }

                    // Runs for every resolved port, so rows built in the loop above also end at
                    // index 1.
                    this.SourceTable.First(t => t.ItsElement.Equals(port)).SelectedIndex = 1;
                }
            }

            // Egress-only ports get Tx (index 2). Rows appended here are not preceded by a new
            // parent row.
            foreach (Address a in currentSession.EgressPorts.Except(currentSession.IngressPorts))
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(a);
                if (port != null)
                {
                    if (!this.SourceTable.Any(t => t.ItsElement.Equals(port)))
                    {

                        var sourceElement = new ComboBoxRowTag(port, port.Parent, this.comboBoxList);
                        sourceElement.SelectedIndex = 2;
                        sourceElement.SelectedIndexChangedCommand = SelectedIndexChangedCommand;
                        this.SourceTable.Add(sourceElement);

                    }

                    this.SourceTable.First(t => t.ItsElement.Equals(port)).SelectedIndex = 2;
                }
            }

            // Ports in both sets get Rx/Tx (index 3). Example: ingress {P2, P3} and egress {P3,
            // P4} leave P2 at Rx, P4 at Tx and P3 at Rx/Tx.
            foreach (Address a in currentSession.EgressPorts.Intersect(currentSession.IngressPorts))
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(a);
                if (port != null)
                {
                    if (!this.SourceTable.Any(t => t.ItsElement.Equals(port)))
                    {
                        var sourceElement = new ComboBoxRowTag(port, port.Parent, this.comboBoxList);
                        sourceElement.SelectedIndex = 3;
                        sourceElement.SelectedIndexChangedCommand = SelectedIndexChangedCommand;
                        this.SourceTable.Add(sourceElement);

                    }

                    this.SourceTable.First(t => t.ItsElement.Equals(port)).SelectedIndex = 3;
                }
            }
        }

        /// <summary>
        /// Lists every session of the selected node. The table is cleared before the model call, so
        /// a failed retrieveCurrentConfiguration step leaves it empty.
        /// </summary>
        private void FillRulesTable()
        {
            this.SessionTable.Clear();

            MethodResult result;

            var handler = new PortMirroringDataHandler(this.ItsGuiWizard.WizardData);
            handler.SelectedNode = this.selectedInterfaceModule;
            handler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.retrieveCurrentConfiguration;

            WCFWizardData wfcWizardData = Statics.ItsIModel.WizardStep(handler.WizardData, out result);
            if (!result.Success)
            {
                return;
            }

            this.ItsGuiWizard.WizardData = wfcWizardData;
            handler.LoadWizardData(wfcWizardData);

            foreach (SessionObject session in handler.SessionElements)
            {
                // Sessions without a destination port produce no rows.
                if (session?.DestinationPort != null)
                {
                    var sessionElement = Statics.ItsIModel.ModelGetConfiguredElement<Port>(session.DestinationPort);
                    var destinationRow = new ElementRowTag(sessionElement, null, false, false, string.Empty, string.Empty);
                    // DeleteRule turns ElementDisplayName back into an Address, so this text must
                    // be something Address.FromString can parse.
                    destinationRow.ElementDisplayName = sessionElement.ToString();
                    this.SessionTable.Add(destinationRow);
                    foreach (Address a in session.IngressPorts)
                    {
                        var ingressRow = new ElementRowTag(Statics.ItsIModel.ModelGetConfiguredElement<Port>(a), sessionElement, false, false, string.Empty, string.Empty);
                        ingressRow.ElementDisplayName = a.ToString();
                        // Example: a session to P1 with ingress {P2, P3} and egress {P3, P4} gives
                        // the rows P1, P2 Rx, P3 Rx/Tx, P4 Tx.
                        if (session.EgressPorts.Contains(a))
                        {
                            ingressRow.ElementExtraInfo = comboBoxList[3];
                        }
                        else
                        {
                            ingressRow.ElementExtraInfo = comboBoxList[1];
                        }

                        this.SessionTable.Add(ingressRow);
                    }

                    // Egress ports that are also ingress ports were already listed as Rx/Tx, so
                    // only egress-only ports get a Tx row.
                    foreach (Address a in session.EgressPorts)
                    {
                        if (!session.IngressPorts.Contains(a))
                        {
                            var egressRow = new ElementRowTag(Statics.ItsIModel.ModelGetConfiguredElement<Port>(a), sessionElement, false, false, string.Empty, string.Empty);
                            egressRow.ElementDisplayName = a.ToString();
                            egressRow.ElementExtraInfo = comboBoxList[2];
                            this.SessionTable.Add(egressRow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException when the sender is a ListViewItemViewModel but not
        /// an ElementListViewItemViewModel.
        /// </summary>
        private void ListViewControlViewModelItemChecked(object sender, EventArgs e)
        {
            var elementItem = sender as ListViewItemViewModel;
            if (elementItem != null)
            {
                this.UpdateListViewChecks((ElementListViewItemViewModel)elementItem, true);
            }
        }

        /// <summary>
        /// Same path as the checked handler, with the destination cleared instead of set.
        /// </summary>
        private void ListViewControlViewModelItemUnChecked(object sender, EventArgs e)
        {
            var elementItem = sender as ListViewItemViewModel;
            if (elementItem != null)
            {
                this.UpdateListViewChecks((ElementListViewItemViewModel)elementItem, false);
            }
        }

        /// <summary>
        /// Shows the wait cursor for the duration of the using block. Type.IsSubclassOf is false
        /// for the Port type itself, so only elements of types derived from Port are handled. The
        /// destination is set or cleared on a fresh handler and its ActiveSession; no wizard step
        /// is sent from here.
        /// </summary>
        private void UpdateListViewChecks(ElementListViewItemViewModel listViewItemViewModel, bool isChecked)
        {
            MethodResult handleMethodResult = new MethodResult(MethodResult.OK);

            using (new OverrideCursor(Cursors.Wait))
            {
                if (listViewItemViewModel.Element.GetType().IsSubclassOf(typeof(Port)))
                {
                    var port = listViewItemViewModel.Element as Port;
                    var handler = new PortMirroringDataHandler(this.ItsGuiWizard.WizardData);
                    if (isChecked)
                    {
                        handler.SetSelectedDestinationPort(port.ElementAddress, handler.ActiveSession, ref handleMethodResult);
                    }
                    else
                    {
                        handler.SetSelectedDestinationPort(null, handler.ActiveSession, ref handleMethodResult);
                    }
                }
            }
        }

        /// <summary>
        /// Sets every source row, parent rows included, to the empty direction.
        /// </summary>
        private void ResetSourceTable()
        {
            foreach (var row in this.SourceTable)
            {
                row.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Unchecks every destination row.
        /// </summary>
        private void ResetDestinationTable()
        {
            foreach (var row in this.DestinationTable)
            {
                row.ElementSelected = false;
            }
        }

        /// <summary>
        /// True when at least one port row (parent rows fail the PortAddress test) has a non-empty
        /// direction that differs from the rules table.
        /// </summary>
        private bool AnySettings()
        {
            foreach (var row in this.SourceTable)
            {
                if ((row.ItsElement.ElementAddress.AddressType == AddressType.PortAddress) && (row.SelectedIndex > 0) && (this.CheckSourceSettings(row)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A row counts as new when its port has no row in SessionTable, or when some SessionTable
        /// row for that port shows a different direction text. Example: P2 listed as Rx with Rx
        /// chosen gives false; with Tx chosen it gives true. SessionTable covers all sessions of
        /// the node, not only the checked destination's.
        /// </summary>
        private bool CheckSourceSettings(ComboBoxRowTag source)
        {
            bool newEntry = !this.SessionTable.Select(s => s.ItsElement).Contains(source.ItsElement);

            foreach (var sourceRow in this.SessionTable)
            {
                if (sourceRow.ItsElement.Equals(source.ItsElement) && !sourceRow.ElementExtraInfo.Equals(source.SelectedValue))
                {
                    newEntry = true;
                    break;
                }
            }

            return newEntry;
        }

        #endregion

        #region Link Table Commands
        /// <summary>
        /// Created once and shared by every destination port row.
        /// </summary>
        public ICommand SelectDestinationCommand
        {
            get
            {
                if (this.selectDestinationCommand == null)
                {
                    this.selectDestinationCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(this.SelectDestinationCommandExecute);
                }

                return this.selectDestinationCommand;
            }
        }

        /// <summary>
        /// Keeps at most one destination checked. While any row is checked, all rows except the
        /// clicked one are unchecked, and the clicked row's Id becomes the destination before the
        /// source table is built. When no row is checked, the source table is emptied and the
        /// destination cleared.
        /// </summary>
        private void SelectDestinationCommandExecute(object param)
        {
            var rowTag = param as ElementRowTag;
            if (rowTag == null)
            {
                return;
            }

            if (!this.DestinationTable.All(rwtg => rwtg.ElementSelected != true))
            {
                foreach (var row in this.DestinationTable)
                {
                    if (!rowTag.Equals(row))
                    {
                        row.ElementSelected = false;
                    }
                }
                SelectedDestinationPort = Address.FromString(rowTag.Id);
                FillSourceTable();
            }
            else
            {
                SourceTable.Clear();
                SelectedDestinationPort = null;
            }
        }
        #endregion

        #region Rule Commands
        /// <summary>
        /// Enabled through CanAddRule; SelectedIndexChangedCommandExecute asks it to re-evaluate.
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand AddCommand
        {
            get
            {
                return this.addCommand ?? (this.addCommand = new GalaSoft.MvvmLight.Command.RelayCommand(this.AddRule, () => this.CanAddRule));
            }
        }

        /// <summary>
        /// Writes each source row's direction into the active session of a fresh handler and then
        /// sends applyConfiguration.
        /// </summary>
        private void AddRule()
        {
            MethodResult result = MethodResult.OK;
            var handler = new PortMirroringDataHandler(this.ItsGuiWizard.WizardData);
            handler.SelectedDestinationPort = this.SelectedDestinationPort;

            if (handler.SelectedDestinationPort == null)
            {
                return;
            }

            foreach (var row in this.SourceTable)
            {
                Address sourceAddress = row.ItsElement.ElementAddress;
                // The index maps to the changes made: 0 removes the port from both sets, 1 adds it
                // as ingress and drops egress, 2 adds it as egress and drops ingress, 3 adds it to
                // both.
                switch (row.SelectedIndex)
                {
                    case 0:
                        // Membership is checked on the SessionElements entry that GetSessionLike
                        // matches to the active session.
                        if (handler.SessionElements.GetSessionLike(handler.ActiveSession).EgressPorts.Contains(sourceAddress))
                        {
                            handler.RemoveEgressPort(sourceAddress, handler.ActiveSession, ref result);
                        }
                        if (handler.SessionElements.GetSessionLike(handler.ActiveSession).IngressPorts.Contains(sourceAddress))
                        {
                            handler.RemoveIngressPort(sourceAddress, handler.ActiveSession, ref result);
                        }
                        break;
                    case 1:
                        handler.AddIngressPort(row.ItsElement.ElementAddress, handler.ActiveSession, ref result);
                        if (handler.SessionElements.GetSessionLike(handler.ActiveSession).EgressPorts.Contains(sourceAddress))
                        {
                            handler.RemoveEgressPort(sourceAddress, handler.ActiveSession, ref result);
                        }
                        break;
                    case 2:
                        handler.AddEgressPort(row.ItsElement.ElementAddress, handler.ActiveSession, ref result);
                        if (handler.SessionElements.GetSessionLike(handler.ActiveSession).IngressPorts.Contains(sourceAddress))
                        {
                            handler.RemoveIngressPort(sourceAddress, handler.ActiveSession, ref result);
                        }
                        break;
                    case 3:
                        handler.AddIngressPort(row.ItsElement.ElementAddress, handler.ActiveSession, ref result);
                        handler.AddEgressPort(row.ItsElement.ElementAddress, handler.ActiveSession, ref result);
                        break;
                }
            }

            handler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.applyConfiguration;
            // The out parameter replaces the result collected by the add and remove calls above,
            // so only the apply outcome decides which branch runs.
            var wizardData = Statics.ItsIModel.WizardStep(handler.WizardData, out result);
            var caption = GuiTranslation.Translate(this.ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionCreate") + " " + GuiTranslation.Translate("TitleActionResultFailed");

            if (!result.Success)
            {
                DXMessageBox.Show(string.Join(Environment.NewLine, result.ErrorCodes.Select(e => e.ErrorText)),
                        caption,
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Hand);

                // On failure the stored session is swapped for the retrieved copy, or for a new
                // empty SessionObject if none was retrieved.
                var retrievedSession = handler.RetrievedSessionElements.FindSessionLike(handler.ActiveSession);
                if (retrievedSession == null)
                {
                    retrievedSession = new SessionObject();
                }

                SessionObject storedSession = handler.SessionElements.FindSessionLike(handler.ActiveSession);
                if (storedSession != null)
                {
                    handler.SessionElements.Remove(storedSession);
                }
                handler.SessionElements.Add(retrievedSession);
            }
            else
            {
                this.ItsGuiWizard.WizardData = wizardData;
                handler.LoadWizardData(wizardData);
            }

            // Both branches reset the selections and reload the rules table from the model.
            this.ResetRule();
            this.FillRulesTable();
        }

        /// <summary>
        /// Requires a checked destination and at least one direction that differs from the rules
        /// table.
        /// </summary>
        private bool CanAddRule
        {
            get
            {
                return (this.SelectedDestinationPort != null && AnySettings());
            }
        }

        public ICommand SelectedIndexChangedCommand
        {
            get
            {
                return this.selectedIndexChangedCommand ??
                       (this.selectedIndexChangedCommand =
                           new GalaSoft.MvvmLight.Command.RelayCommand<ComboBoxRowTag>(this.SelectedIndexChangedCommandExecute));
            }
        }

        /// <summary>
        /// Only rows that belong to SourceTable and have a non-blank value cause the Add button to
        /// re-evaluate, so picking the empty entry does not trigger it.
        /// </summary>
        private void SelectedIndexChangedCommandExecute(ComboBoxRowTag rowTag)
        {
            if (this.SourceTable.Contains(rowTag))
            {
                if (!string.IsNullOrWhiteSpace(rowTag?.SelectedValue))
                {
                    this.AddCommand.RaiseCanExecuteChanged();
                }
            }
        }


        public ICommand DeleteCommand
        {
            get
            {
                return this.deleteCommand ?? (this.deleteCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() => this.DeleteRule(), () => this.CanDeleteRule));
            }
        }

        /// <summary>
        /// Deletes the first selected rules-table row. A destination row removes its whole session.
        /// A source row removes its port from the session, and the whole session when that leaves
        /// both sets empty. The change is then sent with applyConfiguration.
        /// </summary>
        private void DeleteRule(bool all = false)
        {
            MethodResult result;
            WCFWizardData wizardData;

            var handler = new PortMirroringDataHandler(this.ItsGuiWizard.WizardData);
            var rule = this.SessionSelection.FirstOrDefault();
            if (rule == null)
            {
                return;
            }

            // FillRulesTable gives destination rows no parent, so a null parent marks a
            // whole-session row.
            if (rule.ItsParentElement == null)
            {
                // First throws when no stored session has that destination, so SessionTable rows
                // must stay in step with SessionElements.
                var session = handler.SessionElements.First(s => object.Equals(s.DestinationPort, Address.FromString(rule.ElementDisplayName)));
                handler.SelectedDestinationPort = session.DestinationPort;
                handler.ActiveSession = session;
                handler.RemoveSession(session);
            }
            else
            {
                var session = handler.SessionElements.First(s => object.Equals(s.DestinationPort, Address.FromString(rule.ItsParentElement.ElementAddressName)));
                handler.ActiveSession = session;
                // The port is removed from both sets because one row stands for Rx, Tx or Rx/Tx.
                // Example: ingress {P2, P3} and egress {P3}; deleting P3 leaves one port, so the
                // session stays.
                session.EgressPorts.Remove(Address.FromString(rule.ElementDisplayName));
                session.IngressPorts.Remove(Address.FromString(rule.ElementDisplayName));
                if ((session.IngressPorts.Count + session.EgressPorts.Count) == 0)
                {
                    handler.RemoveSession(session);
                }

                handler.SelectedDestinationPort = session.DestinationPort;
            }

            handler.WizardStep = PortMirroringDataHandler.PortMirroringWizardStep.applyConfiguration;
            wizardData = Statics.ItsIModel.WizardStep(handler.WizardData, out result);

            // A failed apply returns without resetting the selections or reloading the tables.
            if (!result.Success)
            {
                return;
            }

            this.ItsGuiWizard.WizardData = wizardData;
            handler.LoadWizardData(wizardData);

            this.ResetRule();
            this.FillRulesTable();
        }

        /// <summary>
        /// Delete is enabled whenever at least one rules row is selected.
        /// </summary>
        private bool CanDeleteRule
        {
            get
            {
                return (this.SessionSelection.FirstOrDefault() != null);
            }
        }

        public ICommand ResetCommand
        {
            get
            {
                return this.resetCommand ?? (this.resetCommand = new GalaSoft.MvvmLight.Command.RelayCommand(this.ResetRule));
            }
        }

        /// <summary>
        /// Clears the checked destination and rebuilds the destination table for the current node,
        /// then empties the source table and the rules selection. Because DestinationTable is
        /// cleared before FillDestinationTable, a failed fill leaves it empty.
        /// </summary>
        private void ResetRule()
        {
            this.SelectedDestinationPort = null;
            this.DestinationTable.Clear();
            this.FillDestinationTable();
            this.SourceTable.Clear();
            this.SessionSelection.Clear();
        }
        #endregion
    }
}
