/*
 * Pairs a text grid row with a DatabaseData record that holds a backup's selection state, server
 * flag, backup timestamp text and version text. Selecting a record switches SelectedBrush between
 * YellowGreen and Transparent and raises a SelectedBrush change, so a bound row background follows
 * the selection. The timestamp and version setters raise their own changes.
 */
using BELROBEX.GuiRD;
using System.Windows.Media;

namespace BELROBEX.EvveLia
{
    public class DatabaseRowTag : StringRowTag
    {
        public DatabaseData DatabaseData { get; set; }

        public DatabaseRowTag(string text, string parentId, DatabaseData databaseData)
        : base(text, parentId)
        {
            this.DatabaseData = databaseData;
        }

        protected override void OnDispose()
        {
            
        }
    }

    public class DatabaseData : BaseControl
    {
        private bool selected;
        private bool isServer;

        public bool Selected
        {
            get { return selected; }
            set
            {
                // The brush is touched only on a real change, so setting the same value twice
                // raises no SelectedBrush change.
                if (selected != value)
                {
                    selected = value;
                    if (selected)
                    {
                        SelectedBrush = Brushes.YellowGreen;
                    }
                    else
                    {
                        SelectedBrush = Brushes.Transparent;
                    }
                }
            }
        }

        public string BackupDateTime
        {
            get { return backupDateTime; }
            set { backupDateTime = value; OnPropertyChanged("BackupDateTime"); }
        }

        public string Version
        {
            get { return version; }
            set { version = value; OnPropertyChanged("Version"); }
        }

        public bool IsServer
        {
            get { return isServer; }
            set
            {
                // IsServer raises no change notification, so a binding sees a new value only when
                // it next reads the property.
                if (isServer != value)
                {
                    isServer = value;
                }
            }
        }

        public Brush SelectedBrush
        {
            get { return selectedBrush; }
            set
            {
                selectedBrush = value;
                OnPropertyChanged("SelectedBrush");
            }
        }

        private Brush selectedBrush = Brushes.Transparent;

        private string backupDateTime = string.Empty;
        private string version = string.Empty;

        public DatabaseData(bool selected, bool isServer, string backupDateTime, string version) 
        {
            this.Selected = selected;
            this.IsServer = isServer;
            this.BackupDateTime = backupDateTime;
            // Version is written to the field, not the property, so construction raises no Version
            // change; the other three values go through their setters.
            this.version = version;
        }

        public DatabaseData(bool selected, bool isServer)
        {
            this.Selected = selected;
            this.IsServer = isServer;

            // Timestamp and version start empty rather than null.
            this.backupDateTime = string.Empty;
            this.version = string.Empty;
        }
    }
}
