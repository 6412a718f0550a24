/*
 * Adapts MRP monitoring data to the element monitor interface by wrapping it in an
 * MRPMonitoringControlVM, exposed as the monitor's control.
 */
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MRP
{
    public class MRPMonitor : IElementMonitor
    {
        public BaseControl MonitorBaseControl { get; }

        public MRPMonitor (MRPMonitoringData data)
        {
            MonitorBaseControl = new MRPMonitoringControlVM (data);
        }
    }
}
