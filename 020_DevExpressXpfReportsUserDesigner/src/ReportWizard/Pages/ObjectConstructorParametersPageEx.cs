/*
 * Adjusts two data source wizard pages for the report wizard. The constructor parameters page
 * never offers Finish and always offers Forward. Whatever the base assigns to CanFinish is kept in
 * canChooseColumns, and on Forward that flag chooses between completing the data source step and
 * opening column selection, or the base's usual next page. The data source type page does nothing
 * when going back.
 */
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.Xpf.DataAccess.DataSourceWizard;
using System;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages {
    public class ObjectConstructorParametersPageEx : ObjectConstructorParametersPage {
        /// <summary>
        /// Written only through the CanFinish setter, and false until the base assigns it.
        /// </summary>
        bool canChooseColumns;
        readonly ReportWizardModel reportWizardModel;
        public ObjectConstructorParametersPageEx(DataSourceWizardModel model, IParameterService parameterService, WizardModelParameters parameters, ReportWizardModel reportWizardModel, IServiceProvider serviceProvider, DevExpress.Mvvm.IWizardService wizardService)
            : base(model, parameterService, parameters, serviceProvider, wizardService) {
            this.reportWizardModel=reportWizardModel;
        }
        public override bool CanFinish {
            get { return false; }
            protected internal set { canChooseColumns = value; }
        }
        public override bool CanGoForward {
            get { return true; }
            // Assignments are dropped, so the getter stays true.
            protected internal set { }
        }
        protected override void NavigateToNextPage() {
            if(canChooseColumns) {
                OnFinish();
                Navigate<SelectColumnsPage>();
                return;
            }
            base.NavigateToNextPage();
        }
    }
    public class ChooseDataSourceTypePageEx : ChooseDataSourceTypePage {
        public ChooseDataSourceTypePageEx(DataSourceWizardModel model, WizardModelParameters parameters, IServiceProvider serviceProvider, DevExpress.Mvvm.IWizardService wizardService) : base(model, parameters, serviceProvider, wizardService) { }
        /// <summary>
        /// Empty override, so the base's back handling is not run.
        /// </summary>
        protected override void OnGoBack(System.ComponentModel.CancelEventArgs e) {}
    }
}
