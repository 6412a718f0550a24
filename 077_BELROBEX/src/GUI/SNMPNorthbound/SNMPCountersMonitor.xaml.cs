/*
 * Code-behind for the counters monitor view; it only loads the content defined in its XAML through
 * InitializeComponent.
 */
using System.Windows;
using DevExpress.Xpf.Bars;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.GuiRD;

namespace BELROBEX.GUI.SNMPNorthbound
{
    /// <summary>
    /// Interaction logic for SNMPCountersMonitor.xaml
    /// </summary>
    public partial class SNMPCountersMonitor : BaseView
    {
        public SNMPCountersMonitor()
        {
            InitializeComponent();
        }
    }
}
