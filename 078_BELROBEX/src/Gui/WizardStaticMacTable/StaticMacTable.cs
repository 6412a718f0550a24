/*
 * Drives a four-page wizard that edits the static MAC table of one port and applies it through the
 * model's wizard steps. GuiStaticMacTableWizard maps each page view model's type name to a page
 * number, creates the initial wizard data and loads the pages and a XAML resource dictionary from
 * the executing assembly. The info page and the load page pass straight through. The MAC table
 * page is the one that works: LoadPage runs the RetrieveStaticMacTableConfig step and fills the
 * grid rows, the commands add, remove or import sticky MACs, and NextPage merges the rows back and
 * runs ApplyStaticMacTableConfig. After each successful step, ItsGuiWizard.WizardData is replaced
 * by the returned object, and the page's DataHandler property then rebuilds its handler around
 * that new object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

using yWorks.Canvas;
using yWorks.Canvas.Input;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI.Model;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.WizardAcl;

using BELROBEX.StaticMacTable.NetworkConfigurator.Wizard;
using BELROBEX.StaticMacTable.NetworkConfigurator.Service;

namespace BELROBEX.Gui.WizardStaticMacTable
{
    #region main class

    public class GuiStaticMacTableWizard : GuiWizard
    {
        #region private constants

        /// <summary>
        /// Passed to the base constructor; the value matches the four entries of
        /// xTranWizardPageDefinitions, so adding or removing a page means changing both.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES      = 4;
        private static readonly int FIRST_MODIFY_PAGE    = 2;

        #endregion

        #region private variables

        /// <summary>
        /// Left empty; the constructor sets WizardUsage to UsedInXtran, and the pages are listed in
        /// xTranWizardPageDefinitions.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>
        {

        };

        /// <summary>
        /// Keys are the view model class names and values are page numbers 1 to 4. The MAC table
        /// page looks itself up with GetWizardPageNumber(GetType().Name), so renaming a view model
        /// class changes its key here.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            {typeof(WizardInfoPageViewModel).Name,        1},
            {typeof(WizardSelectPortViewModel).Name,      2},
            {typeof(WizardStaticMacTableViewModel).Name,  3},
            {typeof(WizardLoadPageViewModel).Name,        4},
        };

        #endregion

        #region public overrides

        public override Dictionary<string, int> FemWizardPageDefinitions { get { return femWizardPageDefinitions; }}
        public override Dictionary<string, int> XTranWizardPageDefinitions { get { return xTranWizardPageDefinitions; } }

        #endregion

        #region public properties

        public List<Address> ChangedElements
        {
            get { return changedElements; }
            set { changedElements = value; }
        }
        /// <summary>
        /// Starts as an empty list, so it is non-null until a caller assigns null through the
        /// setter.
        /// </summary>
        private List<Address> changedElements = new List<Address>();

        #endregion

        #region constructor

        public GuiStaticMacTableWizard(Model owner)
            : base(
                NUMBER_OF_PAGES,
                FIRST_MODIFY_PAGE,
                typeof(NetworkConfigurator.Wizard.StaticMacTableWizard).Name,
                AddressType.ProtocolAddress
                )
        {
            this.WizardUsage        = EnumWizardUsage.UsedInXtran;
            this.WizardCategory     = EnumWizardCategory.eDontCare;

            // This handler is used only to create the initial wizard data for the
            // StaticMacTableWizard type name. The MAC table page builds its own handler around
            // ItsGuiWizard.WizardData.
            var dataHandler = new StaticMacTableWizardDataHandler();
            this.WizardData         = dataHandler.CreateWizardDataForType(typeof(NetworkConfigurator.Wizard.StaticMacTableWizard).Name);
            // The executing assembly is the one compiled from this code, so it contains the page
            // view models named in xTranWizardPageDefinitions.
            this.LoadWizardPages(System.Reflection.Assembly.GetExecutingAssembly());

            // load xaml resource dictionary for the wizard and assign it to the 'WizardPagesCollection' of the base class
            try
            {
                // Builds a relative pack path such as
                // "/A;component/Wizard/RDStaticMacTableWizard.xaml" for an assembly named A. If
                // loading fails, the error is only written to the console and
                // WizardXamlResourceDict stays unassigned.
                string path = "/"
                            + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name
                            + ";component/"
                            + "Wizard/RDStaticMacTableWizard.xaml";
                var resourceDictionary = new ResourceDictionary();
                resourceDictionary.Source = new System.Uri(path, System.UriKind.Relative);
                this.WizardXamlResourceDict = resourceDictionary;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }

        }

        #endregion

        #region public methods

        /// <summary>
        /// RetrieveData does nothing. No data from the ui thread needs to be stored in the wizard base.
        /// </summary>
        /// <returns>Always returns true to tell that nothing went wrong. </returns>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            objectData = null;
            return true; // nothing needs to be stored here
        }

        /// <summary>
        /// Like the overload above, this returns null through the out parameter and reports
        /// success.
        /// </summary>
        public override bool RetrieveData(out WizardDataHandler dataHandler)
        {
            dataHandler = null;
            return true; // nothing needs to be stored here
        }

        public override List<IElement> GetInvolvedElements(
            WCFWizardData objectData)
        {
            // Returns a new empty list whatever objectData contains, so this wizard reports no
            // involved elements.
            return new List<IElement>();
        }

        public override string RetrieveInfoPicture() 
        {
            var assemblyName = System.Reflection.Assembly.GetExecutingAssembly();
            return string.Format(@"pack://application:,,,/{0};Component/Wizard/Pictures/Info.png", assemblyName.GetName().Name);
        }

        public override WizardDataHandler GetDataHandler()
        {
            // Each call returns a new handler built without wizard data. This is unlike the page's
            // DataHandler, which wraps the current ItsGuiWizard.WizardData.
            return new StaticMacTableWizardDataHandler();
        }

        #endregion

        public override string WizardName
        {
            // Derived from the class name. The MAC table page translates this value for its
            // message box headers, so renaming the class changes those translation keys.
            get { return typeof(GuiStaticMacTableWizard).Name; }
        }
    }

    #endregion

    #region WizardInfoPage viewmodel

    /// <summary>
    /// The first page shows only a title and information. It lets the wizard move on in every case.
    /// </summary>
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        #region constructor

        public WizardInfoPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        #endregion

        #region wizard base overrides

        // Here we return always true/success, because we don't want to break off the wizard with 'Finish'.
        // We want this page to do nothing

        public override string DisplayName { get { return GuiTranslation.Translate("TitleWizardInfoPage"); } }
        public override bool IsValid() { return true; }
        public override bool IsPreviousPageValid() { return true; }
        public override bool IsSuccess() { return true; }
        public override void LoadPage() { }
        /// <summary>
        /// Resets the wait cursor that the previous page set in NextPage.
        /// </summary>
        public override void PageLoaded() { Mouse.OverrideCursor = null; }
        /// <summary>
        /// Sets a wait cursor while the next page loads; the MAC table page's PageLoaded clears it
        /// again.
        /// </summary>
        public override void NextPage() { Mouse.OverrideCursor = Cursors.Wait;}

        #endregion
    }

    #endregion

    #region WizardLoadPage view model

    /// <summary>
    /// All behaviour comes from the base load page, given the title translation key and false as
    /// its flag.
    /// </summary>
    public class WizardLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardLoadPageViewModel(GuiWizard gWiz)
            : base(gWiz, "TitleWizardLoadPage", false)
        {
        }
    }

    #endregion

    #region StaticMacTableWizardPage view model

    /// <summary>
    /// View model of the page where the static MAC entries of the selected port are edited in a
    /// grid next to a view-only graph.
    /// </summary>
    public class WizardStaticMacTableViewModel : WizardBasePageViewModel
    {
        #region private constants

        /// <summary>
        /// Both limits are 2000. CanAddMac checks rows on this port against the first, and rows on
        /// this port plus OtherMacsOnNode against the second.
        /// </summary>
        private const int MAXIMUM_MACS_ON_PORT = 2000;
        private const int MAXIMUM_MACS_ON_NODE = 2000;

        #endregion

        #region private variables

        private StaticMacRowTag     macEntryFollowMe;
        private StaticMacTableWizardDataHandler dataHandler;

        private ConfiguredNode      node;
        private Port                port;
        private int                 numberOfStaticMacs; // numberOfStaticMacs from this port
        private int                 numberOfStaticMacsOnNode; // numberOfStaticMacs on this node = numberOfStaticMacs from this port + numberOfStaticMacs from other ports

        #endregion

        #region private properties

        /// <summary>
        /// Starts true and is overwritten by every NextPage call with the apply step's result;
        /// IsSuccess returns it.
        /// </summary>
        private bool success = true;

        private readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();

        #endregion

        #region public properties

        /// <summary>
        /// ReferenceEquals compares object identity. After any assignment of a new WizardData
        /// object, the next access builds a new handler, so code must read DataHandler again after
        /// a step rather than keep a handler in a local variable.
        /// </summary>
        private StaticMacTableWizardDataHandler DataHandler
        {   
                            get
                            {
                                // wizard data may be replaced in ItsGuiWizard during wizard execution => recreate data handler in this case
                                if ((dataHandler == null) || !ReferenceEquals(dataHandler.WizardData, ItsGuiWizard.WizardData))
                                {
                                    dataHandler = new StaticMacTableWizardDataHandler(ItsGuiWizard.WizardData);
                                }
                                return dataHandler;
                            }
        }

        public IMyGraphBase MyGraphBase { get; private set; }

        public GuiStaticMacTableInfo ItsServiceInfo { get; set; }

        public ObservableCollection<StaticMacRowTag> StaticMacTable { get; set; }
        public ObservableCollection<StaticMacRowTag> MacEntrySelection { get; set; }

        /// <summary>
        /// Row that the grid's follow-me selection points at; RemoveMac deletes this row.
        /// </summary>
        public StaticMacRowTag MacEntryFollowMe
        {
            get
            {
                return macEntryFollowMe;
            }

            // Picking the row that is already current keeps it and only clears MacEntrySelection;
            // any other value, null included, replaces it. MacEntrySelection is cleared in both
            // cases, and no property change is raised.
            set
            {
                if ((macEntryFollowMe != null) && (macEntryFollowMe == value))
                {
                    MacEntrySelection.Clear();
                }
                else
                {
                    macEntryFollowMe = value;
                    MacEntrySelection.Clear();
                }
            }
        }

        /// <summary>
        /// The getter formats the port count with the port limit. The setter parses the string with
        /// ToInt and adds OtherMacsOnNode; for example, "30" with 150 other MACs gives a node total
        /// of 180. It then notifies the three properties that depend on these counts.
        /// </summary>
        public string NumberOfStaticMacs
        {
            get
            {
                return string.Format(
                    GuiTranslation.Translate("StaticMacTableNumberOfStaticMacs", ModuleType.Wizard),
                    this.numberOfStaticMacs,
                    MAXIMUM_MACS_ON_PORT);
            }
            set
            {
                this.numberOfStaticMacs = value.ToInt();
                this.numberOfStaticMacsOnNode = DataHandler.OtherMacsOnNode + this.numberOfStaticMacs;

                this.OnPropertyChanged(@"NumberOfStaticMacs");
                this.OnPropertyChanged(@"NumberOfStaticMacsToolTip");
                this.OnPropertyChanged(@"IsTableLimitReached");
            }
        }

        /// <summary>
        /// Shows both counts with both limits, so the node-wide total is visible even though the
        /// main text shows only the port.
        /// </summary>
        public string NumberOfStaticMacsToolTip
        {
            get
            {
                return string.Format(
                    GuiTranslation.Translate("StaticMacTableNumberOfStaticMacsTooltip", ModuleType.Wizard),
                    this.numberOfStaticMacs,
                    MAXIMUM_MACS_ON_PORT,
                    this.numberOfStaticMacsOnNode,
                    MAXIMUM_MACS_ON_NODE);
            }
        }

        /// <summary>
        /// Inverts CanAddMac, so it becomes true once either limit is hit. It refreshes only
        /// through the notification raised by the NumberOfStaticMacs setter.
        /// </summary>
        public bool IsTableLimitReached { get { return !CanAddMac(null); } }
        /// <summary>
        /// Formats MAXIMUM_MACS_ON_PORT even though the text concerns the node; the two limits are
        /// equal.
        /// </summary>
        public string StaticMacTableNodeLimitReached { get { return string.Format(GuiTranslation.Translate("StaticMacTableNodeLimitReached", ModuleType.Wizard), MAXIMUM_MACS_ON_PORT); } }

        /// <summary>
        /// Each command is created on the first read of its property and reused afterwards.
        /// </summary>
        private ICommand addMacCommand = null;
        private ICommand removeMacCommand = null;
        private ICommand importMacsCommand = null;

        #endregion

        #region constructor

        /// <summary>
        /// The graph events are hooked before InitTables and ConfigureInteraction. ItsServiceInfo
        /// is created last, and ServiceGraph_InitGraphModelDone uses it to retrieve and lay out the
        /// graph.
        /// </summary>
        public WizardStaticMacTableViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            this.MyGraphBase = new GraphDefaultVM(true, false);
            this.MyGraphBase.InitGraphModelDone += ServiceGraph_InitGraphModelDone;
            this.MyGraphBase.LayoutEvent += MyGraphBase_LayoutEvent;

            InitTables();

            ConfigureInteraction();

            ItsServiceInfo = new GuiStaticMacTableInfo();
        }

        #endregion

        #region cleaning up

        /// <summary>
        /// Frees all resources.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                // The base is disposed first, then the graph is disposed and its handlers
                // detached. Any exception is logged as a warning and not rethrown.
                base.OnDispose();

                MyGraphBase.Dispose();
                MyGraphBase.InitGraphModelDone -= ServiceGraph_InitGraphModelDone;
                MyGraphBase.LayoutEvent -= MyGraphBase_LayoutEvent;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        #endregion

        #region private methods

        private void InitTables()
        {
            this.StaticMacTable = new ObservableCollection<StaticMacRowTag>();
            this.MacEntrySelection = new ObservableCollection<StaticMacRowTag>();
        }

        /// <summary>
        /// Clears the rows and also removes the graph model.
        /// </summary>
        private void ClearPage()
        {
            elementRowTag.Clear();
            this.StaticMacTable.Clear();
            this.MyGraphBase.RemoveGraphModel();
        }

        /// <summary>
        /// Adds the editor input mode on every InitGraphModelDone, but retrieves and lays out the
        /// graph only while this page's content-loaded flag is unset, and then sets the flag.
        /// LoadPage checks the same flag, so after this handler has run, LoadPage returns early.
        /// </summary>
        private void ServiceGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                this.MyGraphBase.ItsGraphControl.InputModes.Add(this.MyGraphBase.EditorInputMode);
                if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                {
                    return;
                }

                this.ItsServiceInfo.RetrieveGraph(MyGraphBase, ItsGuiWizard.WizardData);

                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
                this.ItsServiceInfo.LayoutGraph();
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and logged; the wizard keeps running without a
                // graph.
                DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        private void MyGraphBase_LayoutEvent(object sender, EventArgs e)
        {
        }

        #endregion

        #region from GuiWizardBasePage

        public override string DisplayName { get { return GuiTranslation.Translate("TitleWizardStaticMacTable", ModuleType.Wizard); } }
        public override bool IsValid() { return true; }
        public override bool IsPreviousPageValid() { return true; }
        /// <summary>
        /// Reflects the most recent NextPage result; it is true before NextPage has ever run.
        /// </summary>
        public override bool IsSuccess() { return this.success; }

        /// <summary>
        /// Runs the retrieve step only while the page's content-loaded flag is unset. If the step
        /// fails, it logs and returns, leaving the grid and WizardData unchanged. If it succeeds,
        /// it replaces WizardData, clears the page and rebuilds the rows from the newly wrapped
        /// data.
        /// </summary>
        public override void LoadPage()
        {
            // load page data only once
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            // Node and port are read from the model by the selected port address. The node also
            // decides CanImportMacs, and both are passed to every row tag.
            this.node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(DataHandler.SelectedPortAddress.NodeAddress);
            this.port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(DataHandler.SelectedPortAddress);

            // The step is set on the handler first; the WizardStep call then receives the same
            // WizardData object that the handler wraps.
            DataHandler.WizardStep = StaticMacTableWizardStep.RetrieveStaticMacTableConfig;
            MethodResult result;
            var returnData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Service Wizard RetrieveStaticMacTableConfig step failure: {0}.", result);
                return;
            }
            ItsGuiWizard.WizardData = returnData;
            // Called after the new data is assigned, so FillTables reads the retrieved table
            // through a rebuilt DataHandler.
            ClearPage();

            FillTables();
        }

        public override void PageLoaded() 
        {
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // Grid rows are merged into the handler's table first, so the apply step sends what
            // the user edited. The DataHandler read here makes DataHandler.WizardData identical to
            // the ItsGuiWizard.WizardData passed below.
            DataHandler.StaticMacTable.MergeWithExistingDeleted(this.StaticMacTable);

            DataHandler.WizardStep = StaticMacTableWizardStep.ApplyStaticMacTableConfig;
            MethodResult result;
            var returnData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            if (!result.Success)
            {
                var msgWindowHeader = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionResultFailed");
                var msgText = string.Empty;

                // Each error text is translated and ended with CRLF; an empty ErrorCodes list
                // gives an empty message body.
                foreach (var error in result.ErrorCodes)
                {
                    msgText = msgText + GuiTranslation.Translate(error.ErrorText) + "\r\n";
                }

                DXMessageBox.Show(Application.Current.MainWindow, msgText, msgWindowHeader, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // On failure, ControlValid is set false and WizardData keeps the object that was sent.
            this.success = result.Success;
            if (result.Success)
            {
                ItsGuiWizard.WizardData = returnData;
                // Only after a successful apply, the summary image is saved under the name "STATIC
                // MAC TABLE", using the database file from the local connection settings and
                // "Views".
                ImageHelpMethods.SaveJpgImage(this.SummaryImageArray, @"STATIC MAC TABLE", DashBoardVM.GetLocalConnectionSettings().DatabaseFile, @"Views");
            }
            else
            {
                this.ControlValid = false;
            }
        }

        #endregion

        /// <summary>
        /// Makes the graph view-only: nothing is clickable, selectable or movable, and port
        /// highlighting uses PortHighlightFollowMeInstaller.
        /// </summary>
        private void ConfigureInteraction()
        {
            this.MyGraphBase.ViewIsChecked = true;

            this.MyGraphBase.EditorInputMode.ClickableItems = GraphItemTypes.None;
            this.MyGraphBase.EditorInputMode.SelectableItems = GraphItemTypes.None;
            this.MyGraphBase.EditorInputMode.MovableItems = GraphItemTypes.None;
            this.MyGraphBase.EditorInputMode.NavigationInputMode.AutoGroupNodeAlignmentPolicy = NodeAlignmentPolicy.TopLeft;

            this.MyGraphBase.ItsGraphVM.GetDecorator().PortDecorator.HighlightDecorator.SetImplementation(new PortHighlightFollowMeInstaller());
        }

        #region Command Handling

        public ICommand AddMacCommand { get { return this.addMacCommand ?? (this.addMacCommand = new RelayCommand<object>(AddMac, CanAddMac)); } }

        /// <summary>
        /// Checks CanAddMac again because FillTables calls this directly, without the command's
        /// CanExecute. The new row is a manual entry with an empty address.
        /// </summary>
        private void AddMac(object dummy)
        {
            if (CanAddMac(dummy))
            {
                AddMacToTable(new StaticMacAddress("", StaticMacSourcetype.Manual));
                UpdateNumberOfMacs();
            }
        }

        /// <summary>
        /// Counts every row, blank ones included, while the displayed count uses GetNonEmpty.
        /// Example: 1990 rows with 10 other MACs on the node gives 1990 &lt; 2000 true, but 2000
        /// &lt; 2000 false, so nothing more can be added.
        /// </summary>
        private bool CanAddMac(object dummy)
        {
            return (this.StaticMacTable.Count < MAXIMUM_MACS_ON_PORT) && (this.StaticMacTable.Count + DataHandler.OtherMacsOnNode < MAXIMUM_MACS_ON_NODE);
        }

        public ICommand RemoveMacCommand { get { return this.removeMacCommand ?? (this.removeMacCommand = new RelayCommand<object>(RemoveMac, CanRemoveMac)); } }

        /// <summary>
        /// A sticky MAC is also marked MarkForDeletion in the handler's table, so the later merge
        /// can carry the deletion; any other row is only removed from the grid. The count is then
        /// refreshed.
        /// </summary>
        private void RemoveMac(object dummy)
        {
            if (CanRemoveMac(dummy))
            {
                if (this.MacEntryFollowMe.SourceType == StaticMacSourcetype.StickyMac)
                {
                    DataHandler.StaticMacTable.Single(MacEntryFollowMe).SourceType = StaticMacSourcetype.MarkForDeletion;
                }
                this.StaticMacTable.Remove(MacEntryFollowMe);
                UpdateNumberOfMacs();
            }
        }

        private bool CanRemoveMac(object dummy)
        {
            return this.MacEntryFollowMe != null;
        }

        public ICommand ImportMacsCommand { get { return this.importMacsCommand ?? (this.importMacsCommand = new RelayCommand<object>(ImportMacs, CanImportMacs)); } }

        /// <summary>
        /// Merges the grid into the handler first so unsaved edits are sent along, then asks the
        /// model to import sticky MACs for the service and port. Failures show one of three
        /// messages: node offline, GUI not reachable, or a general failure. On success WizardData
        /// is replaced, and the grid is rebuilt only if new MACs were retrieved.
        /// </summary>
        private void ImportMacs(object dummy)
        {
            if (CanImportMacs(dummy))
            {
                DataHandler.StaticMacTable.MergeWithExistingDeleted(this.StaticMacTable);
                DataHandler.WizardStep = StaticMacTableWizardStep.ImportStickyMacTableForServicePortCombination;
                MethodResult result;
                var returnData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Service Wizard ImportStickyMacTableForServicePortCombination step failure: {0}.", result);
                    // The offline check comes first, so a result carrying both errors shows only
                    // the offline message.
                    if (result.HasError(ErrorCode.ErrorDomain.NetworkConfiguration, (int)NCErrorCode.nodeIsOffline))
                    {
                        var msgWindowHeader = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionResultFailed");
                        var msgText = GuiTranslation.Translate("StaticMacTableImportedFailedNodeOffline", ModuleType.Wizard);

                        DXMessageBox.Show(Application.Current.MainWindow, msgText, msgWindowHeader, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else if (result.HasError(ErrorCode.ErrorDomain.GraphicalUserInterface, (int)GuiErrorCode.GuiNotReachable))
                    {
                        var msgWindowHeader = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionResultFailed");
                        var msgText = GuiTranslation.Translate("StaticMacTableImportedFailedNodeUnreachable", ModuleType.Wizard);

                        DXMessageBox.Show(Application.Current.MainWindow, msgText, msgWindowHeader, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        var msgWindowHeader = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionResultFailed");
                        var msgText = GuiTranslation.Translate("StaticMacTableImportedFailed", ModuleType.Wizard);

                        DXMessageBox.Show(Application.Current.MainWindow, msgText, msgWindowHeader, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    ItsGuiWizard.WizardData = returnData;
                    if (DataHandler.NewRetrievedMacTable.Any())
                    {
                        var msgWindowHeader = GuiTranslation.Translate(ItsGuiWizard.WizardName);
                        var msgText = string.Format(GuiTranslation.Translate("StaticMacTableImportedNMacs", ModuleType.Wizard), DataHandler.NewRetrievedMacTable.Count);

                        DXMessageBox.Show(Application.Current.MainWindow, msgText, msgWindowHeader, MessageBoxButton.OK, MessageBoxImage.Information);

                        // The rebuild reads the returned data through a new DataHandler, so
                        // imported entries appear together with the merged edits.
                        FillTables();
                    }
                    else
                    {
                        var msgWindowHeader = GuiTranslation.Translate(ItsGuiWizard.WizardName);
                        var msgText = GuiTranslation.Translate("StaticMacTableImportedNone", ModuleType.Wizard);

                        DXMessageBox.Show(Application.Current.MainWindow, msgText, msgWindowHeader, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// The node is set only in LoadPage, so importing stays disabled until a node has been
        /// found there.
        /// </summary>
        private bool CanImportMacs(object dummy)
        {
            return this.node != null;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Rebuilds the rows from the handler's non-deleted entries. When there are none, AddMac
        /// adds one blank manual row, so the grid is never empty while limits allow a row; the loop
        /// then adds nothing.
        /// </summary>
        private void FillTables()
        {
            elementRowTag.Clear();
            this.StaticMacTable.Clear();

            var macTable = DataHandler.StaticMacTable.GetNonDeleted();
            if (!macTable.Any())
            {
                AddMac(null);
            }

            foreach (StaticMacAddress macData in macTable)
            {
                AddMacToTable(macData);
            }

            UpdateNumberOfMacs();
        }

        /// <summary>
        /// Each row gets port, node, its address data and UpdateNumberOfMacs as a callback, so
        /// edits inside a row can refresh the counts.
        /// </summary>
        private void AddMacToTable(StaticMacAddress macData)
        {
            var smte = new StaticMacRowTag(port, node, macData, UpdateNumberOfMacs);
            this.StaticMacTable.Add(smte);
        }

        private void UpdateNumberOfMacs()
        {
            // Only non-empty rows are counted and passed as a string to the setter, which parses
            // it back. For example, three rows with one blank give "2".
            this.NumberOfStaticMacs = this.StaticMacTable.GetNonEmpty().Count.ToString();
        }

        #endregion
    }

    #endregion
}
