namespace BELROBEX.GuiRD.ErrorCodes {
    public partial class TranslationsErrorCodes {
        
        public static string NCErrorCodelanWanWizardCannotSetServicePortToWan {
            get {
                return ResourceManager.GetString("NCErrorCodelanWanWizardCannotSetServicePortToWan", resourceCulture);
            }
        }
        
        public static string NCErrorCodelapNumberNotUnique {
            get {
                return ResourceManager.GetString("NCErrorCodelapNumberNotUnique", resourceCulture);
            }
        }
        
        public static string NCErrorCodelapNumberNotUnique1 {
            get {
                return ResourceManager.GetString("NCErrorCodelapNumberNotUnique1", resourceCulture);
            }
        }
        
        public static string NCErrorCodelinkEndpointDoesntExist {
            get {
                return ResourceManager.GetString("NCErrorCodelinkEndpointDoesntExist", resourceCulture);
            }
        }
        
        public static string NCErrorCodelinkNameNotUnique {
            get {
                return ResourceManager.GetString("NCErrorCodelinkNameNotUnique", resourceCulture);
            }
        }
        
        public static string NCErrorCodeLinkNotFoundInLabelInformationForward {
            get {
                return ResourceManager.GetString("NCErrorCodeLinkNotFoundInLabelInformationForward", resourceCulture);
            }
        }
        
        public static string NCErrorCodeLinkNotFoundInLabelInformationReverse {
            get {
                return ResourceManager.GetString("NCErrorCodeLinkNotFoundInLabelInformationReverse", resourceCulture);
            }
        }
        
        public static string NCErrorCodelinkportAlreadyUsedForService {
            get {
                return ResourceManager.GetString("NCErrorCodelinkportAlreadyUsedForService", resourceCulture);
            }
        }
        
        public static string NCErrorCodelinkStillInUse {
            get {
                return ResourceManager.GetString("NCErrorCodelinkStillInUse", resourceCulture);
            }
        }
        
        public static string NCErrorCodelmDmIsRunning {
            get {
                return ResourceManager.GetString("NCErrorCodelmDmIsRunning", resourceCulture);
            }
        }
        
        public static string NCErrorCodeLmDmNotAllowedForLocalService {
            get {
                return ResourceManager.GetString("NCErrorCodeLmDmNotAllowedForLocalService", resourceCulture);
            }
        }
        
        public static string NCErrorCodelmDmOldConfigurationPresent {
            get {
                return ResourceManager.GetString("NCErrorCodelmDmOldConfigurationPresent", resourceCulture);
            }
        }
        
        public static string NCErrorCodeloadElementNotPossible {
            get {
                return ResourceManager.GetString("NCErrorCodeloadElementNotPossible", resourceCulture);
            }
        }
        
        public static string NCErrorCodeloadFailedForANumberOfNodes {
            get {
                return ResourceManager.GetString("NCErrorCodeloadFailedForANumberOfNodes", resourceCulture);
            }
        }
        
        public static string NCErrorCodeloadNodeFailedNoRollbackNeeded {
            get {
                return ResourceManager.GetString("NCErrorCodeloadNodeFailedNoRollbackNeeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeloadNodeFailedNoRollbackNeededNoWarning {
            get {
                return ResourceManager.GetString("NCErrorCodeloadNodeFailedNoRollbackNeededNoWarning", resourceCulture);
            }
        }
        
        public static string NCErrorCodeloadNodeFailedRollbackNeeded {
            get {
                return ResourceManager.GetString("NCErrorCodeloadNodeFailedRollbackNeeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeloadNodeSucceededButSaveFailed {
            get {
                return ResourceManager.GetString("NCErrorCodeloadNodeSucceededButSaveFailed", resourceCulture);
            }
        }
        
        public static string NCErrorCodeLocalServicesCannotBeNotConnectedByTunnels {
            get {
                return ResourceManager.GetString("NCErrorCodeLocalServicesCannotBeNotConnectedByTunnels", resourceCulture);
            }
        }
        
        public static string NCErrorCodeLocalServicesOnlySupportNonVirtualSwitchports {
            get {
                return ResourceManager.GetString("NCErrorCodeLocalServicesOnlySupportNonVirtualSwitchports", resourceCulture);
            }
        }
        
        public static string NCErrorCodelockTimeout {
            get {
                return ResourceManager.GetString("NCErrorCodelockTimeout", resourceCulture);
            }
        }
        
        public static string NCErrorCodeloopbackPortCannotBeInserted {
            get {
                return ResourceManager.GetString("NCErrorCodeloopbackPortCannotBeInserted", resourceCulture);
            }
        }
        
        public static string NCErrorCodeLspAddLinkFailed {
            get {
                return ResourceManager.GetString("NCErrorCodeLspAddLinkFailed", resourceCulture);
            }
        }
        
        public static string NCErrorCodeLspCannotAddConnectionAlreadyAdded {
            get {
                return ResourceManager.GetString("NCErrorCodeLspCannotAddConnectionAlreadyAdded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeLspCannotAddConnectionLspIsNotShared {
            get {
                return ResourceManager.GetString("NCErrorCodeLspCannotAddConnectionLspIsNotShared", resourceCulture);
            }
        }
        
        public static string NCErrorCodeLspCannotRemoveConnectionNotPresent {
            get {
                return ResourceManager.GetString("NCErrorCodeLspCannotRemoveConnectionNotPresent", resourceCulture);
            }
        }
        
        public static string NCErrorCodeLspCannotUnserializeLspHasConnectionConfigured {
            get {
                return ResourceManager.GetString("NCErrorCodeLspCannotUnserializeLspHasConnectionConfigured", resourceCulture);
            }
        }
        
        public static string NCErrorCodelspIsNotProtected {
            get {
                return ResourceManager.GetString("NCErrorCodelspIsNotProtected", resourceCulture);
            }
        }
        
        public static string NCErrorCodelspNotFoundInConnection {
            get {
                return ResourceManager.GetString("NCErrorCodelspNotFoundInConnection", resourceCulture);
            }
        }
        
        public static string NCErrorCodeLspRemoveLinkFailed {
            get {
                return ResourceManager.GetString("NCErrorCodeLspRemoveLinkFailed", resourceCulture);
            }
        }
        
        public static string NCErrorCodemacAclIllegalRule {
            get {
                return ResourceManager.GetString("NCErrorCodemacAclIllegalRule", resourceCulture);
            }
        }
        
        public static string NCErrorCodemacAclTooManyRulesDefinedForCard {
            get {
                return ResourceManager.GetString("NCErrorCodemacAclTooManyRulesDefinedForCard", resourceCulture);
            }
        }
        
        public static string NCErrorCodemacAclTooManyRulesDefinedForPort {
            get {
                return ResourceManager.GetString("NCErrorCodemacAclTooManyRulesDefinedForPort", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAllowedProtocolsForThisTypeExceeded {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAllowedProtocolsForThisTypeExceeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAllowedRingProtectionProtocolsExceeded {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAllowedRingProtectionProtocolsExceeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfAclsReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfAclsReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfFieldProcessorEntriesPerNodeReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfFieldProcessorEntriesPerNodeReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfFieldProcessorSlicesReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfFieldProcessorSlicesReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfLabelsPerNodeReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfLabelsPerNodeReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfLpsAndErpsPerLinkReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfLpsAndErpsPerLinkReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfLspsPerNodeReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfLspsPerNodeReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfNodesPerLogicalRingReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfNodesPerLogicalRingReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfPriorityMapsPerNodeReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfPriorityMapsPerNodeReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfProtectedTunnelsPerNodeReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfProtectedTunnelsPerNodeReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfRingTunnelsPerNodeReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfRingTunnelsPerNodeReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfServicesPerConnectionReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfServicesPerConnectionReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfServicesPerIFMReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfServicesPerIFMReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfServicesPerNodeReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfServicesPerNodeReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumAmountOfTunnelsPerSharedLspsReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumAmountOfTunnelsPerSharedLspsReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMaximumNumberOfMacAddressesReached {
            get {
                return ResourceManager.GetString("NCErrorCodeMaximumNumberOfMacAddressesReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaximumNumberOfSimultaneousSessionsReached {
            get {
                return ResourceManager.GetString("NCErrorCodemaximumNumberOfSimultaneousSessionsReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodemaxLinksOnNodeExceeded {
            get {
                return ResourceManager.GetString("NCErrorCodemaxLinksOnNodeExceeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMaxResponseTimeMustBeLessThanQueryInterval {
            get {
                return ResourceManager.GetString("NCErrorCodeMaxResponseTimeMustBeLessThanQueryInterval", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMirroringConfiguredOnAggregatedPort {
            get {
                return ResourceManager.GetString("NCErrorCodeMirroringConfiguredOnAggregatedPort", resourceCulture);
            }
        }
        
        public static string NCErrorCodemodifySlanOnly {
            get {
                return ResourceManager.GetString("NCErrorCodemodifySlanOnly", resourceCulture);
            }
        }
        
        public static string NCErrorCodemodifyVirtualLanVIDCannotBeModified {
            get {
                return ResourceManager.GetString("NCErrorCodemodifyVirtualLanVIDCannotBeModified", resourceCulture);
            }
        }
        
        public static string NCErrorCodemoduleNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodemoduleNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodemplsLabelNotAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodemplsLabelNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodemplsLabelOutOfRange {
            get {
                return ResourceManager.GetString("NCErrorCodemplsLabelOutOfRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpCannotRemoveIfmFromService {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpCannotRemoveIfmFromService", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpCannotRemoveLastInterfaceModule {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpCannotRemoveLastInterfaceModule", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpCannotRemoveLastService {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpCannotRemoveLastService", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpCannotRemoveLastVlanService {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpCannotRemoveLastVlanService", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpDeleteFailedCannotDeleteIstInstance {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpDeleteFailedCannotDeleteIstInstance", resourceCulture);
            }
        }
        
        public static string NCErrorCodemstpIfmConfigurationNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodemstpIfmConfigurationNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodemstpIllegalInstanceIdAlreadyUsedByOtherProtocol {
            get {
                return ResourceManager.GetString("NCErrorCodemstpIllegalInstanceIdAlreadyUsedByOtherProtocol", resourceCulture);
            }
        }
        
        public static string NCErrorCodemstpIllegalInstanceIDNotAValidValue {
            get {
                return ResourceManager.GetString("NCErrorCodemstpIllegalInstanceIDNotAValidValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpIllegalNameException {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpIllegalNameException", resourceCulture);
            }
        }
        
        public static string NCErrorCodemstpIllegalValuesForForwardTimeAndMaxAging {
            get {
                return ResourceManager.GetString("NCErrorCodemstpIllegalValuesForForwardTimeAndMaxAging", resourceCulture);
            }
        }
        
        public static string NCErrorCodemstpIllegalValuesForMaxAgingAndHelloTime {
            get {
                return ResourceManager.GetString("NCErrorCodemstpIllegalValuesForMaxAgingAndHelloTime", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpInstanceId0OnlyForCist {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpInstanceId0OnlyForCist", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpInstanceIdNotAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpInstanceIdNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpInstanceIdOutOfRange {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpInstanceIdOutOfRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpInvalidConfigurationNotAllIfmsContainAllVlanIds {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpInvalidConfigurationNotAllIfmsContainAllVlanIds", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpInvalidModification {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpInvalidModification", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpMaxNumberOfInstancesReached {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpMaxNumberOfInstancesReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMSTPNameCanNotBeEmpty {
            get {
                return ResourceManager.GetString("NCErrorCodeMSTPNameCanNotBeEmpty", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpNoElementsSelected {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpNoElementsSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpOnlyOneCistAllowedPerRegion {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpOnlyOneCistAllowedPerRegion", resourceCulture);
            }
        }
        
        public static string NCErrorCodemstpPortConfigurationNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodemstpPortConfigurationNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpRegionAlreadyExists {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpRegionAlreadyExists", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpRegionConflictDetected {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpRegionConflictDetected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpRegionInstanceNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpRegionInstanceNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpRegionNoElementsSelected {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpRegionNoElementsSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpRegionNoServicesSelected {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpRegionNoServicesSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeMstpRegionNotProvided {
            get {
                return ResourceManager.GetString("NCErrorCodeMstpRegionNotProvided", resourceCulture);
            }
        }
        
        public static string NCErrorCodemustUseAtleast2TimeslotsInBundle {
            get {
                return ResourceManager.GetString("NCErrorCodemustUseAtleast2TimeslotsInBundle", resourceCulture);
            }
        }
        
        public static string NCErrorCodenetworkConfiguratorDeserializationFailed {
            get {
                return ResourceManager.GetString("NCErrorCodenetworkConfiguratorDeserializationFailed", resourceCulture);
            }
        }
        
        public static string NCErrorCodenetworkConfiguratorNotFullyStarted {
            get {
                return ResourceManager.GetString("NCErrorCodenetworkConfiguratorNotFullyStarted", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoConfiguredCSMFound {
            get {
                return ResourceManager.GetString("NCErrorCodenoConfiguredCSMFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodenodeCannotBeDeleted {
            get {
                return ResourceManager.GetString("NCErrorCodenodeCannotBeDeleted", resourceCulture);
            }
        }
        
        public static string NCErrorCodenodeIsNotReachable {
            get {
                return ResourceManager.GetString("NCErrorCodenodeIsNotReachable", resourceCulture);
            }
        }
        
        public static string NCErrorCodenodeIsOffline {
            get {
                return ResourceManager.GetString("NCErrorCodenodeIsOffline", resourceCulture);
            }
        }
        
        public static string NCErrorCodenodeNeedsToBeLoaded {
            get {
                return ResourceManager.GetString("NCErrorCodenodeNeedsToBeLoaded", resourceCulture);
            }
        }
        
        public static string NCErrorCodenodeNotCompatibleWithProtocol {
            get {
                return ResourceManager.GetString("NCErrorCodenodeNotCompatibleWithProtocol", resourceCulture);
            }
        }
        
        public static string NCErrorCodenodeNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodenodeNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeNodesNotLoaded {
            get {
                return ResourceManager.GetString("NCErrorCodeNodesNotLoaded", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoElementManagersConfigured {
            get {
                return ResourceManager.GetString("NCErrorCodenoElementManagersConfigured", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoExternalLanConfigured {
            get {
                return ResourceManager.GetString("NCErrorCodenoExternalLanConfigured", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoFreePseudowireFound {
            get {
                return ResourceManager.GetString("NCErrorCodenoFreePseudowireFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoFreeVIDsAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodenoFreeVIDsAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoFreeVlanIdsFound {
            get {
                return ResourceManager.GetString("NCErrorCodenoFreeVlanIdsFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoHandlerFoundForWizardData {
            get {
                return ResourceManager.GetString("NCErrorCodenoHandlerFoundForWizardData", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoLogicalRingsAvailableToAddSubRings {
            get {
                return ResourceManager.GetString("NCErrorCodenoLogicalRingsAvailableToAddSubRings", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoLspBetweenNodes {
            get {
                return ResourceManager.GetString("NCErrorCodenoLspBetweenNodes", resourceCulture);
            }
        }
        
        public static string NCErrorCodeNoMacSupportedServicesFoundInNode {
            get {
                return ResourceManager.GetString("NCErrorCodeNoMacSupportedServicesFoundInNode", resourceCulture);
            }
        }
        
        public static string NCErrorCodenonExternalLanPortCannotBeInsertedIntoVirtualRouter {
            get {
                return ResourceManager.GetString("NCErrorCodenonExternalLanPortCannotBeInsertedIntoVirtualRouter", resourceCulture);
            }
        }
        
        public static string NCErrorCodeNoNodesToEnableIGMPSnooping {
            get {
                return ResourceManager.GetString("NCErrorCodeNoNodesToEnableIGMPSnooping", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoProtectionPathSet {
            get {
                return ResourceManager.GetString("NCErrorCodenoProtectionPathSet", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoRouteFound {
            get {
                return ResourceManager.GetString("NCErrorCodenoRouteFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoSessionsAvailableForPortMirroring {
            get {
                return ResourceManager.GetString("NCErrorCodenoSessionsAvailableForPortMirroring", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoVidAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodenoVidAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodeNoVLANSelected {
            get {
                return ResourceManager.GetString("NCErrorCodeNoVLANSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodenoWizardFoundForWizardData {
            get {
                return ResourceManager.GetString("NCErrorCodenoWizardFoundForWizardData", resourceCulture);
            }
        }
        
        public static string NCErrorCodeoneOrMoreEndpointVlansAreUndefined {
            get {
                return ResourceManager.GetString("NCErrorCodeoneOrMoreEndpointVlansAreUndefined", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFAreaNumberAlreadyUsedForAutonomousSystem {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFAreaNumberAlreadyUsedForAutonomousSystem", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFAuthenticationAlphanumericOnly {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFAuthenticationAlphanumericOnly", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFAuthenticationMaxLength {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFAuthenticationMaxLength", resourceCulture);
            }
        }
        
        public static string NCErrorCodeospfDefaultInformationOriginateAlwaysCanOnlyBeSetForASBRRouters {
            get {
                return ResourceManager.GetString("NCErrorCodeospfDefaultInformationOriginateAlwaysCanOnlyBeSetForASBRRouters", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFInvalidAreaNumber {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFInvalidAreaNumber", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFInvalidCost {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFInvalidCost", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFInvalidDeadInterval {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFInvalidDeadInterval", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFInvalidDeadIntervalRatio {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFInvalidDeadIntervalRatio", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFInvalidDefaultInformationOriginateAlwaysCost {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFInvalidDefaultInformationOriginateAlwaysCost", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFInvalidHelloInterval {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFInvalidHelloInterval", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFInvalidPriority {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFInvalidPriority", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFInvalidRetransmitInterval {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFInvalidRetransmitInterval", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFInvalidTransmitDelay {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFInvalidTransmitDelay", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFInvalidVRFAreaCost {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFInvalidVRFAreaCost", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFMaxNumberOfAreasPerModule {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFMaxNumberOfAreasPerModule", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFMaxNumberOfInterfacesPerVRF {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFMaxNumberOfInterfacesPerVRF", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFNumberOfAllowedOSPFInstancesExceeded {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFNumberOfAllowedOSPFInstancesExceeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFRangeMustBeNetworkAddress {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFRangeMustBeNetworkAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFRangeNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFRangeNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFRangeNotRemoved {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFRangeNotRemoved", resourceCulture);
            }
        }
        
        public static string NCErrorCodeospfRedistributeConnectedCanOnlyBeSetForASBRRouters {
            get {
                return ResourceManager.GetString("NCErrorCodeospfRedistributeConnectedCanOnlyBeSetForASBRRouters", resourceCulture);
            }
        }
        
        public static string NCErrorCodeospfRedistributeStaticCanOnlyBeSetForASBRRouters {
            get {
                return ResourceManager.GetString("NCErrorCodeospfRedistributeStaticCanOnlyBeSetForASBRRouters", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFSummaryAddressNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFSummaryAddressNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFSummaryAddressNotRemoved {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFSummaryAddressNotRemoved", resourceCulture);
            }
        }
        
        public static string NCErrorCodeospfSummExtRoutesAreOnlyAlowedForASBRRouters {
            get {
                return ResourceManager.GetString("NCErrorCodeospfSummExtRoutesAreOnlyAlowedForASBRRouters", resourceCulture);
            }
        }
        
        public static string NCErrorCodeospfSummInterAreaRoutesOnlyAlowedForABRRouters {
            get {
                return ResourceManager.GetString("NCErrorCodeospfSummInterAreaRoutesOnlyAlowedForABRRouters", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFVirtualPortorVlanIsNotAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFVirtualPortorVlanIsNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFVirtualRouterAlreadyInUse {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFVirtualRouterAlreadyInUse", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFVirtualRouterNotAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFVirtualRouterNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFVirtualRouterPortOrVlanAlreadyInUse {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFVirtualRouterPortOrVlanAlreadyInUse", resourceCulture);
            }
        }
        
        public static string NCErrorCodeOSPFVrfPropertyCanOnlyBeChangedWhenUsedInBackBoneArea {
            get {
                return ResourceManager.GetString("NCErrorCodeOSPFVrfPropertyCanOnlyBeChangedWhenUsedInBackBoneArea", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMBootstrapNotAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodePIMBootstrapNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMBootstrapPriorityIsNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodePIMBootstrapPriorityIsNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMComponentNumberIsNotAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodePIMComponentNumberIsNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMHoldTimeIsNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodePIMHoldTimeIsNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMInterfaceDrPriorityIsNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodePIMInterfaceDrPriorityIsNotValid", resourceCulture);
            }
        }
    }
}
