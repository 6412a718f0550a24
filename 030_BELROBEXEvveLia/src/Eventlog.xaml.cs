/*
 * Hosts the event log view, and its constructor only loads the layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.EvveLia.ViewModel;
using System.Windows.Controls.Primitives;

namespace BELROBEX.EvveLia
{
    public partial class EventLog : BaseView
    {
        public EventLog()
        {
            InitializeComponent();
        }
    }
}
