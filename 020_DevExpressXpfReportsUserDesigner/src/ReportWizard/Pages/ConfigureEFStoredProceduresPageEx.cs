/*
 * Stored procedure configuration page for an Entity Framework data source in the report wizard.
 * Finish is disabled. Both the forward check and the next-page choice read the checked procedures
 * and the database schema from the report model's data connection.
 */
using System;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.DataAccess.DataSourceWizard;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.Wizard.Model;
using DevExpress.DataAccess.Wizard.Services;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages {
	public class ConfigureEFStoredProceduresPageEx : ConfigureEFStoredProceduresPage {
		readonly ReportWizardModel reportWizardModel;
		public ConfigureEFStoredProceduresPageEx(DataSourceWizardModel model, IParameterService parameterService, WizardModelParameters parameters, ReportWizardModel reportWizardModel, IServiceProvider serviceProvider,
			IWizardService wizardService)
			: base(model, parameterService, parameters, serviceProvider, wizardService) {
			this.reportWizardModel = reportWizardModel;
		}
		/// <summary>
		/// Forward is allowed only if there are checked procedures, tables or views to take columns from.
		/// </summary>
		public override bool CanGoForward {
			get { return ShouldChooseColumns(); }
			protected set { }
		}
		public override bool CanFinish {
			get { return false; }
			protected set { }
		}

		DBSchema GetDBSchema() {
			IEFDataSourceModel model = reportWizardModel.ReportModel;
			return model.DataConnection.GetDBSchema();
		}
		bool ShouldChooseDataMember() {
			DBSchema schema = GetDBSchema();
			// A data member still has to be picked when more than one procedure is checked or the
			// schema has tables or views; one checked procedure with no tables or views needs
			// none.
			return Procedures.Count(sp => sp.Checked) > 1 || schema.Tables.Any() || schema.Views.Any();
		}
		bool ShouldChooseColumns() {
			DBSchema schema = GetDBSchema();
			return Procedures.Any(sp => sp.Checked) || schema.Tables.Any() || schema.Views.Any();
		}
		protected override void NavigateToNextPage() {
			// Otherwise the data source step is completed here and the wizard goes straight to
			// column selection.
			if(ShouldChooseDataMember())
				base.NavigateToNextPage();
			else {
				OnFinish();
				Navigate<SelectColumnsPage>();
			}
		}
	}
}
