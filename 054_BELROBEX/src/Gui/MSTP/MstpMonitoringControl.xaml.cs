/*
 * Code-behind for a WPF user control that does nothing except build its markup-defined content in
 * the constructor.
 */
namespace BELROBEX.Gui.MSTP
{
    using System.Windows;
    using System.Windows.Controls;

    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;



    /// <summary>
    /// Interaction logic for MstpMonitoringControl.xaml
    /// </summary>
    public partial class MstpMonitoringControl : UserControl
    {
        public MstpMonitoringControl()
        {
            InitializeComponent();
        }
    }
}
