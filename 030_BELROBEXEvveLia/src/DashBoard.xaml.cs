using BELROBEX.EvveLia.View.Base;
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
