namespace BELROBEX.Gui.WizardPIM
{
    using System.Windows;
    using System.Windows.Controls;
    using BELROBEX.GuiRD;

    /// <summary>
    /// Interaction logic for WizardSelectRvPointPage.xaml
    /// </summary>
    public partial class WizardSelectRvPointPage : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardSelectRvPointPage"/> class.
        /// </summary>
        public WizardSelectRvPointPage()
        {
           // Loading the XAML here is what hooks Page_Loaded to Loaded. Loaded can repeat when the
           // page is shown again, so PageLoaded may be called several times.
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
