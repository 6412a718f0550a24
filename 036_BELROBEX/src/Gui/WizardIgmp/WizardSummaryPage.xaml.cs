using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmp
{
    /// <summary>
    ///     Interaction logic for WizardSummaryPage.xaml
    /// </summary>
    public partial class WizardSummaryPage : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        /// XAML wires Loaded to Page_Loaded, whose EventArgs parameter accepts RoutedEventArgs; it
        /// needs a WizardBasePageViewModel DataContext or it throws.
        /// </summary>
        public WizardSummaryPage()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Event for when page is loads
        /// </summary>
        public void Page_Loaded(object source, System.EventArgs args)
        {
            (this.DataContext as WizardBasePageViewModel).PageLoaded();
        }

        #endregion
    }
}
