/*
 * WPF user control whose code-behind only builds the layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.MRP
{
    /// <summary>
    /// Interaction logic for MRPMonitoringControl.xaml
    /// </summary>
    public partial class MRPMonitoringControl : UserControl
    {
        public MRPMonitoringControl()
        {
            // Creates the XAML-declared elements.
            InitializeComponent();
        }
    }
}
