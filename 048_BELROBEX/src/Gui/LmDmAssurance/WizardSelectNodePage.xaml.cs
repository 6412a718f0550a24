using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.LmDmAssurance
{
    /// <summary>
    /// View of the LM/DM assurance wizard's node page (LmWizardSelectNodePageVM, DmWizardSelectNodePageVM): the nodes, the routes between the chosen ends and their graph; not in the sources.
    /// </summary>
    public partial class WizardSelectNodePage : UserControl
    {
        public WizardSelectNodePage()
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
