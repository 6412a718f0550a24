using BELROBEX.GuiRD;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
	/// <summary> 
	/// Codebehind file to user control class: WizardInfoPage
	/// </summary>
	public partial class WizardInfoPage : UserControl
	{

		#region constructor

		/// <summary>
		/// public constructor of WizardInfoPage
		/// </summary>
		public WizardInfoPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Loaded can fire each time the page is shown again, so PageLoaded may be called
		/// repeatedly for one instance.
		/// </summary>
		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			((WizardBasePageViewModel)this.DataContext).PageLoaded();
		}

		#endregion

	}

}
