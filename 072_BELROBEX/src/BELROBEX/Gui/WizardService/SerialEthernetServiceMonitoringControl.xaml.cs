/*
 * WPF user control whose code-behind only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Interaction logic for SerialEthernetServiceMonitoringControl.xaml
    /// </summary>
    public partial class SerialEthernetServiceMonitoringControl : UserControl
    {
        public SerialEthernetServiceMonitoringControl()
        {
            // Builds the control from its XAML; elements named there stay null until this call
            // runs.
            this.InitializeComponent();
        }
    }
}
