/*
 * Code-behind for a wizard page that builds its XAML and tells the page's view model when the page
 * has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardDHCPRelay
{
	/// <summary>
	/// Interaction logic for WizardConfigureRelayPage.xaml
	/// </summary>
	public partial class WizardConfigureRelayPage : UserControl
	{
		public WizardConfigureRelayPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The hard cast throws if DataContext is null or is not a WizardBasePageViewModel, so the
		/// view model must be set before loading.
		/// </summary>
		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			((WizardBasePageViewModel)DataContext).PageLoaded();
		}
	}
}
