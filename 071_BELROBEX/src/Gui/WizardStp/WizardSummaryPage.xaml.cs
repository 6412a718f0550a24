/*
 * Code-behind that builds the page's XAML content and, in its load handler, calls PageLoaded on
 * the page's view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardStp {

    public partial class WizardSummaryPage {
        public WizardSummaryPage() {
            this.InitializeComponent();
        }

        /// <summary>
        /// A null DataContext or one that is not a WizardBasePageViewModel throws; the EventArgs
        /// parameter still fits RoutedEventHandler.
        /// </summary>
        public void Page_Loaded(object source, EventArgs args) {
            ((WizardBasePageViewModel)this.DataContext).PageLoaded();
        }
    }

}
