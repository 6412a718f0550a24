namespace BELROBEX.GuiRD.ErrorCodes {
    public partial class TranslationsErrorCodes {
        
        public static string NCErrorCodePIMInterfaceHoldTimeIsNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodePIMInterfaceHoldTimeIsNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMInterfaceIsNotAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodePIMInterfaceIsNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMInterfaceMessageIntervalIsNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodePIMInterfaceMessageIntervalIsNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMInterfaceNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodePIMInterfaceNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMInterfaceQueryIntervalIsNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodePIMInterfaceQueryIntervalIsNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMInvalidComponentNumber {
            get {
                return ResourceManager.GetString("NCErrorCodePIMInvalidComponentNumber", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMNameNotAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodePIMNameNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMNoBootstrapsSelected {
            get {
                return ResourceManager.GetString("NCErrorCodePIMNoBootstrapsSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMNoFreeComponentNumberAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodePIMNoFreeComponentNumberAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMNoInterfaceSelected {
            get {
                return ResourceManager.GetString("NCErrorCodePIMNoInterfaceSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMNoRendezVousPointsSelected {
            get {
                return ResourceManager.GetString("NCErrorCodePIMNoRendezVousPointsSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMNumberOfInterfacesPerComponentExceeded {
            get {
                return ResourceManager.GetString("NCErrorCodePIMNumberOfInterfacesPerComponentExceeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMRangeOverlaps {
            get {
                return ResourceManager.GetString("NCErrorCodePIMRangeOverlaps", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMRvPointNoRangesEntered {
            get {
                return ResourceManager.GetString("NCErrorCodePIMRvPointNoRangesEntered", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMRvPointNotAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodePIMRvPointNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMRvPointNumberOfAllowedRangesExceeded {
            get {
                return ResourceManager.GetString("NCErrorCodePIMRvPointNumberOfAllowedRangesExceeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMRvPointPriorityIsNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodePIMRvPointPriorityIsNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMRvPointRangeHasNoValidIPAddress {
            get {
                return ResourceManager.GetString("NCErrorCodePIMRvPointRangeHasNoValidIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMRvPointRangeIsNotAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodePIMRvPointRangeIsNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMRvPointRangeNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodePIMRvPointRangeNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodePIMVrfNotAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodePIMVrfNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodepointToPointNotValidForETreeEnabledService {
            get {
                return ResourceManager.GetString("NCErrorCodepointToPointNotValidForETreeEnabledService", resourceCulture);
            }
        }
        
        public static string NCErrorCodepointToPointNotValidForMoreThan2Ports {
            get {
                return ResourceManager.GetString("NCErrorCodepointToPointNotValidForMoreThan2Ports", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportAlreadyConnected {
            get {
                return ResourceManager.GetString("NCErrorCodeportAlreadyConnected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportAlreadyInserted {
            get {
                return ResourceManager.GetString("NCErrorCodeportAlreadyInserted", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportCannotBeDeleted {
            get {
                return ResourceManager.GetString("NCErrorCodeportCannotBeDeleted", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportCannotBeDeletedUsedInExternalLan {
            get {
                return ResourceManager.GetString("NCErrorCodeportCannotBeDeletedUsedInExternalLan", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportCannotBeDeletedUsedInService {
            get {
                return ResourceManager.GetString("NCErrorCodeportCannotBeDeletedUsedInService", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportCannotBeDeletedUsedInVirtualLan {
            get {
                return ResourceManager.GetString("NCErrorCodeportCannotBeDeletedUsedInVirtualLan", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportIsNotASelectedPortInThisService {
            get {
                return ResourceManager.GetString("NCErrorCodeportIsNotASelectedPortInThisService", resourceCulture);
            }
        }
        
        public static string NCErrorCodePortMirroringMirrorSessionNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodePortMirroringMirrorSessionNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodePortMirroringNotRetrieved {
            get {
                return ResourceManager.GetString("NCErrorCodePortMirroringNotRetrieved", resourceCulture);
            }
        }
        
        public static string NCErrorCodePortMirroringPortAddressNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodePortMirroringPortAddressNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportNotAggregated {
            get {
                return ResourceManager.GetString("NCErrorCodeportNotAggregated", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportNotCompatible {
            get {
                return ResourceManager.GetString("NCErrorCodeportNotCompatible", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportNotCompatibleWithExternalLanType {
            get {
                return ResourceManager.GetString("NCErrorCodeportNotCompatibleWithExternalLanType", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeportNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportsNotCompatible {
            get {
                return ResourceManager.GetString("NCErrorCodeportsNotCompatible", resourceCulture);
            }
        }
        
        public static string NCErrorCodePortsNotLoaded {
            get {
                return ResourceManager.GetString("NCErrorCodePortsNotLoaded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportTypeNotRegistered {
            get {
                return ResourceManager.GetString("NCErrorCodeportTypeNotRegistered", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportTypeNotSupported {
            get {
                return ResourceManager.GetString("NCErrorCodeportTypeNotSupported", resourceCulture);
            }
        }
        
        public static string NCErrorCodeportTypeRegistrationInvalid {
            get {
                return ResourceManager.GetString("NCErrorCodeportTypeRegistrationInvalid", resourceCulture);
            }
        }
        
        public static string NCErrorCodepropertyNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodepropertyNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodepropertyTypeIncorrect {
            get {
                return ResourceManager.GetString("NCErrorCodepropertyTypeIncorrect", resourceCulture);
            }
        }
        
        public static string NCErrorCodeprotectionWTRInvalidSetting {
            get {
                return ResourceManager.GetString("NCErrorCodeprotectionWTRInvalidSetting", resourceCulture);
            }
        }
        
        public static string NCErrorCodeprotocolAlreadyExists {
            get {
                return ResourceManager.GetString("NCErrorCodeprotocolAlreadyExists", resourceCulture);
            }
        }
        
        public static string NCErrorCodeprotocolCreateFromFactoryFailed {
            get {
                return ResourceManager.GetString("NCErrorCodeprotocolCreateFromFactoryFailed", resourceCulture);
            }
        }
        
        public static string NCErrorCodeprotocolNotSupportedByNetworkElement {
            get {
                return ResourceManager.GetString("NCErrorCodeprotocolNotSupportedByNetworkElement", resourceCulture);
            }
        }
        
        public static string NCErrorCodeprotocolTypeNotRegistered {
            get {
                return ResourceManager.GetString("NCErrorCodeprotocolTypeNotRegistered", resourceCulture);
            }
        }
        
        public static string NCErrorCodepwEnetEntriesNotUsed {
            get {
                return ResourceManager.GetString("NCErrorCodepwEnetEntriesNotUsed", resourceCulture);
            }
        }
        
        public static string NCErrorCodeqosIllegalMediumPacketSize {
            get {
                return ResourceManager.GetString("NCErrorCodeqosIllegalMediumPacketSize", resourceCulture);
            }
        }
        
        public static string NCErrorCodeqosIllegalPercentagesForCustomPacketSize {
            get {
                return ResourceManager.GetString("NCErrorCodeqosIllegalPercentagesForCustomPacketSize", resourceCulture);
            }
        }
        
        public static string NCErrorCodeqosIllegalServicePriorityForThisConfiguration {
            get {
                return ResourceManager.GetString("NCErrorCodeqosIllegalServicePriorityForThisConfiguration", resourceCulture);
            }
        }
        
        public static string NCErrorCodeqosIllegalServicePriorityPacketSizeDeterminesMaxPrio {
            get {
                return ResourceManager.GetString("NCErrorCodeqosIllegalServicePriorityPacketSizeDeterminesMaxPrio", resourceCulture);
            }
        }
        
        public static string NCErrorCodeqosIllegalServicePriorityQosSettingsDetermineMaxPrio {
            get {
                return ResourceManager.GetString("NCErrorCodeqosIllegalServicePriorityQosSettingsDetermineMaxPrio", resourceCulture);
            }
        }
        
        public static string NCErrorCodeqosPolicerNotSet {
            get {
                return ResourceManager.GetString("NCErrorCodeqosPolicerNotSet", resourceCulture);
            }
        }
        
        public static string NCErrorCodeqosPolicerNotSetForPort {
            get {
                return ResourceManager.GetString("NCErrorCodeqosPolicerNotSetForPort", resourceCulture);
            }
        }
        
        public static string NCErrorCodeqosShaperNotSet {
            get {
                return ResourceManager.GetString("NCErrorCodeqosShaperNotSet", resourceCulture);
            }
        }
        
        public static string NCErrorCodeQueryIntervalMustBeEqualOrLongerThanMaxResponseTime {
            get {
                return ResourceManager.GetString("NCErrorCodeQueryIntervalMustBeEqualOrLongerThanMaxResponseTime", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRapsMaintenanceIdGenerationError {
            get {
                return ResourceManager.GetString("NCErrorCodeRapsMaintenanceIdGenerationError", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRapsMaintenanceIdsNotFfound {
            get {
                return ResourceManager.GetString("NCErrorCodeRapsMaintenanceIdsNotFfound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRecreateServiceDisableStickyMac {
            get {
                return ResourceManager.GetString("NCErrorCodeRecreateServiceDisableStickyMac", resourceCulture);
            }
        }
        
        public static string NCErrorCoderemovePortFromServiceWithETS {
            get {
                return ResourceManager.GetString("NCErrorCoderemovePortFromServiceWithETS", resourceCulture);
            }
        }
        
        public static string NCErrorCoderemovePortFromServiceWithMSTP {
            get {
                return ResourceManager.GetString("NCErrorCoderemovePortFromServiceWithMSTP", resourceCulture);
            }
        }
        
        public static string NCErrorCodeReservationManagerLabelIsInUse {
            get {
                return ResourceManager.GetString("NCErrorCodeReservationManagerLabelIsInUse", resourceCulture);
            }
        }
        
        public static string NCErrorCodeReservationManagerLabelOutOfRange {
            get {
                return ResourceManager.GetString("NCErrorCodeReservationManagerLabelOutOfRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRGERPDuplicateRingId {
            get {
                return ResourceManager.GetString("NCErrorCodeRGERPDuplicateRingId", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRGERPInvalidRingId {
            get {
                return ResourceManager.GetString("NCErrorCodeRGERPInvalidRingId", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionAlreadyProtocolOnPortCombination {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionAlreadyProtocolOnPortCombination", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionCannotModifyServiceConnections {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionCannotModifyServiceConnections", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionCannotModifyServicePortsModify {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionCannotModifyServicePortsModify", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionCannotModifyServicePortsRemove {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionCannotModifyServicePortsRemove", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionCannotModifyServicePriority {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionCannotModifyServicePriority", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionCannotModifyServiceVlanId {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionCannotModifyServiceVlanId", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionCreatedServiceDoesnotContainAllPorts {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionCreatedServiceDoesnotContainAllPorts", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionDuplicateVlanId {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionDuplicateVlanId", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionExcludedVlanId {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionExcludedVlanId", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionInvalidDataService {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionInvalidDataService", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionInvalidDataServicePorts {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionInvalidDataServicePorts", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionInvalidService {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionInvalidService", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionInvalidVlanId {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionInvalidVlanId", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionNoAvailableServices {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionNoAvailableServices", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionNodesNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionNodesNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionNoValidServiceSelection {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionNoValidServiceSelection", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionProtocolOfDifferentServiceMode {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionProtocolOfDifferentServiceMode", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionServiceCannotBeRemoved {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionServiceCannotBeRemoved", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionServiceContainsTooManyMainRings {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionServiceContainsTooManyMainRings", resourceCulture);
            }
        }
        
        public static string NCErrorCodeRingProtectionServicePriority {
            get {
                return ResourceManager.GetString("NCErrorCodeRingProtectionServicePriority", resourceCulture);
            }
        }
        
        public static string NCErrorCoderouterPortCannotBeInsertedIntoLAG {
            get {
                return ResourceManager.GetString("NCErrorCoderouterPortCannotBeInsertedIntoLAG", resourceCulture);
            }
        }
        
        public static string NCErrorCoderouterPortCannotBeInsertedIntoVLAN {
            get {
                return ResourceManager.GetString("NCErrorCoderouterPortCannotBeInsertedIntoVLAN", resourceCulture);
            }
        }
        
        public static string NCErrorCodescenariosAreOutOfDate {
            get {
                return ResourceManager.GetString("NCErrorCodescenariosAreOutOfDate", resourceCulture);
            }
        }
        
        public static string NCErrorCodescenariosAreRunning {
            get {
                return ResourceManager.GetString("NCErrorCodescenariosAreRunning", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserialEthernetAtLeastOneMasterAndOneSlavePortToBeDefined {
            get {
                return ResourceManager.GetString("NCErrorCodeserialEthernetAtLeastOneMasterAndOneSlavePortToBeDefined", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserialEthernetAtLeastOneMasterPortToBeDefined {
            get {
                return ResourceManager.GetString("NCErrorCodeserialEthernetAtLeastOneMasterPortToBeDefined", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserialEthernetAtLeastTwoPortsFromDifferentNodesToBeDefined {
            get {
                return ResourceManager.GetString("NCErrorCodeserialEthernetAtLeastTwoPortsFromDifferentNodesToBeDefined", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserialEthernetInvalidServiceConfiguration {
            get {
                return ResourceManager.GetString("NCErrorCodeserialEthernetInvalidServiceConfiguration", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserialEthernetTooMuchMasterPortsDefined {
            get {
                return ResourceManager.GetString("NCErrorCodeserialEthernetTooMuchMasterPortsDefined", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserialEthernetTooMuchSlavePortsDefined {
            get {
                return ResourceManager.GetString("NCErrorCodeserialEthernetTooMuchSlavePortsDefined", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserviceAlreadyExists {
            get {
                return ResourceManager.GetString("NCErrorCodeserviceAlreadyExists", resourceCulture);
            }
        }
        
        public static string NCErrorCodeServiceCannotBeUsedForIgmpSnooping {
            get {
                return ResourceManager.GetString("NCErrorCodeServiceCannotBeUsedForIgmpSnooping", resourceCulture);
            }
        }
        
        public static string NCErrorCodeServiceCannotBeUsedForMstp {
            get {
                return ResourceManager.GetString("NCErrorCodeServiceCannotBeUsedForMstp", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserviceCannotBeUsedForRingProtection {
            get {
                return ResourceManager.GetString("NCErrorCodeserviceCannotBeUsedForRingProtection", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserviceConfiguringStateIncorrect {
            get {
                return ResourceManager.GetString("NCErrorCodeserviceConfiguringStateIncorrect", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserviceFactoryCreationFailed {
            get {
                return ResourceManager.GetString("NCErrorCodeserviceFactoryCreationFailed", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserviceFactoryIllegalServiceType {
            get {
                return ResourceManager.GetString("NCErrorCodeserviceFactoryIllegalServiceType", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserviceFactoryUnknownServiceType {
            get {
                return ResourceManager.GetString("NCErrorCodeserviceFactoryUnknownServiceType", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserviceNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeserviceNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserviceWillBeModified {
            get {
                return ResourceManager.GetString("NCErrorCodeserviceWillBeModified", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserviceWillBeReceated {
            get {
                return ResourceManager.GetString("NCErrorCodeserviceWillBeReceated", resourceCulture);
            }
        }
        
        public static string NCErrorCodeserviceWillBeRecreatedForLag {
            get {
                return ResourceManager.GetString("NCErrorCodeserviceWillBeRecreatedForLag", resourceCulture);
            }
        }
        
        public static string NCErrorCodeSharedLspForwardLabelMismatch {
            get {
                return ResourceManager.GetString("NCErrorCodeSharedLspForwardLabelMismatch", resourceCulture);
            }
        }
        
        public static string NCErrorCodeSharedLspLinkNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeSharedLspLinkNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeSharedLspNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeSharedLspNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeSharedLspReverseLabelMismatch {
            get {
                return ResourceManager.GetString("NCErrorCodeSharedLspReverseLabelMismatch", resourceCulture);
            }
        }
        
        public static string NCErrorCodesourceNodeIsNotAnLSR {
            get {
                return ResourceManager.GetString("NCErrorCodesourceNodeIsNotAnLSR", resourceCulture);
            }
        }
        
        public static string NCErrorCodesplitLapImpossibleLapNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodesplitLapImpossibleLapNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStaticMacTableDuplicateMacOnNodeInDifferentPorts {
            get {
                return ResourceManager.GetString("NCErrorCodeStaticMacTableDuplicateMacOnNodeInDifferentPorts", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStaticMacTableImportInvalidInputAddress {
            get {
                return ResourceManager.GetString("NCErrorCodeStaticMacTableImportInvalidInputAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStaticMacTableMacNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodeStaticMacTableMacNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStaticMacTableMacTooManyStaticMacsOnNode {
            get {
                return ResourceManager.GetString("NCErrorCodeStaticMacTableMacTooManyStaticMacsOnNode", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStaticMacTableMacTooManyStaticMacsOnVfiPort {
            get {
                return ResourceManager.GetString("NCErrorCodeStaticMacTableMacTooManyStaticMacsOnVfiPort", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStaticMacTableNodeNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodeStaticMacTableNodeNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStaticMacTableNoPortSelected {
            get {
                return ResourceManager.GetString("NCErrorCodeStaticMacTableNoPortSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStaticMacTableNoServiceSelected {
            get {
                return ResourceManager.GetString("NCErrorCodeStaticMacTableNoServiceSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStaticMacTableNotAPortSelected {
            get {
                return ResourceManager.GetString("NCErrorCodeStaticMacTableNotAPortSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStaticMacTableNotAServiceSelected {
            get {
                return ResourceManager.GetString("NCErrorCodeStaticMacTableNotAServiceSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStaticMacTablePortNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodeStaticMacTablePortNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStaticMacTableServiceNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodeStaticMacTableServiceNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodestaticRoutingDestinationAddressShouldBeANetworkAddress {
            get {
                return ResourceManager.GetString("NCErrorCodestaticRoutingDestinationAddressShouldBeANetworkAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodestaticRoutingDirectlyConnectedIPAddressShouldNotBeDestination {
            get {
                return ResourceManager.GetString("NCErrorCodestaticRoutingDirectlyConnectedIPAddressShouldNotBeDestination", resourceCulture);
            }
        }
        
        public static string NCErrorCodestaticRoutingIllegalDistanceForRule {
            get {
                return ResourceManager.GetString("NCErrorCodestaticRoutingIllegalDistanceForRule", resourceCulture);
            }
        }
        
        public static string NCErrorCodestaticRoutingInvalidRule {
            get {
                return ResourceManager.GetString("NCErrorCodestaticRoutingInvalidRule", resourceCulture);
            }
        }
        
        public static string NCErrorCodestaticRoutingMaxAmountOfRulesPerVRFConfigured {
            get {
                return ResourceManager.GetString("NCErrorCodestaticRoutingMaxAmountOfRulesPerVRFConfigured", resourceCulture);
            }
        }
        
        public static string NCErrorCodestaticRoutingNoRulesDefined {
            get {
                return ResourceManager.GetString("NCErrorCodestaticRoutingNoRulesDefined", resourceCulture);
            }
        }
        
        public static string NCErrorCodestaticRoutingRuleAlreadyPresent {
            get {
                return ResourceManager.GetString("NCErrorCodestaticRoutingRuleAlreadyPresent", resourceCulture);
            }
        }
        
        public static string NCErrorCodestaticRoutingRuleNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodestaticRoutingRuleNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodestaticRoutingViaAddressCannotBeLocalInVirtualRouter {
            get {
                return ResourceManager.GetString("NCErrorCodestaticRoutingViaAddressCannotBeLocalInVirtualRouter", resourceCulture);
            }
        }
        
        public static string NCErrorCodestaticRoutingViaAddressShouldBeAValidIPAddress {
            get {
                return ResourceManager.GetString("NCErrorCodestaticRoutingViaAddressShouldBeAValidIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodestaticRoutingViaCannotBeInsideDestinationNetwork {
            get {
                return ResourceManager.GetString("NCErrorCodestaticRoutingViaCannotBeInsideDestinationNetwork", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStickyMacAndMacLimitCannotBeEnabledOnSameNode {
            get {
                return ResourceManager.GetString("NCErrorCodeStickyMacAndMacLimitCannotBeEnabledOnSameNode", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStickyMacPortCanNotBeTrustedWhenStickyMacIsDisabledOnService {
            get {
                return ResourceManager.GetString("NCErrorCodeStickyMacPortCanNotBeTrustedWhenStickyMacIsDisabledOnService", resourceCulture);
            }
        }
        
        public static string NCErrorCodeStickyMacPortNotInService {
            get {
                return ResourceManager.GetString("NCErrorCodeStickyMacPortNotInService", resourceCulture);
            }
        }
        
        public static string NCErrorCodesubRingCanNotBeLogicalRing {
            get {
                return ResourceManager.GetString("NCErrorCodesubRingCanNotBeLogicalRing", resourceCulture);
            }
        }
        
        public static string NCErrorCodesubRingConnectionCannotBeDeletedHasSubRings {
            get {
                return ResourceManager.GetString("NCErrorCodesubRingConnectionCannotBeDeletedHasSubRings", resourceCulture);
            }
        }
        
        public static string NCErrorCodesubRingConnectionListHasMissingDependentConnections {
            get {
                return ResourceManager.GetString("NCErrorCodesubRingConnectionListHasMissingDependentConnections", resourceCulture);
            }
        }
        
        public static string NCErrorCodesubRingContainsInvalidNumberOfInterConnectedNodes {
            get {
                return ResourceManager.GetString("NCErrorCodesubRingContainsInvalidNumberOfInterConnectedNodes", resourceCulture);
            }
        }
        
        public static string NCErrorCodesubRingIllegalLinkSelectionForSubRingTopology {
            get {
                return ResourceManager.GetString("NCErrorCodesubRingIllegalLinkSelectionForSubRingTopology", resourceCulture);
            }
        }
        
        public static string NCErrorCodesubRingMaxLevelDeepForSubRingsReached {
            get {
                return ResourceManager.GetString("NCErrorCodesubRingMaxLevelDeepForSubRingsReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodesubRingMaxNumberOfSubRingsReached {
            get {
                return ResourceManager.GetString("NCErrorCodesubRingMaxNumberOfSubRingsReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodesubRingMinimumAmountOfNodesForSubRing {
            get {
                return ResourceManager.GetString("NCErrorCodesubRingMinimumAmountOfNodesForSubRing", resourceCulture);
            }
        }
        
        public static string NCErrorCodesubscriptionError {
            get {
                return ResourceManager.GetString("NCErrorCodesubscriptionError", resourceCulture);
            }
        }
        
        public static string NCErrorCodetdmDifferentialClockingCannotBeModified {
            get {
                return ResourceManager.GetString("NCErrorCodetdmDifferentialClockingCannotBeModified", resourceCulture);
            }
        }
    }
}
