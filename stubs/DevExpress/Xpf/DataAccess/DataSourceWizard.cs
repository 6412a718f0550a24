// Stand-in for DevExpress.Xpf.DataAccess (the WPF data source wizard): its model, parameters, page view models,
// page factory and service registrations, the master-detail join editor items and the wait form and exception
// handlers, as the report designer's own wizard pages and editors use them. Plain: pages keep their state and
// navigate by type; nothing is shown.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Utils;
using DevExpress.Data.Wizard.Services;
using DevExpress.DataAccess.Wizard;
using DevExpress.DataAccess.Wizard.Model;
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.DataAccess.Wizard.Views;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;

namespace DevExpress.Xpf.DataAccess.DataSourceWizard
{
    public class DataSourceWizardModel
    {
        public event ModelGeneratedEventHandler ResultModelGenerated;

        protected void OnResultModelGenerated(IDataSourceModel model)
        {
            ResultModelGenerated?.Invoke(this, new ModelGeneratedEventArgs(model));
        }
    }

    public class WizardModelParameters { }

    /// <summary>A service registered with the designer: the type it is asked for and the object that answers.</summary>
    public abstract class EntryBase
    {
        public abstract Type ServiceType { get; }
        public abstract object Instance { get; }
    }

    /// <summary>A container whose view models are made the way ViewModelSource makes them.</summary>
    public class ViewModelSourceIntegrityContainer : IntegrityContainer
    {
        public Registration RegisterViewModel<T>() { return RegisterType<T>(); }

        public Registration RegisterViewModel<TFrom, TTo>() where TTo : TFrom { return RegisterType<TFrom, TTo>(); }
    }

    /// <summary>Makes the wizard's pages from the container the page types are registered in.</summary>
    public class WizardPageFactory
    {
        public WizardPageFactory(WizardModelParameters modelParameters, SqlWizardOptions sqlWizardOptions, object connectionStorage, IWizardService wizardService, object dbSchemaProvider, IDataSourceWizardCustomizationService customizationService)
        {
            Container = new ViewModelSourceIntegrityContainer();
            Container.RegisterInstance(modelParameters);
            Container.RegisterInstance(wizardService);
        }

        public ViewModelSourceIntegrityContainer Container { get; private set; }
    }

    /// <summary>A page of the wizard: its model, where it can go and how it moves on.</summary>
    public abstract class DataSourceWizardPageBase
    {
        protected DataSourceWizardPageBase(DataSourceWizardModel model, WizardModelParameters parameters, IServiceProvider serviceProvider, IWizardService wizardService)
        {
            Model = model;
            Parameters = parameters;
            ServiceProvider = serviceProvider;
            WizardService = wizardService;
        }

        public DataSourceWizardModel Model { get; private set; }
        public WizardModelParameters Parameters { get; private set; }
        protected IServiceProvider ServiceProvider { get; private set; }
        protected IWizardService WizardService { get; private set; }

        protected virtual void NavigateToNextPage() { }
        protected virtual void OnFinish() { }
        protected virtual void OnGoBack(CancelEventArgs e) { }
        protected virtual void OnGoForward(CancelEventArgs e) { NavigateToNextPage(); }

        /// <summary>Moves the wizard to the page of that type; no wizard is shown here, so nothing moves.</summary>
        protected void Navigate<TPage>() { }
    }

    public class ChooseDataSourceTypePage : DataSourceWizardPageBase, IChooseDataSourceTypePageView
    {
        public ChooseDataSourceTypePage(DataSourceWizardModel model, WizardModelParameters parameters, IServiceProvider serviceProvider, IWizardService wizardService)
            : base(model, parameters, serviceProvider, wizardService) { }
    }

    public class ChooseEFDataMemberPage : DataSourceWizardPageBase, IChooseEFDataMemberPageView
    {
        public ChooseEFDataMemberPage(DataSourceWizardModel model, WizardModelParameters parameters, IServiceProvider serviceProvider, IWizardService wizardService)
            : base(model, parameters, serviceProvider, wizardService) { }

        public virtual bool CanFinish { get; protected set; }
        public virtual bool CanGoForward { get; protected set; }
        public object SelectedDataMember { get; set; }

        void IChooseEFDataMemberPageView.Initialize(IEnumerable<DevExpress.Xpo.DB.DBTable> tables, IEnumerable<DevExpress.Xpo.DB.DBStoredProcedure> procedures, string dataMember)
        {
            SelectedDataMember = dataMember;
        }
    }

    public class ConfigureEFStoredProceduresPage : DataSourceWizardPageBase, IConfigureEFStoredProceduresPageView
    {
        public ConfigureEFStoredProceduresPage(DataSourceWizardModel model, IParameterService parameterService, WizardModelParameters parameters, IServiceProvider serviceProvider, IWizardService wizardService)
            : base(model, parameters, serviceProvider, wizardService) { }

        public virtual bool CanFinish { get; protected set; }
        public virtual bool CanGoForward { get; protected set; }
        public IList<StoredProcedureItem> Procedures { get; } = new List<StoredProcedureItem>();
    }

    public class StoredProcedureItem
    {
        public string Name { get; set; }
        public bool Checked { get; set; }
    }

    public class ConfigureExcelFileColumnsPage : DataSourceWizardPageBase, IConfigureExcelFileColumnsPageView
    {
        public ConfigureExcelFileColumnsPage(DataSourceWizardModel model, WizardModelParameters parameters, IServiceProvider serviceProvider, IWizardService wizardService)
            : base(model, parameters, serviceProvider, wizardService) { }

        public virtual bool CanFinish { get; protected internal set; }
        public virtual bool CanGoForward { get; protected internal set; }
    }

    public class ChooseObjectConstructorPage : DataSourceWizardPageBase, IChooseObjectConstructorPageView
    {
        public ChooseObjectConstructorPage(DataSourceWizardModel model, WizardModelParameters parameters, IServiceProvider serviceProvider, IWizardService wizardService)
            : base(model, parameters, serviceProvider, wizardService) { }

        public virtual bool CanFinish { get; protected internal set; }
        public virtual bool CanGoForward { get; protected internal set; }
    }

    public class ChooseObjectMemberPage : DataSourceWizardPageBase, IChooseObjectMemberPageView
    {
        public ChooseObjectMemberPage(DataSourceWizardModel model, WizardModelParameters parameters, IServiceProvider serviceProvider, IWizardService wizardService)
            : base(model, parameters, serviceProvider, wizardService) { }

        public virtual bool CanFinish { get; protected internal set; }
        public virtual bool CanGoForward { get; protected internal set; }
    }

    public class ChooseObjectTypePage : DataSourceWizardPageBase, IChooseObjectTypePageView
    {
        public ChooseObjectTypePage(DataSourceWizardModel model, WizardModelParameters parameters, IServiceProvider serviceProvider, IWizardService wizardService)
            : base(model, parameters, serviceProvider, wizardService) { }

        public virtual bool CanFinish { get; protected internal set; }
        public virtual bool CanGoForward { get; protected internal set; }
        public object SelectedItem { get; set; }
    }

    public class ObjectMemberParametersPage : DataSourceWizardPageBase, IObjectMemberParametersPageView
    {
        public ObjectMemberParametersPage(DataSourceWizardModel model, IParameterService parameterService, WizardModelParameters parameters, IServiceProvider serviceProvider, IWizardService wizardService)
            : base(model, parameters, serviceProvider, wizardService) { }

        public virtual bool CanFinish { get; protected set; }
        public virtual bool CanGoForward { get; protected set; }
    }

    public class ObjectConstructorParametersPage : DataSourceWizardPageBase, IObjectConstructorParametersPageView
    {
        public ObjectConstructorParametersPage(DataSourceWizardModel model, IParameterService parameterService, WizardModelParameters parameters, IServiceProvider serviceProvider, IWizardService wizardService)
            : base(model, parameters, serviceProvider, wizardService) { }

        public virtual bool CanFinish { get; protected internal set; }
        public virtual bool CanGoForward { get; protected internal set; }
    }

    /// <summary>One join condition of a master-detail relation: left table and column equal right table and column.</summary>
    public class JoinEditorItem
    {
        string leftTable;
        string rightTable;

        public JoinEditorItem(IDictionary<string, IEnumerable<string>> tables, bool isDeletable)
        {
            Tables = tables;
            IsDeletable = isDeletable;
        }

        public IDictionary<string, IEnumerable<string>> Tables { get; private set; }
        /// <summary>The empty condition at the end of a relation, that a new condition is added through.</summary>
        public bool IsDeletable { get; set; }
        public string LeftColumn { get; set; }
        public string RightColumn { get; set; }

        public string LeftTable
        {
            get { return leftTable; }
            set { string old = leftTable; leftTable = value; if (old != null && old != value) LeftTableChanged?.Invoke(this, new TableNameChangedEventArgs(old)); }
        }

        public string RightTable
        {
            get { return rightTable; }
            set { string old = rightTable; rightTable = value; if (old != null && old != value) RightTableChanged?.Invoke(this, new TableNameChangedEventArgs(old)); }
        }

        public event EventHandler<TableNameChangedEventArgs> LeftTableChanged;
        public event EventHandler<TableNameChangedEventArgs> RightTableChanged;
    }

    public class TableNameChangedEventArgs : EventArgs
    {
        public TableNameChangedEventArgs(string oldName) { OldName = oldName; }
        public string OldName { get; private set; }
    }

    /// <summary>Handles a data access error by showing its message.</summary>
    public class ExceptionHandler : IExceptionHandler
    {
        readonly Action<Action<IMessageBoxService>> doWithMessageBoxService;

        public ExceptionHandler(Action<Action<IMessageBoxService>> doWithMessageBoxService) { this.doWithMessageBoxService = doWithMessageBoxService; }

        public void HandleException(Exception exception)
        {
            doWithMessageBoxService(service => service.ShowMessage(exception.Message, "Error", MessageButton.OK, MessageIcon.Error));
        }
    }
}

namespace DevExpress.Xpf.DataAccess.DataSourceWizard.Native
{
    public static class EntryExtensions
    {
        /// <summary>The object registered for the service type, or null.</summary>
        public static T GetInstance<T>(this IEnumerable<EntryBase> entries) where T : class
        {
            return entries == null ? null : entries.Where(x => x.ServiceType == typeof(T)).Select(x => x.Instance).OfType<T>().FirstOrDefault();
        }
    }
}

namespace DevExpress.Xpf.DataAccess.Native
{
    using System.Windows.Input;
    using DevExpress.Xpf.DataAccess.DataSourceWizard;

    /// <summary>A context menu item that runs its action with its value.</summary>
    public class ConditionMenuItem<T>
    {
        public ConditionMenuItem(T value, Action<T> action)
        {
            Value = value;
            Command = new DelegateCommand(() => action(value));
        }

        public T Value { get; private set; }
        public ICommand Command { get; private set; }
    }

    public static class ConditionControlHelper
    {
        public static JoinEditorItem CreateEmptyCondition(IDictionary<string, IEnumerable<string>> tables, bool isDeletable = false)
        {
            return new JoinEditorItem(tables, isDeletable);
        }

        public static void Setup(JoinEditorItem condition, string leftTable, string rightTable, string leftColumn = null, string rightColumn = null)
        {
            condition.LeftTable = leftTable;
            condition.RightTable = rightTable;
            condition.LeftColumn = leftColumn;
            condition.RightColumn = rightColumn;
        }

        /// <summary>One menu item for each table of the right list that is also in the left list.</summary>
        public static IEnumerable<ConditionMenuItem<string>> GetContextMenuItems(string[] leftTables, string[] rightTables, Action<string> add)
        {
            return rightTables.Where(leftTables.Contains).Select(x => new ConditionMenuItem<string>(x, add)).ToArray();
        }
    }
}

namespace DevExpress.Xpf.DataAccess.WaitForm
{
    /// <summary>Shows and closes the wait form through the splash screen service.</summary>
    public class WaitFormActivator : IWaitFormActivator
    {
        readonly Action<Action<ISplashScreenService>> doWithSplashScreenService;

        public WaitFormActivator(Action<Action<ISplashScreenService>> doWithSplashScreenService) { this.doWithSplashScreenService = doWithSplashScreenService; }

        public void ShowWaitForm(bool fadeIn, bool fadeOut, bool useDelay) { doWithSplashScreenService(x => x.ShowSplashScreen(null)); }
        public void CloseWaitForm() { doWithSplashScreenService(x => x.HideSplashScreen()); }
    }
}
