/*
 * A plain user control whose constructor only builds the content declared in its XAML, without
 * setting a theme of its own.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Interaction logic for AddAuthenticationProvider.xaml
    /// </summary>
    public partial class AddAuthenticationProvider : UserControl
    {
        public AddAuthenticationProvider()
        {
            InitializeComponent();
        }
    }
}
