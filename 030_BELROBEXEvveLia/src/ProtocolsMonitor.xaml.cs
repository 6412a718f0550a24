/*
 * Code-behind for a protocols monitor view built on BaseView. It only loads its XAML; any further
 * behaviour comes from the markup and the base class.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Charts;
using DevExpress.Mvvm.UI;

using DevExpress.Mvvm.GridSupport;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Bars;
using BELROBEX.EvveLia.View.Base;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for ProtocolsMonitor.xaml
    /// </summary>
    public partial class ProtocolsMonitor : BaseView
    {
        public ProtocolsMonitor()
        {
            InitializeComponent();
        }
    }
}
