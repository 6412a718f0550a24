using System;
using System.Windows;

using BELROBEX.GuiRD;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardDHCPServer
{
    /// <summary>
    /// Interaction logic for WizardSummaryPage.xaml
    /// </summary>
    public partial class WizardSummaryPage : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardSummaryPage"/> class.
        /// </summary>
        public WizardSummaryPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Taking EventArgs instead of RoutedEventArgs still fits the Loaded handler type, since
        /// delegate parameters accept base types.
        /// </summary>
        public void Page_Loaded(object source, EventArgs args)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
