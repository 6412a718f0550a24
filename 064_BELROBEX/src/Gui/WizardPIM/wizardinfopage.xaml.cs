namespace BELROBEX.Gui.WizardPIM
{
    using System.Windows;
    using System.Windows.Controls;

    using BELROBEX.GuiRD;

    /// <summary>
    /// Interaction logic for WizardInfoPage.xaml
    /// </summary>
    public partial class WizardInfoPage : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardInfoPage"/> class.
        /// </summary>
        public WizardInfoPage()
        {
            // Without this call the XAML hookup of Page_Loaded never happens and the view model is
            // never told. A null DataContext makes the handler throw instead of skipping.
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
