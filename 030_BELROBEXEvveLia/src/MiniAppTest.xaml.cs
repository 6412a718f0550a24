/*
 * Code-behind for a base view that only builds its XAML-defined content.
 */
using System.Windows.Controls;
using BELROBEX.EvveLia.View.Base;

namespace BELROBEX.EvveLia
{
    public partial class MiniAppTest : BaseView
    {
        public MiniAppTest()
        {
            InitializeComponent();
        }
    }
}
