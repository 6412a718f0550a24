/*
 * Code-behind for a user control whose only work is building its XAML-defined content when it is
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// Interaction logic for ConnectionPropertiesControl.xaml
    /// </summary>
    public partial class ConnectionPropertiesControl : UserControl
    {
        public ConnectionPropertiesControl()
        {
            InitializeComponent();
        }
    }
}
