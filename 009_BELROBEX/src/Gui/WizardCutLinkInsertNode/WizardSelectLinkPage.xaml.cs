using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
	/// <summary> 
	/// Codebehind file to user control class: WizardSelectLinkPage
	/// </summary>
	public partial class WizardSelectLinkPage : UserControl
	{

		#region constructor

		/// <summary>
		/// public constructor of WizardSelectLinkPage
		/// </summary>
		public WizardSelectLinkPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Hands loading to the page's view model; the cast throws if DataContext is unset or not a
		/// WizardBasePageViewModel.
		/// </summary>
		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			((WizardBasePageViewModel)this.DataContext).PageLoaded();
		}


		#endregion

		


	}

}
