/*
 * Keeps a set of tables and a graph of measured nodes, cards, ports and links, plus their entry
 * points, in step with the model behind Statics.ItsIModel, and runs service commands against that
 * model. Load fills the tables through FillTable and AddElement and then subscribes, so the model
 * can later push changes through ElementUpdated and through the base class's batched
 * ProcessUnhandledAddedElements and ProcessUnhandledDeletedElements. The dictionaries
 * elementRowTag, linkRowTag and entryPointRowTag map each model element to its row; they must
 * change together with the observable collections, because graph reconciling, counters and icon
 * state all read them. Many commands call IWCF_IM on a BackgroundWorker while a modal WaitWindow
 * blocks the UI thread, and close that window again through the dispatcher. GetIconLabelStyle
 * works out each element's configured state and records it in OverviewDevices and OverviewLinks.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI.LabelModels;
using yWorks.Support;
using System.Collections.ObjectModel;
using BELROBEX.Common;
using BELROBEX.GUIModel;
namespace BELROBEX.EvveLia
{
    /// <summary>
    /// View model for the measured network view; it registers itself as IDCNVMNavigator in the
    /// constructor and, as IViewModelUpdate, receives element updates from the model once Subscribe
    /// has run.
    /// </summary>
    public class DCNVM
        : MiniAppVM, BELROBEX.GUIModel.IViewModelUpdate
          , ViewModel.HelperClasses.Navigation.IDCNVMNavigator
    {        
        /// <summary>
        /// Backing flag for MeasuredNodesInTableView, which DoSearchCommand flips each time it
        /// runs.
        /// </summary>
        private bool measuredNodesInTableView;


        /// <summary>
        /// Property panel for the selected node, card or port; created in ElementSelected and
        /// disposed by ClearElementSelection, UpdateNodeView, the delete paths and OnDispose.
        /// </summary>
        private PropertyNavBarVM itsNodePropertyNavBarVM;
        /// <summary>
        /// Property panel for the selected link; created in LinkSelected and disposed whenever the
        /// link selection is cleared or the selected link is deleted.
        /// </summary>
        private PropertyNavBarVM itsLinkPropertyNavBarVM;
        /// <summary>
        /// Property panel for the selected entry point; replaced in EntryPointSelected after
        /// ClearEntryPointSelection has disposed the previous one.
        /// </summary>
        private PropertyNavBarVM itsEntryPointPropertyNavBarVM;
        /// <summary>
        /// The element whose panel is shown in the node panel; ElementSelected compares against it
        /// by reference to skip reselecting the same element.
        /// </summary>
        private BELROBEX.GuiRD.IElement elementSelected;
        /// <summary>
        /// The link currently shown in the link panel; the delete paths compare it by address
        /// string before dropping the panel.
        /// </summary>
        private BELROBEX.GuiRD.IElement linkSelected;
        /// <summary>
        /// Backing field for SelectedMeasuredLink, the link row bound as current row in the link
        /// table.
        /// </summary>
        private MeasuredLinkRowTag selectedMeasuredLink;
        /// <summary>
        /// Entry point that the deployment range, password and backup commands act on; it is set
        /// through EntryPointSelected, which the EntryPointFollowMe setter calls.
        /// </summary>
        private BELROBEX.GuiRD.IElement entryPointSelected;
        /// <summary>
        /// Entry point row whose reachable nodes are shown enabled in the graph; see the
        /// EntryPointFollowMe setter.
        /// </summary>
        private EntryPointsRowTag entryPointFollowMe;
        /// <summary>
        /// Display text for the node count, built in CalcMeasuredCounters as a translated prefix
        /// plus the number.
        /// </summary>
        private string numberOfMeasuredNodes;
        private string numberOfMeasuredLinks;

        /// <summary>
        /// One shared wait window; every long-running command replaces it, and the worker or
        /// completion handler later closes whichever instance the field holds at that moment.
        /// </summary>
        private WaitWindow waitWindow;
        /// <summary>
        /// Worker of the most recent long-running command; each command creates a new one and
        /// overwrites this field.
        /// </summary>
        private System.ComponentModel.BackgroundWorker waitWindowBackgroundWorker;
        #region Public

        #region Constructor


        /// <summary>
        /// Order matters here: the graph must exist before the layouter, which takes it, and before
        /// ConfigureInteraction, which reads its input mode and decorators; InitTables must run
        /// before anything can add rows.
        /// </summary>
        public DCNVM(BELROBEX.GuiRD.IAppControlFactory mainFactory, BELROBEX.GuiRD.IAppInterface appInterface)
            : base(mainFactory, appInterface)
        {
            // Set before the log call so the logged type is the DCN mini app type.
            MiniAppType = Enum_MiniApp.MiniApp_DCN;
            BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "MiniAppVM constructor {0}", MiniAppType);

            MyGraphBase = new GraphDcnVM();
            // The circular layouter works on the graph created just above; every later layout goes
            // through MyLayouter.DoItsLayoutNetwork.
            MyLayouter = new LayoutCircular(MyGraphBase);

            ConfigureInteraction();
            InitTables();
            InitGraphIcons();

            // Registration is undone by the UnRegister call at the start of OnDispose.
            AppInterface.Navigator.Register<ViewModel.HelperClasses.Navigation.IDCNVMNavigator>(this);
        }

        #endregion

        #region Events


        #endregion

        #region Method
        /// <summary>
        /// On repeated loads nothing is done, so the graph handlers and model subscriptions are
        /// attached only once per instance.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded)
                return true;


            // The graph handlers are attached before FillTable, and Subscribe runs after it, so
            // model notifications start only once the initial rows exist.
            MyGraphBase.InitGraphModelDone += DCNGraph_InitGraphModelDone;
            MyGraphBase.GraphSelectionChanged += MyGraphBase_GraphSelectionChanged;
            FillTable();
            Subscribe();
            return true;
        }

        /// <summary>
        /// All teardown steps share one try block: an exception in any step skips the remaining
        /// ones and is only logged.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                AppInterface.Navigator.UnRegister<ViewModel.HelperClasses.Navigation.IDCNVMNavigator>(this);
                base.OnDispose();
                MyGraphBase.Dispose();

                // The three panels are disposed here because the property setters never dispose
                // the value they replace.
                if (itsLinkPropertyNavBarVM != null) itsLinkPropertyNavBarVM.Dispose();
                if (itsNodePropertyNavBarVM != null) itsNodePropertyNavBarVM.Dispose();
                if (itsEntryPointPropertyNavBarVM != null) itsEntryPointPropertyNavBarVM.Dispose();

                // Rows are disposed but the collections keep them; the instance is not expected to
                // be used after this.
                foreach (var row in MeasuredNodes)
                {
                    row.Dispose();
                }
                foreach (var row in MeasuredLinks)
                {
                    row.Dispose();
                }
            }
            catch (Exception e1)
            {
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error, "DCNVM: OnDispose {0}: {1}", GetType().Name, e1.ToString());
            }
        }

        /// <summary>
        /// Creates every bound collection; the constructor calls this before any AddElement can add
        /// rows.
        /// </summary>
        private void InitTables()
        {
            AllEntryPoints = new ObservableCollection<EntryPointsRowTag>();
            AllEntryPointsSelection = new ObservableCollection<EntryPointsRowTag>();

            MeasuredNodes = new ObservableCollection<Xpress.DcnElementRowTag>();
            // Every add, remove or clear on MeasuredNodes sets the mouse override cursor to the
            // wait cursor; the same applies to MeasuredLinks below.
            MeasuredNodes.CollectionChanged += ((a, b) => Mouse.OverrideCursor = Cursors.Wait);
            MeasuredNodesSelection = new ObservableCollection<ElementRowTag>();
            MeasuredNodesInTableViewSelection = new ObservableCollection<ElementRowTag>();

            MeasuredLinks = new ObservableCollection<MeasuredLinkRowTag>();
            MeasuredLinks.CollectionChanged += ((a, b) => Mouse.OverrideCursor = Cursors.Wait);
            MeasuredLinksSelection = new ObservableCollection<MeasuredLinkRowTag>();
        }

        /// <summary>
        /// Builds the five icon styles used for rows and graph labels: node styles sit at the
        /// north-east corner of the node, edge styles at the centre of the edge, and only nodes
        /// have a partial style.
        /// </summary>
        private void InitGraphIcons()
        {
            // The translated text is used as IconSortString, so rows can be sorted by configured
            // state.
            NotInDbIconStyle = new MyIconLabelStyle(MyIcons.NotInDbIcon(), InteriorLabelModel.NorthEast, GuiRD.GuiTranslation.Translate("DCNNotConfiguredSort"));
            NotInDbEdgeIconStyle = new MyIconLabelStyle(MyIcons.NotInDbIcon(), NinePositionsEdgeLabelModel.CenterCentered, GuiRD.GuiTranslation.Translate("DCNNotConfiguredSort"));
            InDbIconStyle = new MyIconLabelStyle(MyIcons.InDbIcon(), InteriorLabelModel.NorthEast, GuiRD.GuiTranslation.Translate("DCNConfiguredSort"));
            InDbEdgeIconStyle = new MyIconLabelStyle(MyIcons.InDbIcon(), NinePositionsEdgeLabelModel.CenterCentered, GuiRD.GuiTranslation.Translate("DCNConfiguredSort"));
            PartialInDbIconStyle = new MyIconLabelStyle(MyIcons.PartialInDbIcon(), InteriorLabelModel.NorthEast, GuiRD.GuiTranslation.Translate("DCNPartialConfiguredSort"));
        }

        #region Event Handler

        /// <summary>
        /// Runs when the graph model is ready: attaches the editor input mode, picks a followed
        /// entry point and lays out the network; any exception is shown in a message box and
        /// logged.
        /// </summary>
        private void DCNGraph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                MyGraphBase.ItsGraphControl.InputModes.Add(MyGraphBase.EditorInputMode);

                // Selection painting is turned off; selected items are instead marked through
                // HighlightPaintManager in ElementSelected and LinkSelected.
                MyGraphBase.ItsGraphControl.SelectionPaintManager.Enabled = false;

                // The first entry point becomes the followed one; its setter selects it and runs
                // UpdateGraph, which enables only the nodes reachable through it.
                if (AllEntryPoints.Count > 0)
                {
                    EntryPointFollowMe = AllEntryPoints[0];
                }

                MyLayouter.DoItsLayoutNetwork(0);
            }
            catch (Exception e1)
            {
                DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + e1.Message);
                BELROBEX.Common.Logging.LogException(e1, BELROBEX.Common.KnownTracer.Database);
            }
        }

        /// <summary>
        /// Forwards a graph selection to the tables and panels: a selected node goes to
        /// ElementSelected and an edge to LinkSelected.
        /// </summary>
        private void MyGraphBase_GraphSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                ItemEventArgs<IModelItem> me = e as ItemEventArgs<IModelItem>;
                // Events that do not carry ItemEventArgs<IModelItem> are ignored, as are items
                // without a ModelItemTag or without an element.
                if (me == null) return;
                var node = me.Item as INode;
                var edge = me.Item as IEdge;
                if (node != null)
                {
                    ModelItemTag itemTag = (node.Tag as ModelItemTag);
                    if (itemTag == null || itemTag.ItsElement == null) return;
                    ElementSelected(itemTag.ItsElement);
                }
                else if (edge != null)
                {
                    ModelItemTag itemTag = (edge.Tag as ModelItemTag);
                    if (itemTag == null || itemTag.ItsElement == null) return;
                    LinkSelected(itemTag.ItsElement);
                }
            }
            catch (Exception e1)
            {
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error, "DCNVM: Selection_ItemSelected error: {0}", e1.ToString());
            }
        }

        /// <summary>
        /// Completion handler for each entry point deletion started in DeleteEntryPoint; on failure
        /// only the first error code is shown, and on success nothing happens here.
        /// </summary>
        private void BwImDeleteEntryPoint_BwDoneEvent(object sender, EventArgs e)
        {
            BELROBEX.GUIModel.BWImDeleteEntryPointsArgs myE = e as BELROBEX.GUIModel.BWImDeleteEntryPointsArgs;
            if (myE != null)
            {
                if (!myE.Result.Success)
                {
                    DXMessageBox.Show(Application.Current.MainWindow, myE.Result.ErrorCodes[0].ToString(), GuiRD.GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        #region EntryPoint ToolWindow

        /// <summary>
        /// The table is refilled whether or not the activation succeeded, because
        /// ActivateBackupEntryPoint emptied the node and link tables before starting the worker.
        /// </summary>
        private void BwImActivateBackupEntryPoint_BwDoneEvent(object sender, EventArgs e)
        {
            FillTable();
            BELROBEX.GUIModel.BWResultEventArgs myE = e as BELROBEX.GUIModel.BWResultEventArgs;
            if (myE != null)
            {
                if (!myE.Result.Success)
                {
                    DXMessageBox.Show(Application.Current.MainWindow, myE.Result.ErrorCodes[0].ToString(), GuiRD.GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        #region EntryPoint Create

        /// <summary>
        /// OK handler of the create dialog: the sender must be the tool window whose ItsContent is
        /// a DcnEntryPointCreateVM, and the service call runs synchronously on the UI thread.
        /// </summary>
        private void CreateDCNEntryPoint(object sender, EventArgs e)
        {
            BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
            BELROBEX.GuiRD.ToolWindowViewModel tw = sender as BELROBEX.GuiRD.ToolWindowViewModel;
            DcnEntryPointCreateVM ep = tw.ItsContent as DcnEntryPointCreateVM;
            if (ep.IsValid())
            {
                // On failure only the first error in result.ErrorCodes is shown.
                BELROBEX.GUIModel.Statics.ItsIModel.CreateDcnEntryPoint(ep.DcnName, ep.SelectedIp, ep.Gateway, ep.DeploymentRangeStart, ep.DeploymentMask, ep.SnmpCommunity, ep.EncryptedSnmpUser, ep.EncryptedSnmpAuthPassword, ep.EncryptedSnmpPrivPassword, ref result);
                if (!result.Success)
                {
                    DXMessageBox.Show(Application.Current.MainWindow, result.ErrorCodes[0].ErrorText);
                }
            }
            else
            {
                DXMessageBox.Show(Application.Current.MainWindow, "Invalid parameters");
            }
        }

        /// <summary>
        /// OK handler of the backup dialog; the backup is tied to entryPointSelected, which the
        /// EntryPointFollowMe setter keeps equal to the followed entry point.
        /// </summary>
        private void CreateDCNBackupEntryPoint(object sender, EventArgs e)
        {
            BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
            BELROBEX.GuiRD.ToolWindowViewModel tw = sender as BELROBEX.GuiRD.ToolWindowViewModel;
            DcnBackupEntryPointCreateVM ep = tw.ItsContent as DcnBackupEntryPointCreateVM;
            if (ep.IsValid())
            {
                // The address name of the currently selected entry point is passed as the primary
                // the backup belongs to.
                BELROBEX.GUIModel.Statics.ItsIModel.CreateDcnBackupEntryPoint(ep.DcnName, ep.SelectedIp, ep.Gateway, entryPointSelected.ElementAddressName, ref result);
                if (!result.Success)
                {
                    DXMessageBox.Show(Application.Current.MainWindow, result.ErrorCodes[0].ErrorText);
                }
            }
            else
            {
                DXMessageBox.Show(Application.Current.MainWindow, "Invalid parameters");
            }
        }

        #endregion

        #endregion
        #endregion

        #endregion

        #region Commands and Properties

        #region collections
        /// <summary>
        /// Maps each node, card and port element to its row in MeasuredNodes;
        /// AddGraphCommandExecute uses its keys to decide which graph nodes stay, and
        /// CalcMeasuredCounters counts its node keys.
        /// </summary>
        private Dictionary<BELROBEX.GuiRD.IElement, BELROBEX.EvveLia.Xpress.DcnElementRowTag> elementRowTag = new Dictionary<GuiRD.IElement, Xpress.DcnElementRowTag>();

        /// <summary>
        /// Maps link elements, and port elements that carry port-level link rows, to their rows in
        /// MeasuredLinks; CheckCount expects it to hold exactly as many entries as MeasuredLinks.
        /// </summary>
        private Dictionary<BELROBEX.GuiRD.IElement, MeasuredLinkRowTag> linkRowTag = new Dictionary<GuiRD.IElement, MeasuredLinkRowTag>();

        /// <summary>
        /// Maps entry point elements to their rows so EntryPointSelected and
        /// ClearEntryPointSelection can switch RowHighlighted.
        /// </summary>
        private Dictionary<BELROBEX.GuiRD.IElement, ElementRowTag> entryPointRowTag = new Dictionary<GuiRD.IElement, ElementRowTag>();

        public IMyGraphBase MyGraphBase { get; private set; }
        /// <summary>
        /// Shortcut to the graph held by MyGraphBase; ConfigureInteraction and
        /// AddGraphCommandExecute work on it.
        /// </summary>
        public IGraph ItsDCNGraphVM { get { return MyGraphBase.ItsGraphVM; } }

        public ILayoutBase MyLayouter { get; set; }

        /// <summary>
        /// One row per entry point, filled by AddElement; the selection collection below drives
        /// most command predicates.
        /// </summary>
        public ObservableCollection<EntryPointsRowTag> AllEntryPoints { get; private set; }
        public ObservableCollection<EntryPointsRowTag> AllEntryPointsSelection { get; set; }

        /// <summary>
        /// Holds node, card and port rows in one flat list; DcnElementRowTag carries the parent row
        /// so the view can build the tree.
        /// </summary>
        public ObservableCollection<Xpress.DcnElementRowTag> MeasuredNodes { get; private set; }
        /// <summary>
        /// Selection of the node tree; it is the input of the node promote and
        /// clear-expected-values commands.
        /// </summary>
        public ObservableCollection<ElementRowTag> MeasuredNodesSelection { get; private set; }
        /// <summary>
        /// Selection of the table view of the nodes, used only by NodeTableSelectionChanged.
        /// </summary>
        public ObservableCollection<ElementRowTag> MeasuredNodesInTableViewSelection { get; private set; }

        private ObservableCollection<MeasuredLinkRowTag> measuredLinks = new ObservableCollection<MeasuredLinkRowTag>();
        /// <summary>
        /// The setter raises a change notification, but in this class the collection is only filled
        /// and cleared, never replaced.
        /// </summary>
        public ObservableCollection<MeasuredLinkRowTag> MeasuredLinks
        {
            get
            {
                return measuredLinks;
            }
            private set
            {
                measuredLinks = value;
                OnPropertyChanged("MeasuredLinks");
            }
        }

        /// <summary>
        /// Selection of the link table; it is the input of the link promote and set-expected-values
        /// commands.
        /// </summary>
        public ObservableCollection<MeasuredLinkRowTag> MeasuredLinksSelection { get; private set; }
        #endregion

        /// <summary>
        /// Switches the nodes between tree view and table view; DoSearchCommand toggles it.
        /// </summary>
        public bool MeasuredNodesInTableView
        {
            get { return measuredNodesInTableView; }
            set
            {
                measuredNodesInTableView = value;
                OnPropertyChanged("MeasuredNodesInTableView");
            }
        }

        #region itsPropertyNavBarVM
        /// <summary>
        /// The setter only stores and notifies; callers dispose the previous panel before replacing
        /// it.
        /// </summary>
        public PropertyNavBarVM ItsNodePropertyNavBarVM
        {
            get { return itsNodePropertyNavBarVM; }
            set
            {
                itsNodePropertyNavBarVM = value;
                OnPropertyChanged("ItsNodePropertyNavBarVM");
            }
        }

        public PropertyNavBarVM ItsLinkPropertyNavBarVM
        {
            get { return itsLinkPropertyNavBarVM; }
            set
            {
                itsLinkPropertyNavBarVM = value;
                OnPropertyChanged("ItsLinkPropertyNavBarVM");
            }
        }

        public PropertyNavBarVM ItsEntryPointPropertyNavBarVM
        {
            get { return itsEntryPointPropertyNavBarVM; }
            set
            {
                itsEntryPointPropertyNavBarVM = value;
                OnPropertyChanged("ItsEntryPointPropertyNavBarVM");
            }
        }
        #endregion

        #region Graph Icons

        /// <summary>
        /// Styles built once in InitGraphIcons and returned by GetIconLabelStyle; their MyIcon and
        /// IconSortString go into rows and graph labels.
        /// </summary>
        public MyIconLabelStyle NotInDbIconStyle { get; set; }
        public MyIconLabelStyle PartialInDbIconStyle { get; set; }
        public MyIconLabelStyle InDbIconStyle { get; set; }
        public MyIconLabelStyle NotInDbEdgeIconStyle { get; set; }
        public MyIconLabelStyle InDbEdgeIconStyle { get; set; }
        #endregion

        #region Node/Link Count

        /// <summary>
        /// Text shown for the node count, rewritten by CalcMeasuredCounters after each change of
        /// the tables.
        /// </summary>
        public string NumberOfMeasuredNodes
        {
            get { return numberOfMeasuredNodes; }
            set
            {
                numberOfMeasuredNodes = value;
                OnPropertyChanged("NumberOfMeasuredNodes");
            }
        }

        public string NumberOfMeasuredLinks
        {
            get { return numberOfMeasuredLinks; }
            set
            {
                numberOfMeasuredLinks = value;
                OnPropertyChanged("NumberOfMeasuredLinks");
            }
        }
        #endregion

        /// <summary>
        /// Filled only by GetIconLabelStyle with node elements, including the parent node of a
        /// card; DeleteNodeCardPort removes entries, and UpdateNodeView and entry point deletion
        /// clear it.
        /// </summary>
        private Dictionary<BELROBEX.GuiRD.IElement, PromoteState> overviewDevices = new Dictionary<BELROBEX.GuiRD.IElement, PromoteState>();
        /// <summary>
        /// Denotes all devices and their promote state overall: not configured / partially configured / configured
        /// </summary>
        public Dictionary<BELROBEX.GuiRD.IElement, PromoteState> OverviewDevices => overviewDevices;

        /// <summary>
        /// Keyed by the row tag rather than the element; DeleteElement removes the entry together
        /// with the row of the deleted link.
        /// </summary>
        private Dictionary<MeasuredLinkRowTag, PromoteState> overviewLinks = new Dictionary<MeasuredLinkRowTag, PromoteState>();
        /// <summary>
        /// Denotes all links and their promote state overall: not configured / configured
        /// </summary>
        public Dictionary<MeasuredLinkRowTag, PromoteState> OverviewLinks => overviewLinks;

		/// <summary>
		/// Values read by the base class MiniAppVM before it hands over batched added and deleted
		/// elements.
		/// </summary>
		protected override int UnhandledAddedElementsDelayBeforeAction { get { return 1000; } }
		protected override int UnhandledDeletedElementsDelayBeforeAction { get { return 1000; } }

        #region TextStrings
        /// <summary>
        /// Each getter translates again on every read, so the bound text follows the current
        /// language.
        /// </summary>
        public string UpdateGraphWarning
        {
            get
            {
                return BELROBEX.GuiRD.GuiTranslation.Translate("DcnUpdateGraphWarning");
            }
        }

        #region Column-Headers EntryPoints

        public string EntryPointsNameHeader
        {
            get { return BELROBEX.GuiRD.GuiTranslation.Translate("DCNEntryPointsNameHeader"); }
        }

        #endregion

        #region Column-Headers Overview

        public string ElementTypeColumnHeader
        {
            get { return BELROBEX.GuiRD.GuiTranslation.Translate("DCNElementTypeColumnHeader"); }
        }

        public string DCNStatusColumnHeader
        {
            get { return BELROBEX.GuiRD.GuiTranslation.Translate("DCNStatusColumnHeader"); }
        }

        public string ElementNameColumnHeader
        {
            get { return BELROBEX.GuiRD.GuiTranslation.Translate("DCNElementNameColumnHeader"); }
        }

        public string ElementPromoteColumnHeader
        {
            get { return BELROBEX.GuiRD.GuiTranslation.Translate("DCNElementPromoteColumnHeader"); }
        }

        public string ExpectedStatusColumnHeader
        {
            get { return BELROBEX.GuiRD.GuiTranslation.Translate("DCNExpectedStatusColumnHeader"); }
        }

        public string ElementAddressColumnHeader
        {
            get { return BELROBEX.GuiRD.GuiTranslation.Translate("DCNElementAddressColumnHeader"); }
        }
        #endregion
        #endregion

        #region Commands

        #region RepollEntryPointCommand

        /// <summary>
        /// Created lazily once; the predicate lambda is evaluated again whenever the command's
        /// CanExecute is queried.
        /// </summary>
        private ICommand repollEntryPointCommand = null;
        public ICommand RepollEntryPointCommand
        {
            get
            {
                if (repollEntryPointCommand == null)
                {
                    repollEntryPointCommand = new RelayCommand(RepollEntryPoint, () => this.CanRepollEntryPoint);
                }
                return repollEntryPointCommand;
            }
        }

        /// <summary>
        /// Enabled as soon as any entry point row is selected, primary or backup.
        /// </summary>
        private Boolean CanRepollEntryPoint
        {
            get
            {
                return AllEntryPointsSelection.Any();
            }
        }

        /// <summary>
        /// Sends the names of all selected entry points in one synchronous call; on failure the
        /// aggregated localized errors are filled into the translated message.
        /// </summary>
        private void RepollEntryPoint()
        {
            BELROBEX.Common.MethodResult repollResult;
            BELROBEX.GUIModel.Statics.ItsIModel.IWCF_IM.RepollEntryPoint(AllEntryPointsSelection.Select(ep => ep.Name).ToList(), BELROBEX.GUIModel.Statics.UserCookie, out repollResult);
            if (!repollResult.Success)
            {
                DXMessageBox.Show(Application.Current.MainWindow, String.Format(GuiRD.GuiTranslation.Translate("RepollEntryPointFailed", GuiRD.ModuleType.MainApp), repollResult.GetAggregatedLocalizedErrorMessages(GuiRD.ModuleType.ErrorCodes)), GuiRD.GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region ClearNodeIpDeploymentRange

        private ICommand clearNodeIpDeploymentRangeCommand;
        public ICommand ClearNodeIpDeploymentRangeCommand
        {
            get
            {
                if (clearNodeIpDeploymentRangeCommand == null)
                {
                    clearNodeIpDeploymentRangeCommand = new RelayCommand(ClearNodeIpDeploymentRange, () => this.CanClearNodeIpDeploymentRange);
                }
                return clearNodeIpDeploymentRangeCommand;
            }
        }

        /// <summary>
        /// Needs exactly one selected row that is a primary entry point in UpToDate poll state, as
        /// checked by CanEntryPointGlobalDcnAction.
        /// </summary>
        private Boolean CanClearNodeIpDeploymentRange
        {
            get
            {
                return this.AllEntryPointsSelection.Count() == 1 && CanEntryPointGlobalDcnAction(this.AllEntryPointsSelection);
            }
        }

        /// <summary>
        /// Only opens the confirmation window; the actual clearing starts when the user presses OK,
        /// through FactoryResetIpDeploymentRange.
        /// </summary>
        private void ClearNodeIpDeploymentRange()
        {
            var clearNodeIpDeploymentRangeVm = new FactoryResetNodeIpDeploymentRangeVm();
            var twmw = new BELROBEX.GuiRD.ToolWindowViewModel(GuiRD.GuiTranslation.Translate("ClearDeploymentRangeQuestionTitle"), clearNodeIpDeploymentRangeVm, BELROBEX.GUIModel.Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
            twmw.AddButtonsLevel(GuiRD.GuiTranslation.Translate("ButtonOK"), true, true, GuiRD.GuiTranslation.Translate("ButtonCancel"), true, true);
            twmw.OKButtonEvent += FactoryResetIpDeploymentRange;
            twmw.ShowWindow(BELROBEX.GUIModel.Statics.MainWindow);
        }

        /// <summary>
        /// The worker is started before the wait window is created, yet it only touches waitWindow
        /// inside dispatcher callbacks, and those cannot run before the UI thread reaches
        /// ShowDialog, so the field already holds this window by then.
        /// </summary>
        private void FactoryResetIpDeploymentRange(object sender, EventArgs e)
        {
            waitWindowBackgroundWorker = new System.ComponentModel.BackgroundWorker() { WorkerSupportsCancellation = true };
            waitWindowBackgroundWorker.DoWork += (s, ea) => BWClearNodeIpDeploymentRange();
            waitWindowBackgroundWorker.RunWorkerAsync();
            waitWindow = new WaitWindow("      " + GuiRD.GuiTranslation.Translate("DCNClearNodeIpDeploymentRange", GuiRD.ModuleType.MainApp) + "      ");
            // ShowDialog blocks here while its modal loop keeps processing dispatcher work, which
            // is how the worker's BeginInvoke calls can close this window.
            waitWindow.ShowDialog();
        }

        /// <summary>
        /// Runs on the worker thread, so every window action goes through
        /// Application.Current.Dispatcher; it acts on entryPointSelected.
        /// </summary>
        private void BWClearNodeIpDeploymentRange()
        {
            BELROBEX.Common.MethodResult clearDeploymentRangeResult;
            BELROBEX.GUIModel.Statics.ItsIModel.IWCF_IM.SetNewDeploymentRange(entryPointSelected.ElementAddressName, "0.0.0.0", BELROBEX.GUIModel.Statics.UserCookie, out clearDeploymentRangeResult);
            // The close is queued before the result message; both use the same priority, so the
            // wait window is gone before the message box appears.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
           {
               waitWindow.Close();
           }));
            if (!clearDeploymentRangeResult.Success)
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("ClearDeploymentRangeFail") + ":\r\n" + clearDeploymentRangeResult.GetAggregatedLocalizedErrorMessages(GuiRD.ModuleType.ErrorCodes), GuiRD.GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("ClearDeploymentRangeSuccess"), GuiRD.GuiTranslation.Translate("Success"), MessageBoxButton.OK, MessageBoxImage.Information);
                }));
            }
        }
        #endregion

        #region SetNodeIpDeploymentRange

        private ICommand setNodeIpDeploymentRangeCommand;
        public ICommand SetNodeIpDeploymentRangeCommand
        {
            get
            {
                if (setNodeIpDeploymentRangeCommand == null)
                {
                    setNodeIpDeploymentRangeCommand = new RelayCommand(SetNodeIpDeploymentRange, () => this.CanSetNodeIpDeploymentRange);
                }
                return setNodeIpDeploymentRangeCommand;
            }
        }

        /// <summary>
        /// Same rule as CanClearNodeIpDeploymentRange: exactly one primary entry point in UpToDate
        /// poll state.
        /// </summary>
        private Boolean CanSetNodeIpDeploymentRange
        {
            get
            {
                return this.AllEntryPointsSelection.Count() == 1 && CanEntryPointGlobalDcnAction(this.AllEntryPointsSelection);
            }
        }

        /// <summary>
        /// Prefills the dialog with the current deployment range of entryPointSelected; the cast
        /// throws if that element is not a GUIModel.EntryPoint.
        /// </summary>
        private void SetNodeIpDeploymentRange()
        {
            var changeNodeIpDeploymentRangeVm = new ChangeNodeIpDeploymentRangeVm(((BELROBEX.GUIModel.EntryPoint)entryPointSelected).DeploymentRange.ToString(), entryPointSelected.ElementAddressName);
            var twmw = new BELROBEX.GuiRD.ToolWindowViewModel(GuiRD.GuiTranslation.Translate("DCNSetNodeIpDeploymentRangeContent"), changeNodeIpDeploymentRangeVm, BELROBEX.GUIModel.Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
            twmw.AddButtonsLevel(GuiRD.GuiTranslation.Translate("ButtonOK"), true, true, GuiRD.GuiTranslation.Translate("ButtonCancel"), true, true);
            twmw.OKButtonEvent += ChangeNodeIpDeploymentRange;
            twmw.ShowWindow(BELROBEX.GUIModel.Statics.MainWindow);
        }

        /// <summary>
        /// The sender, the tool window, is passed to the worker so it can read the dialog's values.
        /// </summary>
        private void ChangeNodeIpDeploymentRange(object sender, EventArgs e)
        {
            waitWindowBackgroundWorker = new System.ComponentModel.BackgroundWorker() { WorkerSupportsCancellation = true };
            waitWindowBackgroundWorker.DoWork += (s, ea) => BWChangeNodeIpDeploymentRange(sender);
            waitWindowBackgroundWorker.RunWorkerAsync();
            waitWindow = new WaitWindow("      " + GuiRD.GuiTranslation.Translate("DCNChangeNodeIpDeploymentRange", GuiRD.ModuleType.MainApp) + "      ");
            waitWindow.ShowDialog();
        }

        /// <summary>
        /// Runs on the worker thread; the target entry point and the new range both come from the
        /// dialog content rather than from entryPointSelected.
        /// </summary>
        private void BWChangeNodeIpDeploymentRange(object sender)
        {
            BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
            BELROBEX.GuiRD.ToolWindowViewModel tw = sender as BELROBEX.GuiRD.ToolWindowViewModel;
            ChangeNodeIpDeploymentRangeVm ep = tw.ItsContent as ChangeNodeIpDeploymentRangeVm;
            // With invalid input no service call is made; the wait window is closed before the
            // message is shown.
            if (ep.ControlValid)
            {
                // The entry point here is the one the dialog was created with, so a change of
                // selection while the dialog is open does not change the target.
                BELROBEX.GUIModel.Statics.ItsIModel.IWCF_IM.SetNewDeploymentRange(ep.EntryPoint, ep.NewDeploymentRange, BELROBEX.GUIModel.Statics.UserCookie, out result);
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    waitWindow.Close();
                }));
                if (!result.Success)
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                   {
                       DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("ChangeDeploymentRangeFail") + ":\r\n" + result.GetAggregatedLocalizedErrorMessages(GuiRD.ModuleType.ErrorCodes), GuiRD.GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                   }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("ChangeDeploymentRangeSuccess"), GuiRD.GuiTranslation.Translate("Success"), MessageBoxButton.OK, MessageBoxImage.Information);
                    }));
                }
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    waitWindow.Close();
                    DXMessageBox.Show(Application.Current.MainWindow, "Invalid parameters");
                }));
            }
        }
        #endregion

        #region CreateEntryPoint

        private ICommand createEntryPointCommand = null;
        public ICommand CreateEntryPointCommand
        {
            get
            {
                if (createEntryPointCommand == null)
                {
                    // CanCreateEntryPoint always returns true, so the command is always enabled.
                    createEntryPointCommand = new RelayCommand(CreateEntryPoint, () => CanCreateEntryPoint);
                }
                return createEntryPointCommand;
            }
        }

        private Boolean CanCreateEntryPoint
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Fetches the allowed element data first and opens the dialog only if that call succeeds;
        /// on failure nothing is shown to the user.
        /// </summary>
        private void CreateEntryPoint()
        {
            BELROBEX.Common.MethodResult gcepResult = BELROBEX.Common.MethodResult.OK;
            List<string> allowedElementsData = new System.Collections.Generic.List<string>();
            BELROBEX.GUIModel.Statics.ItsIModel.IWCF_IM.GetCreateEntryPointParameters(out allowedElementsData, BELROBEX.GUIModel.Statics.UserCookie, out gcepResult);
            if (gcepResult.Success)
            {
                // The dialog is prefilled with the SNMP default values from DEFINES; the user can
                // change them before pressing OK.
                DcnEntryPointCreateVM dcnEpCreateVm = new DcnEntryPointCreateVM(allowedElementsData, BELROBEX.Common.DEFINES.SNMP_COMMUNITY_BUNKERHILL, BELROBEX.Common.DEFINES.SNMP_USER_BUNKERHILL, BELROBEX.Common.DEFINES.SNMP_AUTHPASSWORD_BUNKERHILL, BELROBEX.Common.DEFINES.SNMP_PRIVPASSWORD_BUNKERHILL);
                BELROBEX.GuiRD.ToolWindowViewModel dcnEpCreateTwVm = new BELROBEX.GuiRD.ToolWindowViewModel(GuiRD.GuiTranslation.Translate("DcnCreateEntryPoint"), dcnEpCreateVm, BELROBEX.GUIModel.Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
                dcnEpCreateTwVm.AddButtonsLevel(GuiRD.GuiTranslation.Translate("ButtonOK"), true, true, GuiRD.GuiTranslation.Translate("ButtonCancel"), true, true);
                dcnEpCreateTwVm.OKButtonEvent += CreateDCNEntryPoint;
                dcnEpCreateTwVm.ShowWindow(BELROBEX.GUIModel.Statics.MainWindow);
            }
        }
        #endregion

        #region DeleteEntryPoint

        private ICommand deleteEntryPointCommand = null;
        public ICommand DeleteEntryPointCommand
        {
            get
            {
                if (deleteEntryPointCommand == null)
                {
                    deleteEntryPointCommand = new RelayCommand<Object>((param) => DeleteEntryPoint(), (param) => CanDeleteEntryPoint);
                }
                return deleteEntryPointCommand;
            }
        }

        /// <summary>
        /// Enabled only when at least one row is selected and every selected row is a primary entry
        /// point, meaning its ParentId is null or empty.
        /// </summary>
        private Boolean CanDeleteEntryPoint
        {
            get
            {
                if (AllEntryPointsSelection.Count == 0)
                {
                    return false;
                }
                foreach (BELROBEX.EvveLia.EntryPointsRowTag row in AllEntryPointsSelection)
                {
                    if (!(row.ParentId == null || row.ParentId == String.Empty))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Asks once for all selected names, then starts one background deletion per entry point,
        /// each reporting through BwImDeleteEntryPoint_BwDoneEvent.
        /// </summary>
        private void DeleteEntryPoint()
        {
            MessageBoxResult result = DXMessageBox.Show(GuiRD.GuiTranslation.Translate("DCNDeleteEntryPointText", GuiRD.ModuleType.MainApp) + " '" + AllEntryPointsSelection.Select(e => e.Name).ToCommaSeparatedString() + "'?", GuiRD.GuiTranslation.Translate("DCNDeleteEntryPointQuestion", GuiRD.ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.OK)
            {
                // The selection is copied so the loop does not depend on the selection collection
                // while the workers are being started.
                List<EntryPointsRowTag> toDelete = AllEntryPointsSelection.ToList();
                foreach (EntryPointsRowTag epToDelete in toDelete)
                {
                    BELROBEX.GUIModel.BWImDeleteEntryPoint bwImDeleteEntryPoint = new BELROBEX.GUIModel.BWImDeleteEntryPoint(epToDelete.Name, BELROBEX.GUIModel.Statics.UserCookie);
                    bwImDeleteEntryPoint.BwDoneEvent += BwImDeleteEntryPoint_BwDoneEvent;
                    bwImDeleteEntryPoint.RunWorkerAsync();
                }
            }
            // Runs even when the user cancels; a null value skips EntryPointSelected, and
            // UpdateGraph returns at once, so the graph keeps its enabled states.
            EntryPointFollowMe = null;
        }
        #endregion

        #region CreateBackupEntryPointCommand

        private ICommand createBackupEntryPointCommand = null;
        public ICommand CreateBackupEntryPointCommand
        {
            get
            {
                if (createBackupEntryPointCommand == null)
                {
                    createBackupEntryPointCommand = new RelayCommand(CreateBackupEntryPoint, () => CanCreateBackupEntryPoint);
                }
                return createBackupEntryPointCommand;
            }
        }

        /// <summary>
        /// Enabled when an entry point is followed and it has no backup name yet; a followed row
        /// whose element is not a GUIModel.EntryPoint also enables it.
        /// </summary>
        private Boolean CanCreateBackupEntryPoint
        {
            get
            {
                if (EntryPointFollowMe != null)
                {
                    BELROBEX.GUIModel.EntryPoint ep = EntryPointFollowMe.ItsElement as BELROBEX.GUIModel.EntryPoint;
                    if (ep != null && !String.IsNullOrEmpty(ep.EntryPointData.BackupName))
                    {
                        // exists already a backupEntryPoint
                        return false;
                    }

                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same flow as CreateEntryPoint, but the dialog's OK goes to CreateDCNBackupEntryPoint and
        /// no SNMP defaults are passed.
        /// </summary>
        private void CreateBackupEntryPoint()
        {
            BELROBEX.Common.MethodResult gcepResult = BELROBEX.Common.MethodResult.OK;
            List<string> allowedElementsData = new System.Collections.Generic.List<string>();
            BELROBEX.GUIModel.Statics.ItsIModel.IWCF_IM.GetCreateEntryPointParameters(out allowedElementsData, BELROBEX.GUIModel.Statics.UserCookie, out gcepResult);
            if (gcepResult.Success)
            {
                DcnBackupEntryPointCreateVM dcnEpCreateVm = new DcnBackupEntryPointCreateVM(allowedElementsData);
                BELROBEX.GuiRD.ToolWindowViewModel dcnEpCreateTwVm = new BELROBEX.GuiRD.ToolWindowViewModel(GuiRD.GuiTranslation.Translate("DcnCreateBackupEntryPoint"), dcnEpCreateVm, BELROBEX.GUIModel.Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
                dcnEpCreateTwVm.AddButtonsLevel(GuiRD.GuiTranslation.Translate("ButtonOK"), true, true, GuiRD.GuiTranslation.Translate("ButtonCancel"), true, true);
                dcnEpCreateTwVm.OKButtonEvent += CreateDCNBackupEntryPoint;
                dcnEpCreateTwVm.ShowWindow(BELROBEX.GUIModel.Statics.MainWindow);
            }
        }
        #endregion

        #region ActivateBackupEntryPointCommand
        private ICommand activateBackupEntryPointCommand = null;
        public ICommand ActivateBackupEntryPointCommand
        {
            get
            {
                if (activateBackupEntryPointCommand == null)
                {
                    activateBackupEntryPointCommand = new RelayCommand<Object>((param) => ActivateBackupEntryPoint(), (param) => CanActivateBackupEntryPoint);
                }
                return activateBackupEntryPointCommand;
            }
        }

        /// <summary>
        /// Enabled for exactly one selected primary entry point that is still in Discovering poll
        /// state; its properties are refreshed on every query of CanExecute.
        /// </summary>
        private Boolean CanActivateBackupEntryPoint
        {
            get
            {
                if (AllEntryPointsSelection.Count != 1)
                {
                    return false;
                }
                if (! String.IsNullOrEmpty(AllEntryPointsSelection[0].ParentId))
                {
                    return false;
                }
                BELROBEX.GUIModel.EntryPoint ep = AllEntryPointsSelection[0].ItsElement as BELROBEX.GUIModel.EntryPoint;
                if (ep == null)
                {
                    return false;
                }
                // Refreshes the configured properties so EntryPointData.PollState is current
                // before it is compared.
                ep.ProcessElementProperties(new List<BELROBEX.Common.PropertyIdentifier>(), BELROBEX.Common.Selection.Configured);
                if (ep.EntryPointData.PollState != (int)BELROBEX.InventoryManager.PollState.Values.Discovering)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Asks for each selected row; on OK the node and link tables are emptied and the
        /// activation runs in the background, and its completion handler refills them through
        /// FillTable.
        /// </summary>
        private void ActivateBackupEntryPoint()
        {
            foreach (EntryPointsRowTag epRowTag in AllEntryPointsSelection)
            {
                String text = epRowTag.Name;
                MessageBoxResult result = DXMessageBox.Show(GuiRD.GuiTranslation.Translate("DCNActivateEntryPointText", GuiRD.ModuleType.MainApp) + " '" + text + "'?", GuiRD.GuiTranslation.Translate("DCNActivateEntryPointQuestion", GuiRD.ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                if (result == MessageBoxResult.OK)
                {
                    // Node rows are disposed before the collections and dictionaries are cleared,
                    // so no row stays alive outside the tables.
                    foreach (Xpress.DcnElementRowTag row in MeasuredNodes)
                    {
                        row.Dispose();
                    }
                    this.elementRowTag.Clear();
                    MeasuredNodes.Clear();
                    MeasuredNodesSelection.Clear();

                    this.linkRowTag.Clear();
                    MeasuredLinks.Clear();
                    MeasuredLinksSelection.Clear();

                    BELROBEX.GUIModel.BWImActivateBackupEntryPoint bwImActivateBackupEntryPoint = new BELROBEX.GUIModel.BWImActivateBackupEntryPoint(text, BELROBEX.GUIModel.Statics.UserCookie);
                    bwImActivateBackupEntryPoint.BwDoneEvent += BwImActivateBackupEntryPoint_BwDoneEvent;
                    bwImActivateBackupEntryPoint.RunWorkerAsync();
                }
                if (CanActivateBackupEntryPoint)
                {
                }
            }
        }

        #endregion

        #region AllDcnExpectedValues

        #region ClearAllDcnExpectedValuesCommand
        private ICommand clearAllDcnExpectedValuesCommand;
        public ICommand ClearAllDcnExpectedValuesCommand
        {
            get
            {
                if (clearAllDcnExpectedValuesCommand == null)
                {
                    clearAllDcnExpectedValuesCommand = new RelayCommand<Object>((param) => DoClearAllDcnExpectedValuesCommand(), (param) => CanClearAllDcnExpectedValuesCommand);
                }
                return clearAllDcnExpectedValuesCommand;
            }
        }

        private Boolean CanClearAllDcnExpectedValuesCommand
        {
            get
            {
                return CanEntryPointGlobalDcnAction(AllEntryPointsSelection);
            }
        }

        /// <summary>
        /// Shared predicate of the global entry point actions: false on an empty list; otherwise
        /// every row must be a primary, hold a GUIModel.EntryPoint and be UpToDate after
        /// refreshing. Example: two rows, one of them Discovering, give false.
        /// </summary>
        private Boolean CanEntryPointGlobalDcnAction(ICollection<EntryPointsRowTag> epRowTags)
        {
            if (epRowTags.Count == 0)
            {
                return false;
            }
            foreach (EntryPointsRowTag epRowTag in epRowTags)
            {
                if (!String.IsNullOrEmpty(epRowTag.ParentId))
                {
                    return false;
                }
                BELROBEX.GUIModel.EntryPoint ep = epRowTag.ItsElement as BELROBEX.GUIModel.EntryPoint;
                if (ep == null)
                {
                    return false;
                }
                // Each call refreshes the element's configured properties so the poll state comes
                // fresh from the model.
                ep.ProcessElementProperties(new List<BELROBEX.Common.PropertyIdentifier>(), BELROBEX.Common.Selection.Configured);
                if (ep.EntryPointData.PollState != (int)BELROBEX.InventoryManager.PollState.Values.UpToDate)
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Starts one background clear per selected entry point and shows a modal wait window for
        /// each; ShowDialog returns only when the done handler closes it, so the entry points are
        /// handled one after another.
        /// </summary>
        private void DoClearAllDcnExpectedValuesCommand()
        {
			BELROBEX.Common.MethodResult clearDcnExpectedValuesResult = BELROBEX.Common.MethodResult.OK;
            foreach (EntryPointsRowTag epRowTag in AllEntryPointsSelection)
            {
                BELROBEX.GUIModel.BWImClearAllDcnExpectedValues bwImClearAllDcnExpectedValues = new BELROBEX.GUIModel.BWImClearAllDcnExpectedValues(epRowTag.Name, BELROBEX.GUIModel.Statics.UserCookie);
                bwImClearAllDcnExpectedValues.BwDoneEvent += BWImClearAllDcnExpectedValues_BwDoneEvent;
				bwImClearAllDcnExpectedValues.RunWorkerAsync();
                waitWindow = new WaitWindow("      " + BELROBEX.GuiRD.GuiTranslation.Translate("DCNClearAllDcnExpectedValues", GuiRD.ModuleType.MainApp) + "      ");
                waitWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Closes the wait window of the current entry point, then reports success or the
        /// aggregated errors and writes the same outcome to the log.
        /// </summary>
        private void BWImClearAllDcnExpectedValues_BwDoneEvent(object sender, EventArgs e)
        {
            waitWindow.Close();
            BELROBEX.GUIModel.BWResultEventArgs myE = e as BELROBEX.GUIModel.BWResultEventArgs;
            if (myE.Result.Success)
            {
                DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("ClearAllDcnExpectedValuesSuccess"), GuiRD.GuiTranslation.Translate("Success"), MessageBoxButton.OK, MessageBoxImage.Information);
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: ClearAllDcnExpectedValues success");
            }
            else
            {
                DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("ClearAllDcnExpectedValuesFail") + ":\r\n" + myE.Result.GetAggregatedLocalizedErrorMessages(GuiRD.ModuleType.ErrorCodes), GuiRD.GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error, "DCNVM: ClearAllDcnExpectedValues error: {0}", myE.Result.ToString());
            }
        }
        #endregion

        #region SetAllDcnExpectedValuesCommand
        private ICommand setAllDcnExpectedValuesCommand;
        public ICommand SetAllDcnExpectedValuesCommand
        {
            get
            {
                if (setAllDcnExpectedValuesCommand == null)
                {
                    setAllDcnExpectedValuesCommand = new RelayCommand<Object>((param) => DoSetAllDcnExpectedValuesCommand(), (param) => CanSetAllDcnExpectedValuesCommand);
                }
                return setAllDcnExpectedValuesCommand;
            }
        }

        private Boolean CanSetAllDcnExpectedValuesCommand
        {
            get
            {
                return CanEntryPointGlobalDcnAction(AllEntryPointsSelection);
            }
        }

        /// <summary>
        /// Same one-at-a-time flow as DoClearAllDcnExpectedValuesCommand, with
        /// BWImSetAllDcnExpectedValues as the worker.
        /// </summary>
        private void DoSetAllDcnExpectedValuesCommand()
        {
            foreach (EntryPointsRowTag epRowTag in AllEntryPointsSelection)
            {
                BELROBEX.GUIModel.BWImSetAllDcnExpectedValues bwImSetAllDcnExpectedValues = new BELROBEX.GUIModel.BWImSetAllDcnExpectedValues(epRowTag.Name, BELROBEX.GUIModel.Statics.UserCookie);
                bwImSetAllDcnExpectedValues.BwDoneEvent += BWImSetAllDcnExpectedValues_BwDoneEvent;
				bwImSetAllDcnExpectedValues.RunWorkerAsync();
                waitWindow = new WaitWindow("      " + BELROBEX.GuiRD.GuiTranslation.Translate("DCNSetAllDcnExpectedValues", GuiRD.ModuleType.MainApp) + "      ");
                waitWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Closes the wait window, then reports and logs the outcome of one entry point.
        /// </summary>
        private void BWImSetAllDcnExpectedValues_BwDoneEvent(object sender, EventArgs e)
        {
            waitWindow.Close();
            BELROBEX.GUIModel.BWResultEventArgs myE = e as BELROBEX.GUIModel.BWResultEventArgs;
            if (myE.Result.Success)
            {
                DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("SetAllDcnExpectedValuesSuccess"), GuiRD.GuiTranslation.Translate("Success"), MessageBoxButton.OK, MessageBoxImage.Information);
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: SetAllDcnExpectedValues success");
            }
            else
            {
                DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("SetAllDcnExpectedValuesFail") + ":\r\n" + myE.Result.GetAggregatedLocalizedErrorMessages(GuiRD.ModuleType.ErrorCodes), GuiRD.GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error, "DCNVM: SetAllDcnExpectedValues error: {0}", myE.Result.ToString());
            }
        }
        #endregion
        #endregion

        #region DcnExpectedValues

        #region ClearDcnExpectedValuesCommand
        private ICommand clearDcnExpectedValuesCommand;
        public ICommand ClearDcnExpectedValuesCommand
        {
            get
            {
                if (clearDcnExpectedValuesCommand == null)
                {
                    clearDcnExpectedValuesCommand = new RelayCommand<Object>((param) => DoClearDcnExpectedValuesCommand(), (param) => CanClearDcnExpectedValuesCommand);
                }
                return clearDcnExpectedValuesCommand;
            }
        }

        /// <summary>
        /// Enabled only if every selected tree row has an element with a port address; selecting a
        /// node or card row disables it.
        /// </summary>
        private Boolean CanClearDcnExpectedValuesCommand
        {
            get
            {
                if (MeasuredNodesSelection.Count == 0)
                {
                    return false;
                }
                foreach (ElementRowTag row in MeasuredNodesSelection)
                {
                    if (row.ItsElement == null)
                    {
                        return false;
                    }

                    if (row.ItsElement.ElementAddress.AddressType != BELROBEX.Common.AddressType.PortAddress)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Same worker and wait window pattern as the deployment range commands; the worker runs
        /// BWClearDcnExpectedValues.
        /// </summary>
        private void DoClearDcnExpectedValuesCommand()
        {
            waitWindowBackgroundWorker = new System.ComponentModel.BackgroundWorker() { WorkerSupportsCancellation = true };
            waitWindowBackgroundWorker.DoWork += (s, e) => BWClearDcnExpectedValues();
            waitWindowBackgroundWorker.RunWorkerAsync();
            waitWindow = new WaitWindow("      " + BELROBEX.GuiRD.GuiTranslation.Translate("DCNClearAllDcnExpectedValues", GuiRD.ModuleType.MainApp) + "      ");
            waitWindow.ShowDialog();
        }

        /// <summary>
        /// Runs on the worker thread; without a service proxy it only closes the wait window and
        /// returns.
        /// </summary>
        private void BWClearDcnExpectedValues()
        {
            if (BELROBEX.GUIModel.Statics.ItsIModel.IWCF_IM == null)
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    waitWindow.Close();
                }));
                return;
            }
            BELROBEX.Common.MethodResult clearDcnExpectedValuesResult = BELROBEX.Common.MethodResult.OK;
            // The loop runs over a copy, so the bound selection may change on the UI thread while
            // the worker is still iterating.
            foreach (ElementRowTag row in new ObservableCollection<ElementRowTag>(MeasuredNodesSelection))
            {
                // Only port rows are sent, even though the predicate already requires port
                // addresses.
                if (row.ItsElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.PortAddress)
                {
                    BELROBEX.GUIModel.Statics.ItsIModel.IWCF_IM.ClearDcnExpectedValues(row.ItsElement.ElementAddress, BELROBEX.GUIModel.Statics.UserCookie, out clearDcnExpectedValuesResult);
                }
            }
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                waitWindow.Close();
            }));
            if (clearDcnExpectedValuesResult.Success)
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
               {
                   DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("ClearDcnExpectedValuesSuccess"), GuiRD.GuiTranslation.Translate("Success"), MessageBoxButton.OK, MessageBoxImage.Information);
               }));
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: ClearDcnExpectedValues success");
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
               {
                   DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("ClearDcnExpectedValuesFail") + ":\r\n" + clearDcnExpectedValuesResult.GetAggregatedLocalizedErrorMessages(GuiRD.ModuleType.ErrorCodes), GuiRD.GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
               }));
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error, "DCNVM: ClearDcnExpectedValues error: {0}", clearDcnExpectedValuesResult.ToString());
            }
        }
        #endregion

        #region SetDcnExpectedValuesCommand
        private ICommand setDcnExpectedValuesCommand;
        public ICommand SetDcnExpectedValuesCommand
        {
            get
            {
                if (setDcnExpectedValuesCommand == null)
                {
                    setDcnExpectedValuesCommand = new RelayCommand<Object>((param) => DoSetDcnExpectedValuesCommand(), (param) => CanSetDcnExpectedValuesCommand);
                }
                return setDcnExpectedValuesCommand;
            }
        }

        /// <summary>
        /// Enabled only if every selected link row holds a GUIModel.MeasuredLink whose
        /// ExpectedState is notExpected; rows of any other address type, such as port-level rows,
        /// disable it.
        /// </summary>
        private Boolean CanSetDcnExpectedValuesCommand
        {
            get
            {
                if (MeasuredLinksSelection.Count == 0)
                {
                    return false;
                }
                foreach (MeasuredLinkRowTag row in MeasuredLinksSelection)
                {
                    if (row.ItsElement == null)
                    {
                        return false;
                    }

                    if (row.ItsElement.ElementAddress.AddressType != BELROBEX.Common.AddressType.LinkAddress)
                    {
                        return false;
                    }
                    // The cast is safe here only because the address check above has passed; a
                    // link address is expected to belong to a MeasuredLink.
                    if ((row.ItsElement as BELROBEX.GUIModel.MeasuredLink).ExpectedState != BELROBEX.GUIModel.EnumExpectedState.notExpected)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Starts BWSetDcnExpectedValues on a worker and blocks on the wait window until the worker
        /// closes it.
        /// </summary>
        private void DoSetDcnExpectedValuesCommand()
        {
            waitWindowBackgroundWorker = new System.ComponentModel.BackgroundWorker() { WorkerSupportsCancellation = true };
            waitWindowBackgroundWorker.DoWork += (s, e) => BWSetDcnExpectedValues();
            waitWindowBackgroundWorker.RunWorkerAsync();
            waitWindow = new WaitWindow("      " + BELROBEX.GuiRD.GuiTranslation.Translate("DCNSetAllDcnExpectedValues", GuiRD.ModuleType.MainApp) + "      ");
            waitWindow.ShowDialog();
        }

        /// <summary>
        /// Runs on the worker thread over a copy of the link selection and calls the service once
        /// for each link row.
        /// </summary>
        private void BWSetDcnExpectedValues()
        {
            BELROBEX.Common.MethodResult setDcnExpectedValuesResult = BELROBEX.Common.MethodResult.OK;
            foreach (ElementRowTag row in new ObservableCollection<ElementRowTag>(MeasuredLinksSelection))
            {
                if (row.ItsElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.LinkAddress)
                {
                    BELROBEX.GUIModel.Statics.ItsIModel.IWCF_IM.SetDcnExpectedValues(row.ItsElement.ElementAddress as BELROBEX.Common.LinkAddress, BELROBEX.GUIModel.Statics.UserCookie, out setDcnExpectedValuesResult);
                }
            }
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                waitWindow.Close();
            }));
            if (setDcnExpectedValuesResult.Success)
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
               {
                   DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("SetDcnExpectedValuesSuccess"), GuiRD.GuiTranslation.Translate("Success"), MessageBoxButton.OK, MessageBoxImage.Information);
               }));
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: SetDcnExpectedValues success");
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
               {
                   DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("SetDcnExpectedValuesFail") + ":\r\n" + setDcnExpectedValuesResult.GetAggregatedLocalizedErrorMessages(GuiRD.ModuleType.ErrorCodes), GuiRD.GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
               }));
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error, "DCNVM: SetDcnExpectedValues error: {0}", setDcnExpectedValuesResult.ToString());
            }
        }
        #endregion

        #endregion

        #region ChangePAssword
        private ICommand changePasswordCommand = null;
        public ICommand ChangePasswordCommand
        {
            get
            {
                // Lazily creates the command once; CanChangePassword decides whether it is
                // enabled.
                return changePasswordCommand ?? (changePasswordCommand = new RelayCommand<Object>(
                    _ => ShowChangePasswordVm(),
                    _ => this.CanChangePassword));
            }
        }

        /// <summary>
        /// Opens the password dialog; the change itself starts only on OK, through ChangePassword.
        /// </summary>
        private void ShowChangePasswordVm()
        {
            var changeSnmpDcnPasswordVm = new ChangeSnmpPasswordVm();
            var snmpPasswordTw = new BELROBEX.GuiRD.ToolWindowViewModel(
                BELROBEX.GuiRD.GuiTranslation.Translate("ChangeSnmpPassword", BELROBEX.GuiRD.ModuleType.MainApp),
                changeSnmpDcnPasswordVm,
                BELROBEX.GUIModel.Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
            snmpPasswordTw.AddButtonsLevel(BELROBEX.GuiRD.GuiTranslation.Translate("ButtonOK"), true, true,
                BELROBEX.GuiRD.GuiTranslation.Translate("ButtonCancel"), true, true);
            snmpPasswordTw.OKButtonEvent += ChangePassword;
            snmpPasswordTw.ShowWindow(BELROBEX.GUIModel.Statics.MainWindow);
        }

        /// <summary>
        /// Passes the dialog window to the worker, which reads the entered passwords from it.
        /// </summary>
        private void ChangePassword(object sender, EventArgs e)
        {
            waitWindowBackgroundWorker = new System.ComponentModel.BackgroundWorker() { WorkerSupportsCancellation = true };
            waitWindowBackgroundWorker.DoWork += (s, ea) => BWChangePasswords(sender);
            waitWindowBackgroundWorker.RunWorkerAsync();
            waitWindow = new WaitWindow("      " + BELROBEX.GuiRD.GuiTranslation.Translate("DCNChangePasswords", BELROBEX.GuiRD.ModuleType.MainApp) + "      ");
            waitWindow.ShowDialog();
        }

        /// <summary>
        /// Runs on the worker thread; both passwords are encrypted with
        /// Encryption.GetEncryptedPassword before they are sent for entryPointSelected.
        /// </summary>
        private void BWChangePasswords(object sender)
        {
            BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
            BELROBEX.GuiRD.ToolWindowViewModel tw = sender as BELROBEX.GuiRD.ToolWindowViewModel;
            ChangeSnmpPasswordVm ep = tw.ItsContent as ChangeSnmpPasswordVm;
            if (ep.ControlValid)
            {
                BELROBEX.GUIModel.Statics.ItsIModel.IWCF_IM.ChangeSnmpPassword(entryPointSelected.ElementAddressName, BELROBEX.Common.Encryption.GetEncryptedPassword(ep.AdminPassword), BELROBEX.Common.Encryption.GetEncryptedPassword(ep.UserPassword), ep.SelectedPasswordType, BELROBEX.GUIModel.Statics.UserCookie, out result);
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
               {
                   this.waitWindow.Close();
               }));
                // A result with warnings is shown like a failure, in an error box with the
                // aggregated messages.
                if (!result.Success || result.HasWarnings)
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                   {
                       DXMessageBox.Show(Application.Current.MainWindow, result.GetAggregatedLocalizedErrorMessages(GuiRD.ModuleType.ErrorCodes), GuiRD.GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                   }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                   {
                       DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("ChangeSNMPPasswordSuccess"), GuiRD.GuiTranslation.Translate("Success"), MessageBoxButton.OK, MessageBoxImage.Information);
                   }));
                }
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
               {
                   this.waitWindow.Close();
                   DXMessageBox.Show(Application.Current.MainWindow, "Invalid parameters");
               }));
            }
        }

        /// <summary>
        /// Needs at least one selected row, all of them primaries; only the first selected row has
        /// its element and UpToDate poll state checked.
        /// </summary>
        private Boolean CanChangePassword
        {
            get
            {
                if (AllEntryPointsSelection.Count == 0)
                {
                    return false;
                }
                foreach (BELROBEX.EvveLia.EntryPointsRowTag row in AllEntryPointsSelection)
                {
                    if (row.ParentId != null && row.ParentId != String.Empty)
                        return false;
                }

                BELROBEX.GUIModel.EntryPoint entryPoint = AllEntryPointsSelection[0].ItsElement as BELROBEX.GUIModel.EntryPoint;
                if (entryPoint == null)
                {
                    return false;
                }
                // Refreshes the configured properties so the poll state read next is current.
                entryPoint.ProcessElementProperties(new List<BELROBEX.Common.PropertyIdentifier>(), BELROBEX.Common.Selection.Configured);
                if (entryPoint.EntryPointData.PollState != (int)BELROBEX.InventoryManager.PollState.Values.UpToDate)
                {
                    return false;
                }
                if (AllEntryPointsSelection.Count != 0)
                {
                    return AllEntryPointsSelection.All(row => string.IsNullOrEmpty(row.ParentId));
                }

                return false;
            }
        }
        #endregion

        #region ApplyPassword
        private ICommand applyPasswordCommand = null;
        public ICommand ApplyPasswordCommand
        {
            get
            {
                return applyPasswordCommand ?? (applyPasswordCommand = new RelayCommand<Object>(
                    _ => ApplyPassword(),
                    _ => this.CanApplyPassword));
            }
        }

        /// <summary>
        /// Starts BWApplyPasswords on a worker and blocks on the wait window until the worker
        /// closes it.
        /// </summary>
        private void ApplyPassword()
        {
            waitWindowBackgroundWorker = new System.ComponentModel.BackgroundWorker() { WorkerSupportsCancellation = true };
            waitWindowBackgroundWorker.DoWork += (s, ea) => BWApplyPasswords();
            waitWindowBackgroundWorker.RunWorkerAsync();
            waitWindow = new WaitWindow("      " + BELROBEX.GuiRD.GuiTranslation.Translate("DCNApplyPasswords", BELROBEX.GuiRD.ModuleType.MainApp) + "      ");
            waitWindow.ShowDialog();
        }

        /// <summary>
        /// Applies the SNMP password for entryPointSelected; as in BWChangePasswords, warnings are
        /// shown as errors.
        /// </summary>
        private void BWApplyPasswords()
        {
            BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
            BELROBEX.GUIModel.Statics.ItsIModel.IWCF_IM.ApplySnmpPassword(this.entryPointSelected.ElementAddressName, BELROBEX.GUIModel.Statics.UserCookie, out result);
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
           {
               this.waitWindow.Close();
           }));
            if (!result.Success || result.HasWarnings)
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    DXMessageBox.Show(Application.Current.MainWindow, result.GetAggregatedLocalizedErrorMessages(GuiRD.ModuleType.ErrorCodes), GuiRD.GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
               {
                   DXMessageBox.Show(Application.Current.MainWindow, GuiRD.GuiTranslation.Translate("ApplySNMPPasswordSuccess"), GuiRD.GuiTranslation.Translate("Success"), MessageBoxButton.OK, MessageBoxImage.Information);
               }));
            }
        }

        /// <summary>
        /// Same rule as CanChangePassword: only primaries, with the first selected row in UpToDate
        /// poll state.
        /// </summary>
        private Boolean CanApplyPassword
        {
            get
            {
                if (AllEntryPointsSelection.Count == 0)
                {
                    return false;
                }
                foreach (BELROBEX.EvveLia.EntryPointsRowTag row in AllEntryPointsSelection)
                {
                    if (row.ParentId != null && row.ParentId != String.Empty)
                        return false;
                }

                BELROBEX.GUIModel.EntryPoint entryPoint = AllEntryPointsSelection[0].ItsElement as BELROBEX.GUIModel.EntryPoint;
                if (entryPoint == null)
                {
                    return false;
                }
                entryPoint.ProcessElementProperties(new List<BELROBEX.Common.PropertyIdentifier>(), BELROBEX.Common.Selection.Configured);
                if (entryPoint.EntryPointData.PollState != (int)BELROBEX.InventoryManager.PollState.Values.UpToDate)
                {
                    return false;
                }
                if (AllEntryPointsSelection.Count != 0)
                {
                    return AllEntryPointsSelection.All(row => string.IsNullOrEmpty(row.ParentId));
                }

                return false;
            }
        }

        #endregion

        #region EntryPointFollowMe
        /// <summary>
        /// Setting it notifies, selects the entry point in the panel and the row highlight, and
        /// runs UpdateGraph, so the graph shows which nodes this entry point reaches.
        /// </summary>
        public EntryPointsRowTag EntryPointFollowMe
        {
            get { return entryPointFollowMe; }
            set
            {
                entryPointFollowMe = value;
                OnPropertyChanged("EntryPointFollowMe");
                // A null value leaves the previous entry point selection and its panel in place.
                if (entryPointFollowMe != null) EntryPointSelected(entryPointFollowMe.ItsElement);
                UpdateGraph();
            }
        }
        #endregion

        #region NodeTreeGridSelectionChangedCommand
        private ICommand nodeTreeGridSelectionChangedCommand = null;
        public ICommand NodeTreeGridSelectionChangedCommand
        {
            get { return nodeTreeGridSelectionChangedCommand ?? (nodeTreeGridSelectionChangedCommand = new RelayCommand<object>(NodeTreeGridSelectionChanged)); }
        }

        /// <summary>
        /// Only a single selected tree row updates the node panel; with several rows, or none, the
        /// previous panel stays.
        /// </summary>
        private void NodeTreeGridSelectionChanged(object param = null)
        {
            if (MeasuredNodesSelection.Count == 1 && MeasuredNodesSelection[0].ItsElement != null)
            {
                ElementSelected(MeasuredNodesSelection[0].ItsElement);
            }
        }
        #endregion

        #region NodeTableSelectionChangedCommand

        private ICommand nodeTableSelectionChangedCommand = null;
        public ICommand NodeTableSelectionChangedCommand
        {
            get { return nodeTableSelectionChangedCommand ?? (nodeTableSelectionChangedCommand = new RelayCommand<object>(NodeTableSelectionChanged)); }
        }

        /// <summary>
        /// Same as NodeTreeGridSelectionChanged, but for the table view selection.
        /// </summary>
        private void NodeTableSelectionChanged(object param = null)
        {
            if (MeasuredNodesInTableViewSelection.Count == 1 && MeasuredNodesInTableViewSelection[0].ItsElement != null)
            {
                ElementSelected(MeasuredNodesInTableViewSelection[0].ItsElement);
            }
        }
        #endregion

        #region MeasuredLink

        /// <summary>
        /// The change is logged and announced first; only a row with an element then moves the link
        /// panel and highlight through LinkSelected.
        /// </summary>
        public MeasuredLinkRowTag SelectedMeasuredLink
        {
            get { return selectedMeasuredLink; }
            set
            {
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: SelectedMeasuredLink: {0}", value == null ? "null" : value.Id);
                selectedMeasuredLink = value;
                OnPropertyChanged("SelectedMeasuredLink");
                // Setting null does not clear linkSelected or its panel; the delete paths clear
                // those themselves.
                if (selectedMeasuredLink == null || selectedMeasuredLink.ItsElement == null)
                {
                    return;
                }
                LinkSelected(selectedMeasuredLink.ItsElement);
            }
        }
        #endregion

        #region AddGraph and UpdateAndLayout
        private ICommand addGraphCommand = null;
        public ICommand AddGraphCommand
        {
            get
            {
                if (addGraphCommand == null)
                {
                    addGraphCommand = new RelayCommand(AddGraphCommandExecute, () => this.DoUpdateGraphCommand);
                }
                return addGraphCommand;
            }
        }

        /// <summary>
        /// Always true, so the graph commands are always enabled.
        /// </summary>
        private Boolean DoUpdateGraphCommand
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Brings the graph in line with the dictionaries: it adds missing measured nodes and links
        /// with their icons, then removes edges not in linkRowTag and nodes not in elementRowTag;
        /// cards and ports never get graph items.
        /// </summary>
        private void AddGraphCommandExecute()
        {
            foreach (var pair in elementRowTag)
            {
                var node = pair.Key as BELROBEX.GUIModel.MeasuredNode;
                if (node != null && !MyGraphBase.ElementInGraph(node))
                {
                    MyGraphBase.GraphAddElement(node);
                    MyIconLabelStyle graphIconLabelStyle = GetIconLabelStyle(node);
                    MyGraphBase.GraphAddIcon(node, graphIconLabelStyle);
                }
            }
            foreach (var pair in linkRowTag)
            {
                var link = pair.Key as BELROBEX.GUIModel.MeasuredLink;
                if (link != null && !MyGraphBase.ElementInGraph(link))
                {
                    MyGraphBase.GraphAddElement(link);
                    // GetIconLabelStyle is called after the link already has a row, so this call
                    // also adds or updates the link's entry in OverviewLinks.
                    MyIconLabelStyle graphIconLabelStyle = GetIconLabelStyle(link);
                    MyGraphBase.GraphAddIcon(link, graphIconLabelStyle);
                }
            }
            // Items to remove are collected first, because the graph's edge and node collections
            // cannot be changed while they are being enumerated.
            List<GuiRD.IElement> removeEdge = new();
            foreach (IEdge iEdge in ItsDCNGraphVM.Edges)
            {
                ModelItemTag modelItemTag = iEdge.Tag as ModelItemTag;
                if (modelItemTag != null && modelItemTag.ItsElement != null && !(linkRowTag.ContainsKey(modelItemTag.ItsElement)))
                {
                    removeEdge.Add(modelItemTag.ItsElement);
                }
            }
            foreach (GuiRD.IElement element in removeEdge)
            {
                MyGraphBase.GraphRemoveElement(element);
            }

            List<GuiRD.IElement> removeNode = new();
            foreach (INode iNode in ItsDCNGraphVM.Nodes)
            {
                ModelItemTag modelItemTag = iNode.Tag as ModelItemTag;

                if (modelItemTag != null && modelItemTag.ItsElement != null && !(elementRowTag.ContainsKey(modelItemTag.ItsElement)))
                {
                    removeNode.Add(modelItemTag.ItsElement);
                }
            }
            foreach (GuiRD.IElement element in removeNode)
            {
                MyGraphBase.GraphRemoveElement(element);
            }
        }

        /// <summary>
        /// For each entry point, asks the service for its nodes; only when exactly one node comes
        /// back is that node's DcnNodeTag given the entry point's name.
        /// </summary>
        private void UpdateEntryPointsInGraph()
        {
            if (BELROBEX.GUIModel.Statics.IWCF_IM == null || BELROBEX.GUIModel.Statics.ItsIModel == null)
            {
                return;
            }
            foreach (var elementRow in AllEntryPoints)
            {
                BELROBEX.Common.MethodResult result;
                BELROBEX.Common.Model.NetworkElementData entryPointData = BELROBEX.GUIModel.Statics.IWCF_IM.GetNodesForEntryPoint(elementRow.Name, BELROBEX.GUIModel.Statics.UserCookie, out result);
                if (result.Success)
                {
                    // With two or more children, no node gets a name for this entry point; with
                    // zero, nothing is set either.
                    if (entryPointData.Children.Count == 1)
                    {
                        BELROBEX.GUIModel.MeasuredNode measuredNode = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetMeasuredElement<BELROBEX.GUIModel.MeasuredNode>(entryPointData.Children[0].ElementAddress);
                        if (measuredNode != null)
                        {
                            IModelItem node = null;
                            if (MyGraphBase.GetElementFromGraph(measuredNode, ref node))
                            {
                                DcnNodeTag dcnTag = ((ITagOwner)node).Tag as DcnNodeTag;
                                if (dcnTag != null)
                                {
                                    dcnTag.DcnEntryPointName = elementRow.Name;
                                }
                            }
                        }
                    }
                    // The displays are redrawn after each successful call, even when no tag
                    // changed.
                    MyGraphBase.InvalidateDisplays();
                }
            }
        }

        private ICommand updateAndLayoutGraphCommand = null;
        public ICommand UpdateAndLayoutGraphCommand
        {
            get
            {
                if (updateAndLayoutGraphCommand == null)
                {
                    updateAndLayoutGraphCommand = new RelayCommand(UpdateAndLayoutGraphCommandExecute, () => this.DoUpdateGraphCommand);
                }
                return updateAndLayoutGraphCommand;
            }
        }
        #endregion

        #region UpdateAndLayoutGraph Execution

        /// <summary>
        /// Order matters: the graph is reconciled first, so the entry point names can be set on
        /// nodes that now exist, and the layout runs last over the final set of items.
        /// </summary>
        private void UpdateAndLayoutGraphCommandExecute()
        {
            AddGraphCommandExecute();
            UpdateEntryPointsInGraph();
            MyLayouter.DoItsLayoutNetwork(0);
        }
        #endregion

        #region ClearGraphCommand
        private ICommand clearGraphCommand = null;
        public ICommand ClearGraphCommand
        {
            get
            {
                if (clearGraphCommand == null)
                {
                    clearGraphCommand = new RelayCommand<Object>((param) => ClearGraph());
                }
                return clearGraphCommand;
            }
        }

        /// <summary>
        /// Highlights are cleared only while a graph control exists; the graph model is removed in
        /// any case.
        /// </summary>
        private void ClearGraph()
        {
            if (this.MyGraphBase.ItsGraphControl != null)
            {
                MyGraphBase.ItsGraphControl.HighlightPaintManager.ClearHighlights();
            }
            MyGraphBase.RemoveGraphModel();
        }
        #endregion

        #region PromoteNodesCommand
        private ICommand promoteNodesCommand = null;

        public ICommand PromoteNodesCommand
        {
            get
            {
                if (promoteNodesCommand == null)
                {
                    promoteNodesCommand = new RelayCommand<Object>((param) => DoPromoteNodesCommand(), (param) => CanPromoteNodesCommand);
                }
                return promoteNodesCommand;
            }
        }

        private Boolean CanPromoteNodesCommand
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Completion is handled by RunWorkerCompleted, which BackgroundWorker raises on the thread
        /// that started it, so the wait window is closed on the UI thread.
        /// </summary>
        private void DoPromoteNodesCommand()
        {
            waitWindowBackgroundWorker = new System.ComponentModel.BackgroundWorker() { WorkerSupportsCancellation = true };
            waitWindowBackgroundWorker.DoWork += (s, e) => BWPromoteDevices();
			waitWindowBackgroundWorker.RunWorkerCompleted += WaitWindowBackBackgroundWorker_RunWorkerCompleted;
			waitWindowBackgroundWorker.RunWorkerAsync();
            waitWindow = new WaitWindow("      " + BELROBEX.GuiRD.GuiTranslation.Translate("DCNPromoteDevices", BELROBEX.GuiRD.ModuleType.MainApp) + "      ");
            waitWindow.ShowDialog();
        }

        /// <summary>
        /// Runs on the worker thread over the tree selection; promote errors are only logged, and
        /// the user sees no message.
        /// </summary>
        private void BWPromoteDevices()
        {
            bool promoteCard;
            foreach (ElementRowTag row in MeasuredNodesSelection)
            {
                BELROBEX.Common.MethodResult promoteElementResult = BELROBEX.Common.MethodResult.OK;
                // promoteCard set to true means the row is skipped: for LinkEndPoint rows, and for
                // a card whose parent node is also selected. Example: selecting node N and its
                // card C promotes only N; selecting C alone promotes C.
                promoteCard = false;
                if (row.ItsElement != null)
                {
                    if (row.ItsElement is BELROBEX.GUIModel.LinkEndPoint)
                    {
                        promoteCard = true;
                    }
                    BELROBEX.GUIModel.MeasuredCard card = row.ItsElement as BELROBEX.GUIModel.MeasuredCard;
                    if (card != null)
                    {
                        foreach (ElementRowTag checkRow in MeasuredNodesSelection)
                        {
                            // Compares addresses with Equals, so the match holds even when the
                            // selected parent row holds a different element object for the same
                            // address.
                            if (checkRow.ItsElement != null && checkRow.ItsElement.ElementAddress.Equals(card.Parent.ElementAddress))
                            {
                                promoteCard = true;
                                break;
                            }
                        }
                    }
                    if (!promoteCard)
                    {
                        row.ItsElement.Promote(ref promoteElementResult);
                        BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: Promoting Device {0}", row.ItsElement.ElementAddress.ToString());
                        if (!promoteElementResult.Success)
                        {
                            BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error, "DCNVM: Promote Device {0} error: {1}",
                                row.ItsElement.ElementAddress.ToString(), promoteElementResult.Errors.Count > 0 ? promoteElementResult.Errors[0].ErrorText : "");
                        }
                        else
                        {
                            BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: Promote Device {0} success", row.ItsElement.ElementAddress.ToString());
                        }
                    }
                }
            }
        }
        #endregion

        #region PromoteLinksCommand
        private ICommand promoteLinksCommand = null;

        public ICommand PromoteLinksCommand
        {
            get
            {
                if (promoteLinksCommand == null)
                {
                    promoteLinksCommand = new RelayCommand<Object>((param) => DoPromoteLinksCommand(), (param) => CanPromoteLinksCommand);
                }
                return promoteLinksCommand;
            }
        }

        private Boolean CanPromoteLinksCommand
        {
            get
            {
                return true;
            }
        }

        private void DoPromoteLinksCommand()
        {
            waitWindowBackgroundWorker = new System.ComponentModel.BackgroundWorker() { WorkerSupportsCancellation = true };
            waitWindowBackgroundWorker.DoWork += (s, e) => BWPromoteLinks();
            waitWindowBackgroundWorker.RunWorkerCompleted += WaitWindowBackBackgroundWorker_RunWorkerCompleted;
            waitWindowBackgroundWorker.RunWorkerAsync();
            waitWindow = new WaitWindow("      " + BELROBEX.GuiRD.GuiTranslation.Translate("DCNPromoteLinks", BELROBEX.GuiRD.ModuleType.MainApp) + "      ");
            waitWindow.ShowDialog();
        }

        /// <summary>
        /// Promotes only rows with a link address; port-level rows in the selection are passed
        /// over.
        /// </summary>
        private void BWPromoteLinks()
        {
            foreach (MeasuredLinkRowTag row in MeasuredLinksSelection)
            {
                if (row.ItsElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.LinkAddress)
                {
                    BELROBEX.Common.MethodResult promoteLinkResult = BELROBEX.Common.MethodResult.OK;
                    BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: Promoting Link {0}", row.ItsElement.ElementAddress.ToString());
                    row.ItsElement.Promote(ref promoteLinkResult);
                    if (!promoteLinkResult.Success)
                    {
                        BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error, "DCNVM: Promote Link {0} error: {1}",
                            row.ItsElement.ElementAddress.ToString(), promoteLinkResult.Errors.Count > 0 ? promoteLinkResult.Errors[0].ErrorText : "");
                    }
                    else
                    {
                        BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: Promote Link {0} success", row.ItsElement.ElementAddress.ToString());
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Shared completion handler of the promote workers; it closes the wait window in the
        /// field, which holds the one the same command created.
        /// </summary>
        private void WaitWindowBackBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            waitWindow.Close();
        }

        #region SearchCommand
        private ICommand searchCommand = null;

        public ICommand SearchCommand
        {
            get { return searchCommand ?? (searchCommand = new RelayCommand(DoSearchCommand)); }
        }

        /// <summary>
        /// Despite the name, it only switches MeasuredNodesInTableView.
        /// </summary>
        private void DoSearchCommand()
        {
            BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: search start");

            MeasuredNodesInTableView = !MeasuredNodesInTableView;
        }
        #endregion

        #region UpdateNodeViewCommand

        private ICommand updateNodeViewCommand = null;

        public ICommand UpdateNodeViewCommand
        {
            get
            {
                if (updateNodeViewCommand == null)
                {
                    updateNodeViewCommand = new RelayCommand<Object>((param) => UpdateNodeView());
                }
                return updateNodeViewCommand;
            }
        }

        /// <summary>
        /// Rebuilds the node tree from the model: disposes and drops all node rows, the node panel,
        /// the selection and the device overview, then walks node, card and port three levels deep.
        /// </summary>
        private void UpdateNodeView()
        {
            foreach (var row in MeasuredNodes)
            {
                row.Dispose();
            }
            MeasuredNodes.Clear();
            elementRowTag.Clear();
            if (ItsNodePropertyNavBarVM != null) { ItsNodePropertyNavBarVM.Dispose(); }
            ItsNodePropertyNavBarVM = null;
            MeasuredNodesSelection.Clear();
            elementSelected = null;
            OverviewDevices.Clear();

            BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
            // Each AddElement call here uses rerender true, so every node added runs a full graph
            // reconcile and layout.
            foreach (BELROBEX.GuiRD.IElement measuredNode in BELROBEX.GUIModel.Statics.ItsIModel.GetMeasuredNodes())
            {
                AddElement(measuredNode.Parent, measuredNode);
                // The same result object is reused for all GetListChildren calls, and its outcome
                // is not checked.
                foreach (BELROBEX.GuiRD.IElement card in measuredNode.GetListChildren(ref result))
                {
                    AddElement(measuredNode, card);
                    foreach (BELROBEX.GuiRD.IElement port in card.GetListChildren(ref result))
                    {
                        AddElement(card, port);
                    }
                }
            }
            CalcMeasuredCounters();
            // Raised once more after the loop, since OverviewDevices was rebuilt in place.
            OnPropertyChanged("OverviewDevices");
        }

        #endregion

        #region UpdateLinkViewCommand

        private ICommand updateLinkViewCommand = null;

        public ICommand UpdateLinkViewCommand
        {
            get
            {
                if (updateLinkViewCommand == null)
                {
                    updateLinkViewCommand = new RelayCommand<Object>((param) => UpdateLinkView());
                }
                return updateLinkViewCommand;
            }
        }

        /// <summary>
        /// Rebuilds the link table from the model after dropping all link rows, the link panel and
        /// the link overview.
        /// </summary>
        private void UpdateLinkView()
        {
            foreach (var row in MeasuredLinks)
            {
                row.Dispose();
            }
            MeasuredLinks.Clear();
            linkRowTag.Clear();
            if (ItsLinkPropertyNavBarVM != null) { ItsLinkPropertyNavBarVM.Dispose(); }
            ItsLinkPropertyNavBarVM = null;
            MeasuredLinksSelection.Clear();
            // Setting the property to null only notifies; linkSelected is cleared on the next
            // line.
            SelectedMeasuredLink = null;
            linkSelected = null;
            OverviewLinks.Clear();

            BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
            foreach (BELROBEX.GuiRD.IElement measuredLink in BELROBEX.GUIModel.Statics.ItsIModel.GetMeasuredLinks(ref result))
            {
                AddElement(measuredLink.Parent, measuredLink);
            }
            CalcMeasuredCounters();
            OnPropertyChanged("OverviewLinks");
        }
        #endregion
        #endregion
        #endregion
        #endregion

        #region Private
        #region Method

        /// <summary>
        /// Only nodes can be moved, nothing reacts to clicks, and both nodes and edges can be
        /// selected; the decorators make AddHighlight draw the follow-me highlight.
        /// </summary>
        private void ConfigureInteraction()
        {
            MyGraphBase.EditorInputMode.MovableItems = GraphItemTypes.Node;
            MyGraphBase.EditorInputMode.ClickableItems = GraphItemTypes.None;
            MyGraphBase.EditorInputMode.SelectableItems = GraphItemTypes.Node | GraphItemTypes.Edge;

            ItsDCNGraphVM.GetDecorator().NodeDecorator.HighlightDecorator.SetImplementation(
                new NodeHighlightFollowMeInstaller());
            ItsDCNGraphVM.GetDecorator().EdgeDecorator.HighlightDecorator.SetImplementation(
                new EdgeHighlightFollowMeInstaller());
        }

        /// <summary>
        /// Reselecting the same element does nothing; otherwise the previous selection is cleared,
        /// a new node panel is created and the graph item is highlighted.
        /// </summary>
        private void ElementSelected(BELROBEX.GuiRD.IElement element)
        {
            if (elementSelected != null && elementSelected == element)
            {
                return;
            }
            ClearElementSelection();

            elementSelected = element;
            ItsNodePropertyNavBarVM = new PropertyNavBarVM(element, MainFactory);

            if (MyGraphBase.ItsGraphControl == null)
            {
                return;
            }
            IModelItem iItem = null;

            // The highlight is placed on the graph item of element.GetNode(), while
            // ClearElementSelection removes it from the parent only for card addresses.
            var itsNode  = element.GetNode();
            if (MyGraphBase.GetElementFromGraph(itsNode, ref iItem))
            {
                MyGraphBase.ItsGraphControl.HighlightPaintManager.AddHighlight(iItem);
            }
        }

        /// <summary>
        /// With no argument, any current selection is cleared; the argument lets a caller skip
        /// clearing when it is the element already selected.
        /// </summary>
        private void ClearElementSelection(BELROBEX.GuiRD.IElement? element = null)
        {
            if (elementSelected == null || elementSelected == element)
            {
                return;
            }
            IModelItem iItem = null;
            // Cards have no graph item of their own, so the highlight to remove belongs to the
            // parent node.
            var itsNode = elementSelected.ElementAddress.AddressType == BELROBEX.Common.AddressType.CardAddress ? elementSelected.Parent : elementSelected;
            if (MyGraphBase.ItsGraphControl != null && MyGraphBase.GetElementFromGraph(itsNode, ref iItem))
            {
                MyGraphBase.ItsGraphControl.HighlightPaintManager.RemoveHighlight(iItem);
            }
            if (itsNodePropertyNavBarVM != null) { itsNodePropertyNavBarVM.Dispose(); }
            ItsNodePropertyNavBarVM = null;
            elementSelected = null;
        }

        /// <summary>
        /// Same pattern as ElementSelected for links; links have their own graph items, so the
        /// element itself is highlighted.
        /// </summary>
        private void LinkSelected(BELROBEX.GuiRD.IElement element)
        {
            if (linkSelected != null && linkSelected == element)
            {
                return;
            }
            ClearLinkSelection(element);

            linkSelected = element;
            ItsLinkPropertyNavBarVM = new PropertyNavBarVM(element, MainFactory);

            if (MyGraphBase.ItsGraphControl == null)
            {
                return;
            }
            IModelItem iItem = null;
            if (MyGraphBase.GetElementFromGraph(element, ref iItem))
            {
                MyGraphBase.ItsGraphControl.HighlightPaintManager.AddHighlight(iItem);
            }
        }

        private void ClearLinkSelection(BELROBEX.GuiRD.IElement? element = null)
        {
            if (linkSelected == null || linkSelected == element)
            {
                return;
            }
            IModelItem iItem = null;
            if (MyGraphBase.ItsGraphControl != null && MyGraphBase.GetElementFromGraph(linkSelected, ref iItem))
            {
                MyGraphBase.ItsGraphControl.HighlightPaintManager.RemoveHighlight(iItem);
            }
            if (itsLinkPropertyNavBarVM != null) { itsLinkPropertyNavBarVM.Dispose(); }
            ItsLinkPropertyNavBarVM = null;
            linkSelected = null;
        }

        /// <summary>
        /// Marks the entry point's row as highlighted and opens its property panel; entry points
        /// have no graph item.
        /// </summary>
        private void EntryPointSelected(BELROBEX.GuiRD.IElement element)
        {
            if (entryPointSelected != null && entryPointSelected == element)
            {
                return;
            }
            ClearEntryPointSelection(element);

            entryPointSelected = element;
            // Entry points without a row in entryPointRowTag get the panel but no row highlight.
            if (entryPointRowTag.ContainsKey(element))
            {
                entryPointRowTag[element].RowHighlighted = true;
            }
            ItsEntryPointPropertyNavBarVM = new PropertyNavBarVM(element, MainFactory);
        }

        private void ClearEntryPointSelection(BELROBEX.GuiRD.IElement? element = null)
        {
            if (entryPointSelected == null || entryPointSelected == element)
            {
                return;
            }
            if (entryPointRowTag.ContainsKey(entryPointSelected))
            {
                entryPointRowTag[entryPointSelected].RowHighlighted = false;
            }
            if (itsEntryPointPropertyNavBarVM != null) { itsEntryPointPropertyNavBarVM.Dispose(); }
            ItsEntryPointPropertyNavBarVM = null;
            entryPointSelected = null;
        }

        /// <summary>
        /// Marks every graph node as disabled, then enables those the followed entry point reaches.
        /// Example: nodes A, B and C in the graph, service returns A and C: B is shown disabled.
        /// </summary>
        private void UpdateGraph()
        {
            if (BELROBEX.GUIModel.Statics.ItsIModel == null || BELROBEX.GUIModel.Statics.IWCF_IM == null || EntryPointFollowMe == null)
            {
                return;
            }

            BELROBEX.Common.MethodResult gnfepResult;
            BELROBEX.Common.Model.NetworkElementData gnfepData = BELROBEX.GUIModel.Statics.IWCF_IM.GetNodesForEntryPoint(EntryPointFollowMe.Name, BELROBEX.GUIModel.Statics.UserCookie, out gnfepResult);
            // On failure the enabled states stay as they were.
            if (gnfepResult.Success)
            {
                foreach (INode iNode in this.MyGraphBase.ItsGraphVM.Nodes)
                {
                    NetworkNodeTag nodeTag = iNode.Tag as NetworkNodeTag;
                    if (nodeTag != null)
                    {
                        nodeTag.NodeEnabledStatus = false;
                    }
                }
                foreach (BELROBEX.Common.Model.NetworkElementData elData in gnfepData.Children)
                {
                    BELROBEX.GUIModel.MeasuredNode measuredNode = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetMeasuredElement<BELROBEX.GUIModel.MeasuredNode>(elData.ElementAddress);
                    if (measuredNode != null)
                    {
                        IModelItem node = null;
                        if (MyGraphBase.GetElementFromGraph(measuredNode, ref node))
                        {
                            (((ITagOwner)node).Tag as NetworkNodeTag).NodeEnabledStatus = true;
                        }
                    }
                }
                MyGraphBase.InvalidateDisplays();
            }
        }

        /// <summary>
        /// Initial fill: entry points first, with null parent, then nodes with their cards and
        /// ports, then links; a failed entry point fetch skips only the entry points.
        /// </summary>
        private void FillTable()
        {
            BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
            Dictionary<string, BELROBEX.GuiRD.IElement> entryPoints = BELROBEX.GUIModel.Statics.ItsIModel.GetDcnEntryPoints(ref result);
            if (result.Success)
            {
                foreach (BELROBEX.GuiRD.IElement element in entryPoints.Values)
                {
                    // Each entry point added becomes EntryPointFollowMe, so after the loop the
                    // last one added is followed.
                    AddElement(null, element);
                }
            }
            foreach (BELROBEX.GuiRD.IElement measuredNode in BELROBEX.GUIModel.Statics.ItsIModel.GetMeasuredNodes())
            {
                AddElement(measuredNode.Parent, measuredNode);
                foreach (BELROBEX.GuiRD.IElement card in measuredNode.GetListChildren(ref result))
                {
                    AddElement(measuredNode, card);
                    foreach (BELROBEX.GuiRD.IElement port in card.GetListChildren(ref result))
                    {
                        AddElement(card, port);
                    }
                }
            }
            // Links come after the ports: while ports are added MeasuredLinks is still empty, so
            // the port branch of AddElement creates no port-level rows here; the link rows bring
            // their own children.
            foreach (BELROBEX.GuiRD.IElement measuredLink in BELROBEX.GUIModel.Statics.ItsIModel.GetMeasuredLinks(ref result))
            {
                AddElement(measuredLink.Parent, measuredLink);
            }
            CalcMeasuredCounters();
        }

        /// <summary>
        /// Creates the graph icon and toggles the overall odmcn promote state based on the element type. <br />
        /// If desired, ElementAttributes and GraphLink Icons of this elements data context will be updated at item source level.
        /// </summary>
        private MyIconLabelStyle GetIconLabelStyle(BELROBEX.GuiRD.IElement element, bool addToOverviewDevices = false)
        {
            BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
            List<BELROBEX.GuiRD.IElement> children = null;
            // The default state returned for any address type the switch does not handle.
            MyIconLabelStyle? iconLabelStyle = NotInDbIconStyle;

            switch (element.ElementAddress.AddressType)
            {
                // A node gets NotInDb if it is itself promotable, InDb if neither it nor any child
                // is promotable, and PartialInDb if it is not promotable but a child is. With
                // addToOverviewDevices false, a node not yet in the overview keeps the NotInDb
                // default without any check.
                case BELROBEX.Common.AddressType.NodeAddress:
                    if (addToOverviewDevices && !overviewDevices.ContainsKey(element))
                    {
                        overviewDevices.Add(element, PromoteState.NotInDb);
                    }

                    if (overviewDevices.ContainsKey(element))
                    {
                        if (element.IsPromotable)
                        {
                            iconLabelStyle = NotInDbIconStyle;
                            overviewDevices[element] = PromoteState.NotInDb;
                        }
                        else
                        {
                            iconLabelStyle = InDbIconStyle;
                            overviewDevices[element] = PromoteState.InDb;
                            // If the children cannot be read, the node stays InDb.
                            children = element.GetListChildren(ref result);
                            if (!result.Success)
                            {
                                return iconLabelStyle;
                            }
                            foreach (BELROBEX.GuiRD.IElement c in children)
                            {
                                if (c.IsPromotable)
                                {
                                    iconLabelStyle = PartialInDbIconStyle;
                                    overviewDevices[element] = PromoteState.PartialInDb;
                                    break;
                                }
                            }
                        }
                    }
                    break;

                // A card's own style depends only on itself; the parent node's state is
                // recalculated here as well, but only when the parent already has a row.
                case BELROBEX.Common.AddressType.CardAddress:
                    {
                        iconLabelStyle = element.IsPromotable ? NotInDbIconStyle : InDbIconStyle;
                        BELROBEX.GuiRD.IElement parent = element.Parent;
                        if (parent != null)
                        {
                            if (elementRowTag.ContainsKey(parent))
                            {
                                children = parent.GetListChildren(ref result);
                                if (result.Success)
                                {
                                    // Example: the parent is not promotable but one sibling card
                                    // is promotable, so the parent row and graph icon get the
                                    // partial style; a promotable parent stays NotInDb whatever
                                    // its children are.
                                    if (addToOverviewDevices && !overviewDevices.ContainsKey(parent))
                                    {
                                        overviewDevices.Add(parent, PromoteState.NotInDb);
                                    }
                                    MyIconLabelStyle parentIconLabelStyle = parent.IsPromotable ? NotInDbIconStyle : InDbIconStyle;
                                    PromoteState promoteState = parent.IsPromotable ? PromoteState.NotInDb : PromoteState.InDb;
                                    if (overviewDevices.ContainsKey(parent))
                                    {
                                        overviewDevices[parent] = promoteState;
                                        foreach (BELROBEX.GuiRD.IElement c in children)
                                        {
                                            if (c.IsPromotable && !parent.IsPromotable)
                                            {
                                                parentIconLabelStyle = PartialInDbIconStyle;            // dont switch to even better state since ndac could have divergent state on port level (one port can have additional deivations).
                                                overviewDevices[parent] = PromoteState.PartialInDb;
                                                break;
                                            }
                                        }
                                    }
                                    //UpdateElement() is not triggered on nodes, which has port or card as child, therefore update port icon to device icon
                                    elementRowTag[parent].SetIcon(parentIconLabelStyle.MyIcon, parentIconLabelStyle.IconSortString);
                                    // The parent's graph icon is updated directly, since updating
                                    // a card does not otherwise reach the node's graph label.
                                    MyGraphBase.GraphUpdateIcon(parent, parentIconLabelStyle);
                                }
                            }
                        }
                        break;
                    }
                // A link's overview entry is keyed by its row, so it is recorded only once the
                // link has a row in linkRowTag.
                case BELROBEX.Common.AddressType.LinkAddress:
                    if (linkRowTag.ContainsKey(element))
                    {
                        if (!overviewLinks.ContainsKey(linkRowTag[element]))
                        {
                            overviewLinks.Add(linkRowTag[element], PromoteState.NotInDb);
                        }
                        PromoteState promoteState = element.IsPromotable ? PromoteState.NotInDb : PromoteState.InDb;
                        overviewLinks[linkRowTag[element]] = promoteState;
                    }
                    iconLabelStyle = element.IsPromotable ? NotInDbEdgeIconStyle : InDbEdgeIconStyle;
                    break;

                // Ports use the edge styles, as their rows sit next to the link rows.
                case BELROBEX.Common.AddressType.PortAddress:
                    iconLabelStyle = element.IsPromotable ? NotInDbEdgeIconStyle : InDbEdgeIconStyle;
                    break;
            }
            // Both notifications are raised on every call, whichever branch ran.
            OnPropertyChanged("OverviewDevices");
            OnPropertyChanged("OverviewLinks");
            return iconLabelStyle;
        }

        #region IViewModelUpdate

        /// <summary>
        /// Called by the model, possibly from another thread; off the UI thread the update is
        /// queued through the dispatcher, and the element's Parent is passed as the parent.
        /// </summary>
        public void ElementUpdated(BELROBEX.GuiRD.IElement element)
        {
            BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCN miniapp: ElementUpdated {0}", element.ElementAddress.ToString());
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateElementDelegate(UpdateElement), element.Parent, element);
            }
            else
            {
                UpdateElement(element.Parent, element);
            }
        }

        public void ElementNameChanged(BELROBEX.GuiRD.IElement element)
        {
        }

        /// <summary>
        /// Subscribes this view model to the measured model, entry point and measured link profiles
        /// and to state changes; Load calls it once, after FillTable.
        /// </summary>
        public void Subscribe()
        {
            BELROBEX.GUIModel.Statics.ItsIModel.SubscribeViewModel(BELROBEX.GUIModel.SubscriptionProfile.MeasuredModel, this);
            BELROBEX.GUIModel.Statics.ItsIModel.SubscribeViewModel(BELROBEX.GUIModel.SubscriptionProfile.EntryPoints, this);
            BELROBEX.GUIModel.Statics.ItsIModel.SubscribeViewModel(BELROBEX.GUIModel.SubscriptionProfile.MeasuredLinks, this);
            BELROBEX.GUIModel.Statics.ItsIModel.SubscribeStateChanges(this);
        }

        public void UnSubscribe()
        {
            BELROBEX.GUIModel.Statics.ItsIModel.UnsubscribeViewModel(BELROBEX.GUIModel.SubscriptionProfile.MeasuredModel, this);
            BELROBEX.GUIModel.Statics.ItsIModel.UnsubscribeViewModel(BELROBEX.GUIModel.SubscriptionProfile.EntryPoints, this);
            BELROBEX.GUIModel.Statics.ItsIModel.UnsubscribeViewModel(BELROBEX.GUIModel.SubscriptionProfile.MeasuredLinks, this);
            BELROBEX.GUIModel.Statics.ItsIModel.UnsubscribeStateChanges(this);
        }

        #endregion

        public void AddLogLine(string time, string user, string address, string text)
        {
        }
        #endregion

        #region Add/Remove Elements
        /// <summary>
        /// Batched additions from the base class: each element is added with rerender false, and
        /// the graph reconcile and layout, the counters, UpdateGraph and the notifications then run
        /// once for the whole batch.
        /// </summary>
        protected override void ProcessUnhandledAddedElements(List<AddedElementsData> unhandledAddedElements)
        {
            foreach (var addedElements in unhandledAddedElements)
                foreach (var child in addedElements.ChildElements)
                    AddElement(addedElements.ParentElement, child, false);            

            UpdateAndLayoutGraphCommandExecute();
            CalcMeasuredCounters();
            UpdateGraph();

            OnPropertyChanged("OverviewDevices");
            OnPropertyChanged("OverviewLinks");
        }

        /// <summary>
        /// Adds one model element to the matching table and dictionary, and with rerender true also
        /// updates the graph, counters and overview notifications; any exception is logged and
        /// leaves whatever was added before it.
        /// </summary>
        private void AddElement(BELROBEX.GuiRD.IElement parentElement, BELROBEX.GuiRD.IElement childElement, bool rerender = true)
        {
            try
            {
                if (parentElement != null)
                {
                    BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: AddElement: Parentelement {0} Childelement {1}",
                        parentElement.ElementAddress.ToString(), childElement.ElementAddress.ToString());
                }
                else
                {
                    BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: AddElement: Parentelement null,  Childelement {0}",
                        childElement.ElementAddress.ToString());
                }

                List<BELROBEX.Common.PropertyIdentifier> propertyIdentifiers = new List<BELROBEX.Common.PropertyIdentifier>();
                // With AppDebugEnabled, the empty list is passed instead of the tree-view property
                // ids.
                if (!BELROBEX.GUIModel.Statics.ItsIModel.AppDebugEnabled)
                {
                    propertyIdentifiers = childElement.GetTreeViewPropertyIds();
                }
                childElement.ProcessElementProperties(propertyIdentifiers, BELROBEX.Common.Selection.Configured);
                // An entry point gets a row in AllEntryPoints, the selection is cleared, and the
                // new row becomes EntryPointFollowMe, which also runs EntryPointSelected and
                // UpdateGraph.
                if (childElement is BELROBEX.GUIModel.EntryPoint)
                {
                    BELROBEX.GUIModel.EntryPoint entryPoint = childElement as BELROBEX.GUIModel.EntryPoint;
                    EntryPointsRowTag entryPointRow = new EntryPointsRowTag(entryPoint, entryPoint.EntryPointData.Name, entryPoint.EntryPointData.IpAddress, entryPoint.EntryPointData.DeploymentRangeStartIpAddress, entryPoint.EntryPointData.DeploymentRangeMask);
                    entryPointRow.ItsElement = entryPoint;
                    // Whether the row is new is decided by EntryPointsRowTag's equality, since a
                    // fresh row object is built on every call.
                    if (!AllEntryPoints.Contains(entryPointRow))
                    {
                        AllEntryPoints.Add(entryPointRow);
                        entryPointRowTag.Add(entryPoint, entryPointRow);
                    }
                    AllEntryPointsSelection.Clear();
                    EntryPointFollowMe = entryPointRow;
                }
                else
                {
                    // For a new link, linkRowTag has no entry yet at this point, so its
                    // OverviewLinks entry is made on a later GetIconLabelStyle call, such as the
                    // one in AddGraphCommandExecute.
                    MyIconLabelStyle iconLabelStyle = GetIconLabelStyle(childElement, addToOverviewDevices: true);
                    if (childElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.LinkAddress)
                    {
                        MeasuredLinkRowTag linkRow = new MeasuredLinkRowTag(childElement) { RowIcon = iconLabelStyle.MyIcon };
                        // A link already in the table is left as it is; the new row object is not
                        // used.
                        if (!linkRowTag.ContainsKey(childElement))
                        {
                            if (!MeasuredLinks.Contains(linkRow))
                            {
                                MeasuredLinks.Add(linkRow);
                                linkRowTag.Add(childElement, linkRow);
                                CheckCount();
                            }
                            else
                            {
                                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error,
                                    "DCNVM: AddElement ERROR: {0} already in ObsColl", childElement.ToString());
                            }

                            // Each port-level child row of the new link replaces any row stored
                            // for the same element, so a port row created earlier in the port
                            // branch is swapped for the link's own child row.
                            foreach (MeasuredLinkRowTag child in linkRow.Children)
                            {
                                MeasuredLinkRowTag? oldLinkRowtag = null;
                                // The lookup uses Equals on the key rather than the dictionary, so
                                // a key that is equal but held as a different object is still
                                // found.
                                foreach (KeyValuePair<BELROBEX.GuiRD.IElement, MeasuredLinkRowTag> pair in linkRowTag)
                                {
                                    if (pair.Key.Equals(child.ItsElement))
                                    {
                                        oldLinkRowtag = pair.Value;
                                        break;
                                    }
                                }
                                if (oldLinkRowtag != null)
                                {
                                    MeasuredLinks.Remove(oldLinkRowtag);
                                    linkRowTag.Remove(child.ItsElement);
                                    CheckCount();
                                }

                                if (!MeasuredLinks.Contains(child))
                                {
                                    MeasuredLinks.Add(child);
                                    linkRowTag.Add(child.ItsElement, child);
                                    CheckCount();
                                }
                                else
                                {
                                    BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error,
                                        "DCNVM: AddElement ERROR: {0} already in ObsColl", child.ItsElement.ToString());
                                }
                                List<BELROBEX.Common.PropertyIdentifier> childPropIds = new List<BELROBEX.Common.PropertyIdentifier>();
                                if (!BELROBEX.GUIModel.Statics.ItsIModel.AppDebugEnabled)
                                {
                                    childPropIds = child.ItsElement.GetTreeViewPropertyIds();
                                }
                                child.ItsElement.ProcessElementProperties(childPropIds, BELROBEX.Common.Selection.Configured);
                            }
                        }

                    }
                    else if (childElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.NodeAddress || childElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.CardAddress)
                    {
                        // A card needs its parent node's row: if the parent has none, the indexer
                        // throws, the outer catch logs it, and the card is not added. FillTable
                        // avoids this by adding each node before its cards.
                        Xpress.DcnElementRowTag? parentRow = null;
                        if (parentElement != null && parentElement.ElementAddress.AddressType != BELROBEX.Common.AddressType.Unknown)
                        {
                            parentRow = elementRowTag[parentElement];
                        }

                        // The row is built even for an element already in the table; only a new
                        // element's row is added to MeasuredNodes.
                        Xpress.DcnElementRowTag nodeRow = new Xpress.DcnElementRowTag(childElement, parentElement, parentRow);
                        nodeRow.SetIcon(iconLabelStyle.MyIcon, iconLabelStyle.IconSortString);
                        if (!elementRowTag.ContainsKey(childElement))
                        {
                            MeasuredNodes.Add(nodeRow);
                            elementRowTag.Add(childElement, nodeRow);
                        }

                        List<BELROBEX.Common.PropertyIdentifier> propertyIdentifiers2 = new List<BELROBEX.Common.PropertyIdentifier>();
                        if (!BELROBEX.GUIModel.Statics.ItsIModel.AppDebugEnabled)
                        {
                            propertyIdentifiers2 = childElement.GetTreeViewPropertyIds();
                        }
                        childElement.ProcessElementProperties(propertyIdentifiers2, BELROBEX.Common.Selection.Configured);

                    }
                    else if (childElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.PortAddress)
                    {
                        // A port is placed under its card's row; as for cards, a parent without a
                        // row makes the indexer throw and the port is skipped.
                        var parentRow = default(Xpress.DcnElementRowTag);
                        if (parentElement != null && parentElement.ElementAddress.AddressType != BELROBEX.Common.AddressType.Unknown)
                        {
                            parentRow = elementRowTag[parentElement];
                        }

                        Xpress.DcnElementRowTag nodeRow = new Xpress.DcnElementRowTag(childElement, parentElement, parentRow);
                        nodeRow.SetIcon(iconLabelStyle.MyIcon, iconLabelStyle.IconSortString);

                        if (!elementRowTag.ContainsKey(childElement))
                        {
                            MeasuredNodes.Add(nodeRow);
                            elementRowTag.Add(childElement, nodeRow);
                        }

                        // Children of Port are Promoted Links.
                        foreach (MeasuredLinkRowTag linkRow in MeasuredLinks)
                        {
                            MeasuredLinkRowTag? newLink = null;
                            if (linkRow.ItsElement.ElementAddress is BELROBEX.Common.LinkAddress linkAddress &&
                                childElement is BELROBEX.GUIModel.LinkEndPoint linkEndPoint &&
                                (linkAddress.FirstEndPoint.Equals(childElement.ElementAddress) ||
                                 linkAddress.SecondEndPoint.Equals(childElement.ElementAddress)))
                            {
                                // The third argument joins the port address and the link address
                                // with a slash, and the fourth is the link's address text.
                                newLink = new MeasuredLinkRowTag(
                                    linkEndPoint,
                                    linkRow.ItsElement,
                                    linkEndPoint.ElementAddress + "/" + linkRow.ItsElement.ElementAddress,
                                    linkRow.ItsElement.ElementAddress.ToString()
                                );
                            }

                            if (newLink != null)
                            {
                                // A port-level row stored earlier for this port is dropped before
                                // the new one is added, so one port never has two link rows.
                                if (linkRowTag.ContainsKey(childElement))
                                {
                                    MeasuredLinks.Remove(linkRowTag[childElement]);
                                    linkRowTag.Remove(childElement);
                                    CheckCount();
                                }

                                if (!MeasuredLinks.Contains(newLink))
                                {
                                    MeasuredLinks.Add(newLink);
                                    linkRowTag.Add(newLink.ItsElement, newLink);
                                    CheckCount();
                                }
                                else
                                {
                                    BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error,
                                        "DCNVM: AddElement ERROR: {0} already in ObsColl", childElement.ToString());
                                }

                                List<BELROBEX.Common.PropertyIdentifier> propertyIdentifiers2 = new List<BELROBEX.Common.PropertyIdentifier>();
                                if (!BELROBEX.GUIModel.Statics.ItsIModel.AppDebugEnabled)
                                {
                                    propertyIdentifiers2 = newLink.ItsElement.GetTreeViewPropertyIds();
                                }
                                newLink.ItsElement.ProcessElementProperties(propertyIdentifiers2, BELROBEX.Common.Selection.Configured);
                                // Leaving the loop right after changing MeasuredLinks is required,
                                // because moving on with an enumerator after the collection
                                // changed throws.
                                break;
                            }
                        }
                    }
                    // Only nodes and links have graph items, so adding a card or port never
                    // triggers the costly reconcile and layout.
                    if (rerender)
                    {
                        if (childElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.NodeAddress ||
                            childElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.LinkAddress)
                        {
                            UpdateAndLayoutGraphCommandExecute();
                        }
                    }
                }

                // Counters and notifications are refreshed for every element type, entry points
                // included.
                if (rerender)
                {
                    CalcMeasuredCounters();
                    OnPropertyChanged("OverviewDevices");
                    OnPropertyChanged("OverviewLinks");
                }
            }
            catch (Exception e1)
            {
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error,
                    "DCNVM: AddElement ERROR: {0} {1}", childElement.ElementAddress.ToString(), e1.ToString());
            }
        }
        #endregion

        #region Add/Remove Elements
        /// <summary>
        /// Batched deletions from the base class: each element is removed with rerender false, then
        /// the graph is cleared of highlights, reconciled and laid out once, the counters updated
        /// and the enabled nodes recalculated.
        /// </summary>
        protected override void ProcessUnhandledDeletedElements(List<DeletedElementsData> unhandledDeletedElements)
        {
            foreach (var addedElements in unhandledDeletedElements)
                foreach (var child in addedElements.ChildElements)
                    DeleteElement(addedElements.ParentElement, child, false);

            DeleteElementRerender();
            CalcMeasuredCounters();
            UpdateGraph();

            OnPropertyChanged("OverviewDevices");
            OnPropertyChanged("OverviewLinks");
        }

        /// <summary>
        /// Removes one element from the tables, dictionaries, overviews and panels; with rerender
        /// true, deleting a node or link also reconciles the graph.
        /// </summary>
        private void DeleteElement(BELROBEX.GuiRD.IElement parentElement, BELROBEX.GuiRD.IElement childElement, bool rerender = true)
        {
            BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
            try
            {
                if (parentElement != null)
                {
                    BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: DeleteElement: Parentelement {0} Childelement {1}",
                        parentElement.ElementAddress.ToString(), childElement.ElementAddress.ToString());
                }
                else
                {
                    BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: DeleteElement: Parentelement null,  Childelement {0}",
                        childElement.ElementAddress.ToString());
                }
                if (childElement is BELROBEX.GUIModel.EntryPoint)
                {
                    // A row is built only to find the stored one, through EntryPointsRowTag's
                    // equality.
                    EntryPointsRowTag entryPointRow = new EntryPointsRowTag(childElement);
                    if (AllEntryPoints.Contains(entryPointRow))
                    {
                        AllEntryPoints.Remove(entryPointRow);
                        // The remaining entry points are asked from the model, not taken from
                        // AllEntryPoints, to decide whether any are left.
                        Dictionary<string, BELROBEX.GuiRD.IElement> entryPoints = BELROBEX.GUIModel.Statics.ItsIModel.GetDcnEntryPoints(ref result);
                        // The overviews are emptied on any entry point deletion, even if other
                        // entry points remain.
                        overviewDevices.Clear();
                        overviewLinks.Clear();
                        OnPropertyChanged("OverviewDevices");
                        OnPropertyChanged("OverviewLinks");
                        // With no entry point left, every node and link row is disposed and
                        // dropped, all panels are closed and the graph model is removed.
                        if (entryPoints.Count == 0)
                        {
                            foreach (Xpress.DcnElementRowTag row in MeasuredNodes)
                            {
                                row.Dispose();
                            }
                            MeasuredNodes.Clear();
                            elementRowTag.Clear();
                            foreach (MeasuredLinkRowTag row in MeasuredLinks)
                            {
                                row.Dispose();
                            }
                            MeasuredLinks.Clear();
                            linkRowTag.Clear();
                            if (entryPointSelected != null && entryPointSelected.ElementAddress.ToString() == childElement.ElementAddress.ToString())
                            {
                                if (itsEntryPointPropertyNavBarVM != null) { itsEntryPointPropertyNavBarVM.Dispose(); }
                                ItsEntryPointPropertyNavBarVM = null;
                                entryPointSelected = null;
                            }
                            if (itsLinkPropertyNavBarVM != null) { itsLinkPropertyNavBarVM.Dispose(); }
                            ItsLinkPropertyNavBarVM = null;
                            linkSelected = null;
                            if (itsNodePropertyNavBarVM != null) { itsNodePropertyNavBarVM.Dispose(); }
                            ItsNodePropertyNavBarVM = null;
                            elementSelected = null;
                            ClearGraph();
                        }
                        else
                        {
                            // With entry points left, the panel is closed and the first remaining
                            // row becomes followed, which selects it again and recalculates the
                            // enabled graph nodes.
                            if (itsEntryPointPropertyNavBarVM != null) { itsEntryPointPropertyNavBarVM.Dispose(); }
                            ItsEntryPointPropertyNavBarVM = null;
                            entryPointSelected = null;
                            if (AllEntryPoints.Count > 0)
                            {
                                EntryPointFollowMe = AllEntryPoints[0];
                            }
                        }
                    }
                }
                else
                {
                    switch (childElement.ElementAddress.AddressType)
                    {
                        case BELROBEX.Common.AddressType.NodeAddress:
                        case BELROBEX.Common.AddressType.CardAddress:
                        case BELROBEX.Common.AddressType.PortAddress:
                            DeleteNodeCardPort(parentElement, childElement);
                            break;

                        case BELROBEX.Common.AddressType.LinkAddress:
                            if (linkRowTag.ContainsKey(childElement))
                            {
                                // The link's port-level rows are found by their ParentId matching
                                // the link row's Id and removed first. Example: link L with rows
                                // for both of its ports: three rows leave MeasuredLinks and
                                // linkRowTag together.
                                MeasuredLinkRowTag myLinkRowtag = linkRowTag[childElement];
                                // ToDictionary builds a separate copy, so removing from linkRowTag
                                // inside the loop does not disturb the enumeration.
                                Dictionary<BELROBEX.GuiRD.IElement, MeasuredLinkRowTag> oldLinkRowtags =
                                        linkRowTag.Where(r => r.Value.ParentId == myLinkRowtag.Id).ToDictionary();
                                foreach (var oldLinkRowtag in oldLinkRowtags)
                                {
                                    MeasuredLinks.Remove(oldLinkRowtag.Value);
                                    linkRowTag.Remove(oldLinkRowtag.Key);
                                }
                                linkRowTag.Remove(childElement);
                                MeasuredLinks.Remove(myLinkRowtag);
                                if (overviewLinks.ContainsKey(myLinkRowtag))
                                {
                                    overviewLinks.Remove(myLinkRowtag);
                                    OnPropertyChanged("OverviewLinks");
                                }
                                CheckCount();

                                // The link panel is closed when the selected element was one of
                                // the removed port-level rows, or the link itself, compared by
                                // address text.
                                if (linkSelected != null && oldLinkRowtags.ContainsKey(linkSelected))
                                {
                                    if (itsLinkPropertyNavBarVM != null) { itsLinkPropertyNavBarVM.Dispose(); }
                                    ItsLinkPropertyNavBarVM = null;
                                    MeasuredLinksSelection.Clear();
                                    SelectedMeasuredLink = null;
                                    linkSelected = null;
                                }
                                if (linkSelected != null && linkSelected.ElementAddress.ToString() == childElement.ElementAddress.ToString())
                                {
                                    if (itsLinkPropertyNavBarVM != null) { itsLinkPropertyNavBarVM.Dispose(); }
                                    ItsLinkPropertyNavBarVM = null;
                                    linkSelected = null;
                                }
                            }
                            break;
                    }
                }
                if (rerender)
                {
                    if (childElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.NodeAddress ||
                        childElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.LinkAddress)
                    {
                        DeleteElementRerender();
                    }
                    CalcMeasuredCounters();
                }
            }
            catch (Exception e1)
            {
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error,
                    "DCNVM: DeleteElement: {0} {1}", childElement.ToString(), e1.ToString());
            }
        }
        /// <summary>
        /// Drops all highlights, then reconciles the graph with the dictionaries and lays it out
        /// again.
        /// </summary>
        private void DeleteElementRerender()
        {
            
            if (MyGraphBase.ItsGraphControl != null)
            {
                MyGraphBase.ItsGraphControl.HighlightPaintManager.ClearHighlights();
            }
            UpdateAndLayoutGraphCommandExecute();
        }


        /// <summary>
        /// Removes the row of a node, card or port together with its overview entry, its dictionary
        /// entry and its panel if selected, and any port-level link row stored under the same
        /// element, then refreshes the parent's icon and recurses into the children.
        /// </summary>
        private void DeleteNodeCardPort(BELROBEX.GuiRD.IElement parentElement, BELROBEX.GuiRD.IElement childElement)
        {
            if (elementRowTag.ContainsKey(childElement))
            {
                Xpress.DcnElementRowTag nodeRow = elementRowTag[childElement];
                MeasuredNodes.Remove(nodeRow);

                if (OverviewDevices.ContainsKey(childElement))
                {
                    OverviewDevices.Remove(childElement);
                    OnPropertyChanged("OverviewDevices");
                }
                elementRowTag.Remove(childElement);
                // The row is disposed only after it has left the collection and the dictionary.
                nodeRow.Dispose();
                if (elementSelected != null &&
                    elementSelected.ElementAddress.ToString() ==
                    childElement.ElementAddress.ToString())
                {
                    if (itsNodePropertyNavBarVM != null) { itsNodePropertyNavBarVM.Dispose(); }
                    ItsNodePropertyNavBarVM = null;
                    elementSelected = null;
                }
            }

            if (linkRowTag.ContainsKey(childElement))
            {
                MeasuredLinks.Remove(linkRowTag[childElement]);
                linkRowTag.Remove(childElement);
                if (linkSelected != null &&
                    linkSelected.ElementAddress.ToString() ==
                    childElement.ElementAddress.ToString())
                {
                    if (itsLinkPropertyNavBarVM != null) { itsLinkPropertyNavBarVM.Dispose(); }
                    ItsLinkPropertyNavBarVM = null;
                    MeasuredLinksSelection.Clear();
                    SelectedMeasuredLink = null;
                    linkSelected = null;
                }
                CheckCount();
            }
            // The parent's state may change once a child is gone, so its icon is calculated again;
            // this call does not add the parent to OverviewDevices.
            if (parentElement != null && elementRowTag.ContainsKey(parentElement))
            {
                MyIconLabelStyle iconLabelStyle = GetIconLabelStyle(parentElement);
                elementRowTag[parentElement].SetIcon(iconLabelStyle.MyIcon, iconLabelStyle.IconSortString);
            }
            // Children are asked from the element itself, so this relies on the model still
            // returning them after the element was removed from the tables.
            DeleteChildren(childElement);
        }

        /// <summary>
        /// Removes the cards of a node, with their ports, or the ports of a card; any other element
        /// type has nothing below it in the tree.
        /// </summary>
        private void DeleteChildren(BELROBEX.GuiRD.IElement element)
        {
            BELROBEX.Common.MethodResult result = BELROBEX.Common.MethodResult.OK;
            BELROBEX.GUIModel.MeasuredNode node = element as BELROBEX.GUIModel.MeasuredNode;
            BELROBEX.GUIModel.MeasuredCard card = element as BELROBEX.GUIModel.MeasuredCard;
            if (node != null)
            {
                foreach (BELROBEX.GuiRD.IElement child in node.GetListChildren(ref result))
                {
                    // The card's ports are removed first, while the card row still exists, so
                    // DeleteNodeCardPort can still refresh the card's icon.
                    DeleteChildren(child);
                    DeleteNodeCardPort(node, child);
                }
            }
            else if (card != null)
            {
                foreach (BELROBEX.GuiRD.IElement child in card.GetListChildren(ref result))
                {
                    DeleteNodeCardPort(card, child);
                }
            }
        }

        /// <summary>
        /// Checks the rule that linkRowTag and MeasuredLinks hold the same number of rows; a
        /// mismatch is only logged.
        /// </summary>
        private void CheckCount()
        {
            if (linkRowTag.Count != MeasuredLinks.Count)
            {
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error,
                    "DCNVM: Count error");
            }
        }
        #endregion

        #region Update view
        /// <summary>
        /// Signature used to queue UpdateElement on the dispatcher from ElementUpdated.
        /// </summary>
        private delegate void UpdateElementDelegate(BELROBEX.GuiRD.IElement parent, BELROBEX.GuiRD.IElement child);

        /// <summary>
        /// Recalculates the element's icon without adding overview entries, then updates the
        /// matching rows and, except for cards, the graph icon.
        /// </summary>
        public void UpdateElement(BELROBEX.GuiRD.IElement parentElement, BELROBEX.GuiRD.IElement childElement)
        {
            try
            {
                if (parentElement != null)
                {
                    BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: UpdateElement: Parentelement {0} Childelement {1}",
                        parentElement.ElementAddress.ToString(), childElement.ElementAddress.ToString());
                }
                else
                {
                    BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: UpdateElement: Parentelement null,  Childelement {0}",
                        childElement.ElementAddress.ToString());
                }
                MyIconLabelStyle iconLabelStyle = GetIconLabelStyle(childElement, addToOverviewDevices: false);
                switch (childElement.ElementAddress.AddressType)
                {
                    case BELROBEX.Common.AddressType.NodeAddress:
                        if (elementRowTag.ContainsKey(childElement))
                        {
                            elementRowTag[childElement].RowIcon = iconLabelStyle.MyIcon;
                            elementRowTag[childElement].UpdateRow();
                        }
                        MyGraphBase.GraphUpdateIcon(childElement, iconLabelStyle);
                        break;

                    // Cards have no graph item, so only their row is updated.
                    case BELROBEX.Common.AddressType.CardAddress:
                        if (elementRowTag.ContainsKey(childElement))
                        {
                            elementRowTag[childElement].RowIcon = iconLabelStyle.MyIcon;
                            elementRowTag[childElement].UpdateRow();
                        }
                        break;

                    case BELROBEX.Common.AddressType.LinkAddress:
                        if (linkRowTag.ContainsKey(childElement))
                        {
                            BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Debug, "DCNVM: UpdateElement LINK ROW found: {0}", childElement.ElementAddress.ToString());
                            linkRowTag[childElement].RowIcon = iconLabelStyle.MyIcon;
                            linkRowTag[childElement].UpdateRow();
                        }
                        MyGraphBase.GraphUpdateIcon(childElement, iconLabelStyle);
                        break;

                    // A port can have both a port-level link row and a tree row, and both get the
                    // new icon.
                    case BELROBEX.Common.AddressType.PortAddress:
                        if (linkRowTag.ContainsKey(childElement))
                        {
                            linkRowTag[childElement].RowIcon = iconLabelStyle.MyIcon;
                            linkRowTag[childElement].UpdateRow();
                        }
                        MyGraphBase.GraphUpdateIcon(childElement, iconLabelStyle);
                        if (elementRowTag.ContainsKey(childElement))
                        {
                            elementRowTag[childElement].RowIcon = iconLabelStyle.MyIcon;
                            elementRowTag[childElement].UpdateRow();
                        }
                        break;
                }
                OnPropertyChanged("OverviewDevices");
                OnPropertyChanged("OverviewLinks");
            }
            catch (Exception e1)
            {
                BELROBEX.Common.Logging.Write(BELROBEX.Common.KnownTracer.Database, BELROBEX.Common.TracingLevel.Error,
                    "DCNVM: UpdateElement: {0} {1}", childElement.ToString(), e1.ToString());
            }
        }
        #endregion

        #region Helper
        /// <summary>
        /// Counts only node keys in elementRowTag and link keys in linkRowTag. Example: 2 nodes, 3
        /// cards and 10 ports give "…: 2"; port-level link rows are keyed by port elements and are
        /// not counted as links.
        /// </summary>
        private void CalcMeasuredCounters()
        {
            int deviceCount = 0;
            foreach (var kvp in elementRowTag)
            {
                if (kvp.Key.ElementAddress.AddressType == BELROBEX.Common.AddressType.NodeAddress)
                {
                    deviceCount += 1;
                }
            }
            NumberOfMeasuredNodes = BELROBEX.GuiRD.GuiTranslation.Translate("DCNMeasuredDevices") + ": " + deviceCount;

            int linkCount = 0;
            foreach (var kvp in linkRowTag)
            {
                if (kvp.Key.ElementAddress.AddressType == BELROBEX.Common.AddressType.LinkAddress)
                {
                    linkCount += 1;
                }
            }
            NumberOfMeasuredLinks = BELROBEX.GuiRD.GuiTranslation.Translate("DCNMeasuredLinks") + ": " + linkCount;
        }

        #endregion
        #endregion

        #region IDCNVMNavigator Implementation

        public void NavigateToElement(BELROBEX.Common.Address elementAddress)
        {
        }

        #endregion

        /// <summary>
        /// Configured state shown in the overviews; NotInDb is the value given first to any newly
        /// recorded element.
        /// </summary>
        public enum PromoteState
        {
            NotInDb,
            PartialInDb,
            InDb
        }
    } // End public class DCNVM { }
} // End namespace
