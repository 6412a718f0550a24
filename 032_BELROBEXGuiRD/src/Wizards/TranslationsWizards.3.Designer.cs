namespace BELROBEX.GuiRD.Wizards
{
    using BELROBEX.GuiRD;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class TranslationsWizards {

        internal static string RingProtectionAffectedDataServicesLabel {
            get {
                return ResourceManager.GetString("RingProtectionAffectedDataServicesLabel", resourceCulture);
            }
        }
        
        internal static string RingProtectionAvailablePortCombinationsLabel {
            get {
                return ResourceManager.GetString("RingProtectionAvailablePortCombinationsLabel", resourceCulture);
            }
        }
        
        internal static string RingProtectionVlanIdOutOfRangeErrorTooltip {
            get {
                return ResourceManager.GetString("RingProtectionVlanIdOutOfRangeErrorTooltip", resourceCulture);
            }
        }
        
        internal static string RingProtectionWizardCreateRegion {
            get {
                return ResourceManager.GetString("RingProtectionWizardCreateRegion", resourceCulture);
            }
        }

        internal static string RingProtectionWizardInfoPageText {
            get {
                return ResourceManager.GetString("RingProtectionWizardInfoPageText", resourceCulture);
            }
        }

        internal static string RingProtectionWizardInstanceId {
            get {
                return ResourceManager.GetString("RingProtectionWizardInstanceId", resourceCulture);
            }
        }

        internal static string RingProtectionWizardLabelCreateInstance {
            get {
                return ResourceManager.GetString("RingProtectionWizardLabelCreateInstance", resourceCulture);
            }
        }

        internal static string RingProtectionWizardLabelCreateRegion {
            get {
                return ResourceManager.GetString("RingProtectionWizardLabelCreateRegion", resourceCulture);
            }
        }
        
        internal static string RingProtectionWizardLabelRegionName {
            get {
                return ResourceManager.GetString("RingProtectionWizardLabelRegionName", resourceCulture);
            }
        }
        
        internal static string RingProtectionWizardLabelRegionRevision {
            get {
                return ResourceManager.GetString("RingProtectionWizardLabelRegionRevision", resourceCulture);
            }
        }
        
        internal static string RingProtectionWizardLabelSelectRegion {
            get {
                return ResourceManager.GetString("RingProtectionWizardLabelSelectRegion", resourceCulture);
            }
        }
        
        internal static string RingProtectionWizardMSTP {
            get {
                return ResourceManager.GetString("RingProtectionWizardMSTP", resourceCulture);
            }
        }
        
        internal static string RingProtectionWizardPortEnabled {
            get {
                return ResourceManager.GetString("RingProtectionWizardPortEnabled", resourceCulture);
            }
        }

        internal static string RingProtectionWizardRGERP {
            get {
                return ResourceManager.GetString("RingProtectionWizardRGERP", resourceCulture);
            }
        }

        internal static string RingProtectionWizardRingNumber {
            get {
                return ResourceManager.GetString("RingProtectionWizardRingNumber", resourceCulture);
            }
        }
        
        internal static string RingProtectionWizardRingNumberOutOfRangeErrorTooltip {
            get {
                return ResourceManager.GetString("RingProtectionWizardRingNumberOutOfRangeErrorTooltip", resourceCulture);
            }
        }
        
        internal static string RingProtectionWizardSelectVlans {
            get {
                return ResourceManager.GetString("RingProtectionWizardSelectVlans", resourceCulture);
            }
        }
        
        internal static string RingProtectionWizardTypeSelect {
            get {
                return ResourceManager.GetString("RingProtectionWizardTypeSelect", resourceCulture);
            }
        }
        
        internal static string SameVersionWarning {
            get {
                return ResourceManager.GetString("SameVersionWarning", resourceCulture);
            }
        }
        
        internal static string SameVersionWarningTitle {
            get {
                return ResourceManager.GetString("SameVersionWarningTitle", resourceCulture);
            }
        }
        
        internal static string SecQL {
            get {
                return ResourceManager.GetString("SecQL", resourceCulture);
            }
        }

        internal static string SerialEthernet {
            get {
                return ResourceManager.GetString("SerialEthernet", resourceCulture);
            }
        }
        
        internal static string ServiceVLAN {
            get {
                return ResourceManager.GetString("ServiceVLAN", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ServiceWizard_Info {
            get {
                object obj = ResourceManager.GetObject("ServiceWizard_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ServiceWizardAcBandWidth {
            get {
                return ResourceManager.GetString("ServiceWizardAcBandWidth", resourceCulture);
            }
        }
        
        internal static string ServiceWizardAcBandWidthAdvanced {
            get {
                return ResourceManager.GetString("ServiceWizardAcBandWidthAdvanced", resourceCulture);
            }
        }
        
        internal static string ServiceWizardAcBandWidthAdvancedColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardAcBandWidthAdvancedColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardAcBandWidthColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardAcBandWidthColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardAcBandWidthPortColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardAcBandWidthPortColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardAcBurstSize {
            get {
                return ResourceManager.GetString("ServiceWizardAcBurstSize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardAcBurstSizeAdvanced {
            get {
                return ResourceManager.GetString("ServiceWizardAcBurstSizeAdvanced", resourceCulture);
            }
        }
        
        internal static string ServiceWizardAcBurstSizeAdvancedColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardAcBurstSizeAdvancedColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardAcBurstSizeColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardAcBurstSizeColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardAcBurstSizePortColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardAcBurstSizePortColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardAcMaxFrameSizePortColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardAcMaxFrameSizePortColumnHeader", resourceCulture);
            }
        }

        internal static string ServiceWizardAcPeakBandWidth {
            get {
                return ResourceManager.GetString("ServiceWizardAcPeakBandWidth", resourceCulture);
            }
        }

        internal static string ServiceWizardAcPeakBurstSize {
            get {
                return ResourceManager.GetString("ServiceWizardAcPeakBurstSize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardBandWidthBest {
            get {
                return ResourceManager.GetString("ServiceWizardBandWidthBest", resourceCulture);
            }
        }
        
        internal static string ServiceWizardBandWidthBestToolTip {
            get {
                return ResourceManager.GetString("ServiceWizardBandWidthBestToolTip", resourceCulture);
            }
        }
        
        internal static string ServiceWizardBandWidthHeaderInBePortPage {
            get {
                return ResourceManager.GetString("ServiceWizardBandWidthHeaderInBePortPage", resourceCulture);
            }
        }
        
        internal static string ServiceWizardBandWidthToolTip {
            get {
                return ResourceManager.GetString("ServiceWizardBandWidthToolTip", resourceCulture);
            }
        }
        
        internal static string ServiceWizardBandWidthWorst {
            get {
                return ResourceManager.GetString("ServiceWizardBandWidthWorst", resourceCulture);
            }
        }
        
        internal static string ServiceWizardBandWidthWorstToolTip {
            get {
                return ResourceManager.GetString("ServiceWizardBandWidthWorstToolTip", resourceCulture);
            }
        }
        
        internal static string ServiceWizardBarItemClearContent {
            get {
                return ResourceManager.GetString("ServiceWizardBarItemClearContent", resourceCulture);
            }
        }

        internal static string ServiceWizardBarItemClearTooltip {
            get {
                return ResourceManager.GetString("ServiceWizardBarItemClearTooltip", resourceCulture);
            }
        }

        internal static string ServiceWizardBurstsizeHeaderInBePortPage {
            get {
                return ResourceManager.GetString("ServiceWizardBurstsizeHeaderInBePortPage", resourceCulture);
            }
        }
        
        internal static string ServiceWizardCircuitEmulation {
            get {
                return ResourceManager.GetString("ServiceWizardCircuitEmulation", resourceCulture);
            }
        }
        
        internal static string ServiceWizardColumnHeaderMatchingNodes {
            get {
                return ResourceManager.GetString("ServiceWizardColumnHeaderMatchingNodes", resourceCulture);
            }
        }
        
        internal static string ServiceWizardComboCustomPackets {
            get {
                return ResourceManager.GetString("ServiceWizardComboCustomPackets", resourceCulture);
            }
        }
        
        internal static string ServiceWizardComboLargePackets {
            get {
                return ResourceManager.GetString("ServiceWizardComboLargePackets", resourceCulture);
            }
        }
        
        internal static string ServiceWizardComboSmallPackets {
            get {
                return ResourceManager.GetString("ServiceWizardComboSmallPackets", resourceCulture);
            }
        }
        
        internal static string ServiceWizardCreateXtranContent {
            get {
                return ResourceManager.GetString("ServiceWizardCreateXtranContent", resourceCulture);
            }
        }
        
        internal static string ServiceWizardCreateXtranTooltip {
            get {
                return ResourceManager.GetString("ServiceWizardCreateXtranTooltip", resourceCulture);
            }
        }
        
        internal static string ServiceWizardDeselectPortContent {
            get {
                return ResourceManager.GetString("ServiceWizardDeselectPortContent", resourceCulture);
            }
        }
        
        internal static string ServiceWizardDeselectPortTooltip {
            get {
                return ResourceManager.GetString("ServiceWizardDeselectPortTooltip", resourceCulture);
            }
        }
        
        internal static string ServiceWizardDeviceNameColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardDeviceNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardDirection {
            get {
                return ResourceManager.GetString("ServiceWizardDirection", resourceCulture);
            }
        }
        
        internal static string ServiceWizardE1 {
            get {
                return ResourceManager.GetString("ServiceWizardE1", resourceCulture);
            }
        }
        
        internal static string ServiceWizardEdgeNode1ColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardEdgeNode1ColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardEdgeNode2ColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardEdgeNode2ColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardEndPointNameHeader {
            get {
                return ResourceManager.GetString("ServiceWizardEndPointNameHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardEthernet {
            get {
                return ResourceManager.GetString("ServiceWizardEthernet", resourceCulture);
            }
        }
        
        internal static string ServiceWizardHeaderBundleParams {
            get {
                return ResourceManager.GetString("ServiceWizardHeaderBundleParams", resourceCulture);
            }
        }
        
        internal static string ServiceWizardHeaderEthernetToTdm {
            get {
                return ResourceManager.GetString("ServiceWizardHeaderEthernetToTdm", resourceCulture);
            }
        }
        
        internal static string ServiceWizardHeaderHitless {
            get {
                return ResourceManager.GetString("ServiceWizardHeaderHitless", resourceCulture);
            }
        }
        
        internal static string ServiceWizardHeaderPortParams {
            get {
                return ResourceManager.GetString("ServiceWizardHeaderPortParams", resourceCulture);
            }
        }
        
        internal static string ServiceWizardHeaderQosParams {
            get {
                return ResourceManager.GetString("ServiceWizardHeaderQosParams", resourceCulture);
            }
        }
        
        internal static string ServiceWizardHeaderTdmToEthernet {
            get {
                return ResourceManager.GetString("ServiceWizardHeaderTdmToEthernet", resourceCulture);
            }
        }
        
        internal static string ServiceWizardIconSortStringNoPortSelected {
            get {
                return ResourceManager.GetString("ServiceWizardIconSortStringNoPortSelected", resourceCulture);
            }
        }
        
        internal static string ServiceWizardIconSortStringPortSelected {
            get {
                return ResourceManager.GetString("ServiceWizardIconSortStringPortSelected", resourceCulture);
            }
        }
        
        internal static string ServiceWizardIconSortStringPortSelectionNotPossible {
            get {
                return ResourceManager.GetString("ServiceWizardIconSortStringPortSelectionNotPossible", resourceCulture);
            }
        }
        
        internal static string ServiceWizardIconSortStringPortSelectionPossible {
            get {
                return ResourceManager.GetString("ServiceWizardIconSortStringPortSelectionPossible", resourceCulture);
            }
        }

        internal static string ServiceWizardJitterBufferSizeError {
            get {
                return ResourceManager.GetString("ServiceWizardJitterBufferSizeError", resourceCulture);
            }
        }

        internal static string ServiceWizardL3VlanOutOfRangeErrorTooltip {
            get {
                return ResourceManager.GetString("ServiceWizardL3VlanOutOfRangeErrorTooltip", resourceCulture);
            }
        }
        
        internal static string ServiceWizardL3VlanSelectionTooltip {
            get {
                return ResourceManager.GetString("ServiceWizardL3VlanSelectionTooltip", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelAveragePacketSize {
            get {
                return ResourceManager.GetString("ServiceWizardLabelAveragePacketSize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelConfigureMaxFrameSize {
            get {
                return ResourceManager.GetString("ServiceWizardLabelConfigureMaxFrameSize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelDce {
            get {
                return ResourceManager.GetString("ServiceWizardLabelDce", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelDifferentialClocking {
            get {
                return ResourceManager.GetString("ServiceWizardLabelDifferentialClocking", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelDte {
            get {
                return ResourceManager.GetString("ServiceWizardLabelDte", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelE1Redundant {
            get {
                return ResourceManager.GetString("ServiceWizardLabelE1Redundant", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelE1UsageSelect {
            get {
                return ResourceManager.GetString("ServiceWizardLabelE1UsageSelect", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelEthernetETree {
            get {
                return ResourceManager.GetString("ServiceWizardLabelEthernetETree", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelEthernetLocalService {
            get {
                return ResourceManager.GetString("ServiceWizardLabelEthernetLocalService", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelEthernetUsagePortBased {
            get {
                return ResourceManager.GetString("ServiceWizardLabelEthernetUsagePortBased", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelEthernetUsageSelect {
            get {
                return ResourceManager.GetString("ServiceWizardLabelEthernetUsageSelect", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelEthernetUsageVLANBased {
            get {
                return ResourceManager.GetString("ServiceWizardLabelEthernetUsageVLANBased", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelExpectedIntroducedDelay {
            get {
                return ResourceManager.GetString("ServiceWizardLabelExpectedIntroducedDelay", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelFm0ModeSelect {
            get {
                return ResourceManager.GetString("ServiceWizardLabelFm0ModeSelect", resourceCulture);
            }
        } 
        
        internal static string ServiceWizardLabelInheritHQosPrio {
            get {
                return ResourceManager.GetString("ServiceWizardLabelInheritHQosPrio", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelIsFull {
            get {
                return ResourceManager.GetString("ServiceWizardLabelIsFull", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelIsOptimised {
            get {
                return ResourceManager.GetString("ServiceWizardLabelIsOptimised", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelJitterBufferSize {
            get {
                return ResourceManager.GetString("ServiceWizardLabelJitterBufferSize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelMaxDelayDiff {
            get {
                return ResourceManager.GetString("ServiceWizardLabelMaxDelayDiff", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelMaxFrameSize {
            get {
                return ResourceManager.GetString("ServiceWizardLabelMaxFrameSize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelMaximumIntroducedDelay {
            get {
                return ResourceManager.GetString("ServiceWizardLabelMaximumIntroducedDelay", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelMaxPacketSize {
            get {
                return ResourceManager.GetString("ServiceWizardLabelMaxPacketSize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelMediumPacketSize {
            get {
                return ResourceManager.GetString("ServiceWizardLabelMediumPacketSize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelMinPacketSize {
            get {
                return ResourceManager.GetString("ServiceWizardLabelMinPacketSize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelMTUMaxFrameSize {
            get {
                return ResourceManager.GetString("ServiceWizardLabelMTUMaxFrameSize", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelNetworkBandwidth {
            get {
                return ResourceManager.GetString("ServiceWizardLabelNetworkBandwidth", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelNetworkBandwidthTwice {
            get {
                return ResourceManager.GetString("ServiceWizardLabelNetworkBandwidthTwice", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelNetworkJitter {
            get {
                return ResourceManager.GetString("ServiceWizardLabelNetworkJitter", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelNumberOfBuffersHs {
            get {
                return ResourceManager.GetString("ServiceWizardLabelNumberOfBuffersHs", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelNumberTimeSlots {
            get {
                return ResourceManager.GetString("ServiceWizardLabelNumberTimeSlots", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelOLSBaudrate {
            get {
                return ResourceManager.GetString("ServiceWizardLabelOLSBaudrate", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelOlsBitrate {
            get {
                return ResourceManager.GetString("ServiceWizardLabelOlsBitrate", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelOLSClockingAsync {
            get {
                return ResourceManager.GetString("ServiceWizardLabelOLSClockingAsync", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelOLSClockingSync {
            get {
                return ResourceManager.GetString("ServiceWizardLabelOLSClockingSync", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelOlsFm0Disabled {
            get {
                return ResourceManager.GetString("ServiceWizardLabelOlsFm0Disabled", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelOlsFm0Enabled {
            get {
                return ResourceManager.GetString("ServiceWizardLabelOlsFm0Enabled", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelOLSFm0Mode {
            get {
                return ResourceManager.GetString("ServiceWizardLabelOLSFm0Mode", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelOLSLoopbackMode {
            get {
                return ResourceManager.GetString("ServiceWizardLabelOLSLoopbackMode", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelOLSSynchronisation {
            get {
                return ResourceManager.GetString("ServiceWizardLabelOLSSynchronisation", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelOlsSyncSelect {
            get {
                return ResourceManager.GetString("ServiceWizardLabelOlsSyncSelect", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelPacketDelayVariation {
            get {
                return ResourceManager.GetString("ServiceWizardLabelPacketDelayVariation", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelPacketizationDepacketizationDelay {
            get {
                return ResourceManager.GetString("ServiceWizardLabelPacketizationDepacketizationDelay", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelPacketSize {
            get {
                return ResourceManager.GetString("ServiceWizardLabelPacketSize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelPacketSizeCalculateDefaults {
            get {
                return ResourceManager.GetString("ServiceWizardLabelPacketSizeCalculateDefaults", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelPacketSizeMode {
            get {
                return ResourceManager.GetString("ServiceWizardLabelPacketSizeMode", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelPllTrackingBuffer {
            get {
                return ResourceManager.GetString("ServiceWizardLabelPllTrackingBuffer", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelPortBandwidth {
            get {
                return ResourceManager.GetString("ServiceWizardLabelPortBandwidth", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelPortBurstsize {
            get {
                return ResourceManager.GetString("ServiceWizardLabelPortBurstsize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelQos {
            get {
                return ResourceManager.GetString("ServiceWizardLabelQos", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelQosGroupCalculateDefaults {
            get {
                return ResourceManager.GetString("ServiceWizardLabelQosGroupCalculateDefaults", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelQosRecalculateDefaults {
            get {
                return ResourceManager.GetString("ServiceWizardLabelQosRecalculateDefaults", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelQosSelectMode {
            get {
                return ResourceManager.GetString("ServiceWizardLabelQosSelectMode", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelSerialAdvancedMode {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialAdvancedMode", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelSerialAdvancedModeLineTerminationCharacter {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialAdvancedModeLineTerminationCharacter", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelSerialAdvancedModeNumberOfBytes {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialAdvancedModeNumberOfBytes", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelSerialAdvancedModeTimeout {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialAdvancedModeTimeout", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelSerialAdvancedModeTimeoutUnit {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialAdvancedModeTimeoutUnit", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelSerialAdvancedModeTimer {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialAdvancedModeTimer", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelSerialAdvancedModeTimerUnit {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialAdvancedModeTimerUnit", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialAsycSpeedOptions {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialAsycSpeedOptions", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialBaudrate {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialBaudrate", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialBaudrateBps {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialBaudrateBps", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialBaudrateKBps {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialBaudrateKBps", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialDataBits {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialDataBits", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialDce {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialDce", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialDceDteOptions {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialDceDteOptions", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialDte {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialDte", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialInterfaceSelect {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialInterfaceSelect", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialNoParity {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialNoParity", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialParityEven {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialParityEven", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialParityMark {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialParityMark", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialParityOdd {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialParityOdd", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialParityOptions {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialParityOptions", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialParitySpace {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialParitySpace", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialPTMPPollingEnabled {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialPTMPPollingEnabled", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialRS232 {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialRS232", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialRS422 {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialRS422", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialRS485 {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialRS485", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialStopBits {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialStopBits", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialSync {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialSync", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialSyncSelect {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialSyncSelect", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelSerialV35 {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialV35", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSerialX21 {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSerialX21", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSericalAsync {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSericalAsync", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelServiceBandwidth {
            get {
                return ResourceManager.GetString("ServiceWizardLabelServiceBandwidth", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelServiceBurstsize {
            get {
                return ResourceManager.GetString("ServiceWizardLabelServiceBurstsize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelServiceName {
            get {
                return ResourceManager.GetString("ServiceWizardLabelServiceName", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelShortHaulLink {
            get {
                return ResourceManager.GetString("ServiceWizardLabelShortHaulLink", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelSinglePath {
            get {
                return ResourceManager.GetString("ServiceWizardLabelSinglePath", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelTaggedMaxFrameSize {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTaggedMaxFrameSize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelTdmHitlessSwitching {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmHitlessSwitching", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelTdmNumberOfFramesPerPacket {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmNumberOfFramesPerPacket", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelTdmProtocolC3794 {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmProtocolC3794", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelTdmProtocolE1 {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmProtocolE1", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelTdmProtocolFourCodir {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmProtocolFourCodir", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelTdmProtocolFourWire {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmProtocolFourWire", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelTdmProtocolOpticalLowSpeedSerial {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmProtocolOpticalLowSpeedSerial", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelTdmProtocolSelect {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmProtocolSelect", resourceCulture);
            }
        }
    }
}
