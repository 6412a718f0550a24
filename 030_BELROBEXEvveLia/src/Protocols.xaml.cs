/*
 * Code-behind view whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;
using BELROBEX.EvveLia.View.Base;

namespace BELROBEX.EvveLia
{
    public partial class Protocols : BaseView
    {
        public Protocols()
        {
            InitializeComponent();
        }
    }
}
