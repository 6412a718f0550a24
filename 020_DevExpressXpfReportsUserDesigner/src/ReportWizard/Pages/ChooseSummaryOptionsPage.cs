/*
 * Lets the user edit summary options for each column in the report wizard. The constructor pairs
 * each column name stored in the report model with its cached column info, and the page exposes
 * those pairs for editing. Moving forward writes them back to the model as name-and-flags entries,
 * then opens the layout page.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.XtraReports.Wizards;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages {
    [POCOViewModel]
    public class ChooseSummaryOptionsPage : ReportWizardPageBase {
        public ChooseSummaryOptionsPage(ReportWizardModel model, IServiceProvider serviceProvider, IWizardService wizardService, ColumnInfoCache cache)
            : base(model, serviceProvider, wizardService) {
            CreateSummaryOptions(cache);
        }
        private void CreateSummaryOptions(ColumnInfoCache cache) {
            // First throws if a stored column name has no match in the cache, so every summary
            // option in the model must name a cached column.
            var options = ReportModel.SummaryOptions.Select(x =>
                new ColumnInfoSummaryOptions(cache.Columns.First(c => c.Name == x.ColumnName), x.Flags));
            SummaryOptions = options.ToArray();
        }
        public override bool CanFinish { get { return true; } }
        public override bool CanGoForward { get { return true; } }
        public IEnumerable<ColumnInfoSummaryOptions> SummaryOptions { get; private set; }
        protected override void OnGoForward(CancelEventArgs e) {
            // The model gets a new set in place of the old one, and it is filled before calling
            // the base so the model is updated before navigation goes on.
            ReportModel.SummaryOptions = new HashSet<ColumnNameSummaryOptions>(SummaryOptions.Select(x =>
                new ColumnNameSummaryOptions(x.ColumnInfo.Name, x.Options.Flags)));
            base.OnGoForward(e);
        }
        protected override void NavigateToNextPage() {
            Navigate<ChooseReportLayoutPage>();
        }
    }
}
