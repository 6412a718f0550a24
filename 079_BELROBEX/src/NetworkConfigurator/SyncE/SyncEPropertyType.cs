namespace BELROBEX.NetworkConfigurator.SyncE
{
    /// <summary>
    /// SyncE properties.
    /// </summary>
    public enum SyncEPropertyType
    {
        /// <summary>
        /// Slot number
        /// </summary>
        SyncESlotNumber,

        /// <summary>
        /// Port number
        /// </summary>
        SyncEPortNumber,

        /// <summary>
        /// Clock priority
        /// </summary>
        SyncEClockPriority,

        /// <summary>
        /// Provisioned QL
        /// </summary>
        SyncEProvisionedQL,

        /// <summary>
        /// Lockout
        /// </summary>
        SyncELockout,

        /// <summary>
        /// SSM enabled
        /// </summary>
        SyncESsmEnabled,

        /// <summary>
        /// Uses PDU
        /// </summary>
        SyncEUsesPdu,

        /// <summary>
        /// Switch request
        /// </summary>
        SyncESwitchRequest,

        /// <summary>
        /// Clear WTR
        /// </summary>
        SyncEClearWTR,
    }
}
