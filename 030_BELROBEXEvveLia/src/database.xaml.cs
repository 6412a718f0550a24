/*
 * Builds the Databases view, a BaseView whose code-behind does nothing beyond loading its XAML
 * content when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for Database.xaml
    /// </summary>
    public partial class Databases : BaseView
    {
        public Databases()
        {
            this.InitializeComponent();
        }
    }
}
