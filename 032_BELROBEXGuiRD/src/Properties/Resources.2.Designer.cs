namespace BELROBEX.GuiRD.Properties {
    
    
    internal partial class Resources {
        
        internal static string DCNPhaseSetToOperationalSuccess {
            get {
                return ResourceManager.GetString("DCNPhaseSetToOperationalSuccess", resourceCulture);
            }
        }
        
        internal static string DCNPromoteLinksContent {
            get {
                return ResourceManager.GetString("DCNPromoteLinksContent", resourceCulture);
            }
        }
        
        internal static string DCNPromoteLinksTooltip {
            get {
                return ResourceManager.GetString("DCNPromoteLinksTooltip", resourceCulture);
            }
        }
        
        internal static string DCNPromoteNodesContent {
            get {
                return ResourceManager.GetString("DCNPromoteNodesContent", resourceCulture);
            }
        }
        
        internal static string DCNPromoteNodesTooltip {
            get {
                return ResourceManager.GetString("DCNPromoteNodesTooltip", resourceCulture);
            }
        }
        
        internal static string DCNRefreshTooltip {
            get {
                return ResourceManager.GetString("DCNRefreshTooltip", resourceCulture);
            }
        }
        
        internal static string DCNRepollEntryPointContent {
            get {
                return ResourceManager.GetString("DCNRepollEntryPointContent", resourceCulture);
            }
        }
        
        internal static string DCNRepollEntryPointTooltip {
            get {
                return ResourceManager.GetString("DCNRepollEntryPointTooltip", resourceCulture);
            }
        }
        
        internal static string DCNSearchButtonContent {
            get {
                return ResourceManager.GetString("DCNSearchButtonContent", resourceCulture);
            }
        }
        
        internal static string DCNSearchButtonTooltip {
            get {
                return ResourceManager.GetString("DCNSearchButtonTooltip", resourceCulture);
            }
        }
        
        internal static string DCNSetAllDcnExpectedValuesContent {
            get {
                return ResourceManager.GetString("DCNSetAllDcnExpectedValuesContent", resourceCulture);
            }
        }
        
        internal static string DCNSetAllDcnExpectedValuesTooltip {
            get {
                return ResourceManager.GetString("DCNSetAllDcnExpectedValuesTooltip", resourceCulture);
            }
        }
        
        internal static string DCNSetDcnExpectedValuesContent {
            get {
                return ResourceManager.GetString("DCNSetDcnExpectedValuesContent", resourceCulture);
            }
        }
        
        internal static string DCNSetDcnExpectedValuesTooltip {
            get {
                return ResourceManager.GetString("DCNSetDcnExpectedValuesTooltip", resourceCulture);
            }
        }
        
        internal static string DCNSetNodeIpDeploymentRangeContent {
            get {
                return ResourceManager.GetString("DCNSetNodeIpDeploymentRangeContent", resourceCulture);
            }
        }
        
        internal static string DCNSetNodeIpDeploymentRangeTooltip {
            get {
                return ResourceManager.GetString("DCNSetNodeIpDeploymentRangeTooltip", resourceCulture);
            }
        }
        
        internal static string DcnSNMPSelector {
            get {
                return ResourceManager.GetString("DcnSNMPSelector", resourceCulture);
            }
        }
        
        internal static string DcnStateExpected {
            get {
                return ResourceManager.GetString("DcnStateExpected", resourceCulture);
            }
        }
        
        internal static string DcnStateMatch {
            get {
                return ResourceManager.GetString("DcnStateMatch", resourceCulture);
            }
        }
        
        internal static string DcnStateMisMatch {
            get {
                return ResourceManager.GetString("DcnStateMisMatch", resourceCulture);
            }
        }
        
        internal static string DcnStateNotExpected {
            get {
                return ResourceManager.GetString("DcnStateNotExpected", resourceCulture);
            }
        }
        
        internal static string DcnStateUnknown {
            get {
                return ResourceManager.GetString("DcnStateUnknown", resourceCulture);
            }
        }
        
        internal static string DCNStatusColumnHeader {
            get {
                return ResourceManager.GetString("DCNStatusColumnHeader", resourceCulture);
            }
        }
        
        internal static string DCNSubRangeDetectionFailed {
            get {
                return ResourceManager.GetString("DCNSubRangeDetectionFailed", resourceCulture);
            }
        }
        
        internal static string DCNUpdateGraphTooltip {
            get {
                return ResourceManager.GetString("DCNUpdateGraphTooltip", resourceCulture);
            }
        }
        
        internal static string DcnUpdateGraphWarning {
            get {
                return ResourceManager.GetString("DcnUpdateGraphWarning", resourceCulture);
            }
        }
        
        internal static string DCNUpdateLayoutGraphTooltip {
            get {
                return ResourceManager.GetString("DCNUpdateLayoutGraphTooltip", resourceCulture);
            }
        }
        
        internal static string Dead {
            get {
                return ResourceManager.GetString("Dead", resourceCulture);
            }
        }
        
        internal static string DefaultSNMPv3SecurityLabel {
            get {
                return ResourceManager.GetString("DefaultSNMPv3SecurityLabel", resourceCulture);
            }
        }
        
        internal static string degreesCelcius {
            get {
                return ResourceManager.GetString("degreesCelcius", resourceCulture);
            }
        }
        
        internal static string DeleteLagWarning {
            get {
                return ResourceManager.GetString("DeleteLagWarning", resourceCulture);
            }
        }
        
        internal static string Deny {
            get {
                return ResourceManager.GetString("Deny", resourceCulture);
            }
        }
        
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        internal static string DHCPIpRangeError {
            get {
                return ResourceManager.GetString("DHCPIpRangeError", resourceCulture);
            }
        }
        
        internal static string DHCPNotInSameNetworkError {
            get {
                return ResourceManager.GetString("DHCPNotInSameNetworkError", resourceCulture);
            }
        }
        
        internal static string DHCPRelayIpAddress {
            get {
                return ResourceManager.GetString("DHCPRelayIpAddress", resourceCulture);
            }
        }
        
        internal static string DHCPRelaywizard {
            get {
                return ResourceManager.GetString("DHCPRelaywizard", resourceCulture);
            }
        }
        
        internal static string DHCPServerwizard {
            get {
                return ResourceManager.GetString("DHCPServerwizard", resourceCulture);
            }
        }
        
        internal static string DHCPSubMaskError {
            get {
                return ResourceManager.GetString("DHCPSubMaskError", resourceCulture);
            }
        }
        
        internal static string DHCPWizard {
            get {
                return ResourceManager.GetString("DHCPWizard", resourceCulture);
            }
        }
        
        internal static string disable {
            get {
                return ResourceManager.GetString("disable", resourceCulture);
            }
        }
        
        internal static string disabled {
            get {
                return ResourceManager.GetString("disabled", resourceCulture);
            }
        }
        
        internal static string DisplayNameColumnHeader {
            get {
                return ResourceManager.GetString("DisplayNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string DontNeedUpgrade {
            get {
                return ResourceManager.GetString("DontNeedUpgrade", resourceCulture);
            }
        }
        
        internal static string DontResetPoeModule {
            get {
                return ResourceManager.GetString("DontResetPoeModule", resourceCulture);
            }
        }
        
        internal static string dormant {
            get {
                return ResourceManager.GetString("dormant", resourceCulture);
            }
        }
        
        internal static string dot1dTpAgingTime {
            get {
                return ResourceManager.GetString("dot1dTpAgingTime", resourceCulture);
            }
        }
        
        internal static string down {
            get {
                return ResourceManager.GetString("down", resourceCulture);
            }
        }
        
        internal static string dSec {
            get {
                return ResourceManager.GetString("dSec", resourceCulture);
            }
        }
        
        internal static string E1IfmEthStatusCpuRxErrorCntr {
            get {
                return ResourceManager.GetString("E1IfmEthStatusCpuRxErrorCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmEthStatusCpuRxGoodPacketCntr {
            get {
                return ResourceManager.GetString("E1IfmEthStatusCpuRxGoodPacketCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmEthStatusCpuRxInformationBw {
            get {
                return ResourceManager.GetString("E1IfmEthStatusCpuRxInformationBw", resourceCulture);
            }
        }
        
        internal static string E1IfmEthStatusCpuTxGoodPacketCntr {
            get {
                return ResourceManager.GetString("E1IfmEthStatusCpuTxGoodPacketCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmEthStatusCpuTxInformationBw {
            get {
                return ResourceManager.GetString("E1IfmEthStatusCpuTxInformationBw", resourceCulture);
            }
        }
        
        internal static string E1IfmEthStatusDataReservedBwInformation {
            get {
                return ResourceManager.GetString("E1IfmEthStatusDataReservedBwInformation", resourceCulture);
            }
        }
        
        internal static string E1IfmEthStatusMgmtRxErrorCntr {
            get {
                return ResourceManager.GetString("E1IfmEthStatusMgmtRxErrorCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmEthStatusMgmtRxGoodPacketCntr {
            get {
                return ResourceManager.GetString("E1IfmEthStatusMgmtRxGoodPacketCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmEthStatusMgmtRxInformationBw {
            get {
                return ResourceManager.GetString("E1IfmEthStatusMgmtRxInformationBw", resourceCulture);
            }
        }
        
        internal static string E1IfmEthStatusMgmtTxGoodPacketCntr {
            get {
                return ResourceManager.GetString("E1IfmEthStatusMgmtTxGoodPacketCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmEthStatusMgmtTxInformationBw {
            get {
                return ResourceManager.GetString("E1IfmEthStatusMgmtTxInformationBw", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxFrames {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxFrames", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxJbInitFillLevelStatus {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxJbInitFillLevelStatus", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxJbLevelCurrent {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxJbLevelCurrent", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxJbLevelMax {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxJbLevelMax", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxJbLevelMin {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxJbLevelMin", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxJbOverrunCntr {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxJbOverrunCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxJbSizeStatus {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxJbSizeStatus", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxJbUnderrunCntr {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxJbUnderrunCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxJumpEventsPackets {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxJumpEventsPackets", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxJumpOverflowErr {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxJumpOverflowErr", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxLostPackets {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxLostPackets", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxMismatchFrameLen {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxMismatchFrameLen", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxReorderedPackets {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxReorderedPackets", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthRxSeqNumberDropErr {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthRxSeqNumberDropErr", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthTxFrames {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthTxFrames", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleEthTxLackOfBuffers {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleEthTxLackOfBuffers", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleHitlessBufferOvflw {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessBufferOvflw", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleHitlessNrOfAllocatedBuffers {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessNrOfAllocatedBuffers", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleHitlessOvflwCntr {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessOvflwCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleHitlessPathDelayDiffCurrent {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessPathDelayDiffCurrent", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleHitlessPathDelayDiffMax {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessPathDelayDiffMax", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleHitlessSeqNbrError {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessSeqNbrError", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleHitlessSeqNbrErrorCntr {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessSeqNbrErrorCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleHitlessStatus {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessStatus", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleHitlessSwitchingTimeoutStatus {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessSwitchingTimeoutStatus", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleHitlessTimeOutCntr {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessTimeOutCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleHitlessWaitForSyncCntr {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleHitlessWaitForSyncCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleReservedBwFull {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleReservedBwFull", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleReservedBwInformation {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleReservedBwInformation", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleState {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleState", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopBundleStatusBundleId {
            get {
                return ResourceManager.GetString("E1IfmTdmopBundleStatusBundleId", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopEthStatusDataReservedBwFull {
            get {
                return ResourceManager.GetString("E1IfmTdmopEthStatusDataReservedBwFull", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopEthStatusDataRxErrorCntr {
            get {
                return ResourceManager.GetString("E1IfmTdmopEthStatusDataRxErrorCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopEthStatusDataRxGoodPacketCntr {
            get {
                return ResourceManager.GetString("E1IfmTdmopEthStatusDataRxGoodPacketCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopEthStatusDataRxInformationBw {
            get {
                return ResourceManager.GetString("E1IfmTdmopEthStatusDataRxInformationBw", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopEthStatusDataTxGoodPacketCntr {
            get {
                return ResourceManager.GetString("E1IfmTdmopEthStatusDataTxGoodPacketCntr", resourceCulture);
            }
        }
        
        internal static string E1IfmTdmopEthStatusDataTxInformationBw {
            get {
                return ResourceManager.GetString("E1IfmTdmopEthStatusDataTxInformationBw", resourceCulture);
            }
        }
        
        internal static string E1t1BundleCESoP {
            get {
                return ResourceManager.GetString("E1t1BundleCESoP", resourceCulture);
            }
        }
        
        internal static string E1t1BundleEthRxDiscardedPackets {
            get {
                return ResourceManager.GetString("E1t1BundleEthRxDiscardedPackets", resourceCulture);
            }
        }
        
        internal static string E1t1BundleEthRxFrameCountErr {
            get {
                return ResourceManager.GetString("E1t1BundleEthRxFrameCountErr", resourceCulture);
            }
        }
        
        internal static string E1t1BundleEthRxFrameWithLInd {
            get {
                return ResourceManager.GetString("E1t1BundleEthRxFrameWithLInd", resourceCulture);
            }
        }
        
        internal static string ECAddLinkPropertyTooltip {
            get {
                return ResourceManager.GetString("ECAddLinkPropertyTooltip", resourceCulture);
            }
        }
        
        internal static string ECAddPropertyTooltip {
            get {
                return ResourceManager.GetString("ECAddPropertyTooltip", resourceCulture);
            }
        }
        
        internal static string ECButtonClose {
            get {
                return ResourceManager.GetString("ECButtonClose", resourceCulture);
            }
        }
        
        internal static string ECButtonEquipmentCreate {
            get {
                return ResourceManager.GetString("ECButtonEquipmentCreate", resourceCulture);
            }
        }
        
        internal static string ECClearPropertiesContent {
            get {
                return ResourceManager.GetString("ECClearPropertiesContent", resourceCulture);
            }
        }
        
        internal static string ECClearPropertiesTooltip {
            get {
                return ResourceManager.GetString("ECClearPropertiesTooltip", resourceCulture);
            }
        }
        
        internal static string ECConnectAllContent {
            get {
                return ResourceManager.GetString("ECConnectAllContent", resourceCulture);
            }
        }
        
        internal static string ECConnectAllTooltip {
            get {
                return ResourceManager.GetString("ECConnectAllTooltip", resourceCulture);
            }
        }
        
        internal static string ECConnectContent {
            get {
                return ResourceManager.GetString("ECConnectContent", resourceCulture);
            }
        }
        
        internal static string ECConnectTooltip {
            get {
                return ResourceManager.GetString("ECConnectTooltip", resourceCulture);
            }
        }
        
        internal static string ECCreateEquipmentBarTooltip {
            get {
                return ResourceManager.GetString("ECCreateEquipmentBarTooltip", resourceCulture);
            }
        }
        
        internal static string ECCreateEquipmentContent {
            get {
                return ResourceManager.GetString("ECCreateEquipmentContent", resourceCulture);
            }
        }
        
        internal static string ECCreateEquipmentTitleContent {
            get {
                return ResourceManager.GetString("ECCreateEquipmentTitleContent", resourceCulture);
            }
        }
        
        internal static string ECCreateEquipmentTitleTooltip {
            get {
                return ResourceManager.GetString("ECCreateEquipmentTitleTooltip", resourceCulture);
            }
        }
        
        internal static string ECCreateEquipmentTooltip {
            get {
                return ResourceManager.GetString("ECCreateEquipmentTooltip", resourceCulture);
            }
        }
        
        internal static string ECCreateLinkContent {
            get {
                return ResourceManager.GetString("ECCreateLinkContent", resourceCulture);
            }
        }
        
        internal static string ECCreateLinkTitleContent {
            get {
                return ResourceManager.GetString("ECCreateLinkTitleContent", resourceCulture);
            }
        }
        
        internal static string ECCreateLinkTitleTooltip {
            get {
                return ResourceManager.GetString("ECCreateLinkTitleTooltip", resourceCulture);
            }
        }
        
        internal static string ECCreateLinkTooltip {
            get {
                return ResourceManager.GetString("ECCreateLinkTooltip", resourceCulture);
            }
        }
        
        internal static string ECCutLinkInsertNodeLinkContent {
            get {
                return ResourceManager.GetString("ECCutLinkInsertNodeLinkContent", resourceCulture);
            }
        }
        
        internal static string ECCutLinkInsertNodeLinkTooltip {
            get {
                return ResourceManager.GetString("ECCutLinkInsertNodeLinkTooltip", resourceCulture);
            }
        }
        
        internal static string ECDeleteDeviceContent {
            get {
                return ResourceManager.GetString("ECDeleteDeviceContent", resourceCulture);
            }
        }
        
        internal static string ECDeleteEquipmentContent {
            get {
                return ResourceManager.GetString("ECDeleteEquipmentContent", resourceCulture);
            }
        }
        
        internal static string ECDeleteEquipmentTooltip {
            get {
                return ResourceManager.GetString("ECDeleteEquipmentTooltip", resourceCulture);
            }
        }
        
        internal static string ECDeleteLinkContent {
            get {
                return ResourceManager.GetString("ECDeleteLinkContent", resourceCulture);
            }
        }
        
        internal static string ECDeleteLinkTooltip {
            get {
                return ResourceManager.GetString("ECDeleteLinkTooltip", resourceCulture);
            }
        }
        
        internal static string ECDeviceNameColumnHeader {
            get {
                return ResourceManager.GetString("ECDeviceNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string ECDisConnectAllContent {
            get {
                return ResourceManager.GetString("ECDisConnectAllContent", resourceCulture);
            }
        }
        
        internal static string ECDisConnectAllTooltip {
            get {
                return ResourceManager.GetString("ECDisConnectAllTooltip", resourceCulture);
            }
        }
        
        internal static string ECDisConnectContent {
            get {
                return ResourceManager.GetString("ECDisConnectContent", resourceCulture);
            }
        }
        
        internal static string ECDisConnectTooltip {
            get {
                return ResourceManager.GetString("ECDisConnectTooltip", resourceCulture);
            }
        }
        
        internal static string ECDocPanelCaptionCreation {
            get {
                return ResourceManager.GetString("ECDocPanelCaptionCreation", resourceCulture);
            }
        }
        
        internal static string ECDocPanelCaptionOverview {
            get {
                return ResourceManager.GetString("ECDocPanelCaptionOverview", resourceCulture);
            }
        }
        
        internal static string ECDropElement {
            get {
                return ResourceManager.GetString("ECDropElement", resourceCulture);
            }
        }
        
        internal static string ECElementAddressColumnHeader {
            get {
                return ResourceManager.GetString("ECElementAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string ECElementIdColumnHeader {
            get {
                return ResourceManager.GetString("ECElementIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string ECElementMeasuredTypeColumnHeader {
            get {
                return ResourceManager.GetString("ECElementMeasuredTypeColumnHeader", resourceCulture);
            }
        }
        
        internal static string ECElementNameColumnHeader {
            get {
                return ResourceManager.GetString("ECElementNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string ECElementParentAddressColumnHeader {
            get {
                return ResourceManager.GetString("ECElementParentAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string ECElementProgrammedTypeColumnHeader {
            get {
                return ResourceManager.GetString("ECElementProgrammedTypeColumnHeader", resourceCulture);
            }
        }
        
        internal static string ECElementStatusColumnHeader {
            get {
                return ResourceManager.GetString("ECElementStatusColumnHeader", resourceCulture);
            }
        }
        
        internal static string ECElementTypeColumnHeader {
            get {
                return ResourceManager.GetString("ECElementTypeColumnHeader", resourceCulture);
            }
        }
        
        internal static string ECGlueLinkLinkContent {
            get {
                return ResourceManager.GetString("ECGlueLinkLinkContent", resourceCulture);
            }
        }
        
        internal static string ECGlueLinkLinkTooltip {
            get {
                return ResourceManager.GetString("ECGlueLinkLinkTooltip", resourceCulture);
            }
        }
        
        internal static string ECGroupFrameCreateLinkInfo {
            get {
                return ResourceManager.GetString("ECGroupFrameCreateLinkInfo", resourceCulture);
            }
        }
        
        internal static string ECGroupFrameDeleteLinkInfo {
            get {
                return ResourceManager.GetString("ECGroupFrameDeleteLinkInfo", resourceCulture);
            }
        }
        
        internal static string ECGroupFrameLinkInfoSource {
            get {
                return ResourceManager.GetString("ECGroupFrameLinkInfoSource", resourceCulture);
            }
        }
        
        internal static string ECGroupFrameLinkInfoTarget {
            get {
                return ResourceManager.GetString("ECGroupFrameLinkInfoTarget", resourceCulture);
            }
        }
        
        internal static string ECLanWanContent {
            get {
                return ResourceManager.GetString("ECLanWanContent", resourceCulture);
            }
        }
        
        internal static string ECLanWanHintContent {
            get {
                return ResourceManager.GetString("ECLanWanHintContent", resourceCulture);
            }
        }
        
        internal static string ECLayoutPanelCaptionGraph {
            get {
                return ResourceManager.GetString("ECLayoutPanelCaptionGraph", resourceCulture);
            }
        }
        
        internal static string ECLayoutPanelCaptionProperties {
            get {
                return ResourceManager.GetString("ECLayoutPanelCaptionProperties", resourceCulture);
            }
        }
        
        internal static string ECLayoutPanelCaptionToolBox {
            get {
                return ResourceManager.GetString("ECLayoutPanelCaptionToolBox", resourceCulture);
            }
        }
        
        internal static string EClearContent {
            get {
                return ResourceManager.GetString("EClearContent", resourceCulture);
            }
        }
        
        internal static string EClearDcnContent {
            get {
                return ResourceManager.GetString("EClearDcnContent", resourceCulture);
            }
        }
        
        internal static string EClearDcnTooltip {
            get {
                return ResourceManager.GetString("EClearDcnTooltip", resourceCulture);
            }
        }
        
        internal static string EClearTooltip {
            get {
                return ResourceManager.GetString("EClearTooltip", resourceCulture);
            }
        }
        
        internal static string ECLinkCreateElementInGraph {
            get {
                return ResourceManager.GetString("ECLinkCreateElementInGraph", resourceCulture);
            }
        }
        
        internal static string ECLinkCreateLinkTypeSelection {
            get {
                return ResourceManager.GetString("ECLinkCreateLinkTypeSelection", resourceCulture);
            }
        }
        
        internal static string ECLinkCreateTypeSelect {
            get {
                return ResourceManager.GetString("ECLinkCreateTypeSelect", resourceCulture);
            }
        }
        
        internal static string ECLinkPoint1ColumnHeader {
            get {
                return ResourceManager.GetString("ECLinkPoint1ColumnHeader", resourceCulture);
            }
        }
        
        internal static string ECLinkPoint2ColumnHeader {
            get {
                return ResourceManager.GetString("ECLinkPoint2ColumnHeader", resourceCulture);
            }
        }
        
        internal static string ECLoadContent {
            get {
                return ResourceManager.GetString("ECLoadContent", resourceCulture);
            }
        }
        
        internal static string ECLoadTooltip {
            get {
                return ResourceManager.GetString("ECLoadTooltip", resourceCulture);
            }
        }
        
        internal static string ECModifyEquipmentContent {
            get {
                return ResourceManager.GetString("ECModifyEquipmentContent", resourceCulture);
            }
        }
        
        internal static string ECModifyEquipmentTooltip {
            get {
                return ResourceManager.GetString("ECModifyEquipmentTooltip", resourceCulture);
            }
        }
        
        internal static string EColdRebootInterfacesContent {
            get {
                return ResourceManager.GetString("EColdRebootInterfacesContent", resourceCulture);
            }
        }
        
        internal static string EColdRebootInterfacesTooltip {
            get {
                return ResourceManager.GetString("EColdRebootInterfacesTooltip", resourceCulture);
            }
        }
        
        internal static string EColdRebootSingleInterfaceContent {
            get {
                return ResourceManager.GetString("EColdRebootSingleInterfaceContent", resourceCulture);
            }
        }
        
        internal static string EColdRebootSingleInterfaceTooltip {
            get {
                return ResourceManager.GetString("EColdRebootSingleInterfaceTooltip", resourceCulture);
            }
        }
        
        internal static string ECPortMirroringContent {
            get {
                return ResourceManager.GetString("ECPortMirroringContent", resourceCulture);
            }
        }
        
        internal static string ECPortMirroringHintContent {
            get {
                return ResourceManager.GetString("ECPortMirroringHintContent", resourceCulture);
            }
        }
        
        internal static string ECPropertyTableContent {
            get {
                return ResourceManager.GetString("ECPropertyTableContent", resourceCulture);
            }
        }
        
        internal static string ECPropertyTableTooltip {
            get {
                return ResourceManager.GetString("ECPropertyTableTooltip", resourceCulture);
            }
        }
        
        internal static string ECSearchEquipmentContent {
            get {
                return ResourceManager.GetString("ECSearchEquipmentContent", resourceCulture);
            }
        }
        
        internal static string ECSearchEquipmentTooltip {
            get {
                return ResourceManager.GetString("ECSearchEquipmentTooltip", resourceCulture);
            }
        }
        
        internal static string ECSwitchOverNodeContent {
            get {
                return ResourceManager.GetString("ECSwitchOverNodeContent", resourceCulture);
            }
        }
        
        internal static string ECSwitchOverNodeTooltip {
            get {
                return ResourceManager.GetString("ECSwitchOverNodeTooltip", resourceCulture);
            }
        }
        
        internal static string ECTitleEquipmentCreate {
            get {
                return ResourceManager.GetString("ECTitleEquipmentCreate", resourceCulture);
            }
        }
        
        internal static string ECTitleEquipmentModify {
            get {
                return ResourceManager.GetString("ECTitleEquipmentModify", resourceCulture);
            }
        }
        
        internal static string ECTitleLinkCreate {
            get {
                return ResourceManager.GetString("ECTitleLinkCreate", resourceCulture);
            }
        }
        
        internal static string ECTitlePropertyTable {
            get {
                return ResourceManager.GetString("ECTitlePropertyTable", resourceCulture);
            }
        }
        
        internal static string EgressModeColumnHeader {
            get {
                return ResourceManager.GetString("EgressModeColumnHeader", resourceCulture);
            }
        }
        
        internal static string EgressMonitoring {
            get {
                return ResourceManager.GetString("EgressMonitoring", resourceCulture);
            }
        }
        
        internal static string ElementAddressColumnHeader {
            get {
                return ResourceManager.GetString("ElementAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string ElementAddressIdColumnHeader {
            get {
                return ResourceManager.GetString("ElementAddressIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string ElementAddressNameColumnHeader {
            get {
                return ResourceManager.GetString("ElementAddressNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string EMserverPingFailed {
            get {
                return ResourceManager.GetString("EMserverPingFailed", resourceCulture);
            }
        }
        
        internal static string enable {
            get {
                return ResourceManager.GetString("enable", resourceCulture);
            }
        }
    }
}
