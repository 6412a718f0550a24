/*
 * Defines serializable data-contract types used by the GUI: an entry point's addresses and poll
 * state, component versions, database backup records, download settings, upgrade requests and a
 * saved graph view layout. Most classes keep their state in private fields marked DataMember and
 * expose it through properties, so the serialized form follows the field names rather than the
 * property names. Some values are fixed by the constructor and only readable afterwards, while
 * others have setters. Apart from VersionInfo, which translates its name key on each read, the
 * classes only store values.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;
#pragma warning disable 1591

namespace BELROBEX
{
    #region Classes used by the GUI

    /// <summary>
    /// Describes one entry point's current, configured and redundant IP addresses and gateways, its
    /// deployment range, poll state and backup name. Number, Name, ConfiguredIpAddress and
    /// ConfiguredGatway have only getters, so after construction they change only through
    /// deserialization of the private fields; the other values have setters.
    /// </summary>
    [DataContract]
    public class EntryPointData
    {
        [DataMember]
        private int number;
        [DataMember]
        private string name;
        [DataMember]
        private string ipAddress;
        [DataMember]
        private string configuredIpAddress;
        [DataMember]
        private string redundantIpAddress;
        [DataMember]
        private string deploymentRangeStartIpAddress;
        [DataMember]
        private string deploymentRangeMask;
        [DataMember]
        private int pollState;
        [DataMember]
        private string backupName;
        [DataMember]
        private string gateway;
        [DataMember]
        private string configuredGatway;
        [DataMember]
        private string redundantGateway;

        /// <summary>
        /// The number comes last in the parameter list although it is the first field, and eleven
        /// of the twelve parameters are strings or ints in a long row, so callers must keep this
        /// exact order; a swapped pair of strings would still compile.
        /// </summary>
        public EntryPointData(string name,string ipAddress, string configuredIpAddress,string redundantIpAddress, string deploymentRangeStartIpAddress, string deploymentRangeMask, int pollState, string backupName, string gateway, string configuredGatway, string redundantGateway, int number)
        {
            this.name = name;
            this.ipAddress = ipAddress;
            this.configuredIpAddress = configuredIpAddress;
            this.redundantIpAddress = redundantIpAddress;
            this.deploymentRangeStartIpAddress = deploymentRangeStartIpAddress;
            this.deploymentRangeMask = deploymentRangeMask;
            this.pollState = pollState;
            this.backupName = backupName;
            this.gateway = gateway;
            this.configuredGatway = configuredGatway;
            this.redundantGateway = redundantGateway;
            this.number = number;
        }

        public int Number
        {
            get { return this.number; }
        }

        public string Name
        {
            get { return this.name; }
        }

        public string IpAddress
        {
            get { return this.ipAddress; }
            set { this.ipAddress = value; }
        }
        public string RedundantIpAddress
        {
            get { return this.redundantIpAddress; }
            set { this.redundantIpAddress = value; }
        }

        public string ConfiguredIpAddress
        {
            get { return this.configuredIpAddress; }
        }

        public string ConfiguredGatway
        {
            get { return this.configuredGatway; }
        }

        public string DeploymentRangeStartIpAddress
        {
            get { return this.deploymentRangeStartIpAddress; }
            set { this.deploymentRangeStartIpAddress = value; }
        }

        public string DeploymentRangeMask
        {
            get { return this.deploymentRangeMask; }
            set { this.deploymentRangeMask = value; }
        }

        public int PollState
        {
            get { return pollState; }
            set { pollState = value; }
        }

        public string BackupName
        {
            get { return backupName; }
            set { backupName = value; }
        }

        public string Gateway
        {
            get { return gateway; }
            set { gateway = value; }
        }

        public string RedundantGateway
        {
            get { return redundantGateway; }
            set { redundantGateway = value; }
        }

    }

    /// <summary>
    /// Pairs a component name key with its version string; only these two fields are serialized,
    /// and the readable name is derived on demand.
    /// </summary>
    [DataContract]
    public class VersionInfo
    {
        [DataMember]
        private string componentNameKey;
        [DataMember]
        private string version;

        public VersionInfo(string componentNameKey, string version)
        {
            this.componentNameKey = componentNameKey;
            this.version = version;
        }

        public string ComponentNameKey
        {
            get { return this.componentNameKey; }
            set { this.componentNameKey = value; }
        }

        /// <summary>
        /// Not a DataMember, so it is never serialized; each read calls GuiTranslation.Translate
        /// with the current key and ModuleType.Dashboard, so setting ComponentNameKey changes the
        /// next result.
        /// </summary>
        public string ComponentName
        {
            get{ return GuiTranslation.Translate(this.ComponentNameKey, ModuleType.Dashboard); }
        }

        public string Version
        {
            get { return this.version; }
            set { this.version = value; }
        }
    }

    /// <summary>
    /// Records one database backup: the node it belongs to, the folder and file, when it was taken,
    /// a version string and a free comment.
    /// </summary>
    [DataContract]
    public class BackupDatabaseinfo
    {
        [DataMember]
        private Address nodeAddress;

        [DataMember]
        private string databaseFolder;

        [DataMember]
        private string databaseFile;

        [DataMember]
        private string backupDate;

        /// <summary>
        /// Date and time are kept as two separate strings, so nothing here parses, validates or
        /// combines them.
        /// </summary>
        [DataMember]
        private string backupTime;

        [DataMember]
        private string txCareVersion;

        [DataMember]
        private string comment;

        public BackupDatabaseinfo(Address nodeAddress, string databaseFolder, string databaseFile,
                                  string backupDate, string backupTime, string txCareVersion, string comment)
        {
            this.databaseFolder = databaseFolder;
            this.databaseFile = databaseFile;
            this.backupDate = backupDate;
            this.backupTime = backupTime;
            this.txCareVersion = txCareVersion;
            this.nodeAddress = nodeAddress;
            this.comment = comment;
        }

        public Address NodeAddress
        {
            get { return nodeAddress; }
            set { nodeAddress = value; }
        }

        public string DatabaseFolder
        {
            get { return this.databaseFolder; }
            set { this.databaseFolder = value; }
        }

        public string DatabaseFile
        {
            get { return databaseFile; }
            set { databaseFile = value; }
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
    }

    /// <summary>
    /// Has no constructor, so a new instance starts with the enum's zero value and false for the
    /// alarm flag until the properties are set.
    /// </summary>
    [DataContract]
    public class DownloadSettings
    {
        [DataMember]
        private VersionValidationPolicy versionValidationPolicy;
        [DataMember]
        private bool raiseAlarmWhenVersionConflict;
        public VersionValidationPolicy VersionValidationPolicy
        {
            get { return this.versionValidationPolicy; }
            set { this.versionValidationPolicy = value; }
        }
        public bool RaiseAlarmWhenVersionConflict
        {
            get { return this.raiseAlarmWhenVersionConflict; }
            set { this.raiseAlarmWhenVersionConflict = value; }
        }
    }

    /// <summary>
    /// Has no constructor, so ForceDownload starts false and the version and load name start null
    /// until a caller sets them.
    /// </summary>
    [DataContract]
    public class UpgradeData
    {
        [DataMember]
        private Address networkElementAddress;
        [DataMember]
        private string upgradeToVersion;
        [DataMember]
        private bool forceDownload;
        [DataMember]
        private string loadName;

        public Address NetworkElementAddress
        {
            get { return networkElementAddress; }
            set { networkElementAddress = value; }
        }

        public string UpgradeToVersion
        {
            get { return this.upgradeToVersion; }
            set { this.upgradeToVersion = value; }
        }
        public bool ForceDownload
        {
            get { return this.forceDownload; }
            set { this.forceDownload = value; }
        }
        public string LoadName
        {
            get { return loadName; }
            set { loadName = value; }
        }
    }

    /// <summary>
    /// Saved layout of a graph view: background bytes with their opacity and scale, position and
    /// size for each node and group, bend points for links, and a timestamp.
    /// </summary>
    [DataContract]
    public class GuiViewData
    {
        [DataContract]
        public class GuiNodeData
        {
            [DataMember]
            public Point Position { get; set; }

            /// <summary>
            /// Unlike GuiGroupData, the size of a node is stored as a Point, so its X and Y carry
            /// the two extents.
            /// </summary>
            [DataMember]
            public Point Size { get; set; }
        }

        [DataContract]
        public class GuiGroupData
        {
            [DataMember]
            public Point Position { get; set; }

            [DataMember]
            public Size Size { get; set; }

            /// <summary>
            /// The 1.0 default applies only to objects made with new; DataContractSerializer
            /// creates instances without running constructors or initializers, so data that lacks
            /// this member leaves Opacity at 0.
            /// </summary>
            [DataMember]
            public double Opacity { get; set; } = 1.0;
        }

        [DataMember]
        public byte[] BackgroundBytes { get; set; }

        /// <summary>
        /// Same rule as the group opacity: 1.0 and 1 hold for new instances, but a deserialized
        /// object missing these members gets 0 for both.
        /// </summary>
        [DataMember]
        public double BackgroundOpacity { get; set; } = 1.0;

        [DataMember]
        public int BackgroundScale { get; set; } = 1;

        /// <summary>
        /// The empty dictionaries exist only after new; a deserialized instance whose data omits a
        /// map ends up with null here, so readers of NodeData, GroupData and LinkBendPoints may
        /// need a null check.
        /// </summary>
        [DataMember]
        public Dictionary<int, GuiNodeData> NodeData { get; set; } = new Dictionary<int, GuiNodeData>();

        [DataMember]
        public Dictionary<int, GuiGroupData> GroupData { get; set; } = new Dictionary<int, GuiGroupData>();

        /// <summary>
        /// Keyed by long, unlike the int keys of the node and group maps; each entry holds the list
        /// of bend points for one link.
        /// </summary>
        [DataMember]
        public Dictionary<long, List<Point>> LinkBendPoints { get; set; } = new Dictionary<long, List<Point>>();

        /// <summary>
        /// No initializer, so a fresh instance carries DateTime.MinValue until a caller sets it.
        /// </summary>
        [DataMember]
        public DateTime TimeStamp { get; set; }
    }
    #endregion
}
