/*
 * Edits the SQL queries of the report's selected SqlDataSource in a collection editor, adding new
 * queries and rewriting selected ones through the data source wizard dialog. When the report model
 * changes, the data source and a parameter service are captured. On first load the dialog title is
 * read from the wizard dialog style and the connection is opened; the window closes if that
 * throws. AddItem and EditQuery both build a view model through CreateViewModel, which loads the
 * database schema for the query's tables, then show the wizard and, on OK, insert or swap the
 * resulting query into the collection. Closing with committed changes updates the report's data
 * sources and rebuilds the result schema.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.DataAccess.Native.Sql;
using DevExpress.DataAccess.Wizard;
using DevExpress.DataAccess.Wizard.Model;
using DevExpress.DataAccess.Wizard.Native;
using DevExpress.DataAccess.Wizard.Presenters;
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.Diagram.Core;
using static DevExpress.Diagram.Core.Native.EditCollectionHelper;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.DataAccess;
using DevExpress.Xpf.DataAccess.DataSourceWizard;
using DevExpress.Xpf.DataAccess.WaitForm;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.Themes;
using DevExpress.DataAccess.Sql;
using DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtension;
using DevExpress.Xpf.Utils.Themes;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
    /// <summary>
    /// New items come only from the wizard in AddItem, because CreateItem is blocked with
    /// NotSupportedException.
    /// </summary>
    public class SqlQueryCollectionUITypeEditor : ReportDesignerSingleSelectionCollectionEditor {
        public static readonly DependencyProperty DataSourceWizardServiceTemplateProperty;
        /// <summary>
        /// Set by RegisterServiceTemplateProperty in the static constructor and called by
        /// DoWithDataSourceWizardService with this editor and the action; the splash screen and
        /// message box accessors below follow the same pattern.
        /// </summary>
        static readonly Action<SqlQueryCollectionUITypeEditor, Action<IDialogService>> dataSourceWizardServiceAccessor;
        public static readonly DependencyProperty SplashScreenServiceTemplateProperty;
        static readonly Action<SqlQueryCollectionUITypeEditor, Action<ISplashScreenService>> splashScreenServiceAccessor;
        public static readonly DependencyProperty MessageBoxServiceTemplateProperty;
        static readonly Action<SqlQueryCollectionUITypeEditor, Action<IMessageBoxService>> messageBoxServiceAccessor;
        /// <summary>
        /// Shared by connection opening in Loaded and AddItem and by schema loading in
        /// LoadDbSchema; it reaches the splash screen service through DoWithSplashScreenService.
        /// </summary>
        readonly IWaitFormActivator waitFormActivator;
        /// <summary>
        /// Reports failures through DoWithMessageBoxService, so connection and schema errors appear
        /// in this editor's message box service.
        /// </summary>
        readonly IExceptionHandler exceptionHandler;

        /// <summary>
        /// Dialog caption for both add and edit; it stays null until the Loaded handler reads it
        /// from the wizard dialog style.
        /// </summary>
        string title;
        /// <summary>
        /// Assigned in OnReportModelChanged and dereferenced without checks in AddItem, OnClosing,
        /// CreateViewModel and LoadDbSchema, so these need a non-null ReportModel first.
        /// </summary>
        SqlDataSource dataSource;
        readonly ICommand editQueryCommand;
        /// <summary>
        /// Passed to every view model, whose constructor guards against null, so adding or editing
        /// needs a report model too.
        /// </summary>
        ReportDesignerParameterService reportDesignerParameterService;

        static SqlQueryCollectionUITypeEditor() {
            var dependencyPropertyRegistrator = DependencyPropertyRegistrator<SqlQueryCollectionUITypeEditor>.New()
            .RegisterServiceTemplateProperty(x => x.DataSourceWizardServiceTemplate,
                out DataSourceWizardServiceTemplateProperty,
                out dataSourceWizardServiceAccessor)
            .RegisterServiceTemplateProperty(x => x.SplashScreenServiceTemplate,
                out SplashScreenServiceTemplateProperty,
                out splashScreenServiceAccessor)
            .RegisterServiceTemplateProperty(x => x.MessageBoxServiceTemplate,
                out MessageBoxServiceTemplateProperty,
                out messageBoxServiceAccessor);

            // Runs after the three service template properties are registered.
            dependencyPropertyRegistrator.OverrideDefaultStyleKey();
        }

        public SqlQueryCollectionUITypeEditor() {
            waitFormActivator = new WaitFormActivator(DoWithSplashScreenService);
            exceptionHandler = new ExceptionHandler(DoWithMessageBoxService);
            // The handler detaches itself, so its connection check runs once per editor instance.
            Loaded += SqlQueryCollectionUITypeEditor_Loaded;
            editQueryCommand = DelegateCommandFactory.Create(EditQuery);
        }

        public ICommand EditQueryCommand { get { return editQueryCommand; } }

        #region public override void OnApplyTemplate()
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            // Looks up the template part named "gridControl"; if the template lacks it, the
            // DataController access on the next line fails.
            var gridControl = (DevExpress.Xpf.Grid.GridControl)GetTemplateChild("gridControl");
            var dataController = (DevExpress.Data.BaseGridController)gridControl.DataController;
            // Turned off so the grid does not try to hold on to the old focused row when rows
            // change, as in the remove-then-insert of ReplaceSelectedItem.
            dataController.KeepFocusedRowOnUpdate = false;
        }
        #endregion
        #region private void SqlQueryCollectionUITypeEditor_Loaded(object sender, RoutedEventArgs e)
        void SqlQueryCollectionUITypeEditor_Loaded(object sender, RoutedEventArgs e) {
            Loaded -= SqlQueryCollectionUITypeEditor_Loaded;
            var style = (Style)FindResource(new ReportDesignerThemeKeyExtension() { ResourceKey = ReportDesignerThemeKeys.DataSourceWizardDialogStyle });
            // With yields null for a missing style; First throws if the style has no Setter for
            // Window.TitleProperty.
            title = (string)style.With(x => x.Setters.OfType<Setter>().First(s => s.Property == Window.TitleProperty).Value);
            try {
                // The connection is opened before the user can work with the list. Failures are
                // reported through exceptionHandler, and anything that still escapes is shown and
                // then closes the window.
                ConnectionHelper.OpenConnection(dataSource.Connection, exceptionHandler, waitFormActivator);
            } catch(Exception ex) {
                // Takes the first CurrentWindowService behavior attached to this control; First
                // throws if there is none.
                var serviceBase = Interaction.GetBehaviors(this).OfType<CurrentWindowService>().First();
                DoWithMessageBoxService(dialog => dialog.ShowMessage(ex.Message, "Error", MessageButton.OK, MessageIcon.Error));
                serviceBase.ActualWindow.Close();
            }
        }
        #endregion
        #region data/messages services
        protected void DoWithDataSourceWizardService(Action<IDialogService> action) {
            dataSourceWizardServiceAccessor(this, action);
        }
        public DataTemplate DataSourceWizardServiceTemplate {
            get { return (DataTemplate)GetValue(DataSourceWizardServiceTemplateProperty); }
            set { SetValue(DataSourceWizardServiceTemplateProperty, value); }
        }
        protected void DoWithSplashScreenService(Action<ISplashScreenService> action) {
            splashScreenServiceAccessor(this, action);
        }
        public DataTemplate SplashScreenServiceTemplate {
            get { return (DataTemplate)GetValue(SplashScreenServiceTemplateProperty); }
            set { SetValue(SplashScreenServiceTemplateProperty, value); }
        }
        protected void DoWithMessageBoxService(Action<IMessageBoxService> action) {
            messageBoxServiceAccessor(this, action);
        }
        public DataTemplate MessageBoxServiceTemplate {
            get { return (DataTemplate)GetValue(MessageBoxServiceTemplateProperty); }
            set { SetValue(MessageBoxServiceTemplateProperty, value); }
        }
        #endregion
        protected override void OnReportModelChanged(DependencyPropertyChangedEventArgs e) {
            base.OnReportModelChanged(e);
            if(ReportModel != null) {
                // The cast assumes the selected designer object is a SqlDataSource.
                dataSource = (SqlDataSource)ReportModel.SelectedModel.XRObject;
                reportDesignerParameterService = new ReportDesignerParameterService(ReportModel);
            }
            else {
                dataSource = null;
                reportDesignerParameterService = null;
            }
        }
        /// <summary>
        /// Only a null item is accepted; the real query comes from the wizard, not from the caller.
        /// </summary>
        protected override void AddItem(object item) {
            if (item != null)
                throw new ArgumentException("Value should be null", "item");
            dataSource.OptionalReplaceService<IConnectionProviderService>(ReportModel.XRObject.PrintingSystem);
            // Without a connection, or when opening fails, the method returns and nothing is
            // added.
            if (dataSource.Connection == null || !ConnectionHelper.OpenConnection(dataSource.Connection, exceptionHandler, waitFormActivator))
                return;
            var viewModel = CreateViewModel();
            // Starts as None, so if the service action never runs, the check below returns without
            // adding.
            var result = MessageResult.None;
            DoWithDataSourceWizardService(dialog => result = dialog.ShowDialog(MessageButton.OKCancel, title, viewModel));
            // Read after the dialog because the wizard's ResultModelGenerated event can replace
            // the view model's DataSourceModel.
            var dataSourceModel = viewModel.DataSourceModel;
            if (result != MessageResult.OK || dataSourceModel == null)
                return;
            var query = dataSourceModel.Query;
            // The name is made unique against the existing queries before the base collection
            // receives the query.
            query.Name = dataSource.Queries.GenerateUniqueName(query);
            base.AddItem(query);
        }
        public override object CreateItem() {
            throw new NotSupportedException();
        }
        protected override void OnClosing() {
            base.OnClosing();
            // Data sources are updated and the result schema rebuilt only when the dialog commits;
            // a cancelled dialog leaves them untouched.
            if (ShouldCommitChanges) {
                ReportModel.UpdateDataSources();
                dataSource.RebuildResultSchema();
            }
        }
        void EditQuery() {
            // BeginInvoke queues the work on the dispatcher, so SelectedItem is read when the
            // queued action runs, not when the command fires.
            Dispatcher.BeginInvoke(new Action(() => {
                if (SelectedItem == null)
                    return;
                DoWithDataSourceWizardService(dialog => {
                    var item = SelectionModelHelper<IDiagramItem, SqlQuery>.GetUnderlyingItem(SelectedItem);
                    var viewModel = CreateViewModel(item);
                    if (dialog.ShowDialog(MessageButton.OKCancel, title, viewModel) == MessageResult.OK) {
                        var dataSourceModel = viewModel.DataSourceModel;
                        var query = dataSourceModel.Query;
                        // The edited query keeps the old name, so the schema part set below is
                        // keyed to the same name the collection already used.
                        query.Name = item.Name;
                        ReplaceSelectedItem(query);
                        // Only this query's part of the result schema is replaced; OnClosing later
                        // rebuilds the whole schema if changes are committed.
                        dataSource.SetResultSchemaPart(query.Name, dataSourceModel.DataSchema);
                    }
                });
            }));
        }
        /// <summary>
        /// With query null, as in AddItem, the model carries no query and the schema is loaded with
        /// an empty table-name list.
        /// </summary>
        SqlQueryCollectionUITypeEditorViewModel CreateViewModel(SqlQuery query = null) {
            IDataSourceModel component = new DataSourceModel();
            var sqlComponent = (ISqlDataSourceModel)component;
            sqlComponent.ConnectionName = dataSource.ConnectionName;
            sqlComponent.DataConnection = dataSource.Connection;
            sqlComponent.DataSchema = LoadDbSchema(query);
            sqlComponent.Query = query;
            var designer = ReportDesigner.GetDesigner(ReportModel);
            // With gives null here when no designer is found for the report model.
            var servicesRegistry = designer.With(x => x.ServicesRegistry);
            return SqlQueryCollectionUITypeEditorViewModel.Create(reportDesignerParameterService, component, servicesRegistry);
        }
        /// <summary>
        /// Returns null for custom SQL, skipping schema loading. Select and table queries pass
        /// their table names. Any other query, including null, passes an empty name array.
        /// </summary>
        DBSchema LoadDbSchema(SqlQuery query) {
            DBSchema dBSchema = null;
            if (!(query is CustomSqlQuery)) {
                var loader = new UIDataLoader(waitFormActivator, exceptionHandler);
                var names = new string[] { };
                var selectQuery = query as SelectQuery;
                if (selectQuery != null)
                    names = selectQuery.Tables.Select(t => t.Name).ToArray();
                else {
                    var tableQuery = query as TableQuery;
                    if (tableQuery != null)
                        names = tableQuery.Tables.Select(t => t.Name).ToArray();
                }

                var sqlSchemaProvider = new DBSchemaProviderEx();
                dBSchema = loader.LoadSchema(sqlSchemaProvider, dataSource.Connection, names);
            }
            return dBSchema;
        }
        void ReplaceSelectedItem(SqlQuery item) {
            var editableCollectionModel = (StandaloneCollectionModel<IDiagramItem, XRSqlQueryCollection, SqlQuery>)this.EditableCollectionModel;
            // Remove and insert at the same index keep the query's position, and the final line
            // reselects the item now at that index.
            int index = editableCollectionModel.IndexOf(SelectedItem);
            editableCollectionModel.RemoveAt(index);
            editableCollectionModel.Insert(index, item);
            SelectedItem = EditableCollectionModel.ElementAt(index);
        }
    }

    #region SqlQueryCollectionUITypeEditorViewModel
    /// <summary>
    /// Built through ViewModelSource, so the virtual WizardModel gets change notification and
    /// OnWizardModelChanged runs whenever it is set.
    /// </summary>
    [POCOViewModel]
    public class SqlQueryCollectionUITypeEditorViewModel {
        public static SqlQueryCollectionUITypeEditorViewModel Create(IParameterService parameterService, IDataSourceModel dataSourceModel, IEnumerable<EntryBase> servicesRegistry) {
            return ViewModelSource.Create(() => new SqlQueryCollectionUITypeEditorViewModel(parameterService, dataSourceModel, servicesRegistry));
        }
        protected SqlQueryCollectionUITypeEditorViewModel(IParameterService parameterService, IDataSourceModel dataSourceModel, IEnumerable<EntryBase> servicesRegistry) {
            // Throws for a null service, which happens when the editor has no report model.
            Guard.ArgumentNotNull(parameterService, "parameterService");
            // The wizard opens at the query configuration page and skips connection selection.
            FirstPageType = typeof(ConfigureQueryPage<IDataSourceModel>);

            ParameterService = parameterService;
            DataSourceModel = dataSourceModel;
            ServicesRegistry = servicesRegistry;
        }
        public IParameterService ParameterService { get; private set; }
        public IDataSourceModel DataSourceModel { get; private set; }
        public IEnumerable<EntryBase> ServicesRegistry { get; private set; }
        public Type FirstPageType { get; private set; }
        public virtual DataSourceWizardModel WizardModel { get; set; }
        protected void OnWizardModelChanged() {
            if (WizardModel == null)
                return;
            WizardModel.ResultModelGenerated += WizardModel_ResultModelGenerated;
        }
        void WizardModel_ResultModelGenerated(object sender, ModelGeneratedEventArgs e) {
            // Replaces the initial model with the wizard's generated one; AddItem and EditQuery
            // read this property after the dialog closes.
            DataSourceModel = e.Model;
        }
    }
    #endregion
}
