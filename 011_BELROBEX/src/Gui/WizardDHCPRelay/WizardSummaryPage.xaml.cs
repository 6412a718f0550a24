/*
 * Code-behind for the wizard's summary page that builds its XAML and passes its load to the page's
 * view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardDHCPRelay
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
		/// This handler is public and takes any EventArgs, so other code can call it directly as
		/// well as through the load event.
		/// </summary>
		public void Page_Loaded(object source, EventArgs args)
		{
			((WizardBasePageViewModel)DataContext).PageLoaded();
		}
	}
}
