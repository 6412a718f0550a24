/*
 * Code-behind for a wizard page that builds its XAML controls and passes the load event to its
 * view model.
 */
using BELROBEX.GuiRD;
using System;
using System.Windows.Controls;
using System.Windows;

namespace BELROBEX.Gui.WizardVLANRouting
{
    /// <summary>
    /// Interaction logic for WizardSummaryPage.xaml
    /// </summary>
    public partial class WizardSummaryPage : UserControl
    {
        public WizardSummaryPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes plain EventArgs and is public, yet it also needs DataContext to be a
        /// WizardBasePageViewModel.
        /// </summary>
        public void Page_Loaded(object source, EventArgs args)
        {
            ((WizardBasePageViewModel)DataContext).PageLoaded();
        }
    }
}
