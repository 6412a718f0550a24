/*
 * Code-behind for the wizard's load page that builds its XAML and reports its load to the page's
 * view model.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardDHCPRelay
{
	/// <summary>
	/// Interaction logic for WizardLoadPage.xaml
	/// </summary>
	public partial class WizardLoadPage : UserControl
	{
		public WizardLoadPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// DataContext must already hold a WizardBasePageViewModel; the direct cast fails
		/// otherwise.
		/// </summary>
		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			((WizardBasePageViewModel)DataContext).PageLoaded();
		}
	}
}
