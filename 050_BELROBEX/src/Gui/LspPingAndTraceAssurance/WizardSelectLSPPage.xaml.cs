using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
    /// <summary>
    /// View of the LSP ping and trace assurance wizard's LSP page (LspPingWizardSelectLSPPageVM, LspTraceWizardSelectLSPPageVM): the nodes, the LSPs between the chosen ends and their graph; not in the sources.
    /// </summary>
    public partial class WizardSelectLSPPage : UserControl
    {
        public WizardSelectLSPPage()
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
