/*
 * Code-behind for a user control that only builds its XAML-defined content and adds no behaviour
 * of its own.
 */
using System.Windows.Controls;
using DevExpress.Xpf;
using DevExpress.Xpf.Grid;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    /// <summary>
    /// Interaction logic for VoiceProtocolAppMonitoringControl.xaml
    /// </summary>
    public partial class VoiceProtocolAppMonitoringControl : UserControl
    {
        public VoiceProtocolAppMonitoringControl()
        {
            InitializeComponent();
        }
    }
}
