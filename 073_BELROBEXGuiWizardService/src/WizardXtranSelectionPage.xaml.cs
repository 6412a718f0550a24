/*
 * Code-behind for the Xtran selection page; besides loading its XAML, it only tells its
 * WizardBasePageViewModel DataContext that the page has loaded, so DataContext must be of that
 * type first.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Interaktionslogik für WizardXtranSelectionPage.xaml
    /// </summary>
    public partial class WizardXtranSelectionPage
    {
        public WizardXtranSelectionPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel) DataContext).PageLoaded();
        }
    }
}
