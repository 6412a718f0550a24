/*
 * Entity Framework data member page for the report wizard: Finish is disabled and Next is enabled
 * once a data member is selected. Moving on first completes the data source step with OnFinish,
 * then jumps to the column selection page.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.DataAccess.DataSourceWizard;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages {
	[POCOViewModel]
	public class ChooseEFDataMemberPageEx : ChooseEFDataMemberPage {
		readonly ReportWizardModel reportWizardModel;
		public ChooseEFDataMemberPageEx(DataSourceWizardModel model, WizardModelParameters parameters, ReportWizardModel reportWizardModel, IServiceProvider serviceProvider, IWizardService wizardService)
			: base(model, parameters, serviceProvider, wizardService) {
			this.reportWizardModel = reportWizardModel;
		}
		public override bool CanFinish {
			get { return false; }
			protected set { }
		}
		public override bool CanGoForward {
			get { return SelectedDataMember != null; }
			protected set { }
		}
		protected override void NavigateToNextPage() {
			OnFinish();
			Navigate<SelectColumnsPage>();
		}
	}
}
