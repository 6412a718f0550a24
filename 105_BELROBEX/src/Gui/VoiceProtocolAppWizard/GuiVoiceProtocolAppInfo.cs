/*
 * Builds the summary-page protocol graph for the voice protocol app wizard by borrowing the graph
 * of the selected service and then labelling its voice ports. RetrieveGraph resets label and
 * layout state, resolves the selected service to that service's own wizard info, switches the info
 * into protocol-graph mode and lets it fill the shared graph view model. It then arms a command
 * that the layout runs after automatic layout. That command calls SetPort for each configured FXS
 * port and then runs the bus and port-label layouts once. SetPort keeps at most one added label
 * per port in labelViews, so repeated calls replace labels rather than stacking them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    #region GuiProtocolWizardToMiniAppInfo.

    /// <summary>
    /// The class to override the WizardInfo. 
    /// </summary>
    public class GuiVoiceProtocolAppInfo : ProtocolWizardToMiniAppInfo
    {
        /// <summary>
        /// The property that stores the data handler.
        /// </summary>
        protected IVoiceProtocolAppWizardDataHandler DataHandler { get; set; }

       


        public GuiVoiceProtocolAppInfo()
        {
            AddExtraLabels = true;
        }

        /// <summary>
        /// Stays null until InitGraph runs; SetPort dereferences it, so port labels can only be
        /// added after RetrieveGraph has been called.
        /// </summary>
        private GenericLabelModel myMacLabelModel = null;
        private const string ADDRESSLABELSTRING = "[1] {0}\r\n[2] {1}";

        private void InitGraph()
        {
            // The guard means the label model is built once per instance, and later RetrieveGraph
            // calls reuse it.
            if (initGraphDone)
                return;
            initGraphDone = true;

            // The generic model offers three label positions north of the owner, 10, 30 and 50
            // units away; the first one passed to the constructor is the default that SetPort uses
            // through CreateDefaultParameter.
            var myLabelModel1 = new ExteriorLabelModel {Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(10)};
            var myLabelModel2 = new ExteriorLabelModel {Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(30)};
            var myLabelModel3 = new ExteriorLabelModel {Insets = new yWorks.Canvas.Geometry.Structs.InsetsD(50)};
            myMacLabelModel = new GenericLabelModel(myLabelModel1.CreateParameter(ExteriorLabelModel.Position.North));
            myMacLabelModel.AddParameter(myLabelModel2.CreateParameter(ExteriorLabelModel.Position.North));
            myMacLabelModel.AddParameter(myLabelModel3.CreateParameter(ExteriorLabelModel.Position.North));
        }


        /// <summary>
        /// Maps each port to the label SetPort added for it, so a later call can remove that label
        /// from the graph before adding a new one.
        /// </summary>
        Dictionary<IElement, ILabel> labelViews = new Dictionary<IElement, ILabel>();

        /// <summary>
        /// Populates the <see cref="IMyGraphBase"/> for the wizard's summary page.
        /// </summary>
        /// <param name="graphBaseVm"></param>
        /// <param name="wizardData"> </param>
        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            InitGraph();
            // Forgetting the previous graph's labels keeps SetPort from trying to remove labels
            // that belong to earlier graph content.
            labelViews.Clear();

            GraphBaseVM = graphBaseVm;
            // The first call creates the protocol layout and marks it as created; later calls
            // reuse that layout and only clear its layouters.
            if (!GraphBaseVM.CreatedOtherLayout)
            {
                GraphBaseVM.CreatedOtherLayout = true;
                GraphBaseVM.MyLayout = new LayoutProtocolElement(GraphBaseVM);
            }
            else
            {
                GraphBaseVM.MyLayout.ClearLayouters();
            }

            //Get the serviceAdddress from the wizard dataOrder
            var protocolDataHandler = wizardData as VoiceProtocolAppWizardData;

            // Kept in a property because ActionAfterLayout reads the FXS port properties from it
            // after layout has run.
            DataHandler = new VoiceProtocolAppWizardDataHandler(protocolDataHandler);


            // Each early return below leaves the layout reset but registers no after-layout
            // action, so no port labels are added.
            var service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(DataHandler.SelectedServiceAddress);

            if (service == null)
                return;

            var wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(service.GetType().Name);

            if (wizard == null)
                return;

            //Get the miniAppInfo from the wizard
            var wizardInfo = wizard.GetWizardInfo();
            GuiServiceInfo = wizardInfo as IServiceWizardToMiniAppInfo;

            if (GuiServiceInfo == null)
                return;

            // These flags put the service's info into protocol-graph mode, showing layer-3
            // elements and ports and turning off its own extra labels, because this class adds the
            // port labels itself.
            GuiServiceInfo.ProtocolGraph = true;
            GuiServiceInfo.AddExtraLabels = false;
            GuiServiceInfo.Layer3VisibleInProtocolGraph = true;
            GuiServiceInfo.Layer3PortVisibleInProtocolGraph = true;
            //Get the graphBaseVM from the service & add the items to our own graphBaseVM
            GuiServiceInfo.RetrieveGraph(GraphBaseVM, service.GetItsWizardData());


            #region Automatic Port label.

            // The layout runs the command once DoActionAfterLayout is set, and ActionAfterLayout
            // clears the flag again.
            GraphBaseVM.MyLayout.ActionAfterLayoutCommand = ActionAfterLayoutCommand;

            GraphBaseVM.MyLayout.DoActionAfterLayout = true;

            #endregion
        }

        public override void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData)
        {
            // The monitoring graph is built the same way as the configuration graph;
            // monitoringData is not used.
            RetrieveGraph(graphBaseVm, wizardData);
        }


        #region other..

        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new VoiceProtocolAppPropertiesControlVM(data);
        }

        public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            // The cast goes through object because the parameter type cannot be cast to this type
            // directly; any other runtime type throws InvalidCastException.
            return new VoiceProtocolAppMonitor((BELROBEX.VoiceProtocolApp.NetworkMonitor.VoiceProtocolAppMonitoringData)(object)data);
        }

        /// <summary>
        /// Needs GuiServiceInfo, which only RetrieveGraph sets. Elements that are not ports are
        /// ignored. The port is enabled and checked in the service graph, and any earlier label is
        /// removed. When the port is enabled and labelData is not blank, a label is added to the
        /// node that owns the port's visual. follow chooses the black follow style over the white
        /// style, and layout runs the port-label layout immediately.
        /// </summary>
        public void SetPort(IElement element, bool enabled, string labelData, bool follow= true, bool layout= true)
        {
            var port = element as GUIModel.Port;
            if(port == null)
                return;
            GuiServiceInfo.EnableElementInProtocolGraph(port, enabled);
            GuiServiceInfo.CheckElementInProtocolGraph(port, enabled);

            // Removing the old label first keeps each port at no more than one added label.
            if (labelViews.ContainsKey(port))
            {
                this.GraphBaseVM.ItsGraphVM.Remove(labelViews[port]);
                labelViews.Remove(port);
            }

            // A disabled port ends this call with no label.
            if(!enabled)
                return;

            IModelItem portVis = null;
            if(GraphBaseVM.GetElementFromGraph(port, ref portVis))
            {
                // The label is attached to the node that owns the port, not to the port itself.
                var node = (portVis as IPort)?.Owner as INode;
                if(node != null && !string.IsNullOrWhiteSpace(labelData))
                {
                    var label = GraphBaseVM.ItsGraphVM.AddLabel(node, myMacLabelModel.CreateDefaultParameter(), follow ? MyStyles.BlackFollowConnectedLabelStyle() : MyStyles.WhiteConnectedLabelStyle(), labelData);
                    labelViews.Add(port, label);
                }
            }

            // ActionAfterLayout passes false here so the label layout runs once after all ports
            // are set, not once per port.
            if (layout)
                (GraphBaseVM.MyLayout as BELROBEX.EvveLia.ILayoutProtocolElement)?.ProtocolPortLabelLayout();
        }

        #region Action after Automatic Layout.

        private ICommand actionAfterLayoutCommand;
        /// <summary>
        /// Created lazily and cached, so every RetrieveGraph hands the same command instance to the
        /// layout.
        /// </summary>
        public ICommand ActionAfterLayoutCommand => actionAfterLayoutCommand ?? (actionAfterLayoutCommand = new RelayCommand<object>(param => { ActionAfterLayout(param); }));

        private void ActionAfterLayout(object param)
        {
            // Clearing the flag first stops the action from repeating on later layouts.
            GraphBaseVM.MyLayout.DoActionAfterLayout = false;


            if (DataHandler.FxsPortPropertiesDictionary != null)
            {
                // Create table rows from the FxsPortPropertiesDictionary.
                foreach (var kvp in DataHandler.FxsPortPropertiesDictionary)
                {
                    // Addresses that do not resolve to a configured port are skipped.
                    var port = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(kvp.Key);

                    if(port != null)
                    {
                        var label = kvp.Value.UserName;
                        // White style and no per-port layout; the bus and port-label layouts run
                        // once below.
                        SetPort(port, true, label, false, false);
                    }
                }
            }

            (GraphBaseVM.MyLayout as BELROBEX.EvveLia.ILayoutProtocolElement)?.ProtocolBusLayout();

            (GraphBaseVM.MyLayout as BELROBEX.EvveLia.ILayoutProtocolElement)?.ProtocolPortLabelLayout();
        }

        private bool initGraphDone;

        #endregion

        #endregion
    }

    #endregion
}
