namespace BELROBEX.Gui.WizardPIM
{
    using System.Windows;
    using System.Windows.Controls;

    using BELROBEX.GuiRD;

    /// <summary>
    /// Interaction logic for WizardLoadPage.xaml
    /// </summary>
    public partial class WizardLoadPage : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardLoadPage"/> class.
        /// </summary>
        public WizardLoadPage()
        {
            // InitializeComponent attaches Page_Loaded, which casts DataContext to
            // WizardBasePageViewModel. Any other type or null throws there, so the view model must
            // be assigned first.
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
