/*
 * Code-behind for the wizard summary page, which only forwards its load event to the view model;
 * DataContext must already be a WizardBasePageViewModel, or the cast fails.
 */
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService
{
    /// <summary>
    /// Interaktionslogik für WizardSummaryPage.xaml
    /// </summary>
    public partial class WizardSummaryPage
    {
        public WizardSummaryPage()
        {
            InitializeComponent();
        }

        public void Page_Loaded(object source, System.EventArgs args)
        {
            ((WizardBasePageViewModel) DataContext).PageLoaded();
        }
    }
}
