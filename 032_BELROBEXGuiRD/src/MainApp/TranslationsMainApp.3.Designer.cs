namespace BELROBEX.GuiRD.MainApp {
    internal partial class TranslationsMainApp {
        

        internal static string ECSwitchOverQuestionCaption {
            get {
                return ResourceManager.GetString("ECSwitchOverQuestionCaption", resourceCulture);
            }
        }
        
        internal static string ECSwitchOverQuestionText {
            get {
                return ResourceManager.GetString("ECSwitchOverQuestionText", resourceCulture);
            }
        }
        
        internal static string ECSwitchOverWarningCaption {
            get {
                return ResourceManager.GetString("ECSwitchOverWarningCaption", resourceCulture);
            }
        }
        
        internal static string ECSwitchOverWarningText {
            get {
                return ResourceManager.GetString("ECSwitchOverWarningText", resourceCulture);
            }
        }
        
        internal static string ECToolBoxGroupControllers {
            get {
                return ResourceManager.GetString("ECToolBoxGroupControllers", resourceCulture);
            }
        }
        
        internal static string ECToolBoxGroupIFM {
            get {
                return ResourceManager.GetString("ECToolBoxGroupIFM", resourceCulture);
            }
        }
        
        internal static string ECToolBoxGroupOthers {
            get {
                return ResourceManager.GetString("ECToolBoxGroupOthers", resourceCulture);
            }
        }
        internal static string eEthernet {
            get {
                return ResourceManager.GetString("eEthernet", resourceCulture);
            }
        }
        
        internal static string ElpsCurrentStateColumnHeader {
            get {
                return ResourceManager.GetString("ElpsCurrentStateColumnHeader", resourceCulture);
            }
        }
        
        internal static string ElpsStatusColumnHeader {
            get {
                return ResourceManager.GetString("ElpsStatusColumnHeader", resourceCulture);
            }
        }
        internal static string EN_GB {
            get {
                return ResourceManager.GetString("EN-GB", resourceCulture);
            }
        }
        
        internal static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        internal static string eOpticalLowSpeedSerial {
            get {
                return ResourceManager.GetString("eOpticalLowSpeedSerial", resourceCulture);
            }
        }
        
        internal static string ErrorCode {
            get {
                return ResourceManager.GetString("ErrorCode", resourceCulture);
            }
        }
        
        internal static string ErrorTitle {
            get {
                return ResourceManager.GetString("ErrorTitle", resourceCulture);
            }
        }
        
        internal static string eSerialEthernet {
            get {
                return ResourceManager.GetString("eSerialEthernet", resourceCulture);
            }
        }
        
        internal static string EtsBlockedPort {
            get {
                return ResourceManager.GetString("EtsBlockedPort", resourceCulture);
            }
        }
        
        internal static string EtsDeviceRole {
            get {
                return ResourceManager.GetString("EtsDeviceRole", resourceCulture);
            }
        }
        
        internal static string EtsRingID {
            get {
                return ResourceManager.GetString("EtsRingID", resourceCulture);
            }
        }
        
        internal static string EtsRingPortList1 {
            get {
                return ResourceManager.GetString("EtsRingPortList1", resourceCulture);
            }
        }
        
        internal static string EtsRingPortList2 {
            get {
                return ResourceManager.GetString("EtsRingPortList2", resourceCulture);
            }
        }
        
        internal static string EtsRingStateTransitionCount {
            get {
                return ResourceManager.GetString("EtsRingStateTransitionCount", resourceCulture);
            }
        }
        
        internal static string EtsRingStatus {
            get {
                return ResourceManager.GetString("EtsRingStatus", resourceCulture);
            }
        }
        
        internal static string EtsRmMac {
            get {
                return ResourceManager.GetString("EtsRmMac", resourceCulture);
            }
        }
        
        internal static string EtsRoleTransitionCount {
            get {
                return ResourceManager.GetString("EtsRoleTransitionCount", resourceCulture);
            }
        }
        
        internal static string EventVMWriteAlarmLogQuestion {
            get {
                return ResourceManager.GetString("EventVMWriteAlarmLogQuestion", resourceCulture);
            }
        }
        
        internal static string EventVMWriteAlarmLogQuestionText {
            get {
                return ResourceManager.GetString("EventVMWriteAlarmLogQuestionText", resourceCulture);
            }
        }
        
        internal static string eVoiceService {
            get {
                return ResourceManager.GetString("eVoiceService", resourceCulture);
            }
        }
        
        internal static string ExitWithNoSaving {
            get {
                return ResourceManager.GetString("ExitWithNoSaving", resourceCulture);
            }
        }
        
        internal static string ExitWithSaving {
            get {
                return ResourceManager.GetString("ExitWithSaving", resourceCulture);
            }
        }
        
        internal static string ExpandCollapseDevicesContent {
            get {
                return ResourceManager.GetString("ExpandCollapseDevicesContent", resourceCulture);
            }
        }
        
        internal static string ExpandCollapseDevicesTooltip {
            get {
                return ResourceManager.GetString("ExpandCollapseDevicesTooltip", resourceCulture);
            }
        }
        
        internal static string False {
            get {
                return ResourceManager.GetString("False", resourceCulture);
            }
        }
        
        internal static string FileSizeTooBig {
            get {
                return ResourceManager.GetString("FileSizeTooBig", resourceCulture);
            }
        }
        
        internal static string FileSizeTooBigTitle {
            get {
                return ResourceManager.GetString("FileSizeTooBigTitle", resourceCulture);
            }
        }
        
        internal static string ForcedSwitchOversColumnHeader {
            get {
                return ResourceManager.GetString("ForcedSwitchOversColumnHeader", resourceCulture);
            }
        }
        
        internal static string ForceSwitch {
            get {
                return ResourceManager.GetString("ForceSwitch", resourceCulture);
            }
        }
        
        internal static string GraphBackgroundContent {
            get {
                return ResourceManager.GetString("GraphBackgroundContent", resourceCulture);
            }
        }
        
        internal static string GraphBackgroundTooltip {
            get {
                return ResourceManager.GetString("GraphBackgroundTooltip", resourceCulture);
            }
        }
        
        internal static string GraphCircleLayoutContent {
            get {
                return ResourceManager.GetString("GraphCircleLayoutContent", resourceCulture);
            }
        }
        
        internal static string GraphCircleLayoutTooltip {
            get {
                return ResourceManager.GetString("GraphCircleLayoutTooltip", resourceCulture);
            }
        }
        
        internal static string GraphDefaultLayoutTitle {
            get {
                return ResourceManager.GetString("GraphDefaultLayoutTitle", resourceCulture);
            }
        }
        
        internal static string GraphDefaultViewContent {
            get {
                return ResourceManager.GetString("GraphDefaultViewContent", resourceCulture);
            }
        }
        
        internal static string GraphDefaultViewTooltip {
            get {
                return ResourceManager.GetString("GraphDefaultViewTooltip", resourceCulture);
            }
        }
        
        internal static string GraphDirectEdgeLayoutContent {
            get {
                return ResourceManager.GetString("GraphDirectEdgeLayoutContent", resourceCulture);
            }
        }
        
        internal static string GraphDirectEdgeLayoutTooltip {
            get {
                return ResourceManager.GetString("GraphDirectEdgeLayoutTooltip", resourceCulture);
            }
        }
        
        internal static string GraphEditContent {
            get {
                return ResourceManager.GetString("GraphEditContent", resourceCulture);
            }
        }
        
        internal static string GraphEditTooltip {
            get {
                return ResourceManager.GetString("GraphEditTooltip", resourceCulture);
            }
        }
        
        internal static string GraphExtendSelectionTooltip {
            get {
                return ResourceManager.GetString("GraphExtendSelectionTooltip", resourceCulture);
            }
        }
        
        internal static string GraphFitTooltip {
            get {
                return ResourceManager.GetString("GraphFitTooltip", resourceCulture);
            }
        }
        
        internal static string GraphGoToParentLayoutTooltip {
            get {
                return ResourceManager.GetString("GraphGoToParentLayoutTooltip", resourceCulture);
            }
        }
        
        internal static string GraphHierarchyNodesLayoutContent {
            get {
                return ResourceManager.GetString("GraphHierarchyNodesLayoutContent", resourceCulture);
            }
        }
        
        internal static string GraphHierarchyNodesLayoutTooltip {
            get {
                return ResourceManager.GetString("GraphHierarchyNodesLayoutTooltip", resourceCulture);
            }
        }
        
        internal static string GraphLabelLayoutContent {
            get {
                return ResourceManager.GetString("GraphLabelLayoutContent", resourceCulture);
            }
        }
        
        internal static string GraphLabelLayoutTooltip {
            get {
                return ResourceManager.GetString("GraphLabelLayoutTooltip", resourceCulture);
            }
        }
        
        internal static string GraphLayoutContent {
            get {
                return ResourceManager.GetString("GraphLayoutContent", resourceCulture);
            }
        }
        
        internal static string GraphLayoutMenuTooltip {
            get {
                return ResourceManager.GetString("GraphLayoutMenuTooltip", resourceCulture);
            }
        }
        
        internal static string GraphLayoutTooltip {
            get {
                return ResourceManager.GetString("GraphLayoutTooltip", resourceCulture);
            }
        }
        
        internal static string GraphOrganicEdgeLayoutContent {
            get {
                return ResourceManager.GetString("GraphOrganicEdgeLayoutContent", resourceCulture);
            }
        }
        
        internal static string GraphOrganicEdgeLayoutTooltip {
            get {
                return ResourceManager.GetString("GraphOrganicEdgeLayoutTooltip", resourceCulture);
            }
        }
        
        internal static string GraphOrganicLayoutContent {
            get {
                return ResourceManager.GetString("GraphOrganicLayoutContent", resourceCulture);
            }
        }
        
        internal static string GraphOrganicLayoutTooltip {
            get {
                return ResourceManager.GetString("GraphOrganicLayoutTooltip", resourceCulture);
            }
        }
        
        internal static string GraphOrthoEdgeLayoutContent {
            get {
                return ResourceManager.GetString("GraphOrthoEdgeLayoutContent", resourceCulture);
            }
        }
        
        internal static string GraphOrthoEdgeLayoutTooltip {
            get {
                return ResourceManager.GetString("GraphOrthoEdgeLayoutTooltip", resourceCulture);
            }
        }
        
        internal static string GraphOrthoLayoutContent {
            get {
                return ResourceManager.GetString("GraphOrthoLayoutContent", resourceCulture);
            }
        }
        
        internal static string GraphOrthoLayoutTooltip {
            get {
                return ResourceManager.GetString("GraphOrthoLayoutTooltip", resourceCulture);
            }
        }
        
        internal static string GraphParallelEdgeLayoutContent {
            get {
                return ResourceManager.GetString("GraphParallelEdgeLayoutContent", resourceCulture);
            }
        }
        
        internal static string GraphParallelEdgeLayoutTooltip {
            get {
                return ResourceManager.GetString("GraphParallelEdgeLayoutTooltip", resourceCulture);
            }
        }
        
        internal static string GraphSelectionContent {
            get {
                return ResourceManager.GetString("GraphSelectionContent", resourceCulture);
            }
        }
        
        internal static string GraphSelectionTooltip {
            get {
                return ResourceManager.GetString("GraphSelectionTooltip", resourceCulture);
            }
        }
        
        internal static string GraphViewContent {
            get {
                return ResourceManager.GetString("GraphViewContent", resourceCulture);
            }
        }
        
        internal static string GraphViewTooltip {
            get {
                return ResourceManager.GetString("GraphViewTooltip", resourceCulture);
            }
        }
        
        internal static string GraphZoomInTooltip {
            get {
                return ResourceManager.GetString("GraphZoomInTooltip", resourceCulture);
            }
        }
        
        internal static string GraphZoomOutTooltip {
            get {
                return ResourceManager.GetString("GraphZoomOutTooltip", resourceCulture);
            }
        }
        
        internal static string GroupModified {
            get {
                return ResourceManager.GetString("GroupModified", resourceCulture);
            }
        }
        
        internal static string GuiBlockedLoadMessage {
            get {
                return ResourceManager.GetString("GuiBlockedLoadMessage", resourceCulture);
            }
        }
        
        internal static string GuiBlockedLoadTitle {
            get {
                return ResourceManager.GetString("GuiBlockedLoadTitle", resourceCulture);
            }
        }
        
        internal static string HelpManualNameColumnHeader {
            get {
                return ResourceManager.GetString("HelpManualNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string HelpNoPdfFilesDir {
            get {
                return ResourceManager.GetString("HelpNoPdfFilesDir", resourceCulture);
            }
        }
        
        internal static string HelpNoPdfFilesDirTitle {
            get {
                return ResourceManager.GetString("HelpNoPdfFilesDirTitle", resourceCulture);
            }
        }
        
        internal static string HelpNoPdfFilesFound {
            get {
                return ResourceManager.GetString("HelpNoPdfFilesFound", resourceCulture);
            }
        }
        
        internal static string HelpNoPdfFilesFoundTitle {
            get {
                return ResourceManager.GetString("HelpNoPdfFilesFoundTitle", resourceCulture);
            }
        }
        
        internal static string HmConfigOperState {
            get {
                return ResourceManager.GetString("HmConfigOperState", resourceCulture);
            }
        }
        
        internal static string HmExpectedRole {
            get {
                return ResourceManager.GetString("HmExpectedRole", resourceCulture);
            }
        }
        
        internal static string HmMRMRealRingState {
            get {
                return ResourceManager.GetString("HmMRMRealRingState", resourceCulture);
            }
        }
        
        internal static string HmMRMRealRoleState {
            get {
                return ResourceManager.GetString("HmMRMRealRoleState", resourceCulture);
            }
        }
        
        internal static string HmMRMRecoveryDelay {
            get {
                return ResourceManager.GetString("HmMRMRecoveryDelay", resourceCulture);
            }
        }
        
        internal static string HmRedOperState {
            get {
                return ResourceManager.GetString("HmRedOperState", resourceCulture);
            }
        }
        
        internal static string HmRingID {
            get {
                return ResourceManager.GetString("HmRingID", resourceCulture);
            }
        }
        
        internal static string HmRingport1IfIndex {
            get {
                return ResourceManager.GetString("HmRingport1IfIndex", resourceCulture);
            }
        }
        
        internal static string HmRingport1OperState {
            get {
                return ResourceManager.GetString("HmRingport1OperState", resourceCulture);
            }
        }
        
        internal static string HmRingport2IfIndex {
            get {
                return ResourceManager.GetString("HmRingport2IfIndex", resourceCulture);
            }
        }
        
        internal static string HmRingport2OperState {
            get {
                return ResourceManager.GetString("HmRingport2OperState", resourceCulture);
            }
        }
        
        internal static string HmVlanID {
            get {
                return ResourceManager.GetString("HmVlanID", resourceCulture);
            }
        }
        
        internal static string IgmpCardStaticsPropertiesTableContent {
            get {
                return ResourceManager.GetString("IgmpCardStaticsPropertiesTableContent", resourceCulture);
            }
        }
        
        internal static string IgmpGrpSpecificQryIntervalColumnHeader {
            get {
                return ResourceManager.GetString("IgmpGrpSpecificQryIntervalColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpIgmpVersionColumnHeader {
            get {
                return ResourceManager.GetString("IgmpIgmpVersionColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpInstancePropertiesTableContent {
            get {
                return ResourceManager.GetString("IgmpInstancePropertiesTableContent", resourceCulture);
            }
        }
        
        internal static string IgmpLeaveStatusColumnHeader {
            get {
                return ResourceManager.GetString("IgmpLeaveStatusColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpMaxResponseTimeColumnHeader {
            get {
                return ResourceManager.GetString("IgmpMaxResponseTimeColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpPropsContent {
            get {
                return ResourceManager.GetString("IgmpPropsContent", resourceCulture);
            }
        }
        
        internal static string IgmpQryIntervalColumnHeader {
            get {
                return ResourceManager.GetString("IgmpQryIntervalColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpRobustnessColumnHeader {
            get {
                return ResourceManager.GetString("IgmpRobustnessColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpRxGenQryColumnHeader {
            get {
                return ResourceManager.GetString("IgmpRxGenQryColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpRxGrpQryColumnHeader {
            get {
                return ResourceManager.GetString("IgmpRxGrpQryColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpRxGrpSrcQryColumnHeader {
            get {
                return ResourceManager.GetString("IgmpRxGrpSrcQryColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpRxV1V2QryColumnHeader {
            get {
                return ResourceManager.GetString("IgmpRxV1V2QryColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpRxV3ReportsColumnHeader {
            get {
                return ResourceManager.GetString("IgmpRxV3ReportsColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSelectedVrfsContent {
            get {
                return ResourceManager.GetString("IgmpSelectedVrfsContent", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingActiveGroupsColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingActiveGroupsColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingActiveJoinsColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingActiveJoinsColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingDroppedPkgsColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingDroppedPkgsColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingGroupAddressColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingGroupAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingMulticastFwdEntriesTableContent {
            get {
                return ResourceManager.GetString("IgmpSnoopingMulticastFwdEntriesTableContent", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingPortColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingPortColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingRxAsmLeavesColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingRxAsmLeavesColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingRxAsmRepsColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingRxAsmRepsColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingRxGenQryColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingRxGenQryColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingRxGrpQryColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingRxGrpQryColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingRxGrpSrcQryColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingRxGrpSrcQryColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingRxSsmAllowMsgsColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingRxSsmAllowMsgsColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingRxSsmBlockMsgsColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingRxSsmBlockMsgsColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingRxSsmRepsColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingRxSsmRepsColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingSourceColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingSourceColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingTxAsmLeavesColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingTxAsmLeavesColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingTxAsmRepsColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingTxAsmRepsColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingTxGenQryColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingTxGenQryColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingTxGrpQryColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingTxGrpQryColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingTxGrpSrcQryColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingTxGrpSrcQryColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingTxSsmRepsColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingTxSsmRepsColumnHeader", resourceCulture);
            }
        }
        
        internal static string IGMPSnoopingType {
            get {
                return ResourceManager.GetString("IGMPSnoopingType", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingUnsuccessJoinsColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingUnsuccessJoinsColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpSnoopingVlanIdColumnHeader {
            get {
                return ResourceManager.GetString("IgmpSnoopingVlanIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpTxGenQryColumnHeader {
            get {
                return ResourceManager.GetString("IgmpTxGenQryColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpTxGrpQryColumnHeader {
            get {
                return ResourceManager.GetString("IgmpTxGrpQryColumnHeader", resourceCulture);
            }
        }
        
        internal static string IgmpTxGrpSrcQryColumnHeader {
            get {
                return ResourceManager.GetString("IgmpTxGrpSrcQryColumnHeader", resourceCulture);
            }
        }
        
        internal static string IGMPType {
            get {
                return ResourceManager.GetString("IGMPType", resourceCulture);
            }
        }
        
        internal static string IllegalCharInPassword {
            get {
                return ResourceManager.GetString("IllegalCharInPassword", resourceCulture);
            }
        }
        
        internal static string IMCreateReportContent {
            get {
                return ResourceManager.GetString("IMCreateReportContent", resourceCulture);
            }
        }
        
        internal static string IMCreateReportTooltip {
            get {
                return ResourceManager.GetString("IMCreateReportTooltip", resourceCulture);
            }
        }
        
        internal static string IMCreateScheduledReportContent {
            get {
                return ResourceManager.GetString("IMCreateScheduledReportContent", resourceCulture);
            }
        }
        
        internal static string IMDeleteReport {
            get {
                return ResourceManager.GetString("IMDeleteReport", resourceCulture);
            }
        }
        
        internal static string IMDeleteReportFiles {
            get {
                return ResourceManager.GetString("IMDeleteReportFiles", resourceCulture);
            }
        }
        
        internal static string IMDeleteReportFilesTooltip {
            get {
                return ResourceManager.GetString("IMDeleteReportFilesTooltip", resourceCulture);
            }
        }
        
        internal static string IMDeleteReportTooltip {
            get {
                return ResourceManager.GetString("IMDeleteReportTooltip", resourceCulture);
            }
        }
        
        internal static string IMDeviceColumnHeader {
            get {
                return ResourceManager.GetString("IMDeviceColumnHeader", resourceCulture);
            }
        }
        
        internal static string IMDownloadReportFile {
            get {
                return ResourceManager.GetString("IMDownloadReportFile", resourceCulture);
            }
        }
        
        internal static string IMDownloadReportFileTooltip {
            get {
                return ResourceManager.GetString("IMDownloadReportFileTooltip", resourceCulture);
            }
        }
        
        internal static string IMGenericProps {
            get {
                return ResourceManager.GetString("IMGenericProps", resourceCulture);
            }
        }
        
        internal static string IMRefreshReportFilesList {
            get {
                return ResourceManager.GetString("IMRefreshReportFilesList", resourceCulture);
            }
        }
        
        internal static string IMRefreshReportFilesListTooltip {
            get {
                return ResourceManager.GetString("IMRefreshReportFilesListTooltip", resourceCulture);
            }
        }
        
        internal static string IMReportScheduledColumnHeader {
            get {
                return ResourceManager.GetString("IMReportScheduledColumnHeader", resourceCulture);
            }
        }
        
        internal static string IMReportStatusColumnHeader {
            get {
                return ResourceManager.GetString("IMReportStatusColumnHeader", resourceCulture);
            }
        }
        
        internal static string IMScheduleReport {
            get {
                return ResourceManager.GetString("IMScheduleReport", resourceCulture);
            }
        }
        
        internal static string IMScheduleReportTooltip {
            get {
                return ResourceManager.GetString("IMScheduleReportTooltip", resourceCulture);
            }
        }
        
        internal static string IMSchedulingProps {
            get {
                return ResourceManager.GetString("IMSchedulingProps", resourceCulture);
            }
        }
        
        internal static string IMSelectReportFile {
            get {
                return ResourceManager.GetString("IMSelectReportFile", resourceCulture);
            }
        }
        
        internal static string IMSelectReportFileTooltip {
            get {
                return ResourceManager.GetString("IMSelectReportFileTooltip", resourceCulture);
            }
        }
        
        internal static string IMServicesColumnHeader {
            get {
                return ResourceManager.GetString("IMServicesColumnHeader", resourceCulture);
            }
        }
        
        internal static string IMSpecificProps {
            get {
                return ResourceManager.GetString("IMSpecificProps", resourceCulture);
            }
        }
        
        internal static string IMStartReportContent {
            get {
                return ResourceManager.GetString("IMStartReportContent", resourceCulture);
            }
        }
        
        internal static string IMStartReportTooltip {
            get {
                return ResourceManager.GetString("IMStartReportTooltip", resourceCulture);
            }
        }
        
        internal static string IMTunnelsColumnHeader {
            get {
                return ResourceManager.GetString("IMTunnelsColumnHeader", resourceCulture);
            }
        }
        
        internal static string IMUnScheduleReport {
            get {
                return ResourceManager.GetString("IMUnScheduleReport", resourceCulture);
            }
        }
        
        internal static string IMUnScheduleReportTooltip {
            get {
                return ResourceManager.GetString("IMUnScheduleReportTooltip", resourceCulture);
            }
        }
        
        internal static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        internal static string InsertManualEvent {
            get {
                return ResourceManager.GetString("InsertManualEvent", resourceCulture);
            }
        }
        
        internal static string Internal {
            get {
                return ResourceManager.GetString("Internal", resourceCulture);
            }
        }
        
        internal static string InternalLoopback {
            get {
                return ResourceManager.GetString("InternalLoopback", resourceCulture);
            }
        }
        
        internal static string Invalid {
            get {
                return ResourceManager.GetString("Invalid", resourceCulture);
            }
        }
        
        internal static string InvalidFile {
            get {
                return ResourceManager.GetString("InvalidFile", resourceCulture);
            }
        }
        
        internal static string InvalidFileTitle {
            get {
                return ResourceManager.GetString("InvalidFileTitle", resourceCulture);
            }
        }
        
        internal static string InventoryCreateReport {
            get {
                return ResourceManager.GetString("InventoryCreateReport", resourceCulture);
            }
        }
        
        internal static string InventoryDeleteReport {
            get {
                return ResourceManager.GetString("InventoryDeleteReport", resourceCulture);
            }
        }
        
        internal static string InventoryDownloadSuccess {
            get {
                return ResourceManager.GetString("InventoryDownloadSuccess", resourceCulture);
            }
        }
        
        internal static string InventoryInvalidTimeConfig {
            get {
                return ResourceManager.GetString("InventoryInvalidTimeConfig", resourceCulture);
            }
        }
        
        internal static string InventoryNoTemplateFilesFound {
            get {
                return ResourceManager.GetString("InventoryNoTemplateFilesFound", resourceCulture);
            }
        }
        
        internal static string InventoryQuestionDeleteCreatedReports {
            get {
                return ResourceManager.GetString("InventoryQuestionDeleteCreatedReports", resourceCulture);
            }
        }
        
        internal static string InventoryQuestionDeleteReportFiles {
            get {
                return ResourceManager.GetString("InventoryQuestionDeleteReportFiles", resourceCulture);
            }
        }
        
        internal static string InventoryScheduleReport {
            get {
                return ResourceManager.GetString("InventoryScheduleReport", resourceCulture);
            }
        }
        
        internal static string InventoryTitleCreateReport {
            get {
                return ResourceManager.GetString("InventoryTitleCreateReport", resourceCulture);
            }
        }
        
        internal static string InventoryTitleDeleteCreatedReports {
            get {
                return ResourceManager.GetString("InventoryTitleDeleteCreatedReports", resourceCulture);
            }
        }
        
        internal static string InventoryTitleDeleteReport {
            get {
                return ResourceManager.GetString("InventoryTitleDeleteReport", resourceCulture);
            }
        }
        
        internal static string InventoryTitleDeleteReportFiles {
            get {
                return ResourceManager.GetString("InventoryTitleDeleteReportFiles", resourceCulture);
            }
        }
        
        internal static string InventoryTitleDownloadSuccess {
            get {
                return ResourceManager.GetString("InventoryTitleDownloadSuccess", resourceCulture);
            }
        }
        
        internal static string InventoryTitleScheduleReport {
            get {
                return ResourceManager.GetString("InventoryTitleScheduleReport", resourceCulture);
            }
        }
        
        internal static string InventoryTitleUnScheduleReport {
            get {
                return ResourceManager.GetString("InventoryTitleUnScheduleReport", resourceCulture);
            }
        }
        
        internal static string InventoryUnScheduleReport {
            get {
                return ResourceManager.GetString("InventoryUnScheduleReport", resourceCulture);
            }
        }
        
        internal static string IpAclDeny {
            get {
                return ResourceManager.GetString("IpAclDeny", resourceCulture);
            }
        }
        
        internal static string IpAclPermit {
            get {
                return ResourceManager.GetString("IpAclPermit", resourceCulture);
            }
        }
        
        internal static string IPACLType {
            get {
                return ResourceManager.GetString("IPACLType", resourceCulture);
            }
        }
        
        internal static string LabelLargeNetworkMonitorLicenseExeeded {
            get {
                return ResourceManager.GetString("LabelLargeNetworkMonitorLicenseExeeded", resourceCulture);
            }
        }
        
        internal static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        internal static string LinkDetailGraphHQosPriority {
            get {
                return ResourceManager.GetString("LinkDetailGraphHQosPriority", resourceCulture);
            }
        }
        
        internal static string LinkDetailGraphHQosPriorityShort {
            get {
                return ResourceManager.GetString("LinkDetailGraphHQosPriorityShort", resourceCulture);
            }
        }
        
        internal static string LinkDetailGraphPriority {
            get {
                return ResourceManager.GetString("LinkDetailGraphPriority", resourceCulture);
            }
        }
        
        internal static string LinkDetailGraphPriorityShort {
            get {
                return ResourceManager.GetString("LinkDetailGraphPriorityShort", resourceCulture);
            }
        }
        
        internal static string LmDmDelayAverage {
            get {
                return ResourceManager.GetString("LmDmDelayAverage", resourceCulture);
            }
        }
        
        internal static string LmDmDelayMaximum {
            get {
                return ResourceManager.GetString("LmDmDelayMaximum", resourceCulture);
            }
        }
        
        internal static string LmDmDelayMinimum {
            get {
                return ResourceManager.GetString("LmDmDelayMinimum", resourceCulture);
            }
        }
        
        internal static string LmDmDestNode {
            get {
                return ResourceManager.GetString("LmDmDestNode", resourceCulture);
            }
        }
    }
}
