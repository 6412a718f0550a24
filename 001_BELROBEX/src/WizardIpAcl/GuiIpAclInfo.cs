/*
 * Draws and drives the IP ACL view of a service graph. RetrieveGraph builds the label models once
 * and draws the selected service through a child service-wizard info. It then registers
 * ActionAfterLayout, which runs after layout and labels each configured port. A switch-card port
 * gets a collapsible rules label through SetPortIpRules, and any other port gets an address label
 * through SetPortIp. macLabelViews tracks the address labels so they can be replaced, removed or
 * restyled, and View_ItemClicked toggles a rules label between its collapsed and expanded
 * placement. The other methods use GraphBaseVM, GuiServiceInfo and IpDataHandler, which
 * RetrieveGraph sets, so it must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.Gui.WizardIpAclXtran;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.AclIpXtran;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Wizard.DAO;
using yWorks.Canvas.Model;
using yWorks.yFiles.Styles;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.WizardIpAcl
{
    public class GuiIpAclInfo : ProtocolWizardToMiniAppInfo
    {
        #region Attributes

        /// <summary>
        /// Maps each port to the address label SetPortIp drew for it. SetPortIp replaces or drops
        /// entries, SetFollowMacLabel restyles them, and RetrieveGraph clears the map for each new
        /// graph.
        /// </summary>
        private readonly Dictionary<IElement, ILabel> macLabelViews = new Dictionary<IElement, ILabel>();

        /// <summary>
        /// Address label placement: three candidates north of the owning node, at insets 10, 30 and
        /// 50; labels are created from its default parameter.
        /// </summary>
        private GenericLabelModel myMacLabelModel;
        /// <summary>
        /// Expanded rules-label placement: candidates at insets 30, 140 and 250 with profits 3, 2
        /// and 1, so the closest position is preferred when it fits.
        /// </summary>
        private GenericLabelModel ipRulesLabelModel;
        /// <summary>
        /// Collapsed rules-label placement, a single position at inset 10; View_ItemClicked also
        /// uses it for back-end ports even when their text is shown.
        /// </summary>
        private GenericLabelModel ipRulesClosedLabelModel;
        /// <summary>
        /// Two lines: {0} is the source after "[1]" and {1} the destination after "[2]", in the
        /// same order as the legend entries RetrieveGraph adds.
        /// </summary>
        private const string ADDRESSLABELSTRING = "[1] {0}   \r\n[2] {1}   ";

        /// <summary>
        /// Rebuilt from the wizard data on every RetrieveGraph; ActionAfterLayout reads its
        /// PortConfiguration.
        /// </summary>
        protected IpAclDataHandler IpDataHandler { get; set; }
        #endregion

        /// <summary>
        /// Constructor, sets the member AddExtraLabels to true.
        /// </summary>
        public GuiIpAclInfo()
        {
            AddExtraLabels = true;
        }

        #region Initialization

        /// <summary>
        /// Set on the first InitGraph call so the label models are built once per instance and
        /// reused by later graphs.
        /// </summary>
        private bool initGraphDone;
        private void InitGraph()
        {
            if (initGraphDone)
            {
                return;
            }
            initGraphDone = true;

            var macLabelExterior1 = new ExteriorLabelModel { Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(10) };
            var macLabelExterior2 = new ExteriorLabelModel { Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(30) };
            var macLabelExterior3 = new ExteriorLabelModel { Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(50) };

            this.myMacLabelModel = new GenericLabelModel(macLabelExterior1.CreateParameter(ExteriorLabelModel.Position.North));
            this.myMacLabelModel.AddParameter(macLabelExterior2.CreateParameter(ExteriorLabelModel.Position.North));
            this.myMacLabelModel.AddParameter(macLabelExterior3.CreateParameter(ExteriorLabelModel.Position.North));

            var ipRulesLabelExterior2 = new ExteriorLabelModel { Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(140) };
            var ipRulesLabelExterior3 = new ExteriorLabelModel { Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(250) };

            // Reuses the inset-30 exterior model as the first, highest-profit candidate.
            this.ipRulesLabelModel = new GenericLabelModel(macLabelExterior2.CreateParameter(ExteriorLabelModel.Position.North), new LabelCandidateDescriptor { Profit = 3 });
            this.ipRulesLabelModel.AddParameter(ipRulesLabelExterior2.CreateParameter(ExteriorLabelModel.Position.North), new LabelCandidateDescriptor { Profit = 2 });
            this.ipRulesLabelModel.AddParameter(ipRulesLabelExterior3.CreateParameter(ExteriorLabelModel.Position.North), new LabelCandidateDescriptor { Profit = 1 });

            // Reuses the inset-10 exterior model as its only position.
            this.ipRulesClosedLabelModel = new GenericLabelModel(macLabelExterior1.CreateParameter(ExteriorLabelModel.Position.North));
        }

        #endregion

        #region GraphInfo

        /// <summary>
        /// Retrieves the graph of the selected service and prepares the layout and legend
        /// </summary>
        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            InitGraph();
            // Cleared so that labels from an earlier graph are not looked up, removed or restyled
            // on this one.
            this.macLabelViews.Clear();

            GraphBaseVM = graphBaseVm;
            // Enables node clicks and hooks View_ItemClicked before anything is drawn.
            ConfigGraphInteraction();

            // The first call on a graph view model installs a LayoutProtocolElement and sets the
            // flag; later calls keep that layout and only clear its layouters.
            if (!GraphBaseVM.CreatedOtherLayout)
            {
                GraphBaseVM.CreatedOtherLayout = true;
                GraphBaseVM.MyLayout = new LayoutProtocolElement(GraphBaseVM);
            }
            else
            {
                GraphBaseVM.MyLayout.ClearLayouters();
            }

            // Retrieve switches and ports for selected service
            IpDataHandler = new IpAclDataHandler(wizardData);
            var service = Statics.ItsIModel.ModelGetConfiguredElement<Service>(IpDataHandler.SelectedService);
            // An unknown service ends the call here, so no layout callback or legend is set.
            if (service == null) return;

            // Create a miniapp info
            var childInfo = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(service.GetType().Name);
            // The child wizard is looked up by the service's runtime type name.
            if (childInfo == null) return;
            GuiServiceInfo = childInfo.GetWizardInfo() as IServiceWizardToMiniAppInfo;

            if (GuiServiceInfo != null)
            {
                // These flags are set on the child info before it draws the service graph, and
                // that graph is drawn only when the child info implements
                // IServiceWizardToMiniAppInfo.
                GuiServiceInfo.ProtocolGraph = false;
                GuiServiceInfo.AddExtraLabels = false;
                GuiServiceInfo.Layer3VisibleInProtocolGraph = true;
                GuiServiceInfo.Layer3PortVisibleInProtocolGraph = true;
                GuiServiceInfo.Layer3CardSelectableInProtocolGraph = true;
                GuiServiceInfo.ConnectionsOrServicePipeGraph = true;

                // Show a graph
                GuiServiceInfo.RetrieveMultipleGraph(GraphBaseVM, new List<IElement>
                {
                    service
                });
            }

            // Set layout
            GraphBaseVM.MyLayout.ActionAfterLayoutCommand = ActionAfterLayoutCommand;
            // Arms the callback; ActionAfterLayout clears this flag again on entry.
            GraphBaseVM.MyLayout.DoActionAfterLayout = true;

            // Source comes first and destination second, matching the [1] and [2] lines in the
            // port labels.
            GraphBaseVM.LegendList.Clear();
            GraphBaseVM.LegendList.Add(GuiTranslation.Translate("IpAclWizardSourceNetworkAddress", ModuleType.Wizard));
            GraphBaseVM.LegendList.Add(GuiTranslation.Translate("IpAclWizardDestNetworkAddress", ModuleType.Wizard));
            GraphBaseVM.LegendVisible = true;
        }

        #endregion

        #region GraphInfo: IOverviewInfoCreator

        /// <summary>
        /// Method called by the WizardManager for showing a monitoring graph, only calls the normal graph retrieval
        /// </summary>
        public override void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData)
        {
            // Draws the same graph as the configuration view; monitoringData is not used.
            RetrieveGraph(graphBaseVm, wizardData);
        }

        #endregion

        #region GraphInfo: IPropertiesInfoCreator

        /// <summary>
        /// Method used to create and retrieve the Properties for the protocol
        /// </summary>
        /// <param name="data">Wizard's WCF Data that is passed to the properties control</param>
        /// <returns>The properties control for showing on the wizard's right side <see cref="BaseControl"/></returns>
        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new IPAclPropertiesControlVM(data);
        }

        public override void RemoveGraphEvents()
        {
            if (GraphBaseVM == null) return;
            // Detaches the handler that ConfigGraphInteraction attaches; the null check covers a
            // call made before any RetrieveGraph.
            GraphBaseVM.EditorInputMode.ItemClicked -= View_ItemClicked;
        }

        #endregion

        #region ProtocolGraph Methods

        public void SetPortIp(IElement element, bool enabled, string sourceIpAddress, string destIpAddress, bool follow = true, bool layout = true)
        {
            var port = element as Port;
            if (port == null) return;

            GuiServiceInfo.EnableElementInProtocolGraph(port, enabled);
            GuiServiceInfo.CheckElementInProtocolGraph(port, enabled);

            // If the Port.Enable state is set to false, any existing address label is removed from GUI
            if (!enabled && this.macLabelViews.ContainsKey(port))
            {
                GraphBaseVM.ItsGraphVM.Remove(this.macLabelViews[port]);
                this.macLabelViews.Remove(port);
                return;
            }

            // Disabled with no label: nothing changes and layout is skipped too.
            if (!enabled) return;
            IModelItem item = null;
            // Resolves the model port to its graph item through the ref argument; the label goes
            // on that item's owner node.
            if (GraphBaseVM.GetElementFromGraph(port, ref item))
            {
                var iPort = item as IPort;
                var owner = iPort != null ? iPort.Owner as INode : null;
                if (owner != null)
                {
                    // Removed first so each port keeps at most one label, and so Dictionary.Add
                    // below does not throw on a duplicate key.
                    if (this.macLabelViews.ContainsKey(port))
                    {
                        GraphBaseVM.ItsGraphVM.Remove(this.macLabelViews[port]);
                        this.macLabelViews.Remove(port);
                    }

                    ILabel lab = null;
                    var labelString = string.Format(ADDRESSLABELSTRING, sourceIpAddress, destIpAddress);
                    // Add label followed by connection
                    if (follow)
                    {
                        lab = GraphBaseVM.ItsGraphVM.AddLabel(owner, this.myMacLabelModel.CreateDefaultParameter(), MyStyles.BlackFollowConnectedLabelStyle(), labelString);
                    }
                    else
                    {
                        lab = GraphBaseVM.ItsGraphVM.AddLabel(owner, this.myMacLabelModel.CreateDefaultParameter(), MyStyles.WhiteConnectedLabelStyle(), labelString);
                    }

                    this.macLabelViews.Add(port, lab);
                }
            }

            // Runs even when the port was not found in the graph.
            if (layout)
            {
                var protocolLayouter = GraphBaseVM.MyLayout as ILayoutProtocolElement;
                protocolLayouter.ProtocolPortLabelLayout();
            }
        }

        /// <summary>
        /// Builds one text from every rule, with the Permit group first and then the Deny group,
        /// and attaches it in collapsed form after removing any address label. The full text lives
        /// in a LargeTextboxLabelTag that View_ItemClicked finds. This method does not record the
        /// label in macLabelViews or run layout, so the caller lays out afterwards.
        /// </summary>
        private void SetPortIpRules(IElement element, bool enabled, List<IpAclRule> rules)
        {
            var port = element as Port;
            if (port == null) return;

            GuiServiceInfo.EnableElementInProtocolGraph(port, enabled);
            GuiServiceInfo.CheckElementInProtocolGraph(port, enabled);

            // A disabled port returns here and keeps any labels it already has.
            if (!enabled) return;
            IModelItem item = null;

            if (GraphBaseVM.GetElementFromGraph(port, ref item))
            {
                var iPort = item as IPort;
                var owner = iPort?.Owner as INode;
                if (owner == null) return;

                if (this.macLabelViews.ContainsKey(port))
                {
                    GraphBaseVM.ItsGraphVM.Remove(this.macLabelViews[port]);
                    this.macLabelViews.Remove(port);
                }

                var permitRules = string.Empty;
                // Rules whose Filter is neither Permit nor Deny fall into neither group.
                var permitAll = rules.Where(x => x.Filter == global::BELROBEX.NetworkConfigurator.AclIpXtran.IPACL.Filter.Permit).ToList();
                // A group header appears only when the group has rules, so an empty list gives
                // just "\r\n".
                if (permitAll.Any())
                {
                    permitRules += GuiTranslation.Translate("IpAclPermit", ModuleType.MainApp);
                    permitRules += "\r\n";
                    foreach (var rule in permitAll)
                    {
                        var sourceAddress = string.IsNullOrEmpty(rule.SourceNetworkAddress)
                            ? GuiTranslation.Translate("Any", ModuleType.Wizard)
                            : rule.SourceNetworkAddress;
                        var destAddress = string.IsNullOrEmpty(rule.DestinationNetworkAddress)
                            ? GuiTranslation.Translate("Any", ModuleType.Wizard)
                            : rule.DestinationNetworkAddress;

                        // Set uses the ADDRESSLABELSTRING global
                        permitRules += string.Format(ADDRESSLABELSTRING, sourceAddress, destAddress);
                        permitRules += "\r\n";
                    }
                }

                var denyRules = string.Empty;
                var denyAll = rules.Where(x => x.Filter == global::BELROBEX.NetworkConfigurator.AclIpXtran.IPACL.Filter.Deny).ToList();
                if (denyAll.Any())
                {
                    denyRules += GuiTranslation.Translate("IpAclDeny", ModuleType.MainApp);
                    denyRules += "\r\n";
                    foreach (var rule in denyAll)
                    {
                        var sourceAddress = string.IsNullOrEmpty(rule.SourceNetworkAddress)
                            ? GuiTranslation.Translate("Any", ModuleType.Wizard)
                            : rule.SourceNetworkAddress;
                        var destAddress = string.IsNullOrEmpty(rule.DestinationNetworkAddress)
                            ? GuiTranslation.Translate("Any", ModuleType.Wizard)
                            : rule.DestinationNetworkAddress;

                        // Set uses the ADDRESSLABELSTRING global
                        denyRules += string.Format(ADDRESSLABELSTRING, sourceAddress, destAddress);
                        denyRules += "\r\n";
                    }
                }

                // A blank line separates the groups; with no permit rules, the text starts with a
                // line break.
                var complease = permitRules;
                complease += "\r\n";
                complease += denyRules;

                // ShowText false marks the label as collapsed; View_ItemClicked rebuilds the label
                // from DisplayName and this tag.
                var tag = new LargeTextboxLabelTag(port)
                {
                    DisplayName = complease,
                    ShowText = false
                };
                GraphBaseVM.ItsGraphVM.AddLabel(owner, this.ipRulesClosedLabelModel.CreateDefaultParameter(), MyStyles.WhiteConnectedXamlLabelStyle(), complease, tag);
            }
        }

        /// <summary>
        /// Swaps the style of a tracked address label. Non-ports and ports without an entry, such
        /// as ports carrying a rules label, are left alone.
        /// </summary>
        public void SetFollowMacLabel(IElement element, bool follow)
        {
            var port = element as Port;
            if (port == null) return;

            if (!this.macLabelViews.ContainsKey(port)) return;
            if (follow)
            {
                GraphBaseVM.ItsGraphVM.SetStyle(this.macLabelViews[port], MyStyles.BlackFollowConnectedLabelStyle());
            }
            else
            {
                GraphBaseVM.ItsGraphVM.SetStyle(this.macLabelViews[port], MyStyles.WhiteConnectedLabelStyle());
            }
        }
        #endregion

        #region ActionAfterLayoutCommand
        private ICommand actionAfterLayoutCommand;
        /// <summary>
        /// Created on first use and cached, so every RetrieveGraph hands the same command to the
        /// layout.
        /// </summary>
        public ICommand ActionAfterLayoutCommand => this.actionAfterLayoutCommand ??
                                                    (this.actionAfterLayoutCommand = new RelayCommand<object>(ActionAfterLayout));
        #endregion

        #region ActionAfterLayout
        /// <summary>
        /// Clears the flag, then sets the enable state of each configured port that resolves to a
        /// model Port. A switch-card port gets the full rules label; any other port gets the
        /// addresses of its first rule, without follow style or an immediate layout. A
        /// non-switch-card port with no rules gets only its enable state. Bus layout and port-label
        /// layout then run once for all labels.
        /// </summary>
        private void ActionAfterLayout(object param)
        {
            GraphBaseVM.MyLayout.DoActionAfterLayout = false;

            // A null configuration skips labelling, but the layout below still runs.
            if (IpDataHandler.PortConfiguration != null)
            {
                foreach (var portFromCore in IpDataHandler.PortConfiguration)
                {
                    // Ports whose address no longer resolves are skipped.
                    var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portFromCore.PortAddress);
                    if (port != null)
                    {
                        GuiServiceInfo.EnableElementInProtocolGraph(port, portFromCore.EnableIpAcl);

                        // Ports on a switch card get the rules label, other ports the first rule's addresses
                        if (port.Parent is ISwitchCard)
                        {
                            SetPortIpRules(port, portFromCore.EnableIpAcl, portFromCore.Rules);
                        }
                        else if (portFromCore.Rules.Any())
                        {
                            // Only the first rule is shown, and empty addresses stay blank because
                            // no "Any" substitution happens on this path.
                            SetPortIp(port, portFromCore.EnableIpAcl, portFromCore.Rules.First().SourceNetworkAddress, portFromCore.Rules.First().DestinationNetworkAddress, false, false);
                        }
                    }
                }
            }

            // Fix the layout with labels
            var protocolLayouter = GraphBaseVM.MyLayout as ILayoutProtocolElement;
            // The bus layout runs before the port-label layout.
            protocolLayouter.ProtocolBusLayout();
            protocolLayouter.ProtocolPortLabelLayout();
        }

        #endregion

        #region Graph Config

        private void ConfigGraphInteraction()
        {
            // Adds the editor input mode once; nodes become clickable and movable, but nothing is
            // selectable.
            if (!GraphBaseVM.ItsGraphControl.InputModes.Contains(GraphBaseVM.EditorInputMode))
            {
                GraphBaseVM.ItsGraphControl.InputModes.Add(GraphBaseVM.EditorInputMode);
            }

            GraphBaseVM.EditIsChecked = true;
            GraphBaseVM.EditorInputMode.ClickableItems = GraphItemTypes.Node;
            GraphBaseVM.EditorInputMode.SelectableItems = GraphItemTypes.None;
            GraphBaseVM.EditorInputMode.MovableItems = GraphItemTypes.Node;
            GraphBaseVM.EditorInputMode.Enabled = true;
            // Unsubscribing before subscribing keeps a single handler across repeated
            // RetrieveGraph calls.
            GraphBaseVM.EditorInputMode.ItemClicked -= View_ItemClicked;
            GraphBaseVM.EditorInputMode.ItemClicked += View_ItemClicked;
        }
        #endregion

        #region Toggle view on label

        /// <summary>
        /// Reacts only to nodes tagged PortAsNodeTag. It finds the first label with a
        /// LargeTextboxLabelTag, flips ShowText and replaces the label with one carrying the same
        /// text and tag in the new placement. Bounds fitting is turned off and the port-label
        /// layout reruns even when no rules label was found.
        /// </summary>
        private void View_ItemClicked(object sender, yWorks.Support.ItemInputEventArgs<IModelItem> e)
        {
            var node = e.Item as INode;
            if (node == null)
            {
                return;
            }

            var tag = node.Tag as PortAsNodeTag;
            if (tag == null) return;

            ILabel label = null;
            LargeTextboxLabelTag textboxTag = null;
            bool backEndPort = false;
            foreach (var lab in node.Labels)
            {
                textboxTag = lab.Tag as LargeTextboxLabelTag;
                if (textboxTag != null)
                {
                    label = lab;
                    var port = textboxTag.ItsElement as Port;
                    // Stays false when the tagged element is not a Port.
                    backEndPort = port != null && port.IsBackEndPort();
                    break;
                }
            }

            if (label != null)
            {
                textboxTag.ShowText = !textboxTag.ShowText;
                // Clicking a collapsed label on an ordinary port sets ShowText to true and picks
                // the expanded model; clicking again goes back to the closed model. A back-end
                // port always gets the closed model.
                var parameter = textboxTag.ShowText && !backEndPort ? this.ipRulesLabelModel.CreateDefaultParameter() : this.ipRulesClosedLabelModel.CreateDefaultParameter();

                GraphBaseVM.ItsGraphVM.Remove(label);
                this.GraphBaseVM.ItsGraphVM.AddLabel(node, parameter, MyStyles.WhiteConnectedXamlLabelStyle(), textboxTag.DisplayName, textboxTag);
            }

            // Turned off before this relayout and not restored here.
            GraphBaseVM.MyLayout.FitGraphBoundsAfterLayout = false;

            // Fix the layout with labels
            var protocolLayouter = GraphBaseVM.MyLayout as ILayoutProtocolElement;
            protocolLayouter.ProtocolPortLabelLayout();
        }

        #endregion
    }
}
