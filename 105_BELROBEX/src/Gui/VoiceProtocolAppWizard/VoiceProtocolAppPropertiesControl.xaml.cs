using System.Windows.Controls;
using DevExpress.Xpf;
using GuiModel.Core;
using BELROBEX.Gui.NetworkMonitor;
using BELROBEX.Gui.NetworkMonitor.Presentation.View.UserControl;
using BELROBEX.ServiceHosting.CrsServices.Configurator.Shared.Dto.Ips.ServerApplicationConfiguration.ProtocolAppConfiguration;
using BELROBEX.ServiceHosting.CrsServices.NetworkMonitor.Shared.Dto.Common;
using BELROBEX.ServiceHosting.CrsServices.NetworkMonitor.Shared.Dto.Converter.DeviceReferenceFactory;
using BELROBEX.ServiceHosting.CrsServices.NetworkMonitor.Shared.Dto.StateMonitoring.Ips.ServerApplicationMonitoring.ProtocolAppMonitoring;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    /// <summary>
    /// Interaction logic for VoiceProtocolAppPropertiesControl.xaml
    /// </summary>
    public partial class VoiceProtocolAppPropertiesControl : UserControl
    {
        /// <summary>
        /// All content comes from the XAML: a DevExpress bar docked on top holds the static
        /// config-properties item, above a tab control.
        /// </summary>
        public VoiceProtocolAppPropertiesControl()
        {
            InitializeComponent();
        }
    }
}
