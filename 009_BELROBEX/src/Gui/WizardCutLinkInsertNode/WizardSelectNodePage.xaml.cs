using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid.LookUp;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
	/// <summary> 
	/// Codebehind file to user control class: WizardSelectNodePage
	/// </summary>
	public partial class WizardSelectNodePage : UserControl
	{

		#region constructor

		/// <summary>
		/// public constructor of WizardSelectNodePage
		/// </summary>
		public WizardSelectNodePage()
		{
			// Builds the grid and bar containers from XAML and wires Page_Loaded; named controls
			// are null before this call.
			InitializeComponent();
		}

		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			((WizardBasePageViewModel)this.DataContext).PageLoaded();
		}


		#endregion

		


	}

}
