/*
 * Keeps three tables (groups, configured nodes, configured links) and one graph per group in step
 * with the model reached through Statics.ItsIModel. Load fills the tables, follows the first group
 * and then subscribes, so the model's add, delete and rename callbacks reach dictionaries that are
 * already built; those callbacks are moved onto the UI dispatcher and routed to paired Table* and
 * Graphs* helpers. The three row-tag dictionaries are the shared index behind every lookup.
 * GroupRowFollowMe decides which group's graph is shown, which node checkboxes are ticked and what
 * is highlighted in the graph. Table selections are copied into the graph selection, graph clicks
 * are copied back into the tables, and closing or disposing auto-saves changed graphs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.Algorithms;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class ConfigViewsVM : MiniAppVM, IViewModelUpdate
    {
        #region IGraphsLayoutService

        /// <summary>
        /// Read from Statics.ItsIModel on every access instead of being held in a field, so each
        /// call goes to whatever service the model exposes at that moment.
        /// </summary>
        private static IGraphsLayoutService GraphsLayoutService
        {
            get
            {
                return Statics.ItsIModel.GraphsLayoutService;
            }
        }

        #endregion

        #region MyGraphBase

        /// <summary>
        /// The graph currently shown in the view. The setter moves the four click handlers (item
        /// and canvas clicks on both the editor and the viewer input modes) from the old graph to
        /// the new one, so only the displayed graph reports clicks here. It also clears the old
        /// graph's GraphClickCommand. Assigning null only unhooks the old graph.
        /// </summary>
        public IMyGraphBase MyGraphBase
        {
            get { return myGraphBase; }
            private set
            {
                if (MyGraphBase != null)
                {
                    MyGraphBase.EditorInputMode.ItemClicked -= GraphItemClicked;
                    MyGraphBase.EditorInputMode.CanvasClicked -= GraphCanvasClicked;
                    MyGraphBase.ViewerInputMode.ItemClicked -= GraphItemClicked;
                    MyGraphBase.ViewerInputMode.CanvasClicked -= GraphCanvasClicked;
                    MyGraphBase.GraphClickCommand = null;
                }

                myGraphBase = value;

                if (MyGraphBase != null)
                {
                    MyGraphBase.EditorInputMode.ItemClicked += GraphItemClicked;
                    MyGraphBase.EditorInputMode.CanvasClicked += GraphCanvasClicked;
                    MyGraphBase.ViewerInputMode.ItemClicked += GraphItemClicked;
                    MyGraphBase.ViewerInputMode.CanvasClicked += GraphCanvasClicked;
                }

                OnPropertyChanged("MyGraphBase");
            }
        }
        private IMyGraphBase myGraphBase;

        #endregion

        #region SelectedConfigGroupGraph

        /// <summary>
        /// Changing the selected group graph also replaces MyGraphBase, so the click handlers
        /// follow the graph on screen; a null value leaves MyGraphBase null.
        /// </summary>
        public IConfigGroupGraphVM SelectedConfigGroupGraph
        {
            get { return selectedConfigGroupGraph; }
            set
            {
                selectedConfigGroupGraph = value;
                MyGraphBase = SelectedConfigGroupGraph?.MyGraphBase;

                OnPropertyChanged("SelectedConfigGroupGraph");
            }
        }
        private IConfigGroupGraphVM selectedConfigGroupGraph;

        #endregion

        #region AllGroups

        /// <summary>
        /// One row per GroupNode, in the same order as groupRowTag was filled; rows are added and
        /// removed only together with their dictionary entry.
        /// </summary>
        public RangeObservableCollection<GroupRowTag> AllGroups
        {
            get;
            private set;
        }

        #endregion

        #region AllGroupsSelection

        /// <summary>
        /// Rows the user has selected in the group table; delete and reparent act on all of them,
        /// while most other group commands use GroupRowFollowMe.
        /// </summary>
        public RangeObservableCollection<GroupRowTag> AllGroupsSelection
        {
            get;
            set;
        }

        #endregion

        #region AllNodeElements

        public RangeObservableCollection<ConfigNodeRowTag> AllNodeElements
        {
            get;
            private set;
        }

        #endregion

        #region AllNodeElementsSelection

        /// <summary>
        /// The setter moves the CollectionChanged handler to the new collection, so any change to
        /// the node-table selection is copied into the graph's selection by
        /// AllNodeElementsSelectionChanged.
        /// </summary>
        public RangeObservableCollection<ConfigNodeRowTag> AllNodeElementsSelection
        {
            get { return allNodeElementsSelection; }
            set
            {
                if (AllNodeElementsSelection != null)
                {
                    AllNodeElementsSelection.CollectionChanged -= AllNodeElementsSelectionChanged;
                }
                allNodeElementsSelection = value;
                if (AllNodeElementsSelection != null)
                {
                    AllNodeElementsSelection.CollectionChanged += AllNodeElementsSelectionChanged;
                }
            }
        }
        private RangeObservableCollection<ConfigNodeRowTag> allNodeElementsSelection;

        #endregion

        #region AllLinkElements

        public RangeObservableCollection<LinkRowTag> AllLinkElements
        {
            get;
            private set;
        }

        #endregion

        #region AllLinkElementsSelection

        /// <summary>
        /// Same wiring as the node selection: every change is copied into the graph selection by
        /// AllLinkElementsSelectionChanged.
        /// </summary>
        public RangeObservableCollection<LinkRowTag> AllLinkElementsSelection
        {
            get { return allLinkElementsSelection; }
            set
            {
                if (AllLinkElementsSelection != null)
                {
                    AllLinkElementsSelection.CollectionChanged -= AllLinkElementsSelectionChanged;
                }
                allLinkElementsSelection = value;
                if (AllLinkElementsSelection != null)
                {
                    AllLinkElementsSelection.CollectionChanged += AllLinkElementsSelectionChanged;
                }
            }
        }
        private RangeObservableCollection<LinkRowTag> allLinkElementsSelection;

        #endregion

        #region NodeRowFollowMe

        /// <summary>
        /// Only one kind of element is followed at a time. Setting a node clears the current
        /// highlights, then empties the link selection and sets LinkRowFollowMe to null. That
        /// nested setter sees null, so it only clears again and stops, which prevents endless
        /// recursion. UpdateNodeFollowMe runs last; if it ran before the link reset, the nested
        /// clear would wipe the highlights it had just added. Example: following node A while link
        /// L is followed clears L's highlight and then highlights A and each of A's links.
        /// </summary>
        public ConfigNodeRowTag NodeRowFollowMe
        {
            get { return nodeRowFollowMe; }
            set
            {
                ClearElementsFollowMe();
                nodeRowFollowMe = value;
                if (NodeRowFollowMe != null)
                {
                    AllLinkElementsSelection.Clear();
                    LinkRowFollowMe = null;
                    UpdateNodeFollowMe();
                }
            }
        }
        private ConfigNodeRowTag nodeRowFollowMe;

        #endregion

        #region LinkRowFollowMe

        /// <summary>
        /// Mirror of NodeRowFollowMe: the node selection and NodeRowFollowMe are reset before
        /// UpdateLinkFollowMe highlights the link and its two end nodes, so the nested clear cannot
        /// remove the new highlights.
        /// </summary>
        public LinkRowTag LinkRowFollowMe
        {
            get { return linkRowFollowMe; }
            set
            {
                ClearElementsFollowMe();
                linkRowFollowMe = value;
                if (LinkRowFollowMe != null)
                {
                    AllNodeElementsSelection.Clear();
                    NodeRowFollowMe = null;
                    UpdateLinkFollowMe();
                }
            }
        }
        private LinkRowTag linkRowFollowMe;

        #endregion

        #region NodeBestFitColumns

        /// <summary>
        /// Raises a change notification on every assignment; FillTables and UpdateNodeGroupNames
        /// set it to true after the node table's contents change.
        /// </summary>
        public bool NodeBestFitColumns
        {
            get { return nodeBestFitColumns; }
            set
            {
                nodeBestFitColumns = value;
                OnPropertyChanged("NodeBestFitColumns");
            }
        }
        private bool nodeBestFitColumns;

        #endregion

        #region LinkBestFitColumns

        /// <summary>
        /// Set to true by FillTables after the link table has been filled; every assignment raises
        /// a notification.
        /// </summary>
        public bool LinkBestFitColumns
        {
            get { return linkBestFitColumns; }
            set
            {
                linkBestFitColumns = value;
                OnPropertyChanged("LinkBestFitColumns");
            }
        }
        private bool linkBestFitColumns;

        #endregion

        #region Fields

        /// <summary>
        /// Maps each GroupNode to its row; also iterated whenever every group's graph must be
        /// reached, such as to add a link, rename labels or auto-save.
        /// </summary>
        private readonly Dictionary<GroupNode, GroupRowTag> groupRowTag = new Dictionary<GroupNode, GroupRowTag>();
        /// <summary>
        /// Keyed by the model element, so a callback or graph click that carries only the element
        /// can find its table row.
        /// </summary>
        private readonly Dictionary<IElement, ConfigNodeRowTag> nodeRowTag = new Dictionary<IElement, ConfigNodeRowTag>();
        private readonly Dictionary<IElement, LinkRowTag> linkRowTag = new Dictionary<IElement, LinkRowTag>();

        private readonly List<IElement> nodesFollowMe = new List<IElement>();
        /// <summary>
        /// Links currently highlighted through SetEdgeSelected in MyGraphBase; cleared by
        /// ClearLinksFollowMe.
        /// </summary>
        private readonly List<IElement> linksFollowMe = new List<IElement>();

        /// <summary>
        /// Background images chosen in the create dialogs, keyed by the entered name. Each one
        /// waits here until TableAddGroup builds the row for that group, applies the image and
        /// removes the entry; TableRemoveGroup also drops it.
        /// </summary>
        private readonly Dictionary<string, byte[]> tempSaveBackgrounds = new Dictionary<string, byte[]>();

        #endregion

        #region Constructor

        /// <summary>
        /// Only sets the mini-app type and creates empty collections; the tables are filled later
        /// by Load.
        /// </summary>
        public ConfigViewsVM(IAppControlFactory mainFactory, IAppInterface appInterface) : base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_ConfigViews;
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "MiniAppVM constructor {0}", MiniAppType);
            InitTables();
        }

        #endregion

        /// <summary>
        /// Runs its work only on the first load. Tables are filled before the DefaultGraphChanged
        /// handler and the model subscription are attached, so later callbacks find populated
        /// dictionaries. When groups exist, the first row is selected and followed, and if no
        /// default layout exists yet the first group's name becomes the default.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded)
                return true;

            FillTables();
            GraphsLayoutService.DefaultGraphChanged += OnDefaultGraphChanged;

            if (AllGroups.Count > 0)
            {
                AllGroupsSelection.Add(AllGroups.First());
                GroupRowFollowMe = AllGroups.First();
                if (!GraphsLayoutService.HasDefaultLayout())
                {
                    GraphsLayoutService.SetDefaultLayout(AllGroups.First().ItsGroupNode.Name, true);
                }
            }

            Subscribe();

            return true;
        }

        /// <summary>
        /// Deselecting saves composition changes without asking; layout changes are then saved only
        /// after a yes/no prompt. Any exception is logged rather than passed on, so closing
        /// continues.
        /// </summary>
        public override void OnClose(bool closeByCode)
        {
            try
            {
                MiniAppDeselected();
                SaveGraphsWithLayoutChanges();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// Composition changes are saved before the base dispose and before the row tags, which own
        /// the graphs being saved, are disposed. Each dictionary is emptied after its rows are
        /// disposed. If any step throws, the error is logged and the steps after it are skipped.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                SaveGraphsWithCompositionChanges();

                base.OnDispose();

                foreach (KeyValuePair<GroupNode, GroupRowTag> kvp in groupRowTag)
                {
                    kvp.Value.Dispose();
                }
                groupRowTag.Clear();

                foreach (KeyValuePair<IElement, ConfigNodeRowTag> kvp in nodeRowTag)
                {
                    kvp.Value.Dispose();
                }
                nodeRowTag.Clear();

                foreach (KeyValuePair<IElement, LinkRowTag> kvp in linkRowTag)
                {
                    kvp.Value.Dispose();
                }
                linkRowTag.Clear();

                GraphsLayoutService.DefaultGraphChanged -= OnDefaultGraphChanged;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        #region Init

        /// <summary>
        /// Assigning through the property setters is what attaches the selection-changed handlers
        /// to the two selection collections.
        /// </summary>
        private void InitTables()
        {
            AllGroups = new RangeObservableCollection<GroupRowTag>();
            AllGroupsSelection = new RangeObservableCollection<GroupRowTag>();

            AllNodeElements = new RangeObservableCollection<ConfigNodeRowTag>();
            AllNodeElementsSelection = new RangeObservableCollection<ConfigNodeRowTag>();

            AllLinkElements = new RangeObservableCollection<LinkRowTag>();
            AllLinkElementsSelection = new RangeObservableCollection<LinkRowTag>();
        }

        #endregion

        #region Methods for GUI binding

        #region CreateLayoutCommand

        /// <summary>
        /// Creates a new layout.
        /// </summary>                    
        public ICommand CreateLayoutCommand => createLayoutCommand ?? (createLayoutCommand = new RelayCommand(CreateLayout));
        private ICommand createLayoutCommand;

        /// <summary>
        /// Shows the create dialog with an empty name. On OK it passes on the trimmed name and
        /// chosen background; the dialog view model is disposed when the block ends, on either
        /// button.
        /// </summary>
        private void CreateLayout()
        {
            using (ViewCreateVM vm = new ViewCreateVM(string.Empty))
            {
                ToolWindowViewModel toolWindowViewModel = new ToolWindowViewModel(
                    GuiTranslation.Translate("CVCreateLayoutContent", ModuleType.MainApp),
                    vm,
                    Statics.Icon,
                    SizeToContent.WidthAndHeight,
                    ResizeMode.NoResize);

                toolWindowViewModel.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);

                if (toolWindowViewModel.ShowWindow(Statics.MainWindow))
                {
                    CreateLayout(vm.ViewName.Trim(), vm.BackgroundImageByteArray);
                }
            }
        }

        /// <summary>
        /// Asks the model to create a group that holds every configured node. The table row is not
        /// added here: it appears when the model reports the new group through ElementsAdded. The
        /// background is kept under the entered name for TableAddGroup, which looks it up by the
        /// new group's GetElementName. If that name is already waiting, the first background stays.
        /// </summary>
        private void CreateLayout(string layoutName, byte[] background)
        {
            Statics.ItsIModel.CreateGroup(layoutName, Statics.ItsIModel.GetConfiguredNodes());
            if (!tempSaveBackgrounds.ContainsKey(layoutName))
            {
                tempSaveBackgrounds.Add(layoutName, background);
            }
        }

        #endregion

        #region ModifyGroupCommand

        /// <summary>
        /// Modify the selected group.
        /// </summary>                    
        public ICommand ModifyGroupCommand => modifyGroupCommand ?? (modifyGroupCommand = new RelayCommand(ModifyGroup, () => CanModifyGroup));
        private ICommand modifyGroupCommand;

        /// <summary>
        /// Enables modify only while a group row is followed.
        /// </summary>
        private bool CanModifyGroup
        {
            get { return GroupRowFollowMe != null; }
        }

        /// <summary>
        /// Opens the dialog filled with the current name and background. On OK the opacity is reset
        /// and the background replaced before RenameGroup; the rename returns through
        /// ElementNameChanged, which renames the stored layout and refreshes labels.
        /// </summary>
        private void ModifyGroup()
        {
            if (GroupRowFollowMe?.ItsGroupNode == null)
            {
                return;
            }

            using (ViewCreateVM vm = new ViewCreateVM(GroupRowFollowMe.ItsGroupNode.Name, GroupRowFollowMe.GraphForThisGroup.MyGraphBase.CurrentBackgroundImageByteArray, true))
            {
                ToolWindowViewModel toolWindowViewModel = new ToolWindowViewModel(
                    GuiTranslation.Translate("CVModifyGroupContent", ModuleType.MainApp),
                    vm,
                    Statics.Icon,
                    SizeToContent.WidthAndHeight,
                    ResizeMode.NoResize);

                toolWindowViewModel.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
                if (toolWindowViewModel.ShowWindow(Statics.MainWindow))
                {
                    GroupRowFollowMe.GraphForThisGroup.SetDefaultBackgroundOpacity();
                    GroupRowFollowMe.GraphForThisGroup.SetBackground(vm.BackgroundImageByteArray);
                    Statics.ItsIModel.RenameGroup(GroupRowFollowMe.ItsGroupNode, vm.ViewName.Trim());
                }
            }
        }

        #endregion

        #region SetDefaultLayoutCommand

        /// <summary>
        /// Sets the selected group as the default layout.
        /// </summary>                                                                    
        public ICommand SetDefaultLayoutCommand => setDefaultLayoutCommand ?? (setDefaultLayoutCommand = new RelayCommand(SetDefaultLayout, () => CanSetDefaultLayout));
        private ICommand setDefaultLayoutCommand;

        /// <summary>
        /// Only checks that a row is followed; the stricter top-group test is done inside
        /// SetDefaultLayout, which explains the refusal in a message box.
        /// </summary>
        private bool CanSetDefaultLayout
        {
            get { return GroupRowFollowMe != null; }
        }

        /// <summary>
        /// A group can become the default layout only if it is a top group with no child groups;
        /// otherwise a message is shown and nothing changes. Success is not reflected here: the
        /// IsDefaultLayout flags are refreshed when the service raises DefaultGraphChanged.
        /// </summary>
        private void SetDefaultLayout()
        {
            if (GroupRowFollowMe?.ItsGroupNode == null)
            {
                return;
            }

            GroupNode group = GroupRowFollowMe.ItsGroupNode;
            if (group.HasGroups() || !group.IsTopGroup)
            {
                DXMessageBox.Show(GuiTranslation.Translate("CVSetDefaultLayoutErrorChildGroupsText", ModuleType.MainApp), GuiTranslation.Translate("CVSetDefaultLayoutErrorCaption", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            GraphsLayoutService.SetDefaultLayout(group.GetElementName(), true);
        }

        /// <summary>
        /// The event may arrive off the UI thread, so the update is queued with BeginInvoke and
        /// does not block the sender. Only rows whose IsGroup is false are touched; each one gets
        /// IsDefaultLayout from a case-sensitive match of the group Name with e.GraphName. For
        /// example, Name "Hall" with GraphName "hall" gives false. Rows with IsGroup true keep
        /// their previous flag.
        /// </summary>
        protected virtual void OnDefaultGraphChanged(object sender, GraphChangedEventArgs e)
        {
            Action action = () =>
            {
                foreach (KeyValuePair<GroupNode, GroupRowTag> kvp in groupRowTag.Where(kvp => !kvp.Value.IsGroup))
                {
                    kvp.Value.IsDefaultLayout = Equals(kvp.Key.Name, e.GraphName);
                }
            };
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
            }
            else
            {
                action();
            }
        }

        #endregion

        #region GroupRowFollowMe

        /// <summary>
        /// Order matters. The old row's highlight and follow-me marks are removed while MyGraphBase
        /// still refers to the old graph. SetCorrectGraph then switches graphs, the node table's
        /// group column and checkboxes are recomputed for the new group, and finally the new row is
        /// highlighted and the followed node or link is marked again in the new graph.
        /// </summary>
        public GroupRowTag GroupRowFollowMe
        {
            get { return groupRowFollowMe; }
            set
            {
                if (GroupRowFollowMe != null)
                {
                    GroupRowFollowMe.RowHighlighted = false;
                    ClearElementsFollowMe();
                }

                groupRowFollowMe = value;
                SetCorrectGraph();

                UpdateNodeGroupNames();
                UpdateSelectionInNodeTable();

                if (GroupRowFollowMe != null)
                {
                    GroupRowFollowMe.RowHighlighted = true;
                    UpdateElementFollowMe();
                }
            }
        }
        private GroupRowTag groupRowFollowMe;

        #endregion

        #region CreateGroupCommand

        /// <summary>
        /// Creates a new group.
        /// </summary>
        public ICommand CreateGroupCommand => createGroupCommand ?? (createGroupCommand = new RelayCommand(CreateGroup, () => CanCreateGroup));
        private ICommand createGroupCommand;

        /// <summary>
        /// Enables group creation only while a row is followed; CreateGroup relies on this and
        /// reads GroupRowFollowMe without a null check.
        /// </summary>
        private bool CanCreateGroup
        {
            get { return GroupRowFollowMe != null; }
        }

        /// <summary>
        /// Child groups cannot be created under the default layout row; the user is told why and no
        /// dialog opens.
        /// </summary>
        private void CreateGroup()
        {
            // Check if layout is the default layout. Do not create group.
            if (GroupRowFollowMe.IsDefaultLayout)
            {
                DXMessageBox.Show(GuiTranslation.Translate("CVCreateGroupErrorDefaultLayout", ModuleType.MainApp), GuiTranslation.Translate("CVCreateGroupErrorCaption", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            using (ViewCreateVM vm = new ViewCreateVM(string.Empty))
            {
                ToolWindowViewModel toolWindowViewModel = new ToolWindowViewModel(
                    GuiTranslation.Translate("CVCreateGroupContent", ModuleType.MainApp),
                    vm,
                    Statics.Icon,
                    SizeToContent.WidthAndHeight,
                    ResizeMode.NoResize);

                toolWindowViewModel.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);

                if (toolWindowViewModel.ShowWindow(Statics.MainWindow))
                {
                    CreateGroup(vm.ViewName.Trim(), vm.BackgroundImageByteArray);
                }
            }
        }

        /// <summary>
        /// Creates the child group inside the followed group; the new row arrives later through
        /// ElementsAdded. The background waits in tempSaveBackgrounds under the entered name, and
        /// the first value stays if the name is already waiting.
        /// </summary>
        private void CreateGroup(string groupName, byte[] background)
        {
            if (GroupRowFollowMe?.ItsGroupNode == null)
            {
                return;
            }

            Statics.ItsIModel.CreateGroupInGroup(groupName, GroupRowFollowMe.ItsGroupNode, null);
            if (!tempSaveBackgrounds.ContainsKey(groupName))
            {
                tempSaveBackgrounds.Add(groupName, background);
            }
        }

        #endregion

        #region DeleteGroupCommand

        /// <summary>
        /// Deletes the selected groups and all its contents.
        /// </summary>                                                                                        
        public ICommand DeleteGroupCommand => deleteGroupCommand ?? (deleteGroupCommand = new RelayCommand(DeleteGroup, () => CanDeleteGroup));
        private ICommand deleteGroupCommand;

        /// <summary>
        /// False as soon as any selected row is the default layout. An empty selection gives true,
        /// because Any over no rows is false.
        /// </summary>
        private bool CanDeleteGroup
        {
            get
            {
                return !AllGroupsSelection.Any(g => g.IsDefaultLayout);
            }
        }

        /// <summary>
        /// The enable rule is checked again before the confirmation box. Top groups are deleted
        /// with their elements moved to the root groups; nested groups move them to their owning
        /// group.
        /// </summary>
        private void DeleteGroup()
        {
            if (!CanDeleteGroup)
            {
                return;
            }

            if (DXMessageBox.Show(GuiTranslation.Translate("CVDeleteGroupText", ModuleType.MainApp), GuiTranslation.Translate("CVDeleteGroupContent", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                List<GroupNode> groupsToDelete = GetGroupsToDelete();
                foreach (GroupNode group in groupsToDelete)
                {
                    Statics.ItsIModel.DeleteGroup(group, @group.IsTopGroup ? GroupElementMoveMode.MoveToRootGroups : GroupElementMoveMode.MoveToOwningGroups);
                }
            }
        }

        /// <summary>
        /// A selected group is dropped when one of its ancestors is also selected, because deleting
        /// the ancestor already covers it. Example: selecting A, its child A/B and C gives the list
        /// A, C. The call group.HasAncestor(g) is made for each listed g.
        /// </summary>
        private List<GroupNode> GetGroupsToDelete()
        {
            List<GroupNode> groupsToDelete = AllGroupsSelection.Select(rt => rt.ItsGroupNode).ToList();
            groupsToDelete.RemoveAll(group => groupsToDelete.Any(group.HasAncestor));

            return groupsToDelete;
        }

        #endregion

        #region AddRemoveNodeInGroupCommand

        /// <summary>
        /// Executed when a node is checked or unchecked from its group.
        /// Command passes the NodeRowTag which contains the Node Element
        /// as parameter.
        /// </summary>
        public ICommand AddRemoveNodeInGroupCommand => addRemoveNodeInGroupCommand ?? (addRemoveNodeInGroupCommand = new RelayCommand<ConfigNodeRowTag>(AddRemoveNodeInGroup));
        private ICommand addRemoveNodeInGroupCommand;

        /// <summary>
        /// Runs after the row's checkbox has toggled, so ElementSelected already holds the new
        /// state. True moves the node into the followed group; false or null moves it out to its
        /// owning group.
        /// </summary>
        private void AddRemoveNodeInGroup(ConfigNodeRowTag rowTag)
        {
            if (rowTag == null)
            {
                return;
            }

            List<IElement> elements = new List<IElement>
            {
                rowTag.ItsElement
            };
            if (rowTag.ElementSelected != null && rowTag.ElementSelected.Value)
            {
                MultipleAdd(elements);
            }
            else
            {
                MultipleRemove(elements);
            }
        }

        #endregion

        #region MultipleAddCommand

        /// <summary>
        /// Executed when right-clicking on an already selected row (after selection of multiple rows).
        /// Used to avoid unchecking of already selected rows.
        /// </summary>
        public ICommand MultipleAddCommand => multipleAddCommand ?? (multipleAddCommand = new RelayCommand(MultipleAdd, () => CanMultipleAdd));
        private ICommand multipleAddCommand;

        /// <summary>
        /// Adding needs only a followed group; the same value decides whether unticked checkboxes
        /// are enabled in UpdateSelectionInNodeTable.
        /// </summary>
        private bool CanMultipleAdd
        {
            get { return GroupRowFollowMe != null; }
        }

        /// <summary>
        /// Acts on every selected node row at once. The table updates later, through the model's
        /// callbacks.
        /// </summary>
        private void MultipleAdd()
        {
            MultipleAdd(AllNodeElementsSelection.Select(s => s.ItsElement).ToList());
        }

        private void MultipleAdd(List<IElement> elements)
        {
            Statics.ItsIModel.MoveGroupElementsToGroup(GroupRowFollowMe.ItsGroupNode, elements);
        }

        #endregion

        #region MultipleRemoveCommand

        /// <summary>
        /// Executed when right-clicking on an already selected row (after selection of multiple rows).
        ///  Used to avoid unchecking of already selected rows.
        /// </summary>
        public ICommand MultipleRemoveCommand => multipleRemoveCommand ?? (multipleRemoveCommand = new RelayCommand(MultipleRemove, () => CanMultipleRemove));
        private ICommand multipleRemoveCommand;

        /// <summary>
        /// Removing also requires the followed row to have IsGroup true; the same value decides
        /// whether ticked checkboxes can be unticked.
        /// </summary>
        private bool CanMultipleRemove
        {
            get { return GroupRowFollowMe != null && GroupRowFollowMe.IsGroup; }
        }

        /// <summary>
        /// Moves every selected node out of the followed group into its owning group.
        /// </summary>
        private void MultipleRemove()
        {
            MultipleRemove(AllNodeElementsSelection.Select(s => s.ItsElement).ToList());
        }

        private void MultipleRemove(List<IElement> elements)
        {
            Statics.ItsIModel.MoveGroupElementsFromGroup(GroupRowFollowMe.ItsGroupNode, elements, GroupElementMoveMode.MoveToOwningGroups);
        }

        #endregion

        #region AddNodeInGroupCommand

        /// <summary>
        /// Passed to each group's ConfigGroupGraphVM in FillTables and TableAddGroup, so those
        /// graphs can ask for a node to be moved into a group.
        /// </summary>
        public ICommand AddNodeInGroupCommand => addNodeInGroupCommand ?? (addNodeInGroupCommand = new RelayCommand<NodeInGroup>(AddNodeInGroup));
        private ICommand addNodeInGroupCommand;

        /// <summary>
        /// Ignores requests whose group or element has no row here. The move goes to the model, and
        /// the tables change later through its callbacks.
        /// </summary>
        private void AddNodeInGroup(NodeInGroup nodeInGroup)
        {
            if (!groupRowTag.ContainsKey(nodeInGroup.ItsGroup) || !nodeRowTag.ContainsKey(nodeInGroup.ItsElement))
            {
                return;
            }

            GroupRowTag grpRowTag = groupRowTag[nodeInGroup.ItsGroup];
            ConfigNodeRowTag nRowTag = nodeRowTag[nodeInGroup.ItsElement];

            if (nRowTag != null)
            {
                Statics.ItsIModel.MoveGroupElementToGroup(grpRowTag.ItsGroupNode, nRowTag.ItsElement);
            }
        }

        #endregion

        #region ReparentGroupCommand

        public ICommand ReparentGroupCommand => reparentGroupCommand ?? (reparentGroupCommand = new RelayCommand(ReparentGroup, () => CanReparentGroup));
        private ICommand reparentGroupCommand;

        /// <summary>
        /// Enabled when the followed group allows reparenting; the dialog itself receives every
        /// selected group, not only the followed one.
        /// </summary>
        private bool CanReparentGroup
        {
            get { return GroupRowFollowMe?.ItsGroupNode?.CanBeReparented() == true; }
        }

        /// <summary>
        /// Moves the dialog's SourceGroups into the chosen target only when OK was pressed and a
        /// target was picked; the groups are passed as plain elements.
        /// </summary>
        private void ReparentGroup()
        {
            ReparentGroupVM vm = new ReparentGroupVM(AllGroupsSelection.Select(v => v.ItsGroupNode).ToList());
            ToolWindowViewModel toolWindowViewModel = new ToolWindowViewModel(
                GuiTranslation.Translate("CVReparentGroupContent", ModuleType.MainApp),
                vm,
                Statics.Icon,
                SizeToContent.WidthAndHeight,
                ResizeMode.NoResize);

            toolWindowViewModel.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
            if (toolWindowViewModel.ShowWindow(Statics.MainWindow) && vm.TargetGroup != null)
            {
                Statics.ItsIModel.MoveGroupElementsToGroup(vm.TargetGroup, vm.SourceGroups.Cast<IElement>().ToList());
            }
        }

        #endregion

        #endregion

        #region IViewModelUpdate methods

        /// <summary>
        /// Called when an Element send information updates to the GUI.
        /// </summary>
        /// <param name="element">the element that was updated.</param>
        public void ElementUpdated(IElement element)
        {
            // Update notifications only reach UpdateElement, which just logs. Off the UI thread
            // the call is queued asynchronously with BeginInvoke.
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CV miniapp: ElementUpdated {0}", element.ElementAddress.ToString());

            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateElementDelegate(UpdateElement), element.Parent, element);
            }
            else
            {
                UpdateElement(element.Parent, element);
            }
        }

        /// <summary>
        /// Called when an Element name change.
        /// </summary>
        /// <param name="element">The element that had its name changed.</param>
        public void ElementNameChanged(IElement element)
        {
            // Passes the work to the private two-argument overload with the same name, queued
            // asynchronously when called off the UI thread.
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CV miniapp: ElementNameChanged {0}", element.ElementAddress.ToString());

            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ElementNameChangedDelegate(ElementNameChanged), element.Parent, element);
            }
            else
            {
                ElementNameChanged(element.Parent, element);
            }
        }

        /// <summary>
        /// Called when elements are added.
        /// </summary>
        /// <param name="parentElement">The parent that had the elements added.</param>
        /// <param name="childElements">The elements added.</param>
        public override void ElementsAdded(IElement parentElement, IList<IElement> childElements)
        {
            // Uses a blocking Invoke instead of BeginInvoke, so the model's caller waits until the
            // tables and graphs contain the new elements.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new AddElementsDelegate(AddElements), parentElement, childElements);
            }
            else
            {
                AddElements(parentElement, childElements);
            }
        }

        /// <summary>
        /// Called when elements are deleted.
        /// </summary>
        /// <param name="parentElement">The parent that had the elements deleted.</param>
        /// <param name="childElements">The elements deleted.</param>
        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements)
        {
            // Also blocking, so rows and graph items are gone before the model's caller continues.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new DeleteElementsDelegate(DeleteElements), parentElement, childElements);
            }
            else
            {
                DeleteElements(parentElement, childElements);
            }
        }

        /// <summary>
        /// Executed on MiniApp initialization.
        /// </summary>
        public void Subscribe()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CV Miniapp: Subscribing begin");

            // Three profiles are subscribed, plus state changes; UnSubscribe removes the same four
            // in the same order.
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredLinks, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.nmElements, this);
            Statics.ItsIModel.SubscribeStateChanges(this);

            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CV  Miniapp: Subscribing end");
        }

        /// <summary>
        /// Unsubscribe MiniApp to consumed data.
        /// </summary>
        public void UnSubscribe()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CV  Miniapp: Unsubscribing begin");

            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredLinks, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.nmElements, this);
            Statics.ItsIModel.UnsubscribeStateChanges(this);

            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CV  Miniapp: Unsubscribing end");
        }

        public void AddLogLine(string time, string user, string address, string text)
        {
        }

        #endregion

        #region Add/Delete method callbacks

        /// <summary>
        /// Shows the wait cursor for the whole batch. If the parent is a known group, its graph
        /// lays out and saves the new elements once, after every child has been added, instead of
        /// once per child.
        /// </summary>
        private delegate void AddElementsDelegate(IElement parent, IList<IElement> childs);
        private void AddElements(IElement parentElement, IList<IElement> childElements)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            foreach (IElement childElement in childElements)
            {
                AddElement(parentElement, childElement);
            }

            if (parentElement is GroupNode parentGroup && groupRowTag.ContainsKey(parentGroup))
            {
                groupRowTag[parentGroup].GraphForThisGroup.MyGraphBase.LayoutAndSaveNewElements();
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Routes by address type, and each branch ends by selecting and following the new item so
        /// it is visible at once. A child whose runtime type does not match its address type
        /// returns early and skips UpdateNumberNodes. Links are offered to every group's graph;
        /// nodes and groups go only to graphs in the parent's root tree. A node with no parent
        /// group still gets a table row.
        /// </summary>
        private void AddElement(IElement parentElement, IElement childElement)
        {
            if (parentElement != null)
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CV VM: AddElement child {0}, parent {1}", childElement.ElementAddress.ToString(), parentElement.ElementAddress.ToString());
            else
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CV VM: AddElement child {0}, parent null");

            switch (childElement.ElementAddress.AddressType)
            {
                case AddressType.LinkAddress:
                    {
                        if (!(childElement is ConfiguredLink newLink))
                            return;

                        GraphsAddLink(newLink);
                        TableAddLink(newLink);

                        AllLinkElementsSelection.Clear();
                        // TableAddLink either created this entry or found an existing one, so the
                        // lookup cannot miss.
                        AllLinkElementsSelection.Add(linkRowTag[newLink]);
                        LinkRowFollowMe = linkRowTag[newLink];
                        break;
                    }
                case AddressType.NodeAddress:
                    {
                        GroupNode parentGroup = parentElement as GroupNode;
                        if (!(childElement is ConfiguredNode newNode))
                            return;

                        if (parentGroup != null)
                            GraphsAddNode(parentGroup.GetRootGroup(), newNode);
                        TableAddNode(newNode);
                        // The new row has no group name or checkbox state yet, so both are
                        // recomputed for the followed group before the row is selected.
                        UpdateNodeGroupNames();
                        UpdateSelectionInNodeTable();

                        AllNodeElementsSelection.Clear();
                        AllNodeElementsSelection.Add(nodeRowTag[newNode]);
                        NodeRowFollowMe = nodeRowTag[newNode];
                        break;
                    }
                case AddressType.GroupAddress:
                    {
                        GroupNode parentGroup = parentElement as GroupNode;
                        if (!(childElement is GroupNode newGroup))
                            return;

                        if (parentGroup != null)
                        {
                            GraphsAddGroup(parentGroup.GetRootGroup(), newGroup);
                        }
                        TableAddGroup(newGroup);
                        if (parentGroup != null)
                        {
                            // Links the new row under its parent, by Id, in the group table after
                            // the row exists.
                            TableParentGroup(parentGroup, newGroup);
                        }

                        AllGroupsSelection.Clear();
                        AllGroupsSelection.Add(groupRowTag[newGroup]);
                        // Following the new group also switches the displayed graph to it.
                        GroupRowFollowMe = groupRowTag[newGroup];
                        break;
                    }
            }

            // Counts and child-group labels can change with any addition, so every row and graph
            // is refreshed.
            UpdateNumberNodes();
        }

        private delegate void DeleteElementsDelegate(IElement parent, IList<IElement> childs);
        private void DeleteElements(IElement parentElement, IList<IElement> childElements)
        {
            foreach (IElement childElement in childElements)
            {
                DeleteElement(parentElement, childElement);
            }
        }

        /// <summary>
        /// Deletes with a group parent are treated as a node or group leaving that group: it is
        /// removed from the graphs of that root tree, and its table row is kept (a group row is
        /// only unparented). Only a non-group parent removes a node from every graph and from the
        /// node table, or removes a group row together with its stored layout.
        /// </summary>
        private void DeleteElement(IElement parentElement, IElement childElement)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CV VM: DeleteElement {0}", childElement.ElementAddress.ToString());

            switch (childElement.ElementAddress.AddressType)
            {
                case AddressType.LinkAddress:
                    {
                        if (!(childElement is ConfiguredLink link))
                            return;

                        GraphsRemoveLink(link);
                        TableRemoveLink(link);
                        break;
                    }
                case AddressType.NodeAddress:
                    {
                        if (!(childElement is ConfiguredNode node))
                            return;

                        if (parentElement is GroupNode parentGroup)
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
                        if (!(childElement is GroupNode removedGroup))
                            return;

                        if (parentElement is GroupNode parentGroup)
                        {
                            GraphsRemoveGroup(parentGroup.GetRootGroup(), removedGroup);
                            TableUnparentGroup(removedGroup);
                        }
                        else
                        {
                            TableRemoveGroup(removedGroup);
                        }
                        break;
                    }
            }

            UpdateNumberNodes();
        }

        #endregion

        #region Update method callback

        private delegate void UpdateElementDelegate(IElement parent, IElement child);
        /// <summary>
        /// Logs the update and nothing more; no row or graph changes.
        /// </summary>
        private void UpdateElement(IElement parentElement, IElement childElement)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CV VM UpdateElement {0} {1}", childElement.ElementAddress.ToString(), childElement.ElementStatus);
        }

        private delegate void ElementNameChangedDelegate(IElement parent, IElement child);
        /// <summary>
        /// Nodes are relabeled in every group's graph before their row name is refreshed. Links
        /// update only their row. For groups, the old layout name is read from ElementDisplayName
        /// before UpdateElementDisplayName refreshes it; swapping those steps would lose the name
        /// needed by RenameLayout. The group's Id and each child row's ParentId are then rewritten
        /// from the address so the tree links stay intact.
        /// </summary>
        private void ElementNameChanged(IElement parentElement, IElement childElement)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "CV VM ElementNameChanged {0} {1}", childElement.ElementAddress.ToString(), childElement.ElementStatus);
            switch (childElement.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    {
                        if (!(childElement is ConfiguredNode node))
                            break;

                        foreach (GroupRowTag vm in groupRowTag.Values)
                        {
                            vm.GraphForThisGroup.MyGraphBase.UpdateElementLabels(node, node.Name);
                        }

                        if (!nodeRowTag.ContainsKey(node))
                            break;

                        nodeRowTag[node].UpdateElementDisplayName();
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
                    {
                        if (!(childElement is GroupNode group))
                            break;

                        foreach (GroupRowTag vm in groupRowTag.Values)
                        {
                            vm.GraphForThisGroup.MyGraphBase.UpdateElementLabels(group, group.GetShortName());
                        }

                        if (!groupRowTag.ContainsKey(group))
                            break;

                        string oldGraphName = groupRowTag[group].ElementDisplayName;
                        string newGraphName = group.GetElementName();
                        GraphsLayoutService.RenameLayout(oldGraphName, newGraphName);
                        groupRowTag[group].Id = group.ElementAddress.ToString();
                        foreach (GroupNode childGroup in group.GetGroups().Where(g => groupRowTag.ContainsKey(g)))
                        {
                            groupRowTag[childGroup].ParentId = group.ElementAddress.ToString();
                        }

                        groupRowTag[group].UpdateElementDisplayName();
                        groupRowTag[group].GraphForThisGroup.MyGraphBase.LayoutName = group.GetElementName();
                        UpdateNodeGroupNames();
                        break;
                    }
            }
        }

        #endregion

        #region Elements/Tables methods

        /// <summary>
        /// Populates tables and listboxes with existing elements in the model
        /// </summary>
        private void FillTables()
        {
            // Notifications are suppressed while the tables are filled in bulk, and enabled again
            // at the end.
            AllGroups.SuppressNotifications = true;
            AllNodeElements.SuppressNotifications = true;
            AllLinkElements.SuppressNotifications = true;

            MethodResult mResult = MethodResult.OK;

            // Groups
            AllGroups.Clear();
            groupRowTag.Clear();
            List<GroupNode> groups = Statics.ItsIModel.GetGroups();
            foreach (GroupNode group in groups)
            {
                GroupRowTag rt = new GroupRowTag(group);

                ConfigGroupGraphVM configGroupGraphVM = new ConfigGroupGraphVM();
                configGroupGraphVM.Init(group);
                configGroupGraphVM.AddNodeInGroupCommand = AddNodeInGroupCommand;

                rt.GraphForThisGroup = configGroupGraphVM;

                AllGroups.Add(rt);
                groupRowTag.Add(group, rt);
            }
            // The second pass runs after every row exists, so a child can be linked to its parent
            // whatever order GetGroups returned them in.
            foreach (GroupNode group in groups)
            {
                foreach (GroupNode childGroup in group.GetGroups())
                {
                    if (groupRowTag.ContainsKey(childGroup))
                    {
                        groupRowTag[childGroup].ItsParentElement = group;
                        groupRowTag[childGroup].ParentId = groupRowTag[group].Id;
                    }
                }
            }

            // The stored default layout name is matched against group names while ignoring case;
            // when no row matches, no row is marked.
            if (GraphsLayoutService.GetDefaultLayout(out string defaultViewName))
            {
                GroupRowTag defaultElementRow = AllGroups.FirstOrDefault(g => g.ItsGroupNode.Name.Equals(defaultViewName, StringComparison.OrdinalIgnoreCase));
                if (defaultElementRow != null)
                {
                    defaultElementRow.IsDefaultLayout = true;
                }
            }

            // Nodes
            List<IElement> configuredNodes = Statics.ItsIModel.GetConfiguredNodes();
            foreach (IElement element in configuredNodes)
            {
                if (element is ConfiguredNode node)
                {
                    TableAddNode(node);
                }
            }

            // Links
            List<IElement> configuredLinks = Statics.ItsIModel.GetConfiguredLinks(ref mResult);
            foreach (IElement element in configuredLinks)
            {
                if (element is ConfiguredLink link)
                {
                    TableAddLink(link);
                }
            }

            AllGroups.SuppressNotifications = false;
            AllNodeElements.SuppressNotifications = false;
            AllLinkElements.SuppressNotifications = false;

            NodeBestFitColumns = true;
            LinkBestFitColumns = true;
        }

        /// <summary>
        /// Adding a link that already has a row is ignored, so repeated notifications create no
        /// duplicates.
        /// </summary>
        private void TableAddLink(ConfiguredLink link)
        {
            if (linkRowTag.ContainsKey(link))
            {
                return;
            }

            LinkRowTag rt = new LinkRowTag(link);
            AllLinkElements.Add(rt);
            linkRowTag.Add(link, rt);
        }

        /// <summary>
        /// Each group's graph receives the link; which graphs actually draw it is decided by
        /// GraphAddElement.
        /// </summary>
        private void GraphsAddLink(ConfiguredLink link)
        {
            foreach (GroupRowTag cvm in groupRowTag.Values)
            {
                cvm.GraphForThisGroup.GraphAddElement(link);
            }
        }

        /// <summary>
        /// If the removed link is the one being followed, following stops first so its highlight is
        /// cleared. The row then leaves the selection, the table and the dictionary.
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

            LinkRowTag rt = linkRowTag[link];
            AllLinkElementsSelection.Remove(rt);
            AllLinkElements.Remove(rt);
            linkRowTag.Remove(link);
        }

        private void GraphsRemoveLink(ConfiguredLink link)
        {
            foreach (GroupRowTag cvm in groupRowTag.Values)
            {
                cvm.GraphForThisGroup.GraphRemoveElement(link);
            }
        }

        /// <summary>
        /// The row's checkbox is wired to AddRemoveNodeInGroupCommand, which moves the node into or
        /// out of the followed group.
        /// </summary>
        private void TableAddNode(ConfiguredNode node)
        {
            if (nodeRowTag.ContainsKey(node))
            {
                return;
            }

            ConfigNodeRowTag rt = new ConfigNodeRowTag(node)
            {
                SelectCommand = AddRemoveNodeInGroupCommand
            };
            AllNodeElements.Add(rt);
            nodeRowTag.Add(node, rt);
        }

        /// <summary>
        /// Only graphs whose group has the same GetRootGroup as rootGroup are updated; graphs of
        /// groups in other trees stay unchanged.
        /// </summary>
        private void GraphsAddNode(GroupNode rootGroup, ConfiguredNode node)
        {
            foreach (GroupRowTag cvm in groupRowTag.Where(kvp => Equals(kvp.Key.GetRootGroup(), rootGroup)).Select(kvp => kvp.Value))
            {
                cvm.GraphForThisGroup.AddNodeAndItsLinksToGraph(node);
            }
        }

        /// <summary>
        /// Following is ended before removal when the node is being followed, so its highlight and
        /// its links' highlights are cleared.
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

            ConfigNodeRowTag rt = nodeRowTag[node];
            AllNodeElementsSelection.Remove(rt);
            AllNodeElements.Remove(rt);
            nodeRowTag.Remove(node);
        }

        /// <summary>
        /// Removes the node and its links from every group's graph, whatever the tree; used when
        /// the node leaves the model entirely.
        /// </summary>
        private void GraphsRemoveNode(ConfiguredNode node)
        {
            foreach (GroupRowTag cvm in groupRowTag.Values)
            {
                cvm.GraphForThisGroup.DeleteNodeAndItsLinksFromGraph(node);
            }
        }

        /// <summary>
        /// Restricted to graphs in the same root tree, as in GraphsAddNode.
        /// </summary>
        private void GraphsRemoveNode(GroupNode rootGroup, ConfiguredNode node)
        {
            foreach (GroupRowTag cvm in groupRowTag.Where(kvp => Equals(kvp.Key.GetRootGroup(), rootGroup)).Select(kvp => kvp.Value))
            {
                cvm.GraphForThisGroup.DeleteNodeAndItsLinksFromGraph(node);
            }
        }

        /// <summary>
        /// Builds the row and its graph as FillTables does, and also resets the icon. A waiting
        /// background is applied under the group's element name and then removed. When this is the
        /// only row, it is followed and SetDefaultLayout is tried; that call still refuses, with a
        /// message, a group that has child groups or is not a top group.
        /// </summary>
        private void TableAddGroup(GroupNode group)
        {
            if (groupRowTag.ContainsKey(group))
            {
                return;
            }

            GroupRowTag rt = new GroupRowTag(group);
            ConfigGroupGraphVM cgVM = new ConfigGroupGraphVM();
            cgVM.Init(group);
            cgVM.AddNodeInGroupCommand = AddNodeInGroupCommand;
            rt.GraphForThisGroup = cgVM;

            rt.ResetIcon(GuiTranslation.Translate("CVNonSelectedView", ModuleType.MainApp));
            groupRowTag.Add(group, rt);
            AllGroups.Add(rt);

            string graphName = group.GetElementName();

            if (tempSaveBackgrounds.ContainsKey(graphName))
            {
                rt.GraphForThisGroup.SetBackground(tempSaveBackgrounds[graphName]);
                rt.GraphForThisGroup.SetDefaultBackgroundOpacity();
                tempSaveBackgrounds.Remove(graphName);
            }


            if (AllGroups.Count == 1)
            {
                GroupRowFollowMe = AllGroups[0];
                SetDefaultLayout();
            }
        }

        private void GraphsAddGroup(GroupNode rootGroup, GroupNode group)
        {
            foreach (GroupRowTag cvm in groupRowTag.Where(kvp => Equals(kvp.Key.GetRootGroup(), rootGroup)).Select(kvp => kvp.Value))
            {
                cvm.GraphForThisGroup.AddGroupAndItsLinksToGraph(group);
            }
        }

        /// <summary>
        /// Removes the group's stored layout and any waiting background. groupIsSelected is read
        /// before the row is removed. If the removed row was followed, the replacement is the first
        /// row by display name whose IsGroup is false. Example: with remaining rows Alpha (IsGroup
        /// true), Beta and Gamma, Beta is followed. If no such row exists, the followed row becomes
        /// null and the graph is disconnected.
        /// </summary>
        private void TableRemoveGroup(GroupNode group)
        {
            if (!groupRowTag.ContainsKey(group))
            {
                return;
            }

            GroupRowTag rt = groupRowTag[group];

            GraphsLayoutService.RemoveLayout(group.GetElementName());
            if (tempSaveBackgrounds.ContainsKey(group.GetElementName()))
            {
                tempSaveBackgrounds.Remove(group.GetElementName());
            }

            bool groupIsSelected = Equals(GroupRowFollowMe, rt);
            AllGroups.Remove(rt);
            AllGroupsSelection.Remove(rt);
            groupRowTag.Remove(group);
            if (groupIsSelected)
            {
                // All groups selection is empty, must set new row as selected
                AllGroupsSelection.Clear();
                GroupRowTag newRT = groupRowTag.Values.OrderBy(row => row.ElementDisplayName).FirstOrDefault(t => !t.IsGroup);
                if (newRT != null)
                {
                    AllGroupsSelection.Add(newRT);
                }
                GroupRowFollowMe = newRT;
            }
        }

        private void GraphsRemoveGroup(GroupNode rootGroup, GroupNode group)
        {
            foreach (GroupRowTag cvm in groupRowTag.Where(kvp => Equals(kvp.Key.GetRootGroup(), rootGroup)).Select(kvp => kvp.Value))
            {
                cvm.GraphForThisGroup.DeleteGroupAndItsLinksFromGraph(group);
            }
        }

        /// <summary>
        /// Does nothing unless both groups have rows; the child points to its parent through
        /// ItsParentElement and the parent's Id.
        /// </summary>
        private void TableParentGroup(GroupNode parentGroup, GroupNode childGroup)
        {
            if (!groupRowTag.ContainsKey(parentGroup) || !groupRowTag.ContainsKey(childGroup))
            {
                return;
            }

            GroupRowTag parentRowTag = groupRowTag[parentGroup];
            GroupRowTag childRowTag = groupRowTag[childGroup];

            childRowTag.ItsParentElement = parentGroup;
            childRowTag.ParentId = parentRowTag.Id;
        }

        /// <summary>
        /// The row stays in the table but no longer has a parent.
        /// </summary>
        private void TableUnparentGroup(GroupNode childGroup)
        {
            if (!groupRowTag.ContainsKey(childGroup))
            {
                return;
            }

            GroupRowTag childRowTag = groupRowTag[childGroup];

            childRowTag.ItsParentElement = null;
            childRowTag.ParentId = null;
        }

        /// <summary>
        /// Each row recounts its nodes, and each direct child group is relabeled with its short
        /// name in that row's graph.
        /// </summary>
        private void UpdateNumberNodes()
        {
            foreach (GroupRowTag row in groupRowTag.Values)
            {
                row.UpdateNumberNodes();
                foreach (GroupNode gn in row.ItsGroupNode.GetGroups())
                {
                    row.GraphForThisGroup.MyGraphBase.UpdateElementLabels(gn, gn.GetShortName());
                }
            }
        }

        /// <summary>
        /// With no followed group, every node row loses its group. Otherwise the root of the
        /// followed group and all groups below it are visited, root first. A later visit overwrites
        /// an earlier one, so a node listed under several of these groups keeps the group visited
        /// last. Rows of nodes outside this tree are not changed.
        /// </summary>
        private void UpdateNodeGroupNames()
        {
            if (GroupRowFollowMe?.ItsGroupNode == null)
            {
                ClearNodeGroupNames();
                return;
            }

            GroupNode rootGroup = GroupRowFollowMe.ItsGroupNode.GetRootGroup();
            UpdateNodeGroupNames(rootGroup);
            foreach (GroupNode childGroup in rootGroup.GetAllGroups())
            {
                UpdateNodeGroupNames(childGroup);
            }

            NodeBestFitColumns = true;
        }

        /// <summary>
        /// Groups without a row and nodes without a row are skipped.
        /// </summary>
        private void UpdateNodeGroupNames(GroupNode groupNode)
        {
            if (groupNode == null || !groupRowTag.ContainsKey(groupNode))
            {
                return;
            }

            foreach (IElement element in groupNode.GetNodes())
            {
                if (nodeRowTag.ContainsKey(element))
                {
                    nodeRowTag[element].GroupRowTag = groupRowTag[groupNode];
                }
            }
        }

        private void ClearNodeGroupNames()
        {
            foreach (ConfigNodeRowTag row in nodeRowTag.Values)
            {
                row.GroupRowTag = null;
            }
        }

        #endregion

        #region Follow me methods

        private void UpdateElementFollowMe()
        {
            UpdateNodeFollowMe();
            UpdateLinkFollowMe();
        }

        /// <summary>
        /// Highlights the followed node, zooms to it and highlights every configured link attached
        /// to it; nothing happens while no graph is shown.
        /// </summary>
        private void UpdateNodeFollowMe()
        {
            if (NodeRowFollowMe?.ItsElement == null ||
                MyGraphBase == null)
            {
                return;
            }

            IElement node = NodeRowFollowMe.ItsElement;
            AddNodeFollowMe(node);
            MyGraphBase.ZoomInOnElement(node);

            foreach (ConfiguredLink link in Statics.ItsIModel.GetConfiguredLinks(node))
            {
                AddLinkFollowMe(link);
            }
        }

        /// <summary>
        /// Highlights the followed link, zooms to it and highlights its source and target nodes;
        /// AddNodeFollowMe skips a null end.
        /// </summary>
        private void UpdateLinkFollowMe()
        {
            if (LinkRowFollowMe?.ItsElement == null ||
                MyGraphBase == null)
            {
                return;
            }

            IElement link = LinkRowFollowMe.ItsElement;
            AddLinkFollowMe(link);
            MyGraphBase.ZoomInOnElement(link);

            AddNodeFollowMe(link.GetSourceNodeFromLink());
            AddNodeFollowMe(link.GetTargetNodeFromLink());
        }

        /// <summary>
        /// A node that is not drawn in the current graph is replaced by the followed group's child
        /// group that contains it as a descendant, so that group is highlighted instead. Example: a
        /// node inside child group G of the shown group highlights G. If no such group exists, or
        /// the item is already highlighted, nothing happens.
        /// </summary>
        private void AddNodeFollowMe(IElement node)
        {
            if (node == null)
            {
                return;
            }
            if (!MyGraphBase.ElementInGraph(node))
            {
                node = Statics.ItsIModel.GetChildGroupContainingDescendantNode(node, GroupRowFollowMe.ItsGroupNode);
            }
            if (node == null || nodesFollowMe.Contains(node) || MyGraphBase == null)
            {
                return;
            }

            nodesFollowMe.Add(node);
            node.SetElementFollowMe(MyGraphBase, true);
            MyGraphBase?.InvalidateDisplays();
        }

        /// <summary>
        /// A null link or one that is already highlighted is skipped; links are marked through
        /// SetEdgeSelected rather than the node follow-me flag.
        /// </summary>
        private void AddLinkFollowMe(IElement link)
        {
            if (link == null ||
                linksFollowMe.Contains(link) ||
                MyGraphBase == null)
            {
                return;
            }

            linksFollowMe.Add(link);
            link.SetEdgeSelected(MyGraphBase, true);
            MyGraphBase?.InvalidateDisplays();
        }

        /// <summary>
        /// Clears both lists, then redraws once.
        /// </summary>
        private void ClearElementsFollowMe()
        {
            ClearNodesFollowMe();
            ClearLinksFollowMe();
            MyGraphBase?.InvalidateDisplays();
        }

        /// <summary>
        /// Unmarks each remembered node in the current graph, so it must run before MyGraphBase
        /// changes. With no graph the list is left as it is.
        /// </summary>
        private void ClearNodesFollowMe()
        {
            if (nodesFollowMe.Count == 0 || MyGraphBase == null)
            {
                return;
            }

            foreach (IElement node in nodesFollowMe)
            {
                node.SetElementFollowMe(MyGraphBase, false);
            }
            nodesFollowMe.Clear();
        }

        /// <summary>
        /// Same as ClearNodesFollowMe, for links: unmarked in the current graph, and the list is
        /// kept when there is no graph.
        /// </summary>
        private void ClearLinksFollowMe()
        {
            if (linksFollowMe.Count == 0 || MyGraphBase == null)
            {
                return;
            }

            foreach (IElement link in linksFollowMe)
            {
                link.SetEdgeSelected(MyGraphBase, false);
            }
            linksFollowMe.Clear();
        }

        #endregion

        #region more private Methods

        /// <summary>
        /// With no followed group, the old graph's control is disconnected and the selection
        /// cleared. Otherwise, when the old graph has a control, that control is handed to the new
        /// group's graph. It is read from MyGraphBase, which still refers to the old graph because
        /// SelectedConfigGroupGraph is only replaced on the last line. Without a control, only the
        /// selection changes.
        /// </summary>
        private void SetCorrectGraph()
        {
            if (GroupRowFollowMe == null)
            {
                SelectedConfigGroupGraph?.MyGraphBase?.DisconnectGraphControl();
                SelectedConfigGroupGraph = null;
                return;
            }

            if (SelectedConfigGroupGraph?.MyGraphBase.ItsGraphControl != null)
            {
                SelectedConfigGroupGraph.MyGraphBase.DisconnectGraphControl();
                GroupRowFollowMe.GraphForThisGroup.MyGraphBase.ConnectGraphModel(MyGraphBase.ItsGraphControl);
                GroupRowFollowMe.GraphForThisGroup.MyGraphBase.ItsGraphControl.InvalidateVisual();
            }

            SelectedConfigGroupGraph = GroupRowFollowMe.GraphForThisGroup;
        }

        /// <summary>
        /// A checkbox is ticked when its node is in the followed group's GetNodes. A ticked box is
        /// enabled only if removal is allowed, and an unticked one only if adding is. Example: a
        /// followed row with IsGroup false locks ticked boxes; with no followed group every box is
        /// unticked and disabled.
        /// </summary>
        private void UpdateSelectionInNodeTable()
        {
            List<IElement> elementsInGroup = GroupRowFollowMe?.ItsGroupNode != null
                ? GroupRowFollowMe.ItsGroupNode.GetNodes()
                : new List<IElement>();

            foreach (KeyValuePair<IElement, ConfigNodeRowTag> kvp in nodeRowTag)
            {
                bool isSelected = elementsInGroup.Contains(kvp.Key);
                kvp.Value.ElementSelected = isSelected;
                kvp.Value.ElementSelectedEnable = isSelected ? CanMultipleRemove : CanMultipleAdd;
            }
        }

        /// <summary>
        /// Auto-saves the view compositions when the miniapp closes, layout changes are ignored.
        /// </summary>
        private void SaveGraphsWithCompositionChanges()
        {
            // Nothing is saved while Statics.ItsServersStarted is false.
            if (!Statics.ItsServersStarted)
                return;

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Auto-saving graphs with composition changes.");

            foreach (GroupRowTag rt in groupRowTag.Values)
            {
                if (rt.GraphForThisGroup.GraphCompositionChanged)
                {
                    rt.GraphForThisGroup.AutoSaveView();
                }
            }
        }

        /// <summary>
        /// One yes/no prompt covers every graph with layout changes. Yes saves only those graphs;
        /// No saves none, and no prompt appears when nothing changed.
        /// </summary>
        private void SaveGraphsWithLayoutChanges()
        {
            if (!Statics.ItsServersStarted)
                return;

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Auto-saving graphs with layout changes.");

            bool showPrompt = false;

            foreach (GroupRowTag rt in groupRowTag.Values)
            {
                if (rt.GraphForThisGroup.GraphLayoutChanged)
                {
                    showPrompt = true;
                    break;
                }
            }

            if (showPrompt && DXMessageBox.Show(GuiTranslation.Translate("CVSSaveLayoutsText", ModuleType.MainApp), GuiTranslation.Translate("CVSSaveLayoutsCaption", ModuleType.MainApp), MessageBoxButton.YesNo,
                    MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                foreach (GroupRowTag rt in groupRowTag.Values)
                {
                    if (rt.GraphForThisGroup.GraphLayoutChanged)
                    {
                        rt.GraphForThisGroup.AutoSaveView();
                    }
                }
            }
        }

        #endregion

        #region Graph event Handlers

        /// <summary>
        /// Clicking a group item only moves the highlight to that group, without touching the
        /// tables. A plain node or an edge selects its row, which then reselects it in the graph
        /// through the selection handlers. Exceptions are logged and not passed on.
        /// </summary>
        private void GraphItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            try
            {
                INode selectedNode = e.Item as INode;

                if (selectedNode != null)
                {
                    GroupNodeTag tag = selectedNode.Tag as GroupNodeTag;
                    if (tag?.ItsGroupNode != null && groupRowTag.ContainsKey(tag.ItsGroupNode))
                    {
                        ClearElementsFollowMe();
                        AddNodeFollowMe(tag.ItsGroupNode);
                        return;
                    }

                    ModelItemTag modelItemTag = selectedNode.Tag as ModelItemTag;
                    if (modelItemTag?.ItsElement != null && nodeRowTag.ContainsKey(modelItemTag.ItsElement))
                    {
                        AllNodeElementsSelection.Clear();
                        AllNodeElementsSelection.Add(nodeRowTag[modelItemTag.ItsElement]);
                    }
                }

                IEdge selectedEdge = e.Item as IEdge;

                if (selectedEdge != null)
                {
                    ModelItemTag modelItemTag = selectedEdge.Tag as ModelItemTag;
                    if (modelItemTag?.ItsElement != null && linkRowTag.ContainsKey(modelItemTag.ItsElement))
                    {
                        AllLinkElementsSelection.Clear();
                        AllLinkElementsSelection.Add(linkRowTag[modelItemTag.ItsElement]);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnGraphSelectionChanged error: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// A click on empty canvas clears both table selections and stops following any node or
        /// link.
        /// </summary>
        private void GraphCanvasClicked(object sender, ClickEventArgs e)
        {
            AllNodeElementsSelection.Clear();
            NodeRowFollowMe = null;
            AllLinkElementsSelection.Clear();
            LinkRowFollowMe = null;
        }

        /// <summary>
        /// Rebuilds the graph selection from scratch on any change, so link items selected in the
        /// graph are dropped too. Rows whose element is not in the shown graph are skipped.
        /// </summary>
        private void AllNodeElementsSelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (MyGraphBase == null)
            {
                return;
            }

            MyGraphBase.ItsGraphControl?.Selection.Clear();
            foreach (ConfigNodeRowTag rt in AllNodeElementsSelection)
            {
                IModelItem item = null;

                if (rt.ItsElement != null &&
                    MyGraphBase.GetElementFromGraph(rt.ItsElement, ref item))
                {
                    MyGraphBase.ItsGraphControl?.Selection.SetSelected(item, true);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole graph selection from the link rows, which also drops any selected
        /// nodes; elements missing from the shown graph are skipped.
        /// </summary>
        private void AllLinkElementsSelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (MyGraphBase == null)
            {
                return;
            }

            MyGraphBase.ItsGraphControl?.Selection.Clear();
            foreach (LinkRowTag rt in AllLinkElementsSelection)
            {
                IModelItem item = null;

                if (rt.ItsElement != null &&
                    MyGraphBase.GetElementFromGraph(rt.ItsElement, ref item))
                {
                    MyGraphBase.ItsGraphControl?.Selection.SetSelected(item, true);
                }
            }
        }

        #endregion

        /// <summary>
        /// Switching away from this mini-app saves composition changes without a prompt; layout
        /// changes are only offered for saving on close.
        /// </summary>
        public override void MiniAppDeselected()
        {
            SaveGraphsWithCompositionChanges();
        }
    }
}
