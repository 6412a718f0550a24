/*
 * Wraps IGMP monitoring data in an element monitor whose control is a monitoring view model, built
 * once in the constructor.
 */
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;


namespace BELROBEX.Gui.WizardIgmp
{
    public class IgmpMonitor : IElementMonitor
    {
        public BaseControl MonitorBaseControl{ get; }

        public IgmpMonitor(IgmpMonitoringData data)
        {
            MonitorBaseControl = new IgmpMonitoringControlVM(data);
        }
    }
}
