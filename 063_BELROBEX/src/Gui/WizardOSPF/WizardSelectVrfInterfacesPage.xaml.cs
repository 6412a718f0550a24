using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardOSPF
{
    /// <summary>
    /// Interaction logic for WizardSelectVrfInterfacesPage.xaml
    /// </summary>
    public partial class WizardSelectVrfInterfacesPage : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardSelectVrfInterfacesPage"/> class.
        /// </summary>
        public WizardSelectVrfInterfacesPage()
        {
            this.InitializeComponent();
        }

        #endregion
        #region WizardConfigurationPage Members

        /// <summary>
        /// A DataContext of another type throws InvalidCastException. A null DataContext passes
        /// both casts and then fails with NullReferenceException.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BasePageViewModel)(WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
        #endregion
    }
}
