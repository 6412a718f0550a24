/*
 * Wraps voice service monitoring data as an IElementMonitor whose control is a
 * VoiceServiceMonitoringControlVM, built once in the constructor and exposed read-only.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.VoiceService.NetworkMonitor;
using BELROBEX.NetworkConfigurator.Service;
using System.Windows.Controls;

namespace BELROBEX.Gui.VoiceServiceWizard
{
    public class VoiceServiceMonitor : IElementMonitor
    {
        private BaseControl monitorBaseControl;

        public BaseControl MonitorBaseControl
        {
            get { return monitorBaseControl; }
        }

        public VoiceServiceMonitor(VoiceServiceMonitoringData data)
        {
            monitorBaseControl = new VoiceServiceMonitoringControlVM(data);
        }
    }
}
