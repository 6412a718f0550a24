// Stand-in for Devart dotConnect for MySQL (Devart.Data.MySql): connection, command and parameter
// classes that hand on to MySqlConnector.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Connector = MySqlConnector;

namespace Devart.Data.MySql
{
    public class MySqlConnection : DbConnection
    {
        private string connectionString;

        public MySqlConnection() : this(string.Empty)
        {
        }

        public MySqlConnection(string connectionString)
        {
            Inner = new Connector.MySqlConnection();
            ConnectionString = connectionString;
        }

        /// <summary>The MySqlConnector connection that does the work.</summary>
        public Connector.MySqlConnection Inner { get; }

        /// <summary>
        /// Kept as given; MySqlConnector gets it with IgnoreCommandTransaction, since dotConnect runs every
        /// command of a connection inside its open transaction, and AllowUserVariables, since it leaves @names
        /// that no parameter defines to the server (as in procedure bodies). The code uses no TransactionScope:
        /// connections do not enlist in an ambient one.
        /// </summary>
        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? string.Empty;
                Inner.ConnectionString = ToConnectorString(connectionString);
            }
        }

        internal static string ToConnectorString(string connectionString)
        {
            DbConnectionStringBuilder given = new DbConnectionStringBuilder { ConnectionString = connectionString };
            Connector.MySqlConnectionStringBuilder builder = new Connector.MySqlConnectionStringBuilder();
            foreach (string key in given.Keys)
            {
                builder[key.Trim()] = given[key];
            }
            builder.IgnoreCommandTransaction = true;
            builder.AllowUserVariables = true;
            builder.AutoEnlist = false;
            return builder.ConnectionString;
        }

        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;
        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);
        public override void Open()
        {
            Inner.Open();
            OpenedByProgram = true;
        }

        public override void Close()
        {
            OpenedByProgram = false;
            Inner.Close();
        }

        /// <summary>True while the program holds the connection open; else a query opens it for its own run.</summary>
        internal bool OpenedByProgram { get; private set; }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => Inner.CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }

        public static void ClearPool(MySqlConnection connection) => Connector.MySqlConnection.ClearPool(connection.Inner);

        public static void ClearAllPools() => Connector.MySqlConnection.ClearAllPools();
    }

    public class MySqlParameter
    {
        public MySqlParameter()
        {
        }

        public MySqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
    }

    public class MySqlParameterCollection : List<MySqlParameter>
    {
        public MySqlParameter AddWithValue(string parameterName, object value)
        {
            MySqlParameter parameter = new MySqlParameter(parameterName, value);
            Add(parameter);
            return parameter;
        }

        public MySqlParameter this[string parameterName] => Find(p => p.ParameterName == parameterName);
    }

    public class MySqlCommand : IDisposable
    {
        public MySqlCommand()
        {
        }

        public MySqlCommand(string commandText) : this(commandText, null)
        {
        }

        public MySqlCommand(string commandText, MySqlConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public MySqlConnection Connection { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public int CommandTimeout { get; set; } = 30;
        public MySqlParameterCollection Parameters { get; } = new MySqlParameterCollection();

        public int ExecuteNonQuery() => Run(c => c.ExecuteNonQuery());

        public object ExecuteScalar() => Run(c => c.ExecuteScalar());

        public DbDataReader ExecuteReader() => Run(c => c.ExecuteReader());

        public DbDataReader ExecuteReader(CommandBehavior behavior) => Run(c => c.ExecuteReader(behavior));

        /// <summary>Runs the text on the connection's MySqlConnector command; output values are copied back.</summary>
        private T Run<T>(Func<Connector.MySqlCommand, T> execute)
        {
            Connector.MySqlCommand command = Connection.Inner.CreateCommand();
            command.CommandText = CommandText;
            command.CommandType = CommandType;
            command.CommandTimeout = CommandTimeout;
            foreach (MySqlParameter parameter in Parameters)
            {
                command.Parameters.Add(new Connector.MySqlParameter(parameter.ParameterName, parameter.Value ?? DBNull.Value) { Direction = parameter.Direction });
            }
            T value = execute(command);
            foreach (MySqlParameter parameter in Parameters)
            {
                if (parameter.Direction != ParameterDirection.Input)
                {
                    parameter.Value = command.Parameters[parameter.ParameterName].Value;
                }
            }
            return value;
        }

        public void Dispose()
        {
        }
    }
}
