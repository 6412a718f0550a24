// Stands in for DevExpress.DataAccess (SQL data sources, queries, master-detail relations and the data source
// wizard's models, presenters and services), as the report designer's own editors and wizard pages use them.
// Plain: members keep their values and relations are checked by name; nothing connects to a database, so a
// connection never opens and a schema is empty.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.Xpo.DB;
using DBSchema = DevExpress.DataAccess.Sql.DBSchema;

namespace DevExpress.DataAccess.Sql
{
    public class SqlDataSource : Component
    {
        public SqlDataSource()
        {
            Queries = new SqlQueryCollection(this);
        }

        public string ConnectionName { get; set; }
        public SqlDataConnection Connection { get; set; }
        public SqlQueryCollection Queries { get; private set; }
        public MasterDetailInfoCollection Relations { get; } = new MasterDetailInfoCollection();
        /// <summary>The result tables, one a query, as last built from the schema parts.</summary>
        public ResultSet Result { get; } = new ResultSet();
        public ResultSet ResultSchema { get { return Result; } }
        readonly Dictionary<string, DBSchema> schemaParts = new Dictionary<string, DBSchema>();

        public void RebuildResultSchema()
        {
            Result.Tables.Clear();
            foreach (SqlQuery query in Queries)
                Result.Tables.Add(new ResultTable(query.Name));
        }

        public void SetResultSchemaPart(string queryName, DBSchema schema) { schemaParts[queryName] = schema; }
        public void RemoveResultSchemaPart(string queryName) { schemaParts.Remove(queryName); Result.Tables.RemoveAll(x => x.Name == queryName); }

        /// <summary>Takes the given service from the provider in place of the data source's own, when the provider has one.</summary>
        public void OptionalReplaceService<T>(object serviceProvider) where T : class
        {
            T service = (serviceProvider as IServiceProvider)?.GetService(typeof(T)) as T;
            if (service != null)
                services[typeof(T)] = service;
        }
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
    }

    public class SqlDataConnection
    {
        public string Name { get; set; }
        public bool IsConnected { get; set; }
    }

    public abstract class SqlQuery
    {
        public string Name { get; set; }
    }

    public class CustomSqlQuery : SqlQuery
    {
        public string Sql { get; set; }
    }

    public class TableInfo
    {
        public string Name { get; set; }
    }

    public class SelectQuery : SqlQuery
    {
        public List<TableInfo> Tables { get; } = new List<TableInfo>();
    }

    public class TableQuery : SqlQuery
    {
        public List<TableInfo> Tables { get; } = new List<TableInfo>();
    }

    public class SqlQueryCollection : List<SqlQuery>
    {
        public SqlQueryCollection(SqlDataSource dataSource) { DataSource = dataSource; }

        public SqlDataSource DataSource { get; private set; }

        /// <summary>The query's name, or "Query", made unique among the collection's names with a number.</summary>
        public string GenerateUniqueName(SqlQuery query)
        {
            string baseName = string.IsNullOrEmpty(query.Name) ? "Query" : query.Name;
            string name = baseName;
            for (int i = 1; this.Any(x => x != query && x.Name == name); i++)
                name = baseName + "_" + i;
            return name;
        }
    }

    public class ResultSet : IEnumerable<ResultTable>
    {
        public List<ResultTable> Tables { get; } = new List<ResultTable>();
        public IEnumerator<ResultTable> GetEnumerator() { return Tables.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ResultTable
    {
        public ResultTable(string name) { Name = name; }
        public string Name { get; private set; }
        public List<ResultColumn> Columns { get; } = new List<ResultColumn>();
    }

    public class ResultColumn
    {
        public string Name { get; set; }
    }

    public class MasterDetailInfo
    {
        public static readonly IEqualityComparer<MasterDetailInfo> EqualityComparer = new MasterDetailInfoComparer();
        string name;

        public MasterDetailInfo(string masterQueryName, string detailQueryName)
        {
            MasterQueryName = masterQueryName;
            DetailQueryName = detailQueryName;
        }

        public MasterDetailInfo(string masterQueryName, string detailQueryName, params RelationColumnInfo[] keyColumns)
            : this(masterQueryName, detailQueryName)
        {
            KeyColumns.AddRange(keyColumns);
        }

        public string MasterQueryName { get; set; }
        public string DetailQueryName { get; set; }
        public List<RelationColumnInfo> KeyColumns { get; } = new List<RelationColumnInfo>();
        public string Name { get { return name ?? MasterQueryName + DetailQueryName; } set { name = value; } }
        public bool HasCustomName { get { return name != null; } }

        class MasterDetailInfoComparer : IEqualityComparer<MasterDetailInfo>
        {
            public bool Equals(MasterDetailInfo x, MasterDetailInfo y)
            {
                if (x == null || y == null)
                    return x == y;
                return x.MasterQueryName == y.MasterQueryName && x.DetailQueryName == y.DetailQueryName && x.Name == y.Name
                    && x.KeyColumns.Count == y.KeyColumns.Count
                    && x.KeyColumns.Zip(y.KeyColumns, (a, b) => a.ParentKeyColumn == b.ParentKeyColumn && a.NestedKeyColumn == b.NestedKeyColumn).All(e => e);
            }

            public int GetHashCode(MasterDetailInfo obj) { return (obj.MasterQueryName + "\0" + obj.DetailQueryName).GetHashCode(); }
        }
    }

    public class MasterDetailInfoCollection : List<MasterDetailInfo> { }

    public class RelationColumnInfo
    {
        public RelationColumnInfo() { }
        public RelationColumnInfo(string parentKeyColumn, string nestedKeyColumn)
        {
            ParentKeyColumn = parentKeyColumn;
            NestedKeyColumn = nestedKeyColumn;
        }

        public string ParentKeyColumn { get; set; }
        public string NestedKeyColumn { get; set; }
    }

    /// <summary>Reads a connection's database schema; none here, as nothing connects.</summary>
    public class DBSchemaProviderEx { }

    /// <summary>The tables and views of a database.</summary>
    public class DBSchema
    {
        public DBTable[] Tables { get; set; } = new DBTable[0];
        public DBTable[] Views { get; set; } = new DBTable[0];
    }
}

namespace DevExpress.DataAccess.Native
{
    /// <summary>Names made from a prefix, a separator and the first free number.</summary>
    public class PrefixNameGenerator
    {
        readonly string prefix;
        readonly string separator;
        readonly int start;

        public PrefixNameGenerator(string prefix, string separator, int start)
        {
            this.prefix = prefix;
            this.separator = separator;
            this.start = start;
        }

        public string GenerateName(Func<string, bool> isUsed)
        {
            for (int i = start; ; i++)
            {
                string name = prefix + separator + i;
                if (!isUsed(name))
                    return name;
            }
        }
    }

}

namespace DevExpress.DataAccess.Native.Sql
{
}

namespace DevExpress.DataAccess.Native.Sql.MasterDetail
{
    public static class MasterDetailEditorHelper
    {
        /// <summary>Fails when a relation names a query the result schema does not have, or has no key columns.</summary>
        public static void ValidateRelations(ResultSet resultSchema, IEnumerable<MasterDetailInfo> relations)
        {
            foreach (MasterDetailInfo relation in relations)
            {
                foreach (string query in new[] { relation.MasterQueryName, relation.DetailQueryName })
                    if (!resultSchema.Any(x => x.Name == query))
                        throw new InvalidOperationException(string.Format("The query '{0}' of the relation '{1}' does not exist.", query, relation.Name));
                if (relation.KeyColumns.Count == 0)
                    throw new InvalidOperationException(string.Format("The relation '{0}' has no key columns.", relation.Name));
            }
        }
    }
}

namespace DevExpress.DataAccess.UI.Localization
{
    public enum DataAccessUIStringId
    {
        MessageBoxCaption,
        InvalidConnectionMessageBoxText,
        IncorrectJoinConditionErrorMessage,
    }

    public static class DataAccessUILocalizer
    {
        static readonly Dictionary<DataAccessUIStringId, string> texts = new Dictionary<DataAccessUIStringId, string>
        {
            { DataAccessUIStringId.MessageBoxCaption, "Data Source Wizard" },
            { DataAccessUIStringId.InvalidConnectionMessageBoxText, "Master-detail relations need at least two queries." },
            { DataAccessUIStringId.IncorrectJoinConditionErrorMessage, "A join condition is incomplete." },
        };

        public static string GetString(DataAccessUIStringId id) { return texts[id]; }
    }
}

namespace DevExpress.DataAccess.Wizard
{
    public interface IWizardRunnerContext { }

    [Flags]
    public enum SqlWizardOptions
    {
        None = 0,
        EnableCustomSql = 1,
        QueryBuilderLight = 2,
    }
}

namespace DevExpress.DataAccess.Wizard.Model
{
    public interface IDataSourceModel
    {
        SqlQuery Query { get; set; }
        DBSchema DataSchema { get; set; }
    }

    public interface ISqlDataSourceModel : IDataSourceModel
    {
        string ConnectionName { get; set; }
        SqlDataConnection DataConnection { get; set; }
    }

    public interface IEFDataSourceModel : IDataSourceModel
    {
        IEFDataConnection DataConnection { get; }
    }

    public interface IEFDataConnection
    {
        DBSchema GetDBSchema();
    }

    public class DataSourceModel : ISqlDataSourceModel
    {
        public SqlQuery Query { get; set; }
        public DBSchema DataSchema { get; set; }
        public string ConnectionName { get; set; }
        public SqlDataConnection DataConnection { get; set; }
    }

    public delegate void ModelGeneratedEventHandler(object sender, ModelGeneratedEventArgs e);

    public class ModelGeneratedEventArgs : EventArgs
    {
        public ModelGeneratedEventArgs(IDataSourceModel model) { Model = model; }
        public IDataSourceModel Model { get; private set; }
    }
}

namespace DevExpress.DataAccess.Wizard.Native
{
    public static class ConnectionHelper
    {
        /// <summary>Opens the connection; it cannot open here, so the handler is told and false returned.</summary>
        public static bool OpenConnection(SqlDataConnection connection, IExceptionHandler exceptionHandler, IWaitFormActivator waitFormActivator)
        {
            if (connection != null && connection.IsConnected)
                return true;
            exceptionHandler.HandleException(new InvalidOperationException("No database connection can be opened."));
            return false;
        }
    }

    public class UIDataLoader
    {
        public UIDataLoader(IWaitFormActivator waitFormActivator, IExceptionHandler exceptionHandler) { }

        public DBSchema LoadSchema(DBSchemaProviderEx provider, SqlDataConnection connection, string[] tables) { return new DBSchema(); }
    }
}

namespace DevExpress.DataAccess.Wizard.Presenters
{
    using DevExpress.DataAccess.Wizard.Model;
    using DevExpress.DataAccess.Wizard.Views;

    /// <summary>A page of the data source wizard: its view, the wizard's context and where it leads.</summary>
    public abstract class WizardPageBase<TView, TModel> where TModel : IDataSourceModel
    {
        protected WizardPageBase(TView view, IWizardRunnerContext context)
        {
            View = view;
            Context = context;
        }

        public TView View { get; private set; }
        public IWizardRunnerContext Context { get; private set; }
        public virtual bool FinishEnabled { get { return false; } }
        public virtual bool MoveNextEnabled { get { return false; } }
        public virtual Type GetNextPageType() { return null; }
    }

    public class ChooseEFConnectionStringPage<TModel> : WizardPageBase<IChooseEFConnectionStringPageView, TModel> where TModel : IDataSourceModel
    {
        public ChooseEFConnectionStringPage(IChooseEFConnectionStringPageView view, IWizardRunnerContext context, DevExpress.Data.Entity.IConnectionStringsProvider connectionStringsProvider, IConnectionStorageService connectionStorageService)
            : base(view, context) { }

        /// <summary>Whether the page after this one (a new connection string) is shown.</summary>
        protected bool ShouldShowNextPage { get; set; }
        public override Type GetNextPageType() { return typeof(ConfigureEFConnectionStringPage<TModel>); }
    }

    public class ConfigureEFConnectionStringPage<TModel> : WizardPageBase<IConfigureEFConnectionStringPageView, TModel> where TModel : IDataSourceModel
    {
        protected bool shouldChooseStoredProcedure;

        public ConfigureEFConnectionStringPage(IConfigureEFConnectionStringPageView view, IWizardRunnerContext context, IConnectionStorageService connectionStorage)
            : base(view, context) { }

        public override Type GetNextPageType() { return typeof(ChooseEFDataMemberPage<TModel>); }
    }

    public class ChooseEFDataMemberPage<TModel> : WizardPageBase<IChooseEFDataMemberPageView, TModel> where TModel : IDataSourceModel
    {
        public ChooseEFDataMemberPage(IChooseEFDataMemberPageView view, IWizardRunnerContext context) : base(view, context) { }

        protected IEnumerable<DBTable> GetTables { get { return Enumerable.Empty<DBTable>(); } }
        protected IEnumerable<DBStoredProcedure> GetProcedures { get { return Enumerable.Empty<DBStoredProcedure>(); } }
        protected IEnumerable<string> StoredProcNames { get { return Enumerable.Empty<string>(); } }
        protected string DataMember { get; set; }
        protected virtual void InitializeView() { View.Initialize(GetTables, GetProcedures, DataMember); }
    }

    public class ConfigureQueryPage<TModel> : WizardPageBase<IConfigureQueryPageView, TModel> where TModel : IDataSourceModel
    {
        public ConfigureQueryPage(IConfigureQueryPageView view, IWizardRunnerContext context) : base(view, context) { }
    }
}

namespace DevExpress.DataAccess.Wizard.Services
{
    public interface IParameterService { }
    public interface IConnectionStorageService { }
    public interface IConnectionProviderService { }

    public interface IExceptionHandler
    {
        void HandleException(Exception exception);
    }

    public interface IWaitFormActivator
    {
        void ShowWaitForm(bool fadeIn, bool fadeOut, bool useDelay);
        void CloseWaitForm();
    }
}

namespace DevExpress.DataAccess.Wizard.Views
{
    public interface IChooseEFDataMemberPageView
    {
        void Initialize(IEnumerable<DBTable> tables, IEnumerable<DBStoredProcedure> procedures, string dataMember);
    }

    public interface IChooseEFConnectionStringPageView { }
    public interface IConfigureEFConnectionStringPageView { }
    public interface IChooseDataSourceTypePageView { }
    public interface IConfigureQueryPageView { }
    public interface IConfigureParametersPageView { }
    public interface IConfigureEFStoredProceduresPageView { }
    public interface IChooseObjectBindingModePageView { }
    public interface IChooseObjectConstructorPageView { }
    public interface IObjectMemberParametersPageView { }
    public interface IChooseObjectMemberPageView { }
    public interface IChooseObjectTypePageView { }
    public interface IObjectConstructorParametersPageView { }
    public interface IConfigureExcelFileColumnsPageView { }
}
