using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace BELROBEX.Gui.WizardCutLinkInsertNode
{
	/// <summary> 
	/// Codebehind file to user control class: WizardSelectLspLabelPage
	/// </summary>
	public partial class WizardSelectLspLabelPage : UserControl
	{

		#region constructor

		/// <summary>
		/// public constructor of WizardSelectLspLabelPage
		/// </summary>
		public WizardSelectLspLabelPage()
		{
			// DataContext must be a WizardBasePageViewModel by the time Loaded fires; a null or
			// other type makes the hard cast throw.
			InitializeComponent();
		}

		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			((WizardBasePageViewModel)this.DataContext).PageLoaded();
		}

		#endregion



	}

}
