/*
 * WPF user control whose code-behind only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Interaction logic for SerialEthernetServiceTypeControl.xaml
    /// </summary>
    public partial class SerialEthernetServiceTypeControl : UserControl
    {
        public SerialEthernetServiceTypeControl()
        {
            // Builds the visual tree from the XAML; skipping it leaves the control empty.
            this.InitializeComponent();
        }
    }
}
