using BELROBEX.GuiRD;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
	/// <summary> 
	/// Codebehind file to user control class: WizardLoadPage
	/// </summary>
	public partial class WizardLoadPage : UserControl
	{

		#region constructor

		/// <summary>
		/// public constructor of WizardLoadPage
		/// </summary>
		public WizardLoadPage()
		{
			// Must stay first: it creates the XAML content and hooks the Loaded event that
			// notifies the view model.
			InitializeComponent();
		}

		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			((WizardBasePageViewModel)this.DataContext).PageLoaded();
		}

		#endregion

	}

}
