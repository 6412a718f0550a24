namespace BELROBEX.GuiRD.Properties {
    internal partial class Resources {
	    
	    internal static string VRRPGroupId {
	        get {
	            return ResourceManager.GetString("VRRPGroupId", resourceCulture);
	        }
        }
	    
	    internal static string VRRPInterval {
	        get {
	            return ResourceManager.GetString("VRRPInterval", resourceCulture);
	        }
        }
	    
	    internal static string VRRPIPaddress {
	        get {
	            return ResourceManager.GetString("VRRPIPaddress", resourceCulture);
	        }
        }
	    
	    internal static string VrrpLayer3Tooltip {
	        get {
	            return ResourceManager.GetString("VrrpLayer3Tooltip", resourceCulture);
	        }
        }
	    
	    internal static string VrrpLayer3TooltipVlan {
	        get {
	            return ResourceManager.GetString("VrrpLayer3TooltipVlan", resourceCulture);
	        }
        }
	    
	    internal static string VrrpMonitoringCellTitleInterfaceAdvErr {
	        get {
	            return ResourceManager.GetString("VrrpMonitoringCellTitleInterfaceAdvErr", resourceCulture);
	        }
        }
	    
	    internal static string VrrpMonitoringCellTitleInterfaceAdvRcvd {
	        get {
	            return ResourceManager.GetString("VrrpMonitoringCellTitleInterfaceAdvRcvd", resourceCulture);
	        }
        }
	    
	    internal static string VrrpMonitoringCellTitleInterfaceAuthFail {
	        get {
	            return ResourceManager.GetString("VrrpMonitoringCellTitleInterfaceAuthFail", resourceCulture);
	        }
        }
	    
	    internal static string VrrpMonitoringCellTitleInterfaceAuthMis {
	        get {
	            return ResourceManager.GetString("VrrpMonitoringCellTitleInterfaceAuthMis", resourceCulture);
	        }
        }
	    
	    internal static string VrrpMonitoringCellTitleInterfaceBecomeMaster {
	        get {
	            return ResourceManager.GetString("VrrpMonitoringCellTitleInterfaceBecomeMaster", resourceCulture);
	        }
        }
	    
	    internal static string VrrpMonitoringCellTitleInterfaceIFM {
	        get {
	            return ResourceManager.GetString("VrrpMonitoringCellTitleInterfaceIFM", resourceCulture);
	        }
        }
	    
	    internal static string VrrpMonitoringCellTitleInterfacePriority {
	        get {
	            return ResourceManager.GetString("VrrpMonitoringCellTitleInterfacePriority", resourceCulture);
	        }
        }
	    
	    internal static string VrrpMonitoringCellTitleInterfaceService {
	        get {
	            return ResourceManager.GetString("VrrpMonitoringCellTitleInterfaceService", resourceCulture);
	        }
        }
	    
	    internal static string VrrpMonitoringCellTitleInterfaceState {
	        get {
	            return ResourceManager.GetString("VrrpMonitoringCellTitleInterfaceState", resourceCulture);
	        }
        }
	    
	    internal static string VrrpMonitoringCellTitleInterfaceVIPAddress {
	        get {
	            return ResourceManager.GetString("VrrpMonitoringCellTitleInterfaceVIPAddress", resourceCulture);
	        }
        }
	    
	    internal static string VrrpMonitoringCellTitleInterfaceVrf {
	        get {
	            return ResourceManager.GetString("VrrpMonitoringCellTitleInterfaceVrf", resourceCulture);
	        }
        }
	    
	    internal static string VrrpMonitoringCellTitleVirtualMacAddress {
	        get {
	            return ResourceManager.GetString("VrrpMonitoringCellTitleVirtualMacAddress", resourceCulture);
	        }
        }
	    
	    internal static string VrrpNotReadyText {
	        get {
	            return ResourceManager.GetString("VrrpNotReadyText", resourceCulture);
	        }
        }
	    
	    internal static string VRRPPreempt {
	        get {
	            return ResourceManager.GetString("VRRPPreempt", resourceCulture);
	        }
        }
	    
	    internal static string VRRPPriority {
	        get {
	            return ResourceManager.GetString("VRRPPriority", resourceCulture);
	        }
        }
	    
	    internal static string VrrpReadyText {
	        get {
	            return ResourceManager.GetString("VrrpReadyText", resourceCulture);
	        }
        }
	    
	    internal static string VRRPWizard {
	        get {
	            return ResourceManager.GetString("VRRPWizard", resourceCulture);
	        }
        }
	    
	    internal static string WaitForAccept {
	        get {
	            return ResourceManager.GetString("WaitForAccept", resourceCulture);
	        }
        }
	    
	    internal static string WaitForCommit {
	        get {
	            return ResourceManager.GetString("WaitForCommit", resourceCulture);
	        }
        }
	    
	    internal static string WizardIGMPNodeRemark {
	        get {
	            return ResourceManager.GetString("WizardIGMPNodeRemark", resourceCulture);
	        }
        }
	    
	    internal static string WizardInvalidNetworkAddress {
	        get {
	            return ResourceManager.GetString("WizardInvalidNetworkAddress", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelAreaCompRFC {
	        get {
	            return ResourceManager.GetString("WizardLabelAreaCompRFC", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelAreaSummarize {
	        get {
	            return ResourceManager.GetString("WizardLabelAreaSummarize", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelAutonomousSystem {
	        get {
	            return ResourceManager.GetString("WizardLabelAutonomousSystem", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelAutonomousSystemNew {
	        get {
	            return ResourceManager.GetString("WizardLabelAutonomousSystemNew", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelAutonomousSystemSelection {
	        get {
	            return ResourceManager.GetString("WizardLabelAutonomousSystemSelection", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelBootstrapsSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelBootstrapsSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelCreateRule {
	        get {
	            return ResourceManager.GetString("WizardLabelCreateRule", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDefaultRoute {
	        get {
	            return ResourceManager.GetString("WizardLabelDefaultRoute", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDestinationSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelDestinationSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDestPortSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelDestPortSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDestSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelDestSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDhcpConfiguration {
	        get {
	            return ResourceManager.GetString("WizardLabelDhcpConfiguration", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDhcpDefGateway {
	        get {
	            return ResourceManager.GetString("WizardLabelDhcpDefGateway", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDhcpDNS {
	        get {
	            return ResourceManager.GetString("WizardLabelDhcpDNS", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDhcpDomainName {
	        get {
	            return ResourceManager.GetString("WizardLabelDhcpDomainName", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDhcpExcludeRanges {
	        get {
	            return ResourceManager.GetString("WizardLabelDhcpExcludeRanges", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDhcpLease {
	        get {
	            return ResourceManager.GetString("WizardLabelDhcpLease", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDhcpNetbiosName {
	        get {
	            return ResourceManager.GetString("WizardLabelDhcpNetbiosName", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDhcpNetbiosNodeType {
	        get {
	            return ResourceManager.GetString("WizardLabelDhcpNetbiosNodeType", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDhcpPool {
	        get {
	            return ResourceManager.GetString("WizardLabelDhcpPool", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDhcpPoolName {
	        get {
	            return ResourceManager.GetString("WizardLabelDhcpPoolName", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDHCPRangeSelection {
	        get {
	            return ResourceManager.GetString("WizardLabelDHCPRangeSelection", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDhcpStartIpAddress {
	        get {
	            return ResourceManager.GetString("WizardLabelDhcpStartIpAddress", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDhcpStopIpAddress {
	        get {
	            return ResourceManager.GetString("WizardLabelDhcpStopIpAddress", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDhcpUtilizationThreshold {
	        get {
	            return ResourceManager.GetString("WizardLabelDhcpUtilizationThreshold", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelDistance {
	        get {
	            return ResourceManager.GetString("WizardLabelDistance", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelGeneral {
	        get {
	            return ResourceManager.GetString("WizardLabelGeneral", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelHoldTime {
	        get {
	            return ResourceManager.GetString("WizardLabelHoldTime", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelId {
	        get {
	            return ResourceManager.GetString("WizardLabelId", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelIgmpSnoopingInfo {
	        get {
	            return ResourceManager.GetString("WizardLabelIgmpSnoopingInfo", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelIgmpVlanSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelIgmpVlanSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelIgmpVrfSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelIgmpVrfSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelInterfacesSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelInterfacesSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelIPAddress {
	        get {
	            return ResourceManager.GetString("WizardLabelIPAddress", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelLanId {
	        get {
	            return ResourceManager.GetString("WizardLabelLanId", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelLanName {
	        get {
	            return ResourceManager.GetString("WizardLabelLanName", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelLanSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelLanSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelLanType {
	        get {
	            return ResourceManager.GetString("WizardLabelLanType", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelLapName {
	        get {
	            return ResourceManager.GetString("WizardLabelLapName", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelLapSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelLapSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelMacList {
	        get {
	            return ResourceManager.GetString("WizardLabelMacList", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelMulticastForwardingModeIp {
	        get {
	            return ResourceManager.GetString("WizardLabelMulticastForwardingModeIp", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelMulticastForwardingModeMac {
	        get {
	            return ResourceManager.GetString("WizardLabelMulticastForwardingModeMac", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelName {
	        get {
	            return ResourceManager.GetString("WizardLabelName", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelNodeSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelNodeSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelOSPFBackBoneType {
	        get {
	            return ResourceManager.GetString("WizardLabelOSPFBackBoneType", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelOSPFNewAS {
	        get {
	            return ResourceManager.GetString("WizardLabelOSPFNewAS", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelOSPFSelectExisting {
	        get {
	            return ResourceManager.GetString("WizardLabelOSPFSelectExisting", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelOSPFSelection {
	        get {
	            return ResourceManager.GetString("WizardLabelOSPFSelection", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelOSPFStubType {
	        get {
	            return ResourceManager.GetString("WizardLabelOSPFStubType", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelOSPFTotallyStubType {
	        get {
	            return ResourceManager.GetString("WizardLabelOSPFTotallyStubType", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelPimName {
	        get {
	            return ResourceManager.GetString("WizardLabelPimName", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelPimNumber {
	        get {
	            return ResourceManager.GetString("WizardLabelPimNumber", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelPimRanges {
	        get {
	            return ResourceManager.GetString("WizardLabelPimRanges", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelPimVrfSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelPimVrfSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelPortSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelPortSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelRelay {
	        get {
	            return ResourceManager.GetString("WizardLabelRelay", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelRelayInformation {
	        get {
	            return ResourceManager.GetString("WizardLabelRelayInformation", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelRelayServer {
	        get {
	            return ResourceManager.GetString("WizardLabelRelayServer", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelRelaySettings {
	        get {
	            return ResourceManager.GetString("WizardLabelRelaySettings", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelRendezvousPointsSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelRendezvousPointsSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelRouterPortSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelRouterPortSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelRpOverview {
	        get {
	            return ResourceManager.GetString("WizardLabelRpOverview", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelServer {
	        get {
	            return ResourceManager.GetString("WizardLabelServer", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelServiceSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelServiceSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelStpInstanceId {
	        get {
	            return ResourceManager.GetString("WizardLabelStpInstanceId", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelStpName {
	        get {
	            return ResourceManager.GetString("WizardLabelStpName", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelTrunking {
	        get {
	            return ResourceManager.GetString("WizardLabelTrunking", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelViaSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelViaSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelVlanSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelVlanSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelVrfIpAddress {
	        get {
	            return ResourceManager.GetString("WizardLabelVrfIpAddress", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelVRFSelect {
	        get {
	            return ResourceManager.GetString("WizardLabelVRFSelect", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelVRFSelection {
	        get {
	            return ResourceManager.GetString("WizardLabelVRFSelection", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelVRRPId {
	        get {
	            return ResourceManager.GetString("WizardLabelVRRPId", resourceCulture);
	        }
        }
	    
	    internal static string WizardLabelVrrpReady {
	        get {
	            return ResourceManager.GetString("WizardLabelVrrpReady", resourceCulture);
	        }
        }
	    
	    internal static string WizardMirrorDestPortName {
	        get {
	            return ResourceManager.GetString("WizardMirrorDestPortName", resourceCulture);
	        }
        }
	    
	    internal static string WizardMirrorSourcePortName {
	        get {
	            return ResourceManager.GetString("WizardMirrorSourcePortName", resourceCulture);
	        }
        }
	    
	    internal static string WizardNetworkAddressAlreadyInList {
	        get {
	            return ResourceManager.GetString("WizardNetworkAddressAlreadyInList", resourceCulture);
	        }
        }
	    
	    internal static string WizardOSPFAddRangeLabel {
	        get {
	            return ResourceManager.GetString("WizardOSPFAddRangeLabel", resourceCulture);
	        }
        }
	    
	    internal static string WizardOSPFAddSummaryLabel {
	        get {
	            return ResourceManager.GetString("WizardOSPFAddSummaryLabel", resourceCulture);
	        }
        }
	    
	    internal static string WizardOSPFAreaCost {
	        get {
	            return ResourceManager.GetString("WizardOSPFAreaCost", resourceCulture);
	        }
        }
	    
	    internal static string WizardOSPFAreaName {
	        get {
	            return ResourceManager.GetString("WizardOSPFAreaName", resourceCulture);
	        }
        }
	    
	    internal static string WizardOSPFAreaNumber {
	        get {
	            return ResourceManager.GetString("WizardOSPFAreaNumber", resourceCulture);
	        }
        }
	    
	    internal static string WizardOSPFAreaType {
	        get {
	            return ResourceManager.GetString("WizardOSPFAreaType", resourceCulture);
	        }
        }
	    
	    internal static string WizardOSPFDeleteRangeLabel {
	        get {
	            return ResourceManager.GetString("WizardOSPFDeleteRangeLabel", resourceCulture);
	        }
        }
	    
	    internal static string WizardOSPFDeleteSummaryLabel {
	        get {
	            return ResourceManager.GetString("WizardOSPFDeleteSummaryLabel", resourceCulture);
	        }
        }
	    
	    internal static string WizardOSPFLabelRanges {
	        get {
	            return ResourceManager.GetString("WizardOSPFLabelRanges", resourceCulture);
	        }
        }
	    
	    internal static string WizardOSPFLabelSummaries {
	        get {
	            return ResourceManager.GetString("WizardOSPFLabelSummaries", resourceCulture);
	        }
        }
	    
	    internal static string WizardOSPFMaxRanges {
	        get {
	            return ResourceManager.GetString("WizardOSPFMaxRanges", resourceCulture);
	        }
        }
	    
	    internal static string WizardPIMRangesUniqueAndNoOverlap {
	        get {
	            return ResourceManager.GetString("WizardPIMRangesUniqueAndNoOverlap", resourceCulture);
	        }
        }
	    
	    internal static string WizardSelectExtlanColumnHeader {
	        get {
	            return ResourceManager.GetString("WizardSelectExtlanColumnHeader", resourceCulture);
	        }
        }
	    
	    internal static string WizardSelectTagColumnHeader {
	        get {
	            return ResourceManager.GetString("WizardSelectTagColumnHeader", resourceCulture);
	        }
        }
	    
	    internal static string WizardSelectTagColumnHeaderTooltip {
	        get {
	            return ResourceManager.GetString("WizardSelectTagColumnHeaderTooltip", resourceCulture);
	        }
        }
	    
	    internal static string WizardTitleCreate {
	        get {
	            return ResourceManager.GetString("WizardTitleCreate", resourceCulture);
	        }
        }
	    
	    internal static string WizardTitleModify {
	        get {
	            return ResourceManager.GetString("WizardTitleModify", resourceCulture);
	        }
        }
	    
	    internal static string WizardValueBetweenMinMax {
	        get {
	            return ResourceManager.GetString("WizardValueBetweenMinMax", resourceCulture);
	        }
        }
	    
	    internal static string WizardVlanMstpRequiredStartWizardButtonContent {
	        get {
	            return ResourceManager.GetString("WizardVlanMstpRequiredStartWizardButtonContent", resourceCulture);
	        }
        }
	    
	    internal static string WPFWizardButtonCancel {
	        get {
	            return ResourceManager.GetString("WPFWizardButtonCancel", resourceCulture);
	        }
        }
	    
	    internal static string WPFWizardButtonClose {
	        get {
	            return ResourceManager.GetString("WPFWizardButtonClose", resourceCulture);
	        }
        }
	    
	    internal static string WPFWizardButtonFinish {
	        get {
	            return ResourceManager.GetString("WPFWizardButtonFinish", resourceCulture);
	        }
        }
	    
	    internal static string WPFWizardButtonLoad {
	        get {
	            return ResourceManager.GetString("WPFWizardButtonLoad", resourceCulture);
	        }
        }
	    
	    internal static string WPFWizardButtonNext {
	        get {
	            return ResourceManager.GetString("WPFWizardButtonNext", resourceCulture);
	        }
        }
	    
	    internal static string WPFWizardButtonPrevious {
	        get {
	            return ResourceManager.GetString("WPFWizardButtonPrevious", resourceCulture);
	        }
        }
	    
	    internal static string WPFWizardHeaderSteps {
	        get {
	            return ResourceManager.GetString("WPFWizardHeaderSteps", resourceCulture);
	        }
        }
	    
	    internal static string XT1104 {
	        get {
	            return ResourceManager.GetString("XT1104", resourceCulture);
	        }
        }
	    
	    internal static string XT2206 {
	        get {
	            return ResourceManager.GetString("XT2206", resourceCulture);
	        }
        }
	    
	    internal static string XT2209 {
	        get {
	            return ResourceManager.GetString("XT2209", resourceCulture);
	        }
        }
	    
	    internal static string XT2210 {
	        get {
	            return ResourceManager.GetString("XT2210", resourceCulture);
	        }
        }
	    
	    internal static string Xtran2W4WEMDebugMonitoringInfo {
	        get {
	            return ResourceManager.GetString("Xtran2W4WEMDebugMonitoringInfo", resourceCulture);
	        }
        }
	    
	    internal static string XtranC3794DebugMonitoringInfo {
	        get {
	            return ResourceManager.GetString("XtranC3794DebugMonitoringInfo", resourceCulture);
	        }
        }
	    
	    internal static string XtranCodirDebugMonitoringInfo {
	        get {
	            return ResourceManager.GetString("XtranCodirDebugMonitoringInfo", resourceCulture);
	        }
        }
	    
	    internal static string XtranCodirPortDebugMonitoringInfo {
	        get {
	            return ResourceManager.GetString("XtranCodirPortDebugMonitoringInfo", resourceCulture);
	        }
        }
	    
	    internal static string XtranCpuQosQueueMonitoring {
	        get {
	            return ResourceManager.GetString("XtranCpuQosQueueMonitoring", resourceCulture);
	        }
        }
	    
	    internal static string XtranE1Monitoring {
	        get {
	            return ResourceManager.GetString("XtranE1Monitoring", resourceCulture);
	        }
        }
	    
	    internal static string XtranE1T1DebugMonitoringInfo {
	        get {
	            return ResourceManager.GetString("XtranE1T1DebugMonitoringInfo", resourceCulture);
	        }
        }
	    
	    internal static string XtranHealthMonitorCPUStatusMonitoringInfo {
	        get {
	            return ResourceManager.GetString("XtranHealthMonitorCPUStatusMonitoringInfo", resourceCulture);
	        }
        }
	    
	    internal static string XtranHealthMonitorDiskStatusMonitoringInfo {
	        get {
	            return ResourceManager.GetString("XtranHealthMonitorDiskStatusMonitoringInfo", resourceCulture);
	        }
        }
	    
	    internal static string XtranHealthMonitorMemoryStatusMonitoringInfo {
	        get {
	            return ResourceManager.GetString("XtranHealthMonitorMemoryStatusMonitoringInfo", resourceCulture);
	        }
        }
	    
	    internal static string XtranHQosQueueMonitoring {
	        get {
	            return ResourceManager.GetString("XtranHQosQueueMonitoring", resourceCulture);
	        }
        }
	    
	    internal static string XtranIEEE1588MonitoringInfo {
	        get {
	            return ResourceManager.GetString("XtranIEEE1588MonitoringInfo", resourceCulture);
	        }
        }
	    
	    internal static string XtranIEEE1588PortStatusInFcsError {
	        get {
	            return ResourceManager.GetString("XtranIEEE1588PortStatusInFcsError", resourceCulture);
	        }
        }
	    
	    internal static string XtranIEEE1588PortStatusInModified {
	        get {
	            return ResourceManager.GetString("XtranIEEE1588PortStatusInModified", resourceCulture);
	        }
        }
	    
	    internal static string XtranIEEE1588PortStatusInPreambleTooShort {
	        get {
	            return ResourceManager.GetString("XtranIEEE1588PortStatusInPreambleTooShort", resourceCulture);
	        }
        }
	    
	    internal static string XtranIEEE1588PortStatusOutFcsError {
	        get {
	            return ResourceManager.GetString("XtranIEEE1588PortStatusOutFcsError", resourceCulture);
	        }
        }
	    
	    internal static string XtranIEEE1588PortStatusOutModified {
	        get {
	            return ResourceManager.GetString("XtranIEEE1588PortStatusOutModified", resourceCulture);
	        }
        }
	    
	    internal static string XtranIEEE1588PortStatusOutPreambleTooShort {
	        get {
	            return ResourceManager.GetString("XtranIEEE1588PortStatusOutPreambleTooShort", resourceCulture);
	        }
        }
	    
	    internal static string XtranIEEE1588PortStatusTimestampsDropped {
	        get {
	            return ResourceManager.GetString("XtranIEEE1588PortStatusTimestampsDropped", resourceCulture);
	        }
        }
	    
	    internal static string XtranIEEE1588PortStatusTxSpi {
	        get {
	            return ResourceManager.GetString("XtranIEEE1588PortStatusTxSpi", resourceCulture);
	        }
        }
	    
	    internal static string XtranOLSDebugMonitoringInfo {
	        get {
	            return ResourceManager.GetString("XtranOLSDebugMonitoringInfo", resourceCulture);
	        }
        }
	    
	    internal static string XtranOLSPortDebugMonitoringInfo {
	        get {
	            return ResourceManager.GetString("XtranOLSPortDebugMonitoringInfo", resourceCulture);
	        }
        }
	    
	    internal static string XtranPortMonitoring {
	        get {
	            return ResourceManager.GetString("XtranPortMonitoring", resourceCulture);
	        }
        }
	    
	    internal static string XtranQosPolicerMonitoring {
	        get {
	            return ResourceManager.GetString("XtranQosPolicerMonitoring", resourceCulture);
	        }
        }
	    
	    internal static string XtranQosQueueMonitoring {
	        get {
	            return ResourceManager.GetString("XtranQosQueueMonitoring", resourceCulture);
	        }
        }
	    
	    internal static string XtranSerialDebugMonitoringInfo {
	        get {
	            return ResourceManager.GetString("XtranSerialDebugMonitoringInfo", resourceCulture);
	        }
        }
	    
	    internal static string XtranSerialEthernetMonitoring {
	        get {
	            return ResourceManager.GetString("XtranSerialEthernetMonitoring", resourceCulture);
	        }
        }
	    
	    internal static string XtranSyncEMonitoring {
	        get {
	            return ResourceManager.GetString("XtranSyncEMonitoring", resourceCulture);
	        }
        }
    }
}
