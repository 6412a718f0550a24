/*
 * Code-behind for a user control that keeps its output text box scrolled to the newest text.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.EvveLia
{
	/// <summary>
	/// Interaction logic for CLIPage.xaml
	/// </summary>
	public partial class CLIPage : UserControl
	{
		public CLIPage()
		{
			this.InitializeComponent();
		}

		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
		}

		private void Output_TextChanged(object sender, TextChangedEventArgs e)
		{
			// This runs on every text change, so newly appended output stays visible without
			// manual scrolling.
			ScrollText.ScrollToBottom();
		}
	}
}
