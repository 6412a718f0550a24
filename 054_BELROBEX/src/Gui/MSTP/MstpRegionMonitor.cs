/*
 * Wraps MSTP monitoring data as an element monitor whose control is a region monitoring view
 * model, refreshed on creation.
 */
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MSTP
{
    public class MstpRegionMonitor : IElementMonitor
    {
        public BaseControl MonitorBaseControl { get; }

        public MstpRegionMonitor(MstpMonitoringData data)
        {
            MonitorBaseControl = new MstpRegionMonitoringControlVM(data, true);
        }
    }
}
