// Stand-in for the report wizard of the DevExpress WPF report designer (DevExpress.Xpf.ReportDesigner,
// DevExpress.Xpf.Reports.UserDesigner.ReportWizard): the wizard's model and data source model, its page base and
// the pages the part's pages lead to, the wizard's parameter service and report storage, and the completed event's
// arguments. Plain: pages keep the report model and navigate by type; nothing is shown.
using System;
using System.ComponentModel;
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.DataAccess.Wizard.Views;
using DevExpress.Mvvm;
using DevExpress.Xpf.DataAccess.DataSourceWizard;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Wizards;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard
{
    public class ReportWizardModel
    {
        public ReportWizardModel(IReportStorage reportStorage, IWizardReportProvider reportProvider)
        {
            ReportStorage = reportStorage;
            ReportProvider = reportProvider;
        }

        public IReportStorage ReportStorage { get; private set; }
        public IWizardReportProvider ReportProvider { get; private set; }
        public XtraReportModel ReportModel { get; } = new XtraReportModel();
    }

    public class ReportDataSourceWizardModel : DataSourceWizardModel
    {
    }

    public class ReportWizardParameterService : IParameterService
    {
    }

    public class ReportWizardCompletedEventArgs : EventArgs
    {
        public ReportWizardCompletedEventArgs(XtraReport report) { Report = report; }
        public XtraReport Report { get; private set; }
    }

    /// <summary>A page of the report wizard: the wizard's report model, where it can go and how it moves on.</summary>
    public abstract class ReportWizardPageBase
    {
        protected ReportWizardPageBase(ReportWizardModel model, IServiceProvider serviceProvider, IWizardService wizardService)
        {
            Model = model;
            ServiceProvider = serviceProvider;
            WizardService = wizardService;
        }

        public ReportWizardModel Model { get; private set; }
        public XtraReportModel ReportModel { get { return Model.ReportModel; } }
        protected IServiceProvider ServiceProvider { get; private set; }
        protected IWizardService WizardService { get; private set; }
        public virtual bool CanFinish { get { return false; } }
        public virtual bool CanGoForward { get { return false; } }

        protected virtual void OnGoForward(CancelEventArgs e) { NavigateToNextPage(); }
        protected virtual void NavigateToNextPage() { }
        /// <summary>Moves the wizard to the page of that type; no wizard is shown here, so nothing moves.</summary>
        protected void Navigate<TPage>() { }
    }

    public class ChooseReportTypePage : ReportWizardPageBase
    {
        public ChooseReportTypePage(ReportWizardModel model, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, serviceProvider, wizardService) { }
    }

    public class SelectColumnsPage : ReportWizardPageBase
    {
        public SelectColumnsPage(ReportWizardModel model, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, serviceProvider, wizardService) { }
    }

    public class AddGroupingLevelPage : ReportWizardPageBase
    {
        public AddGroupingLevelPage(ReportWizardModel model, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, serviceProvider, wizardService) { }
    }

    public class ChooseReportLayoutPage : ReportWizardPageBase
    {
        public ChooseReportLayoutPage(ReportWizardModel model, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, serviceProvider, wizardService) { }
    }

    public class ChooseReportStylePage : ReportWizardPageBase
    {
        public ChooseReportStylePage(ReportWizardModel model, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, serviceProvider, wizardService) { }
    }

    public class SetReportTitlePage : ReportWizardPageBase
    {
        public SetReportTitlePage(ReportWizardModel model, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, serviceProvider, wizardService) { }
    }

    public class SelectLabelTypePage : ReportWizardPageBase
    {
        public SelectLabelTypePage(ReportWizardModel model, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, serviceProvider, wizardService) { }
    }

    public class CustomizeLabelPage : ReportWizardPageBase
    {
        public CustomizeLabelPage(ReportWizardModel model, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, serviceProvider, wizardService) { }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Pages
{
    public class ConfigureQueryPageEx : DataSourceWizardPageBase, IConfigureQueryPageView
    {
        public ConfigureQueryPageEx(DataSourceWizardModel model, WizardModelParameters parameters, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, parameters, serviceProvider, wizardService) { }
    }

    public class ConfigureSqlParametersPageEx : DataSourceWizardPageBase, IConfigureParametersPageView
    {
        public ConfigureSqlParametersPageEx(DataSourceWizardModel model, WizardModelParameters parameters, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, parameters, serviceProvider, wizardService) { }
    }

    public class ChooseObjectBindingModePageEx : DataSourceWizardPageBase, IChooseObjectBindingModePageView
    {
        public ChooseObjectBindingModePageEx(DataSourceWizardModel model, WizardModelParameters parameters, IServiceProvider serviceProvider, IWizardService wizardService) : base(model, parameters, serviceProvider, wizardService) { }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard.Native
{
    /// <summary>The report storage of the designer's wizard: the reports are kept by the wizard's page factory.</summary>
    public class ReportWizardVSDesignStorage : IReportStorage
    {
        readonly object owner;

        ReportWizardVSDesignStorage(object owner) { this.owner = owner; }

        public static IReportStorage GetInstance(object owner) { return new ReportWizardVSDesignStorage(owner); }
    }
}
