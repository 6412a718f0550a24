/*
 * Writes an automatic database backup into a directory and prunes that directory so that only the
 * files with the ten newest creation times remain. Backup creates the directory first, then passes
 * the given database's connection string to a new ConfigDbAccess. CleanupOldFiles returns the
 * cutoff date it used, or DateTime.MinValue when it deleted nothing.
 */
using System;
using System.IO;
using System.Linq;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.IocContainer;

namespace BELROBEX.BootDaemon
{
    public class AutoDatabaseBackupHelper : IAutoDatabaseBackupHelper
    {
        public void Backup(IConfigDbAccess database, string directory, ref MethodResult result)
        {
            using (ConfigDbAccess db = new ConfigDbAccess())
            {
                Directory.CreateDirectory(directory);
                db.BackupDatabase(database.ConnectionString, directory, "Auto Backup", ref result, true);
            }
        }

        public DateTime CleanupOldFiles(string directory)
        {
            DateTime oldestBackupDate = DateTime.MinValue;
            string[] files = Directory.GetFiles(directory);

            // With ten files or fewer, nothing is touched. With 13 files, the tenth-newest
            // creation time becomes the cutoff, and the IIOHelper is asked to delete files older
            // than it, which covers the three oldest.
            if (files.Count() > 10)
            {
                oldestBackupDate =
                    files.Select(f => new FileInfo(f))
                        .OrderByDescending(f => f.CreationTime)
                        .Take(10)
                        .Min(f => f.CreationTime);

                IoContainer.Container.GetInstanceOf<IIOHelper>()
                            .DeleteFilesOlderThan(oldestBackupDate, directory);
            }

            return oldestBackupDate;
        }
    }
}
