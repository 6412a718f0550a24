/*
 * Exposes two reports, an original and a new one, as read-only properties.
 */
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard {
	public interface IWizardReportProvider {
		XtraReport OriginalReport { get; }
		XtraReport NewReport { get; }
	}
}
