/*
 * Code-behind for a WPF wizard page whose layout comes from XAML; its only behavior is handing its
 * load event to the view model set as its DataContext.
 */
namespace BELROBEX.Gui.WizardService
{
    using System.Windows;
    using System.Windows.Controls;

    using BELROBEX.GuiRD;

    /// <summary>
    /// Interaction logic for WizardOpticalLowSpeedSerialPortParamsPage.xaml
    /// </summary>
    public partial class WizardOpticalLowSpeedSerialPortParamsPage : UserControl
    {
        #region Constructors and Destructors

        public WizardOpticalLowSpeedSerialPortParamsPage()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Forwards the load to the page's view model; the DataContext must already be a
        /// WizardBasePageViewModel here, since a null or differently typed context makes the cast
        /// or call throw.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }

        #endregion
    }
}
