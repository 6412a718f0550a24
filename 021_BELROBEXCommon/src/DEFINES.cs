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
        public static string SNMP_USER_BUNKERHILL;
        public static string SNMP_DES_USER_BUNKERHILL;
    }
}
