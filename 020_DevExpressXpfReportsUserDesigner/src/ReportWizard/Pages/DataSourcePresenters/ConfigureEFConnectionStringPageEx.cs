/*
 * Entity Framework connection string page that never allows finishing and always allows moving on.
 * Unless the base flag for choosing a stored procedure is set, the next page is the data member
 * page in place of the base's choice.
 */
using DevExpress.DataAccess.Wizard;
using DevExpress.DataAccess.Wizard.Model;
using DevExpress.DataAccess.Wizard.Presenters;
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.DataAccess.Wizard.Views;
using System;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages.DataSourcePresenters {
    public class ConfigureEFConnectionStringPageEx<TModel> : ConfigureEFConnectionStringPage<TModel> where TModel : IDataSourceModel {
        public ConfigureEFConnectionStringPageEx(IConfigureEFConnectionStringPageView view, IWizardRunnerContext context, IConnectionStorageService connectionStorage)
            : base(view, context, connectionStorage) {
        }

        public override bool FinishEnabled { get { return false; } }

        public override bool MoveNextEnabled { get { return true; } }

        public override Type GetNextPageType() {
            // With the stored procedure flag set, the base decides the next page.
            if (shouldChooseStoredProcedure) return base.GetNextPageType();

            return typeof(ChooseEFDataMemberPage<TModel>);
        }
    }
}
