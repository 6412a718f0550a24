/*
 * Holds the view model for editing the layout of one group's graph. It wraps a MyGraphBase
 * instance and turns toolbar commands into layout, undo, save, grid and background operations, and
 * it reacts to editor input events. Two flags track unsaved work. GraphLayoutChanged is raised by
 * most edits, while GraphCompositionChanged is raised when add or remove calls change the graph,
 * and it also wipes the undo history. Init must run first: it builds the graph, installs
 * decorators, creates the layout helper, grid and snap context, and subscribes handlers before the
 * graph is filled. While ExpertExpertModeEnabled is set, several commands show a message instead
 * of acting.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using yWorks.yFiles.UI.Model;
using yWorks.Canvas;
using yWorks.Canvas.Drawing;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Input;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia.YFiles;

namespace BELROBEX.EvveLia
{
    public class ConfigGroupGraphVM : CommonGroupGraphVM, IConfigGroupGraphVM
    {
        #region Fields

        /// <summary>
        /// Layout helper created in Init from MyGraphBase. Every layout command clears its
        /// FitGraphBoundsAfterLayout flag before running a layout on it.
        /// </summary>
        private ILayoutConfig layoutConfig;

        /// <summary>
        /// Fetched from the graph in ConfigureInteraction and may be null. It drives CanUndoView
        /// and CanRedoView, and it is cleared after loading and whenever the composition changes.
        /// </summary>
        private UndoEngine undoEngine;
        /// <summary>
        /// The snap context and the grid visual are built from one shared 50x50 GridInfo in
        /// ConfigureInteraction, so the drawn grid and the snap points line up. GridEnabled
        /// switches both together.
        /// </summary>
        private GraphSnapContext snapContext;
        /// <summary>
        /// Added to the control's background group only in Graph_InitGraphModelDone, once the graph
        /// model is ready.
        /// </summary>
        private GridVisualCreator gridCreator;
        private bool gridEnabled;

        /// <summary>
        /// Group tag of the item last clicked, or null after a canvas click. When it is set,
        /// GroupOpacity reads and writes this one group; otherwise it works on all group nodes.
        /// </summary>
        private GroupNodeTag selectedGroupNodeTag;

        private bool graphCompositionChanged;

        #endregion

        #region Properties

        /// <summary>
        /// True when either kind of unsaved change exists. CanSaveView and SaveView use it to skip
        /// saving an unchanged graph.
        /// </summary>
        public bool GraphChanged => GraphLayoutChanged || GraphCompositionChanged;

        /// <summary>
        /// Set by moves, bends, clicks, opacity, background and layout edits. It is reset only by a
        /// successful SaveView.
        /// </summary>
        public bool GraphLayoutChanged { get; private set; }

        /// <summary>
        /// Set when an add or remove call on MyGraphBase reports success.
        /// </summary>
        public bool GraphCompositionChanged
        {
            get
            {
                return graphCompositionChanged;
            }
            private set
            {
                graphCompositionChanged = value;
                // Only a true value clears the undo history, so undo cannot step back across a
                // change in the graph's content. Resetting to false after a save leaves the
                // history as it is.
                if (GraphCompositionChanged)
                {
                    ClearUndoEngine();
                }
            }
        }


        public bool HasGraphChangedSinceLastUpdate { get; set; }
        /// <summary>
        /// Exposes the stored opacity scaled by 100. For example, a stored 0.35 reads as 35, and
        /// setting 80 stores 0.8 and marks the layout changed.
        /// </summary>
        public double BackgroundOpacity
        {
            get => MyGraphBase.BackgroundOpacity * 100;
            set
            {
                MyGraphBase.BackgroundOpacity = value / 100;
                GraphLayoutChanged = true;
                OnPropertyChanged();
            }
        }

        public bool HasChildGroups => MyGraphBase.Group.HasGroups();
        /// <summary>
        /// Rebuilt from the current graph nodes on every access, so it reflects groups added or
        /// removed since the last read.
        /// </summary>
        private List<GroupNodeTag> GroupNodeTags => MyGraphBase.ItsGraphVM.Nodes
            .Select(n => n.Tag).OfType<GroupNodeTag>().ToList();


        /// <summary>
        /// With a selected group, this returns that group's opacity. Otherwise it returns the
        /// average over all group nodes, or 1 when there are none, and the result is multiplied by
        /// 100. For example, groups at 0.4 and 0.8 with none selected read as 60.
        /// </summary>
        public double GroupOpacity
        {
            get => (SelectedGroupNodeTag != null
                ? SelectedGroupNodeTag.Opacity
                : GroupNodeTags.Count > 0
                    ? GroupNodeTags.Average(gnt => gnt.Opacity)
                    : 1) * 100;
            set
            {
                // Converts the percentage back to a fraction. With no group selected, setting 50
                // writes 0.5 to every group node and overwrites their individual values.
                value /= 100;
                if (SelectedGroupNodeTag != null)
                {
                    SelectedGroupNodeTag.Opacity = value;
                }
                else
                {
                    foreach (var gnt in GroupNodeTags)
                        gnt.Opacity = value;
                }
                // Forces a repaint so the new opacity shows. It is skipped when no graph control
                // exists yet.
                MyGraphBase.ItsGraphControl?.Invalidate();
                GraphLayoutChanged = true;
                OnPropertyChanged();
            }
        }

        private GroupNodeTag SelectedGroupNodeTag
        {
            get => selectedGroupNodeTag;
            set
            {
                // Skips raising a GroupOpacity change when the same group is clicked again.
                if (Equals(SelectedGroupNodeTag, value))
                    return;

                selectedGroupNodeTag = value;
                // GroupOpacity depends on which group is selected, so the binding must read it
                // again.
                OnPropertyChanged(nameof(GroupOpacity));
            }
        }

        public bool GridEnabled
        {
            get => gridEnabled;
            set
            {
                // Only enabling is blocked in expert mode. Disabling always goes through, and
                // ToggleExpertExpertMode relies on that.
                if (value && ExpertExpertModeEnabled)
                {
                    DXMessageBox.Show(GridDisabledText, GridDisabledCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    return;
                }

                gridEnabled = value;

                // The grid visual and snap context exist only after ConfigureInteraction; before
                // that only the field is stored.
                if (gridCreator != null)
                {
                    gridCreator.Visible = value;
                    MyGraphBase.ItsGraphControl?.Invalidate();
                }

                if (snapContext != null)
                {
                    snapContext.Enabled = value;
                }

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Passes through to MyGraphBase and adds change notification. The selection and view mode
        /// commands set it.
        /// </summary>
        public bool LocalSelectionIsChecked
        {
            get => MyGraphBase.SelectionIsChecked;
            set
            {
                MyGraphBase.SelectionIsChecked = value;
                OnPropertyChanged();
            }
        }
        public bool LocalViewIsChecked
        {
            get => MyGraphBase.ViewIsChecked;
            set
            {
                MyGraphBase.ViewIsChecked = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs when MyGraphBase raises InitGraphModelDone. It attaches the editor input mode and
        /// the grid visual to the control, drops undo entries recorded while loading, and fits the
        /// view. Any exception is shown in a message box and logged, so it does not propagate.
        /// </summary>
        private void Graph_InitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                MyGraphBase.ItsGraphControl.InputModes.Add(MyGraphBase.EditorInputMode);
                // Placed in the background group so the grid draws behind the graph items.
                MyGraphBase.ItsGraphControl.Add(gridCreator, CanvasObjectDescriptor.Instance, MyGraphBase.ItsGraphControl.BackgroundGroup);
                ClearUndoEngine();
                MyGraphBase.FitCommand.Execute(null);
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(System.Windows.Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
                Logging.LogException(ex, KnownTracer.GUI);
            }
        }

        /// <summary>
        /// A click on any item counts as a layout change and selects that item's group tag. For a
        /// non-group item the cast yields null, which clears the group selection.
        /// </summary>
        private void EditorInputMode_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
        {
            GraphLayoutChanged = true;
            itemClicked = true;
            SelectedGroupNodeTag = e.Item.Tag as GroupNodeTag;
        }

        /// <summary>
        /// Remembers an item click so that the next canvas click also marks the layout as changed
        /// and then resets the flag.
        /// </summary>
        private bool itemClicked;

        private void EditorInputMode_CanvasClicked(object sender, ClickEventArgs e)
        {
            if (itemClicked)
            {
                GraphLayoutChanged = true;
                itemClicked = false;
            }
            // A click on empty canvas always ends the group selection, so GroupOpacity falls back
            // to covering all groups.
            SelectedGroupNodeTag = null;
        }

        private void EditorInputMode_BendCreated(object sender, ItemEventArgs<IBend> e)
        {
            GraphLayoutChanged = true;
        }

        #endregion

        #region Commands

        private System.Windows.Input.ICommand deleteBendCommand;

        public System.Windows.Input.ICommand DeleteBendCommand
        {
            get
            {
                // Commands are created on first access and cached, so every binding shares one
                // instance. The other commands below follow the same pattern.
                return deleteBendCommand ?? (deleteBendCommand = new RelayCommand(DeleteBend, () => { return CanDeleteBend; }));
            }
        }

        /// <summary>
        /// Enabled only when at least one bend is selected. The null-conditional chain yields false
        /// instead of throwing before the control exists.
        /// </summary>
        private bool CanDeleteBend => MyGraphBase?.ItsGraphControl?.Selection.SelectedBends.Any() == true;

        private void DeleteBend()
        {
            // Works on a copy of the selection so that removing bends does not change the sequence
            // being enumerated.
            foreach (var bend in MyGraphBase.ItsGraphControl.Selection.SelectedBends.ToList())
            {
                MyGraphBase.ItsGraphVM.Remove(bend);
                GraphLayoutChanged = true;
            }
        }

        private System.Windows.Input.ICommand saveViewCommand;

        public System.Windows.Input.ICommand SaveViewCommand
        {
            get
            {
                // The command path always asks for confirmation, unlike AutoSaveView.
                return saveViewCommand ?? (saveViewCommand = new RelayCommand(() => SaveView(askConfirmation: true),
                    () => { return CanSaveView; }));
            }
        }
        /// <summary>
        /// Requires a non-blank layout name and unsaved changes.
        /// </summary>
        private bool CanSaveView => !string.IsNullOrWhiteSpace(MyGraphBase.LayoutName) && GraphChanged;

        /// <summary>
        /// Saves the view without asking confirmation and without showing a result message.
        /// </summary>
        public void AutoSaveView()
        {
            // SaveView checks expert mode before anything else, so in that mode even this silent
            // save shows the blocking message.
            SaveView(false, false);
        }

        /// <summary>
        /// Saves the view, optionally showing a confirmation and a result message.
        /// </summary>
        public void SaveView(bool askConfirmation = false, bool showResultMessage = true)
        {
            // Order matters here. Expert mode blocks first, then an unchanged graph returns
            // silently, then the optional Yes/No prompt runs, and only after all three is
            // MyGraphBase asked to save.
            if (ExpertExpertModeEnabled)
            {
                DXMessageBox.Show(SaveDisabledText, SaveDisabledCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            if (!GraphChanged)
                return;

            if (askConfirmation && DXMessageBox.Show(GuiTranslation.Translate("CVSaveLayoutText", ModuleType.MainApp), GuiTranslation.Translate("CVSaveLayoutTitle", ModuleType.MainApp), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) != System.Windows.MessageBoxResult.Yes)
                return;

            // Both flags are reset only on success, so a failed save keeps the graph marked as
            // changed and SaveViewCommand stays enabled.
            if (MyGraphBase.SaveView(false))
            {
                if (showResultMessage)
                    DXMessageBox.Show(GuiTranslation.Translate("CVSaveViewSuccessTooltip", ModuleType.MainApp), GuiTranslation.Translate("CVSaveViewSuccessTitleText", ModuleType.MainApp), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                GraphLayoutChanged = false;
                GraphCompositionChanged = false;
            }
            else
            {
                if (showResultMessage)
                    DXMessageBox.Show(GuiTranslation.Translate("CVSaveViewFailureTooltip", ModuleType.MainApp), GuiTranslation.Translate("CVSaveViewFailureTitleText", ModuleType.MainApp), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }


        private System.Windows.Input.ICommand undoViewCommand;

        public System.Windows.Input.ICommand UndoViewCommand
        {
            get
            {
                return undoViewCommand ?? (undoViewCommand = new RelayCommand(() => CheckUndo(),
                    () => { return CanUndoView; }));
            }
        }
        /// <summary>
        /// Enablement reads the undo engine directly, while execution goes through the graph
        /// control.
        /// </summary>
        private bool CanUndoView => undoEngine != null && undoEngine.CanUndo();

        /// <summary>
        /// After an undo the layout is always marked changed, even when the undo returns to the
        /// saved state.
        /// </summary>
        private void CheckUndo()
        {
            if (ExpertExpertModeEnabled)
            {
                DXMessageBox.Show(UndoDisabledText, UndoDisabledCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            // Does nothing when no graph control is attached yet.
            if (MyGraphBase.ItsGraphControl != null)
            {
                MyGraphBase.ItsGraphControl.Undo();
                GraphLayoutChanged = true;
            }
        }

        private System.Windows.Input.ICommand redoViewCommand;

        public System.Windows.Input.ICommand RedoViewCommand
        {
            get
            {
                return redoViewCommand ?? (redoViewCommand = new RelayCommand(() => CheckRedo(),
                    () => { return CanRedoView; }));
            }
        }
        private bool CanRedoView => undoEngine != null && undoEngine.CanRedo();

        private void CheckRedo()
        {
            if (ExpertExpertModeEnabled)
            {
                DXMessageBox.Show(RedoDisabledText, RedoDisabledCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            if (MyGraphBase.ItsGraphControl != null)
            {
                MyGraphBase.ItsGraphControl.Redo();
                GraphLayoutChanged = true;
            }
        }

        private System.Windows.Input.ICommand extendSelectionCommand;
        private const string ExtendSelectionDisabledCaption = "Extend Selection disabled!";
        private const string ExtendSelectionDisabledText = "What's a few extra clicks to an 'Expert Expert' user?";

        public System.Windows.Input.ICommand ExtendSelectionCommand
        {
            get
            {
                return extendSelectionCommand ?? (extendSelectionCommand = new RelayCommand(
                    () => ExtendSelection(),
                    () => { return CanExtendSelection; }));
            }
        }
        private bool CanExtendSelection => MyGraphBase?.ItsGraphControl?.Selection.SelectedNodes.Any() == true;

        /// <summary>
        /// Grows the selection to every node and edge owner reachable through edges from the
        /// selected nodes.
        /// </summary>
        private void ExtendSelection()
        {
            if (ExpertExpertModeEnabled)
            {
                DXMessageBox.Show(ExtendSelectionDisabledText, ExtendSelectionDisabledCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            var selectedNodes = MyGraphBase.ItsGraphControl.Selection.SelectedNodes;
            if (selectedNodes.Count == 0)
            {
                return;
            }

            // The list also serves as a work queue. The loop re-reads Count, so owners added
            // during the scan are scanned too, which yields the whole connected part of the graph.
            // For example, with A selected and edges A-B and B-C, scanning A adds B, scanning B
            // adds C, and all three end up selected.
            var portOwners = new List<IPortOwner>(selectedNodes);
            for (int i = 0; i < portOwners.Count; i++)
            {
                foreach (IEdge edge in MyGraphBase.ItsGraphVM.EdgesAt(portOwners[i]))
                {
                    IPortOwner source = edge.SourcePort.Owner;
                    IPortOwner target = edge.TargetPort.Owner;
                    // Contains keeps each owner in the list once, which also stops the scan from
                    // looping forever on cycles.
                    if (!portOwners.Contains(source))
                    {
                        portOwners.Add(source);
                    }
                    if (!portOwners.Contains(target))
                    {
                        portOwners.Add(target);
                    }
                }
            }

            foreach (IPortOwner po in portOwners)
            {
                // Each collected IPortOwner is cast to IModelItem so it can be passed to
                // SetSelected.
                var n = (IModelItem)po;
                MyGraphBase.ItsGraphControl.Selection.SetSelected(n, true);
            }
        }

        /// <summary>
        /// Uses the selected nodes when any are selected, otherwise all nodes. Hierarchy nodes are
        /// dropped unless includeHierarchyNodes is true.
        /// </summary>
        private ICollection<INode> GetNodesToLayout(bool includeHierarchyNodes)
        {
            IEnumerable<INode> selected = MyGraphBase.ItsGraphControl.Selection.SelectedNodes;
            IEnumerable<INode> nodes = selected.Any() ? selected : MyGraphBase.ItsGraphVM.Nodes;
            if (!includeHierarchyNodes)
            {
                nodes = nodes.Where(n => !(n.Tag is HierarchyNodeTag));
            }
            return nodes.ToList();
        }

        /// <summary>
        /// Returns hierarchy nodes that are either in the given set or have an incoming edge whose
        /// source node is in it. For example, laying out a selected node A picks up hierarchy node
        /// H when an edge runs from A to H, but not when it runs from H to A.
        /// </summary>
        private ICollection<INode> GetHierarchyNodesConnectedTo(ICollection<INode> nodes)
        {
            return MyGraphBase.ItsGraphVM.Nodes.Where(n =>
                n.Tag is HierarchyNodeTag &&
                (nodes.Contains(n) || MyGraphBase.ItsGraphVM.InEdgesAt(n).Any(e => nodes.Contains(e.GetSourceNode())))).ToList();
        }

        /// <summary>
        /// Collects the selected edges, the edges that own selected bends, and every edge touching
        /// a selected node, without duplicates. If this yields nothing, all edges of the graph are
        /// used.
        /// </summary>
        private ICollection<IEdge> GetEdgesToLayout()
        {
            var selected = MyGraphBase.ItsGraphControl.Selection.SelectedEdges;
            var selectedBendOwners = MyGraphBase.ItsGraphControl.Selection.SelectedBends.Select(b => b.Owner);
            var selectedNodeEdges = MyGraphBase.ItsGraphControl.Selection.SelectedNodes.SelectMany(n => MyGraphBase.ItsGraphVM.EdgesAt(n));
            var selectedEdges = selected.Union(selectedBendOwners).Union(selectedNodeEdges).Distinct();
            var edges = selectedEdges.Any() ? selectedEdges : MyGraphBase.ItsGraphVM.Edges;
            return edges.ToList();
        }

        private System.Windows.Input.ICommand orthoLayoutGraphCommand;

        public System.Windows.Input.ICommand OrthoLayoutGraphCommand
        {
            get
            {
                return orthoLayoutGraphCommand ?? (orthoLayoutGraphCommand = new RelayCommand(ExecuteOrthoLayout));
            }
        }

        private void ExecuteOrthoLayout()
        {
            if (ExpertExpertModeEnabled)
            {
                DXMessageBox.Show(LayoutDisabledText, LayoutDisabledCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            // Each layout command clears this flag before running, so none of them asks for the
            // graph bounds to be fitted afterwards.
            layoutConfig.FitGraphBoundsAfterLayout = false;
            // Regular nodes exclude hierarchy nodes, but the hierarchy set is computed from the
            // list that includes them. A selected hierarchy node is therefore passed even when no
            // edge from the selection enters it.
            layoutConfig.DoItsLayoutOrtho(
                GetNodesToLayout(false),
                GetHierarchyNodesConnectedTo(GetNodesToLayout(true)),
                300);
            // Marked as changed without comparing positions, so a layout that moves nothing still
            // enables saving.
            GraphLayoutChanged = true;
        }

        private System.Windows.Input.ICommand circleLayoutGraphCommand;

        public System.Windows.Input.ICommand CircleLayoutGraphCommand
        {
            get
            {
                return circleLayoutGraphCommand ?? (circleLayoutGraphCommand = new RelayCommand(ExecuteCircleLayout));
            }
        }
        private void ExecuteCircleLayout()
        {
            if (ExpertExpertModeEnabled)
            {
                DXMessageBox.Show(LayoutDisabledText, LayoutDisabledCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            layoutConfig.FitGraphBoundsAfterLayout = false;
            layoutConfig.DoItsLayoutCircle(
                GetNodesToLayout(false),
                GetHierarchyNodesConnectedTo(GetNodesToLayout(true)),
                300, 50);
            GraphLayoutChanged = true;
        }

        private System.Windows.Input.ICommand organicLayoutGraphCommand;

        public System.Windows.Input.ICommand OrganicLayoutGraphCommand
        {
            get
            {
                return organicLayoutGraphCommand ?? (organicLayoutGraphCommand = new RelayCommand(ExecuteOrganicLayout));
            }
        }

        private void ExecuteOrganicLayout()
        {
            if (ExpertExpertModeEnabled)
            {
                DXMessageBox.Show(LayoutDisabledText, LayoutDisabledCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            layoutConfig.FitGraphBoundsAfterLayout = false;
            layoutConfig.DoItsLayoutOrganic(
                GetNodesToLayout(false),
                GetHierarchyNodesConnectedTo(GetNodesToLayout(true)),
                300, 50);
            GraphLayoutChanged = true;
        }

        private System.Windows.Input.ICommand hierarchyNodesLayoutGraphCommand;

        public System.Windows.Input.ICommand HierarchyNodesLayoutGraphCommand
        {
            get
            {
                // Disabled when no node carries a HierarchyNodeTag.
                return hierarchyNodesLayoutGraphCommand ?? (hierarchyNodesLayoutGraphCommand = new RelayCommand(
                    () => ExecuteHierarchyNodesLayout(),
                    () => { return GraphHasHierarchyNodes; }));
            }
        }

        private bool GraphHasHierarchyNodes => MyGraphBase.ItsGraphVM.Nodes.Any(n => n.Tag is HierarchyNodeTag);

        private void ExecuteHierarchyNodesLayout()
        {
            if (ExpertExpertModeEnabled)
            {
                DXMessageBox.Show(LayoutDisabledText, LayoutDisabledCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            layoutConfig.FitGraphBoundsAfterLayout = false;
            // Lays out only the hierarchy nodes tied to the selection, or to all nodes when
            // nothing is selected.
            layoutConfig.DoItsLayoutHierarchyNodes(
                GetHierarchyNodesConnectedTo(GetNodesToLayout(true)),
                300);
            GraphLayoutChanged = true;
        }

        private System.Windows.Input.ICommand directEdgeLayoutGraphCommand;

        public System.Windows.Input.ICommand DirectEdgeLayoutGraphCommand
        {
            get
            {
                return directEdgeLayoutGraphCommand ?? (directEdgeLayoutGraphCommand = new RelayCommand(ExecuteDirectEdgeLayout));
            }
        }
        private void ExecuteDirectEdgeLayout()
        {
            if (ExpertExpertModeEnabled)
            {
                DXMessageBox.Show(LayoutDisabledText, LayoutDisabledCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            layoutConfig.FitGraphBoundsAfterLayout = false;
            // Edge layouts work on GetEdgesToLayout, so selecting a node re-routes every edge
            // attached to it.
            layoutConfig.DoItsLayoutDirectEdge(GetEdgesToLayout(), 300);
            GraphLayoutChanged = true;
        }

        private System.Windows.Input.ICommand orthoEdgeLayoutGraphCommand;

        public System.Windows.Input.ICommand OrthoEdgeLayoutGraphCommand
        {
            get
            {
                return orthoEdgeLayoutGraphCommand ?? (orthoEdgeLayoutGraphCommand = new RelayCommand(ExecuteOrthoEdgeLayout));
            }
        }
        private void ExecuteOrthoEdgeLayout()
        {
            if (ExpertExpertModeEnabled)
            {
                DXMessageBox.Show(LayoutDisabledText, LayoutDisabledCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            layoutConfig.FitGraphBoundsAfterLayout = false;
            layoutConfig.DoItsLayoutOrthoEdge(GetEdgesToLayout(), 300);
            GraphLayoutChanged = true;
        }

        private System.Windows.Input.ICommand organicEdgeLayoutGraphCommand;

        public System.Windows.Input.ICommand OrganicEdgeLayoutGraphCommand
        {
            get
            {
                return organicEdgeLayoutGraphCommand ?? (organicEdgeLayoutGraphCommand = new RelayCommand(ExecuteOrganicEdgeLayout));
            }
        }

        private void ExecuteOrganicEdgeLayout()
        {
            if (ExpertExpertModeEnabled)
            {
                DXMessageBox.Show(LayoutDisabledText, LayoutDisabledCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            layoutConfig.FitGraphBoundsAfterLayout = false;
            layoutConfig.DoItsLayoutOrganicEdge(GetEdgesToLayout(), 300);
            GraphLayoutChanged = true;
        }

        private System.Windows.Input.ICommand parallelEdgeLayoutGraphCommand;

        public System.Windows.Input.ICommand ParallelEdgeLayoutGraphCommand
        {
            get
            {
                return parallelEdgeLayoutGraphCommand ?? (parallelEdgeLayoutGraphCommand = new RelayCommand(ExecuteParallelEdgeLayout));
            }
        }
        private void ExecuteParallelEdgeLayout()
        {
            if (ExpertExpertModeEnabled)
            {
                DXMessageBox.Show(LayoutDisabledText, LayoutDisabledCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            layoutConfig.FitGraphBoundsAfterLayout = false;
            layoutConfig.DoItsLayoutParallelEdge(GetEdgesToLayout(), 300);
            GraphLayoutChanged = true;
        }

        private System.Windows.Input.ICommand increaseBackgroundCommand;

        public System.Windows.Input.ICommand IncreaseBackgroundCommand
        {
            get
            {
                // The scaling buttons are enabled only while MyGraphBase reports background data.
                return increaseBackgroundCommand ?? (increaseBackgroundCommand = new RelayCommand(
                    () => IncreaseBackground(),
                    () => { return MyGraphBase.HasBackgroundData; }));
            }
        }
        private void IncreaseBackground()
        {
            // Steps the scale by one per click; no range check happens here.
            MyGraphBase.BackgroundScale++;
            GraphLayoutChanged = true;
        }

        private System.Windows.Input.ICommand decreaseBackgroundCommand;

        public System.Windows.Input.ICommand DecreaseBackgroundCommand
        {
            get
            {
                return decreaseBackgroundCommand ?? (decreaseBackgroundCommand = new RelayCommand(
                    () => DecreaseBackground(),
                    () => { return MyGraphBase.HasBackgroundData; }));
            }
        }
        private void DecreaseBackground()
        {
            MyGraphBase.BackgroundScale--;
            GraphLayoutChanged = true;
        }

        #region SelectionMode / ViewMode


        private System.Windows.Input.ICommand selectionModeCommand;
        public System.Windows.Input.ICommand SelectionModeCommand
        {
            get { return selectionModeCommand ?? (selectionModeCommand = new RelayCommand(SelectionModeCommandExecute)); }
        }

        /// <summary>
        /// Selection mode enables marquee selection on the editor and blocks edge and bend
        /// creation. Labels and ports also become movable and marquee-selectable alongside nodes,
        /// edges and bends. Viewport dragging on the viewer is switched off.
        /// </summary>
        private void SelectionModeCommandExecute()
        {
            LocalViewIsChecked = false;
            LocalSelectionIsChecked = true;

            MyGraphBase.ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            MyGraphBase.ViewerInputMode.MoveViewportInputMode.Enabled = false;

            MyGraphBase.EditorInputMode.MarqueeSelectionInputMode.Enabled = true;
            MyGraphBase.EditorInputMode.EdgeCreationAllowed = false;
            MyGraphBase.EditorInputMode.BendCreationAllowed = false;
            MyGraphBase.EditorInputMode.MarqueeSelectableItems = GraphItemTypes.Node | GraphItemTypes.Edge | GraphItemTypes.Label | GraphItemTypes.Port | GraphItemTypes.Bend;
            MyGraphBase.EditorInputMode.ClickableItems = GraphItemTypes.Node | GraphItemTypes.Edge | GraphItemTypes.Bend;
            MyGraphBase.EditorInputMode.SelectableItems = GraphItemTypes.Node | GraphItemTypes.Edge | GraphItemTypes.Bend;
            MyGraphBase.EditorInputMode.MovableItems = GraphItemTypes.Node | GraphItemTypes.Edge | GraphItemTypes.Label | GraphItemTypes.Port | GraphItemTypes.Bend;
        }

        private System.Windows.Input.ICommand viewModeCommand;
        public System.Windows.Input.ICommand ViewModeCommand
        {
            get { return viewModeCommand ?? (viewModeCommand = new RelayCommand(ViewModeCommandExecute)); }
        }

        /// <summary>
        /// View mode turns on viewport moving on the viewer and marquee selection off. Only nodes
        /// and bends are movable, and bend creation is allowed. ConfigureInteraction also applies
        /// this as the starting mode.
        /// </summary>
        private void ViewModeCommandExecute()
        {
            LocalViewIsChecked = true;
            LocalSelectionIsChecked = false;

            MyGraphBase.ViewerInputMode.MarqueeSelectionInputMode.Enabled = false;
            MyGraphBase.ViewerInputMode.MoveViewportInputMode.Enabled = true;

            MyGraphBase.EditorInputMode.MarqueeSelectionInputMode.Enabled = false;
            MyGraphBase.EditorInputMode.ClickableItems = GraphItemTypes.Node | GraphItemTypes.Edge | GraphItemTypes.Bend;
            MyGraphBase.EditorInputMode.SelectableItems = GraphItemTypes.Node | GraphItemTypes.Edge | GraphItemTypes.Bend;
            MyGraphBase.EditorInputMode.MovableItems = GraphItemTypes.Node | GraphItemTypes.Bend;
            MyGraphBase.EditorInputMode.BendCreationAllowed = true;
        }
        #endregion

        #region ExpertExpertMode

        /// <summary>
        /// Raises change notifications so bound views update. The private setter is reached only
        /// through ToggleExpertExpertMode.
        /// </summary>
        public bool ExpertExpertModeEnabled
        {
            get => expertExpertModeEnabled;
            private set
            {
                expertExpertModeEnabled = value;
                OnPropertyChanged();
            }
        }
        private bool expertExpertModeEnabled;
        private const string SaveDisabledCaption = "Saving disabled!";
        private const string SaveDisabledText = "An 'Expert Expert' user can easily recreate layouts when he needs them.";
        private const string UndoDisabledCaption = "Undo disabled!";
        private const string UndoDisabledText = "An 'Expert Expert' user makes no mistakes and doesn't need undo functionality.";
        private const string RedoDisabledCaption = "Redo disabled!";
        private const string RedoDisabledText = "An 'Expert Expert' user doesn't need redo functionality. He never made a mistake in the first place.";
        private const string LayoutDisabledCaption = "Do it yourself!";
        private const string LayoutDisabledText = "An 'Expert Expert' user doesn't need automatic tools and can layout graphs himself. Have fun dragging nodes around!";
        private const string GridDisabledCaption = "Grid disabled!";
        private const string GridDisabledText = "An 'Expert Expert' user has pixel perfect vision and doesn't need a grid.";

        private System.Windows.Input.ICommand toggleExpertExpertModeCommand;

        public System.Windows.Input.ICommand ToggleExpertExpertModeCommand
        {
            get
            {
                return toggleExpertExpertModeCommand ?? (toggleExpertExpertModeCommand = new RelayCommand(
                    () => ToggleExpertExpertMode(),
                    () => { return CanToggleExpertExpertMode; }));
            }
        }
        /// <summary>
        /// The toggle is available only while the layout name equals "Expert Expert", compared
        /// case-insensitively.
        /// </summary>
        private bool CanToggleExpertExpertMode => MyGraphBase != null && string.Equals(MyGraphBase.LayoutName, "Expert Expert", StringComparison.OrdinalIgnoreCase);

        private void ToggleExpertExpertMode()
        {
            // Each direction needs OK in a confirmation box; Cancel leaves the mode unchanged.
            if (ExpertExpertModeEnabled)
            {
                if (DXMessageBox.Show("Are you sure you want to disable 'Expert Expert' mode for now and come back when you're more expert?", "Disable 'Expert Expert' mode?",
                        System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.OK)
                    ExpertExpertModeEnabled = false;
            }
            else
            {
                if (DXMessageBox.Show("Are you sure you want to enable 'Expert Expert' mode? Are you expert enough?", "Enable 'Expert Expert' mode?",
                        System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.OK)
                {
                    ExpertExpertModeEnabled = true;
                    // Set after the mode is on. Since turning the grid off is never blocked, the
                    // grid and snapping end up disabled.
                    GridEnabled = false;
                }
            }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Sets up editing: it starts in view mode, fetches the undo engine, builds the grid and
        /// snapping, and hooks the editor events. Init calls it before the graph is filled.
        /// </summary>
        private void ConfigureInteraction()
        {
            ViewModeCommandExecute();

            // Null when the graph supplies no UndoEngine. CanUndoView, CanRedoView and
            // ClearUndoEngine check for that.
            undoEngine = MyGraphBase.ItsGraphVM.Get<UndoEngine>();

            GridInfo grid = new GridInfo()
            {
                HorizontalSpacing = 50,
                VerticalSpacing = 50
            };
            gridCreator = new GridVisualCreator(grid);
            snapContext = new GraphSnapContext()
            {
                NodeGridConstraintProvider = new SimpleGridConstraintProvider<INode>(grid),
                BendGridConstraintProvider = new SimpleGridConstraintProvider<IBend>(grid),
                GridSnapType = GridSnapType.GridPoints
            };
            // Init later sets GridEnabled to false, which disables this context and hides the grid
            // until the user enables it.
            MyGraphBase.EditorInputMode.SnapContext = snapContext;

            MyGraphBase.EditorInputMode.ItemClicked += EditorInputMode_ItemClicked;
            MyGraphBase.EditorInputMode.CanvasClicked += EditorInputMode_CanvasClicked;
            MyGraphBase.EditorInputMode.CreateBendInputMode.BendCreated += EditorInputMode_BendCreated;
            MyGraphBase.EditorInputMode.MultiSelectionFinished += EditorInputMode_OnMultiSelectionFinished;
            
            // A custom reparent handler is installed. After a reparent,
            // EditorInputMode_NodeReparented records the new group membership.
            MyGraphBase.EditorInputMode.ReparentNodeHandler = new MyReparentNodeHandler();
            MyGraphBase.EditorInputMode.NodeReparented += EditorInputMode_NodeReparented;
        }

        private void EditorInputMode_OnMultiSelectionFinished(object sender, EventArgs e)
        {
            // A marquee that selected nothing is not counted as a change.
            if (MyGraphBase.ItsGraphControl.Selection.Any())
                GraphLayoutChanged = true;
        }

        /// <summary>
        /// Only a network node placed into a group node produces a NodeInGroup; other reparent
        /// cases are ignored. AddNodeInGroupCommand is assigned from outside and must be set before
        /// this runs.
        /// </summary>
        private void EditorInputMode_NodeReparented(object sender, HierarchyEventArgs<INode> e)
        {
            var node = e.Item.Tag as NetworkNodeTag;
            var group = e.NewParent.Tag as GroupNodeTag;
            if (group != null && node != null)
            {
                var newNodeInGroup = new NodeInGroup(node.ItsElement, group.ItsGroupNode);
                this.AddNodeInGroupCommand.Execute(newNodeInGroup);
            }
        }

        public override void Init(GroupNode group)
        {
            // MyGraphBase is assigned before base.Init(group) runs. For this graph, undo is
            // enabled and folding is disabled.
            MyGraphBase = new MyGroupGraphBaseVM(group, DllInfo.EnumInfoFor.eConfigLayout, foldingEnabled: false, undoEnabled: true)
            {
                SameGraphControlOnReload = false,
                LayoutAndSaveNewElementsOnReload = true
            };
            base.Init(group);

            // Group nodes keep their bounds instead of being resized automatically around their
            // children.
            MyGraphBase.ItsGroupedGraph.AutoAdjustGroupNodeBounds = false;

            var nodeDecorator = MyGraphBase.ItsGraphVM.GetDecorator().NodeDecorator;
            // Only group nodes keep their resize handles; every other node gets a provider that
            // offers none.
            nodeDecorator.ReshapeHandleProviderDecorator.SetImplementationWrapper((node, delegateHandler) => NodeReshapeHandleProvider(node, delegateHandler));
            // Every node gets a GroupSizeConstraintProvider, whatever its tag.
            nodeDecorator.SizeConstraintProviderDecorator.SetImplementationWrapper((node, delegateHandler) => new GroupSizeConstraintProvider());

            layoutConfig = new LayoutConfig(MyGraphBase);


            // Subscribed before the graph is filled, so the control setup runs when the model
            // reports it is ready.
            MyGraphBase.InitGraphModelDone += Graph_InitGraphModelDone;

            ConfigureInteraction();

            FillGroupInGraph(false);

            // Called after ConfigureInteraction so that the grid visual and snap context already
            // exist and are actually hidden and disabled.
            GridEnabled = false;

            // Filling the graph may have recorded undo entries. Clearing them makes the loaded
            // state the oldest undo point.
            ClearUndoEngine();
        }

        /// <summary>
        /// Wrapper used by the node decorator: group nodes keep the default handles, and other
        /// nodes cannot be reshaped.
        /// </summary>
        private static IReshapeHandleProvider NodeReshapeHandleProvider(INode node, IReshapeHandleProvider delegateHandler)
        {
            if (node.Tag is GroupNodeTag)
            {
                return delegateHandler;
            }
            return new NoReshapeHandleProvider();
        }

        private System.Windows.Input.ICommand addNodeInGroupCommand;

        public System.Windows.Input.ICommand AddNodeInGroupCommand
        {
            get { return addNodeInGroupCommand; }
            set { addNodeInGroupCommand = value; }
        }

        /// <summary>
        /// Actualize Background and change background if needed
        /// </summary>
        public void SetBackground(byte[] backgroundImageByteArray)
        {
            // Returns early when there is neither a new image nor a current one. Passing null
            // while an image exists still goes on to MyGraphBase.SetBackground with null.
            if (backgroundImageByteArray == null && MyGraphBase.CurrentBackgroundImageByteArray == null)
            {
                // Both Arrays are null, no background to set
                return;
            }

            MyGraphBase.SetBackground(backgroundImageByteArray);
            GraphLayoutChanged = true;

            // Background changes are saved at once, without prompts or result messages.
            AutoSaveView();
        }

        /// <summary>
        /// Set the Background Opacity to the default value
        /// </summary>
        public void SetDefaultBackgroundOpacity()
        {
            // Goes through the percentage property, so 100 stores 1 and marks the layout changed.
            BackgroundOpacity = 100;
        }


        public void GraphAddElement(IElement element)
        {
            // Only a true result from MyGraphBase marks the composition as changed, which also
            // clears the undo history. The add and delete methods below follow the same rule.
            if (((IMyGraphBase)MyGraphBase).GraphAddElement(element))
                GraphCompositionChanged = true;
        }

        public void GraphRemoveElement(IElement element)
        {
            if (MyGraphBase.GraphRemoveElement(element))
                GraphCompositionChanged = true;
        }

        public void AddGroupAndItsLinksToGraph(GroupNode group)
        {
            if (MyGraphBase.AddGroupAndItsLinksToGraph(group))
                GraphCompositionChanged = true;
            // Raised whatever the result, because the set of group nodes behind the averaged
            // GroupOpacity may have changed.
            OnPropertyChanged(nameof(GroupOpacity));
        }

        public void DeleteGroupAndItsLinksFromGraph(GroupNode group)
        {
            if (MyGraphBase.DeleteGroupAndItsLinksFromGraph(group))
                GraphCompositionChanged = true;
            OnPropertyChanged(nameof(GroupOpacity));
        }

        public void AddNodeAndItsLinksToGraph(IElement node)
        {
            if (MyGraphBase.AddNodeAndItsLinksToGraph(node))
                GraphCompositionChanged = true;
        }

        public void DeleteNodeAndItsLinksFromGraph(IElement node)
        {
            if (MyGraphBase.DeleteNodeAndItsLinksFromGraph(node))
                GraphCompositionChanged = true;
        }

        /// <summary>
        /// Does nothing when the graph supplies no undo engine.
        /// </summary>
        private void ClearUndoEngine()
        {
            if (undoEngine == null)
            {
                return;
            }

            undoEngine.Clear();
        }

        #endregion
    }
}
