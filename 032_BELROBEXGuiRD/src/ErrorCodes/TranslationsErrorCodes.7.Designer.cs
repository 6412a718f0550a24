namespace BELROBEX.GuiRD.ErrorCodes
{
    public partial class TranslationsErrorCodes {
        
        public static string NCErrorCodetdmPortsCannotBeModified {
            get {
                return ResourceManager.GetString("NCErrorCodetdmPortsCannotBeModified", resourceCulture);
            }
        }
        
        public static string NCErrorCodetdmProtocolcanNotBeModified {
            get {
                return ResourceManager.GetString("NCErrorCodetdmProtocolcanNotBeModified", resourceCulture);
            }
        }
        
        public static string NCErrorCodetdmTypecanNotBeModified {
            get {
                return ResourceManager.GetString("NCErrorCodetdmTypecanNotBeModified", resourceCulture);
            }
        }
        
        public static string NCErrorCodetimestampMismatchClearNodeFirst {
            get {
                return ResourceManager.GetString("NCErrorCodetimestampMismatchClearNodeFirst", resourceCulture);
            }
        }
        
        public static string NCErrorCodetooFewPortsInsertedIntoService {
            get {
                return ResourceManager.GetString("NCErrorCodetooFewPortsInsertedIntoService", resourceCulture);
            }
        }
        
        public static string NCErrorCodetooMuchPortsInsertedIntoService {
            get {
                return ResourceManager.GetString("NCErrorCodetooMuchPortsInsertedIntoService", resourceCulture);
            }
        }
        
        public static string NCErrorCodeumserverNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeumserverNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeunableToDeleteAutoCreatedConnection {
            get {
                return ResourceManager.GetString("NCErrorCodeunableToDeleteAutoCreatedConnection", resourceCulture);
            }
        }
        
        public static string NCErrorCodeunknownAddressType {
            get {
                return ResourceManager.GetString("NCErrorCodeunknownAddressType", resourceCulture);
            }
        }
        
        public static string NCErrorCodeunknownException {
            get {
                return ResourceManager.GetString("NCErrorCodeunknownException", resourceCulture);
            }
        }
        
        public static string NCErrorCodeunknownLink {
            get {
                return ResourceManager.GetString("NCErrorCodeunknownLink", resourceCulture);
            }
        }
        
        public static string NCErrorCodeunknownNodeType {
            get {
                return ResourceManager.GetString("NCErrorCodeunknownNodeType", resourceCulture);
            }
        }
        
        public static string NCErrorCodeunknownRouteTopology {
            get {
                return ResourceManager.GetString("NCErrorCodeunknownRouteTopology", resourceCulture);
            }
        }
        
        public static string NCErrorCodeupgradeInProgress {
            get {
                return ResourceManager.GetString("NCErrorCodeupgradeInProgress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeUserQosInvalidCosValue {
            get {
                return ResourceManager.GetString("NCErrorCodeUserQosInvalidCosValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeUserQosInvalidDscpValue {
            get {
                return ResourceManager.GetString("NCErrorCodeUserQosInvalidDscpValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeUserQosInvalidPriorityValue {
            get {
                return ResourceManager.GetString("NCErrorCodeUserQosInvalidPriorityValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeUserQosInvalidQosConfigurationForLag {
            get {
                return ResourceManager.GetString("NCErrorCodeUserQosInvalidQosConfigurationForLag", resourceCulture);
            }
        }
        
        public static string NCErrorCodeUserQosInvalidQueueNumber {
            get {
                return ResourceManager.GetString("NCErrorCodeUserQosInvalidQueueNumber", resourceCulture);
            }
        }
        
        public static string NCErrorCodeUserQosInvalidQueueWeightValue {
            get {
                return ResourceManager.GetString("NCErrorCodeUserQosInvalidQueueWeightValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeUserQosInvalidVlanIdValue {
            get {
                return ResourceManager.GetString("NCErrorCodeUserQosInvalidVlanIdValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeUserQosOnlyFrontEndAndBackendSwitchPortsAreAllowed {
            get {
                return ResourceManager.GetString("NCErrorCodeUserQosOnlyFrontEndAndBackendSwitchPortsAreAllowed", resourceCulture);
            }
        }
        
        public static string NCErrorCodeUserQosQueueWeightCanOnlyBeSetWhenQueueTypeIsWeightedRoundRobinOrWeightedDeficitRoundRobin {
            get {
                return ResourceManager.GetString("NCErrorCodeUserQosQueueWeightCanOnlyBeSetWhenQueueTypeIsWeightedRoundRobinOrWeightedDeficitRou" +
                        "ndRobin", resourceCulture);
            }
        }
        
        public static string NCErrorCodevalidateNodeFailedCorruptDDMib {
            get {
                return ResourceManager.GetString("NCErrorCodevalidateNodeFailedCorruptDDMib", resourceCulture);
            }
        }
        
        public static string NCErrorCodevalidateNodeFailedUnknownException {
            get {
                return ResourceManager.GetString("NCErrorCodevalidateNodeFailedUnknownException", resourceCulture);
            }
        }
        
        public static string NCErrorCodevidNotAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodevidNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodevirtualLanAlreadyExists {
            get {
                return ResourceManager.GetString("NCErrorCodevirtualLanAlreadyExists", resourceCulture);
            }
        }
        
        public static string NCErrorCodevirtualLanCannotBeAddedToTwoVirtualRoutersInOneNode {
            get {
                return ResourceManager.GetString("NCErrorCodevirtualLanCannotBeAddedToTwoVirtualRoutersInOneNode", resourceCulture);
            }
        }
        
        public static string NCErrorCodevirtualLanNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodevirtualLanNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodevirtualMustHaveInterfaces {
            get {
                return ResourceManager.GetString("NCErrorCodevirtualMustHaveInterfaces", resourceCulture);
            }
        }
        
        public static string NCErrorCodevlanAlreadyInuseInPort {
            get {
                return ResourceManager.GetString("NCErrorCodevlanAlreadyInuseInPort", resourceCulture);
            }
        }
        
        public static string NCErrorCodevlanAlreadyInuseOnDevice {
            get {
                return ResourceManager.GetString("NCErrorCodevlanAlreadyInuseOnDevice", resourceCulture);
            }
        }
        
        public static string NCErrorCodeVlanId2IntPrioMappingAndMacAclAreNotAllowedOnSamePort {
            get {
                return ResourceManager.GetString("NCErrorCodeVlanId2IntPrioMappingAndMacAclAreNotAllowedOnSamePort", resourceCulture);
            }
        }
        
        public static string NCErrorCodevlanModeCanNotBeModified {
            get {
                return ResourceManager.GetString("NCErrorCodevlanModeCanNotBeModified", resourceCulture);
            }
        }
        
        public static string NCErrorCodevlanPortCannotBeInsertedIntoVirtualRouter {
            get {
                return ResourceManager.GetString("NCErrorCodevlanPortCannotBeInsertedIntoVirtualRouter", resourceCulture);
            }
        }
        
        public static string NCErrorCodeVLANRoutingIllegalIPAddressCombination {
            get {
                return ResourceManager.GetString("NCErrorCodeVLANRoutingIllegalIPAddressCombination", resourceCulture);
            }
        }
        
        public static string NCErrorCodeVLANRoutingInvalidIPAddress {
            get {
                return ResourceManager.GetString("NCErrorCodeVLANRoutingInvalidIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodevlanTagUntagConfigInvalid {
            get {
                return ResourceManager.GetString("NCErrorCodevlanTagUntagConfigInvalid", resourceCulture);
            }
        }
        
        public static string NCErrorCodevlanTagUntagEgressPrioTagIsNotAvailableForSwitchPorts {
            get {
                return ResourceManager.GetString("NCErrorCodevlanTagUntagEgressPrioTagIsNotAvailableForSwitchPorts", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceAppDefaultConfigCannotBeDeleted {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceAppDefaultConfigCannotBeDeleted", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceAppDefaultConfigMoreThen1Found {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceAppDefaultConfigMoreThen1Found", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceAppDefaultConfigNoCardAddedElementManagerNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceAppDefaultConfigNoCardAddedElementManagerNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceAppDefaultConfigNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceAppDefaultConfigNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceAppDefaultConfigPropertyNameNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceAppDefaultConfigPropertyNameNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceAppDefaultConfigPropertyNoRowIndex {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceAppDefaultConfigPropertyNoRowIndex", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceAppDefaultConfigPropertyRowIndexIsNoInt {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceAppDefaultConfigPropertyRowIndexIsNoInt", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceAppDefaultConfigPropertyRowIndexNotInRange {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceAppDefaultConfigPropertyRowIndexNotInRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationAuthNameTooLong {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationAuthNameTooLong", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationAuthPasswordTooLong {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationAuthPasswordTooLong", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationDisplayNameTooLong {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationDisplayNameTooLong", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationFxsPortConfigurationNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationFxsPortConfigurationNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationHotlineDialingStringTooLong {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationHotlineDialingStringTooLong", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationNoFxsCardNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationNoFxsCardNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationOnlyOneProtocolAllowedPerService {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationOnlyOneProtocolAllowedPerService", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationRegistrationServer1NotInFxsRange {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationRegistrationServer1NotInFxsRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationRegistrationServer2NotInFxsRange {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationRegistrationServer2NotInFxsRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationSipServer1IsRequired {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationSipServer1IsRequired", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationSipServer1NotInFxsRange {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationSipServer1NotInFxsRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationSipServer2NotInFxsRange {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationSipServer2NotInFxsRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationSipUdpPortOutOfRange {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationSipUdpPortOutOfRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceApplicationUserNameTooLong {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceApplicationUserNameTooLong", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceCardIpAssignmentNotConfigured {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceCardIpAssignmentNotConfigured", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceDuplicateIpAssignment {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceDuplicateIpAssignment", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceDuplicateIpAssignmentDefaultGateway {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceDuplicateIpAssignmentDefaultGateway", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceFxsCardTooManyRoutedVoiceServices {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceFxsCardTooManyRoutedVoiceServices", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceInvalidGatewayIpAddress {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceInvalidGatewayIpAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceIpAssignmentIntersectsWithReservedRange {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceIpAssignmentIntersectsWithReservedRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceIpAssignmentInTheSameSubnetRangeAsotherService {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceIpAssignmentInTheSameSubnetRangeAsotherService", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceIpAssignmentIsBroadcastAddress {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceIpAssignmentIsBroadcastAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceIpAssignmentIsNetworkAddress {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceIpAssignmentIsNetworkAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceIpAssignmentNotInTheSameSubnetRange {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceIpAssignmentNotInTheSameSubnetRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceIpAssignmentRangeIpRangeStartTooSmall {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceIpAssignmentRangeIpRangeStartTooSmall", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceIpAssignmentRangeNetworkMaskNotSet {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceIpAssignmentRangeNetworkMaskNotSet", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceIpAssignmentRangeNetworkMaskTooSmall {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceIpAssignmentRangeNetworkMaskTooSmall", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceIpRangeStartNotSet {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceIpRangeStartNotSet", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceNoEthernetPortsSelected {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceNoEthernetPortsSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceNoFreeServiceInstanceForCard {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceNoFreeServiceInstanceForCard", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceNoFxsPortsSelected {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceNoFxsPortsSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServicePortShouldBeSelectedInPairs {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServicePortShouldBeSelectedInPairs", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceRequiredVlanId {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceRequiredVlanId", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceRequiredVlanTaggingUntaggingVlanId {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceRequiredVlanTaggingUntaggingVlanId", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceTooManyEthPortsSelectedServeslessMode {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceTooManyEthPortsSelectedServeslessMode", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceTooManyFxsPortsSelected {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceTooManyFxsPortsSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodevoiceServiceVoicePortPairsShouldBeInTheSameService {
            get {
                return ResourceManager.GetString("NCErrorCodevoiceServiceVoicePortPairsShouldBeInTheSameService", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfAlreadyExists {
            get {
                return ResourceManager.GetString("NCErrorCodevrfAlreadyExists", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfCannotAddPortToVRF {
            get {
                return ResourceManager.GetString("NCErrorCodevrfCannotAddPortToVRF", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfCannotAddServiceToVRF {
            get {
                return ResourceManager.GetString("NCErrorCodevrfCannotAddServiceToVRF", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfCantDeleteInterfacesBecauseOfAssociatedProtocols {
            get {
                return ResourceManager.GetString("NCErrorCodevrfCantDeleteInterfacesBecauseOfAssociatedProtocols", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfDuplicateIPAddressesUsed {
            get {
                return ResourceManager.GetString("NCErrorCodevrfDuplicateIPAddressesUsed", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfIllegalConfigurationNoInterfaces {
            get {
                return ResourceManager.GetString("NCErrorCodevrfIllegalConfigurationNoInterfaces", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfIllegalIPAddressForVirtualLanOtherNodeUsesOtherNetworkAddress {
            get {
                return ResourceManager.GetString("NCErrorCodevrfIllegalIPAddressForVirtualLanOtherNodeUsesOtherNetworkAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfIllegalIPAddressForVirtualLanOtherNodeUsesSameIPAddress {
            get {
                return ResourceManager.GetString("NCErrorCodevrfIllegalIPAddressForVirtualLanOtherNodeUsesSameIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfInstanceNoFreeVRFIDFound {
            get {
                return ResourceManager.GetString("NCErrorCodevrfInstanceNoFreeVRFIDFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfInstanceOverlappingIPAddresses {
            get {
                return ResourceManager.GetString("NCErrorCodevrfInstanceOverlappingIPAddresses", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfInterfaceIPModifyInterferesWithOtherProtocols {
            get {
                return ResourceManager.GetString("NCErrorCodevrfInterfaceIPModifyInterferesWithOtherProtocols", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfInvalidIpAddressConflictsWithVRRP {
            get {
                return ResourceManager.GetString("NCErrorCodevrfInvalidIpAddressConflictsWithVRRP", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfInvalidLoopbackSubnetMask {
            get {
                return ResourceManager.GetString("NCErrorCodevrfInvalidLoopbackSubnetMask", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfMaxNumberOfInstancesPerOwnerReached {
            get {
                return ResourceManager.GetString("NCErrorCodevrfMaxNumberOfInstancesPerOwnerReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrfMaxNumberOfVRFInterfacesPerOwnerReached {
            get {
                return ResourceManager.GetString("NCErrorCodevrfMaxNumberOfVRFInterfacesPerOwnerReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpAllIpAddressesMustBeFilledIn {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpAllIpAddressesMustBeFilledIn", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpAlreadyExists {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpAlreadyExists", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpAuthenticationAlphanumericOnly {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpAuthenticationAlphanumericOnly", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpAuthenticationMaxLength8 {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpAuthenticationMaxLength8", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpIDOutOfRange {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpIDOutOfRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpIllegalInterfaceCombinationInGroup {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpIllegalInterfaceCombinationInGroup", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpIllegalVrID {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpIllegalVrID", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpInterfaceCannotBeAddedToVRRP {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpInterfaceCannotBeAddedToVRRP", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpInvalidInterval {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpInvalidInterval", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpInvalidPriority {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpInvalidPriority", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpInvalidVrID {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpInvalidVrID", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpIPAddressCannotBeABroadcastAddress {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpIPAddressCannotBeABroadcastAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpIPAddressCannotBeANetworkAddress {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpIPAddressCannotBeANetworkAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpIpAddressesCanNotBeTheSameAsTheVirtualRouterIpAddress {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpIpAddressesCanNotBeTheSameAsTheVirtualRouterIpAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpIPAddressNotInSameRangeAsVrfIp {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpIPAddressNotInSameRangeAsVrfIp", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpMaxNumberOfSelectableInterfacesExceeded {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpMaxNumberOfSelectableInterfacesExceeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpMaxNumberVRRPGroupsPerL3Reached {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpMaxNumberVRRPGroupsPerL3Reached", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpMaxNumberVRRPGroupsPerL3VRFReached {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpMaxNumberVRRPGroupsPerL3VRFReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpMultipleVrfsOfSameIFMSelected {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpMultipleVrfsOfSameIFMSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpNameCanNotBeEmpty {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpNameCanNotBeEmpty", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpNameIllegal {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpNameIllegal", resourceCulture);
            }
        }
        
        public static string NCErrorCodevrrpVrfServiceCombinationCannotBeFound {
            get {
                return ResourceManager.GetString("NCErrorCodevrrpVrfServiceCombinationCannotBeFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodewanPortsAreNotAllowedInService {
            get {
                return ResourceManager.GetString("NCErrorCodewanPortsAreNotAllowedInService", resourceCulture);
            }
        }
        
        public static string NCErrorCodewarningCrmiLimitVerificationChangedDefaults {
            get {
                return ResourceManager.GetString("NCErrorCodewarningCrmiLimitVerificationChangedDefaults", resourceCulture);
            }
        }
        
        public static string NCErrorCodewarningCrmiLimitVerificationFailed {
            get {
                return ResourceManager.GetString("NCErrorCodewarningCrmiLimitVerificationFailed", resourceCulture);
            }
        }
        
        public static string NCErrorCodeWarningSelectMstpRegionForInterfaceModule {
            get {
                return ResourceManager.GetString("NCErrorCodeWarningSelectMstpRegionForInterfaceModule", resourceCulture);
            }
        }
        
        public static string NCErrorCodewarningSetPropertySucceededLoadNeeded {
            get {
                return ResourceManager.GetString("NCErrorCodewarningSetPropertySucceededLoadNeeded", resourceCulture);
            }
        }
        
        public static string NMErrorCodeaddingElementToGroupCausesCyclicalAssociation {
            get {
                return ResourceManager.GetString("NMErrorCodeaddingElementToGroupCausesCyclicalAssociation", resourceCulture);
            }
        }
        
        public static string NMErrorCodecannotRunInvalidatedMeasurement {
            get {
                return ResourceManager.GetString("NMErrorCodecannotRunInvalidatedMeasurement", resourceCulture);
            }
        }
        
        public static string NMErrorCodecannotStartMeasurement {
            get {
                return ResourceManager.GetString("NMErrorCodecannotStartMeasurement", resourceCulture);
            }
        }
        
        public static string NMErrorCodeconnectionNotFound {
            get {
                return ResourceManager.GetString("NMErrorCodeconnectionNotFound", resourceCulture);
            }
        }
        
        public static string NMErrorCodecreateMeasurementFailed {
            get {
                return ResourceManager.GetString("NMErrorCodecreateMeasurementFailed", resourceCulture);
            }
        }
        
        public static string NMErrorCodecreateProtocolFailed {
            get {
                return ResourceManager.GetString("NMErrorCodecreateProtocolFailed", resourceCulture);
            }
        }
        
        public static string NMErrorCodecreateResultFailed {
            get {
                return ResourceManager.GetString("NMErrorCodecreateResultFailed", resourceCulture);
            }
        }
        
        public static string NMErrorCodecreateServiceFailed {
            get {
                return ResourceManager.GetString("NMErrorCodecreateServiceFailed", resourceCulture);
            }
        }
        
        public static string NMErrorCodedeleteConnectionFailedDeteleLinkedMeasurementsFirst {
            get {
                return ResourceManager.GetString("NMErrorCodedeleteConnectionFailedDeteleLinkedMeasurementsFirst", resourceCulture);
            }
        }
        
        public static string NMErrorCodedeleteServiceFailedDeteleLinkedMeasurementsFirst {
            get {
                return ResourceManager.GetString("NMErrorCodedeleteServiceFailedDeteleLinkedMeasurementsFirst", resourceCulture);
            }
        }
        
        public static string NMErrorCodegoToConnectionLostFailed {
            get {
                return ResourceManager.GetString("NMErrorCodegoToConnectionLostFailed", resourceCulture);
            }
        }
        
        public static string NMErrorCodegoToIdleFailed {
            get {
                return ResourceManager.GetString("NMErrorCodegoToIdleFailed", resourceCulture);
            }
        }
        
        public static string NMErrorCodegoToInvalidFailed {
            get {
                return ResourceManager.GetString("NMErrorCodegoToInvalidFailed", resourceCulture);
            }
        }
        
        public static string NMErrorCodegoToRunningFailed {
            get {
                return ResourceManager.GetString("NMErrorCodegoToRunningFailed", resourceCulture);
            }
        }
        
        public static string NMErrorCodegroupHierarchyAlreadyContainsElement {
            get {
                return ResourceManager.GetString("NMErrorCodegroupHierarchyAlreadyContainsElement", resourceCulture);
            }
        }
        
        public static string NMErrorCodegroupNameAlreadyExists {
            get {
                return ResourceManager.GetString("NMErrorCodegroupNameAlreadyExists", resourceCulture);
            }
        }
        
        public static string NMErrorCodegroupNameInvalid {
            get {
                return ResourceManager.GetString("NMErrorCodegroupNameInvalid", resourceCulture);
            }
        }
        
        public static string NMErrorCodegroupNameTooLong {
            get {
                return ResourceManager.GetString("NMErrorCodegroupNameTooLong", resourceCulture);
            }
        }
        
        public static string NMErrorCodeinsufficientRights {
            get {
                return ResourceManager.GetString("NMErrorCodeinsufficientRights", resourceCulture);
            }
        }
        
        public static string NMErrorCodeinvalidElement {
            get {
                return ResourceManager.GetString("NMErrorCodeinvalidElement", resourceCulture);
            }
        }
    }
}
