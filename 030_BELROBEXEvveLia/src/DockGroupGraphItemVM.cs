/*
 * Controls which group's graph a dock shows and which elements in it are highlighted. SelectGroup
 * stores the group, and SetCorrectGraph creates a fresh ShowGroupGraphVM for it. SetCorrectGraph
 * moves the existing graph control onto the new model, disposes the old VM and raises
 * GraphSelected with both VMs. Clicking a group node or hierarchy node selects that group, and the
 * parent command moves up one level. Setting a node or link row marks that element and its
 * connected links or end nodes, and zooms to it. The marks are kept in lists so they can be undone
 * on the same graph before the selection changes. ShowStatuses pushes a flag onto every node and
 * edge tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common.Model;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public class DockGroupGraphItemVM : BaseControl
    {
        private IShowGroupGraphVM itsShowGroupGraphVM;
        private ElementRowTag nodeRowFollowMe;
        private ElementRowTag linkRowFollowMe;
        private bool showStatuses = true;

        /// <summary>
        /// Elements currently marked in MyGraphBase. Contains checks keep entries unique, and the
        /// clear methods unmark every listed element before emptying the list.
        /// </summary>
        private readonly List<IElement> nodesFollowMe = new List<IElement>(); // Valid only while SelectedGroup is set
        private readonly List<IElement> linksFollowMe = new List<IElement>(); // Valid only while SelectedGroup is set

        public event EventHandler<GraphSelectedEventArgs> GraphSelected;

        private ICommand goToParentLayoutCommand;
        private ICommand selectGroupCommand;

        /// <summary>
        /// Changed only by SelectGroup, which always rebuilds the graph VM right after.
        /// </summary>
        public GroupNode SelectedGroup { get; private set; }
        private IMyGraphBase MyGraphBase { get; set; }

        public IShowGroupGraphVM ItsShowGroupGraphVM
        {
            get => itsShowGroupGraphVM;
            private set
            {
                // MyGraphBase is cached from the new VM, so follow-me and status code always act
                // on the current graph. A null VM turns those methods into no-ops.
                itsShowGroupGraphVM = value;
                MyGraphBase = ItsShowGroupGraphVM?.MyGraphBase;
                OnPropertyChanged();
            }
        }

        public ElementRowTag NodeRowFollowMe
        {
            get => nodeRowFollowMe;
            set
            {
                // Marks from both rows are cleared, but the other row's value is kept, so the next
                // SelectGroup marks both rows again.
                ClearElementsFollowMe();
                nodeRowFollowMe = value;
                if (NodeRowFollowMe != null)
                    UpdateNodeFollowMe();
            }
        }

        public ElementRowTag LinkRowFollowMe
        {
            get => linkRowFollowMe;
            set
            {
                ClearElementsFollowMe();
                linkRowFollowMe = value;
                if (LinkRowFollowMe != null)
                    UpdateLinkFollowMe();
            }
        }

        public bool ShowStatuses
        {
            get => showStatuses;

            set
            {
                // Applied at once to the current graph; a graph built later gets the value through
                // SetCorrectGraph.
                showStatuses = value;
                UpdateStatusesVisibility();
            }
        }

        protected virtual void OnGraphSelected(GraphSelectedEventArgs graphSelectedEventArgs)
        {
            GraphSelected?.Invoke(this, graphSelectedEventArgs);
        }

        /// <summary>
        /// Drops event subscribers and references so the view and graph VM are not held by this
        /// instance.
        /// </summary>
        protected override void OnDispose()
        {
            GraphSelected = null;
            itsShowGroupGraphVM = null;
            nodeRowFollowMe = null;
            linkRowFollowMe = null;
            nodesFollowMe.Clear();
            linksFollowMe.Clear();
            base.OnDispose();
        }

        /// <summary>
        /// Called for each new graph VM from SetCorrectGraph; each call subscribes View_ItemClicked
        /// on that graph's input mode and enables clicks on nodes and edges only.
        /// </summary>
        private void ConfigureInteraction(IMyGraphBase graphBase)
        {
            graphBase.ViewerInputMode.ClickInputMode.Enabled = true;
            graphBase.ViewerInputMode.ClickableItems = GraphItemTypes.Node | GraphItemTypes.Edge;
            graphBase.ViewerInputMode.ItemClicked += View_ItemClicked;
        }

        private void View_ItemClicked(object sender, yWorks.Support.ItemInputEventArgs<IModelItem> e)
        {
            if (e.Item is INode node) // Node selected
            {
                // A group node selects its own group. A hierarchy node searches the whole tree
                // from SelectedGroup's root for the descendant group containing ToNode; no match
                // leaves the selection unchanged.
                if (node.Tag is GroupNodeTag groupNodeTag)
                    SelectGroup(groupNodeTag.ItsGroupNode);

                if (node.Tag is HierarchyNodeTag hierarchyNodeTag)
                {
                    var group = SelectedGroup.GetRootGroup().GetDescendantGroupContainingNode(hierarchyNodeTag.ToNode);
                    if (group != null)
                        SelectGroup(group);
                }
            }
        }

        /// <summary>
        /// Created lazily on first access; CanExecute is re-evaluated from CanSelectParentLayout.
        /// </summary>
        public ICommand GoToParentLayoutCommand => goToParentLayoutCommand ?? (goToParentLayoutCommand =
                                                       new RelayCommand(SelectParentLayout, () =>
                                                           CanSelectParentLayout));

        /// <summary>
        /// False when nothing is selected or the selection is a top group, which has no parent.
        /// </summary>
        private bool CanSelectParentLayout => SelectedGroup != null && !SelectedGroup.IsTopGroup;

        public void SelectParentLayout()
        {
            if (!CanSelectParentLayout)
                return;
            SelectGroup(SelectedGroup.ParentGroupNode);
        }

        public ICommand SelectGroupCommand => selectGroupCommand ?? (selectGroupCommand =
                                                  new RelayCommand<GroupNode>(g => SelectGroup(g)));

        public void SelectDefaultGroup()
        {
            // Prefers the root group whose name matches the default layout name, ignoring case.
            // Otherwise it takes the first root group. With no root groups it selects null, which
            // leaves no graph VM.
            var topGroups = Statics.ItsIModel.GetAllRootGroups();
            if (Statics.ItsIModel.GraphsLayoutService.GetDefaultLayout(out string defaultViewName))
            {
                var topGroupDefaultLay =
                    topGroups.FirstOrDefault(g => g.Name.Equals(defaultViewName, StringComparison.OrdinalIgnoreCase));
                if (topGroupDefaultLay != null)
                {
                    SelectGroup(topGroupDefaultLay);
                    return;
                }
            }

            if (topGroups.Count > 0)
                SelectGroup(topGroups[0]);
            else
                SelectGroup(null);
        }

        /// <summary>
        /// The order matters. Marks are cleared on the old graph before SetCorrectGraph replaces
        /// MyGraphBase, then re-applied on the new graph. Passing executeFitCommand false lets the
        /// caller set the view instead of fitting it.
        /// </summary>
        public void SelectGroup(GroupNode group, bool executeFitCommand = true)
        {
            if (SelectedGroup != null)
                ClearElementsFollowMe();

            SelectedGroup = group;
            SetCorrectGraph();

            if (SelectedGroup != null)
            {
                UpdateElementFollowMe();
                if (executeFitCommand)
                    ItsShowGroupGraphVM?.MyGraphBase.FitCommand.Execute(null);
            }
        }

        public void SelectGroup(GroupNode group, Point centerpoint, double zoomFactor)
        {
            // A null group is ignored here rather than clearing the selection. Fit is skipped
            // because zoom and center are set right after.
            if (group == null)
                return;
            SelectGroup(group, false);
            ItsShowGroupGraphVM.MyGraphBase.ZoomFactor = zoomFactor;
            ItsShowGroupGraphVM.MyGraphBase.CenterPoint = centerpoint;
        }

        private void UpdateElementFollowMe()
        {
            UpdateNodeFollowMe();
            UpdateLinkFollowMe();
        }

        private void UpdateNodeFollowMe()
        {
            // Marks the node, zooms to it, then marks each configured link attached to it.
            if (NodeRowFollowMe?.ItsElement == null || MyGraphBase == null) return;
            IElement node = NodeRowFollowMe.ItsElement;
            AddNodeFollowMe(node);
            MyGraphBase.ZoomInOnElement(node);
            List<ConfiguredLink> links = Statics.ItsIModel.GetConfiguredLinks(node);
            foreach (ConfiguredLink link in links)
                AddLinkFollowMe(link);
        }

        private void UpdateLinkFollowMe()
        {
            // Marks the link, zooms to it, then marks its source and target nodes; a null endpoint
            // is skipped in AddNodeFollowMe.
            if (LinkRowFollowMe?.ItsElement == null || MyGraphBase == null) return;
            IElement link = LinkRowFollowMe.ItsElement;
            AddLinkFollowMe(link);
            MyGraphBase.ZoomInOnElement(link);
            AddNodeFollowMe(link.GetSourceNodeFromLink());
            AddNodeFollowMe(link.GetTargetNodeFromLink());
        }

        private void AddNodeFollowMe(IElement node)
        {
            // A node not drawn in this group's graph is replaced by the group
            // GetChildGroupContainingDescendantNode returns for SelectedGroup, so the visible
            // group is marked instead.
            if (!MyGraphBase.ElementInGraph(node))
                node = Statics.ItsIModel.GetChildGroupContainingDescendantNode(node, SelectedGroup);
            if (node == null || nodesFollowMe.Contains(node) || MyGraphBase == null) return;
            nodesFollowMe.Add(node);
            node.SetElementFollowMe(MyGraphBase, true);
            MyGraphBase?.InvalidateDisplays();
        }

        private void AddLinkFollowMe(IElement link)
        {
            // A null or already-listed link is skipped, so each link is marked once.
            if (link == null || linksFollowMe.Contains(link) || MyGraphBase == null) return;
            linksFollowMe.Add(link);
            link.SetEdgeSelected(MyGraphBase, true);
            MyGraphBase?.InvalidateDisplays();
        }

        private void ClearElementsFollowMe()
        {
            ClearNodesFollowMe();
            ClearLinksFollowMe();
            // One display refresh after both lists are unmarked.
            MyGraphBase?.InvalidateDisplays();
        }

        private void ClearNodesFollowMe()
        {
            if (nodesFollowMe.Count == 0 || MyGraphBase == null)
                return;
            foreach (IElement node in nodesFollowMe) node.SetElementFollowMe(MyGraphBase, false);
            nodesFollowMe.Clear();
        }

        private void ClearLinksFollowMe()
        {
            if (linksFollowMe.Count == 0 || MyGraphBase == null)
                return;
            foreach (IElement link in linksFollowMe) link.SetEdgeSelected(MyGraphBase, false);
            linksFollowMe.Clear();
        }

        private void SetCorrectGraph()
        {
            IShowGroupGraphVM layGraph = null;
            IShowGroupGraphVM previousGraph = ItsShowGroupGraphVM;
            // A new VM is built for every selection, even when the same group is selected again.
            // With no selected group, ItsShowGroupGraphVM becomes null.
            if (SelectedGroup != null)
            {
                layGraph = new ShowGroupGraphVM();
                layGraph.Init(SelectedGroup);
                if (previousGraph?.MyGraphBase.ItsGraphControl != null)
                {
                    // The old model is detached before the new one attaches, so the same view
                    // control is reused with only the model behind it replaced.
                    previousGraph.MyGraphBase.DisconnectGraphControl();

                    layGraph.MyGraphBase.ConnectGraphModel(previousGraph.MyGraphBase.ItsGraphControl);
                    layGraph.MyGraphBase.ItsGraphControl.InvalidateVisual();
                }

                ConfigureInteraction(layGraph.MyGraphBase);
            }

            (previousGraph as IDisposable)?.Dispose();
            // The previous VM is already disposed here but is still passed to GraphSelected as
            // PreviousGraph.
            ItsShowGroupGraphVM = layGraph;
            // The new graph's tags start without the current ShowStatuses value until this call
            // sets it.
            UpdateStatusesVisibility();
            OnGraphSelected(new GraphSelectedEventArgs(previousGraph, ItsShowGroupGraphVM));
        }

        private void UpdateStatusesVisibility()
        {
            if (MyGraphBase == null)
                return;
            // Only tags of type DefaultElementTag and LargeNetworkLinkTag are changed; other node
            // and edge tags are left as they are.
            foreach (INode node in MyGraphBase.ItsGraphVM.Nodes)
                if (node.Tag is DefaultElementTag defaultElementTag) defaultElementTag.ShowElementStatus = ShowStatuses;

            foreach (IEdge edge in MyGraphBase.ItsGraphVM.Edges)
                if (edge.Tag is LargeNetworkLinkTag tag) tag.EdgeStatus = ShowStatuses
                    ? LargeNetworkLinkTag.EnumEdgeStatus.eDisabled
                    : LargeNetworkLinkTag.EnumEdgeStatus.eLinkStatus;
            MyGraphBase?.InvalidateDisplays();
        }
    }

    /// <summary>
    /// Carries the VM that was replaced and the one now shown; either can be null.
    /// </summary>
    public class GraphSelectedEventArgs : EventArgs
    {
        public IShowGroupGraphVM PreviousGraph { get; private set; }
        public IShowGroupGraphVM CurrentGraph { get; private set; }

        public GraphSelectedEventArgs(IShowGroupGraphVM previousGraph, IShowGroupGraphVM currentGraph)
        {
            PreviousGraph = previousGraph;
            CurrentGraph = currentGraph;
        }
    }
}
