using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
	/// <summary> 
	/// Codebehind file to user control class: WizardSummaryPage
	/// </summary>
	public partial class WizardSummaryPage : UserControl
	{

		#region constructor

		/// <summary>
		/// public constructor of WizardSummaryPage
		/// </summary>
		public WizardSummaryPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Requires DataContext to hold a WizardBasePageViewModel before the page loads; otherwise
		/// the cast fails with an exception.
		/// </summary>
		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			((WizardBasePageViewModel)this.DataContext).PageLoaded();
		}

		#endregion

	}

}
