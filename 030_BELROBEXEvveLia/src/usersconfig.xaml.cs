/*
 * Builds the UsersConfig view, a BaseView whose code-behind does nothing beyond loading its XAML
 * content when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for UsersConfig.xaml
    /// </summary>
    public partial class UsersConfig : BaseView
    {
        public UsersConfig()
        {
            this.InitializeComponent();
        }
    }
}
