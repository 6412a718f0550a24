/*
 * Wizard page control that builds its XAML and notifies its bound view model once loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardStaticMacTable
{
    public partial class WizardLoadPage : UserControl
    {
        public WizardLoadPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null DataContext makes this cast throw.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BELROBEX.GuiRD.WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
