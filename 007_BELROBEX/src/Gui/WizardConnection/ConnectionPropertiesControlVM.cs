/*
 * Builds the property tables the connection wizard shows for one connection, and ties row
 * selection in those tables to highlighting in a graph view. The constructor wraps the wizard data
 * in a ConnectionWizardDataHandler. Each Get*Table method turns one part of that handler into
 * ElementPropertyRowTag rows: named values plus an element and, where needed, a RefForTag object.
 * The rows fill five Monitoring tables. Four of the tables get a FollowMe helper that clears graph
 * highlights for the followed row, then highlights its link, node or pseudowire and may draw label
 * text on edges. OnDispose detaches the shared TableChecked handler and drops the helpers' graph
 * references.
 */
using BELROBEX.NetworkConfigurator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.Common;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.TxcareFeatureToggles;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;
using BELROBEX.EvveLia;
using BELROBEX.NetworkConfigurator.Connection.Xtran;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// View model behind five tables: Tunnel, Qos, Ring, PseudoWire and Elps. All are filled once
    /// in the constructor from the same handler, and no shown code rebuilds them later.
    /// </summary>
    public class ConnectionPropertiesControlVM : MonitoringControlVM
    {
        /// <summary>
        /// Set only inside the GetRingTable loop, to handler.UseSharedLsps, so it stays false when
        /// the ring table ends up empty.
        /// </summary>
        public Boolean IsShared {get; private set;}
        /// <summary>
        /// Becomes true as soon as one ring row is built, and stays false otherwise.
        /// </summary>
        public Boolean CanTopologyBeShared { get; private set; }

        /// <summary>
        /// Overwritten for every tunnel row, so the final value comes from the last LSP link
        /// visited. For example, LSPs with MaintenanceId 5 and then 0 leave it false.
        /// </summary>
        public Boolean IsBfdProtected { get; private set; } 

        public Monitoring Tunnel { get; set; }
        /// <summary>
        /// Builds one row per link of each LSP, so an LSP with three links gives three rows that
        /// repeat the LSP-wide values. When ConnLinks is null the table comes back empty.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetTunnelTable(
            ConnectionWizardDataHandler handler)
        {
            var tableSource = new ObservableCollection<ElementPropertyRowTag>();
            var info = handler.XTRANConnectionInfo;
            var labels = handler.ForwardLabels;
            var labelsRev = handler.ReverseLabels;
            if (info.ConnLinks != null)
            {
                foreach (var lsp in info.LSPs)
                {
                    foreach (var link in lsp.Links)
                    {
                        // The row's element is the configured node at the link's first endpoint.
                        var rowTag = new ElementPropertyRowTag(
                            GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(link.FirstEndPoint.NodeAddress));
                        // Like the Count checks further down, an LSP with fewer than two edge
                        // nodes gets an empty tunnel name.
                        rowTag.AddValue("TunnelName", lsp.EdgeNodes.Count > 1
                            ? string.Format(DEFINES.TUNNELNAME_FORMAT, handler.ConnectionName, lsp.EdgeNodes[0].Name,
                                lsp.EdgeNodes[1].Name)
                            : "");
                        rowTag.AddValue("FirstEndpoint", link.FirstEndPoint.ToString());
                        rowTag.AddValue("SecondEndpoint", link.SecondEndPoint.ToString());
                        // The (lsp, link) pair is the key for both label dictionaries. A missing
                        // key shows an empty string. The same key is stored as RefForTag, and
                        // TunnelFollowMe casts it back to draw the labels on the graph.
                        var key = new LSPLinkInfo(lsp, link);
                        rowTag.AddValue("ForwardLabel", labels.ContainsKey(key) ? labels[key].ToString() : "");
                        rowTag.AddValue("ReverseLabel", labelsRev.ContainsKey(key) ? labelsRev[key].ToString() : "");
                        rowTag.AddValue("MaintenanceId", lsp.MaintenanceId.ToString());
                        this.IsBfdProtected = lsp.MaintenanceId > 0;
                        rowTag.AddValue("IsShared", lsp.IsShareableLsp);
                        rowTag.AddValue("IsSharedString",
                            GuiTranslation.Translate(lsp.IsShareableLsp ? "Yes" : "No", ModuleType.MainApp));
                        // The header formats a translated template with the number of connections
                        // in the LSP's connection list. The multiline value lists those
                        // connections, one per CRLF-separated line.
                        rowTag.AddValue("ConnectionsHeaderString",
                            string.Format(GuiTranslation.Translate("SharedLspSharedWithOthers"), lsp.ConnectionList.Count));
                        rowTag.AddValue("ConnectionsMultilineString", lsp.ConnectionList.ToSeparatedString("\r\n"));
                        rowTag.AddValue("LinkAddress", link.ToString());
                        // Source and destination are guarded separately, so an LSP with only one
                        // edge node still shows its source and leaves the destination empty.
                        rowTag.AddValue("SourceNode", lsp.EdgeNodes.Count > 0 ? lsp.EdgeNodes[0].ToString() : "");
                        rowTag.AddValue("DestinationNode", lsp.EdgeNodes.Count > 1 ? lsp.EdgeNodes[1].ToString() : "");
                        rowTag.AddValue("IsProtection", lsp.IsProtection);
                        // Joins the two edge nodes with "+", for example "A+B". The value stays
                        // empty unless both exist.
                        rowTag.AddValue("LspAddress",
                            lsp.EdgeNodes.Count > 1 ? lsp.EdgeNodes[0] + "+" + lsp.EdgeNodes[1] : "");
                        rowTag.RefForTag = key;
                        tableSource.Add(rowTag);
                    }
                }
            }
            return tableSource;
        }

        public Monitoring Qos { get; set; }

        /// <summary>
        /// Returns a single row for the connection only when the HQos feature toggle is on, and an
        /// empty table otherwise. The application priority shows "-" whenever UseHQos is false.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetQosTable(
            ConnectionWizardDataHandler handler)
        {
            var tableSource = new ObservableCollection<ElementPropertyRowTag>();

            if (TxcareFeatureToggle.IsFeatureEnabled<FeatureHQos>())
            {
                var connection = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Connection>(handler.XTRANConnection);
                var rowTag = new ElementPropertyRowTag(connection);
                rowTag.AddValue("UseHQos", connection.UseHQos);
                rowTag.AddValue("HQosAppPrio", connection.UseHQos ? connection.HQosApplicationPriority.ToString() : "-");
                tableSource.Add(rowTag);
            }
            return tableSource;
        }
        
        public Monitoring Ring { get; set; }

        /// <summary>
        /// Builds rows only for Ring or SubRing topologies, and only when ConnLinks and PseudoWires
        /// are both present. It gives one row per selected node.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetRingTable(
            ConnectionWizardDataHandler handler)
        {
            var tableSource = new ObservableCollection<ElementPropertyRowTag>();
            if (handler.XTRANConnectionInfo.TopologyType == NCDefinitions.TopologyTypes.Ring || handler.XTRANConnectionInfo.TopologyType == NCDefinitions.TopologyTypes.SubRing)
            {
                if (handler.XTRANConnectionInfo.ConnLinks != null && handler.PseudoWires != null)
                {
                    // Picks the first pseudowire joining NeighborNode and ProtectNode in either
                    // direction. Its name fills the RplPort column for just those two nodes.
                    var pw = handler.PseudoWires.FirstOrDefault(x => (x.SourceAddress.Equals(handler.NeighborNode) && x.DestinationAddress.Equals(handler.ProtectNode)) || (x.SourceAddress.Equals(handler.ProtectNode) && x.DestinationAddress.Equals(handler.NeighborNode)));

                    if (handler.SelectedNodes != null)
                    {
                        foreach (var node in handler.SelectedNodes)
                        {
                            var configNode =
                                GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(node);
                            // A node equal to ProtectNode gets "Owner" and one equal to
                            // NeighborNode gets "Neighbor". Any other node gets "--", and its
                            // RplPort stays null.
                            string role;
                            string rpl = null;
                            if (configNode.ElementAddress.Equals(handler.ProtectNode))
                            {
                                role = GuiTranslation.Translate("Owner", ModuleType.MainApp);
                                if (pw != null)
                                {
                                    rpl = pw.PwName;
                                }
                            }
                            else if (configNode.ElementAddress.Equals(handler.NeighborNode))
                            {
                                role = GuiTranslation.Translate("Neighbor", ModuleType.MainApp);
                                if (pw != null)
                                {
                                    rpl = pw.PwName;
                                }
                            }
                            else
                            {
                                role = GuiTranslation.Translate("--", ModuleType.MainApp);
                            }
                            var rowTag = new ElementPropertyRowTag(configNode);
                            rowTag.AddValue("Role", role);
                            rowTag.AddValue("RplPort", rpl);
                            // Timer, revertive, BFD interval and priority belong to the whole
                            // ring, so every row repeats the same values.
                            rowTag.AddValue("WtrTimer", handler.WtrTime.ToString());
                            rowTag.AddValue("Revertive", GuiTranslation.Translate(handler.IsProtectionRevertive.ToString(), ModuleType.MainApp));
                            rowTag.AddValue("BfdInterval", handler.BfdSessionInterval.ToString());
                            rowTag.AddValue("RingPriority", GuiTranslation.Translate(handler.RingPriority.ToString(), ModuleType.MainApp));
                            // RingId comes from the first RapsPseudowireInfo. If there is none,
                            // the row simply has no RingId value.
                            var pw_it = handler.PseudoWires.OfType<RapsPseudowireInfo>().FirstOrDefault();
                            if (pw_it != null)
                            {
                                rowTag.AddValue("RingId", pw_it.RingId.ToString());
                            }
                            // Both flags are set inside the loop, so they change only when at
                            // least one row is added.
                            IsShared = handler.UseSharedLsps;
                            CanTopologyBeShared = true;
                            tableSource.Add(rowTag);
                        }
                    }
                }
            }
            return tableSource;
        }

        public Monitoring PseudoWire { get; set; }

        /// <summary>
        /// Adds one row per RapsPseudowireInfo; other pseudowire types in the list are skipped.
        /// Each row's element is the source node, and the pseudowire itself is stored as RefForTag
        /// for PseudoWireFollowMe.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetPseudoWireTable(
            ConnectionWizardDataHandler handler)
        {
            var tableSource = new ObservableCollection<ElementPropertyRowTag>();
            if (handler.PseudoWires != null)
            {
                foreach (var pw in handler.PseudoWires.OfType<RapsPseudowireInfo>())
                {
                    var rowTag =
                        new ElementPropertyRowTag(
                            GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(
                                pw.SourceAddress));
                    rowTag.AddValue("TunnelName",
                        string.Format(DEFINES.TUNNELNAME_FORMAT, handler.ConnectionName, pw.SourceAddress.Name,
                            pw.DestinationAddress.Name));
                    rowTag.AddValue("PwId", pw.PseudowireId.ToString());
                    rowTag.AddValue("PwName", pw.PwName);
                    rowTag.AddValue("SourceNode", pw.SourceAddress.ToString());
                    rowTag.AddValue("SourcePwId", pw.SourcePwIndex.ToString());
                    rowTag.AddValue("DestinationNode", pw.DestinationAddress.ToString());
                    rowTag.AddValue("DestinationPwId", pw.DestinationPwIndex.ToString());
                    // LocalLabel is shown as forward and RemoteLabel as reverse. These match the
                    // [F] and [R] texts PseudoWireFollowMe draws at the source and destination
                    // ports.
                    rowTag.AddValue("ForwardLabel", pw.LocalLabel.ToString());
                    rowTag.AddValue("ReverseLabel", pw.RemoteLabel.ToString());
                    rowTag.AddValue("Priority", pw.Priority.ToString());
                    rowTag.AddValue("MaintenanceId", pw.MaintenanceId.ToString());
                    rowTag.RefForTag = pw;
                    tableSource.Add(rowTag);
                }
            }
            return tableSource;
        }

        public Monitoring Elps { get; set; }
        /// <summary>
        /// Yields one connection-level row only when protection links are selected. Here the
        /// revertive flag is the raw bool text, unlike the translated value in the ring table.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetElpsTable(ConnectionWizardDataHandler handler)
        {
            var tableSource = new ObservableCollection<ElementPropertyRowTag>();
            if (handler.SelectedProtectionLinks.Count > 0)
            {
                var rowTag = new ElementPropertyRowTag(GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Connection>(handler.XTRANConnection));
                rowTag.AddValue("Revertive", handler.IsProtectionRevertive.ToString());
                rowTag.AddValue("WtrTimer", handler.WtrTime.ToString());
                rowTag.AddValue("BfdInterval", handler.BfdSessionInterval.ToString());
                tableSource.Add(rowTag);
            }
            return tableSource;
        }

        /// <summary>
        /// The data is cast with "as" to ConnectionWizardData before the handler is built. Tables
        /// are added in the order Tunnel, Qos, Ring, PseudoWire, Elps. The Qos table reuses a
        /// TunnelFollowMe, but its row has no RefForTag, so following it only clears highlights and
        /// labels. Elps gets no FollowMe.
        /// </summary>
        public ConnectionPropertiesControlVM(WCFWizardData data, IMyGraphBase graph, bool performRefresh = true)
        {
            var handler = new ConnectionWizardDataHandler(data as ConnectionWizardData);

            Tunnel = new Monitoring("Tunnel") { Collection = GetTunnelTable(handler), ItsFollowMe = new TunnelFollowMe(graph, handler) };
            Qos = new Monitoring("Qos") { Collection = GetQosTable(handler), ItsFollowMe = new TunnelFollowMe(graph, handler) };
            Ring = new Monitoring("Ring") { Collection = GetRingTable(handler), ItsFollowMe = new RingFollowMe(graph, handler) };
            PseudoWire = new Monitoring("PseudoWire") { Collection = GetPseudoWireTable(handler), ItsFollowMe = new PseudoWireFollowMe(graph, handler) };
            Elps = new Monitoring("ELPS") { Collection = GetElpsTable(handler) };

            // Every table raises TableChecked into the same handler, which refreshes all four
            // followed rows at once.
            Tunnel.TableChecked += Any_TableChecked;
            Qos.TableChecked += Any_TableChecked;
            Ring.TableChecked += Any_TableChecked;
            PseudoWire.TableChecked += Any_TableChecked;
            Elps.TableChecked += Any_TableChecked;

            Tables.AddRange(new Monitoring[] { Tunnel, Qos, Ring, PseudoWire, Elps });

            // Passing false skips Refresh, but CheckFirstTable still runs either way.
            if (performRefresh)
            {
                Refresh();
            }
            CheckFirstTable();
        }

        /// <summary>
        /// Detaches the handlers and clears the four FollowMe helpers before the base disposal. An
        /// exception is logged rather than rethrown, and a failure before base.OnDispose means that
        /// call is skipped.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                Tunnel.TableChecked -= Any_TableChecked;
                Qos.TableChecked -= Any_TableChecked;
                Ring.TableChecked -= Any_TableChecked;
                PseudoWire.TableChecked -= Any_TableChecked;
                Elps.TableChecked -= Any_TableChecked;

                // Elps was given no FollowMe, so only four helpers are cleared.
                Tunnel.ItsFollowMe.Clear();
                Qos.ItsFollowMe.Clear();
                Ring.ItsFollowMe.Clear();
                PseudoWire.ItsFollowMe.Clear();

                base.OnDispose();
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }

        /// <summary>
        /// Writes each table's current follow-me row back into its own property. Whatever the
        /// RowFollowMe setter does therefore runs again for the row already followed. Tables whose
        /// helper or row is null are skipped, and Elps is not touched.
        /// </summary>
        private void Any_TableChecked(object sender, EventArgs e)
        {
            if (Tunnel.ItsFollowMe != null && Tunnel.ItsFollowMe.RowFollowMe != null)
            {
                Tunnel.ItsFollowMe.RowFollowMe = Tunnel.ItsFollowMe.RowFollowMe;
            }
            if (Qos.ItsFollowMe != null && Qos.ItsFollowMe.RowFollowMe != null)
            {
                Qos.ItsFollowMe.RowFollowMe = Qos.ItsFollowMe.RowFollowMe;
            }
            if (Ring.ItsFollowMe != null && Ring.ItsFollowMe.RowFollowMe != null)
            {
                Ring.ItsFollowMe.RowFollowMe = Ring.ItsFollowMe.RowFollowMe;
            }
            if (PseudoWire.ItsFollowMe != null && PseudoWire.ItsFollowMe.RowFollowMe != null)
            {
                PseudoWire.ItsFollowMe.RowFollowMe = PseudoWire.ItsFollowMe.RowFollowMe;
            }
        }

        /// <summary>
        /// Highlights the link behind a followed tunnel row and puts its forward and reverse label
        /// texts near the two ends of the matching graph edge. labelViews keeps the labels added so
        /// the next call can remove them.
        /// </summary>
        internal class TunnelFollowMe : FollowMe
        {
            IMyGraphBase graphBaseVM;
            private ConnectionWizardDataHandler connectionDataHandler;
            private SimpleLabelStyle labelStyle;
            private List<ILabel> labelViews = new List<ILabel>();
            private GenericLabelModel sourceLabelModel;
            private GenericLabelModel targetLabelModel;

            public TunnelFollowMe(IMyGraphBase graph, ConnectionWizardDataHandler handler)
            {
                graphBaseVM = graph;
                connectionDataHandler = handler;

                // The labels are black 12-point Arial on a white background.
                labelStyle = new SimpleLabelStyle(new Typeface("Arial"), 12.0, Brushes.Black);
                labelStyle.BackgroundBrush = Brushes.White;

                // Two GenericLabelModels each hold three slider positions along the edge, at 0.1,
                // 0.2 and 0.3 of the length. One set is measured from the source end and one from
                // the target end. Only their default parameter is used when labels are added.
                RotatedSideSliderEdgeLabelModel labelModel = new RotatedSideSliderEdgeLabelModel(2.0, 0.0, false, true);

                sourceLabelModel = new GenericLabelModel(labelModel.CreateParameterFromSource(0, 0.1));
                sourceLabelModel.AddParameter(labelModel.CreateParameterFromSource(0, 0.2));
                sourceLabelModel.AddParameter(labelModel.CreateParameterFromSource(0, 0.3));

                targetLabelModel = new GenericLabelModel(labelModel.CreateParameterFromTarget(0, 0.1));
                targetLabelModel.AddParameter(labelModel.CreateParameterFromTarget(0, 0.2));
                targetLabelModel.AddParameter(labelModel.CreateParameterFromTarget(0, 0.3));
            }

            /// <summary>
            /// Without a graph control it only clears the row's highlight flag. Otherwise it clears
            /// the old highlights and removes earlier labels before looking at the row, so
            /// deselecting a row leaves the graph clean.
            /// </summary>
            public override void HandleFollowMe()
            {
                if (graphBaseVM == null || graphBaseVM.ItsGraphControl == null)
                {
                    RowFollowMe.RowHighlighted = false;
                    return;
                }
                graphBaseVM.ItsGraphControl.HighlightPaintManager.ClearHighlights();

                foreach (var label in labelViews)
                {
                    graphBaseVM.ItsGraphVM.Remove(label);
                }
                labelViews.Clear();

                if (RowFollowMe == null)
                {
                    return;
                }
                var lspInfo = RowFollowMe.RefForTag as LSPLinkInfo;
                if (lspInfo == null)
                {
                    return;
                }
                var link = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(lspInfo.Link);

                if (link == null)
                {
                    return;
                }

                IModelItem pathItem = null;
                Boolean success;
                // For SubRing topologies the link is highlighted and looked up together with the
                // connection. Otherwise the link alone is used. pathItem is filled through ref
                // when the lookup succeeds.
                if (connectionDataHandler.XTRANConnectionInfo.TopologyType == NCDefinitions.TopologyTypes.SubRing)
                {
                    var connection = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Connection>(connectionDataHandler.XTRANConnectionInfo.ConnAddress);
                    graphBaseVM.AddHiglight(link, connection);
                    success = graphBaseVM.GetElementPairFromGraph(link, connection, ref pathItem);
                }
                else
                {
                    graphBaseVM.AddHiglight(link);
                    success = graphBaseVM.GetElementFromGraph(link, ref pathItem);
                }
                
                // Decides which edge end gets the forward label by ordering the path as first edge
                // node, then switch nodes, then second edge node. For example, with path [A,S,B],
                // a link whose first endpoint is on B (index 2) and second on S (index 1) sets
                // invert, so [F] goes near the target end. A missing node counts as index 0.
                var invert = false;
                if (lspInfo.LSP.EdgeNodes.Count == 2)
                {
                    var nodesList = new List<Address>();
                    nodesList.Add(lspInfo.LSP.EdgeNodes[0]);
                    nodesList.AddRange(lspInfo.LSP.SwitchNodes);
                    nodesList.Add(lspInfo.LSP.EdgeNodes[1]);
                    var port1 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>(lspInfo.Link.FirstEndPoint);
                    var port2 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>(lspInfo.Link.SecondEndPoint);
                    var configNode = port1?.GetNode() as ConfiguredNode;
                    var configNode2 = port2?.GetNode() as ConfiguredNode;
                    var addr1 = configNode != null ? nodesList.IndexOf(configNode.ElementAddress) : 0;
                    var addr2 = configNode2 != null ? nodesList.IndexOf(configNode2.ElementAddress) : 0;
                    invert = addr1 > addr2;
                }

                // Labels are added only when the graph lookup succeeded. Both label lookups use
                // the same LSPLinkInfo key as the tunnel table rows.
                if (success)
                { 
                    var forwardLabelValue = "[F]-" + (connectionDataHandler.ForwardLabels.ContainsKey(lspInfo) ? connectionDataHandler.ForwardLabels[lspInfo].ToString() : "");

                    var edgeLabel = graphBaseVM.ItsGraphVM.AddLabel(pathItem as IEdge,
                        invert ? targetLabelModel.CreateDefaultParameter() : sourceLabelModel.CreateDefaultParameter(),
                        labelStyle, forwardLabelValue);
                    labelViews.Add(edgeLabel);

                    var reverseLabelValue = "[R]-" + (connectionDataHandler.ReverseLabels.ContainsKey(lspInfo) ? connectionDataHandler.ReverseLabels[lspInfo].ToString() : "");

                    var edgeLabel2 = graphBaseVM.ItsGraphVM.AddLabel(pathItem as IEdge,
                        invert
                            ? sourceLabelModel.CreateDefaultParameter()
                            : targetLabelModel.CreateDefaultParameter(), labelStyle, reverseLabelValue);
                    labelViews.Add(edgeLabel2);
                }
            }

            /// <summary>
            /// Drops the graph reference, after which HandleFollowMe only resets the row's
            /// highlight flag.
            /// </summary>
            public override void Clear()
            {
                graphBaseVM = null;
            }
        }

        /// <summary>
        /// Highlights the followed row's node element in the graph and draws no labels.
        /// </summary>
        internal class RingFollowMe : FollowMe
        {
            IMyGraphBase graphBaseVM;
            private ConnectionWizardDataHandler connectionDataHandler;

            public RingFollowMe(IMyGraphBase graph, ConnectionWizardDataHandler handler)
            {
                graphBaseVM = graph;
                connectionDataHandler = handler;
            }

            public override void HandleFollowMe()
            {
                if (graphBaseVM == null || graphBaseVM.ItsGraphControl == null)
                {
                    RowFollowMe.RowHighlighted = false;
                    return;
                }
                graphBaseVM.ItsGraphControl.HighlightPaintManager.ClearHighlights();

                if (RowFollowMe == null)
                {
                    return;
                }

                var srcNode = RowFollowMe.ItsElement;
                if (srcNode == null)
                {
                    return;
                }

                graphBaseVM.AddHiglight(srcNode);
            }

            public override void Clear()
            {
                graphBaseVM = null;
            }
        }

        /// <summary>
        /// Finds the LSP whose source and destination ports sit on the pseudowire's source and
        /// destination nodes. It highlights every link of that LSP and places [F]/[R] labels next
        /// to the pseudowire's end ports.
        /// </summary>
        internal class PseudoWireFollowMe : FollowMe
        {
            IMyGraphBase graphBaseVM;
            private ConnectionWizardDataHandler connectionDataHandler;
            private SimpleLabelStyle labelStyle;
            private List<ILabel> labelViews = new List<ILabel>();
            private GenericLabelModel sourceLabelModel;
            private GenericLabelModel targetLabelModel;

            public PseudoWireFollowMe(IMyGraphBase graph, ConnectionWizardDataHandler handler)
            {
                graphBaseVM = graph;
                connectionDataHandler = handler;

                labelStyle = new SimpleLabelStyle(new Typeface("Arial"), 12.0, Brushes.Black);
                labelStyle.BackgroundBrush = Brushes.White;

                RotatedSideSliderEdgeLabelModel labelModel = new RotatedSideSliderEdgeLabelModel(2.0, 0.0, false, true);

                sourceLabelModel = new GenericLabelModel(labelModel.CreateParameterFromSource(0, 0.1));
                sourceLabelModel.AddParameter(labelModel.CreateParameterFromSource(0, 0.2));
                sourceLabelModel.AddParameter(labelModel.CreateParameterFromSource(0, 0.3));

                targetLabelModel = new GenericLabelModel(labelModel.CreateParameterFromTarget(0, 0.1));
                targetLabelModel.AddParameter(labelModel.CreateParameterFromTarget(0, 0.2));
                targetLabelModel.AddParameter(labelModel.CreateParameterFromTarget(0, 0.3));
            }

            public override void HandleFollowMe()
            {
                if (graphBaseVM == null || graphBaseVM.ItsGraphControl == null)
                {
                    RowFollowMe.RowHighlighted = false;
                    return;
                }
                graphBaseVM.ItsGraphControl.HighlightPaintManager.ClearHighlights();

                foreach (var label in labelViews)
                {
                    graphBaseVM.ItsGraphVM.Remove(label);
                }
                labelViews.Clear();

                if (RowFollowMe == null)
                {
                    return;
                }
                var pw = RowFollowMe.RefForTag as PseudowireInfo;
                if (pw == null)
                {
                    return;
                }
                // The connection is used only by the SubRing branch below, for pair highlighting
                // and lookup.
                var connection = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Connection>(connectionDataHandler.XTRANConnectionInfo.ConnAddress);
                foreach (var lsp in connectionDataHandler.XTRANConnectionInfo.LSPs)
                {
                    var port1 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>(lsp.SourcePort);
                    var port2 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<Port>(lsp.DestinationPort);

                    var configNode = port1.GetNode() as ConfiguredNode;
                    var configNode2 = port2.GetNode() as ConfiguredNode;
                    // An LSP matches only when both port nodes resolve and equal the pseudowire's
                    // source and destination addresses, in that order.
                    if (configNode != null && configNode.ElementAddress.Equals(pw.SourceAddress) && configNode2 != null && configNode2.ElementAddress.Equals(pw.DestinationAddress))
                    {
                        foreach (var link in lsp.Links)
                        {
                            IModelItem pathItem = null;
                            var link2 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(link);

                            Boolean success;
                            if (connectionDataHandler.XTRANConnectionInfo.TopologyType == NCDefinitions.TopologyTypes.SubRing)
                            {
                                graphBaseVM.AddHiglight(link2, connection);
                                success = graphBaseVM.GetElementPairFromGraph(link2, connection, ref pathItem);
                            }
                            else
                            {
                                graphBaseVM.AddHiglight(link2);
                                success = graphBaseVM.GetElementFromGraph(link2, ref pathItem);
                            }

                            if (success)
                            {
                                var edge = pathItem as IEdge;
                                if (edge != null)
                                {
                                    // Each edge end's port tag is compared with port1 and port2.
                                    // [F] with LocalLabel is placed at whichever end touches
                                    // port1, and [R] with RemoteLabel at whichever end touches
                                    // port2. A link touching neither port gets no label.
                                    var sourceTag = edge.SourcePort.Tag as ModelItemTag;
                                    var targetTag = edge.TargetPort.Tag as ModelItemTag;
                                    if (sourceTag != null && targetTag != null)
                                    {
                                        if (sourceTag.ItsElement.Equals(port1))
                                        {
                                            string label = "[F]-" + pw.LocalLabel;

                                            var edgeLabel = graphBaseVM.ItsGraphVM.AddLabel(edge, sourceLabelModel.CreateDefaultParameter(), labelStyle, label);
                                            labelViews.Add(edgeLabel);
                                        }
                                        if (targetTag.ItsElement.Equals(port1))
                                        {
                                            string label = "[F]-" + pw.LocalLabel;

                                            var edgeLabel = graphBaseVM.ItsGraphVM.AddLabel(edge, targetLabelModel.CreateDefaultParameter(), labelStyle, label);
                                            labelViews.Add(edgeLabel);
                                        }
                                        if (sourceTag.ItsElement.Equals(port2))
                                        {
                                            string label = "[R]-" + pw.RemoteLabel;

                                            var edgeLabel = graphBaseVM.ItsGraphVM.AddLabel(edge, sourceLabelModel.CreateDefaultParameter(), labelStyle, label);
                                            labelViews.Add(edgeLabel);
                                        }
                                        if (targetTag.ItsElement.Equals(port2))
                                        {
                                            string label = "[R]-" + pw.RemoteLabel;

                                            var edgeLabel = graphBaseVM.ItsGraphVM.AddLabel(edge, targetLabelModel.CreateDefaultParameter(), labelStyle, label);
                                            labelViews.Add(edgeLabel);
                                        }
                                    }
                                }
                                
                            }
                        }
                        // Stops after the first matching LSP, so at most one LSP's links are
                        // highlighted.
                        break;
                    }
                }
            }

            /// <summary>
            /// Drops the graph reference, so later follow-me calls only reset the row's highlight
            /// flag.
            /// </summary>
            public override void Clear()
            {
                graphBaseVM = null;
            }
        }
    }
}
