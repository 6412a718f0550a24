/*
 * Code-behind for a WPF user control whose constructor loads the visual tree declared in its XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;
using System.Windows;

namespace BELROBEX.EvveLia
{
	public partial class FiberOpticsConfigurationReportConfigControl : UserControl
	{
		public FiberOpticsConfigurationReportConfigControl()
		{
			this.InitializeComponent();
		}
		#region Events
		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
		}
		#endregion
	}
}
