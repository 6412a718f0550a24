// Stand-in for Devart LinqConnect's DataContext (Devart.Data.Linq.DataContext): tables, change sets,
// SubmitChanges and stored procedure calls over a MySqlConnector connection; queries run through linq2db.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Devart.Data.Linq.Mapping;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.DataProvider.MySql;
using Connector = MySqlConnector;
using MySqlConnection = Devart.Data.MySql.MySqlConnection;

namespace Devart.Data.Linq
{
    public enum EntityCachingMode { ObjectCaching, NoCache, StrongReferenceCache }

    public class DataContext : IDisposable
    {
        private static readonly LinqToDB.DataProvider.IDataProvider provider =
            MySqlTools.GetDataProvider(MySqlVersion.MariaDB10, MySqlProvider.MySqlConnector, null, null, null);
        private static readonly LinqToDB.Mapping.MappingSchema schema = CreateSchema();

        private readonly Dictionary<Type, object> tables = new Dictionary<Type, object>();
        private readonly bool ownsConnection;
        private DataConnection linq;

        public DataContext(string connection, MappingSource mapping) : this(new MySqlConnection(connection), mapping)
        {
            ownsConnection = true;
        }

        public DataContext(IDbConnection connection, MappingSource mapping)
        {
            Connection = (MySqlConnection)connection;
            Mapping = new MetaModel();
            Tracker = new ChangeTracker(this);
        }

        public DbConnection Connection { get; }

        /// <summary>The transaction the context's commands run in; SubmitChanges makes its own when this is null.</summary>
        public DbTransaction Transaction { get; set; }

        public DataLoadOptions LoadOptions { get; set; }

        public EntityCachingMode EntityCachingMode { get; set; }

        public MetaModel Mapping { get; }

        internal ChangeTracker Tracker { get; }

        internal Connector.MySqlConnection Inner => ((MySqlConnection)Connection).Inner;

        private static LinqToDB.Mapping.MappingSchema CreateSchema()
        {
            LinqToDB.Mapping.MappingSchema mappingSchema = new LinqToDB.Mapping.MappingSchema();
            mappingSchema.AddMetadataReader(new DevartMetadataReader());
            return mappingSchema;
        }

        public Table<TEntity> GetTable<TEntity>() where TEntity : class
        {
            lock (tables)
            {
                object table;
                if (!tables.TryGetValue(typeof(TEntity), out table))
                {
                    if (linq == null)
                    {
                        linq = new DataConnection(new DataOptions()
                            .UseConnection(provider, Inner, false)
                            .UseMappingSchema(schema)
                            .UseInterceptor(new EntityInterceptor(Tracker))
                            .UseInterceptor(new QueryConnectionCloser((MySqlConnection)Connection)));
                    }
                    table = new Table<TEntity>(this, linq.GetTable<TEntity>());
                    tables[typeof(TEntity)] = table;
                }
                return (Table<TEntity>)table;
            }
        }

        internal IQueryable GetTable(Type type) =>
            (IQueryable)typeof(DataContext).GetMethod(nameof(GetTable), Type.EmptyTypes).MakeGenericMethod(type).Invoke(this, null);

        public ChangeSet GetChangeSet() => Tracker.GetChangeSet();

        public virtual void SubmitChanges() => Tracker.Submit();

        /// <summary>True when the database named in the connection string exists on its server.</summary>
        public bool DatabaseExists()
        {
            using (Connector.MySqlConnection server = ServerConnection())
            using (Connector.MySqlCommand command = server.CreateCommand())
            {
                server.Open();
                command.CommandText = "SELECT COUNT(*) FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = @name";
                command.Parameters.AddWithValue("@name", Inner.Database);
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        /// <summary>Creates the database named in the connection string; its tables come from the schema the program runs.</summary>
        public void CreateDatabase()
        {
            using (Connector.MySqlConnection server = ServerConnection())
            using (Connector.MySqlCommand command = server.CreateCommand())
            {
                server.Open();
                command.CommandText = "CREATE DATABASE IF NOT EXISTS `" + Inner.Database.Replace("`", "``") + "`";
                command.ExecuteNonQuery();
            }
        }

        private Connector.MySqlConnection ServerConnection()
        {
            Connector.MySqlConnectionStringBuilder builder = new Connector.MySqlConnectionStringBuilder(Inner.ConnectionString) { Database = string.Empty };
            return new Connector.MySqlConnection(builder.ConnectionString);
        }

        /// <summary>Calls the stored procedure named by the method's FunctionAttribute; out parameters come back in the result.</summary>
        public IExecuteResult ExecuteMethodCall(object instance, MethodInfo methodInfo, params object[] parameters)
        {
            ParameterInfo[] infos = methodInfo.GetParameters();
            bool opened = OpenIfClosed();
            try
            {
                using (Connector.MySqlCommand command = Inner.CreateCommand())
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = methodInfo.GetCustomAttribute<FunctionAttribute>().Name;
                    for (int i = 0; i < infos.Length; i++)
                    {
                        string name = infos[i].GetCustomAttribute<ParameterAttribute>()?.Name ?? infos[i].Name;
                        command.Parameters.Add(new Connector.MySqlParameter("@" + name, parameters[i] ?? DBNull.Value)
                        {
                            Direction = infos[i].ParameterType.IsByRef ? ParameterDirection.Output : ParameterDirection.Input,
                        });
                    }
                    command.ExecuteNonQuery();
                    object[] values = new object[infos.Length];
                    for (int i = 0; i < infos.Length; i++)
                    {
                        object value = command.Parameters[i].Value;
                        Type type = infos[i].ParameterType.IsByRef ? infos[i].ParameterType.GetElementType() : infos[i].ParameterType;
                        type = Nullable.GetUnderlyingType(type) ?? type;
                        values[i] = value == null || value is DBNull ? null : Convert.ChangeType(value, type);
                    }
                    return new ExecuteResult(values);
                }
            }
            finally
            {
                if (opened)
                {
                    Connection.Close();
                }
            }
        }

        internal bool OpenIfClosed()
        {
            if (Connection.State == ConnectionState.Open)
            {
                return false;
            }
            Connection.Open();
            return true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                linq?.Dispose();
                if (ownsConnection)
                {
                    Connection.Dispose();
                }
            }
        }

        private sealed class ExecuteResult : IExecuteResult
        {
            private readonly object[] values;

            public ExecuteResult(object[] values)
            {
                this.values = values;
            }

            public object ReturnValue => null;

            public object GetParameterValue(int parameterIndex) => values[parameterIndex];

            public void Dispose()
            {
            }
        }
    }

    public interface IExecuteResult : IDisposable
    {
        object ReturnValue { get; }
        object GetParameterValue(int parameterIndex);
    }

    public sealed class ChangeSet
    {
        internal ChangeSet(IList<object> inserts, IList<object> updates, IList<object> deletes)
        {
            Inserts = inserts;
            Updates = updates;
            Deletes = deletes;
        }

        public IList<object> Inserts { get; }
        public IList<object> Updates { get; }
        public IList<object> Deletes { get; }

        /// <summary>Every entity that SubmitChanges would write.</summary>
        public IList<object> All => Inserts.Concat(Updates).Concat(Deletes).ToList();

        public override string ToString() => string.Format("{{Inserts: {0}, Deletes: {1}, Updates: {2}}}", Inserts.Count, Deletes.Count, Updates.Count);
    }

    public class ChangeConflictException : Exception
    {
        public ChangeConflictException(string message) : base(message)
        {
        }
    }
}
