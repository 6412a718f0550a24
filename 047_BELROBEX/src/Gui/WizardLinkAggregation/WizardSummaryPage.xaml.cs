/*
 * Initializes the page's XAML controls and lets its WizardBasePageViewModel run its page-loaded
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardLinkAggregation
{
    public partial class WizardSummaryPage : UserControl
    {
        public WizardSummaryPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An unset or differently typed DataContext makes this throw.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
