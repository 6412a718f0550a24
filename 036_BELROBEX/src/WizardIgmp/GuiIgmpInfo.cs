/*
 * Builds and drives the IGMP protocol graph. It draws the selected VLAN's service graph through
 * that service's own wizard info, then adds one label per available VRF to the node of the card
 * that owns it, marked as used or not used. In monitoring mode it also subscribes to each card's
 * querier property, and when the value changes it marks a label as active querier if the address
 * belongs to that VRF. RetrieveGraph must run first because it creates the data handler and the
 * label map that the monitoring handlers read. UnSubscribe detaches those handlers again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;
using INode = yWorks.yFiles.UI.Model.INode;
using yWorks.yFiles.UI.Drawing;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.Gui.VRF;
using BELROBEX.Gui.WizardIgmp;
using BELROBEX.Common;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using BELROBEX.EvveLia;
using yWorks.Support;

namespace BELROBEX.WizardIgmp
{
    public class GuiIgmpInfo : ProtocolWizardToMiniAppInfo, IViewModelUpdate
    {
        /// <summary>
        /// Maps each owning card to the VRF label added on its node. If two VRFs share a card, the
        /// later label replaces the earlier entry, so querier updates reach only that one.
        /// </summary>
        private readonly Dictionary<IElement, ILabel> nodeLabelViews = new Dictionary<IElement, ILabel>();
        protected IgmpDataHandler IgmpDataHandler { get; set; }
        protected IgmpMonitoringDataHandler IgmpMonitor { get; set; }

        #region set and restore node/label Visibility when Bus or PipeView

        private readonly GenericLabelModel myNodeLabelModel;
        private readonly ILabelStyle vrfLabelStyle;
        private readonly ElementPropertyList propertyList;
        /// <summary>
        /// Card to querier property whose PropertyChanged is hooked, kept so that UnSubscribe can
        /// unhook each one.
        /// </summary>
        private readonly Dictionary<IElement, IPropertyGui> cardProps;

        #endregion

        #region *** constructor ***

        /// <summary>
        /// All VRF labels share one model that places them outside the node's north-east corner
        /// with insets of 5, and one shared style.
        /// </summary>
        public GuiIgmpInfo()
        {
            ExteriorLabelModel el = new ExteriorLabelModel { Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(5) };
            myNodeLabelModel = new GenericLabelModel(el.CreateParameter(ExteriorLabelModel.Position.NorthEast));
            vrfLabelStyle = new VrfLabelStyle();
            propertyList = new ElementPropertyList();
            cardProps = new Dictionary<IElement, IPropertyGui>();
        }

        #endregion *** constructor ***

        #region IWizardInfo Members

        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            // Clearing first keeps querier events from touching labels that belong to a previous
            // graph.
            nodeLabelViews.Clear();
            this.GraphBaseVM = graphBaseVm;
            // The protocol layout is created only on the first call for this graph view model;
            // later calls reuse it and only clear its layouters.
            if (!GraphBaseVM.CreatedOtherLayout)
            {
                GraphBaseVM.CreatedOtherLayout = true;
                GraphBaseVM.MyLayout = new LayoutProtocolElement(this.GraphBaseVM);
            }
            else
            {
                this.GraphBaseVM.MyLayout.ClearLayouters();
            }

            IgmpDataHandler = new IgmpDataHandler(wizardData as IgmpWizardData);

            Service selectedVLan = Statics.ItsIModel.ModelGetConfiguredElement<Service>(IgmpDataHandler.SelectedVLAN);
            // The method returns early when there is no configured VLAN or no wizard for its
            // runtime type. No labels are added then and no after-layout action is scheduled.
            if (selectedVLan == null) return;

            GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(selectedVLan.GetType().Name);
            if (wizard == null) return;

            this.GuiServiceInfo = wizard.GetWizardInfo() as IServiceWizardToMiniAppInfo;

            // The service info is set to show layer-3 cards and ports as selectable and to add
            // none of its own labels, before it draws the VLAN graph.
            if (GuiServiceInfo != null)
            {
                GuiServiceInfo.ProtocolGraph = false;
                GuiServiceInfo.AddExtraLabels = false;
                GuiServiceInfo.Layer3VisibleInProtocolGraph = true;
                GuiServiceInfo.Layer3PortVisibleInProtocolGraph = true;
                GuiServiceInfo.Layer3CardSelectableInProtocolGraph = true;
                GuiServiceInfo.ConnectionsOrServicePipeGraph = true;
                GuiServiceInfo.RetrieveMultipleGraph(this.GraphBaseVM, new List<IElement> {selectedVLan});
            }

            // Labels come after the service graph because they attach to card nodes found in it.
            // The after-layout command then switches to the protocol bus layout once.
            AddVrfLabels();
            this.GraphBaseVM.MyLayout.ActionAfterLayoutCommand = ActionAfterLayoutCommand;
            this.GraphBaseVM.MyLayout.DoActionAfterLayout = true;
        }

        public override void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData)
        {
            // Both handlers must be set before SetGraphProperties, which reads IgmpMonitor.Cards;
            // RetrieveGraph sets IgmpDataHandler, which the property handler later reads.
            this.IgmpMonitor = new IgmpMonitoringDataHandler(monitoringData as IgmpMonitoringData);
            this.RetrieveGraph(graphBaseVm, wizardData);
            SetGraphProperties();

            // The legend is rebuilt from scratch with three entries describing the label states:
            // used, not used and active querier.
            GraphBaseVM.LegendListExtended.Clear();
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("■", GuiTranslation.Translate("IgmpMonitorVrfUsed", ModuleType.Wizard), Brushes.LightGray));
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("■", GuiTranslation.Translate("IgmpMonitorVrfNotUsed", ModuleType.Wizard), Brushes.Gray));
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("■", GuiTranslation.Translate("IgmpMonitorVrfAsActiveQuerier", ModuleType.Wizard), Brushes.Blue));
            GraphBaseVM.LegendExtendedVisible = true;
        }

        public override BaseControl GetPropertiesControl(WCFWizardData data) => new IgmpPropertiesControlVM(data, true);

        public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element) => new IgmpMonitor(data as IgmpMonitoringData);

        /// <summary>
        /// Does nothing when RetrieveGraph returned before it obtained a service info.
        /// </summary>
        public override void LayoutGraph()
        {
            if (this.GuiServiceInfo != null)
                this.GuiServiceInfo.LayoutGraph();
        }

        public override void RemoveGraphEvents()
        {
            UnSubscribe();
        }

        #endregion IWizardInfo Members

        #region *** IViewModelUpdate implementation ***

        //Not used:
        public void ElementNameChanged(IElement element) { }
        public void ElementsAdded(IElement parentElement, IList<IElement> childElements) { }
        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements) { }
        public void ElementUpdated(IElement element) { }

        #endregion *** IViewModelUpdate implementation ***

        #region *** INotifyViewModelsUpdate implementation ***

        public void AddLogLine(string time, string user, string address, string text) { }
        
        #endregion *** INotifyViewModelsUpdate implementation ***

        #region *** subscribe/unsubscribe methods ***

        public void Subscribe()
        {
        }

        /// <summary>
        /// Detaches the property list and removes the querier handler from every tracked property,
        /// then empties cardProps so the next SetGraphProperties starts from an empty map.
        /// </summary>
        public void UnSubscribe()
        {
            propertyList?.UnSubscribeElements(this);

            foreach (var p in cardProps)
            {
                p.Value.GuiBaseContent.PropertyChanged -= QuerierProp_PropertyChanged;
            }
            cardProps.Clear();
        }

        #endregion *** subscribe/unsubscribe methods ***

        #region *** private methods ***

        private void AddVrfLabels()
        {
            // Asks the model for the available VRFs through a wizard step; on failure it logs and
            // adds no labels. The returned data is loaded back into the handler so that
            // AvailableVRFs and SelectedVRFs reflect the reply.
            MethodResult methodResult = MethodResult.OK;
            IgmpDataHandler.WizardStep = IgmpWizardStep.RetrieveAvailableVrfs;
            WCFWizardData data = Statics.ItsIModel.WizardStep(IgmpDataHandler.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult + GuiTranslation.Translate(methodResult.ToString()));
                return;
            }
            IgmpDataHandler.WizardData = data;
            IgmpDataHandler.LoadWizardData(data);
            // An address is skipped unless it resolves to a configured VirtualRouter whose owner
            // card exists and has a node in the graph.
            foreach (Address addr in IgmpDataHandler.AvailableVRFs)
            {
                Protocol vrf;
                vrf = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(addr);
                if (vrf == null)
                    continue;

                VirtualRouter actVRF = vrf as VirtualRouter;
                if (actVRF == null)
                    continue;
                ConfiguredCard ownerCard = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>((actVRF.GetDatahandler(false) as IVrfDataHandler)?.SelectedOwner);
                if (ownerCard == null)
                    continue;

                IModelItem card = null;
                if (!GraphBaseVM.GetElementFromGraph(ownerCard, ref card))
                    continue;

                INode node = card as INode;
                if (node == null)
                    continue;

                // The initial status is only used or not used; the querier status is set later by
                // QuerierProp_PropertyChanged.
                VrfLabelTag.EnumVrfLabelStatus eStatus = IgmpDataHandler.SelectedVRFs.Contains(addr) ? VrfLabelTag.EnumVrfLabelStatus.eVrfUsed : VrfLabelTag.EnumVrfLabelStatus.eVrfNotUsed;
                var vrfLabelTag = new VrfLabelTag(eStatus)
                {
                    ItsElement = actVRF,
                    VrfToolTip = GetVRFInfo(actVRF)
                };

                var label = GraphBaseVM.ItsGraphVM.AddLabel(node, myNodeLabelModel.CreateDefaultParameter(), vrfLabelStyle, actVRF.GetShortName(), vrfLabelTag);
                // A used VRF enables its card's node; a not-used VRF leaves the node's status as
                // it was.
                if (node.Tag is NetworkNodeTag tag && eStatus != VrfLabelTag.EnumVrfLabelStatus.eVrfNotUsed)
                    tag.NodeEnabledStatus = true;

                nodeLabelViews[ownerCard] = label;
            }
        }

        /// <summary>
        /// Builds the tooltip: a line with the translated instance-name caption and the VRF's short
        /// name, then one "- value (short name)" line per router port, then lines for the VLAN
        /// settings whose key equals the selected VLAN.
        /// </summary>
        private string GetVRFInfo(VirtualRouter vrf)
        {
            IVrfDataHandler vrfDataHandler = vrf.GetDatahandler(false) as IVrfDataHandler;
            string ret = string.Empty;
            // A VRF without a data handler gets an empty tooltip.
            if (vrfDataHandler == null)
                return ret;
            ret = $"{GuiTranslation.Translate("WizardLabelProtocolInstanceName", ModuleType.Wizard)}: {vrf.GetShortName()}";
            ret += "\n";
            foreach (var kvp in vrfDataHandler.RouterPortSettings)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(kvp.Key);
                ret += $"- {kvp.Value} ({port.GetShortName()})";
                ret += "\n";
            }
            foreach (var kvp in vrfDataHandler.VirtualLanSettings)
            {
                if (kvp.Key.Equals(IgmpDataHandler.SelectedVLAN))
                {
                    Service vLan = Statics.ItsIModel.ModelGetConfiguredElement<Service>(kvp.Key);
                    ret += $"- {kvp.Value} ({vLan.GetShortName()})";
                    ret += "\n";
                }
            }
            return ret;
        }

        private bool IsIpAddressUsedInVrf(VirtualRouter vrf, string ipAddress)
        {
            IVrfDataHandler vrfDataHandler = vrf.GetDatahandler(false) as IVrfDataHandler;
            if (vrfDataHandler == null) return false;
            foreach (var kvp in vrfDataHandler.RouterPortSettings)
            {
                if (kvp.Value.Equals(ipAddress))
                    return true;
            }
            foreach (var kvp in vrfDataHandler.VirtualLanSettings)
            {
                if (kvp.Value.Split('/')[0] == ipAddress.Split('/')[0])
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For each monitored card found in the model, registers its querier table in the property
        /// list and hooks the change handler. It then processes all properties and subscribes so
        /// that values start arriving.
        /// </summary>
        private void SetGraphProperties()
        {
            foreach (var row in IgmpMonitor.Cards)
            {
                ConfiguredCard card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(row.CardAddress);
                if (card == null) continue;
                FullPropertyIdentifier querierTable = row.QuerierTableProp;
                IPropertyGui pgui = propertyList.AddElementProperty(querierTable, out MethodResult methodResult);
                if (methodResult.Success && pgui != null)
                {
                    pgui.GuiBaseContent.PropertyChanged += QuerierProp_PropertyChanged;
                    // Only the first property is kept per card, so a later row for the same card
                    // does not replace the entry that UnSubscribe unhooks.
                    if (!cardProps.ContainsKey(card))
                        cardProps.Add(card, pgui);
                }
            }
            propertyList.ProcessAllProperties();
            propertyList.SubscribeElements(this);
        }

        /// <summary>
        /// Reacts to a new querier value. Only labels of VRFs owned by the card behind the changed
        /// property are updated: one whose IP settings contain the value becomes querier, and the
        /// others return to used or not used.
        /// </summary>
        private void QuerierProp_PropertyChanged(object sender, EventArgs e)
        {
            IPropertyGui changedExecProp = (sender as GuiBaseContent)?.ParentProperty;
            if (changedExecProp == null)
                return;

            string currentQuerier = changedExecProp.PropertyImplementationGUI.VisibleInfoValue;
            foreach (Address addr in IgmpDataHandler.AvailableVRFs)
            {
                VirtualRouter vrf = Statics.ItsIModel.ModelGetConfiguredElement<VirtualRouter>(addr);
                if (vrf == null) continue;
                ConfiguredCard modelCard = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>((vrf.GetDatahandler(false) as IVrfDataHandler)?.SelectedOwner);
                // The property's element address identifies the card, which limits the update to
                // labels on that card.
                if (modelCard == null || !changedExecProp.Element.ElementAddress.Equals(modelCard.ElementAddress) || !nodeLabelViews.ContainsKey(modelCard))
                    continue;
                VrfLabelTag vrfLabelTag = nodeLabelViews[modelCard].Tag as VrfLabelTag;
                if (vrfLabelTag == null)
                    continue;
                if (IsIpAddressUsedInVrf(vrf, currentQuerier))
                    vrfLabelTag.LabelStatus = VrfLabelTag.EnumVrfLabelStatus.eQuerier;
                else
                    vrfLabelTag.LabelStatus = IgmpDataHandler.SelectedVRFs.Contains(addr) ? VrfLabelTag.EnumVrfLabelStatus.eVrfUsed : VrfLabelTag.EnumVrfLabelStatus.eVrfNotUsed;
            }
        }

        #region Layout

        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public ICommand ActionAfterLayoutCommand => actionAfterLayoutCommand ?? (actionAfterLayoutCommand = new RelayCommand<object>(param => ActionAfterLayout(param)));

        /// <summary>
        /// The flag is cleared first so the action runs only once per RetrieveGraph. The bus layout
        /// is applied only when the layout implements ILayoutProtocolElement.
        /// </summary>
        private void ActionAfterLayout(object param)
        {
            this.GraphBaseVM.MyLayout.DoActionAfterLayout = false;
            if ((this.GraphBaseVM.MyLayout as ILayoutProtocolElement) == null)
                return;
            var l = this.GraphBaseVM.MyLayout as ILayoutProtocolElement;
            l.ProtocolBusLayout();
        }

        #endregion Layout

        #endregion *** private methods ***

        private ICommand actionAfterLayoutCommand = null;
    }
}
