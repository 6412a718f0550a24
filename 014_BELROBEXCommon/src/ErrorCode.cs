/*
 * Defines two independent sets of numbered error codes, one for the inventory manager and one for
 * the log server. Each is a plain integer enum whose values start at 1 and rise by one per member
 * in declaration order, so a code's number depends on its position.
 */
using ProtoBuf;

namespace BELROBEX.Common
{
    /// <summary>
    /// See also GuiTranslationBase: all ErrorCodes must also be registered with text strings in
    /// 
    ///         0_Main/InventoryManagerGui/Common/Gui/GuiTranslationBase.cs
    /// 
    /// </summary>
    public enum IMErrorCode
    {
        /// <summary>
        /// Numbering starts at 1 explicitly, so no member has the value 0. A default or unset
        /// IMErrorCode variable therefore holds 0, which names no member of this enum.
        /// </summary>
        unknownException = 1,
        /// <summary>
        /// Members without an explicit value take the previous value plus one, so this one is 2,
        /// cdKeyMismatch is 8 and snmpManagerLockTimeout is 15.
        /// </summary>
        ErrorTooManyConfiguredLicensesForLicenseType,
        WarningTooManyConfiguredLicensesForLicenseType,
        ErrorNoLicenseAvailable,
        NoValidLicenseAvailable,
        licenceExpired,
        duplicateLicense,
        cdKeyMismatch,
        inventoryManagerNotFullyStarted,
        entryPointAlreadyExists,
        entryPointDoesNotExist,
        entryPointIpAddressNotUnique,
        entryPointSubnetRangeNotUnique,
        entryPointIllegalSubnetRange,
        snmpManagerLockTimeout,
        illegalIpAddress,
        ipAddressMismatch,
        noElementManagersConfigured,
        unknownElementManager,
        linkAlreadyExists,
        linkDoesNotExist,
        nodeAlreadyExists,
        insufficientRights,
        somePropertyValuesNotValid,
        deserializeFailed,
        elementManagerNotFound,
        nodeAlreadyInGroup,
        nodeNotInGroup,
        noSubnetRangeDetected,
        noNodesDetected,
        noSpanningSubnetFound,
        groupExistsAlready,
        groupDoesNotExist,
        nodeDoesNotExist,
        linkEndPointNotFound,
        phaseInconsistency,
        wrongNodePinged,
        elementNotFound,
        failedToSetFtpServerProperties,
        downloadInProgress,
        databaseBackupFailed,
        databaseRestoreFailed,
        databaseDeleteFailed,
        ftpClientConnectFailed,
        databaseBackupDirectoreDoesNotExist,
        failedToChangePasswords,
        failedToChangePasswordsOnFirstNode,
        ftpBackupToNodeFails,
        getBackupInfoFilesFails,
        ftpClientDisConnectFailed,
        downloadFileFails,
        backupFileDeleteFails,
        entryPointNotInStandby,
        entryPointNotUpToDate,
        entryPointNodeWithDcnProblem,
        frontPortIpAddressSettingsFailed,
        ipAddressIllegalInvalidRange,
        ipAddressIllegalMulticast,
        ipAddressIllegalNetworkOrBroadcast,
        networkElementNotFound,
        approveLinkWithDuplicateNodeNumber,
        approveLinkWithDuplicateIpAddress,
        elementNotFoundByIpAddress,
        noEntrypointConfigured,
        deploymentRangeIntersectsWithReservedRange,
        deploymentRangeIntersectsWithDefaultRangeWarning,
        deploymentRangeIntersectsWithDefaultDeploymentRangeWarning,
        deploymentRangeIsNotANetworkAddress,
        deploymentRangeMaskTooSmall,
        deploymentRangeIntersectsExistingEntrypoint,
        deploymentRangeIntersectsExistingEntrypointFrontIpRange,
        deploymentRangeIntersectsExistingNic,
        deploymentRangeIsTooSmall,
        deploymentRangeLinkEndPointNotFound,
        deploymentRangeNeighbourNodeNotFound,
        deploymentRangeIpReadFailure,
        InvalidRemoteUser,
        /// <summary>
        /// This last member is 78. Adding new members after it keeps every existing number.
        /// Inserting or reordering members shifts the number of every later member.
        /// </summary>
        IpTranslationNotFound
    }

    /// <summary>
    /// Log server codes are numbered separately and overlap IMErrorCode in range, so the same
    /// integer means different errors in the two enums.
    /// </summary>
    public enum LOGErrorCode
    {
        lockTimeout = 1,
        /// <summary>
        /// This is 2 here but 1 in IMErrorCode, so casting between the two enums by integer value
        /// would mismatch codes.
        /// </summary>
        unknownException,
        logEventNotFound,
        logServerNotFullyStarted
    }
}
