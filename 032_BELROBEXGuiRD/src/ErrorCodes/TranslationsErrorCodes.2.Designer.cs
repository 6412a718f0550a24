namespace BELROBEX.GuiRD.ErrorCodes {
    public partial class TranslationsErrorCodes {
        
        public static string EMErrorCodenoLoopbackIdsAvailable {
            get {
                return ResourceManager.GetString("EMErrorCodenoLoopbackIdsAvailable", resourceCulture);
            }
        }
        
        public static string EMErrorCodenoNodeRollbackRequired {
            get {
                return ResourceManager.GetString("EMErrorCodenoNodeRollbackRequired", resourceCulture);
            }
        }
        
        public static string EMErrorCodenotAllowedToBringFrontportDown {
            get {
                return ResourceManager.GetString("EMErrorCodenotAllowedToBringFrontportDown", resourceCulture);
            }
        }
        
        public static string EMErrorCodepoePowerBudgetCheckFailed {
            get {
                return ResourceManager.GetString("EMErrorCodepoePowerBudgetCheckFailed", resourceCulture);
            }
        }
        
        public static string EMErrorCodepoePowerBudgetExceeded {
            get {
                return ResourceManager.GetString("EMErrorCodepoePowerBudgetExceeded", resourceCulture);
            }
        }
        
        public static string EMErrorCodeportNameIsNotSettable {
            get {
                return ResourceManager.GetString("EMErrorCodeportNameIsNotSettable", resourceCulture);
            }
        }
        
        public static string EMErrorCodeportNameNotFound {
            get {
                return ResourceManager.GetString("EMErrorCodeportNameNotFound", resourceCulture);
            }
        }
        
        public static string EMErrorCodeportNumberIsNotSettable {
            get {
                return ResourceManager.GetString("EMErrorCodeportNumberIsNotSettable", resourceCulture);
            }
        }
        
        public static string EMErrorCodeportTypeIsNotSettable {
            get {
                return ResourceManager.GetString("EMErrorCodeportTypeIsNotSettable", resourceCulture);
            }
        }
        
        public static string EMErrorCodepropertyHasNoDefault {
            get {
                return ResourceManager.GetString("EMErrorCodepropertyHasNoDefault", resourceCulture);
            }
        }
        
        public static string EMErrorCodepropertyNotFound {
            get {
                return ResourceManager.GetString("EMErrorCodepropertyNotFound", resourceCulture);
            }
        }
        
        public static string EMErrorCodepropertyNotLoaded {
            get {
                return ResourceManager.GetString("EMErrorCodepropertyNotLoaded", resourceCulture);
            }
        }
        
        public static string EMErrorCodepropertyNotSaved {
            get {
                return ResourceManager.GetString("EMErrorCodepropertyNotSaved", resourceCulture);
            }
        }
        
        public static string EMErrorCodepropertyNotSettable {
            get {
                return ResourceManager.GetString("EMErrorCodepropertyNotSettable", resourceCulture);
            }
        }
        
        public static string EMErrorCodepropertyNotSettableToNoValue {
            get {
                return ResourceManager.GetString("EMErrorCodepropertyNotSettableToNoValue", resourceCulture);
            }
        }
        
        public static string EMErrorCodepropertyNotUnserializable {
            get {
                return ResourceManager.GetString("EMErrorCodepropertyNotUnserializable", resourceCulture);
            }
        }
        
        public static string EMErrorCodepropertyNotWritten {
            get {
                return ResourceManager.GetString("EMErrorCodepropertyNotWritten", resourceCulture);
            }
        }
        
        public static string EMErrorCodepropertyOutOfRange {
            get {
                return ResourceManager.GetString("EMErrorCodepropertyOutOfRange", resourceCulture);
            }
        }
        
        public static string EMErrorCodepropertyValueNotValid {
            get {
                return ResourceManager.GetString("EMErrorCodepropertyValueNotValid", resourceCulture);
            }
        }
        
        public static string EMErrorCoderemoveElementFailed {
            get {
                return ResourceManager.GetString("EMErrorCoderemoveElementFailed", resourceCulture);
            }
        }
        
        public static string EMErrorCoderemoveNodeFailed {
            get {
                return ResourceManager.GetString("EMErrorCoderemoveNodeFailed", resourceCulture);
            }
        }
        
        public static string EMErrorCoderemoveRowFailed {
            get {
                return ResourceManager.GetString("EMErrorCoderemoveRowFailed", resourceCulture);
            }
        }
        
        public static string EMErrorCoderowNotFound {
            get {
                return ResourceManager.GetString("EMErrorCoderowNotFound", resourceCulture);
            }
        }
        
        public static string EMErrorCoderunScenarioFailed {
            get {
                return ResourceManager.GetString("EMErrorCoderunScenarioFailed", resourceCulture);
            }
        }
        
        public static string EMErrorCodesaveConfigurationFailed {
            get {
                return ResourceManager.GetString("EMErrorCodesaveConfigurationFailed", resourceCulture);
            }
        }
        
        public static string EMErrorCodeSaveMelremexConfigFailed {
            get {
                return ResourceManager.GetString("EMErrorCodeSaveMelremexConfigFailed", resourceCulture);
            }
        }
        
        public static string EMErrorCodesaveSnmpAgentFailed {
            get {
                return ResourceManager.GetString("EMErrorCodesaveSnmpAgentFailed", resourceCulture);
            }
        }
        
        public static string EMErrorCodesetSuccessWriteFailed {
            get {
                return ResourceManager.GetString("EMErrorCodesetSuccessWriteFailed", resourceCulture);
            }
        }
        
        public static string EMErrorCodesnmpManagerLockTimeout {
            get {
                return ResourceManager.GetString("EMErrorCodesnmpManagerLockTimeout", resourceCulture);
            }
        }
        
        public static string EMErrorCodesomePropertyValuesNotValid {
            get {
                return ResourceManager.GetString("EMErrorCodesomePropertyValuesNotValid", resourceCulture);
            }
        }
        
        public static string EMErrorCodetableNotFound {
            get {
                return ResourceManager.GetString("EMErrorCodetableNotFound", resourceCulture);
            }
        }
        
        public static string EMErrorCodetransactionLockTimeout {
            get {
                return ResourceManager.GetString("EMErrorCodetransactionLockTimeout", resourceCulture);
            }
        }
        
        public static string EMErrorCodeumServerNotAvailable {
            get {
                return ResourceManager.GetString("EMErrorCodeumServerNotAvailable", resourceCulture);
            }
        }
        
        public static string EMErrorCodeunableToGetMeasuredRows {
            get {
                return ResourceManager.GetString("EMErrorCodeunableToGetMeasuredRows", resourceCulture);
            }
        }
        
        public static string EMErrorCodeunknownException {
            get {
                return ResourceManager.GetString("EMErrorCodeunknownException", resourceCulture);
            }
        }
        
        public static string EMErrorCodeunreachableNode {
            get {
                return ResourceManager.GetString("EMErrorCodeunreachableNode", resourceCulture);
            }
        }
        
        public static string EMErrorCodevalidateValueBelowMinimum {
            get {
                return ResourceManager.GetString("EMErrorCodevalidateValueBelowMinimum", resourceCulture);
            }
        }
        
        public static string EMErrorCodevalidateValueExceedsMaximum {
            get {
                return ResourceManager.GetString("EMErrorCodevalidateValueExceedsMaximum", resourceCulture);
            }
        }
        
        public static string EMErrorCodevalidateValueFailed {
            get {
                return ResourceManager.GetString("EMErrorCodevalidateValueFailed", resourceCulture);
            }
        }
        
        public static string EMErrorCodevalidateValueIllegalStep {
            get {
                return ResourceManager.GetString("EMErrorCodevalidateValueIllegalStep", resourceCulture);
            }
        }
        
        public static string EMErrorCodevalidateValueNoEnumValue {
            get {
                return ResourceManager.GetString("EMErrorCodevalidateValueNoEnumValue", resourceCulture);
            }
        }
        
        public static string FTPErrorCodefailedToCheckSignature {
            get {
                return ResourceManager.GetString("FTPErrorCodefailedToCheckSignature", resourceCulture);
            }
        }
        
        public static string FTPErrorCodefailedToCreateFtpRootDirectory {
            get {
                return ResourceManager.GetString("FTPErrorCodefailedToCreateFtpRootDirectory", resourceCulture);
            }
        }
        
        public static string FTPErrorCodefailedToReadSettingsFromDatabase {
            get {
                return ResourceManager.GetString("FTPErrorCodefailedToReadSettingsFromDatabase", resourceCulture);
            }
        }
        
        public static string FTPErrorCodefailedToStartFtpServer {
            get {
                return ResourceManager.GetString("FTPErrorCodefailedToStartFtpServer", resourceCulture);
            }
        }
        
        public static string FTPErrorCodefailedToStartSftpServer {
            get {
                return ResourceManager.GetString("FTPErrorCodefailedToStartSftpServer", resourceCulture);
            }
        }
        
        public static string FTPErrorCodefirmwareIncorrectSignature {
            get {
                return ResourceManager.GetString("FTPErrorCodefirmwareIncorrectSignature", resourceCulture);
            }
        }
        
        public static string FTPErrorCodefirmwareNotSigned {
            get {
                return ResourceManager.GetString("FTPErrorCodefirmwareNotSigned", resourceCulture);
            }
        }
        
        public static string FTPErrorCodeftpServerNotFullyStarted {
            get {
                return ResourceManager.GetString("FTPErrorCodeftpServerNotFullyStarted", resourceCulture);
            }
        }
        
        public static string FTPErrorCodeunknownException {
            get {
                return ResourceManager.GetString("FTPErrorCodeunknownException", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeaddRowFailed {
            get {
                return ResourceManager.GetString("GuiErrorCodeaddRowFailed", resourceCulture);
            }
        }
        
        public static string GuiErrorCodedbIncorrectDatabaseVersion {
            get {
                return ResourceManager.GetString("GuiErrorCodedbIncorrectDatabaseVersion", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeDHCPIpRangeError {
            get {
                return ResourceManager.GetString("GuiErrorCodeDHCPIpRangeError", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeDHCPNotInSameNetworkError {
            get {
                return ResourceManager.GetString("GuiErrorCodeDHCPNotInSameNetworkError", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeDHCPSubMaskError {
            get {
                return ResourceManager.GetString("GuiErrorCodeDHCPSubMaskError", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeelementMonitoringNotSupported {
            get {
                return ResourceManager.GetString("GuiErrorCodeelementMonitoringNotSupported", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeElementNotFound {
            get {
                return ResourceManager.GetString("GuiErrorCodeElementNotFound", resourceCulture);
            }
        }
        
        public static string GuiErrorCodegeneralExceptionInMethod {
            get {
                return ResourceManager.GetString("GuiErrorCodegeneralExceptionInMethod", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeInvalidInput {
            get {
                return ResourceManager.GetString("GuiErrorCodeInvalidInput", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeinvalidRowIndex {
            get {
                return ResourceManager.GetString("GuiErrorCodeinvalidRowIndex", resourceCulture);
            }
        }
        
        public static string GuiErrorCodelockTimeout {
            get {
                return ResourceManager.GetString("GuiErrorCodelockTimeout", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeNameCannotBeEmpty {
            get {
                return ResourceManager.GetString("GuiErrorCodeNameCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string GuiErrorCodenoIpAddressConfiguredForRemoteGUI {
            get {
                return ResourceManager.GetString("GuiErrorCodenoIpAddressConfiguredForRemoteGUI", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeNotsupported {
            get {
                return ResourceManager.GetString("GuiErrorCodeNotsupported", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeOSPFAlreadyBackBoneInAS {
            get {
                return ResourceManager.GetString("GuiErrorCodeOSPFAlreadyBackBoneInAS", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeOSPFAreaNumberAlreadyUsed {
            get {
                return ResourceManager.GetString("GuiErrorCodeOSPFAreaNumberAlreadyUsed", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeOSPFBothAuthenticationSet {
            get {
                return ResourceManager.GetString("GuiErrorCodeOSPFBothAuthenticationSet", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeOSPFIllegalAreaNumber {
            get {
                return ResourceManager.GetString("GuiErrorCodeOSPFIllegalAreaNumber", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeOSPFRouterIdAlreadyExists {
            get {
                return ResourceManager.GetString("GuiErrorCodeOSPFRouterIdAlreadyExists", resourceCulture);
            }
        }
        
        public static string GuiErrorCodePIMToMannyInterfacesSelected {
            get {
                return ResourceManager.GetString("GuiErrorCodePIMToMannyInterfacesSelected", resourceCulture);
            }
        }
        
        public static string GuiErrorCodepropertyNotFound {
            get {
                return ResourceManager.GetString("GuiErrorCodepropertyNotFound", resourceCulture);
            }
        }
        
        public static string GuiErrorCodeSkinsNotFound {
            get {
                return ResourceManager.GetString("GuiErrorCodeSkinsNotFound", resourceCulture);
            }
        }
        
        public static string IMErrorCodeapproveLinkWithDuplicateIpAddress {
            get {
                return ResourceManager.GetString("IMErrorCodeapproveLinkWithDuplicateIpAddress", resourceCulture);
            }
        }
        
        public static string IMErrorCodeapproveLinkWithDuplicateNodeNumber {
            get {
                return ResourceManager.GetString("IMErrorCodeapproveLinkWithDuplicateNodeNumber", resourceCulture);
            }
        }
        
        public static string IMErrorCodebackupFileDeleteFails {
            get {
                return ResourceManager.GetString("IMErrorCodebackupFileDeleteFails", resourceCulture);
            }
        }
        
        public static string IMErrorCodecdKeyMismatch {
            get {
                return ResourceManager.GetString("IMErrorCodecdKeyMismatch", resourceCulture);
            }
        }
        
        public static string IMErrorCodedatabaseBackupDirectoreDoesNotExist {
            get {
                return ResourceManager.GetString("IMErrorCodedatabaseBackupDirectoreDoesNotExist", resourceCulture);
            }
        }
        
        public static string IMErrorCodedatabaseBackupFailed {
            get {
                return ResourceManager.GetString("IMErrorCodedatabaseBackupFailed", resourceCulture);
            }
        }
        
        public static string IMErrorCodedatabaseDeleteFailed {
            get {
                return ResourceManager.GetString("IMErrorCodedatabaseDeleteFailed", resourceCulture);
            }
        }
        
        public static string IMErrorCodedatabaseRestoreFailed {
            get {
                return ResourceManager.GetString("IMErrorCodedatabaseRestoreFailed", resourceCulture);
            }
        }
        
        public static string IMErrorCodedeploymentRangeIntersectsExistingEntrypoint {
            get {
                return ResourceManager.GetString("IMErrorCodedeploymentRangeIntersectsExistingEntrypoint", resourceCulture);
            }
        }
        
        public static string IMErrorCodedeploymentRangeIntersectsExistingEntrypointFrontIpRange {
            get {
                return ResourceManager.GetString("IMErrorCodedeploymentRangeIntersectsExistingEntrypointFrontIpRange", resourceCulture);
            }
        }
        
        public static string IMErrorCodedeploymentRangeIntersectsExistingNic {
            get {
                return ResourceManager.GetString("IMErrorCodedeploymentRangeIntersectsExistingNic", resourceCulture);
            }
        }
        
        public static string IMErrorCodedeploymentRangeIntersectsWithDefaultDeploymentRangeWarning {
            get {
                return ResourceManager.GetString("IMErrorCodedeploymentRangeIntersectsWithDefaultDeploymentRangeWarning", resourceCulture);
            }
        }
        
        public static string IMErrorCodedeploymentRangeIntersectsWithDefaultRangeWarning {
            get {
                return ResourceManager.GetString("IMErrorCodedeploymentRangeIntersectsWithDefaultRangeWarning", resourceCulture);
            }
        }
        
        public static string IMErrorCodedeploymentRangeIntersectsWithReservedRange {
            get {
                return ResourceManager.GetString("IMErrorCodedeploymentRangeIntersectsWithReservedRange", resourceCulture);
            }
        }
        
        public static string IMErrorCodedeploymentRangeIpReadFailure {
            get {
                return ResourceManager.GetString("IMErrorCodedeploymentRangeIpReadFailure", resourceCulture);
            }
        }
        
        public static string IMErrorCodedeploymentRangeIsNotANetworkAddress {
            get {
                return ResourceManager.GetString("IMErrorCodedeploymentRangeIsNotANetworkAddress", resourceCulture);
            }
        }
        
        public static string IMErrorCodedeploymentRangeIsTooSmall {
            get {
                return ResourceManager.GetString("IMErrorCodedeploymentRangeIsTooSmall", resourceCulture);
            }
        }
        
        public static string IMErrorCodedeploymentRangeLinkEndPointNotFound {
            get {
                return ResourceManager.GetString("IMErrorCodedeploymentRangeLinkEndPointNotFound", resourceCulture);
            }
        }
        
        public static string IMErrorCodedeploymentRangeMaskTooSmall {
            get {
                return ResourceManager.GetString("IMErrorCodedeploymentRangeMaskTooSmall", resourceCulture);
            }
        }
        
        public static string IMErrorCodedeploymentRangeNeighbourNodeNotFound {
            get {
                return ResourceManager.GetString("IMErrorCodedeploymentRangeNeighbourNodeNotFound", resourceCulture);
            }
        }
        
        public static string IMErrorCodedeserializeFailed {
            get {
                return ResourceManager.GetString("IMErrorCodedeserializeFailed", resourceCulture);
            }
        }
        
        public static string IMErrorCodedownloadFileFails {
            get {
                return ResourceManager.GetString("IMErrorCodedownloadFileFails", resourceCulture);
            }
        }
        
        public static string IMErrorCodedownloadInProgress {
            get {
                return ResourceManager.GetString("IMErrorCodedownloadInProgress", resourceCulture);
            }
        }
        
        public static string IMErrorCodeduplicateLicense {
            get {
                return ResourceManager.GetString("IMErrorCodeduplicateLicense", resourceCulture);
            }
        }
        
        public static string IMErrorCodeelementManagerNotFound {
            get {
                return ResourceManager.GetString("IMErrorCodeelementManagerNotFound", resourceCulture);
            }
        }
        
        public static string IMErrorCodeelementNotFound {
            get {
                return ResourceManager.GetString("IMErrorCodeelementNotFound", resourceCulture);
            }
        }
        
        public static string IMErrorCodeelementNotFoundByIpAddress {
            get {
                return ResourceManager.GetString("IMErrorCodeelementNotFoundByIpAddress", resourceCulture);
            }
        }
        
        public static string IMErrorCodeentryPointAlreadyExists {
            get {
                return ResourceManager.GetString("IMErrorCodeentryPointAlreadyExists", resourceCulture);
            }
        }
        
        public static string IMErrorCodeentryPointDoesNotExist {
            get {
                return ResourceManager.GetString("IMErrorCodeentryPointDoesNotExist", resourceCulture);
            }
        }
        
        public static string IMErrorCodeentryPointIllegalSubnetRange {
            get {
                return ResourceManager.GetString("IMErrorCodeentryPointIllegalSubnetRange", resourceCulture);
            }
        }
        
        public static string IMErrorCodeentryPointIpAddressNotUnique {
            get {
                return ResourceManager.GetString("IMErrorCodeentryPointIpAddressNotUnique", resourceCulture);
            }
        }
        
        public static string IMErrorCodeentryPointNodeWithDcnProblem {
            get {
                return ResourceManager.GetString("IMErrorCodeentryPointNodeWithDcnProblem", resourceCulture);
            }
        }
        
        public static string IMErrorCodeentryPointNotInStandby {
            get {
                return ResourceManager.GetString("IMErrorCodeentryPointNotInStandby", resourceCulture);
            }
        }
        
        public static string IMErrorCodeentryPointNotUpToDate {
            get {
                return ResourceManager.GetString("IMErrorCodeentryPointNotUpToDate", resourceCulture);
            }
        }
        
        public static string IMErrorCodeentryPointSubnetRangeNotUnique {
            get {
                return ResourceManager.GetString("IMErrorCodeentryPointSubnetRangeNotUnique", resourceCulture);
            }
        }
        
        public static string IMErrorCodeErrorNoLicenseAvailable {
            get {
                return ResourceManager.GetString("IMErrorCodeErrorNoLicenseAvailable", resourceCulture);
            }
        }
        
        public static string IMErrorCodeErrorTooManyConfiguredLicensesForLicenseType {
            get {
                return ResourceManager.GetString("IMErrorCodeErrorTooManyConfiguredLicensesForLicenseType", resourceCulture);
            }
        }
        
        public static string IMErrorCodefailedToChangePasswords {
            get {
                return ResourceManager.GetString("IMErrorCodefailedToChangePasswords", resourceCulture);
            }
        }
        
        public static string IMErrorCodefailedToChangePasswordsOnFirstNode {
            get {
                return ResourceManager.GetString("IMErrorCodefailedToChangePasswordsOnFirstNode", resourceCulture);
            }
        }
        
        public static string IMErrorCodefailedToSetFtpServerProperties {
            get {
                return ResourceManager.GetString("IMErrorCodefailedToSetFtpServerProperties", resourceCulture);
            }
        }
        
        public static string IMErrorCodefrontPortIpAddressSettingsFailed {
            get {
                return ResourceManager.GetString("IMErrorCodefrontPortIpAddressSettingsFailed", resourceCulture);
            }
        }
        
        public static string IMErrorCodeftpBackupToNodeFails {
            get {
                return ResourceManager.GetString("IMErrorCodeftpBackupToNodeFails", resourceCulture);
            }
        }
        
        public static string IMErrorCodeftpClientConnectFailed {
            get {
                return ResourceManager.GetString("IMErrorCodeftpClientConnectFailed", resourceCulture);
            }
        }
        
        public static string IMErrorCodeftpClientDisConnectFailed {
            get {
                return ResourceManager.GetString("IMErrorCodeftpClientDisConnectFailed", resourceCulture);
            }
        }
        
        public static string IMErrorCodegetBackupInfoFilesFails {
            get {
                return ResourceManager.GetString("IMErrorCodegetBackupInfoFilesFails", resourceCulture);
            }
        }
        
        public static string IMErrorCodegroupDoesNotExist {
            get {
                return ResourceManager.GetString("IMErrorCodegroupDoesNotExist", resourceCulture);
            }
        }
        
        public static string IMErrorCodegroupExistsAlready {
            get {
                return ResourceManager.GetString("IMErrorCodegroupExistsAlready", resourceCulture);
            }
        }
        
        public static string IMErrorCodeillegalIpAddress {
            get {
                return ResourceManager.GetString("IMErrorCodeillegalIpAddress", resourceCulture);
            }
        }
        
        public static string IMErrorCodeinsufficientRights {
            get {
                return ResourceManager.GetString("IMErrorCodeinsufficientRights", resourceCulture);
            }
        }
        
        public static string IMErrorCodeinventoryManagerNotFullyStarted {
            get {
                return ResourceManager.GetString("IMErrorCodeinventoryManagerNotFullyStarted", resourceCulture);
            }
        }
        
        public static string IMErrorCodeipAddressIllegalInvalidRange {
            get {
                return ResourceManager.GetString("IMErrorCodeipAddressIllegalInvalidRange", resourceCulture);
            }
        }
        
        public static string IMErrorCodeipAddressIllegalMulticast {
            get {
                return ResourceManager.GetString("IMErrorCodeipAddressIllegalMulticast", resourceCulture);
            }
        }
        
        public static string IMErrorCodeipAddressIllegalNetworkOrBroadcast {
            get {
                return ResourceManager.GetString("IMErrorCodeipAddressIllegalNetworkOrBroadcast", resourceCulture);
            }
        }
        
        public static string IMErrorCodeipAddressMismatch {
            get {
                return ResourceManager.GetString("IMErrorCodeipAddressMismatch", resourceCulture);
            }
        }
        
        public static string IMErrorCodelicenceExpired {
            get {
                return ResourceManager.GetString("IMErrorCodelicenceExpired", resourceCulture);
            }
        }
        
        public static string IMErrorCodelinkAlreadyExists {
            get {
                return ResourceManager.GetString("IMErrorCodelinkAlreadyExists", resourceCulture);
            }
        }
        
        public static string IMErrorCodelinkDoesNotExist {
            get {
                return ResourceManager.GetString("IMErrorCodelinkDoesNotExist", resourceCulture);
            }
        }
        
        public static string IMErrorCodelinkEndPointNotFound {
            get {
                return ResourceManager.GetString("IMErrorCodelinkEndPointNotFound", resourceCulture);
            }
        }
        
        public static string IMErrorCodelockTimeout {
            get {
                return ResourceManager.GetString("IMErrorCodelockTimeout", resourceCulture);
            }
        }
        
        public static string IMErrorCodenetworkElementNotFound {
            get {
                return ResourceManager.GetString("IMErrorCodenetworkElementNotFound", resourceCulture);
            }
        }
        
        public static string IMErrorCodenodeAlreadyExists {
            get {
                return ResourceManager.GetString("IMErrorCodenodeAlreadyExists", resourceCulture);
            }
        }
        
        public static string IMErrorCodenodeAlreadyInGroup {
            get {
                return ResourceManager.GetString("IMErrorCodenodeAlreadyInGroup", resourceCulture);
            }
        }
        
        public static string IMErrorCodenodeDoesNotExist {
            get {
                return ResourceManager.GetString("IMErrorCodenodeDoesNotExist", resourceCulture);
            }
        }
        
        public static string IMErrorCodenodeNotInGroup {
            get {
                return ResourceManager.GetString("IMErrorCodenodeNotInGroup", resourceCulture);
            }
        }
        
        public static string IMErrorCodenoElementManagersConfigured {
            get {
                return ResourceManager.GetString("IMErrorCodenoElementManagersConfigured", resourceCulture);
            }
        }
        
        public static string IMErrorCodenoEntrypointConfigured {
            get {
                return ResourceManager.GetString("IMErrorCodenoEntrypointConfigured", resourceCulture);
            }
        }
        
        public static string IMErrorCodenoNodesDetected {
            get {
                return ResourceManager.GetString("IMErrorCodenoNodesDetected", resourceCulture);
            }
        }
        
        public static string IMErrorCodenoSpanningSubnetFound {
            get {
                return ResourceManager.GetString("IMErrorCodenoSpanningSubnetFound", resourceCulture);
            }
        }
        
        public static string IMErrorCodenoSubnetRangeDetected {
            get {
                return ResourceManager.GetString("IMErrorCodenoSubnetRangeDetected", resourceCulture);
            }
        }
        
        public static string IMErrorCodeNoValidLicenseAvailable {
            get {
                return ResourceManager.GetString("IMErrorCodeNoValidLicenseAvailable", resourceCulture);
            }
        }
        
        public static string IMErrorCodephaseInconsistency {
            get {
                return ResourceManager.GetString("IMErrorCodephaseInconsistency", resourceCulture);
            }
        }
        
        public static string IMErrorCodesnmpManagerLockTimeout {
            get {
                return ResourceManager.GetString("IMErrorCodesnmpManagerLockTimeout", resourceCulture);
            }
        }
        
        public static string IMErrorCodesomePropertyValuesNotValid {
            get {
                return ResourceManager.GetString("IMErrorCodesomePropertyValuesNotValid", resourceCulture);
            }
        }
        
        public static string IMErrorCodeunknownElementManager {
            get {
                return ResourceManager.GetString("IMErrorCodeunknownElementManager", resourceCulture);
            }
        }
        
        public static string IMErrorCodeunknownException {
            get {
                return ResourceManager.GetString("IMErrorCodeunknownException", resourceCulture);
            }
        }
        
        public static string IMErrorCodeWarningTooManyConfiguredLicensesForLicenseType {
            get {
                return ResourceManager.GetString("IMErrorCodeWarningTooManyConfiguredLicensesForLicenseType", resourceCulture);
            }
        }
        
        public static string IMErrorCodewrongNodePinged {
            get {
                return ResourceManager.GetString("IMErrorCodewrongNodePinged", resourceCulture);
            }
        }
        
        public static string LOGErrorCodelockTimeout {
            get {
                return ResourceManager.GetString("LOGErrorCodelockTimeout", resourceCulture);
            }
        }
        
        public static string LOGErrorCodelogEventNotFound {
            get {
                return ResourceManager.GetString("LOGErrorCodelogEventNotFound", resourceCulture);
            }
        }
        
        public static string LOGErrorCodelogServerNotFullyStarted {
            get {
                return ResourceManager.GetString("LOGErrorCodelogServerNotFullyStarted", resourceCulture);
            }
        }
        
        public static string LOGErrorCodeunknownException {
            get {
                return ResourceManager.GetString("LOGErrorCodeunknownException", resourceCulture);
            }
        }
        
        public static string NCErrorCodeaclCannotUseDifferentAclsOnOneAc {
            get {
                return ResourceManager.GetString("NCErrorCodeaclCannotUseDifferentAclsOnOneAc", resourceCulture);
            }
        }
        
        public static string NCErrorCodeaddedPortOnServiceWithMSTP {
            get {
                return ResourceManager.GetString("NCErrorCodeaddedPortOnServiceWithMSTP", resourceCulture);
            }
        }
        
        public static string NCErrorCodeaggregationImpossibleIllegalPortCombination {
            get {
                return ResourceManager.GetString("NCErrorCodeaggregationImpossibleIllegalPortCombination", resourceCulture);
            }
        }
        
        public static string NCErrorCodeaggregationImpossibleNoFreeLAGNumbers {
            get {
                return ResourceManager.GetString("NCErrorCodeaggregationImpossibleNoFreeLAGNumbers", resourceCulture);
            }
        }
        
        public static string NCErrorCodeaggregationImpossibleNotAggregatablePort {
            get {
                return ResourceManager.GetString("NCErrorCodeaggregationImpossibleNotAggregatablePort", resourceCulture);
            }
        }
        
        public static string NCErrorCodeaggregationImpossibleNothingToAggregate {
            get {
                return ResourceManager.GetString("NCErrorCodeaggregationImpossibleNothingToAggregate", resourceCulture);
            }
        }
        
        public static string NCErrorCodeaggregationImpossibleNothingToDo1 {
            get {
                return ResourceManager.GetString("NCErrorCodeaggregationImpossibleNothingToDo1", resourceCulture);
            }
        }
        
        public static string NCErrorCodeaggregationImpossiblePortAlreadyAggregated {
            get {
                return ResourceManager.GetString("NCErrorCodeaggregationImpossiblePortAlreadyAggregated", resourceCulture);
            }
        }
        
        public static string NCErrorCodeaggregationImpossiblePortInUse {
            get {
                return ResourceManager.GetString("NCErrorCodeaggregationImpossiblePortInUse", resourceCulture);
            }
        }
        
        public static string NCErrorCodeaggregationImpossibleWouldAggregateMorePorts1 {
            get {
                return ResourceManager.GetString("NCErrorCodeaggregationImpossibleWouldAggregateMorePorts1", resourceCulture);
            }
        }
        
        public static string NCErrorCodeaggregationModificationIllegalCannotRemoveFirstPort {
            get {
                return ResourceManager.GetString("NCErrorCodeaggregationModificationIllegalCannotRemoveFirstPort", resourceCulture);
            }
        }
        
        public static string NCErrorCodeaggregationMultipleLoadOwners {
            get {
                return ResourceManager.GetString("NCErrorCodeaggregationMultipleLoadOwners", resourceCulture);
            }
        }
        
        public static string NCErrorCodeallIDsConsumed {
            get {
                return ResourceManager.GetString("NCErrorCodeallIDsConsumed", resourceCulture);
            }
        }
        
        public static string NCErrorCodeallPseudowiresUsed {
            get {
                return ResourceManager.GetString("NCErrorCodeallPseudowiresUsed", resourceCulture);
            }
        }
        
        public static string NCErrorCodealreadyLinkOnPort {
            get {
                return ResourceManager.GetString("NCErrorCodealreadyLinkOnPort", resourceCulture);
            }
        }
    }
}
