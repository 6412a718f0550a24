/*
 * Element monitor for VRRP. It builds its monitoring view model once, in the constructor, and
 * returns that same instance on every read.
 */
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardVRRP
{
    public class VRRPMonitor : IElementMonitor
    {
        private BaseControl monitorBaseControl;

        public BaseControl MonitorBaseControl
        {
            get { return this.monitorBaseControl; }
        }

        public VRRPMonitor(VRRPMonitoringData data)
        {
            this.monitorBaseControl = new VRRPMonitoringControlVM(data);
        }
    }
}
