/*
 * Re-sorts the version tree by display name whenever the page gets a new data context.
 */
using System;
using System.Windows;

namespace BELROBEX.EvveLia.CommitWizard.View {
	/// <summary>
	/// Interaction logic for WizardConfirmPage.xaml
	/// </summary>
	public partial class CommitWizardConfirmPage : System.Windows.Controls.UserControl {

		public CommitWizardConfirmPage() {
            this.InitializeComponent();
			this.DataContextChanged += DownLoad_DataContextChanged;

        }

        void DownLoad_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
			// ContextIdle is a lower priority than data binding and rendering, so the sort runs
			// only after the new context has been bound.
			Dispatcher.BeginInvoke((Action)(() => Initialize()), System.Windows.Threading.DispatcherPriority.ContextIdle);
        }

		private void Initialize() {
			versionsTreeListControl.SortBy("DisplayName");
        }

	}
}
