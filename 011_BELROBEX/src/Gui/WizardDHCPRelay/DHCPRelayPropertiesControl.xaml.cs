/*
 * Code-behind for a control that sizes the columns of its two grids to fit their content whenever
 * AutoFit runs.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace BELROBEX.Gui.WizardDHCPRelay
{
	/// <summary>
	/// Interaction logic for DHCPRelayPropertiesControl.xaml
	/// </summary>
	public partial class DHCPRelayPropertiesControl : UserControl
	{
		public DHCPRelayPropertiesControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each grid is cast with "as" and called through "?.", so a grid whose View is not a
		/// TableView is skipped rather than throwing.
		/// </summary>
		private void AutoFit(object sender, RoutedEventArgs e)
		{
		(tableViewProtocolProperties.View as TableView)?.BestFitColumns();
		(tableViewSelectedVrfs.View as TableView)?.BestFitColumns();
		}
	}
}
