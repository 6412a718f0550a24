/*
 * Holds the details of one node database backup for binding: folder, file, date and time texts,
 * version text, comment and the node's address. Every text property raises its own change
 * notification when set, while NodeAddress does not. One constructor fills a full backup entry;
 * the other builds an entry that carries only a comment.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class NodeDatabaseData : BaseControl
    {
        private string databaseBackupFolder;
        private string databaseBackupFile;
        private string backupDate;
        private string backupTime;
        private string txCareVersion;
        private Address nodeAddress;
        private string comment;

        public string DatabaseBackupFolder
        {
            get { return databaseBackupFolder; }
            set
            {
                databaseBackupFolder = value;
                OnPropertyChanged("DatabaseBackupFolder");
            }
        }
        
        public string DatabaseBackupFile
        {
            get { return databaseBackupFile; }
            set
            {
                databaseBackupFile = value;
                OnPropertyChanged("DatabaseBackupFile");
            }
        }

        public Address NodeAddress
        {
            get { return nodeAddress; }
            // Raises no change, so bindings see a new address only on their next read.
            set { nodeAddress = value; }
        }

        public string BackupDate
        {
            get { return backupDate; }
            set { backupDate = value; OnPropertyChanged("BackupDate"); }
        }

        public string TxCareVersion
        {
            get { return txCareVersion; }
            set { 
                txCareVersion = value; 
                OnPropertyChanged("TxCareVersion"); 
            }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; OnPropertyChanged("Comment"); }
        }

        public string BackupTime
        {
            get { return backupTime; }
            set { backupTime = value; OnPropertyChanged("BackupTime"); }
        }

        public NodeDatabaseData(Address nodeAddress, string databaseBackupFile,
            string backupDate, string backupTime, string txCareVersion, string comment)
        {
            // Goes through the setters, so each text raises a change during construction;
            // DatabaseBackupFolder is left null here.
            NodeAddress = nodeAddress;
            DatabaseBackupFile = databaseBackupFile;
            BackupDate = backupDate;
            BackupTime = backupTime;
            TxCareVersion = txCareVersion;
            Comment = comment;
        }

        public NodeDatabaseData(string comment)
        {
            // File, date, time and version start empty rather than null, while NodeAddress and
            // DatabaseBackupFolder stay null.
            DatabaseBackupFile = string.Empty;
            BackupDate = string.Empty;
            BackupTime = string.Empty;
            TxCareVersion = string.Empty;
            Comment = comment;
        }
    }
}
