/*
 * WPF user control code-behind that only loads its markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardIgmp
{
    /// <summary>
    ///     Interaction logic for IgmpMonitoringControl.xaml
    /// </summary>
    public partial class IgmpMonitoringControl : UserControl
    {
        public IgmpMonitoringControl()
        {
            this.InitializeComponent();
        }
    }
}
