namespace BELROBEX.GuiRD.Wizards {
    internal partial class TranslationsWizards {
        
        internal static string ServiceWizardLabelTdmProtocolSerial {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmProtocolSerial", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelTdmProtocolT1 {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmProtocolT1", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelTdmSyncTypeAsync {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmSyncTypeAsync", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelTdmSyncTypeSync {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmSyncTypeSync", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelTdmUsagePortBased {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmUsagePortBased", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelTdmUsageSelect {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmUsageSelect", resourceCulture);
            }
        }

        internal static string ServiceWizardLabelTdmUsageTSBased {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTdmUsageTSBased", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelTimeoutHs {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTimeoutHs", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelTypeSelect {
            get {
                return ResourceManager.GetString("ServiceWizardLabelTypeSelect", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelUntaggedMaxFrameSize {
            get {
                return ResourceManager.GetString("ServiceWizardLabelUntaggedMaxFrameSize", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelUsedHSBuffersOnCard {
            get {
                return ResourceManager.GetString("ServiceWizardLabelUsedHSBuffersOnCard", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabelVlanId {
            get {
                return ResourceManager.GetString("ServiceWizardLabelVlanId", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLabeSerialSyncFullReduced {
            get {
                return ResourceManager.GetString("ServiceWizardLabeSerialSyncFullReduced", resourceCulture);
            }
        }
        
        internal static string ServiceWizardLspIdColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardLspIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardMasterSlaveHeader {
            get {
                return ResourceManager.GetString("ServiceWizardMasterSlaveHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardMesh {
            get {
                return ResourceManager.GetString("ServiceWizardMesh", resourceCulture);
            }
        }
        
        internal static string ServiceWizardModifyXtranContent {
            get {
                return ResourceManager.GetString("ServiceWizardModifyXtranContent", resourceCulture);
            }
        }
        
        internal static string ServiceWizardModifyXtranTooltip {
            get {
                return ResourceManager.GetString("ServiceWizardModifyXtranTooltip", resourceCulture);
            }
        }
        
        internal static string ServiceWizardOpticalLowSpeedSerial {
            get {
                return ResourceManager.GetString("ServiceWizardOpticalLowSpeedSerial", resourceCulture);
            }
        }
        
        internal static string ServiceWizardPoint2Point {
            get {
                return ResourceManager.GetString("ServiceWizardPoint2Point", resourceCulture);
            }
        }
        
        internal static string ServiceWizardPseudoWireColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardPseudoWireColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardPseudoWireLabelColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardPseudoWireLabelColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardPseudoWireNameColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardPseudoWireNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardQosPortMode {
            get {
                return ResourceManager.GetString("ServiceWizardQosPortMode", resourceCulture);
            }
        }
        
        internal static string ServiceWizardQosPriorityColumnHeader {
            get {
                return ResourceManager.GetString("ServiceWizardQosPriorityColumnHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardQosServiceMode {
            get {
                return ResourceManager.GetString("ServiceWizardQosServiceMode", resourceCulture);
            }
        }
        
        internal static string ServiceWizardRing {
            get {
                return ResourceManager.GetString("ServiceWizardRing", resourceCulture);
            }
        }
        
        internal static string ServiceWizardRootLeafHeader {
            get {
                return ResourceManager.GetString("ServiceWizardRootLeafHeader", resourceCulture);
            }
        }
        
        internal static string ServiceWizardSearchContent {
            get {
                return ResourceManager.GetString("ServiceWizardSearchContent", resourceCulture);
            }
        }
        
        internal static string ServiceWizardSearchTooltip {
            get {
                return ResourceManager.GetString("ServiceWizardSearchTooltip", resourceCulture);
            }
        }
        
        internal static string ServiceWizardSelectPortContent {
            get {
                return ResourceManager.GetString("ServiceWizardSelectPortContent", resourceCulture);
            }
        }
        
        internal static string ServiceWizardSelectPortTooltip {
            get {
                return ResourceManager.GetString("ServiceWizardSelectPortTooltip", resourceCulture);
            }
        }
        
        internal static string ServiceWizardSerialEthernet {
            get {
                return ResourceManager.GetString("ServiceWizardSerialEthernet", resourceCulture);
            }
        }
        
        internal static string ServiceWizardSubRing {
            get {
                return ResourceManager.GetString("ServiceWizardSubRing", resourceCulture);
            }
        }
        
        internal static string ServiceWizardTextChangeTdmPortClockSource {
            get {
                return ResourceManager.GetString("ServiceWizardTextChangeTdmPortClockSource", resourceCulture);
            }
        }
        
        internal static string ServiceWizardTooltipPacketSizeMode {
            get {
                return ResourceManager.GetString("ServiceWizardTooltipPacketSizeMode", resourceCulture);
            }
        }
        
        internal static string ServiceWizardTooltipQosBaseSelection {
            get {
                return ResourceManager.GetString("ServiceWizardTooltipQosBaseSelection", resourceCulture);
            }
        }
        
        internal static string ServiceWizardTooltipQosHighestPriority {
            get {
                return ResourceManager.GetString("ServiceWizardTooltipQosHighestPriority", resourceCulture);
            }
        }
        
        internal static string ServiceWizardTooltipQosLowestPriority {
            get {
                return ResourceManager.GetString("ServiceWizardTooltipQosLowestPriority", resourceCulture);
            }
        }
        
        internal static string ServiceWizardTrafficSelection {
            get {
                return ResourceManager.GetString("ServiceWizardTrafficSelection", resourceCulture);
            }
        }
        
        internal static string ServiceWizardUnitFrames {
            get {
                return ResourceManager.GetString("ServiceWizardUnitFrames", resourceCulture);
            }
        }
        
        internal static string ServiceWizardVlanOutOfRangeErrorTooltip {
            get {
                return ResourceManager.GetString("ServiceWizardVlanOutOfRangeErrorTooltip", resourceCulture);
            }
        }
        
        internal static string ServiceWizardVoiceService {
            get {
                return ResourceManager.GetString("ServiceWizardVoiceService", resourceCulture);
            }
        }
        
        internal static string SettingsWizard {
            get {
                return ResourceManager.GetString("SettingsWizard", resourceCulture);
            }
        }
        
        internal static string SharedLspBfdIntervalLabelColumnHeader {
            get {
                return ResourceManager.GetString("SharedLspBfdIntervalLabelColumnHeader", resourceCulture);
            }
        }
        
        internal static string SharedLspConnectionsLabelColumnHeader {
            get {
                return ResourceManager.GetString("SharedLspConnectionsLabelColumnHeader", resourceCulture);
            }
        }
        
        internal static string SharedLspLabelColumnHeader {
            get {
                return ResourceManager.GetString("SharedLspLabelColumnHeader", resourceCulture);
            }
        }
        
        internal static string SharedLspSharedWithOthers {
            get {
                return ResourceManager.GetString("SharedLspSharedWithOthers", resourceCulture);
            }
        }
        
        internal static string SharedLspShareWith {
            get {
                return ResourceManager.GetString("SharedLspShareWith", resourceCulture);
            }
        }
        
        internal static string SharedLspShareWithNew {
            get {
                return ResourceManager.GetString("SharedLspShareWithNew", resourceCulture);
            }
        }
        
        internal static string SharedLspShareWithNewBfd {
            get {
                return ResourceManager.GetString("SharedLspShareWithNewBfd", resourceCulture);
            }
        }
        
        internal static string SharedLspShareWithNone {
            get {
                return ResourceManager.GetString("SharedLspShareWithNone", resourceCulture);
            }
        }
        
        internal static string SharedLspShareWithNoneShortName {
            get {
                return ResourceManager.GetString("SharedLspShareWithNoneShortName", resourceCulture);
            }
        }
        
        internal static string SharedLspShareWithOthers {
            get {
                return ResourceManager.GetString("SharedLspShareWithOthers", resourceCulture);
            }
        }
        
        internal static string SharedLspShareWithShortName {
            get {
                return ResourceManager.GetString("SharedLspShareWithShortName", resourceCulture);
            }
        }
        
        internal static string ShowPortModeSettingsContent {
            get {
                return ResourceManager.GetString("ShowPortModeSettingsContent", resourceCulture);
            }
        }
        
        internal static string ShowPortModeSettingsTooltip {
            get {
                return ResourceManager.GetString("ShowPortModeSettingsTooltip", resourceCulture);
            }
        }
        
        internal static string SicQL {
            get {
                return ResourceManager.GetString("SicQL", resourceCulture);
            }
        }
        
        internal static string SourceAddressColumnHeader {
            get {
                return ResourceManager.GetString("SourceAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string SourceNodeColumnHeader {
            get {
                return ResourceManager.GetString("SourceNodeColumnHeader", resourceCulture);
            }
        }
        
        internal static string SourceSelectedLinksInfo {
            get {
                return ResourceManager.GetString("SourceSelectedLinksInfo", resourceCulture);
            }
        }
        
        internal static string SourceSelectedNodesInfo {
            get {
                return ResourceManager.GetString("SourceSelectedNodesInfo", resourceCulture);
            }
        }
        
        internal static string SourceSelectedPortsInfo {
            get {
                return ResourceManager.GetString("SourceSelectedPortsInfo", resourceCulture);
            }
        }
        
        internal static string SsulQL {
            get {
                return ResourceManager.GetString("SsulQL", resourceCulture);
            }
        }
        
        internal static string SsutQL {
            get {
                return ResourceManager.GetString("SsutQL", resourceCulture);
            }
        }
        
        internal static string ST2QL {
            get {
                return ResourceManager.GetString("ST2QL", resourceCulture);
            }
        }
        
        internal static string ST3QL {
            get {
                return ResourceManager.GetString("ST3QL", resourceCulture);
            }
        }
        
        internal static string StaticMacTableAddMac {
            get {
                return ResourceManager.GetString("StaticMacTableAddMac", resourceCulture);
            }
        }
        
        internal static string StaticMacTableAddMacTooltip {
            get {
                return ResourceManager.GetString("StaticMacTableAddMacTooltip", resourceCulture);
            }
        }
        
        internal static string StaticMacTableImportedFailed {
            get {
                return ResourceManager.GetString("StaticMacTableImportedFailed", resourceCulture);
            }
        }
        
        internal static string StaticMacTableImportedFailedNodeOffline {
            get {
                return ResourceManager.GetString("StaticMacTableImportedFailedNodeOffline", resourceCulture);
            }
        }
        
        internal static string StaticMacTableImportedFailedNodeUnreachable {
            get {
                return ResourceManager.GetString("StaticMacTableImportedFailedNodeUnreachable", resourceCulture);
            }
        }
        
        internal static string StaticMacTableImportedNMacs {
            get {
                return ResourceManager.GetString("StaticMacTableImportedNMacs", resourceCulture);
            }
        }
        
        internal static string StaticMacTableImportedNone {
            get {
                return ResourceManager.GetString("StaticMacTableImportedNone", resourceCulture);
            }
        }
        
        internal static string StaticMacTableImportMacs {
            get {
                return ResourceManager.GetString("StaticMacTableImportMacs", resourceCulture);
            }
        }
        
        internal static string StaticMacTableImportMacsTooltip {
            get {
                return ResourceManager.GetString("StaticMacTableImportMacsTooltip", resourceCulture);
            }
        }
        
        internal static string StaticMacTableNodeLimitReached {
            get {
                return ResourceManager.GetString("StaticMacTableNodeLimitReached", resourceCulture);
            }
        }
        
        internal static string StaticMacTableNumberOfStaticMacs {
            get {
                return ResourceManager.GetString("StaticMacTableNumberOfStaticMacs", resourceCulture);
            }
        }
        
        internal static string StaticMacTableNumberOfStaticMacsTooltip {
            get {
                return ResourceManager.GetString("StaticMacTableNumberOfStaticMacsTooltip", resourceCulture);
            }
        }
        
        internal static string StaticMacTableRemoveMac {
            get {
                return ResourceManager.GetString("StaticMacTableRemoveMac", resourceCulture);
            }
        }
        
        internal static string StaticMacTableRemoveMacTooltip {
            get {
                return ResourceManager.GetString("StaticMacTableRemoveMacTooltip", resourceCulture);
            }
        }
        
        internal static string StaticMacTableSelectedPortColumnHeader {
            get {
                return ResourceManager.GetString("StaticMacTableSelectedPortColumnHeader", resourceCulture);
            }
        }
        
        internal static string StaticMacTableSelectedServiceColumnHeader {
            get {
                return ResourceManager.GetString("StaticMacTableSelectedServiceColumnHeader", resourceCulture);
            }
        }
        
        internal static string StaticMacTableSource {
            get {
                return ResourceManager.GetString("StaticMacTableSource", resourceCulture);
            }
        }
        
        internal static string StaticMacTableSourceType_Manual {
            get {
                return ResourceManager.GetString("StaticMacTableSourceType_Manual", resourceCulture);
            }
        }
        
        internal static string StaticMacTableSourceType_StickyMac {
            get {
                return ResourceManager.GetString("StaticMacTableSourceType_StickyMac", resourceCulture);
            }
        }
        
        internal static string StaticMacTableSourceType_Unknown {
            get {
                return ResourceManager.GetString("StaticMacTableSourceType_Unknown", resourceCulture);
            }
        }
        
        internal static string StaticMacTableStaticMacsColumnHeader {
            get {
                return ResourceManager.GetString("StaticMacTableStaticMacsColumnHeader", resourceCulture);
            }
        }
        
        internal static string StaticMacTableStaticMacsColumnHeaderHint {
            get {
                return ResourceManager.GetString("StaticMacTableStaticMacsColumnHeaderHint", resourceCulture);
            }
        }
        
        internal static string StaticMacTableTotalStaticsMacsColumnHeader {
            get {
                return ResourceManager.GetString("StaticMacTableTotalStaticsMacsColumnHeader", resourceCulture);
            }
        }
        
        internal static string StaticMacTableTotalStaticsMacsColumnHeaderHint {
            get {
                return ResourceManager.GetString("StaticMacTableTotalStaticsMacsColumnHeaderHint", resourceCulture);
            }
        }
        
        internal static string StaticMacTableWizardHeader {
            get {
                return ResourceManager.GetString("StaticMacTableWizardHeader", resourceCulture);
            }
        }
        
        internal static string StaticMacTableWizardInfoBodyText1 {
            get {
                return ResourceManager.GetString("StaticMacTableWizardInfoBodyText1", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap StaticRouting_Info {
            get {
                object obj = ResourceManager.GetObject("StaticRouting_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string StaticRoutingWizardInfoPageText1 {
            get {
                return ResourceManager.GetString("StaticRoutingWizardInfoPageText1", resourceCulture);
            }
        }
        
        internal static string StaticRoutingWizardInfoPageTitle {
            get {
                return ResourceManager.GetString("StaticRoutingWizardInfoPageTitle", resourceCulture);
            }
        }
        
        internal static string StickyMacEnabledColumnHeader {
            get {
                return ResourceManager.GetString("StickyMacEnabledColumnHeader", resourceCulture);
            }
        }
        
        internal static string StickyMacEnabledTooltip {
            get {
                return ResourceManager.GetString("StickyMacEnabledTooltip", resourceCulture);
            }
        }
        
        internal static string StickyMacTrustedPortColumnHeader {
            get {
                return ResourceManager.GetString("StickyMacTrustedPortColumnHeader", resourceCulture);
            }
        }
        
        internal static string StickyMacTrustedPortTooltip {
            get {
                return ResourceManager.GetString("StickyMacTrustedPortTooltip", resourceCulture);
            }
        }
        
        internal static string StickyMacWizard {
            get {
                return ResourceManager.GetString("StickyMacWizard", resourceCulture);
            }
        }
        
        internal static string StickyMacWizardInfoBodyText1 {
            get {
                return ResourceManager.GetString("StickyMacWizardInfoBodyText1", resourceCulture);
            }
        }
        
        internal static string String2 {
            get {
                return ResourceManager.GetString("String2", resourceCulture);
            }
        }
        
        internal static string StuQL {
            get {
                return ResourceManager.GetString("StuQL", resourceCulture);
            }
        }
        
        internal static string SubRing {
            get {
                return ResourceManager.GetString("SubRing", resourceCulture);
            }
        }
        
        internal static string SyncEecModeLabelString {
            get {
                return ResourceManager.GetString("SyncEecModeLabelString", resourceCulture);
            }
        }
        
        internal static string SyncEenabledLabelString {
            get {
                return ResourceManager.GetString("SyncEenabledLabelString", resourceCulture);
            }
        }
        
        internal static string SynceErrorOnly1PortPerIfm {
            get {
                return ResourceManager.GetString("SynceErrorOnly1PortPerIfm", resourceCulture);
            }
        }
        
        internal static string SynceErrorOnly4PortPerNode {
            get {
                return ResourceManager.GetString("SynceErrorOnly4PortPerNode", resourceCulture);
            }
        }
        
        internal static string SyncEWizard {
            get {
                return ResourceManager.GetString("SyncEWizard", resourceCulture);
            }
        }
        
        internal static string SyncEWizardClearWTR {
            get {
                return ResourceManager.GetString("SyncEWizardClearWTR", resourceCulture);
            }
        }
        
        internal static string SyncEWizardClockPriority {
            get {
                return ResourceManager.GetString("SyncEWizardClockPriority", resourceCulture);
            }
        }
        
        internal static string SyncEWizardConfirmDisplayName {
            get {
                return ResourceManager.GetString("SyncEWizardConfirmDisplayName", resourceCulture);
            }
        }
        
        internal static string SyncEWizardLabelClearWTRFalse {
            get {
                return ResourceManager.GetString("SyncEWizardLabelClearWTRFalse", resourceCulture);
            }
        }
        
        internal static string SyncEWizardLabelClearWTRTrue {
            get {
                return ResourceManager.GetString("SyncEWizardLabelClearWTRTrue", resourceCulture);
            }
        }
        
        internal static string SyncEWizardLabelLockoutFalse {
            get {
                return ResourceManager.GetString("SyncEWizardLabelLockoutFalse", resourceCulture);
            }
        }
        
        internal static string SyncEWizardLabelLockoutTrue {
            get {
                return ResourceManager.GetString("SyncEWizardLabelLockoutTrue", resourceCulture);
            }
        }
        
        internal static string SyncEWizardLabelSsmEnabledFalse {
            get {
                return ResourceManager.GetString("SyncEWizardLabelSsmEnabledFalse", resourceCulture);
            }
        }
        
        internal static string SyncEWizardLabelSsmEnabledTrue {
            get {
                return ResourceManager.GetString("SyncEWizardLabelSsmEnabledTrue", resourceCulture);
            }
        }
        
        internal static string SyncEWizardLabelUsesPduFalse {
            get {
                return ResourceManager.GetString("SyncEWizardLabelUsesPduFalse", resourceCulture);
            }
        }
        
        internal static string SyncEWizardLabelUsesPduTrue {
            get {
                return ResourceManager.GetString("SyncEWizardLabelUsesPduTrue", resourceCulture);
            }
        }
        
        internal static string SyncEWizardLockout {
            get {
                return ResourceManager.GetString("SyncEWizardLockout", resourceCulture);
            }
        }
        
        internal static string SyncEWizardPort {
            get {
                return ResourceManager.GetString("SyncEWizardPort", resourceCulture);
            }
        }
        
        internal static string SyncEWizardPortNumber {
            get {
                return ResourceManager.GetString("SyncEWizardPortNumber", resourceCulture);
            }
        }
        
        internal static string SyncEWizardPortSelection {
            get {
                return ResourceManager.GetString("SyncEWizardPortSelection", resourceCulture);
            }
        }
        
        internal static string SyncEWizardPortSelectionDisplayName {
            get {
                return ResourceManager.GetString("SyncEWizardPortSelectionDisplayName", resourceCulture);
            }
        }
        
        internal static string SyncEWizardPropertiesDisplayName {
            get {
                return ResourceManager.GetString("SyncEWizardPropertiesDisplayName", resourceCulture);
            }
        }
        
        internal static string SyncEWizardProvisionedQL {
            get {
                return ResourceManager.GetString("SyncEWizardProvisionedQL", resourceCulture);
            }
        }
        
        internal static string SyncEWizardSlotNumber {
            get {
                return ResourceManager.GetString("SyncEWizardSlotNumber", resourceCulture);
            }
        }
        
        internal static string SyncEWizardSsmEnabled {
            get {
                return ResourceManager.GetString("SyncEWizardSsmEnabled", resourceCulture);
            }
        }
        
        internal static string SyncEWizardSwitchRequest {
            get {
                return ResourceManager.GetString("SyncEWizardSwitchRequest", resourceCulture);
            }
        }
        
        internal static string SyncEWizardUsesPdu {
            get {
                return ResourceManager.GetString("SyncEWizardUsesPdu", resourceCulture);
            }
        }
        
        internal static string Synchronous {
            get {
                return ResourceManager.GetString("Synchronous", resourceCulture);
            }
        }
        
        internal static string SyncSerialFullMode {
            get {
                return ResourceManager.GetString("SyncSerialFullMode", resourceCulture);
            }
        }
        
        internal static string SyncSerialOptimisedMode {
            get {
                return ResourceManager.GetString("SyncSerialOptimisedMode", resourceCulture);
            }
        }
        
        internal static string TdmService {
            get {
                return ResourceManager.GetString("TdmService", resourceCulture);
            }
        }
        
        internal static string TdmServiceWizard {
            get {
                return ResourceManager.GetString("TdmServiceWizard", resourceCulture);
            }
        }
        
        internal static string TitleConnectionWizardMPLSLabelSelection {
            get {
                return ResourceManager.GetString("TitleConnectionWizardMPLSLabelSelection", resourceCulture);
            }
        }
        
        internal static string TitleConnectionWizardProtectionParams {
            get {
                return ResourceManager.GetString("TitleConnectionWizardProtectionParams", resourceCulture);
            }
        }
        
        internal static string TitleConnectionWizardProtectionSetup {
            get {
                return ResourceManager.GetString("TitleConnectionWizardProtectionSetup", resourceCulture);
            }
        }
        
        internal static string TitleConnectionWizardQos {
            get {
                return ResourceManager.GetString("TitleConnectionWizardQos", resourceCulture);
            }
        }
        
        internal static string TitleConnectionWizardTopologyTypeSelection {
            get {
                return ResourceManager.GetString("TitleConnectionWizardTopologyTypeSelection", resourceCulture);
            }
        }
        
        internal static string TitleServiceWizardPseudoWireLabelSelection {
            get {
                return ResourceManager.GetString("TitleServiceWizardPseudoWireLabelSelection", resourceCulture);
            }
        }
        
        internal static string TitleServiceWizardVlanTagUntagSelection {
            get {
                return ResourceManager.GetString("TitleServiceWizardVlanTagUntagSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardAddressAssignments {
            get {
                return ResourceManager.GetString("TitleWizardAddressAssignments", resourceCulture);
            }
        }
        
        internal static string TitleWizardAssuranceSelectNodes {
            get {
                return ResourceManager.GetString("TitleWizardAssuranceSelectNodes", resourceCulture);
            }
        }
        
        internal static string TitleWizardBePortSelection {
            get {
                return ResourceManager.GetString("TitleWizardBePortSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardConfigMeasure {
            get {
                return ResourceManager.GetString("TitleWizardConfigMeasure", resourceCulture);
            }
        }
        
        internal static string TitleWizardCutLinkInsertNodeSelectLink {
            get {
                return ResourceManager.GetString("TitleWizardCutLinkInsertNodeSelectLink", resourceCulture);
            }
        }
        
        internal static string TitleWizardCutLinkInsertNodeSelectLspLabel {
            get {
                return ResourceManager.GetString("TitleWizardCutLinkInsertNodeSelectLspLabel", resourceCulture);
            }
        }
        
        internal static string TitleWizardCutLinkInsertNodeSelectModifyLspNodeLabel {
            get {
                return ResourceManager.GetString("TitleWizardCutLinkInsertNodeSelectModifyLspNodeLabel", resourceCulture);
            }
        }
        
        internal static string TitleWizardCutLinkInsertNodeSelectNode {
            get {
                return ResourceManager.GetString("TitleWizardCutLinkInsertNodeSelectNode", resourceCulture);
            }
        }
        
        internal static string TitleWizardCutLinkInsertNodeSelectPort {
            get {
                return ResourceManager.GetString("TitleWizardCutLinkInsertNodeSelectPort", resourceCulture);
            }
        }
        
        internal static string TitleWizardDhcpAddExcludeRanges {
            get {
                return ResourceManager.GetString("TitleWizardDhcpAddExcludeRanges", resourceCulture);
            }
        }
        
        internal static string TitleWizardDhcpAddOptions {
            get {
                return ResourceManager.GetString("TitleWizardDhcpAddOptions", resourceCulture);
            }
        }
        
        internal static string TitleWizardDhcpParameters {
            get {
                return ResourceManager.GetString("TitleWizardDhcpParameters", resourceCulture);
            }
        }
        
        internal static string TitleWizardDhcpPoolConfig {
            get {
                return ResourceManager.GetString("TitleWizardDhcpPoolConfig", resourceCulture);
            }
        }
        
        internal static string TitleWizardDhcpPoolOptions {
            get {
                return ResourceManager.GetString("TitleWizardDhcpPoolOptions", resourceCulture);
            }
        }
        
        internal static string TitleWizardGlueLinkLspLabel {
            get {
                return ResourceManager.GetString("TitleWizardGlueLinkLspLabel", resourceCulture);
            }
        }
        
        internal static string TitleWizardGlueLinkSelectLink {
            get {
                return ResourceManager.GetString("TitleWizardGlueLinkSelectLink", resourceCulture);
            }
        }
        
        internal static string TitleWizardGlueLinkSelectModifyLspNodeLabel {
            get {
                return ResourceManager.GetString("TitleWizardGlueLinkSelectModifyLspNodeLabel", resourceCulture);
            }
        }
        
        internal static string TitleWizardHitlessXtranSelection {
            get {
                return ResourceManager.GetString("TitleWizardHitlessXtranSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardIGMPPropsPage {
            get {
                return ResourceManager.GetString("TitleWizardIGMPPropsPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardIgmpSelectServicePage {
            get {
                return ResourceManager.GetString("TitleWizardIgmpSelectServicePage", resourceCulture);
            }
        }
        
        internal static string TitleWizardIMEventFilterSelection {
            get {
                return ResourceManager.GetString("TitleWizardIMEventFilterSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardIMNodeSelection {
            get {
                return ResourceManager.GetString("TitleWizardIMNodeSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardL3VlanSelection {
            get {
                return ResourceManager.GetString("TitleWizardL3VlanSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardLinkSelection {
            get {
                return ResourceManager.GetString("TitleWizardLinkSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardMacLimit {
            get {
                return ResourceManager.GetString("TitleWizardMacLimit", resourceCulture);
            }
        }
        
        internal static string TitleWizardMeasureTypeSelection {
            get {
                return ResourceManager.GetString("TitleWizardMeasureTypeSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardMstpConfigPage {
            get {
                return ResourceManager.GetString("TitleWizardMstpConfigPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardMstpModifyRegionPage {
            get {
                return ResourceManager.GetString("TitleWizardMstpModifyRegionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardNodeSelection {
            get {
                return ResourceManager.GetString("TitleWizardNodeSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardPortSelection {
            get {
                return ResourceManager.GetString("TitleWizardPortSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardPropertyWizardTypeSelection {
            get {
                return ResourceManager.GetString("TitleWizardPropertyWizardTypeSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardQosParams {
            get {
                return ResourceManager.GetString("TitleWizardQosParams", resourceCulture);
            }
        }
        
        internal static string TitleWizardQosQuestions {
            get {
                return ResourceManager.GetString("TitleWizardQosQuestions", resourceCulture);
            }
        }
        
        internal static string TitleWizardReportParameters {
            get {
                return ResourceManager.GetString("TitleWizardReportParameters", resourceCulture);
            }
        }
        
        internal static string TitleWizardReportTypeSelection {
            get {
                return ResourceManager.GetString("TitleWizardReportTypeSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardRingProtectionConfigRegionPage {
            get {
                return ResourceManager.GetString("TitleWizardRingProtectionConfigRegionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardRingProtectionPortCombinationPage {
            get {
                return ResourceManager.GetString("TitleWizardRingProtectionPortCombinationPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardRingProtectionPortSelectionPage {
            get {
                return ResourceManager.GetString("TitleWizardRingProtectionPortSelectionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardRingProtectionSelectRegionPage {
            get {
                return ResourceManager.GetString("TitleWizardRingProtectionSelectRegionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardRingProtectionSelectServicePage {
            get {
                return ResourceManager.GetString("TitleWizardRingProtectionSelectServicePage", resourceCulture);
            }
        }
        
        internal static string TitleWizardRingProtectionSelectVlanPage {
            get {
                return ResourceManager.GetString("TitleWizardRingProtectionSelectVlanPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardRingProtectionSelectVlanServicePage {
            get {
                return ResourceManager.GetString("TitleWizardRingProtectionSelectVlanServicePage", resourceCulture);
            }
        }
        
        internal static string TitleWizardRingSelection {
            get {
                return ResourceManager.GetString("TitleWizardRingSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardSelectMstpRegion {
            get {
                return ResourceManager.GetString("TitleWizardSelectMstpRegion", resourceCulture);
            }
        }
    }
}
