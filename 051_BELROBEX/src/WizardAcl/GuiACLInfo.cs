using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.Gui.WizardAcl;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Wizard;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.WizardAcl
{
    /// <summary>
    /// Graph info for the MAC ACL wizard. It draws the selected VLAN's ports through the service's
    /// own wizard info and adds a label with the MAC addresses of each port that filters.
    /// </summary>
    public class GuiACLInfo : ProtocolWizardToMiniAppInfo
    {
        #region Attributes

        /// <summary>
        /// The MAC label SetPortMac added for each port; a new label replaces the old one.
        /// </summary>
        private readonly Dictionary<IElement, ILabel> macLabelViews = new Dictionary<IElement, ILabel>();

        private GenericLabelModel myMacLabelModel;

        protected MACACLDataHandler AclDataHandler { get; set; }
        #endregion

        public GuiACLInfo()
        {
            AddExtraLabels = true;
        }

        #region GraphInfo

        /// <summary>
        /// Retrieves the graph of the selected VLAN and prepares the layout.
        /// </summary>
        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            if (myMacLabelModel == null)
            {
                var macLabelExterior = new ExteriorLabelModel { Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(10) };
                myMacLabelModel = new GenericLabelModel(macLabelExterior.CreateParameter(ExteriorLabelModel.Position.North));
            }
            macLabelViews.Clear();

            GraphBaseVM = graphBaseVm;
            if (!GraphBaseVM.CreatedOtherLayout)
            {
                GraphBaseVM.CreatedOtherLayout = true;
                GraphBaseVM.MyLayout = new LayoutProtocolElement(GraphBaseVM);
            }
            else
            {
                GraphBaseVM.MyLayout.ClearLayouters();
            }

            AclDataHandler = new MACACLDataHandler(wizardData as MacAclWizardData);
            var service = Statics.ItsIModel.ModelGetConfiguredElement<Service>(AclDataHandler.SelectedVLAN);
            if (service == null) return;

            var childInfo = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(service.GetType().Name);
            if (childInfo == null) return;
            GuiServiceInfo = childInfo.GetWizardInfo() as IServiceWizardToMiniAppInfo;

            if (GuiServiceInfo != null)
            {
                GuiServiceInfo.ProtocolGraph = false;
                // This class adds the MAC labels itself.
                GuiServiceInfo.AddExtraLabels = false;
                GuiServiceInfo.ConnectionsOrServicePipeGraph = true;
                GuiServiceInfo.RetrieveMultipleGraph(GraphBaseVM, new List<IElement> { service });
            }

            GraphBaseVM.MyLayout.ActionAfterLayoutCommand = ActionAfterLayoutCommand;
            GraphBaseVM.MyLayout.DoActionAfterLayout = true;
        }

        public override void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData)
        {
            RetrieveGraph(graphBaseVm, wizardData);
        }

        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new MACAclPropertiesControlVM(data);
        }

        #endregion

        #region ProtocolGraph Methods

        /// <summary>
        /// Shows the MAC addresses of a port in a label on its node (other elements are ignored);
        /// a port that does not filter loses its label. follow picks the black follow style, else
        /// the white one; layout=false when the caller lays out the port labels itself.
        /// </summary>
        public void SetPortMac(IElement element, bool enabled, string macData, bool follow = true, bool layout = true)
        {
            var port = element as Port;
            if (port == null || GuiServiceInfo == null) return;

            GuiServiceInfo.EnableElementInProtocolGraph(port, enabled);
            GuiServiceInfo.CheckElementInProtocolGraph(port, enabled);

            if (macLabelViews.ContainsKey(port))
            {
                GraphBaseVM.ItsGraphVM.Remove(macLabelViews[port]);
                macLabelViews.Remove(port);
            }

            IModelItem item = null;
            if (enabled && !string.IsNullOrEmpty(macData) && GraphBaseVM.GetElementFromGraph(port, ref item))
            {
                var owner = (item as IPort)?.Owner as INode;
                if (owner != null)
                {
                    var style = follow ? MyStyles.BlackFollowConnectedLabelStyle() : MyStyles.WhiteConnectedLabelStyle();
                    macLabelViews.Add(port, GraphBaseVM.ItsGraphVM.AddLabel(owner, myMacLabelModel.CreateDefaultParameter(), style, macData.Trim()));
                }
            }

            if (layout)
            {
                (GraphBaseVM.MyLayout as ILayoutProtocolElement)?.ProtocolPortLabelLayout();
            }
        }

        /// <summary>
        /// Only restyles an existing MAC label; a port without one is left as it is.
        /// </summary>
        public void SetFollowMacLabel(IElement element, bool follow)
        {
            var port = element as Port;
            if (port == null || !macLabelViews.ContainsKey(port)) return;

            GraphBaseVM.ItsGraphVM.SetStyle(macLabelViews[port], follow ? MyStyles.BlackFollowConnectedLabelStyle() : MyStyles.WhiteConnectedLabelStyle());
        }

        #endregion

        #region ActionAfterLayout

        private ICommand actionAfterLayoutCommand;
        public ICommand ActionAfterLayoutCommand => actionAfterLayoutCommand ??
                                                    (actionAfterLayoutCommand = new RelayCommand<object>(ActionAfterLayout));

        /// <summary>
        /// Once the service graph is laid out, each port of the wizard data shows whether it
        /// filters and its MAC addresses; then the port labels are laid out.
        /// </summary>
        private void ActionAfterLayout(object param)
        {
            GraphBaseVM.MyLayout.DoActionAfterLayout = false;

            if (AclDataHandler.MACACLPorts != null)
            {
                foreach (var pair in AclDataHandler.MACACLPorts)
                {
                    var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(pair.Key);
                    if (port != null)
                    {
                        MethodResult result = new MethodResult(MethodResult.OK);
                        SetPortMac(port, pair.Value.MACACLEnabled, AclDataHandler.GetMacAddressesForElement(pair.Key, ref result), false, false);
                    }
                }
            }

            var protocolLayouter = GraphBaseVM.MyLayout as ILayoutProtocolElement;
            if (protocolLayouter != null)
            {
                protocolLayouter.ProtocolBusLayout();
                protocolLayouter.ProtocolPortLabelLayout();
            }
        }

        #endregion
    }
}
