/*
 * Builds a wizard page from its XAML, then hands the Loaded event to the page's view model by
 * calling PageLoaded.
 */
using System.Windows.Controls;
using System.Windows;

using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
	public partial class WizardEventParamPage : UserControl
	{
		public WizardEventParamPage()
		{
			this.InitializeComponent();
		}
		#region Events
		/// <summary>
		/// DataContext must already hold a BasePageViewModel when Loaded fires, or the cast throws.
		/// </summary>
		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			((BasePageViewModel)this.DataContext).PageLoaded();
		}
		#endregion
	}
}
