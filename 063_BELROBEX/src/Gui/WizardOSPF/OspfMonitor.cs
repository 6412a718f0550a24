using BELROBEX.GuiRD;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    /// Monitoring control for OSPF
    /// </summary>
    public class OspfMonitor : IElementMonitor
    {
        /// <summary>
        /// Backing field for the monitoring control
        /// </summary>
        private BaseControl monitorBaseControl;

        /// <summary>
        /// Gets the monitor base control
        /// </summary>
        public BaseControl MonitorBaseControl => this.monitorBaseControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="OspfMonitor"/> class.
        /// </summary>
        /// <param name="data">
        /// The OSPFMonitoringData to be used by the initialized object.
        /// </param>
        public OspfMonitor(OSPFMonitoringData data)
        {
            // The view model loads both tables synchronously in its constructor, so constructing
            // this monitor already queries the element managers.
            this.monitorBaseControl = new OSPFMonitoringControlVM(data);
        }
    }
}
