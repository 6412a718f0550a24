/*
 * Connects the VRRP wizard to the browser views. Monitoring data becomes a VRRPMonitor, wizard
 * data becomes a properties view, and graph retrieval is passed to the base.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardVRRP
{
    public class GuiVRRPInfo : ProtocolWizardToMiniAppInfo
    {
        protected IVRRPDataHandler DataHandler { get; set; }


        public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            // The cast throws if data is not VRRPMonitoringData.
            return new VRRPMonitor((VRRPMonitoringData)data);
        }

        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new VRRPPropertiesControlVM(data);
        }

        public override void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData)
        {
            base.RetrieveGraph(graphBaseVm, wizardData);
        }
    }
}
