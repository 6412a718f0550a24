/*
 * Wizard page code-behind that loads its markup and forwards Page_Loaded to the view model's
 * PageLoaded.
 */
using System.Windows;
using System.Windows.Controls;

using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmp
{
    /// <summary>
    /// Interaction logic for WizardSelectServicePage.xaml
    /// </summary>
    public partial class WizardSelectServicePage : UserControl
    {
        #region Constructors

        public WizardSelectServicePage()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Relies on DataContext being a WizardBasePageViewModel, because the as cast yields null
        /// for any other type.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as WizardBasePageViewModel).PageLoaded();
        }

        #endregion
    }
}
