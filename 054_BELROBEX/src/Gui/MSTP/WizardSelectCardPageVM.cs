/*
 * Wizard page view model where the user picks services, then picks cards and ports that belong to
 * those services, while a graph view mirrors each choice. On load it fetches the service list on a
 * background worker. The UI-thread completion handler then fills the service table, retrieves the
 * graph and, when modifying an existing configuration, restores earlier selections. Toggling a
 * service updates the data handler and rebuilds the card and port table and the graph. Toggling a
 * card or port updates the data handler, the graph highlight, validity and the visibility of later
 * pages. Selection state is kept in step across row tags, two private lists and the data handler,
 * and every toggle marks the later pages for reload.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using System.Collections.ObjectModel;
using BELROBEX.EvveLia;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using DevExpress.Xpf.Core;
using yWorks.Canvas;
using yWorks.Canvas.Input;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.Model;
using BELROBEX.GUIModel;
using BELROBEX.MSTP.Wizard;

namespace BELROBEX.Gui.MSTP
{
    public class WizardSelectCardPageVM : WizardBasePageViewModel
    {
        #region Members

        private bool expandAllNodes;
        /// <summary>
        /// Result of the last CheckValid; it stays false until loading finishes, so IsValid rejects
        /// the page before then.
        /// </summary>
        private bool isValid;
        /// <summary>
        /// Filled through the ref argument of DoValidStep; PageMessage shows it only while isValid
        /// is false.
        /// </summary>
        private string pageMessage;
        /// <summary>
        /// Cached handler; the DataHandler getter replaces it whenever the wizard's data object
        /// changes.
        /// </summary>
        private MstpDataHandler dataHandler;

        /// <summary>
        /// Maps each listed service element to its row in ServiceElements, so a toggle can keep the
        /// row checkbox in step with serviceSelected.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> serviceRowTags = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Services the user has chosen; membership here decides whether ElementSelected adds or
        /// removes a service.
        /// </summary>
        private readonly List<IElement> serviceSelected = new List<IElement>();
        /// <summary>
        /// Maps every node, card and port shown in CardElements to its row; it is rebuilt by
        /// FillCardPortTable and also used by the graph click handler to find the row for a clicked
        /// port.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();
        /// <summary>
        /// Cards and ports currently selected; InterfaceSelected toggles by membership, and
        /// FillCardPortTable reseeds it from the data handler.
        /// </summary>
        private readonly List<IElement> interfaceSelected = new List<IElement>();

        private ICommand selectCommand;
        private ICommand setCardCommand;
        private ICommand setPortCommand;

        private ICommand selectServiceCommand;
        private ICommand deselectServiceCommand;

        private ICommand selectInterfaceCommand;
        private ICommand deselectInterfaceCommand;

        #endregion Members

        #region Properties

        public MstpDataHandler DataHandler
        {
            get
            {
                // Reference comparison. After Test_RunWorkerCompleted assigns new wizard data, the
                // next access builds a new handler over that object; the "as" cast yields null if
                // the data is not MSTP wizard data.
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new MstpDataHandler(ItsGuiWizard.WizardData as MstpWizardData);
                }

                return dataHandler;
            }
        }

        public IMyGraphBase MyGraphBase { get; private set; }

        /// <summary>
        /// Rows for every service that resolved to a configured element, sorted by name.
        /// </summary>
        public ObservableCollection<ElementRowTag> ServiceElements { get; set; }

        /// <summary>
        /// This class only creates and reads this collection; SelectServices and DeselectServices
        /// act on whatever rows it holds.
        /// </summary>
        public ObservableCollection<ElementRowTag> ServiceElementsSelection { get; set; }

        /// <summary>
        /// Flat list of node, card and port rows; a parent row is always added before its children.
        /// </summary>
        public ObservableCollection<ElementRowTag> CardElements { get; set; }

        /// <summary>
        /// Rows that SelectInterfaces and DeselectInterfaces act on; this class only creates and
        /// reads it.
        /// </summary>
        public ObservableCollection<ElementRowTag> CardElementsSelection { get; set; }

        /// <summary>
        /// Gets or sets the region information used to build the graph.
        /// </summary>
        protected new GuiRegionInfo ItsRegionInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the all nodes should be expanded
        /// </summary>
        public bool ExpandAllNodes
        {
            get
            {
                return this.expandAllNodes;
            }

            set
            {
                this.expandAllNodes = value;
                // Raises the notification even when the value is unchanged, which ExpandTreeViews
                // relies on.
                base.OnPropertyChanged("ExpandAllNodes");
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The graph view model must exist before ConfigureInteraction, which configures its editor
        /// input mode. ItsRegionInfo is used later by the layout event, by loading and by selection
        /// handling.
        /// </summary>
        public WizardSelectCardPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
            MyGraphBase = new GraphDefaultVM(true);
            MyGraphBase.InitGraphModelDone += ServiceGraph_InitGraphModelDone;
            MyGraphBase.LayoutEvent += MyGraphBase_LayoutEvent;

            InitTables();

            ConfigureInteraction();

            ItsRegionInfo = new GuiRegionInfo();
        }

        /// <summary>
        /// Disposes the graph and detaches both handlers. Any exception is logged and not rethrown,
        /// so disposal of the page always completes.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                base.OnDispose();
                MyGraphBase.Dispose();
                MyGraphBase.InitGraphModelDone -= ServiceGraph_InitGraphModelDone;
                MyGraphBase.LayoutEvent -= MyGraphBase_LayoutEvent;
            }
            catch (System.Exception e)
            {
                Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error, "OnDispose {0}: {1}",
                    this.GetType().Name, e.ToString());
            }
        }

        #endregion Constructors

        #region Helpers

        private void InitTables()
        {
            ServiceElements = new ObservableCollection<ElementRowTag>();
            ServiceElementsSelection = new ObservableCollection<ElementRowTag>();

            CardElements = new ObservableCollection<ElementRowTag>();
            CardElementsSelection = new ObservableCollection<ElementRowTag>();
        }

        /// <summary>
        /// Clears the card table and both selection lists and removes the graph model. The service
        /// table is cleared later, in Test_RunWorkerCompleted, just before it is refilled.
        /// </summary>
        private void ClearPage()
        {
            CardElements.Clear();
            CardElementsSelection.Clear();
            elementRowTag.Clear();
            serviceSelected.Clear();
            interfaceSelected.Clear();

            MyGraphBase.RemoveGraphModel();
        }

        /// <summary>
        /// Once the graph model is ready, the editor input mode is added to the control so that
        /// clicks reach ClickInputMode_Clicked. Errors are shown in a message box and also logged.
        /// </summary>
        private void ServiceGraph_InitGraphModelDone(object sender, System.EventArgs e)
        {
            try
            {
                MyGraphBase.ItsGraphControl.InputModes.Add(MyGraphBase.EditorInputMode);

                ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name));
            }
            catch (System.Exception ex)
            {
                DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        private void MyGraphBase_LayoutEvent(object sender, System.EventArgs e)
        {
            ItsRegionInfo.LayoutGraph();
        }

        /// <summary>
        /// Toggles the row of a port clicked in the graph. A back-end port is mapped to its parent
        /// element, so the click acts on that parent's row. Rows that are disabled, or that have no
        /// entry in elementRowTag, ignore the click.
        /// </summary>
        private void ClickInputMode_Clicked(object sender, ClickEventArgs e)
        {
            IPort port = MyGraphBase.EditorInputMode.FindItem(e.Location, GraphItemTypes.Port) as IPort;

            if (port == null)
            {
                return;
            }

            ModelItemTag pTag = port.Tag as ModelItemTag;
            if (pTag != null && pTag.ItsElement != null)
            {
                IElement elem = pTag.ItsElement;
                Port p = pTag.ItsElement as Port;
                if (p != null && p.IsBackEndPort())
                {
                    elem = p.Parent;
                }

                if (elementRowTag.ContainsKey(elem))
                {
                    ElementRowTag et = elementRowTag[elem];
                    if (et != null && et.ElementSelectedEnable)
                    {
                        // The flip is then repeated by InterfaceSelected, driven by
                        // interfaceSelected membership. Example: a clicked port that is not
                        // selected flips to true, SetPort runs, the port is not in the list, so
                        // the row is set true again and the port is added.
                        et.ElementSelected = !et.ElementSelected;
                        et.SelectCommand.Execute(et);
                    }
                }
            }
        }

        #endregion Helpers

        #region Wizard Implementation

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardRingProtectionConfigRegionPage", ModuleType.Wizard);
            }
        }

        /// <summary>
        /// Two conditions must hold: the last validation step succeeded, and at least one row in
        /// CardElements, card or port, is checked.
        /// </summary>
        public override bool IsValid()
        {
            if (!isValid)
            {
                return false;
            }

            return CardElements.Any(e => e.ElementSelected == true);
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

        /// <summary>
        /// IsSuccess
        /// </summary>
        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Page got selected from within the wizard
        /// </summary>
        public override void LoadPage()
        {
            // A page whose content is already loaded only resets the grid, keeping the user's
            // choices. Otherwise a wait cursor is shown, which PageLoaded clears, the page is
            // emptied and the service fetch starts.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                ResetGrid();
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;

            ClearPage();

            FillServiceList();
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Called if the next button is executed.
        /// </summary>
        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Called if the previous button is executed.
        /// </summary>
        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override bool PageHandlesRefreshGrid()
        {
            return true;
        }

        /// <summary>
        /// Builds visibility for the later pages, covering only pages defined in this wizard. Only
        /// selected interface modules count; selected ports alone do not. Example: one module
        /// selected with CIST true gives a hidden VLAN page and a visible MSTP configuration page.
        /// With no module selected, both pages are hidden.
        /// </summary>
        public override Dictionary<int, PageVisibility> GetPageChanges()
        {
            var res = new Dictionary<int, PageVisibility>();

            bool hasInterface = (DataHandler.SelectedInterfaceModules).Any();

            if (ItsGuiWizard.XTranWizardPageDefinitions.ContainsKey(typeof(WizardSelectVlanPageVM).Name))
            {
                if (hasInterface && !DataHandler.CIST)
                {
                    res.Add(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectVlanPageVM).Name), PageVisibility.Visible);
                }
                else
                {
                    res.Add(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectVlanPageVM).Name), PageVisibility.Hidden);
                }
            }

            if (ItsGuiWizard.XTranWizardPageDefinitions.ContainsKey(typeof(WizardConfigMstpPageVM).Name))
            {
                if (hasInterface)
                {
                    res.Add(ItsGuiWizard.GetWizardPageNumber(typeof(WizardConfigMstpPageVM).Name), PageVisibility.Visible);
                }
                else
                {
                    res.Add(ItsGuiWizard.GetWizardPageNumber(typeof(WizardConfigMstpPageVM).Name), PageVisibility.Hidden);
                }
            }

            return res;
        }

        #endregion Wizard Implementation

        #region Commands

        /// <summary>
        /// Bound to service rows; each execution toggles one service and rebuilds the card table
        /// and the graph.
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                if (selectCommand == null)
                {
                    selectCommand = new RelayCommand<object>((param) =>
                    {
                        SelectCommandExecute(param);
                    });
                }

                return selectCommand;
            }
        }

        private void SelectCommandExecute(object param)
        {
            ElementRowTag row = param as ElementRowTag;

            if (row == null || row.ItsElement == null)
            {
                return;
            }

            ElementSelected(row.ItsElement);
        }

        public ICommand SetCardCommand
        {
            get
            {
                return setCardCommand ?? (setCardCommand = new RelayCommand<object>((param) => { SetCard(param); }));
            }
        }

        /// <summary>
        /// Toggles a card, revalidates, and recomputes later page visibility, because
        /// GetPageChanges depends on the selected interface modules.
        /// </summary>
        private void SetCard(object param)
        {
            ElementRowTag row = param as ElementRowTag;

            if (row == null || row.ItsElement == null)
            {
                return;
            }

            InterfaceSelected(row.ItsElement);

            CheckValid();

            PagesVisibilityChange();
        }

        public ICommand SetPortCommand
        {
            get
            {
                return setPortCommand ?? (setPortCommand = new RelayCommand<object>((param) => { SetPort(param); }));
            }
        }

        /// <summary>
        /// Toggles a port and revalidates; page visibility is left alone because GetPageChanges
        /// does not look at ports.
        /// </summary>
        private void SetPort(object param)
        {
            ElementRowTag row = param as ElementRowTag;

            if (row == null || row.ItsElement == null)
            {
                return;
            }

            InterfaceSelected(row.ItsElement);

            CheckValid();
        }

        public ICommand SelectServiceCommand
        {
            get
            {
                return selectServiceCommand ?? (selectServiceCommand = new RelayCommand(() => { SelectServices(); },
                    () => { return CanSelectOrDeselectNode; }));
            }
        }

        private bool CanSelectOrDeselectNode
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Passes false to ElementSelected so that a single UpdateTableAndGraph runs at the end.
        /// Example: three highlighted rows with one already selected cause two toggles and one
        /// rebuild.
        /// </summary>
        private void SelectServices()
        {
            foreach (ElementRowTag rt in ServiceElementsSelection)
            {
                if (rt.ItsElement != null && !serviceSelected.Contains(rt.ItsElement))
                {
                    ElementSelected(rt.ItsElement, false);
                }
            }

            UpdateTableAndGraph();
        }

        public ICommand DeselectServiceCommand
        {
            get
            {
                return deselectServiceCommand ?? (deselectServiceCommand = new RelayCommand(() => { DeselectServices(); },
                    () => { return CanSelectOrDeselectNode; }));
            }
        }

        /// <summary>
        /// Toggles off only the highlighted services that are currently selected, then rebuilds
        /// once.
        /// </summary>
        private void DeselectServices()
        {
            foreach (ElementRowTag rt in ServiceElementsSelection)
            {
                if (rt.ItsElement != null && serviceSelected.Contains(rt.ItsElement))
                {
                    ElementSelected(rt.ItsElement, false);
                }
            }

            UpdateTableAndGraph();
        }

        public ICommand SelectInterfaceCommand
        {
            get
            {
                return selectInterfaceCommand ?? (selectInterfaceCommand = new RelayCommand(() => { SelectInterfaces(); },
                    () => { return CanSelectInterface; }));
            }
        }

        private bool CanSelectInterface
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Node header rows have ElementSelectedVisible false, so they are skipped. Disabled rows
        /// and rows that are already selected are also skipped.
        /// </summary>
        private void SelectInterfaces()
        {
            foreach (ElementRowTag rt in CardElementsSelection)
            {
                if (rt.ElementSelectedEnable && rt.ElementSelectedVisible && rt.ItsElement != null &&
                    !interfaceSelected.Contains(rt.ItsElement))
                {
                    InterfaceSelected(rt.ItsElement);
                }
            }

            CheckValid();

            PagesVisibilityChange();
        }

        public ICommand DeselectInterfaceCommand
        {
            get
            {
                return deselectInterfaceCommand ?? (deselectInterfaceCommand = new RelayCommand(() => { DeselectInterfaces(); },
                    () => { return CanSelectInterface; }));
            }
        }

        /// <summary>
        /// Deselects only the visible, enabled rows that are currently selected, then revalidates
        /// once and updates page visibility once.
        /// </summary>
        private void DeselectInterfaces()
        {
            foreach (ElementRowTag rt in CardElementsSelection)
            {
                if (rt.ElementSelectedEnable && rt.ElementSelectedVisible && rt.ItsElement != null &&
                    interfaceSelected.Contains(rt.ItsElement))
                {
                    InterfaceSelected(rt.ItsElement);
                }
            }

            CheckValid();

            PagesVisibilityChange();
        }

        #endregion Commands

        #region Graph

        /// <summary>
        /// Nothing in the graph can be clicked, selected or moved through the normal editor
        /// handling; the only interaction is the click hook below. The port highlight follows the
        /// pointer, and node selection visuals are hidden. The cast assumes the editor input mode
        /// is a MainInputMode.
        /// </summary>
        private void ConfigureInteraction()
        {
            MyGraphBase.ViewIsChecked = true;

            MyGraphBase.EditorInputMode.ClickableItems = GraphItemTypes.None;
            MyGraphBase.EditorInputMode.SelectableItems = GraphItemTypes.None;
            MyGraphBase.EditorInputMode.MovableItems = GraphItemTypes.None;

            MyGraphBase.EditorInputMode.NavigationInputMode.AutoGroupNodeAlignmentPolicy = NodeAlignmentPolicy.Mixed;
            MyGraphBase.ItsGraphVM.GetDecorator().PortDecorator.HighlightDecorator.SetImplementation(new PortHighlightFollowMeInstaller());

            MyGraphBase.ItsGraphVM.GetDecorator().NodeDecorator.SelectionDecorator.HideImplementation();

            ((MainInputMode)MyGraphBase.EditorInputMode).ClickInputMode.Clicked += new System.EventHandler<ClickEventArgs>(ClickInputMode_Clicked);
        }

        #endregion Graph

        #region Database Interaction

        /// <summary>
        /// The model call runs off the UI thread. RunWorkerCompleted is raised on the UI thread,
        /// where the busy indicator shown here is removed.
        /// </summary>
        private void FillServiceList()
        {
            ShowBusyIndicator();

            var worker = new BackgroundWorker();
            worker.DoWork += Test_DoWork;
            worker.RunWorkerCompleted += Test_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a worker thread, so it only calls the model and hands the result back through
        /// e.Result, without touching the bound collections. The step is set to GetServices before
        /// the wizard data is sent, so the model call returns data for that step.
        /// </summary>
        private void Test_DoWork(object sender, DoWorkEventArgs e)
        {
            DataHandler.WizardStep = MstpDataHandler.WizardSteps.GetServices;
            MethodResult result;
            WCFWizardData tmpFeatureData = GUIModel.Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);

            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error,
                    "Mstp Wizard GetAvailableServices step failure: {0}.", result.Errors[0].ErrorText);
                return;
            }

            e.Result = new BWWizardDataResultEventArgs(tmpFeatureData, result);
        }

        private void LoopingMethod(string test)
        {
            for (int i = 0; i < 10; i++)
            {
                BusyIndicatorBusyContent = test + " / " + i.ToString();
                System.Threading.Thread.Sleep(100);
            }
        }

        private void Test_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This runs on the UI thread after the worker ends. If the step failed, e.Result was
            // never set, so result is null and the page stays empty; the busy indicator is then
            // removed and the page stays not loaded, so the next visit fetches again.
            string msg1 = GuiTranslation.Translate("CommonLoadingTable", ModuleType.Wizard);
            // SetGrid receives the text of each loading stage in turn; while rows are added, the
            // running count is appended, so the third row gives the stage text followed by 3.
            SetGrid(msg1);

            var result = e.Error == null ? e.Result as BWWizardDataResultEventArgs : null;
            if (result == null || !result.Result.Success)
            {
                RemoveBusyIndicator();
                return;
            }

            // The DataHandler access below sees a different WizardData object, so a fresh handler
            // is built and then loaded from the new data.
            ItsGuiWizard.WizardData = result.OutData;
            DataHandler.LoadWizardData(ItsGuiWizard.WizardData);

            serviceRowTags.Clear();
            ServiceElements.Clear();

            // Only services that resolve to configured model elements are listed; the rest are
            // silently left out.
            var servicesList = new List<IElement>();
            foreach (var mstpService in DataHandler.Services)
            {
                GUIModel.Service s = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(mstpService.Address);
                if (s != null)
                {
                    servicesList.Add(s);
                }
            }

            servicesList.Sort(Statics.ElementNameCompare);

            foreach (IElement elem in servicesList)
            {
                // Service rows use SelectCommand, so checking a row goes through ElementSelected.
                var row = new ElementRowTag(elem, null, false, false);
                row.SelectCommand = SelectCommand;
                serviceRowTags.Add(elem, row);

                ServiceElements.Add(row);
                SetGrid(msg1 + ServiceElements.Count);
            }

            string msg2 = GuiTranslation.Translate("CommonLoadingGraph", ModuleType.Wizard);
            SetGrid(msg2);

            // The graph is retrieved after the service table is built, and then the row enable
            // flags are pushed into it.
            ItsRegionInfo.RetrieveGraph(MyGraphBase, ItsGuiWizard.WizardData);

            string msg3 = GuiTranslation.Translate("CommonLoadingSettings", ModuleType.Wizard);
            SetGrid(msg3);

            EnableElements();

            // Earlier choices are restored directly into serviceSelected and the row checkboxes,
            // without calling ElementSelected. As a result nothing is re-added to the data
            // handler, which already holds these services, and no later page is reset. A single
            // rebuild then derives the card table from the selected services.
            if (ItsGuiWizard.ModifyAction)
            {
                foreach (Address s in DataHandler.SelectedServices)
                {
                    GUIModel.Service service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(s);
                    if (service != null)
                    {
                        serviceSelected.Add(service);
                        if (serviceRowTags.ContainsKey(service))
                        {
                            serviceRowTags[service].ElementSelected = true;
                        }
                    }
                }

                UpdateTableAndGraph();
            }

            // Raised explicitly so that views bound to the property see the refilled collection.
            OnPropertyChanged("ServiceElements");

            string msg4 = GuiTranslation.Translate("CommonLoadingChecking", ModuleType.Wizard);
            SetGrid(msg4);

            // Validation runs before the page is marked loaded, so IsValid reflects the restored
            // state.
            CheckValid();

            RemoveBusyIndicator();

            // Once marked loaded, a later LoadPage only resets the grid and no longer refetches.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
        }

        /// <summary>
        /// Toggles one service. Membership in serviceSelected decides the direction, and the row
        /// checkbox, the list and the data handler are changed together. With updateTableAndGraph
        /// false the caller must rebuild. Later pages are always marked for reload.
        /// </summary>
        private void ElementSelected(IElement element, bool updateTableAndGraph = true)
        {
            MethodResult result = MethodResult.OK;

            if (serviceSelected.Contains(element))
            {
                if (serviceRowTags.ContainsKey(element))
                {
                    serviceRowTags[element].ElementSelected = false;
                }

                serviceSelected.Remove(element);
                DataHandler.RemoveService(element.ElementAddress, ref result);
            }
            else
            {
                if (serviceRowTags.ContainsKey(element))
                {
                    serviceRowTags[element].ElementSelected = true;
                }

                serviceSelected.Add(element);
                DataHandler.AddService(element.ElementAddress, ref result);
            }

            if (updateTableAndGraph)
            {
                UpdateTableAndGraph();
            }

            ReloadOtherPages();
        }

        /// <summary>
        /// The table is filled first because RedrawGraph calls EnableElements, which reads the
        /// enable flags of the rows just built.
        /// </summary>
        private void UpdateTableAndGraph()
        {
            FillCardPortTable();
            RedrawGraph();
            ExpandTreeViews();
        }

        /// <summary>
        /// Toggles a card or port by membership in interfaceSelected. A card address goes to the
        /// interface module list; any other address goes to the port list. SetElement updates the
        /// graph state of the element. Example: an unselected port gets its row checked, is marked
        /// in the graph, is added to the list and then goes to AddL2CPPort.
        /// </summary>
        private void InterfaceSelected(IElement element)
        {
            MethodResult result = MethodResult.OK;

            if (interfaceSelected.Contains(element))
            {
                if (elementRowTag.ContainsKey(element))
                {
                    elementRowTag[element].ElementSelected = false;
                    ItsRegionInfo.SetElement(elementRowTag[element].ItsElement, false, true);
                }

                interfaceSelected.Remove(element);

                if (element.ElementAddress.AddressType == AddressType.CardAddress)
                {
                    DataHandler.RemoveInterfaceModule(element.ElementAddress, ref result);
                }
                else
                {
                    DataHandler.RemoveL2CPPort(element.ElementAddress, ref result);
                }

                // A failure is only logged; the local selection and row state stay changed.
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error,
                        "Mstp Wizard Add/Remove Card failure: {0}.", result.Errors[0].ErrorText);
                }
            }
            else
            {
                if (elementRowTag.ContainsKey(element))
                {
                    elementRowTag[element].ElementSelected = true;
                    ItsRegionInfo.SetElement(elementRowTag[element].ItsElement, true, true);
                }

                interfaceSelected.Add(element);

                if (element.ElementAddress.AddressType == AddressType.CardAddress)
                {
                    DataHandler.AddInterfaceModule(element.ElementAddress, ref result);
                }
                else
                {
                    DataHandler.AddL2CPPort(element.ElementAddress, ref result);
                }

                if (!result.Success)
                {
                    Logging.Write(KnownTracer.GUI, Common.TracingLevel.Error,
                        "Mstp Wizard Add/Remove Card failure: {0}.", result.Errors[0].ErrorText);
                }
            }

            ReloadOtherPages();
        }

        /// <summary>
        /// Rebuilds the table from scratch out of the data handler. Because interfaceSelected is
        /// reseeded from the handler's selected modules and ports, it matches the handler after any
        /// service change.
        /// </summary>
        private void FillCardPortTable()
        {
            CardElements.Clear();
            elementRowTag.Clear();
            interfaceSelected.Clear();

            // Without a selected service, the table stays empty and no interface is selected.
            if (DataHandler.SelectedServices.Count == 0)
            {
                return;
            }

            foreach (Address servAddress in DataHandler.SelectedServices)
            {
                // Each available element is resolved both as a card and as a port. A parent row is
                // added once, ahead of its children, so the flat list reads parent first. Example:
                // a card on a node gives a node header row and then a card row checked from
                // SelectedInterfaceModules and enabled by Available.
                foreach (MstpServiceElement serviceElement in DataHandler.GetAvailableElementsForService(servAddress))
                {
                    ConfiguredCard confCard = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(serviceElement.Address);
                    if (confCard != null && confCard.Parent != null)
                    {
                        if (!elementRowTag.ContainsKey(confCard.Parent))
                        {
                            AddElementToTableX(confCard.Parent, null, false, false, false);
                        }

                        // The checked state comes from the data handler rather than from
                        // interfaceSelected, which was just cleared.
                        bool selected = DataHandler.SelectedInterfaceModules.Contains(serviceElement.Address);
                        AddElementToTableX(confCard, confCard.Parent, selected, serviceElement.Available, true);

                        if (selected && !interfaceSelected.Contains(confCard))
                        {
                            interfaceSelected.Add(confCard);
                        }
                    }

                    Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(serviceElement.Address);
                    if (port != null && port.Parent != null)
                    {
                        if (!elementRowTag.ContainsKey(port.Parent))
                        {
                            // The port's parent is added as a card row with no checkbox, using its
                            // own parent as the parent element.
                            AddElementToTableX(port.Parent, port.Parent.Parent, false, false, false);
                        }

                        bool selected = DataHandler.SelectedL2CPPorts.Contains(serviceElement.Address);
                        AddElementToTableX(port, port.Parent, selected, serviceElement.Available, true);

                        if (selected && !interfaceSelected.Contains(port))
                        {
                            interfaceSelected.Add(port);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the graph again from the current wizard data and then reapplies each row's
        /// enable flag.
        /// </summary>
        private void RedrawGraph()
        {
            ItsRegionInfo.RetrieveGraph(MyGraphBase, ItsGuiWizard.WizardData);

            EnableElements();
        }

        private void ExpandTreeViews()
        {
            // Setting the value false and then true raises two notifications, so the view expands
            // again even when the value was already true.
            ExpandAllNodes = false;
            ExpandAllNodes = true;
        }

        /// <summary>
        /// Adds one row unless the element already has one. Node rows are headers with no checkbox
        /// and no command. Card rows get SetCardCommand and a checkbox visibility taken from the
        /// argument. Port rows get SetPortCommand and keep the visibility set by the constructor.
        /// Any other address type adds nothing.
        /// </summary>
        private void AddElementToTableX(IElement element, IElement parentElement = null, bool isSelected = false,
            bool isEnabled = true, bool isSelectedVisible = true)
        {
            if (element == null)
            {
                return;
            }

            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    // dummy for parent
                    if (!elementRowTag.ContainsKey(element))
                    {
                        var rtt = new ElementRowTag(element, null, false, false)
                        {
                            ElementSelectedVisible = false
                        };
                        CardElements.Add(rtt);
                        elementRowTag.Add(element, rtt);
                    }
                    break;

                case AddressType.CardAddress:
                    // Module or Stack
                    {
                        if (!elementRowTag.ContainsKey(element))
                        {
                            var rt = new ElementRowTag(element, parentElement, false, false)
                            {
                                ElementSelectedVisible = isSelectedVisible,
                                ElementSelected = isSelected,
                                ElementSelectedEnable = isEnabled
                            };

                            rt.SelectCommand = SetCardCommand;
                            CardElements.Add(rt);
                            elementRowTag.Add(element, rt);
                        }
                    }
                    break;

                case AddressType.PortAddress:
                    // Port
                    {
                        if (!elementRowTag.ContainsKey(element))
                        {
                            var rt = new ElementRowTag(element, parentElement, false, false)
                            {
                                ElementSelected = isSelected,
                                ElementSelectedEnable = isEnabled
                            };

                            rt.SelectCommand = SetPortCommand;
                            CardElements.Add(rt);
                            elementRowTag.Add(element, rt);
                        }
                    }
                    break;
            }
        }

        private void CheckValid()
        {
            // Validate the current configuration
            var tmpRegionWizard = ItsGuiWizard as GuiRegionWizard;
            // When modifying through a region wizard, the region verification step is used;
            // otherwise the wizard is cast to the MSTP wizard and the instance verification step
            // is used. Either way the message comes back through pageMessage.
            if (ItsGuiWizard.ModifyAction && tmpRegionWizard != null)
            {
                isValid = tmpRegionWizard.DoValidStep(
                    MstpDataHandler.WizardSteps.VerifyRegionStep, ref pageMessage, false);
            }
            else
            {
                isValid = (ItsGuiWizard as GuiMstpWizard).DoValidStep(
                    MstpDataHandler.WizardSteps.VerifyMstpInstanceStep, ref pageMessage, false);
            }
        }

        /// <summary>
        /// Returns early when no service information exists yet. Otherwise it pushes every row's
        /// enable flag, header rows included, into the protocol graph.
        /// </summary>
        private void EnableElements()
        {
            if (ItsRegionInfo.GuiServiceInfo == null)
            {
                return;
            }

            foreach (KeyValuePair<IElement, ElementRowTag> kv in elementRowTag)
            {
                ItsRegionInfo.GuiServiceInfo.EnableElementInProtocolGraph(kv.Key, kv.Value.ElementSelectedEnable);
            }
        }

        /// <summary>
        /// Marks the four later pages as not loaded, so that each of them fetches fresh content the
        /// next time it is shown after a selection change.
        /// </summary>
        private void ReloadOtherPages()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardConfigMstpPageVM).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectVlanPageVM).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageVM).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryRegionPageVM).Name), false);
        }

        #endregion Database Interaction
    }
}
