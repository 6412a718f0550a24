/*
 * Base view whose constructor only loads the components declared in XAML.
 */
using System.Windows.Controls;
using BELROBEX.EvveLia.View.Base;

namespace BELROBEX.EvveLia
{
    public partial class Oam : BaseView
    {
        public Oam()
        {
            InitializeComponent();
        }
    }
}
