using System.Windows.Controls;
using BELROBEX.EvveLia.View.Base;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for Licenses.xaml
    /// </summary>
    public partial class Licenses : BaseView
    {
        /// <summary>
        /// The code-behind only builds the XAML content and adds no logic.
        /// </summary>
        public Licenses()
        {
            this.InitializeComponent();
        }
    }
}
