/*
 * Wires the report wizard's dependency container so that CreateWizardViewModel can resolve a
 * ReportWizardModel with its storage, report provider, data source model, services and page
 * presenters. WizardReportProvider supplies the wizard with the report being edited and a fresh
 * default report. Every registration happens in the ReportWizardPageFactory constructor, so it
 * must finish before anything is resolved from Container.
 */
using DevExpress.Utils;
using DevExpress.Data.Utils;
using DevExpress.Mvvm;
using DevExpress.DataAccess.Wizard;
using DevExpress.DataAccess.Wizard.Presenters;
using DevExpress.DataAccess.Wizard.Views;
using DevExpress.DataAccess.Wizard.Model;
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages;
using DevExpress.Xpf.DataAccess.DataSourceWizard;
using DevExpress.XtraReports.Wizards;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard
{
    class ReportWizardPageFactory : WizardPageFactory
    {
        /// <summary>
        /// Set to a new XtraReportModel in the constructor, and the setter rejects null, so Model
        /// is never null after construction.
        /// </summary>
        XtraReportModel model;
        public XtraReportModel Model
        {
            get { return model; }
            set
            {
                Guard.ArgumentNotNull(value, "value");
                model = value;
            }
        }

        public ReportWizardModel CreateWizardViewModel()
        {
            // Resolution runs the factory registered in the constructor, which receives the
            // storage and report provider captured there.
            var result = Container.Resolve<ReportWizardModel>();
            return result;
        }

        /// <summary>
        /// The base class gets null for two of its arguments. Both wizardCustomizationService and
        /// reportStorage are optional.
        /// </summary>
        public ReportWizardPageFactory(WizardModelParameters modelParameters, IWizardReportProvider reportProvider, SqlWizardOptions sqlWizardOptions, IWizardService wizardService, IWizardCustomizationService wizardCustomizationService = null, IReportStorage reportStorage = null)
            : base(modelParameters, sqlWizardOptions, null, wizardService, null, wizardCustomizationService)
        {
            Model = new XtraReportModel();
            // The lambda runs at resolution time. When no reportStorage was passed, it falls back
            // to ReportWizardVSDesignStorage.GetInstance(this).
            Container.RegisterFactory<ReportWizardModel>(x => new ReportWizardModel(reportStorage ?? Native.ReportWizardVSDesignStorage.GetInstance(this), reportProvider));
            Container.RegisterViewModel<ReportDataSourceWizardModel>();
            // Requests for the general DataSourceWizardModel are answered with the
            // ReportDataSourceWizardModel registered just above. AsTransient makes this factory
            // run on each resolution.
            Container.RegisterFactory<DataSourceWizardModel>(x => x.GetService<ReportDataSourceWizardModel>()).AsTransient();
            Container.RegisterInstance<IWizardReportProvider>(reportProvider);
            // Registers whatever was passed, including the default null.
            Container.RegisterInstance<IWizardCustomizationService>(wizardCustomizationService);
            Container.RegisterType<IParameterService, ReportWizardParameterService>();
            // The label product repository is created through LabelProductRepositoryFactory when
            // the container calls this factory.
            Container.RegisterFactory<XtraReports.Wizards.Labels.ILabelProductRepository>(() => new XtraReports.Wizards.Labels.LabelProductRepositoryFactory().Create());
            // The page view interfaces from here on are mapped to the designer's own Ex page
            // classes, so the data source pages resolve to these.
            Container.RegisterViewModel<IChooseDataSourceTypePageView, ChooseDataSourceTypePageEx>();
            Container.RegisterViewModel<IConfigureQueryPageView, ConfigureQueryPageEx>();
            Container.RegisterViewModel<IConfigureParametersPageView, ConfigureSqlParametersPageEx>();
            // These EF pages are registered as closed generic types over IDataSourceModel, so only
            // requests for exactly those types are redirected.
            Container.RegisterType<ChooseEFConnectionStringPage<IDataSourceModel>, Pages.DataSourcePresenters.ChooseEFConnectionStringPagePresenter<IDataSourceModel>>();
            Container.RegisterType<ConfigureEFConnectionStringPage<IDataSourceModel>, Pages.DataSourcePresenters.ConfigureEFConnectionStringPageEx<IDataSourceModel>>();
            Container.RegisterType<ChooseEFDataMemberPage<IDataSourceModel>, Pages.DataSourcePresenters.ChooseEFDataMemberPageEx<IDataSourceModel>>();
            Container.RegisterViewModel<IChooseEFDataMemberPageView, ChooseEFDataMemberPageEx>();
            Container.RegisterViewModel<IConfigureEFStoredProceduresPageView, ConfigureEFStoredProceduresPageEx>();
            Container.RegisterViewModel<IChooseObjectBindingModePageView, ChooseObjectBindingModePageEx>();
            Container.RegisterViewModel<IChooseObjectConstructorPageView, ChooseObjectConstructorPageEx>();
            Container.RegisterViewModel<IObjectMemberParametersPageView, ObjectMemberParametersPageEx>();
            Container.RegisterViewModel<IChooseObjectMemberPageView, ChooseObjectMemberPageEx>();
            Container.RegisterViewModel<IChooseObjectTypePageView, ChooseObjectTypePageEx>();
            Container.RegisterViewModel<IObjectConstructorParametersPageView, ObjectConstructorParametersPageEx>();
            Container.RegisterViewModel<IConfigureExcelFileColumnsPageView, ConfigureExcelFileColumnsPageEx>();
            // Report-specific wizard pages are registered under their own types.
            Container.RegisterViewModel<ChooseReportTypePage>();
            Container.RegisterViewModel<SelectColumnsPage>();
            Container.RegisterType<ColumnInfoCache>();
            Container.RegisterViewModel<AddGroupingLevelPage>();
            Container.RegisterViewModel<ChooseObjectMemberPageEx>();
            Container.RegisterViewModel<ChooseReportStylePage>();
            Container.RegisterViewModel<SetReportTitlePage>();
            Container.RegisterViewModel<SelectLabelTypePage>();
            Container.RegisterViewModel<ChooseReportLayoutPage>();
            Container.RegisterViewModel<ChooseSummaryOptionsPage>();
            Container.RegisterViewModel<CustomizeLabelPage>();
        }
    }

    public class WizardReportProvider : IWizardReportProvider
    {
        public WizardReportProvider(XtraReport originalReport)
        {
            // Stored as given without a null check.
            OriginalReport = originalReport;
            // Each provider gets its own default report, created once at construction.
            NewReport = XtraReport.GetDefaultReport();
        }

        public XtraReport NewReport { get; private set; }

        public XtraReport OriginalReport { get; private set; }
    }
}
