/*
 * Wraps circuit emulation monitoring data in the TDM monitoring view model and exposes it as the
 * monitor's control.
 */
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    public class TdmServiceMonitor : IElementMonitor
    {
        private BaseControl monitorBaseControl;
        public BaseControl MonitorBaseControl
        {
            get { return monitorBaseControl; }
        }

        public TdmServiceMonitor(CircuitEmulationServiceMonitoringData data)
        {
            monitorBaseControl = new TdmServiceMonitoringControlVM(data);
        }
    }
}
