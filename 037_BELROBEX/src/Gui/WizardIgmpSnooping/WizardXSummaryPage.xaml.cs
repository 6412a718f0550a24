/*
 * Code-behind for a wizard summary page that builds its XAML content and passes its loaded event
 * on to the page's view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
    /// <summary>
    /// Interaction logic for WizardXSummaryPage.xaml
    /// </summary>
    public partial class WizardXSummaryPage : UserControl
    {
        public WizardXSummaryPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The DataContext must already be a WizardBasePageViewModel or a subtype; otherwise the
        /// direct cast throws InvalidCastException, or NullReferenceException if it is null.
        /// </summary>
        public void Page_Loaded(Object source, EventArgs args)
        {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
    }
}
