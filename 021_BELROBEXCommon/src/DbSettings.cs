using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Runtime.Serialization;
using ProtoBuf;

namespace BELROBEX.Common
{
    /// <summary>
    /// Connection settings of a database: server, database (file) name and credentials.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class DbSettings
    {
        [DataMember]
        [ProtoMember(1)]
        public string DatabaseServer { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public string DatabaseFile { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public string User { get; set; }

        [DataMember]
        [ProtoMember(4)]
        public string Password { get; set; }

        [DataMember]
        [ProtoMember(5)]
        public string Authentication { get; set; }

        /// <summary>
        /// The password as it is stored (in the registry or a config file); reading and writing it
        /// goes through Encryption.
        /// </summary>
        public string EncryptedPassword
        {
            get { return Encryption.GetEncryptedPassword(Password); }
            set { Password = Encryption.GetDecryptedPassword(value); }
        }

        /// <summary>
        /// Reads server, database, user and password from a connection string; unknown keys are
        /// ignored and missing ones stay null.
        /// </summary>
        public static DbSettings FromConnectionString(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            return new DbSettings
            {
                DatabaseServer = GetValue(builder, "server", "data source", "host"),
                DatabaseFile = GetValue(builder, "database", "initial catalog"),
                User = GetValue(builder, "uid", "user id", "user", "username"),
                Password = GetValue(builder, "password", "pwd"),
            };
        }

        /// <summary>
        /// The MySQL connection string of these settings (server, database, user, password); missing parts stay empty.
        /// </summary>
        public string ToConnectionString()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder["Server"] = DatabaseServer ?? string.Empty;
            builder["Database"] = DatabaseFile ?? string.Empty;
            builder["uid"] = User ?? string.Empty;
            builder["Password"] = Password ?? string.Empty;
            return builder.ConnectionString;
        }

        /// <summary>
        /// The five appSettings keys that AppConfig.GetDbSettings reads back.
        /// </summary>
        public Dictionary<string, string> ToAppSettings()
        {
            return new Dictionary<string, string>
            {
                { "DatabaseServer", DatabaseServer },
                { "DatabaseFile", DatabaseFile },
                { "User", User },
                { "Password", Password },
                { "Authentication", Authentication },
            };
        }

        /// <summary>
        /// The registry values the configuration database settings are read from (ConfigurationDatabaseAccess.Utils).
        /// </summary>
        public Dictionary<string, string> ToRegistrySettings()
        {
            return new Dictionary<string, string>
            {
                { "ConfDatabaseServer", DatabaseServer },
                { "ConfDatabaseUser", User },
                { "ConfDatabasePassword", EncryptedPassword },
            };
        }

        private static string GetValue(DbConnectionStringBuilder builder, params string[] keys)
        {
            foreach (string key in keys)
            {
                object value;
                if (builder.TryGetValue(key, out value))
                {
                    return Convert.ToString(value);
                }
            }
            return null;
        }

        public DbSettings DeepCopy()
        {
            return (DbSettings)MemberwiseClone();
        }
    }
}
