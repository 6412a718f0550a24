/*
 * Parameter page for an object data source member in the report wizard. Finish is disabled and
 * Next is always enabled. Going next completes the data source step with OnFinish and then moves
 * to the column selection page.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.DataAccess.DataSourceWizard;
using DevExpress.DataAccess.Wizard.Services;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages {
	[POCOViewModel]
	public class ObjectMemberParametersPageEx : ObjectMemberParametersPage {
		readonly ReportWizardModel reportWizardModel;
		public ObjectMemberParametersPageEx(DataSourceWizardModel model, IParameterService parameterService, WizardModelParameters parameters, ReportWizardModel reportWizardModel, IServiceProvider serviceProvider, IWizardService wizardService)
			: base(model, parameterService, parameters, serviceProvider, wizardService) {
			this.reportWizardModel = reportWizardModel;
		}
		protected override void NavigateToNextPage() {
			OnFinish();
			Navigate<SelectColumnsPage>();
		}
		public override bool CanFinish {
			get { return false; }
			protected set { }
		}
		public override bool CanGoForward {
			get { return true; }
			protected set { }
		}
	}
}
