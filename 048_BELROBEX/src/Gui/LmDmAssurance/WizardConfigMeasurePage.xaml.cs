using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.LmDmAssurance
{
    /// <summary>
    /// View of the LM/DM assurance wizard's measurement page (LmWizardConfigMeasurePageVM, DmWizardConfigMeasurePageVM); not in the sources.
    /// </summary>
    public partial class WizardConfigMeasurePage : UserControl
    {
        public WizardConfigMeasurePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tells the page view model (the DataContext) that its view is loaded.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((BasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
