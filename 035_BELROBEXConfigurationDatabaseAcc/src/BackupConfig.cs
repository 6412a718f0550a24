/*
 * Holds the descriptive fields of one database backup (file, date, time, version text and comment)
 * as plain string properties with no validation. The full constructor normalises the date before
 * storing it, and the parameterless one sets every property to an empty string so that none starts
 * out as null.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class BackupConfig
    {
        private string databaseBackupFile;
        private string backupDate;
        private string backupTime;
        private string txCareVersion;
        private string comment;
        

        public string DatabaseBackupFile
        {
            get { return databaseBackupFile; }
            set { databaseBackupFile = value; }
        }

        public string BackupDate
        {
            get { return backupDate; }
            set { backupDate = value; }
        }

        public string BackupTime
        {
            get { return backupTime; }
            set { backupTime = value; }
        }

        public string TxCareVersion
        {
            get { return txCareVersion; }
            set { txCareVersion = value; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        /// <summary>
        /// backupDate must not be null, because Contains is called on it before anything is stored.
        /// Only hyphens are rewritten, so a value shaped like dd-MM-yyyy is stored as dd/MM/yyyy,
        /// and dots or other separators pass through unchanged.
        /// </summary>
        public BackupConfig(string databaseBackupFile, string backupDate, string backupTime, string txCareVersion, string comment)
        {
            DatabaseBackupFile = databaseBackupFile;
            //To get the same format on date, because if the user changes the date on his machine, the format also changes
            if (backupDate.Contains("-")) { backupDate = backupDate.Replace('-', '/'); }
            BackupDate = backupDate;
            BackupTime = backupTime;
            TxCareVersion = txCareVersion;
            Comment = comment;
        }

        public BackupConfig()
        {
            DatabaseBackupFile = string.Empty;
            BackupDate = string.Empty;
            BackupTime = string.Empty;
            TxCareVersion = string.Empty;
            Comment = string.Empty;
        }
    }
}
