/*
 * Code-behind for the IP ACL wizard's load page. Once loaded, it calls PageLoaded on its
 * DataContext, which must be a WizardBasePageViewModel or the call throws.
 */
using System.Windows.Controls;
using System.Windows;
using BELROBEX.GuiRD;


namespace BELROBEX.Gui.WizardIpAclXtran
{
	/// <summary>
	/// Interaction logic for WizardLoadPage.xaml
	/// </summary>
	public partial class WizardLoadPage : UserControl
	{
		/// The constructor
	    public WizardLoadPage()
	    {
	        InitializeComponent();
	    }

		//---------------------------------------------------------------------------------------------------------------

		private void Page_Loaded( object sender, RoutedEventArgs e )
		{
			( DataContext as WizardBasePageViewModel ).PageLoaded();
		}
	}
}
