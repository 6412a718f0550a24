using System.Windows.Controls;
using DevExpress.Xpf;
using DevExpress.Xpf.Grid;
using GuiModel.Core;
using BELROBEX.Gui.NetworkMonitor;
using BELROBEX.ServiceHosting.CrsServices.Configurator.Shared.Dto.Ips.ServerApplicationConfiguration.ProtocolAppConfiguration;
using BELROBEX.ServiceHosting.CrsServices.NetworkMonitor.Shared.Dto.Common;
using BELROBEX.ServiceHosting.CrsServices.NetworkMonitor.Shared.Dto.Converter.DeviceReferenceFactory;
using BELROBEX.ServiceHosting.CrsServices.NetworkMonitor.Shared.Dto.StateMonitoring.Ips.ServerApplicationMonitoring.ProtocolAppMonitoring;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    /// <summary>
    /// Interaction logic for VoiceProtocolAppMonitoringControl.xaml
    /// </summary>
    public partial class VoiceProtocolAppMonitoringControl : UserControl
    {
        /// <summary>
        /// The refresh button's bar docks into MonitorContainer in the grid's first row, so it sits
        /// directly above the tab control.
        /// </summary>
        public VoiceProtocolAppMonitoringControl()
        {
            InitializeComponent();
        }
    }
}
