/*
 * Adapts the Entity Framework connection-string page of the data source wizard so it never offers
 * finishing and always allows moving on, which keeps the user inside the report wizard flow.
 */
using System;
using DevExpress.DataAccess.Wizard;
using DevExpress.DataAccess.Wizard.Model;
using DevExpress.DataAccess.Wizard.Presenters;
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.DataAccess.Wizard.Views;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages.DataSourcePresenters {
	class ChooseEFConnectionStringPagePresenter<TModel> : ChooseEFConnectionStringPage<TModel> where TModel : IDataSourceModel {
		public ChooseEFConnectionStringPagePresenter(IChooseEFConnectionStringPageView view, IWizardRunnerContext context, DevExpress.Data.Entity.IConnectionStringsProvider connectionStringsProvider, IConnectionStorageService connectionStorageService) : base(view, context, connectionStringsProvider, connectionStorageService) { }

		public override bool FinishEnabled { get { return false; } }
		public override bool MoveNextEnabled { get { return true; } }

		/// <summary>
		/// When ShouldShowNextPage is false, the base page choice is skipped and the flow goes
		/// straight to choosing an EF data member, so the next step is never the end of the wizard.
		/// </summary>
		public override Type GetNextPageType() {
			if(ShouldShowNextPage)
				return base.GetNextPageType();
			return typeof(ChooseEFDataMemberPage<TModel>);
		}
	}
}
