namespace BELROBEX.Gui.WizardPIM
{
    using System.Windows;
    using System.Windows.Controls;

    using BELROBEX.GuiRD;

    /// <summary>
    /// Interaction logic for WizardConfigIntPage.xaml
    /// </summary>
    public partial class WizardConfigIntPage : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardConfigIntPage"/> class.
        /// </summary>
        public WizardConfigIntPage()
        {
            // InitializeComponent loads the XAML that attaches Page_Loaded to Loaded, so it must
            // stay. DataContext must be a WizardBasePageViewModel by then, or the cast in the
            // handler throws.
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
