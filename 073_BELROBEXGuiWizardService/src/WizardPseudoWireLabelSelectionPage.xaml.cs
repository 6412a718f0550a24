/*
 * Code-behind for a wizard page with the mplsLabelGrid grid: on load it registers itself with its
 * WizardBasePageViewModel, then calls PageLoaded, and it reports whether the grid has validation
 * errors.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Interaction logic for WizardPseudoWireLabelSelectionPage.xaml
    /// </summary>
    public partial class WizardPseudoWireLabelSelectionPage : UserControl
    {
        public WizardPseudoWireLabelSelectionPage()
        {
            ThemeManager.SetTheme(this, new Theme("NDACTheme1", "DevExpress.Xpf.Themes.NDACTheme1.v16.2") { AssemblyName = "DevExpress.Xpf.Themes.NDACTheme1.v16.2" });

            InitializeComponent();
        }

        /// <summary>
        /// MyUserControl is assigned first so the view model can reach this page during PageLoaded.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as WizardBasePageViewModel).MyUserControl = this;

            (DataContext as WizardBasePageViewModel).PageLoaded();
        }

        public bool CheckForTableErrors()
        {
            return mplsLabelGrid.View.HasValidationError;
        }
    }
}
