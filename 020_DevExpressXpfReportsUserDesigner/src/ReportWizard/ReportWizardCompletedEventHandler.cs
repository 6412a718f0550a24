/*
 * Declares the handler signature for the report wizard completed event: a sender plus its event
 * arguments.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard {
	public delegate void ReportWizardCompletedEventHandler(object sender, ReportWizardCompletedEventArgs e);
}
