using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.EvveLia.View.MiniApps;
using BELROBEX.EvveLia.ViewModel;
using BELROBEX.EvveLia.ViewModel.MiniApps;
using BELROBEX.GuiNdac.LayoutViewControls;
using System.Windows.Controls.Primitives;

namespace BELROBEX.EvveLia
{
    public partial class EventLog : BaseView
    {
        /// <summary>
        /// Toolbar, event columns and detail area all come from XAML.
        /// </summary>
        public EventLog()
        {
            InitializeComponent();
        }
    }
}
