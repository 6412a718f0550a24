namespace BELROBEX.Gui.WizardPIM
{
    using System.Windows;
    using System.Windows.Controls;
    using BELROBEX.GuiRD;

    /// <summary>
    /// Interaction logic for WizardSelectBsPage.xaml
    /// </summary>
    public partial class WizardSelectBsPage : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardSelectBsPage"/> class.
        /// </summary>
        public WizardSelectBsPage()
        {
           // This call attaches Page_Loaded through the XAML. The handler assumes DataContext is
           // already a WizardBasePageViewModel, since the cast throws on null or on another type.
           InitializeComponent();
        }

        /// <summary>
        /// When Page is loaded, a message will be sent to the models page view model and it will update the view accordingly.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
