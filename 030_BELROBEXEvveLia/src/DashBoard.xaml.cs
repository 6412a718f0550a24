using BELROBEX.EvveLia.WindowServices;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.EvveLia.ViewModel.MiniApps;
using System.Windows;

namespace BELROBEX.EvveLia
{
    public partial class DashBoard : BaseView
    {
        /// <summary>
        /// Header images and tiles are declared in XAML only.
        /// </summary>
        public DashBoard()
        {
            InitializeComponent();
        }
    }
}
