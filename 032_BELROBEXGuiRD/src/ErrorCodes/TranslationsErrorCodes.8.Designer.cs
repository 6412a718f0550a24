namespace BELROBEX.GuiRD.ErrorCodes {
    public partial class TranslationsErrorCodes {

        public static string NMErrorCodeinvalidGroupElementAddress {
            get {
                return ResourceManager.GetString("NMErrorCodeinvalidGroupElementAddress", resourceCulture);
            }
        }

        public static string NMErrorCodeinvalidLinkAddress {
            get {
                return ResourceManager.GetString("NMErrorCodeinvalidLinkAddress", resourceCulture);
            }
        }

        public static string NMErrorCodemaxGroupDepthReached {
            get {
                return ResourceManager.GetString("NMErrorCodemaxGroupDepthReached", resourceCulture);
            }
        }

        public static string NMErrorCodemaxMeasurementsPerNodeReached {
            get {
                return ResourceManager.GetString("NMErrorCodemaxMeasurementsPerNodeReached", resourceCulture);
            }
        }

        public static string NMErrorCodemaxNumberGroupDescendantsReached {
            get {
                return ResourceManager.GetString("NMErrorCodemaxNumberGroupDescendantsReached", resourceCulture);
            }
        }

        public static string NMErrorCodemaxNumberGroupsReached {
            get {
                return ResourceManager.GetString("NMErrorCodemaxNumberGroupsReached", resourceCulture);
            }
        }

        public static string NMErrorCodemeasurementAlreadyExists {
            get {
                return ResourceManager.GetString("NMErrorCodemeasurementAlreadyExists", resourceCulture);
            }
        }

        public static string NMErrorCodemeasurementDoesNotExist {
            get {
                return ResourceManager.GetString("NMErrorCodemeasurementDoesNotExist", resourceCulture);
            }
        }

        public static string NMErrorCodemeasurementOnMultiplePseudowiresNotUsefull {
            get {
                return ResourceManager.GetString("NMErrorCodemeasurementOnMultiplePseudowiresNotUsefull", resourceCulture);
            }
        }

        public static string NMErrorCodemeasurementRunning {
            get {
                return ResourceManager.GetString("NMErrorCodemeasurementRunning", resourceCulture);
            }
        }

        public static string NMErrorCodemeasurementStillPresentInNode {
            get {
                return ResourceManager.GetString("NMErrorCodemeasurementStillPresentInNode", resourceCulture);
            }
        }

        public static string NMErrorCodeminMaxCheck {
            get {
                return ResourceManager.GetString("NMErrorCodeminMaxCheck", resourceCulture);
            }
        }

        public static string NMErrorCodenetworkMonitorNotFullyDeserialized {
            get {
                return ResourceManager.GetString("NMErrorCodenetworkMonitorNotFullyDeserialized", resourceCulture);
            }
        }

        public static string NMErrorCodenetworkMonitorNotFullyStarted {
            get {
                return ResourceManager.GetString("NMErrorCodenetworkMonitorNotFullyStarted", resourceCulture);
            }
        }

        public static string NMErrorCodenoActiveControllerCard {
            get {
                return ResourceManager.GetString("NMErrorCodenoActiveControllerCard", resourceCulture);
            }
        }

        public static string NMErrorCodenoGroupElementProviderSet {
            get {
                return ResourceManager.GetString("NMErrorCodenoGroupElementProviderSet", resourceCulture);
            }
        }

        public static string NMErrorCodeprotocolNotFound {
            get {
                return ResourceManager.GetString("NMErrorCodeprotocolNotFound", resourceCulture);
            }
        }

        public static string NMErrorCoderesultDoesNotExist {
            get {
                return ResourceManager.GetString("NMErrorCoderesultDoesNotExist", resourceCulture);
            }
        }

        public static string NMErrorCodeserviceNotFound {
            get {
                return ResourceManager.GetString("NMErrorCodeserviceNotFound", resourceCulture);
            }
        }

        public static string NMErrorCodeunknownException {
            get {
                return ResourceManager.GetString("NMErrorCodeunknownException", resourceCulture);
            }
        }

        public static string NMErrorCodeunknownGroup {
            get {
                return ResourceManager.GetString("NMErrorCodeunknownGroup", resourceCulture);
            }
        }

        public static string NMErrorCodeunknownLink {
            get {
                return ResourceManager.GetString("NMErrorCodeunknownLink", resourceCulture);
            }
        }

        public static string OPErrorCodeinvalidElement {
            get {
                return ResourceManager.GetString("OPErrorCodeinvalidElement", resourceCulture);
            }
        }

        public static string OPErrorCodeomsNotReachable {
            get {
                return ResourceManager.GetString("OPErrorCodeomsNotReachable", resourceCulture);
            }
        }

        public static string OPErrorCoderedundantOmsNotFound {
            get {
                return ResourceManager.GetString("OPErrorCoderedundantOmsNotFound", resourceCulture);
            }
        }

        public static string OPErrorCodesomePropertyValuesNotValid {
            get {
                return ResourceManager.GetString("OPErrorCodesomePropertyValuesNotValid", resourceCulture);
            }
        }

        public static string OPErrorCodeunknownException {
            get {
                return ResourceManager.GetString("OPErrorCodeunknownException", resourceCulture);
            }
        }

        public static string RSErrorCodereportServerNotFullyStarted {
            get {
                return ResourceManager.GetString("RSErrorCodereportServerNotFullyStarted", resourceCulture);
            }
        }

        public static string RSErrorCodeunknownException {
            get {
                return ResourceManager.GetString("RSErrorCodeunknownException", resourceCulture);
            }
        }

        public static string SCHErrorCodeappSchedulerNotFullyStarted {
            get {
                return ResourceManager.GetString("SCHErrorCodeappSchedulerNotFullyStarted", resourceCulture);
            }
        }

        public static string SCHErrorCodeappSchedulerWCFCommunicationError {
            get {
                return ResourceManager.GetString("SCHErrorCodeappSchedulerWCFCommunicationError", resourceCulture);
            }
        }

        public static string SCHErrorCodescheduleMeasurementFailed {
            get {
                return ResourceManager.GetString("SCHErrorCodescheduleMeasurementFailed", resourceCulture);
            }
        }

        public static string SCHErrorCodesheduleMeasurementFailed {
            get {
                return ResourceManager.GetString("SCHErrorCodesheduleMeasurementFailed", resourceCulture);
            }
        }

        public static string SCHErrorCodeunknownException {
            get {
                return ResourceManager.GetString("SCHErrorCodeunknownException", resourceCulture);
            }
        }

        public static string SCHErrorCodeunScheduleMeasurementFailed {
            get {
                return ResourceManager.GetString("SCHErrorCodeunScheduleMeasurementFailed", resourceCulture);
            }
        }

        public static string ScriptErrorCodeAsNotStarted {
            get {
                return ResourceManager.GetString("ScriptErrorCodeAsNotStarted", resourceCulture);
            }
        }

        public static string ScriptErrorCodeAsotStarted {
            get {
                return ResourceManager.GetString("ScriptErrorCodeAsotStarted", resourceCulture);
            }
        }

        public static string ScriptErrorCodeCannotLoadRstpDll {
            get {
                return ResourceManager.GetString("ScriptErrorCodeCannotLoadRstpDll", resourceCulture);
            }
        }

        public static string ScriptErrorCodeConstOrEnumValueNotFound {
            get {
                return ResourceManager.GetString("ScriptErrorCodeConstOrEnumValueNotFound", resourceCulture);
            }
        }

        public static string ScriptErrorCodeImNotStarted {
            get {
                return ResourceManager.GetString("ScriptErrorCodeImNotStarted", resourceCulture);
            }
        }

        public static string ScriptErrorCodeInvalidOperationInThisContext {
            get {
                return ResourceManager.GetString("ScriptErrorCodeInvalidOperationInThisContext", resourceCulture);
            }
        }

        public static string ScriptErrorCodeNcNotStarted {
            get {
                return ResourceManager.GetString("ScriptErrorCodeNcNotStarted", resourceCulture);
            }
        }

        public static string ScriptErrorCodeNoEmsStarted {
            get {
                return ResourceManager.GetString("ScriptErrorCodeNoEmsStarted", resourceCulture);
            }
        }

        public static string ScriptErrorCodeUmaNotStarted {
            get {
                return ResourceManager.GetString("ScriptErrorCodeUmaNotStarted", resourceCulture);
            }
        }

        public static string ScriptErrorCodeUnknownException {
            get {
                return ResourceManager.GetString("ScriptErrorCodeUnknownException", resourceCulture);
            }
        }

        public static string SNErrorCodesnmpNorthboundNotFullyStarted {
            get {
                return ResourceManager.GetString("SNErrorCodesnmpNorthboundNotFullyStarted", resourceCulture);
            }
        }

        public static string SNErrorCodeunknownException {
            get {
                return ResourceManager.GetString("SNErrorCodeunknownException", resourceCulture);
            }
        }

        public static string SNMPErrorCodeauthorizationException {
            get {
                return ResourceManager.GetString("SNMPErrorCodeauthorizationException", resourceCulture);
            }
        }

        public static string SNMPErrorCodedartErrorCode {
            get {
                return ResourceManager.GetString("SNMPErrorCodedartErrorCode", resourceCulture);
            }
        }

        public static string SNMPErrorCodeDDMibValueNotFound {
            get {
                return ResourceManager.GetString("SNMPErrorCodeDDMibValueNotFound", resourceCulture);
            }
        }

        public static string SNMPErrorCodeinvalidCastException {
            get {
                return ResourceManager.GetString("SNMPErrorCodeinvalidCastException", resourceCulture);
            }
        }

        public static string SNMPErrorCodeinvalidResponseReceived {
            get {
                return ResourceManager.GetString("SNMPErrorCodeinvalidResponseReceived", resourceCulture);
            }
        }

        public static string SNMPErrorCodelockTimeout {
            get {
                return ResourceManager.GetString("SNMPErrorCodelockTimeout", resourceCulture);
            }
        }

        public static string SNMPErrorCodenoSuchInstance {
            get {
                return ResourceManager.GetString("SNMPErrorCodenoSuchInstance", resourceCulture);
            }
        }

        public static string SNMPErrorCodequeueIsEmpty {
            get {
                return ResourceManager.GetString("SNMPErrorCodequeueIsEmpty", resourceCulture);
            }
        }

        public static string SNMPErrorCodereadingDDMibFailed {
            get {
                return ResourceManager.GetString("SNMPErrorCodereadingDDMibFailed", resourceCulture);
            }
        }

        public static string SNMPErrorCoderowNotFound {
            get {
                return ResourceManager.GetString("SNMPErrorCoderowNotFound", resourceCulture);
            }
        }

        public static string SNMPErrorCodesnmpConnectionException {
            get {
                return ResourceManager.GetString("SNMPErrorCodesnmpConnectionException", resourceCulture);
            }
        }

        public static string SNMPErrorCodesnmpSecurityException {
            get {
                return ResourceManager.GetString("SNMPErrorCodesnmpSecurityException", resourceCulture);
            }
        }

        public static string SNMPErrorCodeunknownException {
            get {
                return ResourceManager.GetString("SNMPErrorCodeunknownException", resourceCulture);
            }
        }

        public static string SNMPErrorCodeunknownSNMPType {
            get {
                return ResourceManager.GetString("SNMPErrorCodeunknownSNMPType", resourceCulture);
            }
        }

        public static string UMAErrorCodeAddNodeToGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeAddNodeToGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeAddPortsToGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeAddPortsToGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeAddPortToGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeAddPortToGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeAddRightsToGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeAddRightsToGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeAddRightToGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeAddRightToGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeAddUserToGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeAddUserToGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeAuthenticationProviderDuplicateNames {
            get {
                return ResourceManager.GetString("UMAErrorCodeAuthenticationProviderDuplicateNames", resourceCulture);
            }
        }

        public static string UMAErrorCodeAuthenticationProviderNameExistsAlready {
            get {
                return ResourceManager.GetString("UMAErrorCodeAuthenticationProviderNameExistsAlready", resourceCulture);
            }
        }

        public static string UMAErrorCodeCannotBlockTXCareAdmin {
            get {
                return ResourceManager.GetString("UMAErrorCodeCannotBlockTXCareAdmin", resourceCulture);
            }
        }

        public static string UMAErrorCodeCannotRemoveDefaultAuthenticationProvider {
            get {
                return ResourceManager.GetString("UMAErrorCodeCannotRemoveDefaultAuthenticationProvider", resourceCulture);
            }
        }

        public static string UMAErrorCodeCannotRemoveGroupThatContainsUsers {
            get {
                return ResourceManager.GetString("UMAErrorCodeCannotRemoveGroupThatContainsUsers", resourceCulture);
            }
        }

        public static string UMAErrorCodeCannotRemoveLastAdministrator {
            get {
                return ResourceManager.GetString("UMAErrorCodeCannotRemoveLastAdministrator", resourceCulture);
            }
        }

        public static string UMAErrorCodeCannotRemoveTXCareAdmin {
            get {
                return ResourceManager.GetString("UMAErrorCodeCannotRemoveTXCareAdmin", resourceCulture);
            }
        }

        public static string UMAErrorCodeCannotRemoveUserThatIsLoggedIn {
            get {
                return ResourceManager.GetString("UMAErrorCodeCannotRemoveUserThatIsLoggedIn", resourceCulture);
            }
        }

        public static string UMAErrorCodeCannotRemoveYourself {
            get {
                return ResourceManager.GetString("UMAErrorCodeCannotRemoveYourself", resourceCulture);
            }
        }

        public static string UMAErrorCodeDeleteGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeDeleteGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeDeleteUserFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeDeleteUserFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetAdministratorGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetAdministratorGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetAllClaimablesFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetAllClaimablesFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetAllGroupsFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetAllGroupsFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetAllNodeNetworkElementsFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetAllNodeNetworkElementsFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetAllUsersFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetAllUsersFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetGroupOfUserFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetGroupOfUserFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetMaxUserConfigFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetMaxUserConfigFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetNetworkElementsOfGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetNetworkElementsOfGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetOmsHardwareFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetOmsHardwareFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetPortsOfGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetPortsOfGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetPortsOfNodeFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetPortsOfNodeFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetRightsFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetRightsFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetRightsOfGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetRightsOfGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGetUsersInGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeGetUsersInGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeGroupAlreadyExist {
            get {
                return ResourceManager.GetString("UMAErrorCodeGroupAlreadyExist", resourceCulture);
            }
        }

        public static string UMAErrorCodeGroupForSessionIdNotFound {
            get {
                return ResourceManager.GetString("UMAErrorCodeGroupForSessionIdNotFound", resourceCulture);
            }
        }

        public static string UMAErrorCodeInsertGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeInsertGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeInsertUserFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeInsertUserFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeInvalidPassword {
            get {
                return ResourceManager.GetString("UMAErrorCodeInvalidPassword", resourceCulture);
            }
        }

        public static string UMAErrorCodeInvalidUserOrPassword {
            get {
                return ResourceManager.GetString("UMAErrorCodeInvalidUserOrPassword", resourceCulture);
            }
        }

        public static string UMAErrorCodeMaxConfigUsersReached {
            get {
                return ResourceManager.GetString("UMAErrorCodeMaxConfigUsersReached", resourceCulture);
            }
        }

        public static string UMAErrorCodeMultipleDefaultAuthenticationProviders {
            get {
                return ResourceManager.GetString("UMAErrorCodeMultipleDefaultAuthenticationProviders", resourceCulture);
            }
        }

        public static string UMAErrorCodeNoAuthenticationProviderSetForUser {
            get {
                return ResourceManager.GetString("UMAErrorCodeNoAuthenticationProviderSetForUser", resourceCulture);
            }
        }

        public static string UMAErrorCodenotAuthenticated {
            get {
                return ResourceManager.GetString("UMAErrorCodenotAuthenticated", resourceCulture);
            }
        }

        public static string UMAErrorCodePingFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodePingFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeRemoveNodeFromGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeRemoveNodeFromGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeRemovePortFromGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeRemovePortFromGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeRemovePortsFromGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeRemovePortsFromGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeRemoveRightFromGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeRemoveRightFromGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeRemoveRightsFromGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeRemoveRightsFromGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeRemoveUserFromGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeRemoveUserFromGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeSaveGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeSaveGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeSetMaxUserConfigFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeSetMaxUserConfigFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeUMUnavailable {
            get {
                return ResourceManager.GetString("UMAErrorCodeUMUnavailable", resourceCulture);
            }
        }

        public static string UMAErrorCodeUnknownAuthenticationProvider {
            get {
                return ResourceManager.GetString("UMAErrorCodeUnknownAuthenticationProvider", resourceCulture);
            }
        }

        public static string UMAErrorCodeUnknownException {
            get {
                return ResourceManager.GetString("UMAErrorCodeUnknownException", resourceCulture);
            }
        }

        public static string UMAErrorCodeUnknownUser {
            get {
                return ResourceManager.GetString("UMAErrorCodeUnknownUser", resourceCulture);
            }
        }

        public static string UMAErrorCodeUpdateGroupFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeUpdateGroupFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeUpdateUserFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeUpdateUserFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeUserAlreadyExists {
            get {
                return ResourceManager.GetString("UMAErrorCodeUserAlreadyExists", resourceCulture);
            }
        }

        public static string UMAErrorCodeUserAlreadyLoggedIn {
            get {
                return ResourceManager.GetString("UMAErrorCodeUserAlreadyLoggedIn", resourceCulture);
            }
        }

        public static string UMAErrorCodeUserAuthenticationFailed {
            get {
                return ResourceManager.GetString("UMAErrorCodeUserAuthenticationFailed", resourceCulture);
            }
        }

        public static string UMAErrorCodeUserForSessionIdNotFound {
            get {
                return ResourceManager.GetString("UMAErrorCodeUserForSessionIdNotFound", resourceCulture);
            }
        }

        public static string UMAErrorCodeUserIsBlockedByAdmin {
            get {
                return ResourceManager.GetString("UMAErrorCodeUserIsBlockedByAdmin", resourceCulture);
            }
        }

        public static string UMAErrorCodeUserIsBlockedTooManyFailedLogins {
            get {
                return ResourceManager.GetString("UMAErrorCodeUserIsBlockedTooManyFailedLogins", resourceCulture);
            }
        }

        public static string UMAErrorCodeuserManagerNotFullyStarted {
            get {
                return ResourceManager.GetString("UMAErrorCodeuserManagerNotFullyStarted", resourceCulture);
            }
        }

        public static string VRErrorCodeBackEndPortBandWidthOverconsumed {
            get {
                return ResourceManager.GetString("VRErrorCodeBackEndPortBandWidthOverconsumed", resourceCulture);
            }
        }

        public static string VRErrorCodeConnectionError {
            get {
                return ResourceManager.GetString("VRErrorCodeConnectionError", resourceCulture);
            }
        }

        public static string VRErrorCodeCrossReferenceFailure {
            get {
                return ResourceManager.GetString("VRErrorCodeCrossReferenceFailure", resourceCulture);
            }
        }

        public static string VRErrorCodeEirInsufficient {
            get {
                return ResourceManager.GetString("VRErrorCodeEirInsufficient", resourceCulture);
            }
        }

        public static string VRErrorCodeLinkCapacityError {
            get {
                return ResourceManager.GetString("VRErrorCodeLinkCapacityError", resourceCulture);
            }
        }

        public static string VRErrorCodeLinkCapacityInsufficient {
            get {
                return ResourceManager.GetString("VRErrorCodeLinkCapacityInsufficient", resourceCulture);
            }
        }

        public static string VRErrorCodeLinkCapacityInsufficientForModification {
            get {
                return ResourceManager.GetString("VRErrorCodeLinkCapacityInsufficientForModification", resourceCulture);
            }
        }

        public static string VRErrorCodeLinkIsALoop {
            get {
                return ResourceManager.GetString("VRErrorCodeLinkIsALoop", resourceCulture);
            }
        }

        public static string VRErrorCodeLinkRuleError {
            get {
                return ResourceManager.GetString("VRErrorCodeLinkRuleError", resourceCulture);
            }
        }

        public static string VRErrorCodeLogicalRingError {
            get {
                return ResourceManager.GetString("VRErrorCodeLogicalRingError", resourceCulture);
            }
        }

        public static string VRErrorCodeLSPExists {
            get {
                return ResourceManager.GetString("VRErrorCodeLSPExists", resourceCulture);
            }
        }

        public static string VRErrorCodeLSPNotContiguous {
            get {
                return ResourceManager.GetString("VRErrorCodeLSPNotContiguous", resourceCulture);
            }
        }

        public static string VRErrorCodeLSPNotEmpty {
            get {
                return ResourceManager.GetString("VRErrorCodeLSPNotEmpty", resourceCulture);
            }
        }

        public static string VRErrorCodeLSPNotFound {
            get {
                return ResourceManager.GetString("VRErrorCodeLSPNotFound", resourceCulture);
            }
        }

        public static string VRErrorCodeLSPRuleError {
            get {
                return ResourceManager.GetString("VRErrorCodeLSPRuleError", resourceCulture);
            }
        }

        public static string VRErrorCodeNetworkInconsistent {
            get {
                return ResourceManager.GetString("VRErrorCodeNetworkInconsistent", resourceCulture);
            }
        }

        public static string VRErrorCodeNetworkRuleError {
            get {
                return ResourceManager.GetString("VRErrorCodeNetworkRuleError", resourceCulture);
            }
        }

        public static string VRErrorCodeNodeNotConnected {
            get {
                return ResourceManager.GetString("VRErrorCodeNodeNotConnected", resourceCulture);
            }
        }

        public static string VRErrorCodeNodeRuleError {
            get {
                return ResourceManager.GetString("VRErrorCodeNodeRuleError", resourceCulture);
            }
        }

        public static string VRErrorCodeProtectionError {
            get {
                return ResourceManager.GetString("VRErrorCodeProtectionError", resourceCulture);
            }
        }

        public static string VRErrorCodePWExists {
            get {
                return ResourceManager.GetString("VRErrorCodePWExists", resourceCulture);
            }
        }

        public static string VRErrorCodePWNotFound {
            get {
                return ResourceManager.GetString("VRErrorCodePWNotFound", resourceCulture);
            }
        }

        public static string VRErrorCodePWRuleError {
            get {
                return ResourceManager.GetString("VRErrorCodePWRuleError", resourceCulture);
            }
        }

        public static string WCFErrorCodecallbackFailed {
            get {
                return ResourceManager.GetString("WCFErrorCodecallbackFailed", resourceCulture);
            }
        }

        public static string WCFErrorCodegeneralALARMException {
            get {
                return ResourceManager.GetString("WCFErrorCodegeneralALARMException", resourceCulture);
            }
        }

        public static string WCFErrorCodegeneralBDException {
            get {
                return ResourceManager.GetString("WCFErrorCodegeneralBDException", resourceCulture);
            }
        }

        public static string WCFErrorCodegeneralDBSException {
            get {
                return ResourceManager.GetString("WCFErrorCodegeneralDBSException", resourceCulture);
            }
        }

        public static string WCFErrorCodegeneralEMException {
            get {
                return ResourceManager.GetString("WCFErrorCodegeneralEMException", resourceCulture);
            }
        }

        public static string WCFErrorCodegeneralIMException {
            get {
                return ResourceManager.GetString("WCFErrorCodegeneralIMException", resourceCulture);
            }
        }

        public static string WCFErrorCodegeneralLMException {
            get {
                return ResourceManager.GetString("WCFErrorCodegeneralLMException", resourceCulture);
            }
        }

        public static string WCFErrorCodegeneralLOGException {
            get {
                return ResourceManager.GetString("WCFErrorCodegeneralLOGException", resourceCulture);
            }
        }

        public static string WCFErrorCodegeneralNCException {
            get {
                return ResourceManager.GetString("WCFErrorCodegeneralNCException", resourceCulture);
            }
        }

        public static string WCFErrorCodegeneralNMException {
            get {
                return ResourceManager.GetString("WCFErrorCodegeneralNMException", resourceCulture);
            }
        }

        public static string WCFErrorCodegeneralOMSException {
            get {
                return ResourceManager.GetString("WCFErrorCodegeneralOMSException", resourceCulture);
            }
        }

        public static string WCFErrorCodegeneralRSException {
            get {
                return ResourceManager.GetString("WCFErrorCodegeneralRSException", resourceCulture);
            }
        }

        public static string WCFErrorCodegeneralSNException {
            get {
                return ResourceManager.GetString("WCFErrorCodegeneralSNException", resourceCulture);
            }
        }

        public static string WCFErrorCodegeneralUMException {
            get {
                return ResourceManager.GetString("WCFErrorCodegeneralUMException", resourceCulture);
            }
        }

        public static string WCFErrorCodepingFailed {
            get {
                return ResourceManager.GetString("WCFErrorCodepingFailed", resourceCulture);
            }
        }
    }
}
