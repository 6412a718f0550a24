/*
 * Code-behind for a WPF wizard page that builds its XAML layout and, once shown, tells its view
 * model the page has loaded.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using BELROBEX.GuiRD;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
	public partial class WizardSelectPortPage : UserControl
	{

		#region constructor

		/// <summary>
		/// public constructor of WizardSelectPortPage
		/// </summary>
		public WizardSelectPortPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// DataContext must already be a WizardBasePageViewModel; otherwise the cast throws.
		/// </summary>
		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			((WizardBasePageViewModel)this.DataContext).PageLoaded();
		}

		#endregion

	}

}
