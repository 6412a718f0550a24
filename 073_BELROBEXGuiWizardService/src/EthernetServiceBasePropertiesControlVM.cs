/*
 * Builds the view model for an Ethernet service wizard page that lists one table row per port with
 * its VLAN tag/untag settings, and ties that table to the network graph. The constructor reads the
 * double-tagging and VLAN-based flags from a DatahandlerServiceWizardEthernet and builds the rows
 * from the same handler. It also fills a port-to-row dictionary that the nested TagUntagFollowMe
 * holds by reference. Double-clicking a node sets the matching row as RowFollowMe, and
 * HandleFollowMe swaps any earlier label for one label on that row's port node. Disposal clears
 * the follow-me, which removes its labels and detaches the graph handler.
 */
using DevExpress.Xpf.Grid;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardService
{
    public class EthernetServiceBasePropertiesControlVM : ServicePropertiesControlVM
    {
        /// <summary>
        /// Holds one row per kept port, keyed by the port element. The same instance is handed to
        /// TagUntagFollowMe, so each rebuild here changes which rows graph clicks can find.
        /// </summary>
        private readonly Dictionary<IElement, ElementPropertyRowTag> tagUntagRowTags = new Dictionary<IElement, ElementPropertyRowTag>();

        public Monitoring VlanTagUntag { get; set; }

        public bool IsDoubleTaggingSupported { get; set; }

        /// <summary>
        /// Depends on IsDoubleTaggingSupported alone; the VLAN-based flag plays no part here.
        /// </summary>
        public bool IsEthernetVlanTypeAndDoubleTaggingSupported
        {
            get { return IsDoubleTaggingSupported; }
        }

        public bool IsVlanTypeEthernetService { get; set; }

        public bool IsPortBasedTypeEthernetService
        {
            get { return !IsVlanTypeEthernetService; }
        }

        public bool IsVlanTypeEhternetAndDoubleTaggingSupported
        {
            get { return IsDoubleTaggingSupported && IsVlanTypeEthernetService; }
        }

        public EthernetServiceBasePropertiesControlVM(WCFWizardData data, IMyGraphBase graph, bool performRefresh = true)
            : base(data, graph, false)
        {
            // One handler supplies both the support flags and the per-port data, so the flags and
            // the rows come from the same read.
            var handler = new DatahandlerServiceWizardEthernet(data);
            IsDoubleTaggingSupported = handler.DoubleTaggingSupported;
            IsVlanTypeEthernetService = handler.VlanBased;

            // The collection is built before the follow-me is created, but both use the same
            // dictionary instance, so the follow-me sees the filled map.
            VlanTagUntag = new Monitoring("VlanTagUntag")
                                {
                                    Collection = GetEthernetVlanTagUntagTable(handler),
                                // and the follow me for them
                                    ItsFollowMe = new TagUntagFollowMe(graph, tagUntagRowTags)
                                };

            Tables.Add(VlanTagUntag);
            // Passes false to the base and runs Refresh and CheckFirstTable here only after
            // VlanTagUntag has been added to Tables.
            if (performRefresh)
            {
                Refresh();
                CheckFirstTable();
            }
        }

        /// <summary>
        /// Clears the follow-me before the base cleanup so its labels and double-click handler
        /// leave the graph first. Any exception, including one from the base, is logged and not
        /// rethrown.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                VlanTagUntag.ItsFollowMe.Clear();
                base.OnDispose();
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Resolves each configured port and skips those that may not be shown. For each remaining
        /// port it adds a row of six named values, keeps the config view model in RefForTag, and
        /// records the row in tagUntagRowTags.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetEthernetVlanTagUntagTable(DatahandlerServiceWizardEthernet handler)
        {
            var collection = new ObservableCollection<ElementPropertyRowTag>();

            var service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(handler.CreatedService);

            // Emptied first so a rebuild does not keep ports from an earlier call.
            tagUntagRowTags.Clear();
            foreach (var config in handler.VlanTagUntagConfigPerPort)
            {
                var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(config.Key);
                // Skips ports that cannot be resolved, back-end ports and virtual ports; for a
                // parent service it also skips switch ports and LAGs. Example: a parent service
                // with a Lag endpoint gets no row for it.
                if (port == null ||
                    (service.IsParentService && (port is ISwitchPort || port is Lag)) ||
                    port.IsBackEndPort() || port.IsVirtualPort())
                {
                    continue;
                }

                var rowTag = new ElementPropertyRowTag(service);
                var entry = new VlanTagUntagConfigVM(handler, config.Value, this);
                rowTag.RowHighlighted = false;

                // The endpoint column shows the configuration key's text, not a property of the
                // resolved port.
                rowTag.AddValue("Endpoint", config.Key.ToString());
                rowTag.AddValue("IngressUntag", entry.IngressUntagged);
                rowTag.AddValue("IngressPrioTag", entry.IngressPrioTag);
                rowTag.AddValue("IngressDoubleTag", entry.IngressDoubleTag);
                rowTag.AddValue("EgressMode", entry.EgressMode);
                rowTag.AddValue("EgressVlanId", entry.EgressVlanId);

                // HandleFollowMe reads this back to reach the port element to label.
                rowTag.RefForTag = entry;
                collection.Add(rowTag);

                // If two keys resolve to the same port, both rows are listed, but a graph click
                // only ever selects the first one.
                if (!tagUntagRowTags.ContainsKey(port))
                {
                    tagUntagRowTags.Add(port, rowTag);
                }
            }

            return collection;
        }
        #region Helper classes

        /// <summary>
        /// A double click on a node selects that port's row, and following a row places one label
        /// on its node.
        /// </summary>
        internal class TagUntagFollowMe : FollowMe
        {
            /// <summary>
            /// Set to null by Clear, and the null checks below treat that as having no graph.
            /// </summary>
            IMyGraphBase graphBaseVM;
            /// <summary>
            /// Labels this instance has added. HandleFollowMe empties it before adding, so it holds
            /// at most one label afterwards.
            /// </summary>
            private readonly List<ILabel> labelViews = new List<ILabel>();
            readonly Dictionary<IElement, ElementPropertyRowTag> tagUntagRowTags;

            /// <summary>
            /// Offers eight positions: the four sides at inset 40 and the four corners at inset 20.
            /// CreateDefaultParameter returns the one passed to the constructor, North.
            /// </summary>
            private readonly GenericLabelModel myPortLabelModel;
            public TagUntagFollowMe(IMyGraphBase graph, Dictionary<IElement, ElementPropertyRowTag> tagUntagRowTags)
            {
                graphBaseVM = graph;
                this.tagUntagRowTags = tagUntagRowTags;

                // create a label model for node labels
                var innerPositionedLabelModel = new ExteriorLabelModel
                {
                    Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(40)
                };

                var outerPositionedLabelModel = new ExteriorLabelModel
                {
                    Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(20)
                };
             
                myPortLabelModel = new GenericLabelModel(innerPositionedLabelModel.CreateParameter(ExteriorLabelModel.Position.North));
                myPortLabelModel.AddParameter(innerPositionedLabelModel.CreateParameter(ExteriorLabelModel.Position.East));
                myPortLabelModel.AddParameter(innerPositionedLabelModel.CreateParameter(ExteriorLabelModel.Position.South));
                myPortLabelModel.AddParameter(innerPositionedLabelModel.CreateParameter(ExteriorLabelModel.Position.West));

                myPortLabelModel.AddParameter(outerPositionedLabelModel.CreateParameter(ExteriorLabelModel.Position.NorthEast));
                myPortLabelModel.AddParameter(outerPositionedLabelModel.CreateParameter(ExteriorLabelModel.Position.SouthEast));
                myPortLabelModel.AddParameter(outerPositionedLabelModel.CreateParameter(ExteriorLabelModel.Position.SouthWest));
                myPortLabelModel.AddParameter(outerPositionedLabelModel.CreateParameter(ExteriorLabelModel.Position.NorthWest));

                // The handler added here is removed only in Clear. Until then the graph keeps a
                // reference to this instance.
                graphBaseVM.EditorInputMode.ClickableItems =GraphItemTypes.Node;
                graphBaseVM.EditorInputMode.ItemDoubleClicked += Graph_ItemClicked;
            }

            /// <summary>
            /// Ignores items that are not nodes and nodes without a NetworkNodeTag. A node with no
            /// row leaves RowFollowMe unchanged, but the graph selection is still cleared.
            /// </summary>
            private void Graph_ItemClicked(object sender, ItemInputEventArgs<IModelItem> e)
            {
                // try to get a node
                var node = e.Item as INode;
                NetworkNodeTag nodeTag = null;
                if (node != null)
                    nodeTag = node.Tag as NetworkNodeTag;
                if (nodeTag == null)
                    return;

                // node item clicked find the row in the monitor table
                if(tagUntagRowTags.ContainsKey(nodeTag.ItsElement))
                    RowFollowMe = tagUntagRowTags[nodeTag.ItsElement];

                if (graphBaseVM?.ItsGraphControl != null)
                {
                    graphBaseVM.ItsGraphControl.SelectionPaintManager.SelectionModel.Clear();
                }
            }

            /// <summary>
            /// Without a graph control it only removes the row highlight. Otherwise it removes
            /// earlier labels before checking the row, so a null row leaves no label. It stops if
            /// the row has no config view model or port, or if the port is not found as a node in
            /// the graph.
            /// </summary>
            public override void HandleFollowMe()
            {
                if (graphBaseVM?.ItsGraphControl == null)
                {
                    if (RowFollowMe != null)
                    {
                        RowFollowMe.RowHighlighted = false;
                    }
                    return;
                }

                // remove old
                foreach (var labelView in labelViews)
                {
                    graphBaseVM.ItsGraphVM.Remove(labelView);
                }
                labelViews.Clear();

                if (RowFollowMe == null)
                    return;

                var vlanTagUntag = RowFollowMe.RefForTag as VlanTagUntagConfigVM;
                if (vlanTagUntag?.ItsElement == null)
                    return;

                IModelItem newNode = null;
                var valid = graphBaseVM.GetElementFromGraph(vlanTagUntag.ItsElement, ref newNode);
                if (!valid)
                    return;

                var node = newNode as INode;
                if (node == null)
                    return;

                // create label
                ILabelStyle myLabelStyle = new MyConnectorLabelStyle(new LabelControlLabelStyle
                {
                    StyleResourceKey = "VlanTagUntag"
                });

                // The label text is empty, and the config view model is passed as the label's
                // data.
                var vlanTagLabel = graphBaseVM.ItsGraphVM.AddLabel(node, myPortLabelModel.CreateDefaultParameter(), myLabelStyle, "", vlanTagUntag);
                labelViews.Add(vlanTagLabel);
            }

            public override void Clear()
            {
                // Removes labels already placed on the graph and empties the list.
                // Afterwards graphBaseVM is null, so a later HandleFollowMe only resets the row
                // highlight.
                if (graphBaseVM != null)
                {
                    foreach (var labelView in labelViews)
                    {
                        // A label the graph no longer holds went with the graph model.
                        if (graphBaseVM.ItsGraphVM.Contains(labelView))
                        {
                            graphBaseVM.ItsGraphVM.Remove(labelView);
                        }
                    }
                    // Detached so that later double clicks on the graph no longer reach this
                    // instance.
                    graphBaseVM.EditorInputMode.ItemDoubleClicked -= Graph_ItemClicked;
                    graphBaseVM = null;
                }
                labelViews.Clear();
            }
        }
        #endregion
    }
}
