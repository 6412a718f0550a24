/*
 * Code-behind for a user control that only loads its XAML-defined layout and adds no logic of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace BELROBEX.Gui.WizardPIM
{
    /// <summary>
    /// Interaction logic for PIMMonitoringControl.xaml
    /// </summary>
    public partial class PIMMonitoringControl : UserControl
    {

        public PIMMonitoringControl()
        {
            InitializeComponent();
        }
    }
}
