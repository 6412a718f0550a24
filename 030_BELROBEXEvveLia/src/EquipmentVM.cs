/*
 * Drives the equipment and link tables of a mini app. It fills row collections from the configured
 * model and keeps them in step with elements that are added, deleted, updated or renamed. It also
 * shows property panels for the selected rows. Load fills the tables before subscribing to model
 * notifications, and notifications are passed to the UI dispatcher before any row changes. The
 * element-to-row maps, the per-type and extra property panels and the per-card property
 * subscriptions are shared by additions, removals, selection changes and disposal. Node, link,
 * LAG, loopback and reboot commands act on the current selection, mostly after a confirmation, and
 * report results through ShowErrors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;
using BELROBEX.TxcareFeatureToggles;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Registers itself as the IEquipmentVMNavigator in the constructor and unregisters in
    /// OnDispose, so NavigateToElement can be reached through the navigator while this view model
    /// is alive.
    /// </summary>
    public class EquipmentVM : MiniAppVM, IViewModelUpdate, IEquipmentVMNavigator
    {
        #region Gui Logic items

        /// <summary>
        /// Node, card and port rows live together in one flat collection. Each row is also indexed
        /// in elementRowTag, so adding the same element twice is skipped and a removal can find its
        /// row.
        /// </summary>
        public RangeObservableCollection<OverviewNodeRowTag> AllElements { get; set; }
        /// <summary>
        /// Rows selected in the tree view. FirstNode, SelectedNodes, SelectedIfcCards and most
        /// command predicates read this collection, not the table-view selection.
        /// </summary>
        public RangeObservableCollection<OverviewNodeRowTag> AllElementsSelection { get; set; }
        /// <summary>
        /// Selection that EquipmentTreeGridSelectionChanged uses instead of AllElementsSelection
        /// when NodesInTableView is true.
        /// </summary>
        public RangeObservableCollection<OverviewNodeRowTag> AllElementsInTableViewSelection { get; set; }
        public RangeObservableCollection<OverviewLinkRowTag> AllLinks { get; private set; }
        /// <summary>
        /// Selected link rows, typed as ElementRowTag so that NavigateToElement can place an
        /// OverviewLinkRowTag here directly.
        /// </summary>
        public RangeObservableCollection<ElementRowTag> AllLinksSelection { get; set; }

        /// <summary>
        /// Panels reached through equipmentTypeProp, at most one per element type. They are reused
        /// for every element of that type and hidden rather than removed when their element goes
        /// away.
        /// </summary>
        public RangeObservableCollection<PropertyNavBarVM> EquipmentDetail { get; private set; }
        /// <summary>
        /// Panels for the second and later selected rows. They mirror equipmentDetailProps and are
        /// disposed when those rows leave the selection.
        /// </summary>
        public RangeObservableCollection<PropertyNavBarVM> EquipmentDetailExtra { get; private set; }
        /// <summary>
        /// Link panels, one per link type through linkTypeProp. Only the panel whose element is the
        /// selected link is made visible.
        /// </summary>
        public RangeObservableCollection<PropertyNavBarVM> LinkDetail { get; private set; }
        public RangeObservableCollection<PropertyNavBarVM> LinkDetailExtra { get; private set; }

        private bool nodesInTableView;
        private bool loopbackEnabled;

        /// <summary>
        /// While true, EquipmentTreeGridSelectionChanged returns at once, so selection events
        /// raised while rows are being added or removed do not rebuild the property panels.
        /// </summary>
        public bool EquipmentTableChanging
        {
            get => equipmentTableChanging;
            set
            {
                equipmentTableChanging = value;
                OnPropertyChanged(nameof(EquipmentTableChanging));
            }
        }

        private RowTag expandedNode;

        /// <summary>
        /// Rows highlighted because they were the second or later row of a multi-row selection,
        /// keyed by element. The LAG and virtual port predicates require it to be empty, so those
        /// commands work on a single highlighted row only.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> equipmentExtraHighlighted =
            new Dictionary<IElement, ElementRowTag>();

        /// <summary>
        /// Backing field of EquipmentRowFollowMe. CanCreateLag, CanModifyLag and the virtual port
        /// predicates all return false while it is null.
        /// </summary>
        private ElementRowTag equipmentHighlight;

        /// <summary>
        /// Keeps one row flagged through this property. A value that differs by Equals clears the
        /// previous row's RowHighlighted before setting the new one; assigning an equal row changes
        /// nothing.
        /// </summary>
        public ElementRowTag EquipmentRowFollowMe
        {
            get => equipmentHighlight;
            set
            {
                if (equipmentHighlight == null)
                {
                    equipmentHighlight = value;
                    equipmentHighlight.RowHighlighted = true;
                }
                else
                {
                    if (!equipmentHighlight.Equals(value))
                    {
                        equipmentHighlight.RowHighlighted = false;

                        equipmentHighlight = value;

                        equipmentHighlight.RowHighlighted = true;
                    }
                }
            }
        }

        /// <summary>
        /// Element types whose tree-view properties were already processed. AddElementToTableX runs
        /// ProcessElementProperties once per type, not once per element.
        /// </summary>
        private readonly List<string> equipmentTypes = new List<string>();
        /// <summary>
        /// One panel per element type. EquipmentTreeGridUpdate calls ChangeElement on an existing
        /// panel instead of creating a second panel for the same type.
        /// </summary>
        private readonly Dictionary<string, PropertyNavBarVM> equipmentTypeProp = new Dictionary<string, PropertyNavBarVM>();
        /// <summary>
        /// Extra panels in creation order. The selection position (number) indexes into this list,
        /// so positions 0, 1 and so on reuse existing panels before new ones are added.
        /// </summary>
        private readonly List<PropertyNavBarVM> equipmentDetailProps = new List<PropertyNavBarVM>();

        private bool equipmentTableChanging;

        /// <summary>
        /// Link rows highlighted beyond the first selected link, keyed by element, cleared by
        /// LinkExtraClearHighlight.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> linkExtraHighlighted =
            new Dictionary<IElement, ElementRowTag>();

        /// <summary>
        /// The first selected link row. LinkTreeGridUpdate returns early when the same element is
        /// selected again, so its panels are not rebuilt.
        /// </summary>
        private ElementRowTag linkHighlight;

        public bool LinkTableChanging
        {
            get => linkTableChanging;
            set
            {
                linkTableChanging = value;
                OnPropertyChanged(nameof(LinkTableChanging));
            }
        }

        /// <summary>
        /// Link types whose tree-view properties were processed. This is the link counterpart of
        /// equipmentTypes.
        /// </summary>
        private readonly List<string> linkTypes = new List<string>();
        private readonly Dictionary<string, PropertyNavBarVM> linkTypeProp = new Dictionary<string, PropertyNavBarVM>();
        private readonly List<PropertyNavBarVM> linkDetailProps = new List<PropertyNavBarVM>();

        private bool linkTableChanging;

        /// <summary>
        /// Element-to-row map used for duplicate checks on add, lookup on update and rename, and
        /// dispose on removal. Each entry's row is also in AllElements.
        /// </summary>
        private readonly Dictionary<IElement, OverviewNodeRowTag> elementRowTag =
            new Dictionary<IElement, OverviewNodeRowTag>();

        /// <summary>
        /// Element-to-row map for links, kept in step with AllLinks by AddElementToTableX and
        /// RemoveElementFromTableX.
        /// </summary>
        private readonly Dictionary<IElement, OverviewLinkRowTag> linkRowTag =
            new Dictionary<IElement, OverviewLinkRowTag>();

        /// <summary>
        /// Property lists subscribed per card. Entries are added in AddElementToTableX and removed
        /// with an unsubscribe request in RemoveElementFromTableX. They are resubscribed on every
        /// selection update, and all are unsubscribed in OnDispose.
        /// </summary>
        private readonly Dictionary<IElement, List<PropertyIdentifier>> subscribeproperties =
            new Dictionary<IElement, List<PropertyIdentifier>>();

        #endregion

        #region TXCare Parameters

        /// <summary>
        /// The switchover request currently or last started. It is kept so that OnDispose can
        /// detach its done handler.
        /// </summary>
        private BWSwitchOver bwCsmSwitchOver;

        #endregion

        /// <summary>
        /// The tables must exist before InitResources or any command touches them. LoopbackEnabled
        /// starts false and is turned on only when the loopback feature toggle is enabled.
        /// </summary>
        public EquipmentVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            : base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_Equipment;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", MiniAppType);
            InitTables();
            InitResources();

            if (TxcareFeatureToggle.IsFeatureEnabled<FeatureLoopback>())
            {
                LoopbackEnabled = true;
            }
            appInterface.Navigator.Register<IEquipmentVMNavigator>(this);
        }

        /// <summary>
        /// When alreadyLoaded is true, both steps are skipped, so a repeated load neither refills
        /// the tables nor subscribes again. FillTable runs before Subscribe, so update
        /// notifications arriving afterwards find their rows; UpdateElement ignores elements that
        /// have no row.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded)
                return true;
            FillTable();
            Subscribe();
            return true;
        }

        /// <summary>
        /// Teardown order: leave the navigator, let the base class dispose, then release rows,
        /// panels and card subscriptions. Any exception from these steps is logged with the type
        /// name instead of being thrown.
        /// </summary>
        protected override void OnDispose()
        {
            AppInterface.Navigator.UnRegister<IEquipmentVMNavigator>(this);

            try
            {
                base.OnDispose();

                // Rows are disposed here but stay in the maps and collections. This object is not
                // expected to be used after disposal.
                foreach (var row in elementRowTag) row.Value.Dispose();
                foreach (var row in linkRowTag) row.Value.Dispose();

                foreach (var propertyNavBarVm in EquipmentDetail)
                    propertyNavBarVm.Dispose();

                foreach (var propertyNavBarVm in EquipmentDetailExtra)
                    propertyNavBarVm.Dispose();

                foreach (var propertyNavBarVm in LinkDetail)
                    propertyNavBarVm.Dispose();

                foreach (var propertyNavBarVm in LinkDetailExtra)
                    propertyNavBarVm.Dispose();

                // Each stored card property list is unsubscribed with the same arguments it was
                // subscribed with, one request per card, started with RunWorkerAsync and not
                // waited for.
                foreach (var properties in subscribeproperties)
                {
                    var bw = new BWUnSubscribeProperties(
                        properties.Value,
                        properties.Key.ElementAddress, EnumNdacServerId.eNdacElementManager,
                        properties.Key.ElementManagerId,
                        false, NotificationProfile.AllPropertyChanges, Statics.UserCookie);
                    bw.RunWorkerAsync();
                }

                // Detaches the done handler so a switchover finishing after disposal does not call
                // back into this object.
                if (bwCsmSwitchOver != null)
                {
                    bwCsmSwitchOver.BwDoneEvent -= BwConnectSystem_BwDoneEvent;
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }


        /// <summary>
        /// The two CollectionChanged handlers set a wait cursor on every change of AllElements or
        /// AllLinks. RemoveElementFromTableX sets it back to null.
        /// </summary>
        private void InitTables()
        {
            AllElements = new RangeObservableCollection<OverviewNodeRowTag>();
            AllElements.CollectionChanged += (a, b) => { Mouse.OverrideCursor = Cursors.Wait; };
            AllElementsSelection = new RangeObservableCollection<OverviewNodeRowTag>();
            AllElementsInTableViewSelection = new RangeObservableCollection<OverviewNodeRowTag>();
            AllLinks = new RangeObservableCollection<OverviewLinkRowTag>();
            AllLinks.CollectionChanged += (a, b) => { Mouse.OverrideCursor = Cursors.Wait; };
            AllLinksSelection = new RangeObservableCollection<ElementRowTag>();

            EquipmentDetail = new RangeObservableCollection<PropertyNavBarVM>();
            EquipmentDetailExtra = new RangeObservableCollection<PropertyNavBarVM>();
            LinkDetail = new RangeObservableCollection<PropertyNavBarVM>();
            LinkDetailExtra = new RangeObservableCollection<PropertyNavBarVM>();
            IconGlyphSize = GlyphSize.Small;
        }

        /// <summary>
        /// Looks up the LanWanWizard and merges its resource dictionary into the application
        /// resources. The Contains check keeps a second construction from merging it again. If the
        /// wizard is not found, nothing is merged.
        /// </summary>
        private void InitResources()
        {
            var wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("LanWanWizard");
            if (wizard != null)
            {
                var mergedDict = Application.Current.Resources;
                if (!mergedDict.MergedDictionaries.Contains(wizard.WizardXamlResourceDict))
                    mergedDict.MergedDictionaries.Add(wizard.WizardXamlResourceDict);
            }
        }

        /// <summary>
        /// Handler for BwDoneEvent. Only BWActionResultEventArgs with a non-null Result leads to a
        /// message; other event arguments are ignored.
        /// </summary>
        private void ShowErrors(object sender, EventArgs e)
        {
            if (e is BWActionResultEventArgs ce)
                if (ce.Result != null)
                    ShowErrors(ce.Result, ce.Action);
        }

        /// <summary>
        /// Opens an error window when the result failed or carries warnings. For example, Success
        /// true with no warnings shows nothing, while Success true with warnings still shows the
        /// window.
        /// </summary>
        private void ShowErrors(MethodResult result, string action = "")
        {
            if (!result.Success || result.HasWarnings)
            {
                var errorWindow = new ShowError(result, action);
                errorWindow.Show(true);
            }
        }

        #region Node Commands

        private ICommand connectCommand;

        /// <summary>
        /// The command is enabled only while at least one selected node has the XTran family, which
        /// matches the set ConnectNodes sends.
        /// </summary>
        public ICommand ConnectCommand =>
            connectCommand ?? (connectCommand = new RelayCommand<object>(x => { ConnectNodes(); },
                x => HasSelectedNodesOfFamilyType(ElementFamilyType.XTran)));

        /// <summary>
        /// The Count check covers all selected nodes, but only XTran nodes are passed to the
        /// connect request. The outcome reaches ShowErrors through BwDoneEvent.
        /// </summary>
        private void ConnectNodes()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "EqMiniApp: ConnectNodes Commmand");
            if (SelectedNodes.Count != 0)
            {
                var bw = new BWConnectSystem(GetSelectedNodesOfFamilyType(ElementFamilyType.XTran));
                bw.BwDoneEvent += ShowErrors;
                bw.RunWorkerAsync();
            }
        }


        private ICommand connectAllCommand;

        /// <summary>
        /// No CanExecute predicate, so the command stays enabled. ConnectAllNodes does nothing when
        /// AllElements holds no node.
        /// </summary>
        public ICommand ConnectAllCommand => connectAllCommand ??
                                             (connectAllCommand =
                                                 new RelayCommand<object>(x => { ConnectAllNodes(); }));

        /// <summary>
        /// Sends one connect request for every XTran node in the table, whether or not it is
        /// selected.
        /// </summary>
        private void ConnectAllNodes()
        {
            if (AllNodes.Count != 0)
            {
                var bw = new BWConnectSystem(GetAllNodesOfFamilyType(ElementFamilyType.XTran));
                bw.BwDoneEvent += ShowErrors;
                bw.RunWorkerAsync();
            }
        }

        private ICommand disconnectCommand;

        public ICommand DisConnectCommand =>
            disconnectCommand ?? (disconnectCommand = new RelayCommand<object>(x => { DisConnectNodes(); },
                x => HasSelectedNodesOfFamilyType(ElementFamilyType.XTran)));

        /// <summary>
        /// Mirrors ConnectNodes with a disconnect request: selected XTran nodes only, and results
        /// through ShowErrors.
        /// </summary>
        private void DisConnectNodes()
        {
            if (SelectedNodes.Count != 0)
            {
                var bw = new BWDisConnectSystem(GetSelectedNodesOfFamilyType(ElementFamilyType.XTran));
                bw.BwDoneEvent += ShowErrors;
                bw.RunWorkerAsync();
            }
        }

        private ICommand disconnectAllCommand;

        public ICommand DisConnectAllCommand => disconnectAllCommand ??
                                                (disconnectAllCommand =
                                                    new RelayCommand<object>(x => { DisConnectAllNodes(); }));

        /// <summary>
        /// Mirrors ConnectAllNodes with a disconnect request for every XTran node in the table.
        /// </summary>
        private void DisConnectAllNodes()
        {
            if (AllNodes.Count != 0)
            {
                var bw = new BWDisConnectSystem(GetAllNodesOfFamilyType(ElementFamilyType.XTran));
                bw.BwDoneEvent += ShowErrors;
                bw.RunWorkerAsync();
            }
        }

        private RelayCommand loadCommand;
        /// <summary>
        /// Enabled only while OnlineNodes is non-empty. UpdateElement raises RaiseCanExecuteChanged
        /// for node updates because node status feeds OnlineNodes.
        /// </summary>
        public RelayCommand LoadCommand => loadCommand ?? (loadCommand = new RelayCommand(Load, () => HasOnlineNodes));

        /// <summary>
        /// Repeats the CanExecute check, so a direct call with no online node returns without
        /// opening the window.
        /// </summary>
        private void Load()
        {
            if (!HasOnlineNodes) return;
            ShowLoadWindow();
        }


        private ICommand clearCommand;

        /// <summary>
        /// Enabled when the selection holds an IElementWithStack of the XTran family; these are the
        /// elements ClearElements sends.
        /// </summary>
        public ICommand ClearCommand =>
            clearCommand ?? (clearCommand = new RelayCommand<object>(x => { ClearElements(); },
                x => HasSelectedClearableElementsOfFamilyType(ElementFamilyType.XTran)));

        /// <summary>
        /// After a Yes, one BWClearNode request is sent per group from GetXtranElementsPerEm, with
        /// the group key passed along. The false argument separates this from ClearNodesDcn, which
        /// passes true.
        /// </summary>
        private void ClearElements()
        {
            if (ShowMessagebox("ConfirmClearNodes", MessageBoxButton.YesNo, MessageBoxImage.Question, ModuleType.Dashboard) == MessageBoxResult.No)
                return;

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "EqMiniApp: Clear selected elements Commmand");
            foreach (var kvp in GetXtranElementsPerEm())
            {
                var bw = new BWClearNode(kvp.Value, kvp.Key, false, Statics.UserCookie);
                bw.BwDoneEvent += ShowErrors;
                bw.RunWorkerAsync();
            }
        }


        private ICommand clearDcnCommand;

        public ICommand ClearDcnCommand =>
            clearDcnCommand ?? (clearDcnCommand = new RelayCommand<object>(x => { ClearNodesDcn(); },
                x => HasSelectedNodesOfFamilyType(ElementFamilyType.XTran)));

        /// <summary>
        /// Same flow as ClearElements, but grouped from selected XTran nodes by GetXtranNodesPerEm
        /// and sent with true as the third argument.
        /// </summary>
        private void ClearNodesDcn()
        {
            if (ShowMessagebox("ConfirmClearNodesDcn", MessageBoxButton.YesNo, MessageBoxImage.Question, ModuleType.Dashboard) == MessageBoxResult.No)
                return;

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "EqMiniApp: Clear Nodes DCN Commmand");
            foreach (var kvp in GetXtranNodesPerEm())
            {
                var bw = new BWClearNode(kvp.Value, kvp.Key, true, Statics.UserCookie);
                bw.BwDoneEvent += ShowErrors;
                bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Chooses the confirmation text key by reboot type; any other type falls back to the
        /// entire-node key. After a Yes, it sends one BWRebootNode per group of selected XTran
        /// nodes.
        /// </summary>
        private void RebootNodes(RebootType rebootType)
        {
            string afterExecuteEvent;
            switch (rebootType)
            {
                case RebootType.EntireNode:
                    afterExecuteEvent = "ConfirmRebootNodes";
                    break;
                case RebootType.ThisControllerCard:
                    afterExecuteEvent = "ConfirmRebootControllers";
                    break;
                case RebootType.OtherControllerCard:
                    afterExecuteEvent = "ConfirmRebootOtherController";
                    break;
                case RebootType.AllInterfaceCards:
                    afterExecuteEvent = "ConfirmRebootAllInterfaces";
                    break;
                case RebootType.AllInterfaceCardsCold:
                    afterExecuteEvent = "ConfirmColdRebootAllInterfaces";
                    break;
                default:
                    afterExecuteEvent = "ConfirmRebootNodes";
                    break;
            }

            if (ShowMessagebox(afterExecuteEvent, MessageBoxButton.YesNo, MessageBoxImage.Question, ModuleType.Dashboard) == MessageBoxResult.No)
                return;

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "EqMiniApp: Reboot Nodes Commmand - {0}", rebootType);
            foreach (var kvp in GetXtranNodesPerEm())
            {
                // Every node in the group gets a list with just the requested reboot type. For
                // example, two nodes under one group key produce two entries, each holding
                // EntireNode.
                var rebootTypesPerAddress = new Dictionary<Address, List<RebootType>>();
                foreach (var address in kvp.Value) rebootTypesPerAddress.Add(address, new List<RebootType> {rebootType});

                var bw = new BWRebootNode(kvp.Value, rebootTypesPerAddress, kvp.Key, Statics.UserCookie);
                bw.BwDoneEvent += ShowErrors;
                bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Builds a per-address list of slot reboot types from the selected interface cards, then
        /// sends one request per distinct address Number.
        /// </summary>
        private void RebootIfcCards(bool coldReboot)
        {
            var rebootTypesPerAddress = new Dictionary<Address, List<RebootType>>();
            var afterExecuteEvent = coldReboot ? "ConfirmColdRebootSingleInterface" : "ConfirmRebootSingleInterface";
            if (ShowMessagebox(afterExecuteEvent, MessageBoxButton.YesNo, MessageBoxImage.Question, ModuleType.Dashboard) == MessageBoxResult.No)
                return;

            Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                "EqMiniApp: Reboot IFC Cards Commmand (Cold reboot = {0})", coldReboot);
            // The cards are collected per node address. One reboot is sent per element manager
            // number, so cards on nodes of different managers each reach their own manager.
            foreach (var card in SelectedIfcCards)
            {
                // The key is the card's parent address. Several cards on one node therefore
                // collect into a single list.
                var address = card.Parent.ElementAddress;
                if (!rebootTypesPerAddress.ContainsKey(address))
                    rebootTypesPerAddress.Add(address, new List<RebootType>());

                // ElementId values 0 to 9 map to the matching slot type, cold or warm. Any other
                // id leaves rebootType null, so nothing is added, although the node address still
                // got its entry above. For example, ids 2 and 5 on one node give [InterfaceSlot2,
                // InterfaceSlot5].
                RebootType? rebootType = null;
                switch (card.ElementId)
                {
                    case 0:
                        rebootType = coldReboot ? RebootType.InterfaceSlot0Cold : RebootType.InterfaceSlot0;
                        break;
                    case 1:
                        rebootType = coldReboot ? RebootType.InterfaceSlot1Cold : RebootType.InterfaceSlot1;
                        break;
                    case 2:
                        rebootType = coldReboot ? RebootType.InterfaceSlot2Cold : RebootType.InterfaceSlot2;
                        break;
                    case 3:
                        rebootType = coldReboot ? RebootType.InterfaceSlot3Cold : RebootType.InterfaceSlot3;
                        break;
                    case 4:
                        rebootType = coldReboot ? RebootType.InterfaceSlot4Cold : RebootType.InterfaceSlot4;
                        break;
                    case 5:
                        rebootType = coldReboot ? RebootType.InterfaceSlot5Cold : RebootType.InterfaceSlot5;
                        break;
                    case 6:
                        rebootType = coldReboot ? RebootType.InterfaceSlot6Cold : RebootType.InterfaceSlot6;
                        break;
                    case 7:
                        rebootType = coldReboot ? RebootType.InterfaceSlot7Cold : RebootType.InterfaceSlot7;
                        break;
                    case 8:
                        rebootType = coldReboot ? RebootType.InterfaceSlot8Cold : RebootType.InterfaceSlot8;
                        break;
                    case 9:
                        rebootType = coldReboot ? RebootType.InterfaceSlot9Cold : RebootType.InterfaceSlot9;
                        break;
                    default:
                        break;
                }

                // The Contains check keeps duplicates out when the same slot is selected twice.
                if (rebootType.HasValue)
                    if (!rebootTypesPerAddress[address].Contains(rebootType.Value))
                        rebootTypesPerAddress[address].Add(rebootType.Value);
            }

            // Groups addresses by their Number. For example, addresses with Numbers 1, 1 and 3
            // produce two requests: one carrying both addresses with Number 1, and one carrying
            // the address with Number 3.
            foreach (var group in rebootTypesPerAddress.GroupBy(kvp => kvp.Key.Number))
            {
                var bw = new BWRebootNode(group.Select(kvp => kvp.Key).ToList(),
                    group.ToDictionary(kvp => kvp.Key, kvp => kvp.Value), group.Key,
                    Statics.UserCookie);
                bw.BwDoneEvent += ShowErrors;
                bw.RunWorkerAsync();
            }
        }

        private ICommand rebootCommand;

        /// <summary>
        /// Behaves the same as RebootNodeCommand: an entire-node reboot of the selected XTran
        /// nodes.
        /// </summary>
        public ICommand RebootCommand => rebootCommand ?? (rebootCommand = new RelayCommand<object>(
            x => { RebootNodes(RebootType.EntireNode); }, x => HasSelectedNodesOfFamilyType(ElementFamilyType.XTran)));

        private ICommand rebootNodeCommand;

        public ICommand RebootNodeCommand => rebootNodeCommand ?? (rebootNodeCommand =
            new RelayCommand<object>(o => { RebootNodes(RebootType.EntireNode); },
                o => HasSelectedNodesOfFamilyType(ElementFamilyType.XTran)));

        private ICommand rebootThisControllerCommand;

        public ICommand RebootThisControllerCommand => rebootThisControllerCommand ?? (rebootThisControllerCommand =
            new RelayCommand<object>(x => { RebootNodes(RebootType.ThisControllerCard); },
                x => HasSelectedNodesOfFamilyType(ElementFamilyType.XTran)));

        private ICommand rebootOtherControllerCommand;

        /// <summary>
        /// Gated by CanSwitchOver rather than by the node selection, so it is available only for a
        /// single XTran node with exactly two CSM cards and no switchover running.
        /// </summary>
        public ICommand RebootOtherControllerCommand => rebootOtherControllerCommand ?? (rebootOtherControllerCommand =
            new RelayCommand<object>(x => { RebootNodes(RebootType.OtherControllerCard); },
                x => CanSwitchOver));


        private ICommand rebootInterfacesCommand;

        public ICommand RebootInterfacesCommand => rebootInterfacesCommand ?? (rebootInterfacesCommand =
            new RelayCommand<object>(x => { RebootNodes(RebootType.AllInterfaceCards); },
                x => HasSelectedNodesOfFamilyType(ElementFamilyType.XTran)));

        private ICommand coldRebootInterfacesCommand;

        public ICommand ColdRebootInterfacesCommand => coldRebootInterfacesCommand ?? (coldRebootInterfacesCommand =
            new RelayCommand<object>(x => { RebootNodes(RebootType.AllInterfaceCardsCold); },
                x => HasSelectedNodesOfFamilyType(ElementFamilyType.XTran)));

        private ICommand rebootSingleInterfaceCommand;

        /// <summary>
        /// The single and cold single interface commands are enabled when SelectedIfcCards is
        /// non-empty and differ only in the coldReboot flag.
        /// </summary>
        public ICommand RebootSingleInterfaceCommand => rebootSingleInterfaceCommand ?? (rebootSingleInterfaceCommand =
            new RelayCommand<object>(x => { RebootIfcCards(false); }, x => HasSelectedIfcCards));

        private ICommand coldRebootSingleInterfaceCommand;

        public ICommand ColdRebootSingleInterfaceCommand => coldRebootSingleInterfaceCommand ??
                                                            (coldRebootSingleInterfaceCommand =
                                                                new RelayCommand<object>(x => { RebootIfcCards(true); },
                                                                    x => HasSelectedIfcCards));

        private ICommand switchOverCommand;

        public ICommand SwitchOverNodeCommand => switchOverCommand ?? (switchOverCommand =
            new RelayCommand<object>(x => { SwitchOverNode(); }, x => CanSwitchOver));

        /// <summary>
        /// Counts card children of the single selected XTran node whose type contains CSM, ignoring
        /// case. Exactly two is required: one or three give false. It is false while a switchover
        /// is running or when the node table view is shown.
        /// </summary>
        private bool CanSwitchOver
        {
            get
            {
                if (switchOverBusy) return false;
                if (!NodesInTableView && FirstNode != null)
                {
                    var numberOfCsmCards = 0;
                    var csmCards = FirstNode.GetAllChildrenOfType<ConfiguredCard>(true);
                    foreach (var card in csmCards)
                        if (card.ElementType.ToUpper().Contains("CSM"))
                            numberOfCsmCards++;
                    return numberOfCsmCards == 2;
                }

                return false;
            }
        }

        private bool switchOverBusy;
        private ConfiguredNode switchOverNode;

        /// <summary>
        /// First asks the element manager client synchronously whether switchover is allowed. If it
        /// is not, the returned result is shown. If it is, the CSM property lists are resubscribed,
        /// the user confirms, and the switchover request starts. FirstNode is non-null here because
        /// CanSwitchOver required it.
        /// </summary>
        private void SwitchOverNode()
        {
            var res = MethodResult.OK;
            if (Statics.ItsIModel.GetElementManagerWCF(FirstNode.ElementAddress.Number).Client
                .CanSwitchOver(FirstNode.ElementAddress, Statics.UserCookie, out res))
            {
                // Resubscribes RedundancyState for every CSM card stored in subscribeproperties,
                // not only those under FirstNode.
                foreach (var properties in subscribeproperties)
                {
                    if (properties.Key.ElementType.ToUpper().Contains("CSM"))
                    {
                        var bw = new BWSubscribeProperties(
                            properties.Value,
                            properties.Key.ElementAddress, EnumNdacServerId.eNdacElementManager,
                            properties.Key.ElementManagerId,
                            false, NotificationProfile.AllPropertyChanges, Statics.UserCookie);
                        bw.RunWorkerAsync();
                    }
                }

                // Cancel leaves switchOverBusy false and starts nothing, although the
                // resubscriptions above were already sent.
                var result = DXMessageBox.Show(GuiTranslation.Translate("ECSwitchOverQuestionText", ModuleType.MainApp), GuiTranslation.Translate("ECSwitchOverQuestionCaption", ModuleType.MainApp),
                    MessageBoxButton.OKCancel, MessageBoxImage.Question);
                if (result == MessageBoxResult.OK)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "EqMiniApp: Switchover Commmand");
                    if (FirstNode != null)
                    {
                        // switchOverBusy turns CanSwitchOver false until the done handler runs.
                        // switchOverNode records which node's CSM cards to refresh then, because
                        // FirstNode may change with the selection in the meantime.
                        switchOverBusy = true;
                        switchOverNode = FirstNode;
                        bwCsmSwitchOver = new BWSwitchOver(FirstNode.ElementAddress, FirstNode.ElementAddress.Number,
                            Statics.UserCookie);
                        bwCsmSwitchOver.BwDoneEvent += BwConnectSystem_BwDoneEvent;
                        bwCsmSwitchOver.RunWorkerAsync();
                    }
                }
            }
            else
            {
                ShowErrors(res);
            }
        }

        /// <summary>
        /// Runs when the switchover request finishes: refreshes RedundancyState on the stored
        /// node's CSM cards, clears the busy flag so the commands enable again, and reports the
        /// outcome.
        /// </summary>
        private void BwConnectSystem_BwDoneEvent(object sender, EventArgs e)
        {
            if (switchOverNode != null)
            {
                var csmCards = switchOverNode.GetAllChildrenOfType<ConfiguredCard>(true);
                foreach (var card in csmCards)
                    if (card.ElementType.ToUpper().Contains("CSM"))
                        RefreshSpecificSubscribedProperties(card);
            }

            switchOverBusy = false;
            ShowErrors(sender, e);
        }

        #endregion

        #region Navigation

        private ICommand createNodePageCommand;

        public ICommand CreateNodePageCommand
        {
            get
            {
                return createNodePageCommand ?? (createNodePageCommand = new RelayCommand(CreateNodePage));
            }
        }

        /// <summary>
        /// Opens the create window with two button levels. The create view model is unsubscribed,
        /// cleaned up and disposed as soon as ShowWindow returns, so it must not be used after the
        /// window closes.
        /// </summary>
        private void CreateNodePage()
        {
            var equipmentCreateVM = new EquipmentCreateVM();
            var toolWindowViewModel = new ToolWindowViewModel(GuiTranslation.Translate("ECTitleEquipmentCreate"), equipmentCreateVM, Statics.Icon);
            // The first level offers the create button and a close button; the second offers only
            // close. CreateNodeCommand_OKButtonEvent acts on the level index.
            toolWindowViewModel.AddButtonsLevel(GuiTranslation.Translate("ECButtonEquipmentCreate"), true, true, GuiTranslation.Translate("ECButtonClose"), true, true);
            toolWindowViewModel.AddButtonsLevel(string.Empty, false, false, GuiTranslation.Translate("ButtonClose"), true, true);
            toolWindowViewModel.OKButtonEvent += CreateNodeCommand_OKButtonEvent;
            Mouse.OverrideCursor = Cursors.Wait;
            toolWindowViewModel.ShowWindow(AppInterface.GetGuiMainWindow());
            equipmentCreateVM.UnSubscribe();
            equipmentCreateVM.CleanUpReferences();
            equipmentCreateVM.Dispose();
        }

        /// <summary>
        /// Ignores senders that are not a ToolWindowViewModel holding an EquipmentCreateVM. Other
        /// values of CurrentLevel do nothing.
        /// </summary>
        private void CreateNodeCommand_OKButtonEvent(object sender, EventArgs e)
        {
            if (sender is ToolWindowViewModel toolWindowViewModel)
            {
                if (!(toolWindowViewModel.ItsContent is EquipmentCreateVM equipmentCreateVM))
                {
                    return;
                }

                switch (toolWindowViewModel.CurrentLevel)
                {
                    // On level 1 a failed CreateNode returns the window to level 0, and a success
                    // shows the equipment graph.
                    case 1:
                        if (!equipmentCreateVM.CreateNode())
                        {
                            toolWindowViewModel.CurrentLevel = 0;
                        }
                        else
                        {
                            equipmentCreateVM.EquipmentGraphVisible = true;
                        }

                        break;
                    // Level 2 starts a new node and returns to level 0.
                    case 2:
                        equipmentCreateVM.NewNode();
                        toolWindowViewModel.CurrentLevel = 0;
                        break;
                }
            }
        }

        private ICommand modifyNodeCommand;

        public ICommand ModifyNodeCommand =>
            modifyNodeCommand ?? (modifyNodeCommand = new RelayCommand<object>(x => { ModifyNode(); }, x => CanModifyNode));

        /// <summary>
        /// Modify needs exactly one selected XTran node and is disabled in table view.
        /// </summary>
        private bool CanModifyNode => !NodesInTableView && FirstNode != null;

        /// <summary>
        /// Uses the same window life cycle as CreateNodePage, but with a single close-only level,
        /// and loads the chosen node into the view model before showing it.
        /// </summary>
        private void ModifyNode()
        {
            var node = FirstNode;
            if (node != null)
            {
                var equipmentCreateVM = new EquipmentCreateVM();
                equipmentCreateVM.ModifyNode(node);
                var toolWindowViewModel = new ToolWindowViewModel(GuiTranslation.Translate("ECTitleEquipmentModify"), equipmentCreateVM, Statics.Icon);
                toolWindowViewModel.AddButtonsLevel(string.Empty, false, false, GuiTranslation.Translate("ECButtonClose"), true, true);
                Mouse.OverrideCursor = Cursors.Wait;
                toolWindowViewModel.ShowWindow(Statics.MainWindow);
                equipmentCreateVM.UnSubscribe();
                equipmentCreateVM.CleanUpReferences();
                equipmentCreateVM.Dispose();
            }
        }


        private ICommand deleteXElementsCommand;

        public ICommand DeleteXElementsCommand => deleteXElementsCommand ?? (deleteXElementsCommand =
            new RelayCommand<object>(x => { DeleteXElementsRequest(); },
                x => HasSelectedNodesOfFamilyType(ElementFamilyType.XTran)));


        /// <summary>
        /// After OK, each selected XTran node is deleted through a synchronous model call. Each
        /// result is shown on its own, so a failure on one node does not stop deletion of the next.
        /// </summary>
        private void DeleteXElementsRequest()
        {
            var result = DXMessageBox.Show(GuiTranslation.Translate("ECDeleteNodeText", ModuleType.MainApp), GuiTranslation.Translate("ECDeleteNodeQuestion", ModuleType.MainApp),
                MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.OK)
            {
                foreach (var address in GetSelectedNodesOfFamilyType(ElementFamilyType.XTran))
                {
                    var res = Statics.ItsIModel.DeleteNode(address);
                    ShowErrors(res);
                }
            }
        }

        private ICommand createLagCommand;

        public ICommand CreateLagCommand => createLagCommand ?? (createLagCommand =
            new RelayCommand<object>(x => { CreateLag(); }, x => CanCreateLag));

        /// <summary>
        /// True only for a single highlighted ConfiguredNode with no extra highlighted rows and at
        /// least one L3 card.
        /// </summary>
        private bool CanCreateLag
        {
            get
            {
                if (equipmentHighlight == null)
                {
                    return false;
                }

                if (equipmentExtraHighlighted.Count != 0)
                {
                    return false;
                }

                if (!(equipmentHighlight.ItsElement is ConfiguredNode node))
                {
                    return false;
                }

                return node.GetL3Cards().Count > 0;
            }
        }

        /// <summary>
        /// Opens the LinkAggregationWizard in create mode for the highlighted node's address. If
        /// the wizard is missing, only an error line is logged.
        /// </summary>
        private void CreateLag()
        {
            var wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("LinkAggregationWizard");
            if (wizard != null)
            {
                wizard.AppControlFactory = MainFactory;
                wizard.ElementAddress = equipmentHighlight.ItsElement.ElementAddress;
                wizard.ModifyAction = false;
                wizard.DeleteAction = false;
                wizard.ClearData = true;

                var dialog = new WizardDialogViewModel(wizard, Statics.Icon);
                dialog.ShowWindow(AppInterface.GetGuiMainWindow());
                // Forces a full garbage collection after the wizard dialog returns.
                GcCommandExecute();
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: LinkAggregationWizard Not Found");
            }
        }

        private ICommand modifyLagCommand;

        public ICommand ModifyLagCommand => modifyLagCommand ?? (modifyLagCommand =
            new RelayCommand<object>(x => { ModifyLag(); }, x => CanModifyLag));

        /// <summary>
        /// True only for a single highlighted Port with no extra highlighted rows whose IsLag is
        /// set. DeleteLagCommand uses the same rule.
        /// </summary>
        private bool CanModifyLag
        {
            get
            {
                if (equipmentHighlight == null)
                {
                    return false;
                }

                if (equipmentExtraHighlighted.Count != 0)
                {
                    return false;
                }

                if (!(equipmentHighlight.ItsElement is Port port))
                {
                    return false;
                }

                return port.IsLag;
            }
        }

        /// <summary>
        /// Same as CreateLag but with ModifyAction true and the highlighted LAG port's address.
        /// </summary>
        private void ModifyLag()
        {
            var wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("LinkAggregationWizard");
            if (wizard != null && equipmentHighlight != null)
            {
                wizard.AppControlFactory = MainFactory;
                wizard.ElementAddress = equipmentHighlight.ItsElement.ElementAddress;
                wizard.ModifyAction = true;
                wizard.DeleteAction = false;
                wizard.ClearData = true;

                var dialog = new WizardDialogViewModel(wizard, Statics.Icon);
                dialog.ShowWindow(AppInterface.GetGuiMainWindow());
                GcCommandExecute();
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: LinkAggregationWizard Not Found");
            }
        }

        private ICommand deleteLagCommand;

        public ICommand DeleteLagCommand => deleteLagCommand ?? (deleteLagCommand =
            new RelayCommand<object>(x => { DeleteLag(); }, x => CanDeleteLag));

        private bool CanDeleteLag => CanModifyLag;

        /// <summary>
        /// Returns when no element is highlighted. Otherwise, after OK, it deletes the LAG at the
        /// highlighted address and shows the result.
        /// </summary>
        private void DeleteLag()
        {
            if (equipmentHighlight?.ItsElement == null)
            {
                return;
            }

            var result = DXMessageBox.Show(GuiTranslation.Translate("ECDeleteLagText", ModuleType.MainApp), GuiTranslation.Translate("ECDeleteLagQuestion", ModuleType.MainApp),MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.OK)
            {
                var res = Statics.ItsIModel.DeleteLag(equipmentHighlight.ItsElement.ElementAddress);
                ShowErrors(res);
            }
        }

        /// <summary>
        /// Bound flag, set once in the constructor from the loopback feature toggle.
        /// </summary>
        public bool LoopbackEnabled
        {
            get => loopbackEnabled;
            set
            {
                loopbackEnabled = value;
                OnPropertyChanged(nameof(LoopbackEnabled));
            }
        }

        private ICommand createVirtualPortCommand;

        public ICommand CreateVirtualPortCommand => createVirtualPortCommand ?? (createVirtualPortCommand =
            new RelayCommand<object>(x => { CreateVirtualPort(); }, x => CanCreateVirtualPort));

        /// <summary>
        /// True only for a single highlighted ISwitchCard with no extra highlighted rows whose
        /// IsL3Card is set.
        /// </summary>
        private bool CanCreateVirtualPort
        {
            get
            {
                if (equipmentHighlight == null)
                {
                    return false;
                }

                if (equipmentExtraHighlighted.Count != 0)
                {
                    return false;
                }

                if (!(equipmentHighlight.ItsElement is ISwitchCard switchCard))
                {
                    return false;
                }

                if (!switchCard.IsL3Card)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Creates a virtual port on the highlighted switch card without a confirmation and shows
        /// the model's result.
        /// </summary>
        private void CreateVirtualPort()
        {
            var res = Statics.ItsIModel.CreateVirtualPort(equipmentHighlight.ItsElement.ElementAddress);
            ShowErrors(res);
        }

        private ICommand deleteVirtualPortCommand;

        public ICommand DeleteVirtualPortCommand => deleteVirtualPortCommand ?? (deleteVirtualPortCommand =
            new RelayCommand<object>(x => { DeleteVirtualPort(); }, x => CanDeleteVirtualPort));

        /// <summary>
        /// True only for a single highlighted Port with no extra highlighted rows that
        /// IsLoopbackInterface reports as a loopback.
        /// </summary>
        private bool CanDeleteVirtualPort
        {
            get
            {
                if (equipmentHighlight == null)
                {
                    return false;
                }

                if (equipmentExtraHighlighted.Count != 0)
                {
                    return false;
                }

                if (!(equipmentHighlight.ItsElement is Port port))
                {
                    return false;
                }

                if (!port.IsLoopbackInterface())
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Asks for confirmation, then deletes the virtual port at the highlighted port's address
        /// and shows the result.
        /// </summary>
        private void DeleteVirtualPort()
        {
            var result = DXMessageBox.Show(GuiTranslation.Translate("ECDeleteLoopbackText", ModuleType.MainApp), GuiTranslation.Translate("ECDeleteLoopbackQuestion", ModuleType.MainApp),
                MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.OK)
            {
                var res = Statics.ItsIModel.DeleteVirtualPort(equipmentHighlight.ItsElement.ElementAddress);
                ShowErrors(res);
            }
        }

        private ICommand showLanWanWizardCommand;

        public ICommand ShowLanWanWizardCommand =>
            showLanWanWizardCommand ?? (showLanWanWizardCommand = new RelayCommand(ShowLanWanWizard));

        /// <summary>
        /// The wizard is looked up by the translated text of SettingsWizard, so the lookup depends
        /// on that translation.
        /// </summary>
        private void ShowLanWanWizard()
        {
            var wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName(GuiTranslation.Translate("SettingsWizard", ModuleType.Wizard));
            if (wizard != null)
            {
                wizard.AppControlFactory = MainFactory;
                wizard.ModifyAction = false;
                wizard.ClearData = true;

                var dialog = new WizardDialogViewModel(wizard, Statics.Icon);
                dialog.WizardTitle = GuiTranslation.Translate("Network Settings Wizard");
                dialog.ShowWindow(AppInterface.GetGuiMainWindow());
                GcCommandExecute();
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: LanWanWizard Not Found");
            }
        }
        
        private ICommand showPortMirroringWizardCommand;

        public ICommand ShowPortMirroringWizardCommand =>
            showPortMirroringWizardCommand ?? (showPortMirroringWizardCommand = new RelayCommand(ShowPortMirroringWizard));

        /// <summary>
        /// Same pattern as ShowLanWanWizard. The dialog title is the translation of the wizard's
        /// own WizardName.
        /// </summary>
        private void ShowPortMirroringWizard()
        {
            var wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName(GuiTranslation.Translate("PortMirroringWizard", ModuleType.Default));
            if (wizard != null)
            {
                wizard.AppControlFactory = MainFactory;
                wizard.ModifyAction = false;
                wizard.ClearData = true;

                var dialog = new WizardDialogViewModel(wizard, Statics.Icon);
                dialog.WizardTitle = GuiTranslation.Translate(wizard.WizardName.ToString());
                dialog.ShowWindow(AppInterface.GetGuiMainWindow());
                GcCommandExecute();
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: PortMirroringWizard Not Found");
            }
        }

        private ICommand propertyTableCommand;

        public ICommand PropertyTableCommand =>
            propertyTableCommand ?? (propertyTableCommand = new RelayCommand(ShowPropertyTable, () => CanShowPropertyTable));

        /// <summary>
        /// Only the first selected row is considered. Its element type must resolve to DLL info
        /// that reports a property table for that element.
        /// </summary>
        private bool CanShowPropertyTable
        {
            get
            {
                if (AllElementsSelection.Count == 0)
                {
                    return false;
                }

                DllInfo dllInfo = null;
                if (!Statics.ItsIModel.GetDllInfoForType(AllElementsSelection[0].ItsElement.ElementType, ref dllInfo))
                {
                    return false;
                }

                return dllInfo.PropertyTableAvailable(AllElementsSelection[0].ItsElement as IModelElement);
            }
        }

        /// <summary>
        /// Repeats the checks of CanShowPropertyTable, so a direct call on an empty selection or an
        /// unknown type does nothing.
        /// </summary>
        private void ShowPropertyTable()
        {
            if (AllElementsSelection.Count == 0)
            {
                return;
            }

            DllInfo dllInfo = null;
            if (!Statics.ItsIModel.GetDllInfoForType(AllElementsSelection[0].ItsElement.ElementType, ref dllInfo))
            {
                return;
            }

            // The DLL's resource dictionary is merged at most once, and only when it exists.
            var mergedDict = Application.Current.Resources;
            if (dllInfo.WizardXamlResourceDict != null &&
                !mergedDict.MergedDictionaries.Contains(dllInfo.WizardXamlResourceDict))
            {
                mergedDict.MergedDictionaries.Add(dllInfo.WizardXamlResourceDict);
            }
            var propertyTableControlVM = new PropertyTableControlVM(AllElementsSelection[0].ItsElement as IModelElement);
            var toolWindowViewModel = new ToolWindowViewModel(GuiTranslation.Translate("ECTitlePropertyTable"), propertyTableControlVM, Statics.Icon);
            toolWindowViewModel.AddButtonsLevel(string.Empty, false, false, GuiTranslation.Translate("ECButtonClose"), true, true);
            toolWindowViewModel.ShowWindow(Statics.MainWindow);
            // The property table view model is disposed as soon as ShowWindow returns.
            propertyTableControlVM.Dispose();
        }

        private ICommand createLinkPageCommand;

        public ICommand CreateLinkPageCommand =>
            createLinkPageCommand ?? (createLinkPageCommand = new RelayCommand(CreateLinkPage));

        /// <summary>
        /// Link creation window with a close-only level; its view model is unsubscribed and
        /// disposed after ShowWindow returns.
        /// </summary>
        private void CreateLinkPage()
        {
            var linkCreateVM = new LinkCreateVM();
            var toolWindowViewModel = new ToolWindowViewModel(GuiTranslation.Translate("ECTitleLinkCreate"), linkCreateVM, Statics.Icon);
            toolWindowViewModel.AddButtonsLevel(string.Empty, false, false, GuiTranslation.Translate("ECButtonClose"), true, true);
            Mouse.OverrideCursor = Cursors.Wait;
            toolWindowViewModel.ShowWindow(Statics.MainWindow);
            linkCreateVM.UnSubscribe();
            linkCreateVM.Dispose();
        }

        private ICommand deleteXLinksCommand;

        public ICommand DeleteXLinksCommand => deleteXLinksCommand ?? (deleteXLinksCommand =
            new RelayCommand<object>(x => { DeleteXLinksRequest(); },
                x => HasSelectedLinksOfFamilyType(ElementFamilyType.XTran)));


        /// <summary>
        /// After OK, each selected XTran link address that is a LinkAddress is removed by its two
        /// end points.
        /// </summary>
        private void DeleteXLinksRequest()
        {
            var result = DXMessageBox.Show(GuiTranslation.Translate("ECDeleteLinkText", ModuleType.MainApp), GuiTranslation.Translate("ECDeleteLinkQuestion", ModuleType.MainApp),
                MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.OK)
            {
                // The flag is true only when at most one link row is selected, and the same value
                // goes with every deletion. For example, three selected links pass false three
                // times.
                var last = AllLinksSelection.Count <= 1;

                foreach (var address in GetSelectedLinksOfFamilyType(ElementFamilyType.XTran)
                    .OfType<LinkAddress>())
                {
                    Statics.ItsIModel.DeleteLink(address.FirstEndPoint, address.SecondEndPoint, last);
                }
            }
        }

        private ICommand cutLinkInsertNodePageCommand;

        /// <summary>
        /// The cut-link and glue-link wizards are enabled whenever AllLinks has any row, regardless
        /// of selection.
        /// </summary>
        public ICommand CutLinkInsertNodePageCommand => cutLinkInsertNodePageCommand ?? (cutLinkInsertNodePageCommand =
            new RelayCommand<object>(x => { CutLinkInsertNodeRequest(); }, x => AllLinks.Any()));


        private void CutLinkInsertNodeRequest()
        {
            var wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("CutLinkInsertNodeWizard");
            if (wizard != null)
            {
                wizard.AppControlFactory = MainFactory;
                wizard.ModifyAction = false;
                wizard.ClearData = true;

                var dialog = new WizardDialogViewModel(wizard, Statics.Icon);
                dialog.WizardTitle = GuiTranslation.Translate("CutLinkInsertNodeWizard", ModuleType.Wizard);
                dialog.ShowWindow(AppInterface.GetGuiMainWindow());
                GcCommandExecute();
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: CutLinkInsertNodeWizard Not Found");
            }
        }

        private ICommand glueLinkPageCommand;

        public ICommand GlueLinkPageCommand => glueLinkPageCommand ?? (glueLinkPageCommand =
            new RelayCommand<object>(x => { GlueLinkRequest(); }, x => AllLinks.Any()));


        private void GlueLinkRequest()
        {
            var wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GlueLinkWizard");
            if (wizard != null)
            {
                wizard.AppControlFactory = MainFactory;
                wizard.ModifyAction = false;
                wizard.ClearData = true;

                var dialog = new WizardDialogViewModel(wizard, Statics.Icon);
                dialog.WizardTitle = GuiTranslation.Translate("GlueLinkWizard", ModuleType.Wizard);
                dialog.ShowWindow(AppInterface.GetGuiMainWindow());
                GcCommandExecute();
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: GlueLinkWizard Not Found");
            }
        }

        private ICommand equipmentTreeGridSelectionChangedCommand;

        public ICommand EquipmentTreeGridSelectionChangedCommand => equipmentTreeGridSelectionChangedCommand ??
                                                                    (equipmentTreeGridSelectionChangedCommand =
                                                                        new RelayCommand<object>(
                                                                            EquipmentTreeGridSelectionChanged));


        /// <summary>
        /// The command parameter is ignored. The current selection collection is read instead,
        /// depending on NodesInTableView.
        /// </summary>
        private void EquipmentTreeGridSelectionChanged(object param = null)
        {
            if (equipmentTableChanging) return;

            EquipmentTreeGridUpdate(NodesInTableView ? AllElementsInTableViewSelection : AllElementsSelection);
        }

        private ICommand linkTreeGridSelectionChangedCommand;

        public ICommand LinkTreeGridSelectionChangedCommand => linkTreeGridSelectionChangedCommand ??
                                                               (linkTreeGridSelectionChangedCommand =
                                                                   new RelayCommand<object>(
                                                                       LinkTreeGridSelectionChanged));

        /// <summary>
        /// Ignored while linkTableChanging is true, so link rows being added do not rebuild the
        /// link panels.
        /// </summary>
        private void LinkTreeGridSelectionChanged(object param = null)
        {
            if (linkTableChanging) return;
            LinkTreeGridUpdate(AllLinksSelection);
        }

        #endregion LastContent

        #region GanttChart events

        private ICommand groupingCommand;

        public ICommand GroupingCommand =>
            groupingCommand ?? (groupingCommand = new RelayCommand(GroupNode));

        /// <summary>
        /// Toggles between tree view and table view. FirstNode-based commands and the expand
        /// commands are disabled in table view.
        /// </summary>
        private void GroupNode()
        {
            NodesInTableView = !NodesInTableView;
        }

        public bool NodesInTableView
        {
            get => nodesInTableView;
            set
            {
                nodesInTableView = value;
                OnPropertyChanged(nameof(NodesInTableView));
            }
        }

        /// <summary>
        /// Bound row the view should expand. NavigateToElement sets it to the row it selects.
        /// </summary>
        public RowTag ExpandedNode
        {
            get => expandedNode;
            set
            {
                expandedNode = value; 
                OnPropertyChanged(nameof(ExpandedNode));
            }
        }

        private bool expandAllNodes = false;
        public bool ExpandAllNodes
        {
            get => expandAllNodes;
            set
            {
                expandAllNodes = value;
                OnPropertyChanged(nameof(ExpandAllNodes));
            }
        }

        private ICommand expandAllCommand;
        public ICommand ExpandAllCommand => expandAllCommand ?? (expandAllCommand =
                                                new RelayCommand(ExpandAll, () => CanExpandAll));
        private bool CanExpandAll => !NodesInTableView;

        /// <summary>
        /// Setting false before true makes every call end with a change from false to true,
        /// whatever the earlier value.
        /// </summary>
        private void ExpandAll()
        {
            ExpandAllNodes = false;
            ExpandAllNodes = true;
        }

        private ICommand collapseAllCommand;
        public ICommand CollapseAllCommand => collapseAllCommand ?? (collapseAllCommand =
            new RelayCommand(CollapseAll, () => CanExpandAll));

        /// <summary>
        /// The reverse of ExpandAll: every call ends with a change from true to false.
        /// </summary>
        private void CollapseAll()
        {
            ExpandAllNodes = true;
            ExpandAllNodes = false;
        }

        #endregion

        #region IconFunction

        /// <summary>
        /// The size of the icons shown.
        /// </summary>
        private GlyphSize iconGlyphSize;
        public GlyphSize IconGlyphSize
        {
            get => iconGlyphSize;
            set
            {
                iconGlyphSize = value;
                OnPropertyChanged(nameof(IconGlyphSize));
            }
        }

        private ICommand iconCommand;
        public ICommand IconCommand => iconCommand ?? (iconCommand = new RelayCommand(IconCommandExecute));

        /// <summary>
        /// Switches between Small and Medium glyphs. Any value other than Small goes back to Small.
        /// </summary>
        private void IconCommandExecute()
        {
            if (iconGlyphSize == GlyphSize.Small)
            {
                IconGlyphSize = GlyphSize.Medium;
            }
            else
            {
                IconGlyphSize = GlyphSize.Small;
            }
        }

        #endregion

        #region Lists Selected, allNodes etc.

        public List<Address> AllNodes => AllElements
            .Select(row => row.ItsElement)
            .OfType<ConfiguredNode>().Select(node => node.GetElementAddress()).ToList();

        /// <summary>
        /// Uses Enum.HasFlag, so a node matches when every bit of its own family value is set in
        /// the mask. A combined mask selects several families, and a family value of zero matches
        /// any mask.
        /// </summary>
        public List<Address> GetAllNodesOfFamilyType(ElementFamilyType elementFamilyTypes)
        {
            return AllElements
                .Select(row => row.ItsElement)
                .OfType<ConfiguredNode>()
                .Where(node => elementFamilyTypes.HasFlag(node.ElementFamilyType))
                .Select(node => node.GetElementAddress()).ToList();
        }

        protected bool HasNodesOfFamilyType(ElementFamilyType elementFamilyTypes)
        {
            return GetAllNodesOfFamilyType(elementFamilyTypes).Count > 0;
        }

        /// <summary>
        /// Addresses of every selected node regardless of family. Connect and disconnect use it
        /// only to test for an empty selection.
        /// </summary>
        public List<Address> SelectedNodes => AllElementsSelection
            .Select(row => row.ItsElement)
            .OfType<ConfiguredNode>()
            .Select(node => node.GetElementAddress()).ToList();

        protected bool HasSelectedNodes => SelectedNodes.Any();

        public List<Address> GetSelectedNodesOfFamilyType(ElementFamilyType elementFamilyTypes)
        {
            return AllElementsSelection
                .Select(row => row.ItsElement)
                .OfType<ConfiguredNode>()
                .Where(node => elementFamilyTypes.HasFlag(node.ElementFamilyType))
                .Select(node => node.GetElementAddress()).ToList();
        }

        public List<Address> GetSelectedElementsOfFamilyType(ElementFamilyType elementFamilyTypes)
        {
            return AllElementsSelection
                .Select(row => row.ItsElement)
                .OfType<NetworkElementGui>()
                .Where(element => elementFamilyTypes.HasFlag(element.ElementFamilyType))
                .Select(element => element.GetElementAddress()).ToList();
        }

        /// <summary>
        /// Selected elements that implement IElementWithStack, which may include non-node rows.
        /// GetXtranElementsPerEm groups these by their node address Number.
        /// </summary>
        public List<Address> GetSelectedClearableElementsOfFamilyType(ElementFamilyType elementFamilyTypes)
        {
            return AllElementsSelection
                .Select(row => row.ItsElement)
                .OfType<IElementWithStack>()
                .Where(node => elementFamilyTypes.HasFlag(node.ElementFamilyType))
                .Select(node => node.GetElementAddress()).ToList();
        }

        protected bool HasSelectedNodesOfFamilyType(ElementFamilyType elementFamilyTypes)
        {
            return GetSelectedNodesOfFamilyType(elementFamilyTypes).Count > 0;
        }

        protected bool HasSelectedClearableElementsOfFamilyType(ElementFamilyType elementFamilyTypes)
        {
            return GetSelectedClearableElementsOfFamilyType(elementFamilyTypes).Count > 0;
        }

        /// <summary>
        /// Unlike the HasFlag filters, this compares the family for equality with XTran and drops
        /// nodes whose status is Unreachable.
        /// </summary>
        public List<Address> OnlineNodes => AllElements
            .Select(row => row.ItsElement)
            .OfType<ConfiguredNode>()
            .Where(node => node.ElementStatus != EnumLedStatus.Unreachable &&
                           node.ElementFamilyType == ElementFamilyType.XTran)
            .Select(node => node.GetElementAddress()).ToList();

        /// <summary>
        /// Non-null only when exactly one row is selected, it is a ConfiguredNode, and its family
        /// is XTran. For example, two selected nodes, one selected card, or one node of another
        /// family all give null.
        /// </summary>
        private ConfiguredNode FirstNode => (AllElementsSelection.Count == 1
                                                ? AllElementsSelection[0].ItsElement as ConfiguredNode
                                                : null) is ConfiguredNode node && node.ElementFamilyType ==
                                            ElementFamilyType.XTran
            ? node
            : null;

        protected bool HasOnlineNodes => OnlineNodes.Any();

        /// <summary>
        /// Selected ConfiguredCard rows for which IsInterfaceCard is true; these feed
        /// RebootIfcCards.
        /// </summary>
        public List<ConfiguredCard> SelectedIfcCards => AllElementsSelection
            .Select(row => row.ItsElement)
            .OfType<ConfiguredCard>()
            .Where(card => card.IsInterfaceCard()).ToList();

        protected bool HasSelectedIfcCards => SelectedIfcCards.Any();

        /// <summary>
        /// Link counterpart of GetAllNodesOfFamilyType, returning each ConfiguredLink's
        /// ElementAddress.
        /// </summary>
        public List<Address> GetAllLinksOfFamilyType(ElementFamilyType elementFamilyTypes)
        {
            return AllLinks
                .Select(row => row.ItsElement)
                .OfType<ConfiguredLink>()
                .Where(link => elementFamilyTypes.HasFlag(link.ElementFamilyType))
                .Select(link => link.ElementAddress).ToList();
        }

        protected bool HasLinksOfFamilyType(ElementFamilyType elementFamilyTypes)
        {
            return GetAllLinksOfFamilyType(elementFamilyTypes).Count > 0;
        }

        public List<Address> SelectedLinks => AllLinksSelection
            .Select(row => row.ItsElement)
            .OfType<ConfiguredLink>()
            .Select(link => link.ElementAddress).ToList();

        private bool HasSelectedLinks => SelectedLinks.Count != 0;

        /// <summary>
        /// Same HasFlag rule applied to the selected links. DeleteXLinksRequest keeps only those
        /// that are LinkAddress.
        /// </summary>
        public List<Address> GetSelectedLinksOfFamilyType(ElementFamilyType elementFamilyTypes)
        {
            return AllLinksSelection
                .Select(row => row.ItsElement)
                .OfType<ConfiguredLink>()
                .Where(link => elementFamilyTypes.HasFlag(link.ElementFamilyType))
                .Select(link => link.ElementAddress).ToList();
        }

        protected bool HasSelectedLinksOfFamilyType(ElementFamilyType elementFamilyTypes)
        {
            return GetSelectedLinksOfFamilyType(elementFamilyTypes).Count > 0;
        }

        #endregion

        #region Xtrans

        /// <summary>
        /// Groups selected XTran node addresses by Address.Number and drops repeated addresses. For
        /// example, A and B with Number 1 and C with Number 2 give {1: [A, B], 2: [C]}.
        /// </summary>
        private Dictionary<int, List<Address>> GetXtranNodesPerEm()
        {
            var xtranPerEm = new Dictionary<int, List<Address>>();
            foreach (var selectedAddress in GetSelectedNodesOfFamilyType(ElementFamilyType.XTran))
            {
                if (!xtranPerEm.ContainsKey(selectedAddress.Number))
                {
                    var node = new List<Address>();
                    node.Add(selectedAddress);
                    xtranPerEm.Add(selectedAddress.Number, node);
                }
                else
                {
                    if (!xtranPerEm[selectedAddress.Number].Contains(selectedAddress))
                        xtranPerEm[selectedAddress.Number].Add(selectedAddress);
                }
            }

            return xtranPerEm;
        }


        /// <summary>
        /// Same grouping for clearable elements, but keyed by the Number of each element's
        /// NodeAddress, so a card and its node land in one group.
        /// </summary>
        private Dictionary<int, List<Address>> GetXtranElementsPerEm()
        {
            var xtranPerEm = new Dictionary<int, List<Address>>();
            foreach (var selectedAddress in GetSelectedClearableElementsOfFamilyType(
                ElementFamilyType.XTran))
            {
                if (!xtranPerEm.ContainsKey(selectedAddress.NodeAddress.Number))
                {
                    var node = new List<Address>();
                    node.Add(selectedAddress);
                    xtranPerEm.Add(selectedAddress.NodeAddress.Number, node);
                }
                else
                {
                    if (!xtranPerEm[selectedAddress.NodeAddress.Number].Contains(selectedAddress))
                        xtranPerEm[selectedAddress.NodeAddress.Number].Add(selectedAddress);
                }
            }

            return xtranPerEm;
        }

        #endregion

        #region Telecom Applications Events

        /// <summary>
        /// Each added child is handled with the parent reported alongside it.
        /// </summary>
        protected override void ProcessUnhandledAddedElements(List<AddedElementsData> unhandledAddedElements)
        {
            foreach (var unhandlendAddedElement in unhandledAddedElements)
            {
                foreach (var addedElement in unhandlendAddedElement.ChildElements)
                {
                    AddElement(unhandlendAddedElement.ParentElement, addedElement);
                }
            }
        }

        /// <summary>
        /// Applies the parent filter, adds the row while selection handling is suppressed, and
        /// refreshes panels affected by a new service.
        /// </summary>
        private void AddElement(IElement parentElement, IElement childElement)
        {
            // A port reported without a parent is ignored.
            if (childElement.ElementAddress.AddressType == AddressType.PortAddress && parentElement == null) return;

            // A port is added only under a card, port or node parent. A port reported under any
            // other kind of parent is ignored.
            if (childElement.ElementAddress.AddressType == AddressType.PortAddress
                && parentElement != null
                && parentElement.ElementAddress.AddressType != AddressType.CardAddress
                && parentElement.ElementAddress.AddressType != AddressType.PortAddress
                && parentElement.ElementAddress.AddressType != AddressType.NodeAddress) return;


            // The backing field is set without raising the property notification, while the flag
            // still makes the selection handler ignore events during the add.
            equipmentTableChanging = true;
            AddElementToTableX(childElement, parentElement);
            equipmentTableChanging = false;
            if (elementRowTag.ContainsKey(childElement)) elementRowTag[childElement].RowHighlighted = false;// Setting it false afterwards , otherwise when configured , it goes to highlighted but non of the rowtags have yet become "not highlighted"

            // For a new service, every per-type panel whose element is a port used by that service
            // reloads itself through ChangeElement with the same element.
            if (childElement.ElementAddress.AddressType == AddressType.ServiceAddress)
            {
                foreach (var propertyNavBarVm in EquipmentDetail)
                {
                    var service = childElement as Service;
                    if (service.PortUsedinService(propertyNavBarVm.ItsElement.ElementAddress))
                        propertyNavBarVm.ChangeElement(propertyNavBarVm.ItsElement);
                }
            }
        }

        /// <summary>
        /// Each deleted child is handled with the parent reported alongside it.
        /// </summary>
        protected override void ProcessUnhandledDeletedElements(List<DeletedElementsData> unhandledDeletedElements)
        {
            foreach (var unhandledDeletedElement in unhandledDeletedElements)
            {
                foreach (var deletedElement in unhandledDeletedElement.ChildElements)
                {
                    DeleteElement(unhandledDeletedElement.ParentElement, deletedElement);
                }
            }
        }

        /// <summary>
        /// Uses the same port-parent filter as AddElement, so a port that was never added is not
        /// removed either.
        /// </summary>
        private void DeleteElement(IElement parentElement, IElement childElement)
        {
            if (childElement.ElementAddress.AddressType == AddressType.PortAddress && parentElement == null) return;

            if (childElement.ElementAddress.AddressType == AddressType.PortAddress
                && parentElement != null
                && parentElement.ElementAddress.AddressType != AddressType.CardAddress
                && parentElement.ElementAddress.AddressType != AddressType.PortAddress
                && parentElement.ElementAddress.AddressType != AddressType.NodeAddress) return;

            // Uses the property, so the view is notified that the table is changing, unlike
            // AddElement.
            EquipmentTableChanging = true;
            RemoveElementFromTableX(childElement);
            EquipmentTableChanging = false;

            if (childElement.ElementAddress.AddressType == AddressType.ServiceAddress)
            {
                foreach (var propertyNavBarVm in EquipmentDetail)
                {
                    var service = childElement as Service;
                    if (service.PortUsedinService(propertyNavBarVm.ItsElement.ElementAddress))
                        propertyNavBarVm.ChangeElement(propertyNavBarVm.ItsElement);
                }
            }
        }

        /// <summary>
        /// Dispatches on address type. Elements without a row are ignored, except that card
        /// property values are still refreshed before the row lookup.
        /// </summary>
        public void UpdateElement(IElement parentElement, IElement childElement)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "EQ VM UpdateElement {0} {1}",
                childElement.ElementAddress.ToString(), childElement.ElementStatus);
            switch (childElement.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    if (elementRowTag.ContainsKey(childElement))
                    {
                        elementRowTag[childElement].UpdateRow();
                        // A node's status decides whether it counts in OnlineNodes, so LoadCommand
                        // must re-evaluate whether it can run.
                        LoadCommand.RaiseCanExecuteChanged();
                    }
                    break;
                case AddressType.CardAddress:
                    // Reads all registered card property values again, so the row's programmed and
                    // measured type data is current before the row redraws.
                    RefreshCardMeasuredAndDetectedTypeProperties(childElement);
                    if (elementRowTag.ContainsKey(childElement)) elementRowTag[childElement].UpdateRow();
                    break;
                case AddressType.PortAddress:
                    if (elementRowTag.ContainsKey(childElement)) elementRowTag[childElement].UpdateRow();
                    break;
                case AddressType.LinkAddress:
                    if (linkRowTag.ContainsKey(childElement))
                    {
                        linkRowTag[childElement].UpdateRow();
                        // The link row's Id is rebuilt from the address string, since the row is
                        // identified by that text.
                        linkRowTag[childElement].Id = childElement.ElementAddress.ToString();
                    }

                    break;
            }
        }

        /// <summary>
        /// Row Ids and ParentIds are texts of element addresses, so after a rename they are rebuilt
        /// for the element, its children and its grandchildren that have rows. Link end-point texts
        /// are then updated.
        /// </summary>
        public void ElementNameChanged(IElement parentElement, IElement childElement)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "EQ VM ElementNameChanged {0} {1}",
                childElement.ElementAddress.ToString(), childElement.ElementStatus);
            var result = MethodResult.OK;
            var childsParentChildren = new List<IElement>();
            if (elementRowTag.ContainsKey(childElement))
            {
                // Grandchildren are handled first, and each one with a row is remembered for the
                // link end-point pass below.
                foreach (var childElementChild in childElement.GetListChildren(ref result))
                foreach (var childElementChildChild in childElementChild.GetListChildren(ref result))
                    if (elementRowTag.ContainsKey(childElementChildChild))
                    {
                        childsParentChildren.Add(childElementChildChild);
                        elementRowTag[childElementChildChild].Id =
                            childElementChildChild.ElementAddress.ToString();
                        elementRowTag[childElementChildChild].ParentId =
                            childElementChild.ElementAddress.ToString();
                    }

                // Children's Id and ParentId are reset against the renamed element's address text.
                foreach (var childElementChild in childElement.GetListChildren(ref result))
                    if (elementRowTag.ContainsKey(childElementChild))
                    {
                        elementRowTag[childElementChild].Id = childElementChild.ElementAddress.ToString();
                        elementRowTag[childElementChild].ParentId =
                            childElement.ElementAddress.ToString();
                    }

                elementRowTag[childElement].Id = childElement.ElementAddress.ToString();
                elementRowTag[childElement].UpdateElementDisplayName();
            }

            // The loop variable shadows the elementRowTag field and holds a link map entry here.
            foreach (var elementRowTag in linkRowTag)
            {
                var linkaddres = elementRowTag.Key.ElementAddress as LinkAddress;
                if (linkaddres != null)
                {
                    var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkaddres.FirstEndPoint);
                    // The first end point text is rewritten only when its port was collected as a
                    // grandchild above; the second is rewritten whenever its port resolves.
                    if (childsParentChildren.Contains(port))
                        elementRowTag.Value.FirstEndPoint = port.ElementAddress.ToString();
                    port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkaddres.SecondEndPoint);
                    if (port != null) elementRowTag.Value.SecondEndPoint = port.ElementAddress.ToString();
                }
            }
            if (linkRowTag.ContainsKey(childElement))
                    {                       
                        linkRowTag[childElement].Id = childElement.ElementAddress.ToString();
                    }
        }

        #endregion

        #region Gui Actions

        /// <summary>
        /// Builds and indexes a row for a card, node, port or link. Each type's tree-view
        /// properties are processed once, with an empty list when app debugging is enabled. Other
        /// address types add nothing.
        /// </summary>
        private void AddElementToTableX(IElement element, IElement parentElement = null)
        {
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.CardAddress:
                    {
                        // First card of a type: its tree-view properties are processed and the
                        // type is recorded so later cards skip this step.
                        if (!equipmentTypes.Contains(element.ElementType))
                        {
                            var props = new List<PropertyIdentifier>();
                            if (!Statics.ItsIModel.AppDebugEnabled)
                                props = element.GetTreeViewPropertyIds();
                            element.ProcessElementProperties(props, Selection.Configured);
                            equipmentTypes.Add(element.ElementType);
                        }

                        IPropertyGui programmedTypeProp, measuredTypeProp, csmRedundancyStateProp;
                        // Extension child cards expose their programmed and detected types under
                        // different property names than other cards, so the lookup names depend on
                        // the card kind.
                        if (element is IExtensionChildCard)
                        {
                            programmedTypeProp = element.GetProperty(string.Empty, string.Empty, "Ifm9l3ExtMgrCardType");
                            measuredTypeProp = element.GetProperty(string.Empty, string.Empty,
                                "Ifm9l3ExtMgrDetectedCardType");
                        }
                        else
                        {
                            programmedTypeProp = element.GetProperty(string.Empty, string.Empty, "IfcMgrCardType");
                            measuredTypeProp = element.GetProperty(string.Empty, string.Empty, "IfcMgrDetectedCardType");
                        }

                        csmRedundancyStateProp = element.GetProperty(string.Empty, string.Empty, "RedundancyState");

                        var eot = new OverviewNodeRowTag(element, parentElement)
                        {
                            ProgrammedTypeProp = programmedTypeProp,
                            MeasuredTypeProp = measuredTypeProp,
                            CsmRedundancyProp = csmRedundancyStateProp
                        };

                        // A new row is built each time, but it is stored only when the element has
                        // no row yet, so a repeated add keeps the existing row.
                        if (!elementRowTag.ContainsKey(element))
                        {
                            AllElements.Add(eot);
                            elementRowTag.Add(element, eot);
                        }

                        if (!subscribeproperties.ContainsKey(element))
                        {
                            // CSM cards subscribe only RedundancyState, synchronously through
                            // RefreshSpecificSubscribedProperties. Other cards subscribe every
                            // registered card property name with an asynchronous request. Either
                            // way the list is stored for later unsubscription.
                            if (element.ElementType.ToUpper().Contains("CSM"))
                            {
                                var statusList = new List<PropertyIdentifier>();
                                statusList.Add(new PropertyIdentifier("RedundancyState"));
                                subscribeproperties.Add(element, statusList);
                                RefreshSpecificSubscribedProperties(element);
                            }
                            else
                            {
                                // The subscribed list is the name of each registered card property
                                // type, the same list RefreshCardMeasuredAndDetectedTypeProperties
                                // reads.
                                var statusList = Statics.ItsIModel.RegisteredCardProperties.GetAllKnownTypes()
                                    .Select(cardPropType => new PropertyIdentifier(cardPropType.Name)).ToList();
                                var bw = new BWSubscribeProperties(
                                    statusList,
                                    element.ElementAddress, EnumNdacServerId.eNdacElementManager,
                                    element.ElementManagerId,
                                    false, NotificationProfile.AllPropertyChanges, Statics.UserCookie);
                                bw.RunWorkerAsync();

                                subscribeproperties.Add(element, statusList);
                                RefreshCardMeasuredAndDetectedTypeProperties(element);
                            }
                        }

                        // Runs for every card, including already-known ones, so re-adding a card
                        // refreshes its property values.
                        RefreshCardMeasuredAndDetectedTypeProperties(element);
                        break;
                    }
                case AddressType.NodeAddress:
                    {
                        if (!equipmentTypes.Contains(element.ElementType))
                        {
                            var props = new List<PropertyIdentifier>();
                            if (!Statics.ItsIModel.AppDebugEnabled)
                                props = element.GetTreeViewPropertyIds();
                            element.ProcessElementProperties(props, Selection.Configured);
                            equipmentTypes.Add(element.ElementType);
                        }
                        // Nodes need no subscriptions; they get a row unless one already exists.
                        var eot = new OverviewNodeRowTag(element, parentElement);

                        if (!elementRowTag.ContainsKey(element))
                        {
                            AllElements.Add(eot);
                            elementRowTag.Add(element, eot);
                        }
                        break;
                    }
                case AddressType.PortAddress:
                    {
                        EquipmentTableChanging = true;
                        if (!equipmentTypes.Contains(element.ElementType))
                        {
                            var props = new List<PropertyIdentifier>();
                            if (!Statics.ItsIModel.AppDebugEnabled)
                                props = element.GetTreeViewPropertyIds();
                            element.ProcessElementProperties(props, Selection.Configured);
                            equipmentTypes.Add(element.ElementType);
                        }

                        // Virtual ports get no row, although their type's properties are still
                        // processed above.
                        if (element is Port port && !port.IsVirtualPort())
                        {
                            var eot = new OverviewNodeRowTag(element, parentElement);

                            if (!elementRowTag.ContainsKey(element))
                            {
                                AllElements.Add(eot);
                                elementRowTag.Add(element, eot);
                            }
                        }

                        EquipmentTableChanging = false;
                        break;
                    }
                // Link rows are created before the type's properties are processed.
                // linkTableChanging is set on the field directly, so no notification is raised.
                case AddressType.LinkAddress:
                    {
                        linkTableChanging = true;
                        var eotTwo = new OverviewLinkRowTag(element);
                        if (!linkRowTag.ContainsKey(element))
                        {
                            AllLinks.Add(eotTwo);
                            linkRowTag.Add(element, eotTwo);
                        }

                        if (!linkTypes.Contains(element.ElementType))
                        {
                            var props = new List<PropertyIdentifier>();
                            if (!Statics.ItsIModel.AppDebugEnabled)
                                props = element.GetTreeViewPropertyIds();
                            element.ProcessElementProperties(props, Selection.Configured);
                            linkTypes.Add(element.ElementType);
                        }

                        // The link name property is processed for every link, unlike the
                        // once-per-type list above.
                        var props2 = new List<PropertyIdentifier>();
                        props2.Add(new PropertyIdentifier(nameof(LinkNameProperty)));
                        element.ProcessElementProperties(props2, Selection.Configured);
                        linkTableChanging = false;
                        break;
                    }
            }
        }

        /// <summary>
        /// Only cards with a stored list are handled. The list is subscribed again and both current
        /// values and changes are read synchronously over the element manager connection.
        /// </summary>
        private void RefreshSpecificSubscribedProperties(IElement element)
        {
            if (subscribeproperties.ContainsKey(element))
            {
                var statusList = subscribeproperties[element];
                var res = MethodResult.OK;
                var currentValues = new List<PropertyData>();
                var valueChanges = new List<PropertyData>();
                // Without a model or a connection the lists stay empty, and the card then
                // processes two empty lists.
                if (!Statics.ItsIModelIsNull)
                {
                    var elementConnection = Statics.ItsIModel.GetElementManagerWCF(element.ElementManagerId);
                    if (elementConnection != null)
                    {
                        elementConnection.SubscribeProperties(statusList, element.ElementAddress,
                            NotificationProfile.AllPropertyChanges, false, Statics.UserCookie, out res);
                        elementConnection.GetBothPropertyValues(element.ElementAddress, statusList,
                            out currentValues, out valueChanges, Statics.UserCookie, out res);
                    }
                }

                // Only ConfiguredCard elements consume the values; other element kinds are queried
                // but ignored.
                if (valueChanges != null && currentValues != null)
                {
                    if (element is ConfiguredCard card) card.ProcessBothPropData(currentValues, valueChanges);
                }
            }
        }

        /// <summary>
        /// Reads all registered card properties without subscribing. If there is no connection, the
        /// empty lists created above are processed.
        /// </summary>
        private void RefreshCardMeasuredAndDetectedTypeProperties(IElement element)
        {
            var valueChanges = new List<PropertyData>();
            var currentValues = new List<PropertyData>();
            var statusList = Statics.ItsIModel.RegisteredCardProperties.GetAllKnownTypes()
                .Select(cardPropType => new PropertyIdentifier(cardPropType.Name)).ToList();
            var elementConnection = Statics.ItsIModel.GetElementManagerWCF(element.ElementManagerId);
            if (elementConnection != null)
            {
                var res = MethodResult.OK;
                elementConnection.GetBothPropertyValues(element.ElementAddress, statusList, out currentValues,
                    out valueChanges, Statics.UserCookie, out res);
            }

            if (valueChanges != null && currentValues != null)
            {
                if (element is ConfiguredCard card) 
                    card.ProcessBothPropData(currentValues, valueChanges);
            }
        }

        /// <summary>
        /// Node, card and port rows are disposed, removed from AllElements and unmapped. Their
        /// panels are hidden or released, and cards also unsubscribe their stored property list.
        /// Links follow the same steps with their own collections.
        /// </summary>
        private void RemoveElementFromTableX(IElement childElement)
        {
            switch (childElement.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                case AddressType.CardAddress:
                case AddressType.PortAddress:
                {
                    if (elementRowTag.ContainsKey(childElement))
                    {
                        elementRowTag[childElement].Dispose();
                        AllElements.Remove(elementRowTag[childElement]);
                        elementRowTag.Remove(childElement);
                    }

                    EquipmentRemoveProperty(childElement);

                    // Only cards have subscriptions; the stored list is unsubscribed
                    // asynchronously and the entry is removed at once.
                    if (childElement.ElementAddress.AddressType == AddressType.CardAddress)
                        if (subscribeproperties.ContainsKey(childElement))
                        {
                            var bw = new BWUnSubscribeProperties(
                                subscribeproperties[childElement],
                                childElement.ElementAddress, EnumNdacServerId.eNdacElementManager,
                                childElement.ElementManagerId, false, NotificationProfile.AllPropertyChanges,
                                Statics.UserCookie);
                            bw.RunWorkerAsync();
                            subscribeproperties.Remove(childElement);
                        }

                    break;
                }
                case AddressType.LinkAddress:
                {
                    if (linkRowTag.ContainsKey(childElement))
                    {
                        linkRowTag[childElement].Dispose();
                        AllLinks.Remove(linkRowTag[childElement]);
                        linkRowTag.Remove(childElement);
                    }

                    LinkRemoveProperty(childElement);
                    break;
                }
            }

            // Resets the wait cursor that the CollectionChanged handlers set.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Bulk fill in three passes: nodes, then their ports or cards, then links. Collection
        /// notifications are suppressed during each pass, and selection events are ignored
        /// throughout. It does nothing without a model.
        /// </summary>
        private void FillTable()
        {
            if (Statics.ItsIModelIsNull) return;

            var result = MethodResult.OK;
            equipmentTableChanging = true;
            // Suppressing notifications while many rows are added and re-enabling them afterwards
            // lets the view refresh once per pass instead of once per row.
            AllElements.SuppressNotifications = true;
            var configuredNodes = Statics.ItsIModel.GetConfiguredNodes();
            foreach (var element in configuredNodes)
            {
                AddElementToTableX(element, element.Parent);
            }
            AllElements.SuppressNotifications = false;
            
            AllElements.SuppressNotifications = true;
            // OMS nodes get only their node row; their cards and ports are skipped.
            foreach (var node in configuredNodes.Where(node => node.ElementFamilyType != ElementFamilyType.OMS))
            {
                var cards = node.GetListChildren(ref result);
                var childModulePorts = node.GetAllChildsOfType(AddressType.PortAddress);
                // A node that has port-address descendants gets those ports directly under the
                // node. Only otherwise are cards and ports under cards walked.
                if (childModulePorts.Count != 0)
                {
                    foreach (var childModulePort in childModulePorts)
                    {
                        AddElementToTableX(childModulePort, node);
                    }
                }
                else
                {
                    foreach (var card in cards)
                    {
                        AddElementToTableX(card, node);
                        foreach (var port in card.GetListChildren(ref result))
                        {
                            AddElementToTableX(port, card);

                            // A LAG port's own child ports are added too, each under its reported
                            // parent.
                            if (port is Port portToCheckLag && portToCheckLag.IsLag) 
                            {
                                foreach (var childPort in port.GetListChildren(ref result))
                                {
                                    AddElementToTableX(childPort, childPort.Parent);
                                }
                            }
                        }
                    }
                }
            }
            AllElements.SuppressNotifications = false;

            // Links have no parent, so they are added with a null parent into AllLinks.
            AllLinks.SuppressNotifications = true;
            var configuredLinks = Statics.ItsIModel.GetConfiguredLinks(ref result);
            foreach (var element in configuredLinks)
            {
                AddElementToTableX(element);
            }
            AllLinks.SuppressNotifications = false;
            equipmentTableChanging = false;
        }
        #endregion
        #region Equipment Gui Actions

        /// <summary>
        /// Shows the first selected row in its type's panel, creating the panel on first use of
        /// that type. It then makes only that panel visible and resubscribes every stored card
        /// property list.
        /// </summary>
        private void EquipmentTreeGridUpdate(OverviewNodeRowTag rowTag)
        {
            if (rowTag.ItsElement == null) return;
            // show properties for element
            if (equipmentTypeProp.ContainsKey(rowTag.ItsElement.ElementType))
            {
                // Reuses the type's existing panel by switching it to this element.
                equipmentTypeProp[rowTag.ItsElement.ElementType].ChangeElement(rowTag.ItsElement);
            }
            else
            {
                var propertyNavBarVm =
                    new PropertyNavBarVM(rowTag.ItsElement, MainFactory, true, Selection.Configured);
                equipmentTypeProp.Add(rowTag.ItsElement.ElementType, propertyNavBarVm);
                EquipmentDetail.Add(propertyNavBarVm);
            }

            // The counter lets at most one panel showing this element become visible; any further
            // match is hidden and logged.
            var number = 0;
            foreach (var propertyNavBarVm in equipmentTypeProp)
                if (propertyNavBarVm.Value.ItsElement != null && propertyNavBarVm.Value.ItsElement.Equals(rowTag.ItsElement))
                {
                    if (number == 0)
                    {
                        propertyNavBarVm.Value.PropVisible = true;
                        number++;
                    }
                    else
                    {
                        propertyNavBarVm.Value.PropVisible = false;
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "EQ miniapp:  Display propertyNavbar");
                    }
                }
                else
                {
                    propertyNavBarVm.Value.PropVisible = false;
                }

            // Every stored card property list is resubscribed on each selection, not only lists
            // for the selected element.
            foreach (var properties in subscribeproperties)
            {
                var bw = new BWSubscribeProperties(
                    properties.Value,
                    properties.Key.ElementAddress, EnumNdacServerId.eNdacElementManager,
                    properties.Key.ElementManagerId,
                    false, NotificationProfile.AllPropertyChanges, Statics.UserCookie);
                bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Iterates over a copy of the selection, so changes to the selection during the update
        /// cannot break enumeration. The first row goes to the per-type panel; later rows are
        /// highlighted and fill extra panels up to a limit.
        /// </summary>
        private void EquipmentTreeGridUpdate(RangeObservableCollection<OverviewNodeRowTag> rowTags)
        {
            var number = 0;
            var first = true;

            // show RowTags in the right PropertyNavbars
            foreach (var row in rowTags.ToList())
            {
                if (first)
                {
                    // A single-row selection first clears all extra highlights and panels. With
                    // two or more rows, existing extra highlights are kept.
                    if (rowTags.Count < 2) EquipmentExtraClearHighlight();
                    EquipmentTreeGridUpdate(row);
                    first = false;
                }
                else
                {
                    // Null and already-highlighted rows still advance the position, so they use up
                    // an extra panel slot.
                    if (row.ItsElement == null)
                    {
                        number++;
                        continue;
                    }

                    if (equipmentExtraHighlighted.ContainsKey(row.ItsElement))
                    {
                        number++;
                        continue;
                    }

                    // show properties for element
                    if (number < BELROBEX.GUIModel.Statics.NumberPropertyWindows - 1)
                    {
                        // Positions below NumberPropertyWindows - 1 get a panel. For example, if
                        // that value were 3, the second and third selected rows get panels and the
                        // fourth is only highlighted.
                        if (number < equipmentDetailProps.Count)
                        {
                            equipmentDetailProps[number].ChangeElement(row.ItsElement);
                        }
                        else
                        {
                            var propertyNavBarVm =
                                new PropertyNavBarVM(row.ItsElement, MainFactory, true, Selection.Configured);
                            equipmentDetailProps.Add(propertyNavBarVm);
                            EquipmentDetailExtra.Add(propertyNavBarVm);
                        }
                    }

                    // Every extra row is highlighted and recorded, even past the panel limit.
                    row.RowHighlighted = true;
                    equipmentExtraHighlighted.Add(row.ItsElement, row);

                    number++;
                }
            }

            // Extra panels whose element is no longer recorded as highlighted are disposed and
            // removed from both lists. The list is materialised first because the loop removes
            // from its own source.
            foreach (var propertyNavBarVm in equipmentDetailProps
                .Where(propertyNavBarVm => !equipmentExtraHighlighted.ContainsKey(propertyNavBarVm.ItsElement))
                .ToList())
            {
                propertyNavBarVm.Dispose();
                equipmentDetailProps.Remove(propertyNavBarVm);
                EquipmentDetailExtra.Remove(propertyNavBarVm);
            }
        }

        /// <summary>
        /// Disposes and drops every extra panel, then unhighlights and forgets every extra row. It
        /// is used when the selection shrinks to one row.
        /// </summary>
        private void EquipmentExtraClearHighlight()
        {
            foreach (var propertyNavBarVm in EquipmentDetailExtra) propertyNavBarVm.Dispose();
            EquipmentDetailExtra.Clear();
            equipmentDetailProps.Clear();
            foreach (var kvp in equipmentExtraHighlighted)
            {
                kvp.Value.RowHighlighted = false;
            }
            equipmentExtraHighlighted.Clear();
        }

        /// <summary>
        /// Hides the per-type panel for the removed element's type; that panel is kept for reuse by
        /// the next selection of the type.
        /// </summary>
        private void EquipmentRemoveProperty(IElement element)
        {
            if (equipmentTypeProp.ContainsKey(element.ElementType))
                equipmentTypeProp[element.ElementType].PropVisible = false;

            // Only the panel matching the element is disposed and removed from the lists.
            PropertyNavBarVM propertyNavBarVmToRemove = equipmentDetailProps.LastOrDefault(propertyNavBarVm => propertyNavBarVm.ItsElement == element);

            // When no extra panel shows the element, nothing more is released.
            if (propertyNavBarVmToRemove == null) return;
            propertyNavBarVmToRemove.Dispose();
            equipmentDetailProps.Remove(propertyNavBarVmToRemove);
            EquipmentDetailExtra.Remove(propertyNavBarVmToRemove);
        }
        #endregion
        #region LINK ACtions
        /// <summary>
        /// Shows one link in its type's panel, hides the other link panels and moves the single
        /// link highlight to this row.
        /// </summary>
        private void LinkTreeGridUpdate(ElementRowTag rowTag)
        {
            if (rowTag.ItsElement == null) return;
            // Selecting the already highlighted link again returns here, so the panels are not
            // rebuilt.
            if (linkHighlight != null && rowTag.ItsElement == linkHighlight.ItsElement) return;

            // show the right PropertyNavbar
            if (linkTypeProp.ContainsKey(rowTag.ItsElement.ElementType))
            {
                linkTypeProp[rowTag.ItsElement.ElementType].ChangeElement(rowTag.ItsElement);
            }
            else
            {
                var propertyNavBarVm = new PropertyNavBarVM(rowTag.ItsElement, MainFactory, true, Selection.Configured);
                linkTypeProp.Add(rowTag.ItsElement.ElementType, propertyNavBarVm);
                LinkDetail.Add(propertyNavBarVm);
            }

            // Visibility compares elements by reference, so only the panel now holding this link
            // is shown.
            foreach (var propertyNavBarVm in linkTypeProp)
                propertyNavBarVm.Value.PropVisible = propertyNavBarVm.Value.ItsElement == rowTag.ItsElement;

            // The previous link row loses its highlight before the new one gets it, keeping
            // exactly one primary link highlighted.
            if (linkHighlight != null) linkHighlight.RowHighlighted = false;
            linkHighlight = rowTag;
            linkHighlight.RowHighlighted = true;
        }

        /// <summary>
        /// Link counterpart of the equipment update, but with a fixed limit: only the second and
        /// third selected links get extra panels, and later ones are only highlighted.
        /// </summary>
        private void LinkTreeGridUpdate(RangeObservableCollection<ElementRowTag> rowTags)
        {
            var number = 0;
            var first = true;

            // show RowTags in the right PropertyNavbars
            foreach (var row in rowTags)
            {
                if (first)
                {
                    // A single selected link clears all extra link highlights and panels first.
                    if (rowTags.Count < 2) LinkExtraClearHighlight();
                    LinkTreeGridUpdate(row);
                    first = false;
                }
                else
                {
                    if (row.ItsElement == null)
                    {
                        number++;
                        continue;
                    }

                    if (linkExtraHighlighted.ContainsKey(row.ItsElement))
                    {
                        number++;
                        continue;
                    }

                    // show properties for element
                    if (number < 2)
                    {
                        if (number < linkDetailProps.Count)
                        {
                            // Reuses the panel already at this position by switching its element.
                            linkDetailProps[number].ChangeElement(row.ItsElement);
                        }
                        else
                        {
                            var propertyNavBarVm =
                                new PropertyNavBarVM(row.ItsElement, MainFactory, true, Selection.Configured);
                            linkDetailProps.Add(propertyNavBarVm);
                            LinkDetailExtra.Add(propertyNavBarVm);
                        }
                    }

                    // Each extra link row is highlighted and recorded whether or not it received a
                    // panel.
                    row.RowHighlighted = true;
                    linkExtraHighlighted.Add(row.ItsElement, row);

                    number++;
                }
            }

            // Remove old properties
            foreach (var propertyNavBarVm in linkDetailProps
                .Where(propertyNavBarVm => !linkExtraHighlighted.ContainsKey(propertyNavBarVm.ItsElement)).ToList())
            {
                propertyNavBarVm.Dispose();
                linkDetailProps.Remove(propertyNavBarVm);
                LinkDetailExtra.Remove(propertyNavBarVm);
            }
        }

        /// <summary>
        /// Disposes and drops the extra link panels and unhighlights and forgets the extra link
        /// rows.
        /// </summary>
        private void LinkExtraClearHighlight()
        {
            foreach (var propertyNavBarVm in LinkDetailExtra) propertyNavBarVm.Dispose();
            LinkDetailExtra.Clear();
            linkDetailProps.Clear();
            foreach (var kvp in linkExtraHighlighted) kvp.Value.RowHighlighted = false;
            linkExtraHighlighted.Clear();
        }

        /// <summary>
        /// Hides the type's link panel and releases the most recently added extra panel showing the
        /// removed link, if any.
        /// </summary>
        private void LinkRemoveProperty(IElement element)
        {
            if (linkTypeProp.ContainsKey(element.ElementType))
                linkTypeProp[element.ElementType].PropVisible = false;

            PropertyNavBarVM propertyNavBarVmToRemove = linkDetailProps.LastOrDefault(propertyNavBarVm => propertyNavBarVm.ItsElement == element);

            if (propertyNavBarVmToRemove == null) return;
            propertyNavBarVmToRemove.Dispose();
            linkDetailProps.Remove(propertyNavBarVmToRemove);
            LinkDetailExtra.Remove(propertyNavBarVmToRemove);
        }

        #endregion

        #region IViewModelUpdate Members

        /// <summary>
        /// Runs the action at once on the dispatcher thread. From any other thread it is queued
        /// with BeginInvoke at Normal priority, so the caller returns before the action has run.
        /// </summary>
        private void Invoke(Action action)
        {
            if (Application.Current.Dispatcher.Thread == Thread.CurrentThread)
                action.Invoke();
            else
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, action);
        }

        /// <summary>
        /// Model update callback; the row work runs on the UI thread through Invoke with the
        /// element's Parent as the parent.
        /// </summary>
        public void ElementUpdated(IElement element)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "EQ miniapp: ElementUpdated {0}",
                element.ElementAddress.ToString());
            Invoke(() =>
            {
                UpdateElement(element.Parent, element);
            });
        }

        /// <summary>
        /// Rename callback; rebuilding row Ids and link end points runs on the UI thread through
        /// Invoke.
        /// </summary>
        public void ElementNameChanged(IElement element)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "EQ miniapp: ElementNameChanged {0}",
                element.ElementAddress.ToString());
            Invoke(() =>
            {
                ElementNameChanged(element.Parent, element);
            });
        }

        /// <summary>
        /// Registers for configured-model, measured-model and nc-element notifications plus both
        /// kinds of state changes. UnSubscribe removes the same registrations.
        /// </summary>
        public void Subscribe()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "EQ Miniapp: Subscribing begin");
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.MeasuredModel, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ncElements, this);
            Statics.ItsIModel.SubscribeStateChanges(this);
            Statics.ItsIModel.SubscribeNmStateChanges(this);
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "EQ Miniapp: Subscribing end");
        }

        /// <summary>
        /// Reverses every registration made in Subscribe.
        /// </summary>
        public void UnSubscribe()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "EQ Miniapp: Unsubscribing begin");
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.MeasuredModel, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ncElements, this);
            Statics.ItsIModel.UnsubscribeStateChanges(this);
            Statics.ItsIModel.UnsubscribeNmStateChanges(this);
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "EQ Miniapp: Unsubscribing end");
        }

        public void AddLogLine(string time, string user, string address, string text)
        {
        }

        #endregion

        #region Navigation IEquipmentVMNavigator

        /// <summary>
        /// Selects the first row whose element address equals the given address, replacing the
        /// current selection and updating the panels. An address with no matching row leaves the
        /// selection unchanged.
        /// </summary>
        public void NavigateToElement(Address elementAddress)
        {
            if (elementAddress.AddressType == AddressType.LinkAddress)
            {
                // Links are searched only in AllLinks and shown through the link panels.
                var first = AllLinks.Where(link => link.ItsElement.ElementAddress.Equals(elementAddress));
                foreach (var row in first)
                {
                    AllLinksSelection.Clear();
                    AllLinksSelection.Add(row);
                    LinkTreeGridUpdate(AllLinksSelection);
                    break;
                }
            }
            else
            {
                // Other addresses are searched in AllElements; the found row also becomes
                // ExpandedNode so the view can bring it into view.
                var first =
                    AllElements.Where(element => element.ItsElement.ElementAddress.Equals(elementAddress));
                foreach (var row in first)
                {
                    AllElementsSelection.Clear();
                    AllElementsSelection.Add(row);
                    EquipmentTreeGridUpdate(AllElementsSelection);
                    ExpandedNode = row;
                    break;
                }
            }
        }

        #endregion

        #region Gc Command

        private ICommand gcCommand;
        public ICommand GcCommand => gcCommand ?? (gcCommand = new RelayCommand(GcCommandExecute));

        /// <summary>
        /// Collect, wait for pending finalizers, then collect again, so that objects freed by
        /// finalizers in the first pass are reclaimed in the second.
        /// </summary>
        private void GcCommandExecute()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        #endregion

        /// <summary>
        /// The key is extended with Body and Title for the two texts; for example,
        /// ConfirmClearNodes reads ConfirmClearNodesBody and ConfirmClearNodesTitle. The box is
        /// owned by the application's main window.
        /// </summary>
        private MessageBoxResult ShowMessagebox(string key, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Information, ModuleType moduleType = ModuleType.Dashboard)
        {
            return DXMessageBox.Show(Application.Current.MainWindow,
                Translate(key + "Body", moduleType),
                Translate(key + "Title", moduleType),
                buttons, image);
        }

        private string Translate(string key, ModuleType moduleType = ModuleType.Dashboard)
        {
            return GuiTranslation.Translate(key, moduleType);
        }

        public override void SaveLayoutSettings()
        {
        }
    }
}
