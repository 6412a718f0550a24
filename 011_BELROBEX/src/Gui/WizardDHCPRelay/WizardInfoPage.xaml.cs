/*
 * Code-behind for the wizard's info page that builds its XAML and passes the load event to the
 * page's view model.
 */
using System.Windows;
using System.Windows.Controls;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardDHCPRelay
{
	/// <summary>
	/// Interaction logic for WizardInfoPage.xaml
	/// </summary>
	public partial class WizardInfoPage : UserControl
	{
		public WizardInfoPage()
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
