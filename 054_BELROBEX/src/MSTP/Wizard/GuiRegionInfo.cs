/*
 * Drives the MSTP region view of the wizard graph by reusing the service wizard's graph builder.
 * RetrieveGraph builds label styles once, prepares or clears the layout, wraps the wizard data in
 * an MstpDataHandler, configures the service wizard info and draws the selected services. It then
 * arms a one-shot command that runs after the next layout, marking each selected interface module
 * and L2CP port in the graph. SetElement gives each marked element a region border label, keeping
 * at most one per element in regionLabels. RetrieveGraph must run first, since it sets
 * GraphBaseVM, the handler and GuiServiceInfo used afterwards.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.Gui.MSTP;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.MSTP.Wizard
{
    public class GuiRegionInfo : ProtocolWizardToMiniAppInfo
    {
        /// <summary>
        /// Records the labels added per element so they can be replaced or removed when the element
        /// is toggled again.
        /// </summary>
        private readonly Dictionary<IElement, List<ILabel>> regionLabels =
            new Dictionary<IElement, List<ILabel>>();

        private ILabelStyle regionLabelStyle;
        private ILabelStyle regionTextLabelStyle;
        private ILabelStyle newRegionTextLabelStyle;
        private GenericLabelModel regionLabelModel;
        private GenericLabelModel regionTextLabelModel;
        private MstpDataHandler MstpDataHandler { get; set; }
        public void SetElement(IElement element, bool enabled, bool layout = true)
        {
            // The service graph's own state is updated and the displays invalidated before labels
            // are touched.
            GuiServiceInfo.CheckElementInProtocolGraph(element, enabled);
            GraphBaseVM.ItsGraphVM.InvalidateDisplays();
            IModelItem foundElement = null;
            if (enabled && GraphBaseVM.GetElementFromGraph(element, ref foundElement))
            {
                var node = foundElement as INode;
                if (node != null)
                {
                    // The border label has empty text and is added before any older labels are
                    // removed, so the element is never left without a border.
                    var regionLabel = GraphBaseVM.ItsGraphVM.AddLabel(node, regionLabelModel.CreateDefaultParameter(), regionLabelStyle, string.Empty);
                    // Replacing earlier labels keeps a single border when an element is enabled
                    // twice.
                    if (regionLabels.ContainsKey(element))
                    {
                        foreach (var label in regionLabels[element])
                        {
                            GraphBaseVM.ItsGraphVM.Remove(label);
                        }
                        regionLabels.Remove(element);
                    }
                    regionLabels.Add(element, new List<ILabel>() { regionLabel });
                }
            }
            else if (!enabled && regionLabels.ContainsKey(element))
            {
                // Only the first label is removed, which matches the one-item list created when
                // enabling.
                GraphBaseVM.ItsGraphVM.Remove(regionLabels[element][0]);
                regionLabels.Remove(element);
            }
        }

        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            // Forgets labels from an earlier build; they are not removed from any graph here.
            regionLabels.Clear();
            InitGraph();
            GraphBaseVM = graphBaseVm;
            // The first call installs a LayoutProtocolElement; later calls reuse it and only clear
            // its layouters.
            if (!GraphBaseVM.CreatedOtherLayout)
            {
                GraphBaseVM.CreatedOtherLayout = true;
                GraphBaseVM.MyLayout = new LayoutProtocolElement(GraphBaseVM);
            }
            else
            {
                GraphBaseVM.MyLayout.ClearLayouters();
            }
            // The handler must exist before the service loop below reads its selection.
            CreateDataHandler(wizardData);
            InitServiceInfo();
            var serviceList = new List<IElement>() ;
            foreach(var servAddr in MstpDataHandler.SelectedServices)
            {
                // Stored service addresses are resolved to configured Service elements for the
                // graph builder.
                var service = Statics.ItsIModel.ModelGetConfiguredElement<Service>(servAddr);
                serviceList.Add(service);
            }
            GuiServiceInfo.RetrieveMultipleGraph(GraphBaseVM,serviceList);
            // Arms the after-layout command so region marking happens once the graph has
            // positions.
            GraphBaseVM.MyLayout.ActionAfterLayoutCommand = ActionAfterLayoutCommand;
            GraphBaseVM.MyLayout.DoActionAfterLayout = true;
        }
        public override void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData,
            MonitoringData monitoringData)
        {
            // Monitoring shows the same graph; the monitoring data is not used for it.
            RetrieveGraph(graphBaseVm, wizardData);
        }
        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new MstpRegionPropertiesControlVM(data, true);
        }

        public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            // The `as` cast hands null to the monitor when the data is not MSTP monitoring data.
            return new MstpRegionMonitor(data as MstpMonitoringData);
        }

        private RelayCommand<object> actionAfterLayoutCommand;
        public ICommand ActionAfterLayoutCommand
        {
            get
            {
                // Created once and cached, so the layout always receives the same command
                // instance.
                return actionAfterLayoutCommand ?? (actionAfterLayoutCommand = new RelayCommand<object>(param =>
                {
                    ActionAfterLayout(param);
                }));
            }
        }

        private void ActionAfterLayout(object param)
        {
            // Turning the flag off first makes the marking run only after the first layout
            // following RetrieveGraph.
            GraphBaseVM.MyLayout.DoActionAfterLayout = false;
            ActionAfterLayoutForProtocol();
        }

        private void InitServiceInfo()
        {
            // If the service wizard cannot be found, the method returns before changing any graph
            // settings.
            var serviceWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("ServiceWizard");
            if (serviceWizard == null)
            {
                return;
            }
            GuiServiceInfo = serviceWizard.GetWizardInfo() as IServiceWizardToMiniAppInfo;
            if (GuiServiceInfo == null)
            {
                return;
            }
            if (GuiServiceInfo.GraphBaseVM != null)
            {
                // A graph built earlier by the service wizard info is cleared before it is reused
                // here.
                GuiServiceInfo.ClearGraph();
            }
            // Configures the shared builder for this view: Layer 3 cards shown and selectable,
            // their ports hidden, and no extra labels.
            GuiServiceInfo.ProtocolGraph = false;
            GuiServiceInfo.AddExtraLabels = false;
            GuiServiceInfo.Layer3VisibleInProtocolGraph = true;
            GuiServiceInfo.Layer3PortVisibleInProtocolGraph = false;
            GuiServiceInfo.Layer3CardSelectableInProtocolGraph = true;
            GuiServiceInfo.ConnectionsOrServicePipeGraph = false;
        }

        private bool initGraphDone;
        private void InitGraph()
        {
            // Styles and label models are built only once per instance, however often
            // RetrieveGraph runs.
            if (initGraphDone)
            {
                return;
            }
            initGraphDone = true;
            //region borders
            regionLabelStyle = new NodeStyleLabelStyleAdapter(
                MyStyles.RegionStyle(),
                new SimpleLabelStyle(new Typeface("Arial"), 10, Brushes.Black)) { LabelStyleInsets = new InsetsD(20) };
            //region label
            regionTextLabelStyle = new SimpleLabelStyle(new Typeface("Arial"), 10, Brushes.Black);
            newRegionTextLabelStyle = new SimpleLabelStyle(new Typeface("Arial"), 10, Brushes.Chartreuse);
            // Region text labels sit 15 units north of the node.
            var teb = new ExteriorLabelModel { Insets = new InsetsD(15) };
            regionTextLabelModel = new GenericLabelModel(teb.CreateParameter(ExteriorLabelModel.Position.North));
            //region label
            var teb2 = new ExteriorLabelModel { Insets = new InsetsD(2) };
            // Border labels use a 2-unit inset north, hugging the node more closely than the text
            // labels.
            regionLabelModel = new GenericLabelModel(teb2.CreateParameter(ExteriorLabelModel.Position.North));
        }

        /// <summary>
        /// Create a specific data handler for class <see cref="GuiRegionInfo"/>
        /// </summary>
        /// <param name="data">Required for data handler initialization</param>
        private void CreateDataHandler(WCFWizardData data)
        {
            // The cast throws if the wizard data is not MstpWizardData.
            MstpDataHandler = new MstpDataHandler((MstpWizardData)data);
        }

        private void ActionAfterLayoutForProtocol()
        {
            // Cards are marked first, then ports; each is enabled in the service graph and given a
            // border label.
            foreach (var cardAddr in MstpDataHandler.SelectedInterfaceModules)
            {
                var card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(cardAddr);
                GuiServiceInfo.EnableElementInProtocolGraph(card, true);
                SetElement(card, true, false);
            }
            foreach (var portAddr in MstpDataHandler.SelectedL2CPPorts)
            {
                var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddr);
                GuiServiceInfo.EnableElementInProtocolGraph(port, true);
                SetElement(port, true, false);
            }
        }
    }
}
