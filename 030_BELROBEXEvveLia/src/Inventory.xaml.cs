/*
 * Code-behind view whose constructor only loads its XAML markup.
 */
using System.Windows;
using BELROBEX.EvveLia.View.Base;

namespace BELROBEX.EvveLia
{
    public partial class Inventory : BaseView
    {
        public Inventory()
        {
            this.InitializeComponent();
        }
    }
}
