/*
 * Presenter for choosing an Entity Framework data member in the report wizard, with Finish
 * disabled and Next always enabled.
 */
using System.Linq;
using DevExpress.Xpo.DB;
using DevExpress.DataAccess.Wizard.Presenters;
using DevExpress.DataAccess.Wizard.Model;
using DevExpress.DataAccess.Wizard.Views;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages.DataSourcePresenters {
	public class ChooseEFDataMemberPageEx<TModel> : ChooseEFDataMemberPage<TModel> where TModel : IDataSourceModel {
		public ChooseEFDataMemberPageEx(IChooseEFDataMemberPageView view, DevExpress.DataAccess.Wizard.IWizardRunnerContext context)
			: base(view, context) { }
		public override bool FinishEnabled {
			get {
				return false;
			}
		}
		public override bool MoveNextEnabled {
			get {
				return true;
			}
		}
		protected override void InitializeView() {
			// Only procedures whose names appear in StoredProcNames are offered, together with the
			// tables and the current data member.
			View.Initialize(GetTables,
				GetProcedures.Where(p => StoredProcNames.Any(n => n == p.Name)), DataMember
			);
		}
	}
}
