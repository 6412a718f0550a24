/*
 * Code-behind for the VLAN tag/untag selection page, which passes itself to its view model on load
 * and reports whether the grid holds validation errors.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Interaktionslogik für WizardVlanTagUntagSelectionPage.xaml
    /// </summary>
    public partial class WizardVlanTagUntagSelectionPage
    {
        public WizardVlanTagUntagSelectionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MyUserControl is set before PageLoaded runs, so the view model already holds this page
        /// while it handles the load.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).MyUserControl = this;
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }

        /// <summary>
        /// Returns true while the VLAN grid's view reports a validation error.
        /// </summary>
        public bool CheckForTableErrors()
        {
            return VlanTagUntagGrid.View.HasValidationError;
        }
    }
}
