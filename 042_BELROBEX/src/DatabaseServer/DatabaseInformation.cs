/*
 * Holds a database's server, name and version as a serializable data contract whose values are set
 * once by the constructor and exposed read-only.
 */
using System.Runtime.Serialization;

namespace BELROBEX.DatabaseServer
{
    [DataContract]
    public class Databaseinformation
    {
        /// <summary>
        /// The data contract serializes these private fields rather than the getter-only
        /// properties, so renaming a field changes its serialized member name.
        /// </summary>
        [DataMember]
        private string databaseName;
        [DataMember]
        private string databaseServer;
        [DataMember]
        private string databaseVersion;

        public string DatabaseName
        {
            get { return databaseName; }
        }
        
        public string DatabaseVersion
        {
            get { return databaseVersion; }
        }

        
        public string DatabaseServer
        {
            get { return databaseServer; }
        }

        /// <summary>
        /// Arguments run server, name, version, unlike the field order above.
        /// </summary>
        public Databaseinformation(string databaseServer, string databaseName, string databaseVersion)
        {
            this.databaseServer = databaseServer;
            this.databaseName = databaseName;
            this.databaseVersion = databaseVersion;
        }
    }
}
