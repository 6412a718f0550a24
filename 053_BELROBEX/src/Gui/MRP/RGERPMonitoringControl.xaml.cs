/*
 * WPF user control code-behind whose constructor only builds the layout declared in its XAML.
 */
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows.Controls;

namespace BELROBEX.Gui.MRP
{
    /// <summary>
    /// Interaction logic for RGERPMonitoringControl.xaml
    /// </summary>
    public partial class RGERPMonitoringControl : UserControl
    {
        public RGERPMonitoringControl()
        {
            InitializeComponent();
        }
    }
}
