namespace BELROBEX.Common
{
    /// <summary>
    /// Defines the names of the types of elements and links.
    /// </summary>
    public class NodeDefines
    {
        #region constants

        // These need to be updated when adding a new node/link
        public const string NODE_XT2210A_NAME = "XT-2210-A";
        public const string NODE_XT2209A_NAME = "XT-2209-A";
        public const string NODE_XT2206A_NAME = "XT-2206-A";
        public const string NODE_XT1104A_NAME = "XT-1104-A";
        public const string NODE_XT2215A_NAME = "XT-2215-A";


        // not a real node, virtual entry
        public const string CSM_REDUNDANCY = "CSM Redundancy";

        public const string OMS_NODE = "OMS Node";
        public const string OMS_PORT = "OMS Port";

        /// <summary>
        /// Link type names; some contain spaces and others do not, so compare them exactly as
        /// written.
        /// </summary>
        public const string OMS_LINK = "OMS Link";
        public const string ULM_LINK = "ULM Link";
        public const string ETS_LINK = "ETS Link";
        public const string LANWAN_1G_Link = "LANWAN1GLink";
        public const string LANWAN_10G_Link = "LANWAN10GLink";
        public const string LANWAN_40G_Link = "LANWAN40GLink";
        public const string E1_WAN_Link = "E1WANLink";
        public const string OLS_E1_WAN_Link = "OLSE1WanLink";
        public const string SHDSL_Link = "SHDSLLink";
        public const string MONITORED_Link = "MonitoredLink";

        public const string CSM_310A_NAME = "CSM310-A";
        public const string CSM_540A_NAME = "CSM540-A";

        #endregion constants
    }
}
