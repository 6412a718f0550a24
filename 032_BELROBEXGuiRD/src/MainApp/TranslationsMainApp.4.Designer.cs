namespace BELROBEX.GuiRD.MainApp {
    internal partial class TranslationsMainApp {

        internal static string LmDmFrameDelayVariationAverage {
            get {
                return ResourceManager.GetString("LmDmFrameDelayVariationAverage", resourceCulture);
            }
        }
        
        internal static string LmDmInterFrameDelayVariationAverage {
            get {
                return ResourceManager.GetString("LmDmInterFrameDelayVariationAverage", resourceCulture);
            }
        }
        
        internal static string LmDmInterval {
            get {
                return ResourceManager.GetString("LmDmInterval", resourceCulture);
            }
        }
        
        internal static string LmDmMaxTime {
            get {
                return ResourceManager.GetString("LmDmMaxTime", resourceCulture);
            }
        }
        
        internal static string LmDmMessagesIn {
            get {
                return ResourceManager.GetString("LmDmMessagesIn", resourceCulture);
            }
        }
        
        internal static string LmDmMessagesOut {
            get {
                return ResourceManager.GetString("LmDmMessagesOut", resourceCulture);
            }
        }
        
        internal static string LmDmNrOfMessages {
            get {
                return ResourceManager.GetString("LmDmNrOfMessages", resourceCulture);
            }
        }
        
        internal static string LmDmPriority {
            get {
                return ResourceManager.GetString("LmDmPriority", resourceCulture);
            }
        }
        
        internal static string LmDmResult {
            get {
                return ResourceManager.GetString("LmDmResult", resourceCulture);
            }
        }
        
        internal static string LmDmSourceNode {
            get {
                return ResourceManager.GetString("LmDmSourceNode", resourceCulture);
            }
        }
        
        internal static string LmFarEndLossAverage {
            get {
                return ResourceManager.GetString("LmFarEndLossAverage", resourceCulture);
            }
        }
        
        internal static string LmFarEndLossMaximum {
            get {
                return ResourceManager.GetString("LmFarEndLossMaximum", resourceCulture);
            }
        }
        
        internal static string LmFarEndLossMinimum {
            get {
                return ResourceManager.GetString("LmFarEndLossMinimum", resourceCulture);
            }
        }
        
        internal static string LmMessagesIn {
            get {
                return ResourceManager.GetString("LmMessagesIn", resourceCulture);
            }
        }
        
        internal static string LmMessagesOut {
            get {
                return ResourceManager.GetString("LmMessagesOut", resourceCulture);
            }
        }
        
        internal static string LmNearEndLossAverage {
            get {
                return ResourceManager.GetString("LmNearEndLossAverage", resourceCulture);
            }
        }
        
        internal static string LmNearEndLossMaximum {
            get {
                return ResourceManager.GetString("LmNearEndLossMaximum", resourceCulture);
            }
        }
        
        internal static string LmNearEndLossMinimum {
            get {
                return ResourceManager.GetString("LmNearEndLossMinimum", resourceCulture);
            }
        }
        
        internal static string LoadControlCanNotClose {
            get {
                return ResourceManager.GetString("LoadControlCanNotClose", resourceCulture);
            }
        }
        
        internal static string LoginBoard {
            get {
                return ResourceManager.GetString("LoginBoard", resourceCulture);
            }
        }
        
        internal static string Logoff {
            get {
                return ResourceManager.GetString("Logoff", resourceCulture);
            }
        }
        
        internal static string LogUsersTitleContent {
            get {
                return ResourceManager.GetString("LogUsersTitleContent", resourceCulture);
            }
        }
        
        internal static string LogUsersTitleContentTooltip {
            get {
                return ResourceManager.GetString("LogUsersTitleContentTooltip", resourceCulture);
            }
        }
        
        internal static string LspPingLsppActualHopCount {
            get {
                return ResourceManager.GetString("LspPingLsppActualHopCount", resourceCulture);
            }
        }
        
        internal static string LspPingLsppAverageRtt {
            get {
                return ResourceManager.GetString("LspPingLsppAverageRtt", resourceCulture);
            }
        }
        
        internal static string LspPingLsppMaxRtt {
            get {
                return ResourceManager.GetString("LspPingLsppMaxRtt", resourceCulture);
            }
        }
        
        internal static string LspPingLsppMinRtt {
            get {
                return ResourceManager.GetString("LspPingLsppMinRtt", resourceCulture);
            }
        }
        
        internal static string LspPingLsppPktsRx {
            get {
                return ResourceManager.GetString("LspPingLsppPktsRx", resourceCulture);
            }
        }
        
        internal static string LspPingLsppPktsTx {
            get {
                return ResourceManager.GetString("LspPingLsppPktsTx", resourceCulture);
            }
        }
        
        internal static string LspPingLsppPktsUnSent {
            get {
                return ResourceManager.GetString("LspPingLsppPktsUnSent", resourceCulture);
            }
        }
        
        internal static string LspPingLsppStatus {
            get {
                return ResourceManager.GetString("LspPingLsppStatus", resourceCulture);
            }
        }
        
        internal static string LspTraceHopNbr {
            get {
                return ResourceManager.GetString("LspTraceHopNbr", resourceCulture);
            }
        }
        
        internal static string LspTraceHopNodeId {
            get {
                return ResourceManager.GetString("LspTraceHopNodeId", resourceCulture);
            }
        }
        
        internal static string LspTraceHopRtt {
            get {
                return ResourceManager.GetString("LspTraceHopRtt", resourceCulture);
            }
        }
        
        internal static string LspTraceHopTableTooltip {
            get {
                return ResourceManager.GetString("LspTraceHopTableTooltip", resourceCulture);
            }
        }
        
        internal static string MACACLType {
            get {
                return ResourceManager.GetString("MACACLType", resourceCulture);
            }
        }
        
        internal static string MainAppCloseMainApp {
            get {
                return ResourceManager.GetString("MainAppCloseMainApp", resourceCulture);
            }
        }
        
        internal static string MainAppCloseQuestion {
            get {
                return ResourceManager.GetString("MainAppCloseQuestion", resourceCulture);
            }
        }
        
        internal static string MainAppDashboardMiniAppCannotBeClosed {
            get {
                return ResourceManager.GetString("MainAppDashboardMiniAppCannotBeClosed", resourceCulture);
            }
        }
        
        internal static string MainAppDashboardMiniAppCannotBeClosedInfo {
            get {
                return ResourceManager.GetString("MainAppDashboardMiniAppCannotBeClosedInfo", resourceCulture);
            }
        }
        
        internal static string ManualSwitch {
            get {
                return ResourceManager.GetString("ManualSwitch", resourceCulture);
            }
        }
        
        internal static string ManualSwitchOversColumnHeader {
            get {
                return ResourceManager.GetString("ManualSwitchOversColumnHeader", resourceCulture);
            }
        }
        
        internal static string MasterOn {
            get {
                return ResourceManager.GetString("MasterOn", resourceCulture);
            }
        }
        
        internal static string MaxServicesAllowedOnNetworkGraph {
            get {
                return ResourceManager.GetString("MaxServicesAllowedOnNetworkGraph", resourceCulture);
            }
        }
        
        internal static string MigrateButtonContent {
            get {
                return ResourceManager.GetString("MigrateButtonContent", resourceCulture);
            }
        }
        
        internal static string MigrateDatabase {
            get {
                return ResourceManager.GetString("MigrateDatabase", resourceCulture);
            }
        }
        
        internal static string MiniappNoAccessRightsCaption {
            get {
                return ResourceManager.GetString("MiniappNoAccessRightsCaption", resourceCulture);
            }
        }
        
        internal static string MiniappNoAccessRightsText {
            get {
                return ResourceManager.GetString("MiniappNoAccessRightsText", resourceCulture);
            }
        }
        
        internal static string MiniappNotAvailableInLnmModeCaption {
            get {
                return ResourceManager.GetString("MiniappNotAvailableInLnmModeCaption", resourceCulture);
            }
        }
        
        internal static string MiniappNotAvailableInLnmModeText {
            get {
                return ResourceManager.GetString("MiniappNotAvailableInLnmModeText", resourceCulture);
            }
        }
        
        internal static string Mismatch {
            get {
                return ResourceManager.GetString("Mismatch", resourceCulture);
            }
        }
        
        internal static string ModuleColumnHeader {
            get {
                return ResourceManager.GetString("ModuleColumnHeader", resourceCulture);
            }
        }
        
        internal static string MonitoringTableOidTooltip {
            get {
                return ResourceManager.GetString("MonitoringTableOidTooltip", resourceCulture);
            }
        }
        
        internal static string Monitors {
            get {
                return ResourceManager.GetString("Monitors", resourceCulture);
            }
        }
        
        internal static string MoreHiddenErrorMessages {
            get {
                return ResourceManager.GetString("MoreHiddenErrorMessages", resourceCulture);
            }
        }
        
        internal static string MRPTableContent {
            get {
                return ResourceManager.GetString("MRPTableContent", resourceCulture);
            }
        }
        
        internal static string MRPType {
            get {
                return ResourceManager.GetString("MRPType", resourceCulture);
            }
        }
        
        internal static string MstpInstancePropertiesTableContent {
            get {
                return ResourceManager.GetString("MstpInstancePropertiesTableContent", resourceCulture);
            }
        }
        
        internal static string MstpModuleBridgeAddressColumnHeader {
            get {
                return ResourceManager.GetString("MstpModuleBridgeAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpModuleBridgePriorityColumnHeader {
            get {
                return ResourceManager.GetString("MstpModuleBridgePriorityColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpModuleBridgeRoleColumnHeader {
            get {
                return ResourceManager.GetString("MstpModuleBridgeRoleColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpModuleBridgeRoleISTColumnHeader {
            get {
                return ResourceManager.GetString("MstpModuleBridgeRoleISTColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpModuleCSTRootAddressColumnHeader {
            get {
                return ResourceManager.GetString("MstpModuleCSTRootAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpModuleForwardTimeColumnHeader {
            get {
                return ResourceManager.GetString("MstpModuleForwardTimeColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpModuleMaxAgingColumnHeader {
            get {
                return ResourceManager.GetString("MstpModuleMaxAgingColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpModulePropertiesTableContent {
            get {
                return ResourceManager.GetString("MstpModulePropertiesTableContent", resourceCulture);
            }
        }
        
        internal static string MstpModuleRegionColumnHeader {
            get {
                return ResourceManager.GetString("MstpModuleRegionColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpModuleRevisionColumnHeader {
            get {
                return ResourceManager.GetString("MstpModuleRevisionColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpPortBpduGuardColumnHeader {
            get {
                return ResourceManager.GetString("MstpPortBpduGuardColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpPortBpduReceiveColumnHeader {
            get {
                return ResourceManager.GetString("MstpPortBpduReceiveColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpPortBpduTransmitColumnHeader {
            get {
                return ResourceManager.GetString("MstpPortBpduTransmitColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpPortFastColumnHeader {
            get {
                return ResourceManager.GetString("MstpPortFastColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpPortHelloTimeColumnHeader {
            get {
                return ResourceManager.GetString("MstpPortHelloTimeColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpPortLinkTypeColumnHeader {
            get {
                return ResourceManager.GetString("MstpPortLinkTypeColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpPortPathCostColumnHeader {
            get {
                return ResourceManager.GetString("MstpPortPathCostColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpPortPriorityColumnHeader {
            get {
                return ResourceManager.GetString("MstpPortPriorityColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpPortPropertiesTableContent {
            get {
                return ResourceManager.GetString("MstpPortPropertiesTableContent", resourceCulture);
            }
        }
        
        internal static string MstpPortRoleColumnHeader {
            get {
                return ResourceManager.GetString("MstpPortRoleColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpPortRootGuardColumnHeader {
            get {
                return ResourceManager.GetString("MstpPortRootGuardColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpPortStateColumnHeader {
            get {
                return ResourceManager.GetString("MstpPortStateColumnHeader", resourceCulture);
            }
        }
        
        internal static string MstpRegionPropertiesTableContent {
            get {
                return ResourceManager.GetString("MstpRegionPropertiesTableContent", resourceCulture);
            }
        }
        
        internal static string MSTPType {
            get {
                return ResourceManager.GetString("MSTPType", resourceCulture);
            }
        }
        
        internal static string NA {
            get {
                return ResourceManager.GetString("NA", resourceCulture);
            }
        }
        
        internal static string NcIllegalValueUsed {
            get {
                return ResourceManager.GetString("NcIllegalValueUsed", resourceCulture);
            }
        }
        
        internal static string Neighbor {
            get {
                return ResourceManager.GetString("Neighbor", resourceCulture);
            }
        }
        
        internal static string NetworkSettingBfdLabel {
            get {
                return ResourceManager.GetString("NetworkSettingBfdLabel", resourceCulture);
            }
        }
        
        internal static string NetworkSettingBfdTooltip {
            get {
                return ResourceManager.GetString("NetworkSettingBfdTooltip", resourceCulture);
            }
        }
        
        internal static string NetworkSettingBfdValueHardware {
            get {
                return ResourceManager.GetString("NetworkSettingBfdValueHardware", resourceCulture);
            }
        }
        
        internal static string NetworkSettingBfdValueSoftware {
            get {
                return ResourceManager.GetString("NetworkSettingBfdValueSoftware", resourceCulture);
            }
        }
        
        internal static string NetworkSettingTitle {
            get {
                return ResourceManager.GetString("NetworkSettingTitle", resourceCulture);
            }
        }
        
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        internal static string NoData {
            get {
                return ResourceManager.GetString("NoData", resourceCulture);
            }
        }
        
        internal static string NodeActionElpsControlVMQuestionText {
            get {
                return ResourceManager.GetString("NodeActionElpsControlVMQuestionText", resourceCulture);
            }
        }
        
        internal static string NoInternalLoopback {
            get {
                return ResourceManager.GetString("NoInternalLoopback", resourceCulture);
            }
        }
        
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }

        internal static string NWActionConnectionContent {
            get {
                return ResourceManager.GetString("NWActionConnectionContent", resourceCulture);
            }
        }

        internal static string NWActionConnectionTooltip {
            get {
                return ResourceManager.GetString("NWActionConnectionTooltip", resourceCulture);
            }
        }

        internal static string NWConnectionLayer {
            get {
                return ResourceManager.GetString("NWConnectionLayer", resourceCulture);
            }
        }

        internal static string NWDetailedViewTitleContent {
            get {
                return ResourceManager.GetString("NWDetailedViewTitleContent", resourceCulture);
            }
        }

        internal static string NWDetailedViewTitleTooltip {
            get {
                return ResourceManager.GetString("NWDetailedViewTitleTooltip", resourceCulture);
            }
        }

        internal static string NWDetailGraphNavigateButton {
            get {
                return ResourceManager.GetString("NWDetailGraphNavigateButton", resourceCulture);
            }
        }

        internal static string NWDetailGraphShowButton {
            get {
                return ResourceManager.GetString("NWDetailGraphShowButton", resourceCulture);
            }
        }

        internal static string NWExtraWindowsContent {
            get {
                return ResourceManager.GetString("NWExtraWindowsContent", resourceCulture);
            }
        }

        internal static string NWGoToConnectionContent {
            get {
                return ResourceManager.GetString("NWGoToConnectionContent", resourceCulture);
            }
        }

        internal static string NWGoToConnectionTooltip {
            get {
                return ResourceManager.GetString("NWGoToConnectionTooltip", resourceCulture);
            }
        }

        internal static string NWGoToLinkContent {
            get {
                return ResourceManager.GetString("NWGoToLinkContent", resourceCulture);
            }
        }

        internal static string NWGoToLinkTooltip {
            get {
                return ResourceManager.GetString("NWGoToLinkTooltip", resourceCulture);
            }
        }

        internal static string NWGoToNodeContent {
            get {
                return ResourceManager.GetString("NWGoToNodeContent", resourceCulture);
            }
        }

        internal static string NWGoToNodeTooltip {
            get {
                return ResourceManager.GetString("NWGoToNodeTooltip", resourceCulture);
            }
        }

        internal static string NWGoToProtocolContent {
            get {
                return ResourceManager.GetString("NWGoToProtocolContent", resourceCulture);
            }
        }

        internal static string NWGoToProtocolTooltip {
            get {
                return ResourceManager.GetString("NWGoToProtocolTooltip", resourceCulture);
            }
        }

        internal static string NWGoToServiceContent {
            get {
                return ResourceManager.GetString("NWGoToServiceContent", resourceCulture);
            }
        }

        internal static string NWGoToServiceTooltip {
            get {
                return ResourceManager.GetString("NWGoToServiceTooltip", resourceCulture);
            }
        }

        internal static string NWGraphAddConnectionContent {
            get {
                return ResourceManager.GetString("NWGraphAddConnectionContent", resourceCulture);
            }
        }

        internal static string NWGraphAddConnectionTooltip {
            get {
                return ResourceManager.GetString("NWGraphAddConnectionTooltip", resourceCulture);
            }
        }

        internal static string NWGraphAddDeviceContent {
            get {
                return ResourceManager.GetString("NWGraphAddDeviceContent", resourceCulture);
            }
        }

        internal static string NWGraphAddDeviceTooltip {
            get {
                return ResourceManager.GetString("NWGraphAddDeviceTooltip", resourceCulture);
            }
        }

        internal static string NWGraphAddLinkContent {
            get {
                return ResourceManager.GetString("NWGraphAddLinkContent", resourceCulture);
            }
        }

        internal static string NWGraphAddLinkTooltip {
            get {
                return ResourceManager.GetString("NWGraphAddLinkTooltip", resourceCulture);
            }
        }

        internal static string NWGraphAddServiceContent {
            get {
                return ResourceManager.GetString("NWGraphAddServiceContent", resourceCulture);
            }
        }

        internal static string NWGraphAddServiceTooltip {
            get {
                return ResourceManager.GetString("NWGraphAddServiceTooltip", resourceCulture);
            }
        }

        internal static string NWGraphCollapseContent {
            get {
                return ResourceManager.GetString("NWGraphCollapseContent", resourceCulture);
            }
        }

        internal static string NWGraphCollapseTooltip {
            get {
                return ResourceManager.GetString("NWGraphCollapseTooltip", resourceCulture);
            }
        }

        internal static string NWGraphRemoveConnectionContent {
            get {
                return ResourceManager.GetString("NWGraphRemoveConnectionContent", resourceCulture);
            }
        }

        internal static string NWGraphRemoveConnectionTooltip {
            get {
                return ResourceManager.GetString("NWGraphRemoveConnectionTooltip", resourceCulture);
            }
        }

        internal static string NWGraphRemoveDeviceContent {
            get {
                return ResourceManager.GetString("NWGraphRemoveDeviceContent", resourceCulture);
            }
        }

        internal static string NWGraphRemoveDeviceTooltip {
            get {
                return ResourceManager.GetString("NWGraphRemoveDeviceTooltip", resourceCulture);
            }
        }

        internal static string NWGraphRemoveLinkContent {
            get {
                return ResourceManager.GetString("NWGraphRemoveLinkContent", resourceCulture);
            }
        }

        internal static string NWGraphRemoveLinkTooltip {
            get {
                return ResourceManager.GetString("NWGraphRemoveLinkTooltip", resourceCulture);
            }
        }

        internal static string NWGraphRemoveServiceContent {
            get {
                return ResourceManager.GetString("NWGraphRemoveServiceContent", resourceCulture);
            }
        }

        internal static string NWGraphRemoveServiceTooltip {
            get {
                return ResourceManager.GetString("NWGraphRemoveServiceTooltip", resourceCulture);
            }
        }

        internal static string NWGraphShowNavigationContent {
            get {
                return ResourceManager.GetString("NWGraphShowNavigationContent", resourceCulture);
            }
        }

        internal static string NWGraphShowNavigationTooltip {
            get {
                return ResourceManager.GetString("NWGraphShowNavigationTooltip", resourceCulture);
            }
        }

        internal static string NWGraphShowPropertiesContent {
            get {
                return ResourceManager.GetString("NWGraphShowPropertiesContent", resourceCulture);
            }
        }

        internal static string NWGraphShowPropertiesTooltip {
            get {
                return ResourceManager.GetString("NWGraphShowPropertiesTooltip", resourceCulture);
            }
        }

        internal static string NWHardwareView {
            get {
                return ResourceManager.GetString("NWHardwareView", resourceCulture);
            }
        }

        internal static string NWLayeredViewTitleContent {
            get {
                return ResourceManager.GetString("NWLayeredViewTitleContent", resourceCulture);
            }
        }

        internal static string NWLayeredViewTitleTooltip {
            get {
                return ResourceManager.GetString("NWLayeredViewTitleTooltip", resourceCulture);
            }
        }

        internal static string NWLayoutOptionsContent {
            get {
                return ResourceManager.GetString("NWLayoutOptionsContent", resourceCulture);
            }
        }

        internal static string NWLayoutOptionsTooltip {
            get {
                return ResourceManager.GetString("NWLayoutOptionsTooltip", resourceCulture);
            }
        }

        internal static string NWLinkLayer {
            get {
                return ResourceManager.GetString("NWLinkLayer", resourceCulture);
            }
        }

        internal static string NWMacMonitorContent {
            get {
                return ResourceManager.GetString("NWMacMonitorContent", resourceCulture);
            }
        }

        internal static string NWMacMonitorTooltip {
            get {
                return ResourceManager.GetString("NWMacMonitorTooltip", resourceCulture);
            }
        }

        internal static string NWNaviWindowContent {
            get {
                return ResourceManager.GetString("NWNaviWindowContent", resourceCulture);
            }
        }

        internal static string NWNodeLayer {
            get {
                return ResourceManager.GetString("NWNodeLayer", resourceCulture);
            }
        }

        internal static string NWNodeNodeDistanceTooltip {
            get {
                return ResourceManager.GetString("NWNodeNodeDistanceTooltip", resourceCulture);
            }
        }

        internal static string NWPortNodeDistanceTooltip {
            get {
                return ResourceManager.GetString("NWPortNodeDistanceTooltip", resourceCulture);
            }
        }

        internal static string NWPropWindowContent {
            get {
                return ResourceManager.GetString("NWPropWindowContent", resourceCulture);
            }
        }

        internal static string NWProtocolLayer {
            get {
                return ResourceManager.GetString("NWProtocolLayer", resourceCulture);
            }
        }

        internal static string NWServiceLayer {
            get {
                return ResourceManager.GetString("NWServiceLayer", resourceCulture);
            }
        }

        internal static string NWTitleActionConnection {
            get {
                return ResourceManager.GetString("NWTitleActionConnection", resourceCulture);
            }
        }

        internal static string NWTitleLmDm {
            get {
                return ResourceManager.GetString("NWTitleLmDm", resourceCulture);
            }
        }

        internal static string NWTitleMacMonitor {
            get {
                return ResourceManager.GetString("NWTitleMacMonitor", resourceCulture);
            }
        }

        internal static string NWViewContent {
            get {
                return ResourceManager.GetString("NWViewContent", resourceCulture);
            }
        }
        
        internal static string OLS {
            get {
                return ResourceManager.GetString("OLS", resourceCulture);
            }
        }
        
        internal static string OLSBitrateColumnHeader {
            get {
                return ResourceManager.GetString("OLSBitrateColumnHeader", resourceCulture);
            }
        }
        
        internal static string OLSClockingModeColumnHeader {
            get {
                return ResourceManager.GetString("OLSClockingModeColumnHeader", resourceCulture);
            }
        }
        
        internal static string OLSE1Port1ColumnHeader {
            get {
                return ResourceManager.GetString("OLSE1Port1ColumnHeader", resourceCulture);
            }
        }
        
        internal static string OLSE1Port2ColumnHeader {
            get {
                return ResourceManager.GetString("OLSE1Port2ColumnHeader", resourceCulture);
            }
        }
        
        internal static string OLSFm0ModeColumnHeader {
            get {
                return ResourceManager.GetString("OLSFm0ModeColumnHeader", resourceCulture);
            }
        }
        
        internal static string OLSLoopbackModeColumnHeader {
            get {
                return ResourceManager.GetString("OLSLoopbackModeColumnHeader", resourceCulture);
            }
        }
        
        internal static string OLSOpticalPort1ColumnHeader {
            get {
                return ResourceManager.GetString("OLSOpticalPort1ColumnHeader", resourceCulture);
            }
        }
        
        internal static string OLSOpticalPort2ColumnHeader {
            get {
                return ResourceManager.GetString("OLSOpticalPort2ColumnHeader", resourceCulture);
            }
        }
        
        internal static string OLSShortHaulPort1ColumnHeader {
            get {
                return ResourceManager.GetString("OLSShortHaulPort1ColumnHeader", resourceCulture);
            }
        }
        
        internal static string OLSShortHaulPort2ColumnHeader {
            get {
                return ResourceManager.GetString("OLSShortHaulPort2ColumnHeader", resourceCulture);
            }
        }
        
        internal static string OLSSynchronisationColumnHeader {
            get {
                return ResourceManager.GetString("OLSSynchronisationColumnHeader", resourceCulture);
            }
        }
        
        internal static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        internal static string OspfCreateExternalRoutes {
            get {
                return ResourceManager.GetString("OspfCreateExternalRoutes", resourceCulture);
            }
        }
        
        internal static string OspfCreateExternalRoutesTooltip {
            get {
                return ResourceManager.GetString("OspfCreateExternalRoutesTooltip", resourceCulture);
            }
        }
        
        internal static string OspfCreateInterAreaRoutes {
            get {
                return ResourceManager.GetString("OspfCreateInterAreaRoutes", resourceCulture);
            }
        }
        
        internal static string OspfCreateInterAreaRoutesTooltip {
            get {
                return ResourceManager.GetString("OspfCreateInterAreaRoutesTooltip", resourceCulture);
            }
        }
        
        internal static string OSPFItfsContent {
            get {
                return ResourceManager.GetString("OSPFItfsContent", resourceCulture);
            }
        }
        
        internal static string OSPFMonitoringArea {
            get {
                return ResourceManager.GetString("OSPFMonitoringArea", resourceCulture);
            }
        }
        
        internal static string OSPFMonitoringDestination {
            get {
                return ResourceManager.GetString("OSPFMonitoringDestination", resourceCulture);
            }
        }
        
        internal static string OSPFMonitoringNeigborId {
            get {
                return ResourceManager.GetString("OSPFMonitoringNeigborId", resourceCulture);
            }
        }
        
        internal static string OSPFMonitoringNeigborIPAddress {
            get {
                return ResourceManager.GetString("OSPFMonitoringNeigborIPAddress", resourceCulture);
            }
        }
        
        internal static string OSPFMonitoringNeigborPriority {
            get {
                return ResourceManager.GetString("OSPFMonitoringNeigborPriority", resourceCulture);
            }
        }
        
        internal static string OSPFMonitoringNextHopIpAddress {
            get {
                return ResourceManager.GetString("OSPFMonitoringNextHopIpAddress", resourceCulture);
            }
        }
        
        internal static string OSPFMonitoringRouteCost {
            get {
                return ResourceManager.GetString("OSPFMonitoringRouteCost", resourceCulture);
            }
        }
        
        internal static string OSPFMonitoringRouteType {
            get {
                return ResourceManager.GetString("OSPFMonitoringRouteType", resourceCulture);
            }
        }
        
        internal static string OSPFMonitoringState {
            get {
                return ResourceManager.GetString("OSPFMonitoringState", resourceCulture);
            }
        }
        
        internal static string OSPFMonitoringSubnetMask {
            get {
                return ResourceManager.GetString("OSPFMonitoringSubnetMask", resourceCulture);
            }
        }
        
        internal static string OSPFMonitoringTos {
            get {
                return ResourceManager.GetString("OSPFMonitoringTos", resourceCulture);
            }
        }
        
        internal static string OSPFMonitoringVrf {
            get {
                return ResourceManager.GetString("OSPFMonitoringVrf", resourceCulture);
            }
        }
        
        internal static string OspfNeigborProperties {
            get {
                return ResourceManager.GetString("OspfNeigborProperties", resourceCulture);
            }
        }
        
        internal static string OspfNeighborPropertiesTableContent {
            get {
                return ResourceManager.GetString("OspfNeighborPropertiesTableContent", resourceCulture);
            }
        }
        
        internal static string OSPFPropsContent {
            get {
                return ResourceManager.GetString("OSPFPropsContent", resourceCulture);
            }
        }
        
        internal static string OspfRoutingProperties {
            get {
                return ResourceManager.GetString("OspfRoutingProperties", resourceCulture);
            }
        }
        
        internal static string OspfRoutingPropertiesTableContent {
            get {
                return ResourceManager.GetString("OspfRoutingPropertiesTableContent", resourceCulture);
            }
        }
        
        internal static string OSPFType {
            get {
                return ResourceManager.GetString("OSPFType", resourceCulture);
            }
        }
        
        internal static string OSPFVrfsContent {
            get {
                return ResourceManager.GetString("OSPFVrfsContent", resourceCulture);
            }
        }
        
        internal static string OutOfRangeErrorTooltip {
            get {
                return ResourceManager.GetString("OutOfRangeErrorTooltip", resourceCulture);
            }
        }
        
        internal static string Owner {
            get {
                return ResourceManager.GetString("Owner", resourceCulture);
            }
        }
        
        internal static string PasswordDoNotMatch {
            get {
                return ResourceManager.GetString("PasswordDoNotMatch", resourceCulture);
            }
        }
        
        internal static string PasswordNullText {
            get {
                return ResourceManager.GetString("PasswordNullText", resourceCulture);
            }
        }
        
        internal static string PasswordsDoNotMatch {
            get {
                return ResourceManager.GetString("PasswordsDoNotMatch", resourceCulture);
            }
        }
        
        internal static string PasswordTypeAuth {
            get {
                return ResourceManager.GetString("PasswordTypeAuth", resourceCulture);
            }
        }
        
        internal static string PasswordTypeBoth {
            get {
                return ResourceManager.GetString("PasswordTypeBoth", resourceCulture);
            }
        }
        
        internal static string PasswordTypePriv {
            get {
                return ResourceManager.GetString("PasswordTypePriv", resourceCulture);
            }
        }
        
        internal static string PCCAddBundlePropertyToPlotterContent {
            get {
                return ResourceManager.GetString("PCCAddBundlePropertyToPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddBundlePropertyToPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCAddBundlePropertyToPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddBundlePropertyToSnmpNorthboundContent {
            get {
                return ResourceManager.GetString("PCCAddBundlePropertyToSnmpNorthboundContent", resourceCulture);
            }
        }
        
        internal static string PCCAddBundlePropertyToSnmpNorthboundTooltip {
            get {
                return ResourceManager.GetString("PCCAddBundlePropertyToSnmpNorthboundTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddCardCounterContent {
            get {
                return ResourceManager.GetString("PCCAddCardCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddCardCounterTooltip {
            get {
                return ResourceManager.GetString("PCCAddCardCounterTooltip", resourceCulture);
            }
        }
    }
}
