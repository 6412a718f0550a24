/*
 * Links static routing wizard data to its views: properties appear in a
 * StaticRoutingPropertiesControlVM, and the monitoring graph ignores the monitoring data and
 * reuses RetrieveGraph.
 */
namespace BELROBEX.Gui.WizardRouting {
  using Common;
  using EvveLia;
  using GuiRD;
  using NetworkConfigurator.Wizard;
  using BELROBEX.GUIModel;

  public class GuiStaticRoutingInfo : ProtocolWizardToMiniAppInfo {
    protected StaticRoutingDataHandler DataHandler { get; set; }

    public override BaseControl GetPropertiesControl(WCFWizardData data) {
      return new StaticRoutingPropertiesControlVM(data);
    }

    public override void RetrieveMonitoringGraph(IMyGraphBase graphBaseVm, WCFWizardData wizardData, MonitoringData monitoringData) {
      RetrieveGraph(graphBaseVm, wizardData);
    }
  }
}
