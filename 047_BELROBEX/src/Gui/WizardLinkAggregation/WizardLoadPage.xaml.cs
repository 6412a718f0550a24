/*
 * Builds the page's XAML controls and forwards loading to its view model.
 */
using System.Windows;
using System.Windows.Controls;

using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardLinkAggregation
{
    public partial class WizardLoadPage : UserControl
    {
        public WizardLoadPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null DataContext, or one that is not a WizardBasePageViewModel, throws here.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
