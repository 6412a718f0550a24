using System.Windows;

namespace BELROBEX.EvveLia.CommitWizard.View {
	/// <summary>
	/// Interaction logic for WizardResultPage.xaml
	/// </summary>
	public partial class CommitWizardResultPage : System.Windows.Controls.UserControl {

		/// <summary>
		/// Result page with no logic beyond its XAML markup.
		/// </summary>
		public CommitWizardResultPage() {
			InitializeComponent();
		}
	}
}
