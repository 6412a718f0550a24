/*
 * Wraps IGMP snooping monitoring data in an IElementMonitor by building its monitoring view model
 * once at construction and exposing it unchanged.
 */
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.IGMPSnooping;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
    public class IgmpSnoopingMonitor : IElementMonitor
    {
        public BaseControl MonitorBaseControl { get; }

        public IgmpSnoopingMonitor(IgmpSnoopingMonitoringData data)
        {
            MonitorBaseControl = new IgmpSnoopingMonitoringControlVM(data);
        }
    }
}
