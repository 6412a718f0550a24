/*
 * Builds and maintains the displayed graph for one group. The constructor creates the label model
 * and style for external edges and subscribes to the layout service's GraphLayoutChanged event.
 * The MyGraphBase setter moves the EdgeCreated subscription to the newly assigned graph VM.
 * FillGroupInGraph adds child groups, nodes and configured links through GraphAddElement, then
 * redraws and lays out. Each new edge whose tagged element is external is disabled and given a
 * label. A layout change for this graph's layout name triggers a redraw, marshalled onto the UI
 * dispatcher thread when needed.
 */
using System;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.EvveLia
{
    public abstract class CommonGroupGraphVM : BaseControl, ICommonGroupGraphVM
    {
        #region private readonly

        /// <summary>
        /// Assign through MyGraphBase so the EdgeCreated handler moves with the graph VM; assigning
        /// the field directly would leave the handler attached to the old graph.
        /// </summary>
        private IMyGroupGraphBase myGraphBase;

        // External label
        private RotatedSliderEdgeLabelModel edgeLabelModel;
        private ILabelStyle edgeExternalLabelStyle;

        /// <summary>
        /// Read through Statics.ItsIModel on each access rather than stored; the constructor
        /// subscribes through it and OnDispose unsubscribes through it.
        /// </summary>
        private static IGraphsLayoutService GraphsLayoutService => Statics.ItsIModel.GraphsLayoutService;

        #endregion

        #region public

        public IMyGroupGraphBase MyGraphBase
        {
            get => myGraphBase;
            set
            {
                // Unhook from the old graph VM before swapping, so edges created in a replaced
                // graph no longer reach this instance; a null graph or null ItsGraphVM skips the
                // step.
                if (MyGraphBase?.ItsGraphVM != null)
                    MyGraphBase.ItsGraphVM.EdgeCreated -= OnEdgeCreatedInGraph;

                myGraphBase = value;

                if (MyGraphBase?.ItsGraphVM != null)
                    MyGraphBase.ItsGraphVM.EdgeCreated += OnEdgeCreatedInGraph;

                OnPropertyChanged();
            }
        }

        #endregion

        #region ctor

        /// <summary>
        /// Styles are built before the subscription, so a layout event never finds the label fields
        /// unset.
        /// </summary>
        public CommonGroupGraphVM()
        {
            // Init styles
            InitGraphStyles();

            // Add events
            GraphsLayoutService.GraphLayoutChanged += OnGraphLayoutChanged;
        }

        /// <summary>
        /// Initialize the styles
        /// </summary>
        private void InitGraphStyles()
        {
            // *******************************
            // External Edge Labels
            // *******************************

            edgeLabelModel = new RotatedSliderEdgeLabelModel(0.0, 0, false, true);

            edgeExternalLabelStyle = new MyCloudLabelStyle(new SizeD(20,20));
        }

        /// <summary>
        /// Fill the current group with nodes and links
        /// </summary>
        protected void FillGroupInGraph(bool showAlarmStates)
        {
            // A null Group leaves the graph empty and skips the redraw. Child groups and nodes are
            // added before links, so links are added after this group's elements are already in
            // the graph.
            GroupNode group = myGraphBase.Group;
            if (group == null)
                return;

            foreach (GroupNode g in group.GetGroups())
                CreateGroupNode(g, showAlarmStates);

            foreach (IElement element in group.GetNodes())
                CreateNode(element, showAlarmStates);

            // fill the graph with configured links
            MethodResult result = MethodResult.OK;
            // Links come from the model's full configured list rather than from this group.
            foreach (IElement l in Statics.ItsIModel.GetConfiguredLinks(ref result))
                CreateLink(l);

            // Passing true makes the redraw also lay out and save the newly added elements.
            RedrawGraph(true);
        }

        /// <summary>
        /// Requires MyGraphBase and its ItsGraphVM to be set before the call; this base version
        /// does not use the group argument.
        /// </summary>
        public virtual void Init(GroupNode group)
        {
            // Removes any subscription made by the MyGraphBase setter first, so that the handler
            // runs once per new edge.
            MyGraphBase.ItsGraphVM.EdgeCreated -= OnEdgeCreatedInGraph;
            MyGraphBase.ItsGraphVM.EdgeCreated += OnEdgeCreatedInGraph;
        }

        protected override void OnDispose()
        {
            // The static service's event would otherwise keep a reference to this instance and
            // keep calling OnGraphLayoutChanged after disposal.
            GraphsLayoutService.GraphLayoutChanged -= OnGraphLayoutChanged;
            base.OnDispose();
        }
        #endregion

        #region private

        private void OnEdgeCreatedInGraph(object sender, ItemEventArgs<IEdge> e)
        {
            IEdge createdEdge = e.Item;
            LargeNetworkLinkTag createdEdgeTag = createdEdge.Tag as LargeNetworkLinkTag;

            // Only edges tagged with a LargeNetworkLinkTag whose element is external are changed.
            // The edge is disabled and given an empty-text label at segment 0, ratio 0.5, which is
            // halfway along the first segment. The label carries the same tag.
            if (createdEdgeTag?.ItsElement != null && createdEdgeTag.ItsElement.IsExternalElement)
            {
                createdEdgeTag.DisableEdge();

                // Add external label
                MyGraphBase.ItsGraphVM.AddLabel(createdEdge, edgeLabelModel.CreateParameterFromSource(0, 0.5),
                    edgeExternalLabelStyle, string.Empty, createdEdgeTag);
            }
        }

        #endregion

        #region public virtual

        /// <summary>
        /// Create a new group node in the graph
        /// </summary>
        /// <param name="groupNode">The Element to add</param>
        public void CreateGroupNode(GroupNode groupNode, bool showGroupInfo)
        {
            if (groupNode == null)
                return;

            MyGraphBase.GraphAddElement(groupNode);
        }

        /// <summary>
        /// Create a new network element (node) in the graph
        /// </summary>
        /// <param name="node">The element to add</param>
        public void CreateNode(IElement node, bool showNodeInfo)
        {
            if (node == null)
                return;

            MyGraphBase.GraphAddElement(node);
        }


        /// <summary>
        /// Create a new link in the graph
        /// </summary>
        /// <param name="link">The element to add</param>
        public void CreateLink(IElement link)
        {
            if (link == null)
                return;

            MyGraphBase.GraphAddElement(link);
        }


        /// <summary>
        /// delete all elements belonging to that groupNode 
        /// </summary>
        /// <param name="groupNode"></param>
        public void DeleteGroupNode(GroupNode groupNode)
        {
            MyGraphBase.GraphRemoveElement(groupNode);
        }

        #endregion

        #region GraphsLayoutService events

        protected virtual void OnGraphLayoutChanged(object sender, GraphChangedEventArgs e)
        {
            // The name comparison ignores case, and events for other layouts are ignored. Passing
            // false redraws without laying out and saving new elements.
            if (e.GraphName.Equals(MyGraphBase.LayoutName, StringComparison.OrdinalIgnoreCase))
                RedrawGraph(false);
        }

        private void RedrawGraph(bool layoutAndSaveNewElements)
        {
            Action redrawAction = () =>
            {
                MyGraphBase.Redrawgraph();

                if (layoutAndSaveNewElements)
                    myGraphBase.LayoutAndSaveNewElements();
            };

            // Events may arrive off the UI thread. In that case the work is queued with
            // BeginInvoke at Normal priority and runs after this method returns; on the dispatcher
            // thread it runs inline.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
                Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal, redrawAction);
            else
                redrawAction();
        }

        #endregion
    }
}
