/*
 * Supplies the PIM wizard's mini-app with its graph, legend, property panel and monitoring view.
 * Both graph entry points store the wizard data handler and the graph view model. They then hand
 * drawing of the base graph to the VRF wizard's info object, passing the VRFs selected for PIM.
 * The monitoring path also adds a bootstrap-router legend entry and colours the node of the active
 * bootstrap router with the same brush.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.LabelModels;

namespace BELROBEX.WizardPIM
{
    public class GuiPIMInfo : ProtocolWizardToMiniAppInfo
    {
        private IServiceWizardToMiniAppInfo guiServiceInfo;

        protected PIMDataHandler PIMDataHandler { get; set; }

        GenericLabelModel myNodeLabelModel;
        protected IMyGraphBase GraphBaseVM { get; set; }
        readonly System.Windows.Media.Brush bsRouterBrush = System.Windows.Media.Brushes.Blue;
        Dictionary<IElement, yWorks.yFiles.UI.Model.ILabel> nodeLabelViews = new Dictionary<IElement, yWorks.yFiles.UI.Model.ILabel>();
        yWorks.yFiles.UI.Drawing.ILabelStyle vrfLabelStyle;

        public GuiPIMInfo()
        {

        }

        public override void RetrieveGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData)
        {
            // Both properties must be set before RetrieveBaseGraph runs, because it reads them.
            this.PIMDataHandler = new PIMDataHandler(wizardData);
            this.GraphBaseVM = graphBaseVm;
            this.RetrieveBaseGraph();
        }

        public override void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData)
        {
            this.PIMDataHandler = new PIMDataHandler(wizardData);
            this.GraphBaseVM = graphBaseVm;
            // The base graph is drawn first so that ElementsInGraph already holds the nodes that
            // AddMonitoringProperties searches.
            RetrieveBaseGraph();
            AddLegend();
            AddMonitoringProperties(monitoringData);
        }

        private void RetrieveBaseGraph()
        {
            // Only the first VirtualRouter protocol in the model is used to locate the VRF wizard.
            // If there is none, or no matching wizard, or no VRF info object, no graph is drawn.
            BELROBEX.Gui.VRF.VirtualRouter vrfProt =
                Statics.ItsIModel.GetProtocols().OfType<BELROBEX.Gui.VRF.VirtualRouter>().FirstOrDefault();

            if (vrfProt != null)
            {
                GuiWizard vrfWiz = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(vrfProt.GetType().Name);
                if (vrfWiz == null)
                    return;
                IVrfWizardToMiniAppInfo wizInfo = vrfWiz.GetWizardInfo() as IVrfWizardToMiniAppInfo;
                if (wizInfo != null)
                {
                    wizInfo.RetrieveVrfBaseGraph(GraphBaseVM, this.PIMDataHandler.SelectedVrfs);
                }
            }
        }

        private void AddLegend()
        {
            // Clearing first keeps repeated monitoring refreshes from stacking duplicate legend
            // rows.
            GraphBaseVM.LegendListExtended.Clear();
            GraphBaseVM.LegendListExtended.Add(new LegendListItem("■",
                GuiTranslation.Translate("PIMWizardBsRouter", ModuleType.Wizard),
                this.bsRouterBrush));            
            GraphBaseVM.LegendExtendedVisible = true;
        }

        private void AddMonitoringProperties(MonitoringData monitoringData)
        {
            PIMMonitoringDataHandler pimWizData = new PIMMonitoringDataHandler(monitoringData as PIMMonitoringData);

            // The first bootstrap flagged as active wins. If none is active, the null-conditional
            // yields null and no node is coloured.
            Address bootstrapRouter = pimWizData.PIMBoostraps.FirstOrDefault(bsr => bsr.ActiveBootstrap)?.VirtualRouter;
            if(bootstrapRouter != null)
            {
                // The graph entry is found by comparing element addresses. When none matches,
                // nodeTag ends up null and the brush call is skipped.
                VirtualRouterNodeTag nodeTag = (VirtualRouterNodeTag)GraphBaseVM.ElementsInGraph.FirstOrDefault(e => ((Address)e.Key.ElementAddress).Equals((Address)bootstrapRouter)).Value?.Tag;
                nodeTag?.SetInfoBrush(this.bsRouterBrush);
            }
        }

        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new BELROBEX.Gui.WizardPIM.PIMPropertiesControlVM(data, true);
        }

        public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            return new NotImplemented();
        }

        public override void LayoutGraph()
        {
            // Does nothing while guiServiceInfo is null.
            if (this.guiServiceInfo != null)
                this.guiServiceInfo.LayoutGraph();
        }

        public void ClearNodeLabel(IElement element)
        {
            // Only ConfiguredCard elements can carry a label here, so any other element type
            // returns at once.
            ConfiguredCard configuredCard = element as ConfiguredCard;
            if (configuredCard == null)
                return;
            if (nodeLabelViews.ContainsKey(configuredCard))
            {
                this.GraphBaseVM.ItsGraphVM.Remove(nodeLabelViews[configuredCard]);
                nodeLabelViews.Remove(configuredCard);
            }
        }
    }
}
