namespace BELROBEX.CommonDatabase
{
    /// <summary>
    /// A migration script: the SQL file that brings a database to its version.
    /// </summary>
    public class DatabaseMigrationScript
    {
        public DatabaseMigrationScript(string fullPath, CustomVersion version)
        {
            FullPath = fullPath;
            Version = version;
        }

        public string FullPath { get; private set; }

        public CustomVersion Version { get; private set; }
    }
}
