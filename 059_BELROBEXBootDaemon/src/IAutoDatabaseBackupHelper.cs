using System;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.BootDaemon
{
    public interface IAutoDatabaseBackupHelper
    {
        void Backup(IConfigDbAccess database, string directory, ref MethodResult result);
        DateTime CleanupOldFiles(string directory);
    }
}
