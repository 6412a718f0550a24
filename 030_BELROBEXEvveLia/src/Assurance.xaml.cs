/*
 * Code-behind view whose constructor only loads its XAML markup.
 */
using BELROBEX.EvveLia.View.Base;

namespace BELROBEX.EvveLia
{
    public partial class Assurance : BaseView
    {
        public Assurance()
        {
            this.InitializeComponent();
        }
    }
}
