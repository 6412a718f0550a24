/*
 * Summary wizard page whose load handler only calls PageLoaded on the bound view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardAcl {
    /// <summary>
    /// Interaction logic for WizardXSummaryPage.xaml
    /// </summary>
    public partial class WizardXSummaryPage : UserControl {
        public WizardXSummaryPage() {
            InitializeComponent();
        }

        /// <summary>
        /// Public and takes plain EventArgs, so any event can call it; both parameters go unused.
        /// </summary>
        public void Page_Loaded(Object source, EventArgs args) {
            // DataContext must already hold a WizardBasePageViewModel, or the cast throws.
            WizardBasePageViewModel data = (WizardBasePageViewModel)this.DataContext;
            data.PageLoaded();
        }
    }
}
