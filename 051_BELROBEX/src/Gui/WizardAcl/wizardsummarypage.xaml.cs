/*
 * Summary page of the wizard; when loaded it notifies the bound WizardBasePageViewModel through
 * PageLoaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardAcl {
    /// <summary>
    /// Interaction logic for WizardSummaryPage.xaml
    /// </summary>
    public partial class WizardSummaryPage : UserControl {
        public WizardSummaryPage() {
            InitializeComponent();
        }

        /// <summary>
        /// Public, and typed with plain EventArgs so it accepts any event's arguments; source and
        /// args are ignored.
        /// </summary>
        public void Page_Loaded(Object source, EventArgs args) {
            // DataContext must be a WizardBasePageViewModel here, otherwise the cast or the call
            // throws.
            WizardBasePageViewModel data = (WizardBasePageViewModel)this.DataContext;
            data.PageLoaded();
        }
    }
}
