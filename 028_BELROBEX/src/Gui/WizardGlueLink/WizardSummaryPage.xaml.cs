/*
 * Code-behind for the wizard's summary page, which builds its XAML content and notifies its view
 * model on Loaded so the view model can prepare the summary data.
 */
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardGlueLink
{
    /// <summary>
    /// Interaction logic for WizardSummaryPage.xaml
    /// </summary>
    public partial class WizardSummaryPage : UserControl
    {
        #region Constructor

        public WizardSummaryPage()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// PageLoaded is called on every Loaded event, which WPF can raise again when the page is
        /// reattached to the visual tree.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }

        #endregion
    }
}
