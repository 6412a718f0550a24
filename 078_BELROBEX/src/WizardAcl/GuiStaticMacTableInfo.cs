/*
 * Draws the protocol graph for a static MAC table wizard by reusing the graph of the service that
 * the wizard targets. RetrieveGraph loads the wizard data and looks up the selected service and
 * its GUI wizard, then lets that wizard's info draw the service. After layout, ActionAfterLayout
 * enables and checks the selected port in that graph and reruns the bus and port label layouts.
 * Monitoring requests take the same path.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.StaticMacTable.NetworkConfigurator.Wizard;
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.LabelModels;

namespace BELROBEX.WizardAcl
{
    public class GuiStaticMacTableInfo : ProtocolWizardToMiniAppInfo
    {
        GenericLabelModel myMacLabelModel;
        protected StaticMacTableWizardDataHandler DataHandler { get; set; }

        public GuiStaticMacTableInfo()
        {

        }

        bool initGraphDone = false;
        /// <summary>
        /// Runs once per instance. It builds a label model with three north positions outside the
        /// node, stacked 10, 30 and 50 units out.
        /// </summary>
        private void InitGraph()
        {
            if (this.initGraphDone) return;
            this.initGraphDone = true;

            var labelModelMac = new ExteriorLabelModel()
            {
                Insets = new InsetsD(10)
            };
            var labelModelPortlevel = new ExteriorLabelModel() { Insets = new InsetsD(30) };
            var labelModelVfi = new ExteriorLabelModel() { Insets = new InsetsD(50) };

            myMacLabelModel = new GenericLabelModel(labelModelMac.CreateParameter(ExteriorLabelModel.Position.North));
            myMacLabelModel.AddParameter(labelModelPortlevel.CreateParameter(ExteriorLabelModel.Position.North));
            myMacLabelModel.AddParameter(labelModelVfi.CreateParameter(ExteriorLabelModel.Position.North));
        }

        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            this.InitGraph();
            GraphBaseVM = graphBaseVm;

            // Creates the protocol layout only on the first call for this graph. Later calls reuse
            // it after clearing its layouters.
            if (!GraphBaseVM.CreatedOtherLayout)
            {
                GraphBaseVM.CreatedOtherLayout = true;
                GraphBaseVM.MyLayout = new LayoutProtocolElement(GraphBaseVM);
            }
            else
            {
                GraphBaseVM.MyLayout.ClearLayouters();
            }

            // Throws if the data is not static MAC table wizard data.
            DataHandler = new StaticMacTableWizardDataHandler(wizardData);

            var service = Statics.ItsIModel.ModelGetConfiguredElement<Service>(DataHandler.SelectedServiceAddress);
            if (service == null)
                return;

            // The GUI wizard is found by the runtime type name of the selected service.
            var guiWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(service.GetType().Name);
            if (guiWizard == null)
                return;

            this.GuiServiceInfo = guiWizard.GetWizardInfo() as IServiceWizardToMiniAppInfo;

            if (GuiServiceInfo != null)
            {
                // The service view is drawn in protocol mode without extra labels. It uses the
                // service's own wizard data, not the static MAC data.
                this.GuiServiceInfo.ProtocolGraph = true;
                this.GuiServiceInfo.AddExtraLabels = false;
                this.GuiServiceInfo.RetrieveGraph(this.GraphBaseVM, service.GetItsWizardData());
                GraphBaseVM.MyLayout.ActionAfterLayoutCommand = ActionAfterLayoutCommand;
                // Arms the one-shot callback, which ActionAfterLayout disarms.
                GraphBaseVM.MyLayout.DoActionAfterLayout = true;
            }
        }

        public override void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData)
        {
            // Monitoring data is ignored, so the graph is the same as in configuration.
            RetrieveGraph(graphBaseVm, wizardData);
        }

        private ICommand actionAfterLayoutCommand;
        public ICommand ActionAfterLayoutCommand
        {
            get { return actionAfterLayoutCommand ?? (actionAfterLayoutCommand = new RelayCommand<Object>(ActionAfterLayout)); }
        }

        void ActionAfterLayout(object param)
        {
            // Cleared first, so later layout passes skip this until RetrieveGraph arms it again.
            this.GraphBaseVM.MyLayout.DoActionAfterLayout = false;
            var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(DataHandler.SelectedPortAddress);

            if (port == null)
                return;

            this.GuiServiceInfo.EnableElementInProtocolGraph(port, true);
            this.GuiServiceInfo.CheckElementInProtocolGraph(port, true);

            var layout = this.GraphBaseVM.MyLayout as ILayoutProtocolElement;
            layout.ProtocolBusLayout();
            layout.ProtocolPortLabelLayout();

        }
    }
}
