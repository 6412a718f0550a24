namespace BELROBEX.Gui.WizardPIM
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using BELROBEX.GuiRD;

    /// <summary>
    /// Interaction logic for WizardSummaryPage.xaml
    /// </summary>
    public partial class WizardSummaryPage : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardSummaryPage"/> class.
        /// </summary>
        public WizardSummaryPage()
        {
            // The XAML attaches the public Page_Loaded here; its EventArgs parameter still fits
            // the RoutedEventHandler expected by Loaded, because a delegate may take a more
            // general argument type.
            InitializeComponent();
        }

        /// <summary>
        /// When Page is loaded, a message will be sent to the models page view model and it will update the view accordingly.
        /// </summary>
        /// <param name="source">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The e.
        /// </param>
        public void Page_Loaded(object source, EventArgs args)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
