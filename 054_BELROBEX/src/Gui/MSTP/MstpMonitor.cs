/*
 * Exposes an MSTP monitoring view model, built once in the constructor from the given data, as the
 * monitor's base control.
 */
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MSTP
{
    public class MstpMonitor : IElementMonitor
    {
        public MstpMonitor(MstpMonitoringData data)
        {
            MonitorBaseControl = new MstpMonitoringControlVM(data);
        }

        public BaseControl MonitorBaseControl { get; }
    }
}
