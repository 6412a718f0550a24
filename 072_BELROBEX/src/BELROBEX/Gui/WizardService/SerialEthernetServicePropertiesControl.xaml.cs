/*
 * WPF user control whose code-behind does nothing but load the layout from its XAML.
 */
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Interaction logic for SerialEthernetServicePropertiesControl.xaml
    /// </summary>
    public partial class SerialEthernetServicePropertiesControl : UserControl
    {
        public SerialEthernetServicePropertiesControl()
        {
            // Must run in the constructor so the XAML-defined children and bindings exist before
            // the control is shown.
            this.InitializeComponent();
        }
    }
}
