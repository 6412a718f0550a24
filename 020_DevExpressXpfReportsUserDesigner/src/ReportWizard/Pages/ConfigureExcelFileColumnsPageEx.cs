/*
 * Adapts the Excel column configuration page so it leads on into the report wizard instead of
 * ending it. Finish is never offered, and Forward completes the data source step and then opens
 * column selection.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.DataAccess.DataSourceWizard;
using System;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages {
    [POCOViewModel]
    public class ConfigureExcelFileColumnsPageEx : ConfigureExcelFileColumnsPage {
        readonly ReportWizardModel reportWizardModel;
        public ConfigureExcelFileColumnsPageEx(DataSourceWizardModel model, WizardModelParameters parameters, ReportWizardModel reportWizardModel, IServiceProvider serviceProvider, DevExpress.Mvvm.IWizardService wizardService)
            : base(model, parameters, serviceProvider, wizardService) {
            this.reportWizardModel = reportWizardModel;
        }
        public override bool CanFinish {
            get { return false; }
            // Whatever the base assigns as finish readiness is sent to CanGoForward, so the
            // Forward button follows it.
            protected internal set { CanGoForward = value; }
        }
        protected override void NavigateToNextPage() {
            OnFinish();
            Navigate<SelectColumnsPage>();
        }
    }
}
