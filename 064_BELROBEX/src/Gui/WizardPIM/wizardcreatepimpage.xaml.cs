namespace BELROBEX.Gui.WizardPIM
{
    using System.Windows;
    using System.Windows.Controls;

    using BELROBEX.GuiRD;

    /// <summary>
    /// Interaction logic for WizardCreatePIMPage.xaml
    /// </summary>
    public partial class WizardCreatePIMPage : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardCreatePIMPage"/> class.
        /// </summary>
        public WizardCreatePIMPage()
        {
            // This call wires Loaded to Page_Loaded from the XAML. WPF may raise Loaded again each
            // time the page rejoins the visual tree, so PageLoaded can run more than once.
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
