#pragma warning disable 1591

namespace BELROBEX.GuiRD.ErrorCodes {
    
    public partial class TranslationsErrorCodes {
        
        public static string NCErrorCodeDHCPServerStartIPAddressIsANetworkAddress {
            get {
                return ResourceManager.GetString("NCErrorCodeDHCPServerStartIPAddressIsANetworkAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerStartIPAddressIsABroadcastAddress {
            get {
                return ResourceManager.GetString("NCErrorCodeDHCPServerStartIPAddressIsABroadcastAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerStartIPAddressMustBeSmallerThanEndIPAddress {
            get {
                return ResourceManager.GetString("NCErrorCodeDHCPServerStartIPAddressMustBeSmallerThanEndIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeDHCPServerTooManyPoolsConfigured {
            get {
                return ResourceManager.GetString("NCErrorCodeDHCPServerTooManyPoolsConfigured", resourceCulture);
            }
        }
        
        public static string NCErrorCodedifferentialClockingCanNotBeModifiedWithCesop {
            get {
                return ResourceManager.GetString("NCErrorCodedifferentialClockingCanNotBeModifiedWithCesop", resourceCulture);
            }
        }
        
        public static string NCErrorCodeduplicateETSRingNumberInNode {
            get {
                return ResourceManager.GetString("NCErrorCodeduplicateETSRingNumberInNode", resourceCulture);
            }
        }
        
        public static string NCErrorCodeduplicateL3CardsDetectedInMstpProtocol {
            get {
                return ResourceManager.GetString("NCErrorCodeduplicateL3CardsDetectedInMstpProtocol", resourceCulture);
            }
        }
        
        public static string NCErrorCodeduplicateNodeId {
            get {
                return ResourceManager.GetString("NCErrorCodeduplicateNodeId", resourceCulture);
            }
        }
        
        public static string NCErrorCodeduplicateNodeId1 {
            get {
                return ResourceManager.GetString("NCErrorCodeduplicateNodeId1", resourceCulture);
            }
        }
        
        public static string NCErrorCodeduplicateProperty {
            get {
                return ResourceManager.GetString("NCErrorCodeduplicateProperty", resourceCulture);
            }
        }
        
        public static string NCErrorCodeduplicateProperty1 {
            get {
                return ResourceManager.GetString("NCErrorCodeduplicateProperty1", resourceCulture);
            }
        }
        
        public static string NCErrorCodeduplicateVlanIdsDetectedInMstpProtocol {
            get {
                return ResourceManager.GetString("NCErrorCodeduplicateVlanIdsDetectedInMstpProtocol", resourceCulture);
            }
        }
        
        public static string NCErrorCodeduplicateVlanNames {
            get {
                return ResourceManager.GetString("NCErrorCodeduplicateVlanNames", resourceCulture);
            }
        }
        
        public static string NCErrorCodeelementIsAlreadyDependingOnProtocol {
            get {
                return ResourceManager.GetString("NCErrorCodeelementIsAlreadyDependingOnProtocol", resourceCulture);
            }
        }
        
        public static string NCErrorCodeelementIsNotDependentOnProtocol {
            get {
                return ResourceManager.GetString("NCErrorCodeelementIsNotDependentOnProtocol", resourceCulture);
            }
        }
        
        public static string NCErrorCodeelementManagerNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeelementManagerNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeelementMonitoringNotSupported {
            get {
                return ResourceManager.GetString("NCErrorCodeelementMonitoringNotSupported", resourceCulture);
            }
        }
        
        public static string NCErrorCodeelementNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeelementNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeelementNotFoundAsDependantElement {
            get {
                return ResourceManager.GetString("NCErrorCodeelementNotFoundAsDependantElement", resourceCulture);
            }
        }
        
        public static string NCErrorCodeemptyVlanNames {
            get {
                return ResourceManager.GetString("NCErrorCodeemptyVlanNames", resourceCulture);
            }
        }
        
        public static string NCErrorCodeethernetServiceRemovalOfPortsInterferesWithVRF {
            get {
                return ResourceManager.GetString("NCErrorCodeethernetServiceRemovalOfPortsInterferesWithVRF", resourceCulture);
            }
        }
        
        public static string NCErrorCodeETreeCanNotSetETreeModeForPortWhenETreeIsDisabled {
            get {
                return ResourceManager.GetString("NCErrorCodeETreeCanNotSetETreeModeForPortWhenETreeIsDisabled", resourceCulture);
            }
        }
        
        public static string NCErrorCodeETreeNotSupportedOnL3AndL2 {
            get {
                return ResourceManager.GetString("NCErrorCodeETreeNotSupportedOnL3AndL2", resourceCulture);
            }
        }
        
        public static string NCErrorCodeETreeNumberOfRootsMustBeBetween1And4 {
            get {
                return ResourceManager.GetString("NCErrorCodeETreeNumberOfRootsMustBeBetween1And4", resourceCulture);
            }
        }
        
        public static string NCErrorCodeETreeSwitchPortsNotAllowed {
            get {
                return ResourceManager.GetString("NCErrorCodeETreeSwitchPortsNotAllowed", resourceCulture);
            }
        }
        
        public static string NCErrorCodeETreeVlanIDsAlreadyInUse {
            get {
                return ResourceManager.GetString("NCErrorCodeETreeVlanIDsAlreadyInUse", resourceCulture);
            }
        }
        
        public static string NCErrorCodeeveryEndpointMustBeIncludedInAVLAN {
            get {
                return ResourceManager.GetString("NCErrorCodeeveryEndpointMustBeIncludedInAVLAN", resourceCulture);
            }
        }
        
        public static string NCErrorCodeexternalLanAlreadyConnected {
            get {
                return ResourceManager.GetString("NCErrorCodeexternalLanAlreadyConnected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeexternalLanAlreadyExists {
            get {
                return ResourceManager.GetString("NCErrorCodeexternalLanAlreadyExists", resourceCulture);
            }
        }
        
        public static string NCErrorCodeexternalLanAlreadyInserted {
            get {
                return ResourceManager.GetString("NCErrorCodeexternalLanAlreadyInserted", resourceCulture);
            }
        }
        
        public static string NCErrorCodeexternalLanCannotBeDeletedInWrongConfiguringState {
            get {
                return ResourceManager.GetString("NCErrorCodeexternalLanCannotBeDeletedInWrongConfiguringState", resourceCulture);
            }
        }
        
        public static string NCErrorCodeexternalLanCannotBeDeletedUsedInAnotherProtocol {
            get {
                return ResourceManager.GetString("NCErrorCodeexternalLanCannotBeDeletedUsedInAnotherProtocol", resourceCulture);
            }
        }
        
        public static string NCErrorCodeExternalLanCanNotBeUsed {
            get {
                return ResourceManager.GetString("NCErrorCodeExternalLanCanNotBeUsed", resourceCulture);
            }
        }
        
        public static string NCErrorCodeExternalLanCanNotBeUsedForUntaggedFrames {
            get {
                return ResourceManager.GetString("NCErrorCodeExternalLanCanNotBeUsedForUntaggedFrames", resourceCulture);
            }
        }
        
        public static string NCErrorCodeExternalLanIsNotAvailableForAdding {
            get {
                return ResourceManager.GetString("NCErrorCodeExternalLanIsNotAvailableForAdding", resourceCulture);
            }
        }
        
        public static string NCErrorCodeExternalLanIsNotAvailableForUnTaggedFrames {
            get {
                return ResourceManager.GetString("NCErrorCodeExternalLanIsNotAvailableForUnTaggedFrames", resourceCulture);
            }
        }
        
        public static string NCErrorCodeexternalLanNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeexternalLanNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeFirmWareUpgradeStatusNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodeFirmWareUpgradeStatusNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeGlueLinkConfigurationNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodeGlueLinkConfigurationNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeGlueLinkFirstLinkNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodeGlueLinkFirstLinkNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeGlueLinkInternalError {
            get {
                return ResourceManager.GetString("NCErrorCodeGlueLinkInternalError", resourceCulture);
            }
        }
        
        public static string NCErrorCodeGlueLinkLinkNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodeGlueLinkLinkNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeGlueLinkListCommonNodeNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodeGlueLinkListCommonNodeNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeGlueLinkListHasNoCommonNode {
            get {
                return ResourceManager.GetString("NCErrorCodeGlueLinkListHasNoCommonNode", resourceCulture);
            }
        }
        
        public static string NCErrorCodeGlueLinkListLspsNotEqualAllLinks {
            get {
                return ResourceManager.GetString("NCErrorCodeGlueLinkListLspsNotEqualAllLinks", resourceCulture);
            }
        }
        
        public static string NCErrorCodeGlueLinkListNoNewLinkFound {
            get {
                return ResourceManager.GetString("NCErrorCodeGlueLinkListNoNewLinkFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeGlueLinkListNotComplete {
            get {
                return ResourceManager.GetString("NCErrorCodeGlueLinkListNotComplete", resourceCulture);
            }
        }
        
        public static string NCErrorCodeGlueLinkNodeSelectedLspModifyNodeNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodeGlueLinkNodeSelectedLspModifyNodeNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodeGlueLinkNoLspModifyNodeSelected {
            get {
                return ResourceManager.GetString("NCErrorCodeGlueLinkNoLspModifyNodeSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeGlueLinkSecondLinkNotValid {
            get {
                return ResourceManager.GetString("NCErrorCodeGlueLinkSecondLinkNotValid", resourceCulture);
            }
        }
        
        public static string NCErrorCodehqosAllTunnelsMustTheSameHQosType {
            get {
                return ResourceManager.GetString("NCErrorCodehqosAllTunnelsMustTheSameHQosType", resourceCulture);
            }
        }
        
        public static string NCErrorCodehqosApplicationPriorityOutOfRange {
            get {
                return ResourceManager.GetString("NCErrorCodehqosApplicationPriorityOutOfRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodehqosCannotBeChangedBecauseServiceUsesMultipleTunnels {
            get {
                return ResourceManager.GetString("NCErrorCodehqosCannotBeChangedBecauseServiceUsesMultipleTunnels", resourceCulture);
            }
        }
        
        public static string NCErrorCodehqosCannotBeEnabledBecauseOfConfiguredUnsupportedServices {
            get {
                return ResourceManager.GetString("NCErrorCodehqosCannotBeEnabledBecauseOfConfiguredUnsupportedServices", resourceCulture);
            }
        }
        
        public static string NCErrorCodehqosEnabledTunnelsNotAllowedForServiceType {
            get {
                return ResourceManager.GetString("NCErrorCodehqosEnabledTunnelsNotAllowedForServiceType", resourceCulture);
            }
        }
        
        public static string NCErrorCodeidAlreadyReserved {
            get {
                return ResourceManager.GetString("NCErrorCodeidAlreadyReserved", resourceCulture);
            }
        }
        
        public static string NCErrorCodeidAOutOfRange {
            get {
                return ResourceManager.GetString("NCErrorCodeidAOutOfRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodeidNotAvailableOrOutOfRange {
            get {
                return ResourceManager.GetString("NCErrorCodeidNotAvailableOrOutOfRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIFMCardHasWrongVersionToPerformCSMUpgrade {
            get {
                return ResourceManager.GetString("NCErrorCodeIFMCardHasWrongVersionToPerformCSMUpgrade", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIgmpAtLeastOneVRFMustBeAdded {
            get {
                return ResourceManager.GetString("NCErrorCodeIgmpAtLeastOneVRFMustBeAdded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIGMPInstanceAlreadyExistsOnVLANOrServiceCannotBeUsedForIGMP {
            get {
                return ResourceManager.GetString("NCErrorCodeIGMPInstanceAlreadyExistsOnVLANOrServiceCannotBeUsedForIGMP", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIGMPLastMemberQueryIntervalInvalidValue {
            get {
                return ResourceManager.GetString("NCErrorCodeIGMPLastMemberQueryIntervalInvalidValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIgmpNameCanNotBeEmpty {
            get {
                return ResourceManager.GetString("NCErrorCodeIgmpNameCanNotBeEmpty", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIGMPQueryIntervalInvalidValue {
            get {
                return ResourceManager.GetString("NCErrorCodeIGMPQueryIntervalInvalidValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIGMPQueryMaxResponseTimeInvalidValue {
            get {
                return ResourceManager.GetString("NCErrorCodeIGMPQueryMaxResponseTimeInvalidValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIGMPQueryMaxResponseTimeMustBeLessThanQueryInterval {
            get {
                return ResourceManager.GetString("NCErrorCodeIGMPQueryMaxResponseTimeMustBeLessThanQueryInterval", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIGMPRobustnessInvalidValue {
            get {
                return ResourceManager.GetString("NCErrorCodeIGMPRobustnessInvalidValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIgmpSnoopingAtLeastOneCardMustHaveIgmpSnoopingEnabled {
            get {
                return ResourceManager.GetString("NCErrorCodeIgmpSnoopingAtLeastOneCardMustHaveIgmpSnoopingEnabled", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIGMPSnoopingCannotChangeMulticastForwardMode {
            get {
                return ResourceManager.GetString("NCErrorCodeIGMPSnoopingCannotChangeMulticastForwardMode", resourceCulture);
            }
        }
        
        public static string NCErrorCodeigmpSnoopingCardListNotLoaded {
            get {
                return ResourceManager.GetString("NCErrorCodeigmpSnoopingCardListNotLoaded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIGMPSnoopingInstanceAlreadyExistsOnVLANOrServiceCannotBeUsedForIGMPSnooping {
            get {
                return ResourceManager.GetString("NCErrorCodeIGMPSnoopingInstanceAlreadyExistsOnVLANOrServiceCannotBeUsedForIGMPSnooping", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIGMPVersionInvalidValue {
            get {
                return ResourceManager.GetString("NCErrorCodeIGMPVersionInvalidValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIGMPVlanWidePropertiesNotLoaded {
            get {
                return ResourceManager.GetString("NCErrorCodeIGMPVlanWidePropertiesNotLoaded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIGMPVlanWidePropertyNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeIGMPVlanWidePropertyNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIgmpWrongVRFAdded {
            get {
                return ResourceManager.GetString("NCErrorCodeIgmpWrongVRFAdded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalBandwidthProfileColorQosOnlyAllowedOnPrio0Services {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalBandwidthProfileColorQosOnlyAllowedOnPrio0Services", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalBandwidthProfilePeekSmallerThanCommitted {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalBandwidthProfilePeekSmallerThanCommitted", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalCharactersInName {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalCharactersInName", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalIPAddress {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalIPAddressForVRRPReadyVRF {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalIPAddressForVRRPReadyVRF", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalLinkSelectionForMeshTopology {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalLinkSelectionForMeshTopology", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalLinkSelectionForPointToPointTopology {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalLinkSelectionForPointToPointTopology", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalLinkSelectionForRingTopology {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalLinkSelectionForRingTopology", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalLSPCycleInRoute {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalLSPCycleInRoute", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalLSPNoLinksInserted {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalLSPNoLinksInserted", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalLSPNonAdjacentLinksInserted {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalLSPNonAdjacentLinksInserted", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalLSPToAddAlreadyUsed {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalLSPToAddAlreadyUsed", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalLSPToRemoveNotInserted {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalLSPToRemoveNotInserted", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalMacAclConfigurationWouldBeEmpty {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalMacAclConfigurationWouldBeEmpty", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIllegalMacLimitConfigurationNotAllVfisAssigned {
            get {
                return ResourceManager.GetString("NCErrorCodeIllegalMacLimitConfigurationNotAllVfisAssigned", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIllegalMacLimitConfigurationServiceDoesNotTerminateInNode {
            get {
                return ResourceManager.GetString("NCErrorCodeIllegalMacLimitConfigurationServiceDoesNotTerminateInNode", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalMirroringDestinationPort {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalMirroringDestinationPort", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalMirroringSourcePort {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalMirroringSourcePort", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalModificationForDefaultMSTPInstance {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalModificationForDefaultMSTPInstance", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalMulticastIPAddress {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalMulticastIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalNetworkAddress {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalNetworkAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalNumberOfConnectedNodesForPointToPointConnection {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalNumberOfConnectedNodesForPointToPointConnection", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalPortToAdd {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalPortToAdd", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalProtectAndNeighborNodeCombination {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalProtectAndNeighborNodeCombination", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalProtocolPropertyValue {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalProtocolPropertyValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalPseudoWireAlreadyConnectedToService {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalPseudoWireAlreadyConnectedToService", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalRouteNotEndinginEndPoint {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalRouteNotEndinginEndPoint", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalSyncEConfigurationMoreThanOneSyncESwitchRequestForced {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalSyncEConfigurationMoreThanOneSyncESwitchRequestForced", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalSyncEConfigurationMoreThanOneSyncESwitchRequestManual {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalSyncEConfigurationMoreThanOneSyncESwitchRequestManual", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalSyncEConfigurationPortWasNotEnabled {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalSyncEConfigurationPortWasNotEnabled", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIllegalTunnelAction {
            get {
                return ResourceManager.GetString("NCErrorCodeIllegalTunnelAction", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIllegalTunnelModification {
            get {
                return ResourceManager.GetString("NCErrorCodeIllegalTunnelModification", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalValue {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalValue", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalValueForNumberOfFramesPerPacket {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalValueForNumberOfFramesPerPacket", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalVID {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalVID", resourceCulture);
            }
        }
        
        public static string NCErrorCodeillegalVRFName {
            get {
                return ResourceManager.GetString("NCErrorCodeillegalVRFName", resourceCulture);
            }
        }
        
        public static string NCErrorCodeindexOutOfRange {
            get {
                return ResourceManager.GetString("NCErrorCodeindexOutOfRange", resourceCulture);
            }
        }
        
        public static string NCErrorCodeinsufficientRights {
            get {
                return ResourceManager.GetString("NCErrorCodeinsufficientRights", resourceCulture);
            }
        }
        
        public static string NCErrorCodeinsufficientTDMModuleBandwidthAvailable {
            get {
                return ResourceManager.GetString("NCErrorCodeinsufficientTDMModuleBandwidthAvailable", resourceCulture);
            }
        }
        
        public static string NCErrorCodeinternalConnectionNotAllowed {
            get {
                return ResourceManager.GetString("NCErrorCodeinternalConnectionNotAllowed", resourceCulture);
            }
        }
        
        public static string NCErrorCodeinternalError1 {
            get {
                return ResourceManager.GetString("NCErrorCodeinternalError1", resourceCulture);
            }
        }
        
        public static string NCErrorCodeinvalidAddress {
            get {
                return ResourceManager.GetString("NCErrorCodeinvalidAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeInvalidClear {
            get {
                return ResourceManager.GetString("NCErrorCodeInvalidClear", resourceCulture);
            }
        }
        
        public static string NCErrorCodeinvalidETSRingNumber {
            get {
                return ResourceManager.GetString("NCErrorCodeinvalidETSRingNumber", resourceCulture);
            }
        }
        
        public static string NCErrorCodeInvalidMirroringElement {
            get {
                return ResourceManager.GetString("NCErrorCodeInvalidMirroringElement", resourceCulture);
            }
        }
        
        public static string NCErrorCodeInvalidMstpInstanceId {
            get {
                return ResourceManager.GetString("NCErrorCodeInvalidMstpInstanceId", resourceCulture);
            }
        }
        
        public static string NCErrorCodeinvalidMstpRegionRevision {
            get {
                return ResourceManager.GetString("NCErrorCodeinvalidMstpRegionRevision", resourceCulture);
            }
        }
        
        public static string NCErrorCodeinvalidNumberOfFrames {
            get {
                return ResourceManager.GetString("NCErrorCodeinvalidNumberOfFrames", resourceCulture);
            }
        }
        
        public static string NCErrorCodeinvalidNumberOfPortsInsertedInService {
            get {
                return ResourceManager.GetString("NCErrorCodeinvalidNumberOfPortsInsertedInService", resourceCulture);
            }
        }
        
        public static string NCErrorCodeInvalidPort {
            get {
                return ResourceManager.GetString("NCErrorCodeInvalidPort", resourceCulture);
            }
        }
        
        public static string NCErrorCodeInvalidPortCombination {
            get {
                return ResourceManager.GetString("NCErrorCodeInvalidPortCombination", resourceCulture);
            }
        }
        
        public static string NCErrorCodeInvalidTimeslotSelection {
            get {
                return ResourceManager.GetString("NCErrorCodeInvalidTimeslotSelection", resourceCulture);
            }
        }
        
        public static string NCErrorCodeinvalidVlanId {
            get {
                return ResourceManager.GetString("NCErrorCodeinvalidVlanId", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIPACLAtLeastOnePortMustBeSelected {
            get {
                return ResourceManager.GetString("NCErrorCodeIPACLAtLeastOnePortMustBeSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIPACLAtLeastOneRuleRequired {
            get {
                return ResourceManager.GetString("NCErrorCodeIPACLAtLeastOneRuleRequired", resourceCulture);
            }
        }
        
        public static string NCErrorCodeipAclIllegalAclRule {
            get {
                return ResourceManager.GetString("NCErrorCodeipAclIllegalAclRule", resourceCulture);
            }
        }
        
        public static string NCErrorCodeipAclIllegalConfigurationNoRulesAreCreated {
            get {
                return ResourceManager.GetString("NCErrorCodeipAclIllegalConfigurationNoRulesAreCreated", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIPACLillegalDestinationIPAddress {
            get {
                return ResourceManager.GetString("NCErrorCodeIPACLillegalDestinationIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIPACLillegalPriority {
            get {
                return ResourceManager.GetString("NCErrorCodeIPACLillegalPriority", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIPACLillegalSourceIPAddress {
            get {
                return ResourceManager.GetString("NCErrorCodeIPACLillegalSourceIPAddress", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIPACLIPDestinationAddressWouldResultInAny {
            get {
                return ResourceManager.GetString("NCErrorCodeIPACLIPDestinationAddressWouldResultInAny", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIPACLIPSourceAddressWouldResultInAny {
            get {
                return ResourceManager.GetString("NCErrorCodeIPACLIPSourceAddressWouldResultInAny", resourceCulture);
            }
        }
        
        public static string NCErrorCodeipAclMaxAmountOfRulesReached {
            get {
                return ResourceManager.GetString("NCErrorCodeipAclMaxAmountOfRulesReached", resourceCulture);
            }
        }
        
        public static string NCErrorCodeipAclNoRulesDefinedForPort {
            get {
                return ResourceManager.GetString("NCErrorCodeipAclNoRulesDefinedForPort", resourceCulture);
            }
        }
        
        public static string NCErrorCodeipAclOnlyOneProtocolAllowedPerService {
            get {
                return ResourceManager.GetString("NCErrorCodeipAclOnlyOneProtocolAllowedPerService", resourceCulture);
            }
        }
        
        public static string NCErrorCodeIPACLRuleNotFound {
            get {
                return ResourceManager.GetString("NCErrorCodeIPACLRuleNotFound", resourceCulture);
            }
        }
        
        public static string NCErrorCodeL3MultipleBePortsSelected {
            get {
                return ResourceManager.GetString("NCErrorCodeL3MultipleBePortsSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeL3NoBePortsSelected {
            get {
                return ResourceManager.GetString("NCErrorCodeL3NoBePortsSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodeL3ServiceTooMuchBWNeeded {
            get {
                return ResourceManager.GetString("NCErrorCodeL3ServiceTooMuchBWNeeded", resourceCulture);
            }
        }
        
        public static string NCErrorCodeL3VRFandFePortsSelected {
            get {
                return ResourceManager.GetString("NCErrorCodeL3VRFandFePortsSelected", resourceCulture);
            }
        }
        
        public static string NCErrorCodelagCreationFailedCannotUseMirroringDestinationOrSourcePort {
            get {
                return ResourceManager.GetString("NCErrorCodelagCreationFailedCannotUseMirroringDestinationOrSourcePort", resourceCulture);
            }
        }
        
        public static string NCErrorCodelagCreationFailedCannotUsePortUsedInACLProtocol {
            get {
                return ResourceManager.GetString("NCErrorCodelagCreationFailedCannotUsePortUsedInACLProtocol", resourceCulture);
            }
        }
        
        public static string NCErrorCodelanWanWizardCannotSetAllPortsInNodeToLan {
            get {
                return ResourceManager.GetString("NCErrorCodelanWanWizardCannotSetAllPortsInNodeToLan", resourceCulture);
            }
        }
        
        public static string NCErrorCodelanWanWizardCannotSetLinkPortToLan {
            get {
                return ResourceManager.GetString("NCErrorCodelanWanWizardCannotSetLinkPortToLan", resourceCulture);
            }
        }
    }
}
