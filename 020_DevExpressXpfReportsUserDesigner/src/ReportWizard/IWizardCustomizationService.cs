/*
 * Adds report wizard hooks to the data source wizard customization service. One hook receives the
 * customization model and a container to adjust. The other is a Try-pattern attempt to build a
 * report from the wizard's model.
 */
using System.Windows;
using DevExpress.Xpf.DataAccess.DataSourceWizard;
using DevExpress.Data.Wizard.Services;
using DevExpress.XtraReports.Wizards;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard {
	public interface IWizardCustomizationService : IDataSourceWizardCustomizationService {
		void CustomizeReportWizard(ReportWizardCustomizationModel customization, ViewModelSourceIntegrityContainer container);
		bool TryCreateReport(XtraReportModel model, out XtraReport report);
	}
}
