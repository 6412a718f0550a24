/*
 * When the page loads, it notifies its view model, which must be a WizardBasePageViewModel, by
 * calling PageLoaded.
 */
using System.Windows.Controls;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Interaction logic for WizardLoadPage.xaml
    /// </summary>
    public partial class WizardLoadPage : UserControl
    {
        public WizardLoadPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// WPF can raise Loaded more than once, so this can run more than once.
        /// </summary>
        void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }

    }
}
