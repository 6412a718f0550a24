namespace BELROBEX.Common
{
    /// <summary>
    /// Constants shared by the components.
    /// </summary>
    public static class DEFINES
    {
        /// <summary>
        /// Pause of the model updater thread between two passes, in milliseconds.
        /// </summary>
        public const int MODEL_UPDATER_INTERVAL = 100;

        /// <summary>
        /// Time-out of the components' lock waits, in milliseconds; the managers set it from their settings.
        /// </summary>
        public static int LOCK_TIMEOUT = 540000;

        /// <summary>
        /// The SNMPv3 user names (encrypted) of the standard and the DES device users; the element
        /// manager sets them from its settings.
        /// </summary>
        // Read from the settings when an element manager starts (ReadSettings).
        public static int L3VIRTUALPORTMAX = 10;
        public static string SYSTEM_OID = "1.3.6.1.4.1.2076";
        public static string DDMIB_OID = "1.3.6.1.4.1.31850.1.1.1";
        public static string ARICENT_COMMUNICATION_HOLDING_OID = "1.3.6.1.4.1.29601";

        // The network's SNMP security parameters, from the inventory manager.
        public static bool USE_SNMPv2_BUNKERHILL;
        public static string SNMP_COMMUNITY_BUNKERHILL;
        public static string SNMP_AUTHPASSWORD_BUNKERHILL;
        public static string SNMP_PRIVPASSWORD_BUNKERHILL;
        public static string SNMP_USER_BUNKERHILL;
        public static string SNMP_DES_USER_BUNKERHILL;

        /// <summary>
        /// Name of an LSP: its source and its destination node.
        /// </summary>
        public const string LSPNAME_FORMAT = "{0} -> {1}";

        /// <summary>
        /// Name of a tunnel: its connection, then its source and destination node.
        /// </summary>
        public const string TUNNELNAME_FORMAT = "{0}: {1} -> {2}";
    }
}
