namespace BELROBEX.GuiRD.Properties {
    internal partial class Resources {
        
        internal static string SystemTemperatureInfoProperty {
            get {
                return ResourceManager.GetString("SystemTemperatureInfoProperty", resourceCulture);
            }
        }
        
        internal static string SysUsr {
            get {
                return ResourceManager.GetString("SysUsr", resourceCulture);
            }
        }
        
        internal static string TdmServiceWizard {
            get {
                return ResourceManager.GetString("TdmServiceWizard", resourceCulture);
            }
        }
        
        internal static string tenGB {
            get {
                return ResourceManager.GetString("tenGB", resourceCulture);
            }
        }
        
        internal static string tenMBPS {
            get {
                return ResourceManager.GetString("tenMBPS", resourceCulture);
            }
        }
        
        internal static string testing {
            get {
                return ResourceManager.GetString("testing", resourceCulture);
            }
        }
        
        internal static string TESTLOOPBACKCOUNTERS {
            get {
                return ResourceManager.GetString("TESTLOOPBACKCOUNTERS", resourceCulture);
            }
        }
        
        internal static string TextColumnHeader {
            get {
                return ResourceManager.GetString("TextColumnHeader", resourceCulture);
            }
        }
        
        internal static string TimeSpanConvert {
            get {
                return ResourceManager.GetString("TimeSpanConvert", resourceCulture);
            }
        }
        
        internal static string TimestampColumnHeader {
            get {
                return ResourceManager.GetString("TimestampColumnHeader", resourceCulture);
            }
        }
        
        internal static string TitleAbout {
            get {
                return ResourceManager.GetString("TitleAbout", resourceCulture);
            }
        }
        
        internal static string TitleAboutUserManagement {
            get {
                return ResourceManager.GetString("TitleAboutUserManagement", resourceCulture);
            }
        }
        
        internal static string TitleActionCreate {
            get {
                return ResourceManager.GetString("TitleActionCreate", resourceCulture);
            }
        }
        
        internal static string TitleActionFailed {
            get {
                return ResourceManager.GetString("TitleActionFailed", resourceCulture);
            }
        }
        
        internal static string TitleActionModify {
            get {
                return ResourceManager.GetString("TitleActionModify", resourceCulture);
            }
        }
        
        internal static string TitleActionResultFailed {
            get {
                return ResourceManager.GetString("TitleActionResultFailed", resourceCulture);
            }
        }
        
        internal static string TitleActionResultWarning {
            get {
                return ResourceManager.GetString("TitleActionResultWarning", resourceCulture);
            }
        }
        
        internal static string TitleActionRule {
            get {
                return ResourceManager.GetString("TitleActionRule", resourceCulture);
            }
        }
        
        internal static string TitleApplyRevertProperties {
            get {
                return ResourceManager.GetString("TitleApplyRevertProperties", resourceCulture);
            }
        }
        
        internal static string TitleClear {
            get {
                return ResourceManager.GetString("TitleClear", resourceCulture);
            }
        }
        
        internal static string TitleClearVlanRouting {
            get {
                return ResourceManager.GetString("TitleClearVlanRouting", resourceCulture);
            }
        }
        
        internal static string TitleCliCommandPage {
            get {
                return ResourceManager.GetString("TitleCliCommandPage", resourceCulture);
            }
        }
        
        internal static string TitleCreateNetwork {
            get {
                return ResourceManager.GetString("TitleCreateNetwork", resourceCulture);
            }
        }
        
        internal static string TitleDebugWindow {
            get {
                return ResourceManager.GetString("TitleDebugWindow", resourceCulture);
            }
        }
        
        internal static string TitleDelete {
            get {
                return ResourceManager.GetString("TitleDelete", resourceCulture);
            }
        }
        
        internal static string TitleElanWindow {
            get {
                return ResourceManager.GetString("TitleElanWindow", resourceCulture);
            }
        }
        
        internal static string TitleLayer3PrefixView {
            get {
                return ResourceManager.GetString("TitleLayer3PrefixView", resourceCulture);
            }
        }
        
        internal static string TitleLicense {
            get {
                return ResourceManager.GetString("TitleLicense", resourceCulture);
            }
        }
        
        internal static string TitleLoadElement {
            get {
                return ResourceManager.GetString("TitleLoadElement", resourceCulture);
            }
        }
        
        internal static string TitleLoadNetwork {
            get {
                return ResourceManager.GetString("TitleLoadNetwork", resourceCulture);
            }
        }
        
        internal static string TitleLogWindow {
            get {
                return ResourceManager.GetString("TitleLogWindow", resourceCulture);
            }
        }
        
        internal static string TitleNodeViewWindow {
            get {
                return ResourceManager.GetString("TitleNodeViewWindow", resourceCulture);
            }
        }
        
        internal static string TitleNodeWindow {
            get {
                return ResourceManager.GetString("TitleNodeWindow", resourceCulture);
            }
        }
        
        internal static string TitleOSPFWizardAreaConfigurationPage {
            get {
                return ResourceManager.GetString("TitleOSPFWizardAreaConfigurationPage", resourceCulture);
            }
        }
        
        internal static string TitleOSPFWizardASConfigurationPage {
            get {
                return ResourceManager.GetString("TitleOSPFWizardASConfigurationPage", resourceCulture);
            }
        }
        
        internal static string TitleOSPFWizardInterfaceConfigurationPage {
            get {
                return ResourceManager.GetString("TitleOSPFWizardInterfaceConfigurationPage", resourceCulture);
            }
        }
        
        internal static string TitleOSPFWizardRangeAndSummaryConfigurationPage {
            get {
                return ResourceManager.GetString("TitleOSPFWizardRangeAndSummaryConfigurationPage", resourceCulture);
            }
        }
        
        internal static string TitleOSPFWizardVRFConfigurationPage {
            get {
                return ResourceManager.GetString("TitleOSPFWizardVRFConfigurationPage", resourceCulture);
            }
        }
        
        internal static string TitleOtherWindow {
            get {
                return ResourceManager.GetString("TitleOtherWindow", resourceCulture);
            }
        }
        
        internal static string TitlePrefixMonitor {
            get {
                return ResourceManager.GetString("TitlePrefixMonitor", resourceCulture);
            }
        }
        
        internal static string TitlePrefixNodeInfo {
            get {
                return ResourceManager.GetString("TitlePrefixNodeInfo", resourceCulture);
            }
        }
        
        internal static string TitlePrefixView {
            get {
                return ResourceManager.GetString("TitlePrefixView", resourceCulture);
            }
        }
        
        internal static string TitlePropertiesWindow {
            get {
                return ResourceManager.GetString("TitlePropertiesWindow", resourceCulture);
            }
        }
        
        internal static string TitlePropertyChangeWarning {
            get {
                return ResourceManager.GetString("TitlePropertyChangeWarning", resourceCulture);
            }
        }
        
        internal static string TitlePropLanWindow {
            get {
                return ResourceManager.GetString("TitlePropLanWindow", resourceCulture);
            }
        }
        
        internal static string TitlePropNodeWindow {
            get {
                return ResourceManager.GetString("TitlePropNodeWindow", resourceCulture);
            }
        }
        
        internal static string TitleProtocolL3Window {
            get {
                return ResourceManager.GetString("TitleProtocolL3Window", resourceCulture);
            }
        }
        
        internal static string TitleProtocolWindow {
            get {
                return ResourceManager.GetString("TitleProtocolWindow", resourceCulture);
            }
        }
        
        internal static string TitleReboot {
            get {
                return ResourceManager.GetString("TitleReboot", resourceCulture);
            }
        }
        
        internal static string TitleSave {
            get {
                return ResourceManager.GetString("TitleSave", resourceCulture);
            }
        }
        
        internal static string TitleViewWindow {
            get {
                return ResourceManager.GetString("TitleViewWindow", resourceCulture);
            }
        }
        
        internal static string TitleVlanWindow {
            get {
                return ResourceManager.GetString("TitleVlanWindow", resourceCulture);
            }
        }
        
        internal static string TitleVrfWindow {
            get {
                return ResourceManager.GetString("TitleVrfWindow", resourceCulture);
            }
        }
        
        internal static string TitleWizardACLNodeSelectionPage {
            get {
                return ResourceManager.GetString("TitleWizardACLNodeSelectionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardAclVlanSelectionPage {
            get {
                return ResourceManager.GetString("TitleWizardAclVlanSelectionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardConfigurationPage {
            get {
                return ResourceManager.GetString("TitleWizardConfigurationPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardCreatePage {
            get {
                return ResourceManager.GetString("TitleWizardCreatePage", resourceCulture);
            }
        }
        
        internal static string TitleWizardCreatePortMirroringPage {
            get {
                return ResourceManager.GetString("TitleWizardCreatePortMirroringPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardIGMPPropsPage {
            get {
                return ResourceManager.GetString("TitleWizardIGMPPropsPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardIgmpSelectVlanPage {
            get {
                return ResourceManager.GetString("TitleWizardIgmpSelectVlanPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardIgmpSelectVrfPage {
            get {
                return ResourceManager.GetString("TitleWizardIgmpSelectVrfPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardIGMPSnoopingSelectVlanPage {
            get {
                return ResourceManager.GetString("TitleWizardIGMPSnoopingSelectVlanPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardIGMPSnoopingVlanPropsPage {
            get {
                return ResourceManager.GetString("TitleWizardIGMPSnoopingVlanPropsPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardInfoPage {
            get {
                return ResourceManager.GetString("TitleWizardInfoPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardLoadPage {
            get {
                return ResourceManager.GetString("TitleWizardLoadPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardMirroringSourcePortSelectionPage {
            get {
                return ResourceManager.GetString("TitleWizardMirroringSourcePortSelectionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardModifyPage {
            get {
                return ResourceManager.GetString("TitleWizardModifyPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardMstpRequiredPage {
            get {
                return ResourceManager.GetString("TitleWizardMstpRequiredPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardOSPFVrfSelectionPage {
            get {
                return ResourceManager.GetString("TitleWizardOSPFVrfSelectionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardPimAddRvPointRanges {
            get {
                return ResourceManager.GetString("TitleWizardPimAddRvPointRanges", resourceCulture);
            }
        }
        
        internal static string TitleWizardPimBootstrapSelectionPage {
            get {
                return ResourceManager.GetString("TitleWizardPimBootstrapSelectionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardPimConfigBootstrapPage {
            get {
                return ResourceManager.GetString("TitleWizardPimConfigBootstrapPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardPimConfigInterfacesPage {
            get {
                return ResourceManager.GetString("TitleWizardPimConfigInterfacesPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardPimConfigRendezvousPointPage {
            get {
                return ResourceManager.GetString("TitleWizardPimConfigRendezvousPointPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardPimInterfaceSelectionPage {
            get {
                return ResourceManager.GetString("TitleWizardPimInterfaceSelectionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardPimRendezvousPointSelectionPage {
            get {
                return ResourceManager.GetString("TitleWizardPimRendezvousPointSelectionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardPimRpRangePage {
            get {
                return ResourceManager.GetString("TitleWizardPimRpRangePage", resourceCulture);
            }
        }
        
        internal static string TitleWizardPropsPage {
            get {
                return ResourceManager.GetString("TitleWizardPropsPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardRelayPage {
            get {
                return ResourceManager.GetString("TitleWizardRelayPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardResultPage {
            get {
                return ResourceManager.GetString("TitleWizardResultPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardRoutingSelectVrfPage {
            get {
                return ResourceManager.GetString("TitleWizardRoutingSelectVrfPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardServerParamsPage {
            get {
                return ResourceManager.GetString("TitleWizardServerParamsPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardServerPoolPage {
            get {
                return ResourceManager.GetString("TitleWizardServerPoolPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardSummaryPage {
            get {
                return ResourceManager.GetString("TitleWizardSummaryPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardVlanElanSelectionPage {
            get {
                return ResourceManager.GetString("TitleWizardVlanElanSelectionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardVlanPortSelectionPage {
            get {
                return ResourceManager.GetString("TitleWizardVlanPortSelectionPage", resourceCulture);
            }
        }
        
        internal static string TitleWriteConfigAfterLoad {
            get {
                return ResourceManager.GetString("TitleWriteConfigAfterLoad", resourceCulture);
            }
        }
        
        internal static string ToolTip_Acknowdledge {
            get {
                return ResourceManager.GetString("ToolTip_Acknowdledge", resourceCulture);
            }
        }
        
        internal static string ToolTip_AcknowledgeAll {
            get {
                return ResourceManager.GetString("ToolTip_AcknowledgeAll", resourceCulture);
            }
        }
        
        internal static string ToolTip_AddManualEvent {
            get {
                return ResourceManager.GetString("ToolTip_AddManualEvent", resourceCulture);
            }
        }
        
        internal static string ToolTip_AutoAcknowdledge {
            get {
                return ResourceManager.GetString("ToolTip_AutoAcknowdledge", resourceCulture);
            }
        }
        
        internal static string ToolTip_CheckNoAlarmTimeout {
            get {
                return ResourceManager.GetString("ToolTip_CheckNoAlarmTimeout", resourceCulture);
            }
        }
        
        internal static string ToolTip_CheckSyslog {
            get {
                return ResourceManager.GetString("ToolTip_CheckSyslog", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Addons {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Addons", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Advanced {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Advanced", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Alarm {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Alarm", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Assurance {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Assurance", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_BootDaemon {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_BootDaemon", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_ConfigViews {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_ConfigViews", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_DashBoard {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_DashBoard", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Database {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Database", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_DCN {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_DCN", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_DownLoad {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_DownLoad", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Equipment {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Equipment", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_EventLog {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_EventLog", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Help {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Help", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Inventory {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Inventory", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_LargeNetwork {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_LargeNetwork", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_LargeNetwork1 {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_LargeNetwork1", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_LargeNetwork2 {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_LargeNetwork2", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_LargeNetwork3 {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_LargeNetwork3", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_LargeNetwork4 {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_LargeNetwork4", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Licenses {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Licenses", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Network {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Network", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_NetworkEquipment {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_NetworkEquipment", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Oam {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Oam", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Protocols {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Protocols", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_ProtocolsMonitor {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_ProtocolsMonitor", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Services {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Services", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Test {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Test", resourceCulture);
            }
        }
        
        internal static string ToolTip_MiniApp_Users {
            get {
                return ResourceManager.GetString("ToolTip_MiniApp_Users", resourceCulture);
            }
        }
        
        internal static string ToolTip_NavigateToElement {
            get {
                return ResourceManager.GetString("ToolTip_NavigateToElement", resourceCulture);
            }
        }
        
        internal static string ToolTip_ShowSysLog {
            get {
                return ResourceManager.GetString("ToolTip_ShowSysLog", resourceCulture);
            }
        }
        
        internal static string ToolTip_UnAcknowdledge {
            get {
                return ResourceManager.GetString("ToolTip_UnAcknowdledge", resourceCulture);
            }
        }
        
        internal static string ToolTip_WriteAlarmLog {
            get {
                return ResourceManager.GetString("ToolTip_WriteAlarmLog", resourceCulture);
            }
        }
        
        internal static string ToolTip_WriteEventLog {
            get {
                return ResourceManager.GetString("ToolTip_WriteEventLog", resourceCulture);
            }
        }
        
        internal static string TooltipCounterNode {
            get {
                return ResourceManager.GetString("TooltipCounterNode", resourceCulture);
            }
        }
        
        internal static string ToolTipCounterRefreshButton {
            get {
                return ResourceManager.GetString("ToolTipCounterRefreshButton", resourceCulture);
            }
        }
        
        internal static string TooltipCounterRstp {
            get {
                return ResourceManager.GetString("TooltipCounterRstp", resourceCulture);
            }
        }
        
        internal static string ToolTipDetailButton {
            get {
                return ResourceManager.GetString("ToolTipDetailButton", resourceCulture);
            }
        }
        
        internal static string ToolTipEditButton {
            get {
                return ResourceManager.GetString("ToolTipEditButton", resourceCulture);
            }
        }
        
        internal static string TooltipElan {
            get {
                return ResourceManager.GetString("TooltipElan", resourceCulture);
            }
        }
        
        internal static string ToolTipFitButton {
            get {
                return ResourceManager.GetString("ToolTipFitButton", resourceCulture);
            }
        }
        
        internal static string ToolTipHorizontalGrid {
            get {
                return ResourceManager.GetString("ToolTipHorizontalGrid", resourceCulture);
            }
        }
        
        internal static string ToolTipInformationButton {
            get {
                return ResourceManager.GetString("ToolTipInformationButton", resourceCulture);
            }
        }
        
        internal static string TooltipLag {
            get {
                return ResourceManager.GetString("TooltipLag", resourceCulture);
            }
        }
        
        internal static string ToolTipLayer3OrganicLayoutButton {
            get {
                return ResourceManager.GetString("ToolTipLayer3OrganicLayoutButton", resourceCulture);
            }
        }
        
        internal static string ToolTipMoveButton {
            get {
                return ResourceManager.GetString("ToolTipMoveButton", resourceCulture);
            }
        }
        
        internal static string ToolTipNrNodes {
            get {
                return ResourceManager.GetString("ToolTipNrNodes", resourceCulture);
            }
        }
        
        internal static string TooltipPoe {
            get {
                return ResourceManager.GetString("TooltipPoe", resourceCulture);
            }
        }
        
        internal static string ToolTipRelayoutButton {
            get {
                return ResourceManager.GetString("ToolTipRelayoutButton", resourceCulture);
            }
        }
        
        internal static string ToolTipSelectButton {
            get {
                return ResourceManager.GetString("ToolTipSelectButton", resourceCulture);
            }
        }
        
        internal static string ToolTipSwap1 {
            get {
                return ResourceManager.GetString("ToolTipSwap1", resourceCulture);
            }
        }
        
        internal static string ToolTipSwap2 {
            get {
                return ResourceManager.GetString("ToolTipSwap2", resourceCulture);
            }
        }
        
        internal static string ToolTipValue {
            get {
                return ResourceManager.GetString("ToolTipValue", resourceCulture);
            }
        }
        
        internal static string ToolTipVerticalGrid {
            get {
                return ResourceManager.GetString("ToolTipVerticalGrid", resourceCulture);
            }
        }
        
        internal static string TooltipVlan {
            get {
                return ResourceManager.GetString("TooltipVlan", resourceCulture);
            }
        }
        
        internal static string TooltipVrf {
            get {
                return ResourceManager.GetString("TooltipVrf", resourceCulture);
            }
        }
        
        internal static string TooMuchPortsInLap {
            get {
                return ResourceManager.GetString("TooMuchPortsInLap", resourceCulture);
            }
        }
        
        internal static string Trunking {
            get {
                return ResourceManager.GetString("Trunking", resourceCulture);
            }
        }
        
        internal static string TrunkingModeAll {
            get {
                return ResourceManager.GetString("TrunkingModeAll", resourceCulture);
            }
        }
        
        internal static string TrunkingModeTagged {
            get {
                return ResourceManager.GetString("TrunkingModeTagged", resourceCulture);
            }
        }
        
        internal static string TrunkingModeUntaggedAndPriorityTagged {
            get {
                return ResourceManager.GetString("TrunkingModeUntaggedAndPriorityTagged", resourceCulture);
            }
        }
        
        internal static string trunkPort {
            get {
                return ResourceManager.GetString("trunkPort", resourceCulture);
            }
        }
        
        internal static string TXCareIpAddress {
            get {
                return ResourceManager.GetString("TXCareIpAddress", resourceCulture);
            }
        }
        
        internal static string TXCareRedundancy {
            get {
                return ResourceManager.GetString("TXCareRedundancy", resourceCulture);
            }
        }
        
        internal static string UMResetSubnetMsgBoxText {
            get {
                return ResourceManager.GetString("UMResetSubnetMsgBoxText", resourceCulture);
            }
        }
        
        internal static string UMResetSubnetMsgBoxTitle {
            get {
                return ResourceManager.GetString("UMResetSubnetMsgBoxTitle", resourceCulture);
            }
        }
        
        internal static string UNDEFINED {
            get {
                return ResourceManager.GetString("UNDEFINED", resourceCulture);
            }
        }
        
        internal static string unknown {
            get {
                return ResourceManager.GetString("unknown", resourceCulture);
            }
        }
        
        internal static string UnLoadFailed {
            get {
                return ResourceManager.GetString("UnLoadFailed", resourceCulture);
            }
        }
        
        internal static string UnLoadSuccess {
            get {
                return ResourceManager.GetString("UnLoadSuccess", resourceCulture);
            }
        }
        
        internal static string up {
            get {
                return ResourceManager.GetString("up", resourceCulture);
            }
        }
        
        internal static string updated {
            get {
                return ResourceManager.GetString("updated", resourceCulture);
            }
        }
        
        internal static string UpgradeFailedError {
            get {
                return ResourceManager.GetString("UpgradeFailedError", resourceCulture);
            }
        }
        
        internal static string UpgradeFailedFtp {
            get {
                return ResourceManager.GetString("UpgradeFailedFtp", resourceCulture);
            }
        }
        
        internal static string UpgradeFailedInvalidLoad {
            get {
                return ResourceManager.GetString("UpgradeFailedInvalidLoad", resourceCulture);
            }
        }
        
        internal static string UpgradeFailedIpFail {
            get {
                return ResourceManager.GetString("UpgradeFailedIpFail", resourceCulture);
            }
        }
        
        internal static string UpgradeFailedNomem {
            get {
                return ResourceManager.GetString("UpgradeFailedNomem", resourceCulture);
            }
        }
        
        internal static string UpgradeFailedWriteError {
            get {
                return ResourceManager.GetString("UpgradeFailedWriteError", resourceCulture);
            }
        }
        
        internal static string UpgradeReady {
            get {
                return ResourceManager.GetString("UpgradeReady", resourceCulture);
            }
        }
        
        internal static string Upgrading {
            get {
                return ResourceManager.GetString("Upgrading", resourceCulture);
            }
        }
        
        internal static string UpgradingFtpWait {
            get {
                return ResourceManager.GetString("UpgradingFtpWait", resourceCulture);
            }
        }
        
        internal static string UseLanNetwork {
            get {
                return ResourceManager.GetString("UseLanNetwork", resourceCulture);
            }
        }
        
        internal static string UseManualConfiguration {
            get {
                return ResourceManager.GetString("UseManualConfiguration", resourceCulture);
            }
        }
        
        internal static string UserColumnHeader {
            get {
                return ResourceManager.GetString("UserColumnHeader", resourceCulture);
            }
        }
        
        internal static string UserDescription {
            get {
                return ResourceManager.GetString("UserDescription", resourceCulture);
            }
        }
        
        internal static string UseRedundantSetup {
            get {
                return ResourceManager.GetString("UseRedundantSetup", resourceCulture);
            }
        }
        
        internal static string UserParameters {
            get {
                return ResourceManager.GetString("UserParameters", resourceCulture);
            }
        }
        
        internal static string UserPassword {
            get {
                return ResourceManager.GetString("UserPassword", resourceCulture);
            }
        }
        
        internal static string UseXtranNetwork {
            get {
                return ResourceManager.GetString("UseXtranNetwork", resourceCulture);
            }
        }
        
        internal static string UseXtranNetworkWithRedundantDiscoveryPoint {
            get {
                return ResourceManager.GetString("UseXtranNetworkWithRedundantDiscoveryPoint", resourceCulture);
            }
        }
        
        internal static string ValidIpAddress {
            get {
                return ResourceManager.GetString("ValidIpAddress", resourceCulture);
            }
        }
        
        internal static string ValueOutOfRange {
            get {
                return ResourceManager.GetString("ValueOutOfRange", resourceCulture);
            }
        }
        
        internal static string VirtualLanName {
            get {
                return ResourceManager.GetString("VirtualLanName", resourceCulture);
            }
        }
        
        internal static string VirtualLanWizard {
            get {
                return ResourceManager.GetString("VirtualLanWizard", resourceCulture);
            }
        }
        
        internal static string VirtualPortWindowTitle {
            get {
                return ResourceManager.GetString("VirtualPortWindowTitle", resourceCulture);
            }
        }
        
        internal static string VirtualRouterwizard {
            get {
                return ResourceManager.GetString("VirtualRouterwizard", resourceCulture);
            }
        }
        
        internal static string VlanId {
            get {
                return ResourceManager.GetString("VlanId", resourceCulture);
            }
        }
        
        internal static string VlanIpAddress {
            get {
                return ResourceManager.GetString("VlanIpAddress", resourceCulture);
            }
        }
        
        internal static string VlanRouting {
            get {
                return ResourceManager.GetString("VlanRouting", resourceCulture);
            }
        }
        
        internal static string VlanRoutingWizard {
            get {
                return ResourceManager.GetString("VlanRoutingWizard", resourceCulture);
            }
        }
        
        internal static string VlanWizardLoopDetectedMessage {
            get {
                return ResourceManager.GetString("VlanWizardLoopDetectedMessage", resourceCulture);
            }
        }
        
        internal static string VlanWizardLoopDetectedNotification {
            get {
                return ResourceManager.GetString("VlanWizardLoopDetectedNotification", resourceCulture);
            }
        }
        
        internal static string VlanWizardLoopDetectedTitle {
            get {
                return ResourceManager.GetString("VlanWizardLoopDetectedTitle", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizard {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizard", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizard {
            get {
                return ResourceManager.GetString("VoiceServiceWizard", resourceCulture);
            }
        }
        
        internal static string VRFARPRetries {
            get {
                return ResourceManager.GetString("VRFARPRetries", resourceCulture);
            }
        }
        
        internal static string VRFARPTimeout {
            get {
                return ResourceManager.GetString("VRFARPTimeout", resourceCulture);
            }
        }
        
        internal static string VRFEchoReply {
            get {
                return ResourceManager.GetString("VRFEchoReply", resourceCulture);
            }
        }
        
        internal static string VRFIpAddress {
            get {
                return ResourceManager.GetString("VRFIpAddress", resourceCulture);
            }
        }
        
        internal static string VRFIPDefaultTTL {
            get {
                return ResourceManager.GetString("VRFIPDefaultTTL", resourceCulture);
            }
        }
        
        internal static string VRFIPMaskReply {
            get {
                return ResourceManager.GetString("VRFIPMaskReply", resourceCulture);
            }
        }
        
        internal static string VRFIPRedirects {
            get {
                return ResourceManager.GetString("VRFIPRedirects", resourceCulture);
            }
        }
        
        internal static string VRFIPUnreachables {
            get {
                return ResourceManager.GetString("VRFIPUnreachables", resourceCulture);
            }
        }
        
        internal static string VRFWizard {
            get {
                return ResourceManager.GetString("VRFWizard", resourceCulture);
            }
        }
        
        internal static string VRRPAuthentication {
            get {
                return ResourceManager.GetString("VRRPAuthentication", resourceCulture);
            }
        }
        
        internal static string vrrpAuthenticationAlphanumericOnly {
            get {
                return ResourceManager.GetString("vrrpAuthenticationAlphanumericOnly", resourceCulture);
            }
        }
    }
}
