/*
 * Wraps service monitoring data in an element monitor whose only content is a
 * ServiceMonitoringControlVM. That view model is built at construction with refresh enabled and
 * exposed through MonitorBaseControl.
 */
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.Gui.WizardService
{
    public class ServiceMonitor : IElementMonitor
    {
        private BaseControl monitorBaseControl;

        public BaseControl MonitorBaseControl
        {
            get { return this.monitorBaseControl; }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="data">WSDataCarrier general monitoring infos for the Service Monitor</param>
        public ServiceMonitor(ServiceMonitoringData data)
        {
            this.monitorBaseControl = new ServiceMonitoringControlVM(data, true);
        }
    }
}
