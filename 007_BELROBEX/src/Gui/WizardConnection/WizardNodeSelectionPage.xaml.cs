/*
 * Builds a wizard page from XAML, notifies its view model on load, and keeps the selected row of
 * the TableLinkNodes grid in view.
 */
using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardConnection
{
    /// <summary>
    /// Interaction logic for WizardNodeSelectionPage.xaml
    /// </summary>
    public partial class WizardNodeSelectionPage : UserControl
    {
        public WizardNodeSelectionPage()
        {
            InitializeComponent();
        }

        private void TableLinkNodes_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // Scrolls to each newly selected row, so a selection outside the visible rows still
            // appears on screen.
            TableLinkNodes.View.ScrollIntoView(e.NewItem);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
