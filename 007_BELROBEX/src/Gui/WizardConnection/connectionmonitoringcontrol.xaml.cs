/*
 * Code-behind for a user control that only builds its XAML-defined content in the constructor and
 * adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// Interaction logic for ConnectionMonitoringControl.xaml
    /// </summary>
    public partial class ConnectionMonitoringControl : UserControl
    {
        public ConnectionMonitoringControl()
        {
            InitializeComponent();
        }
    }
}
