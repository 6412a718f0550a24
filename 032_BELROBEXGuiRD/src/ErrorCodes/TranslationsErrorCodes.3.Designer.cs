namespace BELROBEX.GuiRD.ErrorCodes {
    public partial class TranslationsErrorCodes {
        
        public static string NCErrorCodeautoConnectionCreationFailedAtLinkCreation {
            get {
        return ResourceManager.GetString("NCErrorCodeautoConnectionCreationFailedAtLinkCreation", resourceCulture);
            }
        }
        
        public static string NCErrorCodeautoConnectionDeletionFailed {
            get {
        return ResourceManager.GetString("NCErrorCodeautoConnectionDeletionFailed", resourceCulture);
            }
        }
        
        public static string NCErrorCodebfdIntervalOutOfRange {
            get {
        return ResourceManager.GetString("NCErrorCodebfdIntervalOutOfRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodeburstSizeValueBelowMinimum {
            get {
        return ResourceManager.GetString("NCErrorCodeburstSizeValueBelowMinimum", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotAddAVirtualLanToMoreThanOneMstpProtocols {
            get {
        return ResourceManager.GetString("NCErrorCodecannotAddAVirtualLanToMoreThanOneMstpProtocols", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotAddElementToProtocol {
            get {
        return ResourceManager.GetString("NCErrorCodecannotAddElementToProtocol", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotAddNonSwitchPortToVlanInMixedServices {
            get {
        return ResourceManager.GetString("NCErrorCodecannotAddNonSwitchPortToVlanInMixedServices", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCannotAddNonVlanBasedServiceToMstpInstance {
            get {
        return ResourceManager.GetString("NCErrorCodeCannotAddNonVlanBasedServiceToMstpInstance", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotAttachLinkIncompatiblePorts {
            get {
        return ResourceManager.GetString("NCErrorCodecannotAttachLinkIncompatiblePorts", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotAttachLinkNonLinkablePort {
            get {
        return ResourceManager.GetString("NCErrorCodecannotAttachLinkNonLinkablePort", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotAttachLinkUnknownLinkType {
            get {
        return ResourceManager.GetString("NCErrorCodecannotAttachLinkUnknownLinkType", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotChangeTrunkingValueForUsedExternalLan {
            get {
        return ResourceManager.GetString("NCErrorCodecannotChangeTrunkingValueForUsedExternalLan", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotConnectExternalLanToServiceNoConnectionTypeFound {
            get {
        return ResourceManager.GetString("NCErrorCodecannotConnectExternalLanToServiceNoConnectionTypeFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotCreateEmptyCloud {
            get {
        return ResourceManager.GetString("NCErrorCodecannotCreateEmptyCloud", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCannotCreateModifyMSTPInstanceBecauseOfNonMatchingVlans {
            get {
        return ResourceManager.GetString("NCErrorCodeCannotCreateModifyMSTPInstanceBecauseOfNonMatchingVlans", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotDeleteDefaultMSTPInstance {
            get {
        return ResourceManager.GetString("NCErrorCodecannotDeleteDefaultMSTPInstance", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotEnableCircuitEmulationForPort {
            get {
        return ResourceManager.GetString("NCErrorCodecannotEnableCircuitEmulationForPort", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotLinkLanPorts {
            get {
        return ResourceManager.GetString("NCErrorCodecannotLinkLanPorts", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotLinkNodeToItself {
            get {
        return ResourceManager.GetString("NCErrorCodecannotLinkNodeToItself", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotLinkWanPorts {
            get {
        return ResourceManager.GetString("NCErrorCodecannotLinkWanPorts", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotLoadAclDefaults {
            get {
        return ResourceManager.GetString("NCErrorCodecannotLoadAclDefaults", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotLoadIGMPSnoopingDefaults {
            get {
        return ResourceManager.GetString("NCErrorCodecannotLoadIGMPSnoopingDefaults", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotMirrorDestinationPort {
            get {
        return ResourceManager.GetString("NCErrorCodecannotMirrorDestinationPort", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotMirrorNoPorts {
            get {
        return ResourceManager.GetString("NCErrorCodecannotMirrorNoPorts", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotMirrorPortFromOtherNode {
            get {
        return ResourceManager.GetString("NCErrorCodecannotMirrorPortFromOtherNode", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCannotModifyNodeInMirroringProtocol {
            get {
        return ResourceManager.GetString("NCErrorCodeCannotModifyNodeInMirroringProtocol", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotSaveNodeWithConfigurations {
            get {
        return ResourceManager.GetString("NCErrorCodecannotSaveNodeWithConfigurations", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotSetEgressUnTaggingMoreThanOnce {
            get {
        return ResourceManager.GetString("NCErrorCodecannotSetEgressUnTaggingMoreThanOnce", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotSetForwardLabelLinkNotConnected {
            get {
        return ResourceManager.GetString("NCErrorCodecannotSetForwardLabelLinkNotConnected", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotSetIngressTaggingMoreThanOnce {
            get {
        return ResourceManager.GetString("NCErrorCodecannotSetIngressTaggingMoreThanOnce", resourceCulture);
            }
        }
        
        public static string NCErrorCodecannotSetReverseLabelLinkNotConnected {
            get {
        return ResourceManager.GetString("NCErrorCodecannotSetReverseLabelLinkNotConnected", resourceCulture);
            }
        }
        
        public static string NCErrorCodecardTypeConflict {
            get {
        return ResourceManager.GetString("NCErrorCodecardTypeConflict", resourceCulture);
            }
        }
        
        public static string NCErrorCodechildServiceMustBeDeletedByDeletingTheParent {
            get {
        return ResourceManager.GetString("NCErrorCodechildServiceMustBeDeletedByDeletingTheParent", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationMaximumJitterBufferSizeExceeded {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationMaximumJitterBufferSizeExceeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationServiceC3794MustHaveOneC3794Port {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationServiceC3794MustHaveOneC3794Port", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationServiceCanOnlyBeConnectedByPointToPointServices {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationServiceCanOnlyBeConnectedByPointToPointServices", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationServiceHitlessSwitchingWithoutPrimaryPath {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationServiceHitlessSwitchingWithoutPrimaryPath", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationServiceIllegalPortCombinationPortsFromSameCard {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationServiceIllegalPortCombinationPortsFromSameCard", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationServiceIncompatibleTimeslotAssignment {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationServiceIncompatibleTimeslotAssignment", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationServiceMaximumAmountOfTdmServicesReached {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationServiceMaximumAmountOfTdmServicesReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationServiceNoTimeslotsAvailable {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationServiceNoTimeslotsAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationServiceNoValidSecondaryPathSelected {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationServiceNoValidSecondaryPathSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationServicePrimaryAndSecondaryConnectionsAreIdentical {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationServicePrimaryAndSecondaryConnectionsAreIdentical", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationServicePrimaryAndSecondaryConnectionsConnectDifferentNodes {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationServicePrimaryAndSecondaryConnectionsConnectDifferentNodes", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationServiceUnavailableTimeslotAssigned {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationServiceUnavailableTimeslotAssigned", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationServiceWithHitlessSwitchingCanOnlyBeConnectedByNonProtectedTunnels {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationServiceWithHitlessSwitchingCanOnlyBeConnectedByNonProtectedTunnels", resourceCulture);
            }
        }
        
        public static string NCErrorCodecircuitEmulationTooManyHitlessSwitchingBuffersConfiguredOnCard {
            get {
        return ResourceManager.GetString("NCErrorCodecircuitEmulationTooManyHitlessSwitchingBuffersConfiguredOnCard", resourceCulture);
            }
        }
        
        public static string NCErrorCodecolorQosNotSupported {
            get {
        return ResourceManager.GetString("NCErrorCodecolorQosNotSupported", resourceCulture);
            }
        }
        
        public static string NCErrorCodeconnectionAlreadyExists {
            get {
        return ResourceManager.GetString("NCErrorCodeconnectionAlreadyExists", resourceCulture);
            }
        }
        
        public static string NCErrorCodeconnectionCannotBeDeletedHasServices {
            get {
        return ResourceManager.GetString("NCErrorCodeconnectionCannotBeDeletedHasServices", resourceCulture);
            }
        }
        
        public static string NCErrorCodeconnectionListContainsInvalidConnectionType {
            get {
        return ResourceManager.GetString("NCErrorCodeconnectionListContainsInvalidConnectionType", resourceCulture);
            }
        }
        
        public static string NCErrorCodeconnectionListContainsInvalidNeighbouringConnections {
            get {
        return ResourceManager.GetString("NCErrorCodeconnectionListContainsInvalidNeighbouringConnections", resourceCulture);
            }
        }
        
        public static string NCErrorCodeconnectionListContainsLoops {
            get {
        return ResourceManager.GetString("NCErrorCodeconnectionListContainsLoops", resourceCulture);
            }
        }
        
        public static string NCErrorCodeconnectionListOverlapsMultipleNodes {
            get {
        return ResourceManager.GetString("NCErrorCodeconnectionListOverlapsMultipleNodes", resourceCulture);
            }
        }
        
        public static string NCErrorCodeconnectionNotAvailable {
            get {
        return ResourceManager.GetString("NCErrorCodeconnectionNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodeconnectionNotFound {
            get {
        return ResourceManager.GetString("NCErrorCodeconnectionNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeconnectionWillBeReceated {
            get {
        return ResourceManager.GetString("NCErrorCodeconnectionWillBeReceated", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCpuQosInvalidPriorityType {
            get {
        return ResourceManager.GetString("NCErrorCodeCpuQosInvalidPriorityType", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCpuQosInvalidPriorityValue {
            get {
        return ResourceManager.GetString("NCErrorCodeCpuQosInvalidPriorityValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCpuQosInvalidProtocol {
            get {
        return ResourceManager.GetString("NCErrorCodeCpuQosInvalidProtocol", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCpuQosInvalidQueueValue {
            get {
        return ResourceManager.GetString("NCErrorCodeCpuQosInvalidQueueValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCpuQosInvalidRateValue {
            get {
        return ResourceManager.GetString("NCErrorCodeCpuQosInvalidRateValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodecreateMeasurementNotAllowedForService {
            get {
        return ResourceManager.GetString("NCErrorCodecreateMeasurementNotAllowedForService", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCsmHasWrongVersionToPerformIFMUpgrade {
            get {
        return ResourceManager.GetString("NCErrorCodeCsmHasWrongVersionToPerformIFMUpgrade", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeConfigurationNotValid {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeConfigurationNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeInternalError {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeInternalError", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeLspLabelsNotValid {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeLspLabelsNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeNcModelUpdateFailed {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeNcModelUpdateFailed", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeNewLinkExistingPortNotValid {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeNewLinkExistingPortNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeNewLinkInsertedPortNotValid {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeNewLinkInsertedPortNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeNewLinkNotValid {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeNewLinkNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeNoLinkSelected {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeNoLinkSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeNoLspLabelForAllConnection {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeNoLspLabelForAllConnection", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeNoLspLabelForConnection {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeNoLspLabelForConnection", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeNoLspModifyNodeSelected {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeNoLspModifyNodeSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeNoNodeSelected {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeNoNodeSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeSelectedLinkNotValid {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeSelectedLinkNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeSelectedLspModifyNodeNotValid {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeSelectedLspModifyNodeNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeCutLinkInsertNodeSelectedNodeNotValid {
            get {
        return ResourceManager.GetString("NCErrorCodeCutLinkInsertNodeSelectedNodeNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodedcnBandwidthProfileModificationFailedNotEnoughBandwidthAvailable {
            get {
        return ResourceManager.GetString("NCErrorCodedcnBandwidthProfileModificationFailedNotEnoughBandwidthAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodedeleteFailedLinkedToOtherNodes {
            get {
        return ResourceManager.GetString("NCErrorCodedeleteFailedLinkedToOtherNodes", resourceCulture);
            }
        }
        
        public static string NCErrorCodedeleteFailedNodeLinkedToOtherNodes {
            get {
        return ResourceManager.GetString("NCErrorCodedeleteFailedNodeLinkedToOtherNodes", resourceCulture);
            }
        }
        
        public static string NCErrorCodedeleteFailedRemoveEnabledProtocolsFirst {
            get {
        return ResourceManager.GetString("NCErrorCodedeleteFailedRemoveEnabledProtocolsFirst", resourceCulture);
            }
        }
        
        public static string NCErrorCodedeleteNodeFailedDeleteContainsCards {
            get {
        return ResourceManager.GetString("NCErrorCodedeleteNodeFailedDeleteContainsCards", resourceCulture);
            }
        }
        
        public static string NCErrorCodedependentElementNeedsToBeSharedToAddProtocol {
            get {
        return ResourceManager.GetString("NCErrorCodedependentElementNeedsToBeSharedToAddProtocol", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPAllIpAddressesMustBeFilledIn {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPAllIpAddressesMustBeFilledIn", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPNameCanNotBeEmpty {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPNameCanNotBeEmpty", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPRelayNameNotAvailable {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPRelayNameNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPRelayServerAlreadyInList {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPRelayServerAlreadyInList", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPRelayServerNotFound {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPRelayServerNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPRelayVlanNotIncludedInVRF {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPRelayVlanNotIncludedInVRF", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerBootFileLengthExceeded {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerBootFileLengthExceeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerDefaultRouterCanNotBeEmpty {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerDefaultRouterCanNotBeEmpty", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerDefaultRouterIsABroadcastAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerDefaultRouterIsABroadcastAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerDefaultRouterIsANetworkAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerDefaultRouterIsANetworkAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerDefaultRouterMustBeFilledIn {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerDefaultRouterMustBeFilledIn", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerDefaultRouterNotInSameNetworkAsStartIPAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerDefaultRouterNotInSameNetworkAsStartIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerDefaultRouterNotInSameRangeAsStartIPAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerDefaultRouterNotInSameRangeAsStartIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerDNSServerNotInSameNetwork {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerDNSServerNotInSameNetwork", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerDomainNameLengthExceeded {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerDomainNameLengthExceeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerEndIPAddressCanNotBeEmpty {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerEndIPAddressCanNotBeEmpty", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerEndIPAddressIsABroadcastAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerEndIPAddressIsABroadcastAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerEndIPAddressIsANetworkAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerEndIPAddressIsANetworkAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerEndIPAddressNotInSameNetworkAsStartIPAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerEndIPAddressNotInSameNetworkAsStartIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerExcludedRangeAlreadyInList {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerExcludedRangeAlreadyInList", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerExcludedRangeNotFound {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerExcludedRangeNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerExcluderangeEndIPAddressCanNotBeEmpty {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerExcluderangeEndIPAddressCanNotBeEmpty", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerExcluderangeEndIPAddressNotInPoolNetwork {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerExcluderangeEndIPAddressNotInPoolNetwork", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerExcluderangeStartIPAddressCanNotBeEmpty {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerExcluderangeStartIPAddressCanNotBeEmpty", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerExcluderangeStartIPAddressNotInPoolNetwork {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerExcluderangeStartIPAddressNotInPoolNetwork", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerHasNoSubnetMask {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerHasNoSubnetMask", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidBootserverIPAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidBootserverIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidDefaultGateway {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidDefaultGateway", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidDNSServer {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidDNSServer", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidEndIPAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidEndIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidExcluderangeEndIPAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidExcluderangeEndIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidExcluderangeStartIPAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidExcluderangeStartIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidLeaseTime {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidLeaseTime", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidLoadOwner {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidLoadOwner", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidNetBiosNameServer {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidNetBiosNameServer", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidNetBiosNodeType {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidNetBiosNodeType", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidOfferReuseTimeout {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidOfferReuseTimeout", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidStartIPAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidStartIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidSubnetMask {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidSubnetMask", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerInvalidUtilizationThreshold {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerInvalidUtilizationThreshold", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerIPAddressIsNetworkOrBroadcastAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerIPAddressIsNetworkOrBroadcastAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerNameNotAvailable {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerNameNotAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerNetBiosNameServerNotInSameNetwork {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerNetBiosNameServerNotInSameNetwork", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerNumberOfPoolsExceeded {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerNumberOfPoolsExceeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerOptionAlreadyInList {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerOptionAlreadyInList", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerOptionInvalidNumber {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerOptionInvalidNumber", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerOptionNotFound {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerOptionNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerOptionNumberCanNotBeEmpty {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerOptionNumberCanNotBeEmpty", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerOptionValueCanNotBeEmpty {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerOptionValueCanNotBeEmpty", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerOptionValueLengthExceeded {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerOptionValueLengthExceeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerOptionValueShouldBeIpAddress {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerOptionValueShouldBeIpAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerOverlappingPoolRanges {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerOverlappingPoolRanges", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerPoolAlreadyInList {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerPoolAlreadyInList", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerPoolNotFound {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerPoolNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerStartIPAddressCanNotBeEmpty {
            get {
        return ResourceManager.GetString("NCErrorCodeDHCPServerStartIPAddressCanNotBeEmpty", resourceCulture);
            }
        }
    }
}
