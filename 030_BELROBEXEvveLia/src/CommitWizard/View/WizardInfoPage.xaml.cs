using System.Windows;

namespace BELROBEX.EvveLia.CommitWizard.View {
	/// <summary>
	/// Interaction logic for WizardInfoPage.xaml
	/// </summary>
	public partial class CommitWizardInfoPage : System.Windows.Controls.UserControl {
		/// <summary>
		/// Introduction page with no logic beyond its XAML markup.
		/// </summary>
		public CommitWizardInfoPage() {
			InitializeComponent();
		}
	}
}
