/*
 * Backs a network monitor view that shows configured nodes and links as rows in two tables and in
 * four docked graph panes, each pane showing one group. Load fills the tables from the model,
 * subscribes to model events, gives each pane its stored group, zoom and centre from a per-user
 * layout, and runs the license check that decides whether statuses are shown. Model events may
 * arrive off the UI thread, so each handler re-dispatches to the WPF dispatcher and then passes
 * the change to the affected panes and table rows. Clicking a graph item selects its table row,
 * and the followed node or link row is highlighted and handed to every pane.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation;
using BELROBEX.GuiRD;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class LargeNetworkViewVM : MiniAppVM, IViewModelUpdate, INetworkVMNavigator
    {
        #region private properties

        /// <summary>
        /// Maps each model element to its single node table row and is kept in step with
        /// AllNodeElements by the table add and remove methods. Those methods check this map first,
        /// so adding or removing the same element twice changes nothing. Updates, renames and graph
        /// clicks also use it to find an element's row.
        /// </summary>
        private readonly Dictionary<IElement, OverviewNodeRowTag> nodeRowTag = new Dictionary<IElement, OverviewNodeRowTag>();
        /// <summary>
        /// Link counterpart of nodeRowTag, kept in step with AllLinkElements in the same way and
        /// used for the same lookups.
        /// </summary>
        private readonly Dictionary<IElement, LinkRowTag> linkRowTag = new Dictionary<IElement, LinkRowTag>();
        /// <summary>
        /// The four panes built in the constructor, in dock order; a pane's index here is the
        /// DockIndex written to and read back from the stored layout.
        /// </summary>
        private readonly List<DockGroupGraphItemVM> groupedGraphs = new List<DockGroupGraphItemVM>();

        private bool licenseWarningVisible;
        /// <summary>
        /// Node row being followed. The two follow setters keep at most one of this and
        /// linkRowFollowMe set, because giving either a value clears the other.
        /// </summary>
        private OverviewNodeRowTag nodeRowFollowMe;
        private LinkRowTag linkRowFollowMe;

        /// <summary>
        /// Special delegates used with the Dispatcher when adding elems on the event thread.
        /// </summary>
        private delegate void UpdateElementDelegate(IElement parent, IElement child);


        /// <summary>
        /// Used to re-dispatch a rename to the UI thread; overload resolution binds it to the
        /// private two-argument ElementNameChanged, not the public one, so the dispatched call does
        /// not dispatch again.
        /// </summary>
        private delegate void ElementNameChangedDelegate(IElement parent, IElement child);

        /// <summary>
        /// Special delegates used with the Dispatcher when adding elems on the event thread.
        /// </summary>
        private delegate void AddElementsDelegate(IElement parent, IList<IElement> childs);

        /// <summary>
        /// Special delegates used with the Dispatcher when adding elems on the event thread.
        /// </summary>
        private delegate void DeleteElementsDelegate(IElement parent, IList<IElement> childs);

        #endregion

        #region properties

        /// <summary>
        /// Rows of the node table: filled in bulk by FillTables with notifications suppressed, then
        /// changed one row at a time as model events arrive.
        /// </summary>
        public RangeObservableCollection<OverviewNodeRowTag> AllNodeElements { get; private set; }

        /// <summary>
        /// Selected node rows. Graph clicks and node additions replace its contents with a single
        /// row, and following a link clears it.
        /// </summary>
        public RangeObservableCollection<OverviewNodeRowTag> AllNodeElementsSelection { get; set; }

        /// <summary>
        /// Builds a new list of all elements that have node rows on each read; UpdateElement raises
        /// a change for it after refreshing a row.
        /// </summary>
        public List<IElement> OverviewDeviceStatus => nodeRowTag.Keys.ToList();

        public RangeObservableCollection<LinkRowTag> AllLinkElements { get; private set; }

        public RangeObservableCollection<LinkRowTag> AllLinkElementsSelection { get; set; }

        public List<IElement> OverviewLinkStatus => linkRowTag.Keys.ToList();

        /// <summary>
        /// Each pane accessor returns null when there are fewer panes than its position, though the
        /// constructor always creates four.
        /// </summary>
        public DockGroupGraphItemVM GroupGraphOne => groupedGraphs.Count > 0 ? groupedGraphs[0] : null;

        public DockGroupGraphItemVM GroupGraphTwo => groupedGraphs.Count > 1 ? groupedGraphs[1] : null;

        public DockGroupGraphItemVM GroupGraphThree => groupedGraphs.Count > 2 ? groupedGraphs[2] : null;

        public DockGroupGraphItemVM GroupGraphFour => groupedGraphs.Count > 3 ? groupedGraphs[3] : null;

        private bool showStatuses = true;

        /// <summary>
        /// Starts true and stays true unless the license check assigns it. The private setter
        /// passes the value to LicenseWarningVisible and every pane through
        /// UpdateStatusesVisibility before notifying.
        /// </summary>
        public bool ShowStatuses
        {
            get { return showStatuses; }
            private set
            {
                showStatuses = value;
                UpdateStatusesVisibility();
                OnPropertyChanged(nameof(ShowStatuses));
            }
        }

        public bool LicenseWarningVisible
        {
            get => licenseWarningVisible;
            set
            {
                licenseWarningVisible = value;
                OnPropertyChanged(nameof(LicenseWarningVisible));
            }
        }

        /// <summary>
        /// The warning text is translated again on each read.
        /// </summary>
        public string LabelLargeNetworkMonitorLicenseExeeded => GuiTranslation.Translate(@"LabelLargeNetworkMonitorLicenseExeeded", ModuleType.MainApp);

        #endregion


        #region constructor

        /// <summary>
        /// The collections are created before any pane exists. Navigator registration at the end is
        /// undone by UnRegister in OnDispose.
        /// </summary>
        public LargeNetworkViewVM(IAppControlFactory mainFactory, IAppInterface appInterface, Enum_MiniApp lnmType)
            : base(mainFactory, appInterface)
        {
            MiniAppType = lnmType;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", MiniAppType);
            InitTables();

            // Creates the four panes behind GroupGraphOne to GroupGraphFour. OnGraphSelected is
            // attached before a default group is picked, so any graph switch that the pick raises
            // reaches the click wiring.
            for (var i = 0; i < 4; ++i)
            {
                var dockGroupVm = new DockGroupGraphItemVM();
                dockGroupVm.GraphSelected += OnGraphSelected;
                groupedGraphs.Add(dockGroupVm);

                if (dockGroupVm.SelectedGroup == null)
                {
                    dockGroupVm.SelectDefaultGroup();
                }
            }

            appInterface.Navigator.Register<INetworkVMNavigator>(this);

        }

        #endregion

        #region privates

        /// <summary>
        /// Works only on the first load; later loads return true at once. The tables are filled
        /// before subscribing, and the stored layout is applied before defaults, so only panes
        /// still without a group afterwards get the default. The license check runs last and can
        /// hide statuses in every pane.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded)
            {
                return true;
            }

            FillTables();
            Subscribe();
            LoadLayoutSettings();
            foreach (var groupVm in groupedGraphs)
            {
                if (groupVm.SelectedGroup == null)
                {
                    groupVm.SelectDefaultGroup();
                }
            }

            CheckLargeNetworkMonitorLicense();
            return true;
        }

        /// <summary>
        /// Only a close started by the user asks whether to save. On Yes, the view saves its own
        /// layout first, this view model then stores the pane settings, and a confirmation is
        /// shown. A close by code skips all prompts, and the base close runs in both cases.
        /// </summary>
        public override void OnClose(bool closeByCode)
        {
            if (!closeByCode)
            {
                var result = DXMessageBox.Show(GuiTranslation.Translate(@"CVSaveLayoutText", ModuleType.MainApp), GuiTranslation.Translate(@"CVSaveLayoutTitle", ModuleType.MainApp), MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    var myTempView = ItsView as LargeNetworkView;
                    if (myTempView != null)
                    {
                        myTempView.SaveLayoutSettings();
                    }
                    SaveLayoutSettings();
                    result = DXMessageBox.Show(GuiTranslation.Translate(@"CVSaveViewSuccessTooltip", ModuleType.MainApp), GuiTranslation.Translate(@"CVSaveViewSuccessTitleText", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }

            base.OnClose(closeByCode);
        }


        /// <summary>
        /// Unsubscribes from the model before releasing the panes and every row, so later events do
        /// not reach disposed rows. Any exception stops the remaining steps and is logged rather
        /// than thrown.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                UnSubscribe();
                base.OnDispose();
                AppInterface.Navigator.UnRegister<INetworkVMNavigator>(this);

                foreach (var groupedGraph in groupedGraphs)
                {
                    groupedGraph.Dispose();
                }

                foreach (var nodeRowTagValue in nodeRowTag)
                {
                    nodeRowTagValue.Value.Dispose();
                }

                foreach (var linkRowTagValue in linkRowTag)
                {
                    linkRowTagValue.Value.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex);
            }
        }

        /// <summary>
        /// Initializes the data tables.
        /// </summary>
        private void InitTables()
        {
            AllNodeElements = new RangeObservableCollection<OverviewNodeRowTag>();
            AllNodeElementsSelection = new RangeObservableCollection<OverviewNodeRowTag>();
            AllLinkElements = new RangeObservableCollection<LinkRowTag>();
            AllLinkElementsSelection = new RangeObservableCollection<LinkRowTag>();
        }

        /// <summary>
        /// Performs the initial fill of the data tables.
        /// </summary>
        private void FillTables()
        {
            // Suppresses change notifications for the bulk fill and turns them back on once both
            // loops finish.
            AllNodeElements.SuppressNotifications = true;
            AllLinkElements.SuppressNotifications = true;

            // Adds nodes through the two-argument TableAddElement, which drops nodes whose parent
            // is an external LAN element and nodes that already have a row.
            foreach (var node in Statics.ItsIModel.GetConfiguredNodes().OfType<ConfiguredNode>())
            {
                TableAddElement(node, ((NetworkElementGui)node).Parent);
            }

            var methodResult = MethodResult.OK;
            // Adds links through the link overload of TableAddElement, which skips links that
            // already have a row.
            foreach (var link in Statics.ItsIModel.GetConfiguredLinks(ref methodResult).OfType<ConfiguredLink>())
            {
                TableAddElement(link);
            }

            AllNodeElements.SuppressNotifications = false;
            AllLinkElements.SuppressNotifications = false;
        }

        /// <summary>
        /// Adds a row only when the link has none, so after this call linkRowTag holds the link
        /// either way. Unlike the TableAddElement overload, it raises no OverviewLinkStatus change.
        /// </summary>
        private void TableAddLink(ConfiguredLink link)
        {
            if (linkRowTag.ContainsKey(link))
            {
                return;
            }

            var tag = new LinkRowTag(link, null);
            AllLinkElements.Add(tag);
            linkRowTag.Add(link, tag);
        }

        /// <summary>
        /// Adds a new link to every pane that has a group and a graph, whatever root group the pane
        /// shows. The cast selects GraphAddElement on IMyGraphBase.
        /// </summary>
        private void GraphsAddLink(ConfiguredLink link)
        {
            var workingGraphs = groupedGraphs.Where(d => d.SelectedGroup != null && d.ItsShowGroupGraphVM != null);
            foreach (var groupedGraph in workingGraphs)
            {
                ((IMyGraphBase)groupedGraph.ItsShowGroupGraphVM.MyGraphBase).GraphAddElement(link);
            }
        }

        /// <summary>
        /// Ignores unknown links. If the link is being followed, following stops first, which
        /// clears its highlight and the panes' follow. The row then leaves the selection, the table
        /// and the map, in that order.
        /// </summary>
        private void TableRemoveLink(ConfiguredLink link)
        {
            if (!linkRowTag.ContainsKey(link))
            {
                return;
            }

            if (LinkRowFollowMe != null && Equals(LinkRowFollowMe.ItsElement, link))
            {
                LinkRowFollowMe = null;
            }

            var tag = linkRowTag[link];
            AllLinkElementsSelection.Remove(tag);
            AllLinkElements.Remove(tag);
            linkRowTag.Remove(link);
        }

        /// <summary>
        /// Removes the link from every active pane, whatever its root group.
        /// </summary>
        private void GraphsRemoveLink(ConfiguredLink link)
        {
            var workingGraphs = groupedGraphs.Where(d => d.SelectedGroup != null && d.ItsShowGroupGraphVM != null);
            foreach (var groupedGraph in workingGraphs)
            {
                groupedGraph.ItsShowGroupGraphVM.MyGraphBase.GraphRemoveElement(link);
            }
        }

        /// <summary>
        /// Node counterpart of TableAddLink. Rows made here record no parent, unlike rows from
        /// FillTables, and no OverviewDeviceStatus change is raised.
        /// </summary>
        private void TableAddNode(ConfiguredNode node)
        {
            if (nodeRowTag.ContainsKey(node))
            {
                return;
            }

            var tag = new OverviewNodeRowTag(node, null);
            AllNodeElements.Add(tag);
            nodeRowTag.Add(node, tag);
        }

        /// <summary>
        /// Only panes whose selected group has the same root group as the node's parent get the
        /// node and its links; panes on other root trees stay unchanged.
        /// </summary>
        private void GraphsAddNode(GroupNode rootGroup, ConfiguredNode node)
        {
            var workingGraphs = groupedGraphs.Where(d => d.SelectedGroup != null && d.ItsShowGroupGraphVM != null && Equals(d.SelectedGroup.GetRootGroup(), rootGroup));
            foreach (var groupedGraph in workingGraphs)
            {
                groupedGraph.ItsShowGroupGraphVM.MyGraphBase.AddNodeAndItsLinksToGraph(node);
            }
        }

        /// <summary>
        /// Same steps as TableRemoveLink: stop following the node if it is followed, then drop the
        /// row from the selection, the table and the map.
        /// </summary>
        private void TableRemoveNode(ConfiguredNode node)
        {
            if (!nodeRowTag.ContainsKey(node))
            {
                return;
            }

            if (NodeRowFollowMe != null && Equals(NodeRowFollowMe.ItsElement, node))
            {
                NodeRowFollowMe = null;
            }

            var tag = nodeRowTag[node];
            AllNodeElementsSelection.Remove(tag);
            AllNodeElements.Remove(tag);
            nodeRowTag.Remove(node);
        }

        /// <summary>
        /// Removes the node from every active pane whatever root each shows; used when there is no
        /// parent group to narrow the search.
        /// </summary>
        private void GraphsRemoveNode(ConfiguredNode node)
        {
            var workingGraphs = groupedGraphs.Where(d => d.SelectedGroup != null && d.ItsShowGroupGraphVM != null);
            foreach (var groupedGraph in workingGraphs)
            {
                groupedGraph.ItsShowGroupGraphVM.MyGraphBase.DeleteNodeAndItsLinksFromGraph(node);
            }
        }

        /// <summary>
        /// Narrowed form used when the parent group is known: only panes on the same root tree are
        /// touched.
        /// </summary>
        private void GraphsRemoveNode(GroupNode rootGroup, ConfiguredNode node)
        {
            var workingGraphs = groupedGraphs.Where(d => d.SelectedGroup != null && d.ItsShowGroupGraphVM != null && Equals(d.SelectedGroup.GetRootGroup(), rootGroup));
            foreach (var groupedGraph in workingGraphs)
            {
                groupedGraph.ItsShowGroupGraphVM.MyGraphBase.DeleteNodeAndItsLinksFromGraph(node);
            }
        }


        /// <summary>
        /// Adds a group and its links only to panes whose selected group shares this root.
        /// </summary>
        private void GraphsAddGroup(GroupNode rootGroup, GroupNode group)
        {
            var workingGraphs = groupedGraphs.Where(d => d.SelectedGroup != null && d.ItsShowGroupGraphVM != null && Equals(d.SelectedGroup.GetRootGroup(), rootGroup));
            foreach (var groupedGraph in workingGraphs)
            {
                groupedGraph.ItsShowGroupGraphVM.MyGraphBase.AddGroupAndItsLinksToGraph(group);
            }
        }


        /// <summary>
        /// Removes a group and its links only from panes whose selected group shares this root.
        /// </summary>
        private void GraphsRemoveGroup(GroupNode rootGroup, GroupNode group)
        {
            var workingGraphs = groupedGraphs.Where(d => d.SelectedGroup != null && d.ItsShowGroupGraphVM != null && Equals(d.SelectedGroup.GetRootGroup(), rootGroup));
            foreach (var groupedGraph in workingGraphs)
            {
                groupedGraph.ItsShowGroupGraphVM.MyGraphBase.DeleteGroupAndItsLinksFromGraph(group);
            }
        }
        #endregion
        #region interaction

        /// <summary>
        /// The old row loses its highlight before the new one gets it. A non-null value also clears
        /// the link selection and sets LinkRowFollowMe to null. That setter does not call back
        /// here, because only a non-null link clears the node. Every pane then receives the value,
        /// null included.
        /// </summary>
        public OverviewNodeRowTag NodeRowFollowMe
        {
            get { return nodeRowFollowMe; }
            set
            {
                if (NodeRowFollowMe != null)
                {
                    NodeRowFollowMe.RowHighlighted = false;
                }

                nodeRowFollowMe = value;

                if (NodeRowFollowMe != null)
                {
                    NodeRowFollowMe.RowHighlighted = true;
                    AllLinkElementsSelection.Clear();
                    LinkRowFollowMe = null;
                }

                foreach (var groupedGraph in groupedGraphs)
                {
                    groupedGraph.NodeRowFollowMe = NodeRowFollowMe;
                }
            }
        }

        /// <summary>
        /// Mirrors NodeRowFollowMe: a non-null link clears the node selection and node follow, and
        /// the null passed across ends the chain.
        /// </summary>
        public LinkRowTag LinkRowFollowMe
        {
            get { return linkRowFollowMe; }
            set
            {
                if (LinkRowFollowMe != null)
                {
                    LinkRowFollowMe.RowHighlighted = false;
                }

                linkRowFollowMe = value;
                if (LinkRowFollowMe != null)
                {
                    LinkRowFollowMe.RowHighlighted = true;
                    AllNodeElementsSelection.Clear();
                    NodeRowFollowMe = null;
                }

                foreach (var groupedGraph in groupedGraphs)
                {
                    groupedGraph.LinkRowFollowMe = LinkRowFollowMe;
                }
            }
        }

        /// <summary>
        /// The model may call this off the UI thread. There the update is queued with BeginInvoke
        /// and this method returns before it runs, with the parent and element passed as the
        /// delegate's two arguments. On the UI thread the update runs at once.
        /// </summary>
        public void ElementUpdated(IElement element)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, @"CV miniapp: ElementUpdated {0}", element.ElementAddress.ToString());
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new UpdateElementDelegate(UpdateElement), element.Parent,
                    new object[] { element });
                return;
            }

            UpdateElement(element.Parent, element);
        }

        /// <summary>
        /// Dispatches the same way as ElementUpdated; the queued delegate targets the private
        /// two-argument overload.
        /// </summary>
        public void ElementNameChanged(IElement element)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, @"CV miniapp: ElementNameChanged {0}", element.ElementAddress.ToString());
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new ElementNameChangedDelegate(ElementNameChanged), element.Parent,
                    new object[] { element });
                return;
            }

            ElementNameChanged(element.Parent, element);
        }

        /// <summary>
        /// Unlike updates and renames, additions use the blocking Invoke, so the caller waits until
        /// the tables and panes on the UI thread contain the new elements.
        /// </summary>
        public override void ElementsAdded(IElement parentElement, IList<IElement> childElements)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new AddElementsDelegate(AddElements), parentElement,
                    new object[] { childElements });
                return;
            }
            AddElements(parentElement, childElements);
        }

        /// <summary>
        /// Deletions also block the caller until the UI thread has removed the elements.
        /// </summary>
        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new DeleteElementsDelegate(DeleteElements),
                    parentElement,
                    new object[] { childElements });
                return;
            }
            DeleteElements(parentElement, childElements);
        }

        /// <summary>
        /// Makes six registrations, four subscription profiles plus state and NM state changes;
        /// UnSubscribe drops the same six and is called from OnDispose.
        /// </summary>
        public void Subscribe()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, @"NW Miniapp: Subscribing begin");
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.nmElements, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ncElements, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredLinks, this);
            Statics.ItsIModel.SubscribeStateChanges(this);
            Statics.ItsIModel.SubscribeNmStateChanges(this);
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, @"NW Miniapp: Subscribing end");
        }

        /// <summary>
        /// Unsubscribes yourself as an element update observer.
        /// </summary>
        public void UnSubscribe()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, @"NW Miniapp: Unsubscribing begin");

            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.nmElements, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ncElements, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredLinks, this);
            Statics.ItsIModel.UnsubscribeStateChanges(this);
            Statics.ItsIModel.UnsubscribeNmStateChanges(this);
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, @"NW Miniapp: Unsubscribing end");
        }


        public void AddLogLine(string time, string user, string address, string text)
        {
        }

        #endregion

        /// <summary>
        /// Adds the elements in list order. Each added node or link becomes the selected and
        /// followed row, so after a batch the last node or link in it is the one followed.
        /// </summary>
        private void AddElements(IElement parentElement, IList<IElement> childElements)
        {
            foreach (var element in childElements)
            {
                AddElement(parentElement, element);
            }
        }

        /// <summary>
        /// Chooses the work by address type. An element whose runtime type does not match its
        /// address type is ignored, as are other address types.
        /// </summary>
        private void AddElement(IElement parentElement, IElement childElement)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, @"Large NW VM: AddElement {0}", childElement.ElementAddress.ToString());
            switch (childElement.ElementAddress.AddressType)
            {
                case AddressType.LinkAddress:
                {
                    if (!(childElement is ConfiguredLink link))
                    {
                        return;
                    }

                    // Puts the link in the panes first and the table second. The lookups below
                    // rely on TableAddLink leaving a row for the link, whether the row is new or
                    // already existed.
                    GraphsAddLink(link);

                    //secondly add them to the Table
                    TableAddLink(link);

                    // Makes the new link the only selected link row and the followed row, which
                    // also clears the node selection and node follow.
                    AllLinkElementsSelection.Clear();
                    AllLinkElementsSelection.Add(linkRowTag[link]);
                    LinkRowFollowMe = linkRowTag[link];

                    break;
                }
                case AddressType.NodeAddress:
                    {
                        var parentGroup = parentElement as GroupNode;
                        if (!(childElement is ConfiguredNode node))
                        {
                            return;
                        }

                        // A node added under a group goes into the panes showing that group's
                        // root and gets a table row. A node without a parent group only gets a
                        // table row and is not put into any graph.
                        if (parentGroup != null)
                        {
                            GraphsAddNode(parentGroup.GetRootGroup(), node);
                        }
                        TableAddNode(node);
                        AllNodeElementsSelection.Clear();
                        // This lookup needs the node to have a row, which TableAddNode above
                        // ensures.
                        AllNodeElementsSelection.Add(nodeRowTag[node]);
                        // Following the node clears any followed link and passes the row to every
                        // pane.
                        NodeRowFollowMe = nodeRowTag[node];

                        break;
                    }
                // Groups get no table row. They are added only to panes on the parent's root tree,
                // and a group without a parent group changes nothing.
                case AddressType.GroupAddress:
                    {
                        var parentGroup = parentElement as GroupNode;
                        if (!(childElement is GroupNode group))
                        {
                            return;
                        }

                        if (parentGroup != null)
                        {
                            GraphsAddGroup(parentGroup.GetRootGroup(), group);
                        }

                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes the elements one at a time in list order.
        /// </summary>
        private void DeleteElements(IElement parentElement, IList<IElement> childElements)
        {
            foreach (var element in childElements)
            {
                DeleteElement(parentElement, element);
            }
        }

        /// <summary>
        /// Chooses the removal by address type and ignores an element whose runtime type does not
        /// match its address type.
        /// </summary>
        private void DeleteElement(IElement parentElement, IElement childElement)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, @"Large NW VM: DeleteElement {0}", childElement.ElementAddress.ToString());
            switch (childElement.ElementAddress.AddressType)
            {
                case AddressType.LinkAddress:
                {
                    if (!(childElement is ConfiguredLink link))
                    {
                        return;
                    }

                    // Removes the link from the panes first, then from the table; TableRemoveLink
                    // also stops following the link if it was followed.
                    GraphsRemoveLink(link);

                    //secondly remove them from the Table
                    TableRemoveLink(link);
                    break;
                }
                case AddressType.NodeAddress:
                    {
                        var parentGroup = parentElement as GroupNode;
                        if (!(childElement is ConfiguredNode node))
                        {
                            return;
                        }

                        // With a parent group, the node leaves only the panes on that root tree
                        // and its table row is kept. Without one, it leaves every pane and its row
                        // is removed.
                        if (parentGroup != null)
                        {
                            GraphsRemoveNode(parentGroup.GetRootGroup(), node);
                        }
                        else
                        {
                            GraphsRemoveNode(node);
                            TableRemoveNode(node);
                        }
                        break;
                    }
                case AddressType.GroupAddress:
                    {
                        var parentGroup = parentElement as GroupNode;
                        if (!(childElement is GroupNode group))
                        {
                            return;
                        }

                        // Besides leaving the panes on its root tree, any pane that had exactly
                        // this group selected switches to its default group.
                        if (parentGroup != null)
                        {
                            GraphsRemoveGroup(parentGroup.GetRootGroup(), group);
                        }

                        foreach (var groupGraph in groupedGraphs)
                        {
                            if (Equals(groupGraph.SelectedGroup, group))
                            {
                                groupGraph.SelectDefaultGroup();
                            }
                        }

                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs only when the license client is an LM_WCF_Client; otherwise ShowStatuses keeps its
        /// value. Statuses are shown only when the call succeeds and more than zero large network
        /// monitor licenses are available; a null license status makes the lifted comparison false.
        /// Example: a successful call that reports 0 available sets ShowStatuses to false, and the
        /// warning appears.
        /// </summary>
        private void CheckLargeNetworkMonitorLicense()
        {
            if (Statics.IWCF_LM is LM_WCF_Client client)
            {
                var licenseStatus = client.RetrieveLicenceInformation(new Cookie(), out var methodResult);
                ShowStatuses = methodResult.Success && licenseStatus?.GetNumberOfAvailableLicenses(LicenseType.LargeNetworkMonitorFeature) > 0;

            }
        }

        /// <summary>
        /// The warning flag is the inverse of ShowStatuses, and every pane receives the same
        /// ShowStatuses value.
        /// </summary>
        private void UpdateStatusesVisibility()
        {
            LicenseWarningVisible = !ShowStatuses;
            foreach (var groupedGraph in groupedGraphs)
            {
                groupedGraph.ShowStatuses = ShowStatuses;
            }
        }

        /// <summary>
        /// Refreshes the element's table row, if it has one, and raises the matching status-list
        /// change; an element without a row raises nothing. Every active pane then gets the update
        /// whatever the address type, groups included.
        /// </summary>
        private void UpdateElement(IElement parentElement, IElement childElement)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, @" Large NW VM UpdateElement {0} {1}", childElement.ElementAddress.ToString(), childElement.ElementStatus);

            switch (childElement.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    if (nodeRowTag.ContainsKey(childElement))
                    {
                        nodeRowTag[childElement].UpdateRow();
                        OnPropertyChanged(nameof(OverviewDeviceStatus));
                    }
                    break;
                case AddressType.LinkAddress:

                    if (linkRowTag.ContainsKey(childElement))
                    {
                        linkRowTag[childElement].UpdateRow();
                        OnPropertyChanged(nameof(OverviewLinkStatus));
                    }
                    break;
                default:
                    break;
            }

            var workingGraphs = groupedGraphs.Where(d => d.SelectedGroup != null && d.ItsShowGroupGraphVM != null);
            foreach (var groupedGraph in workingGraphs)
            {
                groupedGraph.ItsShowGroupGraphVM.UpdateElement(childElement);
            }
        }

        /// <summary>
        /// A node is relabelled in every active pane and its row name is refreshed. A link only
        /// refreshes its row. A group renames the layout only of panes whose selected group equals
        /// it.
        /// </summary>
        private void ElementNameChanged(IElement parentElement, IElement childElement)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, @"Large NW VM ElementNameChanged {0} {1}", childElement.ElementAddress.ToString(), childElement.ElementStatus);

            switch (childElement.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                {
                    if (!(childElement is ConfiguredNode node))
                    {
                        break;
                    }

                    var workingGraphs = groupedGraphs.Where(d => d.SelectedGroup != null && d.ItsShowGroupGraphVM != null);
                    foreach (var groupedGraph in workingGraphs)
                    {
                        groupedGraph.ItsShowGroupGraphVM.MyGraphBase.UpdateElementLabels(node, node.Name);

                    }


                    if (nodeRowTag.ContainsKey(node))
                    {
                        nodeRowTag[node].UpdateElementDisplayName();
                    }

                    break;
                }
                case AddressType.LinkAddress:
                {
                    if (linkRowTag.ContainsKey(childElement))
                    {
                        linkRowTag[childElement].UpdateElementDisplayName();
                    }

                    break;
                }
                case AddressType.GroupAddress:
                    if (!(childElement is GroupNode group))
                    {
                        break;
                    }
                    var workingGraphs2 = groupedGraphs.Where(d => Equals(d.SelectedGroup, group) && d.ItsShowGroupGraphVM != null);
                    foreach (var groupedGraph in workingGraphs2)
                    {
                        groupedGraph.ItsShowGroupGraphVM.MyGraphBase.LayoutName = group.GetElementName();
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Does nothing without a view or when the user lookup fails. The records stored earlier
        /// are read first so they can stand in for panes that cannot be read now.
        /// </summary>
        public override void SaveLayoutSettings()
        {
            if (ItsView == null)
            {
                return;
            }

            var methodResult = MethodResult.OK;
            var userInfo = Statics.IWCF_UM.GetUserInfo(Statics.UserCookie.SessionId, out methodResult);
            if (methodResult.Success)
            {
                var curentlySaved = GetLayoutSettings(userInfo);

                var settings = new List<DockGroupGraphItemLayoutSettings>();
                // Writes one record per pane that has both a graph control and a group; a pane
                // lacking either keeps its stored record for the same dock index, if there is one.
                // Example: panes 0 and 2 are live, pane 1 is empty with an old record, and pane 3
                // is empty with none; the result holds records 0, 1 (the old one) and 2.
                for (var i = 0; i < groupedGraphs.Count; i++)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, @"Saving layout LNM ViewModel {0}, index {1}", MiniAppType, i);
                    var group = groupedGraphs[i];
                    if (group.ItsShowGroupGraphVM?.MyGraphBase?.ItsGraphControl != null &&
                        group.ItsShowGroupGraphVM.MyGraphBase.Group != null)
                    {
                        settings.Add(new DockGroupGraphItemLayoutSettings()
                        {
                            DockIndex = i,
                            GroupId = group.ItsShowGroupGraphVM.MyGraphBase.Group.ElementId,
                            Scale = group.ItsShowGroupGraphVM.MyGraphBase.ItsGraphControl.Zoom,
                            Center = group.ItsShowGroupGraphVM.MyGraphBase.ItsGraphControl.Center,
                        });

                        Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                            @"Saved layout LNM ViewModel {0}, index {1}, LeftColumnCollapsed: {1}, GroupId: {2}, Scale: {3}, Center: {4} ",
                            MiniAppType, i, group.ItsShowGroupGraphVM.MyGraphBase.Group.ElementId,
                            group.ItsShowGroupGraphVM.MyGraphBase.ItsGraphControl.Zoom,
                            group.ItsShowGroupGraphVM.MyGraphBase.ItsGraphControl.Center);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                            @"Save layout LNM ViewModel {0} could not be serialised, ItsGraphControl null ",
                            MiniAppType);

                        foreach (var st in curentlySaved ?? Enumerable.Empty<DockGroupGraphItemLayoutSettings>())
                        {
                            if (st.DockIndex == i)
                            {
                                settings.Add(st);
                                break;
                            }
                        }

                    }

                }

                // Replaces the stored value under the key built from MiniAppType;
                // GetLayoutSettings and LoadLayoutSettings read the same key.
                Statics.IWCF_DBS.InsertUpdateLayoutForUser(MiniAppType + "_MYVMLAYOUT", SerializeLayoutSettings(settings),
                    userInfo.UserId, true, ref methodResult);
            }
        }

        /// <summary>
        /// One pane's saved view: its dock slot, its group's element id, the zoom and the centre
        /// point. It is stored through the fixed binary layout of SerializeLayoutSettings.
        /// </summary>
        [Serializable]
        private class DockGroupGraphItemLayoutSettings
        {
            public int DockIndex { get; set; }

            public int GroupId { get; set; }

            public double Scale { get; set; }

            public Point Center { get; set; }
        }

        /// <summary>
        /// Bytes per record: two 4-byte ints and three 8-byte doubles, 4 + 4 + 8 + 8 + 8 = 32,
        /// matching the writes in SerializeLayoutSettings; the format and this constant must change
        /// together.
        /// </summary>
        private const int LayoutSettingsRecordSize = 32;

        /// <summary>
        /// Writes a 4-byte count, then each record's fields in the fixed order that
        /// DeserializeLayoutSettings reads back. Example: two records take 4 + 2 × 32 = 68 bytes.
        /// </summary>
        private static byte[] SerializeLayoutSettings(List<DockGroupGraphItemLayoutSettings> settings)
        {
            using (var memData = new MemoryStream())
            using (var writer = new BinaryWriter(memData))
            {
                writer.Write(settings.Count);
                foreach (var setting in settings)
                {
                    writer.Write(setting.DockIndex);
                    writer.Write(setting.GroupId);
                    writer.Write(setting.Scale);
                    writer.Write(setting.Center.X);
                    writer.Write(setting.Center.Y);
                }

                // Flushes so that any bytes still buffered in the writer are in the stream before
                // it is copied out.
                writer.Flush();
                return memData.ToArray();
            }
        }

        /// <summary>
        /// Returns null for null data, a negative count, a count larger than the bytes can hold, or
        /// data that ends early. Other exceptions are not caught here.
        /// </summary>
        private static List<DockGroupGraphItemLayoutSettings> DeserializeLayoutSettings(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            try
            {
                using (var reader = new BinaryReader(new MemoryStream(data)))
                {
                    var count = reader.ReadInt32();
                    // Checks the count before it is used as the list capacity. Example: 68 bytes
                    // allow (68 − 4) / 32 = 2 records, so a stored count of 3 is refused before
                    // any record is read.
                    if (count < 0 || count > (data.Length - 4) / LayoutSettingsRecordSize)
                    {
                        return null;
                    }

                    var settings = new List<DockGroupGraphItemLayoutSettings>(count);
                    for (var i = 0; i < count; i++)
                    {
                        settings.Add(new DockGroupGraphItemLayoutSettings
                        {
                            DockIndex = reader.ReadInt32(),
                            GroupId = reader.ReadInt32(),
                            Scale = reader.ReadDouble(),
                            Center = new Point(reader.ReadDouble(), reader.ReadDouble()),
                        });
                    }

                    return settings;
                }
            }
            catch (EndOfStreamException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when there is no user, the read fails or the data does not decode;
        /// SaveLayoutSettings then treats this as no earlier records.
        /// </summary>
        private List<DockGroupGraphItemLayoutSettings> GetLayoutSettings(BELROBEX.UserManagement.UserInfo ui)
        {
            if (ui == null)
            {
                return null;
            }
            var methodResult = MethodResult.OK;
            var data = Statics.IWCF_DBS.GetLayoutForUser(MiniAppType + "_MYVMLAYOUT", ui.UserId, true, ref methodResult);
            if (methodResult.Success)
            {
                return DeserializeLayoutSettings(data);
            }

            return null;
        }

        /// <summary>
        /// Applies each stored record to the pane at its dock index, with the saved centre and
        /// zoom. A record whose group no longer exists or whose index is outside the pane list is
        /// skipped but still logged. Failed lookups do nothing, empty or undecodable data is logged
        /// as an error, and any exception while applying is caught and logged.
        /// </summary>
        public void LoadLayoutSettings()
        {
            var methodResult = MethodResult.OK;
            var userInfo = Statics.IWCF_UM.GetUserInfo(Statics.UserCookie.SessionId, out methodResult);
            if (methodResult.Success)
            {
                var data = Statics.IWCF_DBS.GetLayoutForUser(MiniAppType + @"_MYVMLAYOUT", userInfo.UserId, true, ref methodResult);
                if (methodResult.Success)
                {
                    try
                    {
                        if (DeserializeLayoutSettings(data) is List<DockGroupGraphItemLayoutSettings> dockGroupGraphItemLayoutSettings &&
                            dockGroupGraphItemLayoutSettings.Count != 0)
                        {
                            foreach (var sst in dockGroupGraphItemLayoutSettings)
                            {
                                var group = Statics.ItsIModel.GetGroupById(sst.GroupId);
                                if (group != null && sst.DockIndex >= 0 && sst.DockIndex < groupedGraphs.Count)
                                {
                                    groupedGraphs[sst.DockIndex].SelectGroup(group, sst.Center, sst.Scale);
                                }
                                Logging.Write(KnownTracer.GUI, TracingLevel.Information,
                                    $"Restored layout LNM ViewModel {MiniAppType}, index {sst.DockIndex}, " +
                                    $"LeftColumnCollapsed: {sst.DockIndex}, GroupId: {sst.GroupId}, Scale: {sst.Scale}, Center: {sst.Center} ");
                            }
                        }
                        else
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Error, $"Restore layout LNM ViewModel {MiniAppType} could not be deserialised");
                        }
                    }
                    catch (Exception e)
                    {

                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, $"Restore layout LNM ViewModel {MiniAppType} could not be deserialised" + Environment.NewLine +e);
                    }
                }

            }

        }

        /// <summary>
        /// Skips elements whose parent is an external LAN element and elements that already have a
        /// row. Otherwise it adds a row that records the parent and raises an OverviewDeviceStatus
        /// change for that row, even during the suppressed bulk fill.
        /// </summary>
        private void TableAddElement(IElement element, IElement parent)
        {
            if (parent != null && parent.ElementAddress.AddressType == AddressType.ExternalLanAddress)
            {
                return;
            }

            if (nodeRowTag.ContainsKey(element))
            {
                return;
            }

            var nodeRowTags = new OverviewNodeRowTag(element, parent);
            AllNodeElements.Add(nodeRowTags);
            nodeRowTag.Add(element, nodeRowTags);
            OnPropertyChanged(nameof(OverviewDeviceStatus));
        }

        /// <summary>
        /// Link overload used by FillTables. It adds a row with no parent unless one exists and
        /// raises an OverviewLinkStatus change for each row added.
        /// </summary>
        private void TableAddElement(ConfiguredLink link)
        {
            if (linkRowTag.ContainsKey(link))
            {
                return;
            }

            var linkRowTags = new LinkRowTag(link, null);
            AllLinkElements.Add(linkRowTags);
            linkRowTag.Add(link, linkRowTags);
            OnPropertyChanged(nameof(OverviewLinkStatus));
        }

        public void NavigateToElement(Address elementAddress)
        {
        }

        /// <summary>
        /// When a pane switches graphs, the click handlers move from the old graph's input mode to
        /// the new one. Clicks on a graph the pane no longer shows then stop reaching this view
        /// model.
        /// </summary>
        private void OnGraphSelected(object sender, GraphSelectedEventArgs e)
        {
            if (e.PreviousGraph != null)
            {
                e.PreviousGraph.MyGraphBase.ViewerInputMode.ItemClicked -= GraphItemClicked;
                e.PreviousGraph.MyGraphBase.ViewerInputMode.CanvasClicked -= GraphCanvasClicked;
            }

            if (e.CurrentGraph != null)
            {
                e.CurrentGraph.MyGraphBase.ViewerInputMode.ItemClicked += GraphItemClicked;
                e.CurrentGraph.MyGraphBase.ViewerInputMode.CanvasClicked += GraphCanvasClicked;
            }
        }

        /// <summary>
        /// A clicked node or edge whose tag carries an element with a row becomes the single
        /// selected row in its table, and the followed row is left unchanged. Items without such a
        /// tag, or elements without rows, leave the selection as it was. Errors are logged rather
        /// than thrown.
        /// </summary>
        private void GraphItemClicked(object sender, yWorks.Support.ItemInputEventArgs<yWorks.Canvas.Model.IModelItem> e)
        {
            try
            {
                if (e.Item is INode node)
                {
                    if (node.Tag is ModelItemTag tag && tag.ItsElement != null)
                    {
                        if (nodeRowTag.ContainsKey(tag.ItsElement))
                        {
                            AllNodeElementsSelection.Clear();
                            AllNodeElementsSelection.Add(nodeRowTag[tag.ItsElement]);
                        }
                    }
                }

                if (e.Item is IEdge edge)
                {
                    if (edge.Tag is ModelItemTag tag && tag.ItsElement != null)
                    {
                        if (linkRowTag.ContainsKey(tag.ItsElement))
                        {
                            AllLinkElementsSelection.Clear();
                            AllLinkElementsSelection.Add(linkRowTag[tag.ItsElement]);
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnGraphSelectionChanged error: {0}", ee);
            }
        }

        /// <summary>
        /// A click on empty canvas stops following both kinds of row, which removes the highlight
        /// and clears the followed item in every pane.
        /// </summary>
        private void GraphCanvasClicked(object sender, yWorks.Canvas.Input.ClickEventArgs e)
        {
            NodeRowFollowMe = null;
            LinkRowFollowMe = null;
        }
    }
}
