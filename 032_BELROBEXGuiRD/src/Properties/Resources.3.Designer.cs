namespace BELROBEX.GuiRD.Properties {
    internal partial class Resources {
        
        internal static string MRPWizard {
            get {
                return ResourceManager.GetString("MRPWizard", resourceCulture);
            }
        }
        
        internal static string mSec {
            get {
                return ResourceManager.GetString("mSec", resourceCulture);
            }
        }
        
        internal static string Mstp {
            get {
                return ResourceManager.GetString("Mstp", resourceCulture);
            }
        }
        
        internal static string MstpBridgeRoleIcon {
            get {
                return ResourceManager.GetString("MstpBridgeRoleIcon", resourceCulture);
            }
        }
        
        internal static string MstpProtocol {
            get {
                return ResourceManager.GetString("MstpProtocol", resourceCulture);
            }
        }
        
        internal static string mstpRevisionOutOfRangeToolTip {
            get {
                return ResourceManager.GetString("mstpRevisionOutOfRangeToolTip", resourceCulture);
            }
        }
        
        internal static string MstpWizard {
            get {
                return ResourceManager.GetString("MstpWizard", resourceCulture);
            }
        }
        
        internal static string MulticastForwardMode {
            get {
                return ResourceManager.GetString("MulticastForwardMode", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string NameOMSUserManagement {
            get {
                return ResourceManager.GetString("NameOMSUserManagement", resourceCulture);
            }
        }
        
        internal static string NameOMSUserManagementWithVersionPostFix {
            get {
                return ResourceManager.GetString("NameOMSUserManagementWithVersionPostFix", resourceCulture);
            }
        }
        
        internal static string NCserverPingFailed {
            get {
                return ResourceManager.GetString("NCserverPingFailed", resourceCulture);
            }
        }
        
        internal static string NDACGenericGraphAddGraphToolTip {
            get {
                return ResourceManager.GetString("NDACGenericGraphAddGraphToolTip", resourceCulture);
            }
        }
        
        internal static string NDACGenericGraphRemoveGraphToolTip {
            get {
                return ResourceManager.GetString("NDACGenericGraphRemoveGraphToolTip", resourceCulture);
            }
        }
        
        internal static string NeighbourId {
            get {
                return ResourceManager.GetString("NeighbourId", resourceCulture);
            }
        }
        
        internal static string NeighbourIp {
            get {
                return ResourceManager.GetString("NeighbourIp", resourceCulture);
            }
        }
        
        internal static string NeighbourLinkId {
            get {
                return ResourceManager.GetString("NeighbourLinkId", resourceCulture);
            }
        }
        
        internal static string NeighbourState {
            get {
                return ResourceManager.GetString("NeighbourState", resourceCulture);
            }
        }
        
        internal static string NetMask {
            get {
                return ResourceManager.GetString("NetMask", resourceCulture);
            }
        }
        
        internal static string networkElementIsOffline {
            get {
                return ResourceManager.GetString("networkElementIsOffline", resourceCulture);
            }
        }
        
        internal static string NextServer {
            get {
                return ResourceManager.GetString("NextServer", resourceCulture);
            }
        }
        
        internal static string NodeCleared {
            get {
                return ResourceManager.GetString("NodeCleared", resourceCulture);
            }
        }
        
        internal static string NodeClearFailed {
            get {
                return ResourceManager.GetString("NodeClearFailed", resourceCulture);
            }
        }
        
        internal static string NodeColumnHeader {
            get {
                return ResourceManager.GetString("NodeColumnHeader", resourceCulture);
            }
        }
        
        internal static string NodeConnectionState {
            get {
                return ResourceManager.GetString("NodeConnectionState", resourceCulture);
            }
        }
        
        internal static string NodeCreateProps {
            get {
                return ResourceManager.GetString("NodeCreateProps", resourceCulture);
            }
        }
        
        internal static string NodeName {
            get {
                return ResourceManager.GetString("NodeName", resourceCulture);
            }
        }
        
        internal static string NodeNumber {
            get {
                return ResourceManager.GetString("NodeNumber", resourceCulture);
            }
        }
        
        internal static string NodeRebooted {
            get {
                return ResourceManager.GetString("NodeRebooted", resourceCulture);
            }
        }
        
        internal static string NodeRebootFailed {
            get {
                return ResourceManager.GetString("NodeRebootFailed", resourceCulture);
            }
        }
        
        internal static string NodeType {
            get {
                return ResourceManager.GetString("NodeType", resourceCulture);
            }
        }
        
        internal static string NoLicenseFile {
            get {
                return ResourceManager.GetString("NoLicenseFile", resourceCulture);
            }
        }
        
        internal static string NonEdgePorts {
            get {
                return ResourceManager.GetString("NonEdgePorts", resourceCulture);
            }
        }
        
        internal static string noNegotiation {
            get {
                return ResourceManager.GetString("noNegotiation", resourceCulture);
            }
        }
        
        internal static string NonRedundancyManager {
            get {
                return ResourceManager.GetString("NonRedundancyManager", resourceCulture);
            }
        }
        
        internal static string NonRouterPorts {
            get {
                return ResourceManager.GetString("NonRouterPorts", resourceCulture);
            }
        }
        
        internal static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }
        
        internal static string NoScenariosToLoad {
            get {
                return ResourceManager.GetString("NoScenariosToLoad", resourceCulture);
            }
        }
        
        internal static string notforwarding {
            get {
                return ResourceManager.GetString("notforwarding", resourceCulture);
            }
        }
        
        internal static string NotInSameNetworkError {
            get {
                return ResourceManager.GetString("NotInSameNetworkError", resourceCulture);
            }
        }
        
        internal static string notPresent {
            get {
                return ResourceManager.GetString("notPresent", resourceCulture);
            }
        }
        
        internal static string NoUpgradePlanned {
            get {
                return ResourceManager.GetString("NoUpgradePlanned", resourceCulture);
            }
        }
        
        internal static string NsmBackplaneEdition {
            get {
                return ResourceManager.GetString("NsmBackplaneEdition", resourceCulture);
            }
        }
        
        internal static string NsmDigitalInput1AlarmHelp {
            get {
                return ResourceManager.GetString("NsmDigitalInput1AlarmHelp", resourceCulture);
            }
        }
        
        internal static string NsmDigitalInput1AlarmMessage {
            get {
                return ResourceManager.GetString("NsmDigitalInput1AlarmMessage", resourceCulture);
            }
        }
        
        internal static string NsmDigitalInput1AlarmSeverity {
            get {
                return ResourceManager.GetString("NsmDigitalInput1AlarmSeverity", resourceCulture);
            }
        }
        
        internal static string NsmDigitalInput1AlarmText {
            get {
                return ResourceManager.GetString("NsmDigitalInput1AlarmText", resourceCulture);
            }
        }
        
        internal static string NsmDigitalInput1CurrentDetected {
            get {
                return ResourceManager.GetString("NsmDigitalInput1CurrentDetected", resourceCulture);
            }
        }
        
        internal static string NsmDigitalInput2AlarmHelp {
            get {
                return ResourceManager.GetString("NsmDigitalInput2AlarmHelp", resourceCulture);
            }
        }
        
        internal static string NsmDigitalInput2AlarmMessage {
            get {
                return ResourceManager.GetString("NsmDigitalInput2AlarmMessage", resourceCulture);
            }
        }
        
        internal static string NsmDigitalInput2AlarmSeverity {
            get {
                return ResourceManager.GetString("NsmDigitalInput2AlarmSeverity", resourceCulture);
            }
        }
        
        internal static string NsmDigitalInput2AlarmText {
            get {
                return ResourceManager.GetString("NsmDigitalInput2AlarmText", resourceCulture);
            }
        }
        
        internal static string NsmDigitalInput2CurrentDetected {
            get {
                return ResourceManager.GetString("NsmDigitalInput2CurrentDetected", resourceCulture);
            }
        }
        
        internal static string NsmEdition {
            get {
                return ResourceManager.GetString("NsmEdition", resourceCulture);
            }
        }
        
        internal static string NsmNodeNumber {
            get {
                return ResourceManager.GetString("NsmNodeNumber", resourceCulture);
            }
        }
        
        internal static string NsmPowerSupplyType {
            get {
                return ResourceManager.GetString("NsmPowerSupplyType", resourceCulture);
            }
        }
        
        internal static string NsmType {
            get {
                return ResourceManager.GetString("NsmType", resourceCulture);
            }
        }
        
        internal static string NumericCounterValidationError {
            get {
                return ResourceManager.GetString("NumericCounterValidationError", resourceCulture);
            }
        }
        
        internal static string NumericTextBoxExcludeError {
            get {
                return ResourceManager.GetString("NumericTextBoxExcludeError", resourceCulture);
            }
        }
        
        internal static string NumericTextBoxMaximum {
            get {
                return ResourceManager.GetString("NumericTextBoxMaximum", resourceCulture);
            }
        }
        
        internal static string NumericTextBoxMinimum {
            get {
                return ResourceManager.GetString("NumericTextBoxMinimum", resourceCulture);
            }
        }
        
        internal static string NumericUpDownStepError {
            get {
                return ResourceManager.GetString("NumericUpDownStepError", resourceCulture);
            }
        }
        
        internal static string Offline {
            get {
                return ResourceManager.GetString("Offline", resourceCulture);
            }
        }
        
        internal static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        internal static string oneGB {
            get {
                return ResourceManager.GetString("oneGB", resourceCulture);
            }
        }
        
        internal static string Online {
            get {
                return ResourceManager.GetString("Online", resourceCulture);
            }
        }
        
        internal static string OperationalState {
            get {
                return ResourceManager.GetString("OperationalState", resourceCulture);
            }
        }
        
        internal static string OperationalVersion {
            get {
                return ResourceManager.GetString("OperationalVersion", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_B0 {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_B0", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_B1 {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_B1", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_B2 {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_B2", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_B3 {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_B3", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_B4 {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_B4", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_B5 {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_B5", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_B6 {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_B6", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_B7 {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_B7", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_B8 {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_B8", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_B9 {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_B9", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_CX {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_CX", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_EX {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_EX", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_LX {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_LX", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_SX {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_SX", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_T {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_T", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_1000BASE_ZX {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_1000BASE_ZX", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_100BASE_FX {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_100BASE_FX", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_100BASE_LX {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_100BASE_LX", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_CODE_ERROR {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_CODE_ERROR", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_EMPTY {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_EMPTY", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_NONE {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_NONE", resourceCulture);
            }
        }
        
        internal static string OPTICAL_TRM_RANGE_UNKNOWN {
            get {
                return ResourceManager.GetString("OPTICAL_TRM_RANGE_UNKNOWN", resourceCulture);
            }
        }
        
        internal static string OspfABRRouter {
            get {
                return ResourceManager.GetString("OspfABRRouter", resourceCulture);
            }
        }
        
        internal static string OspfABRType {
            get {
                return ResourceManager.GetString("OspfABRType", resourceCulture);
            }
        }
        
        internal static string OspfASBRRouter {
            get {
                return ResourceManager.GetString("OspfASBRRouter", resourceCulture);
            }
        }
        
        internal static string OspfAuthentication {
            get {
                return ResourceManager.GetString("OspfAuthentication", resourceCulture);
            }
        }
        
        internal static string OspfAuthenticationField {
            get {
                return ResourceManager.GetString("OspfAuthenticationField", resourceCulture);
            }
        }
        
        internal static string OspfAuthenticationKey {
            get {
                return ResourceManager.GetString("OspfAuthenticationKey", resourceCulture);
            }
        }
        
        internal static string OspfAuthenticationType {
            get {
                return ResourceManager.GetString("OspfAuthenticationType", resourceCulture);
            }
        }
        
        internal static string OspfBroadcast {
            get {
                return ResourceManager.GetString("OspfBroadcast", resourceCulture);
            }
        }
        
        internal static string OspfCISCO {
            get {
                return ResourceManager.GetString("OspfCISCO", resourceCulture);
            }
        }
        
        internal static string OspfCost {
            get {
                return ResourceManager.GetString("OspfCost", resourceCulture);
            }
        }
        
        internal static string OspfDeadInterval {
            get {
                return ResourceManager.GetString("OspfDeadInterval", resourceCulture);
            }
        }
        
        internal static string OspfDefaultInformationOriginateAlways {
            get {
                return ResourceManager.GetString("OspfDefaultInformationOriginateAlways", resourceCulture);
            }
        }
        
        internal static string OspfDefaultInformationOriginateAlwaysCost {
            get {
                return ResourceManager.GetString("OspfDefaultInformationOriginateAlwaysCost", resourceCulture);
            }
        }
        
        internal static string OspfHelloInterval {
            get {
                return ResourceManager.GetString("OspfHelloInterval", resourceCulture);
            }
        }
        
        internal static string OspfIBM {
            get {
                return ResourceManager.GetString("OspfIBM", resourceCulture);
            }
        }
        
        internal static string OspfInterfaceType {
            get {
                return ResourceManager.GetString("OspfInterfaceType", resourceCulture);
            }
        }
        
        internal static string OspfMessageDigestKey {
            get {
                return ResourceManager.GetString("OspfMessageDigestKey", resourceCulture);
            }
        }
        
        internal static string OspfNoEntries {
            get {
                return ResourceManager.GetString("OspfNoEntries", resourceCulture);
            }
        }
        
        internal static string OspfPassiveInterface {
            get {
                return ResourceManager.GetString("OspfPassiveInterface", resourceCulture);
            }
        }
        
        internal static string OspfPointToPoint {
            get {
                return ResourceManager.GetString("OspfPointToPoint", resourceCulture);
            }
        }
        
        internal static string OspfPriority {
            get {
                return ResourceManager.GetString("OspfPriority", resourceCulture);
            }
        }
        
        internal static string OspfRange {
            get {
                return ResourceManager.GetString("OspfRange", resourceCulture);
            }
        }
        
        internal static string OspfRanges {
            get {
                return ResourceManager.GetString("OspfRanges", resourceCulture);
            }
        }
        
        internal static string OspfRangesForVrf {
            get {
                return ResourceManager.GetString("OspfRangesForVrf", resourceCulture);
            }
        }
        
        internal static string OspfRedistributeBGP {
            get {
                return ResourceManager.GetString("OspfRedistributeBGP", resourceCulture);
            }
        }
        
        internal static string OspfRedistributeConnected {
            get {
                return ResourceManager.GetString("OspfRedistributeConnected", resourceCulture);
            }
        }
        
        internal static string OspfRedistributeRIP {
            get {
                return ResourceManager.GetString("OspfRedistributeRIP", resourceCulture);
            }
        }
        
        internal static string OspfRedistributeStatic {
            get {
                return ResourceManager.GetString("OspfRedistributeStatic", resourceCulture);
            }
        }
        
        internal static string OspfRetransmitInterval {
            get {
                return ResourceManager.GetString("OspfRetransmitInterval", resourceCulture);
            }
        }
        
        internal static string OspfRouteID {
            get {
                return ResourceManager.GetString("OspfRouteID", resourceCulture);
            }
        }
        
        internal static string OSPFRouterIdAlreadyExists {
            get {
                return ResourceManager.GetString("OSPFRouterIdAlreadyExists", resourceCulture);
            }
        }
        
        internal static string OspfStandard {
            get {
                return ResourceManager.GetString("OspfStandard", resourceCulture);
            }
        }
        
        internal static string OspfSummaries {
            get {
                return ResourceManager.GetString("OspfSummaries", resourceCulture);
            }
        }
        
        internal static string OspfSummariesForVrf {
            get {
                return ResourceManager.GetString("OspfSummariesForVrf", resourceCulture);
            }
        }
        
        internal static string OspfSummary {
            get {
                return ResourceManager.GetString("OspfSummary", resourceCulture);
            }
        }
        
        internal static string OspfSummaryAddress {
            get {
                return ResourceManager.GetString("OspfSummaryAddress", resourceCulture);
            }
        }
        
        internal static string OspfTransmitDelay {
            get {
                return ResourceManager.GetString("OspfTransmitDelay", resourceCulture);
            }
        }
        
        internal static string OSPFWizard {
            get {
                return ResourceManager.GetString("OSPFWizard", resourceCulture);
            }
        }
        
        internal static string OssMrpLicense {
            get {
                return ResourceManager.GetString("OssMrpLicense", resourceCulture);
            }
        }
        
        internal static string OssPoeMainPseErrorReset {
            get {
                return ResourceManager.GetString("OssPoeMainPseErrorReset", resourceCulture);
            }
        }
        
        internal static string OssPoeMainPseMaxPower {
            get {
                return ResourceManager.GetString("OssPoeMainPseMaxPower", resourceCulture);
            }
        }
        
        internal static string OssPoePsePortConsumedPower {
            get {
                return ResourceManager.GetString("OssPoePsePortConsumedPower", resourceCulture);
            }
        }
        
        internal static string OssPoePsePortMaxPower {
            get {
                return ResourceManager.GetString("OssPoePsePortMaxPower", resourceCulture);
            }
        }
        
        internal static string OTHER {
            get {
                return ResourceManager.GetString("OTHER", resourceCulture);
            }
        }
        
        internal static string DravatroDevice {
            get {
                return ResourceManager.GetString("DravatroDevice", resourceCulture);
            }
        }
        
        internal static string PacketsPerSec {
            get {
                return ResourceManager.GetString("PacketsPerSec", resourceCulture);
            }
        }
        
        internal static string PageControlRefresh {
            get {
                return ResourceManager.GetString("PageControlRefresh", resourceCulture);
            }
        }
        
        internal static string PageControlReload {
            get {
                return ResourceManager.GetString("PageControlReload", resourceCulture);
            }
        }
        
        internal static string ParentEntryPoint {
            get {
                return ResourceManager.GetString("ParentEntryPoint", resourceCulture);
            }
        }
        
        internal static string PCCDeviceNameColumnHeader {
            get {
                return ResourceManager.GetString("PCCDeviceNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string PCCNodeColumnHeader {
            get {
                return ResourceManager.GetString("PCCNodeColumnHeader", resourceCulture);
            }
        }
        
        internal static string PCCServiceNameColumnHeader {
            get {
                return ResourceManager.GetString("PCCServiceNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string PersistMessageText {
            get {
                return ResourceManager.GetString("PersistMessageText", resourceCulture);
            }
        }
        
        internal static string PethMainPowerBudget1 {
            get {
                return ResourceManager.GetString("PethMainPowerBudget1", resourceCulture);
            }
        }
        
        internal static string PethMainPowerBudget2 {
            get {
                return ResourceManager.GetString("PethMainPowerBudget2", resourceCulture);
            }
        }
        
        internal static string PethMainPseConsumptionPower {
            get {
                return ResourceManager.GetString("PethMainPseConsumptionPower", resourceCulture);
            }
        }
        
        internal static string PethMainPseOperStatus {
            get {
                return ResourceManager.GetString("PethMainPseOperStatus", resourceCulture);
            }
        }
        
        internal static string PethMainPsePower {
            get {
                return ResourceManager.GetString("PethMainPsePower", resourceCulture);
            }
        }
        
        internal static string PethMainPseUsageThreshold {
            get {
                return ResourceManager.GetString("PethMainPseUsageThreshold", resourceCulture);
            }
        }
        
        internal static string PethPowerBudgetCritical {
            get {
                return ResourceManager.GetString("PethPowerBudgetCritical", resourceCulture);
            }
        }
        
        internal static string PethPowerBudgetHigh {
            get {
                return ResourceManager.GetString("PethPowerBudgetHigh", resourceCulture);
            }
        }
        
        internal static string PethPowerBudgetLow {
            get {
                return ResourceManager.GetString("PethPowerBudgetLow", resourceCulture);
            }
        }
        
        internal static string PethPsePortAdminEnable {
            get {
                return ResourceManager.GetString("PethPsePortAdminEnable", resourceCulture);
            }
        }
        
        internal static string PethPsePortDetectionStatus {
            get {
                return ResourceManager.GetString("PethPsePortDetectionStatus", resourceCulture);
            }
        }
        
        internal static string PethPsePortInvalidSignatureCounter {
            get {
                return ResourceManager.GetString("PethPsePortInvalidSignatureCounter", resourceCulture);
            }
        }
        
        internal static string PethPsePortMpsAbsentCounter {
            get {
                return ResourceManager.GetString("PethPsePortMpsAbsentCounter", resourceCulture);
            }
        }
        
        internal static string PethPsePortOverLoadCounter {
            get {
                return ResourceManager.GetString("PethPsePortOverLoadCounter", resourceCulture);
            }
        }
        
        internal static string PethPsePortPowerClassifications {
            get {
                return ResourceManager.GetString("PethPsePortPowerClassifications", resourceCulture);
            }
        }
        
        internal static string PethPsePortPowerDeniedCounter {
            get {
                return ResourceManager.GetString("PethPsePortPowerDeniedCounter", resourceCulture);
            }
        }
        
        internal static string PethPsePortPowerPriority {
            get {
                return ResourceManager.GetString("PethPsePortPowerPriority", resourceCulture);
            }
        }
        
        internal static string PethPsePortShortCounter {
            get {
                return ResourceManager.GetString("PethPsePortShortCounter", resourceCulture);
            }
        }
        
        internal static string PethPsePortType {
            get {
                return ResourceManager.GetString("PethPsePortType", resourceCulture);
            }
        }
        
        internal static string PHYTemperatureInfoProperty {
            get {
                return ResourceManager.GetString("PHYTemperatureInfoProperty", resourceCulture);
            }
        }
        
        internal static string PHYTemperatureInfoProperty105degrees {
            get {
                return ResourceManager.GetString("PHYTemperatureInfoProperty105degrees", resourceCulture);
            }
        }
        
        internal static string PHYTemperatureInfoProperty120degrees {
            get {
                return ResourceManager.GetString("PHYTemperatureInfoProperty120degrees", resourceCulture);
            }
        }
        
        internal static string PIMActiveBootstrap {
            get {
                return ResourceManager.GetString("PIMActiveBootstrap", resourceCulture);
            }
        }
        
        internal static string PIMActiveRP {
            get {
                return ResourceManager.GetString("PIMActiveRP", resourceCulture);
            }
        }
        
        internal static string PIMBootstrapSelection {
            get {
                return ResourceManager.GetString("PIMBootstrapSelection", resourceCulture);
            }
        }
        
        internal static string PIMDRIPAddress {
            get {
                return ResourceManager.GetString("PIMDRIPAddress", resourceCulture);
            }
        }
        
        internal static string PIMDrPriority {
            get {
                return ResourceManager.GetString("PIMDrPriority", resourceCulture);
            }
        }
        
        internal static string PIMGroupIP {
            get {
                return ResourceManager.GetString("PIMGroupIP", resourceCulture);
            }
        }
        
        internal static string PIMHelloHoldTime {
            get {
                return ResourceManager.GetString("PIMHelloHoldTime", resourceCulture);
            }
        }
        
        internal static string PimHelpText {
            get {
                return ResourceManager.GetString("PimHelpText", resourceCulture);
            }
        }
        
        internal static string PIMInterface {
            get {
                return ResourceManager.GetString("PIMInterface", resourceCulture);
            }
        }
        
        internal static string PIMInterfaceIP {
            get {
                return ResourceManager.GetString("PIMInterfaceIP", resourceCulture);
            }
        }
        
        internal static string PIMInterfaceSelection {
            get {
                return ResourceManager.GetString("PIMInterfaceSelection", resourceCulture);
            }
        }
        
        internal static string PIMMCGroup {
            get {
                return ResourceManager.GetString("PIMMCGroup", resourceCulture);
            }
        }
        
        internal static string PIMMessageInterval {
            get {
                return ResourceManager.GetString("PIMMessageInterval", resourceCulture);
            }
        }
        
        internal static string PIMMulticastTable {
            get {
                return ResourceManager.GetString("PIMMulticastTable", resourceCulture);
            }
        }
        
        internal static string PIMNeighborIP {
            get {
                return ResourceManager.GetString("PIMNeighborIP", resourceCulture);
            }
        }
        
        internal static string PIMNeighbors {
            get {
                return ResourceManager.GetString("PIMNeighbors", resourceCulture);
            }
        }
        
        internal static string PIMOutgoingInterface {
            get {
                return ResourceManager.GetString("PIMOutgoingInterface", resourceCulture);
            }
        }
        
        internal static string PIMPriority {
            get {
                return ResourceManager.GetString("PIMPriority", resourceCulture);
            }
        }
        
        internal static string PIMQueryInterval {
            get {
                return ResourceManager.GetString("PIMQueryInterval", resourceCulture);
            }
        }
        
        internal static string PIMRange {
            get {
                return ResourceManager.GetString("PIMRange", resourceCulture);
            }
        }
        
        internal static string PimRvPointRanges {
            get {
                return ResourceManager.GetString("PimRvPointRanges", resourceCulture);
            }
        }
        
        internal static string PIMRvPointSelection {
            get {
                return ResourceManager.GetString("PIMRvPointSelection", resourceCulture);
            }
        }
        
        internal static string PimSetButtonContent {
            get {
                return ResourceManager.GetString("PimSetButtonContent", resourceCulture);
            }
        }
        
        internal static string PIMSourceIP {
            get {
                return ResourceManager.GetString("PIMSourceIP", resourceCulture);
            }
        }
        
        internal static string PIMVirtualRouter {
            get {
                return ResourceManager.GetString("PIMVirtualRouter", resourceCulture);
            }
        }
        
        internal static string PIMVrf {
            get {
                return ResourceManager.GetString("PIMVrf", resourceCulture);
            }
        }
        
        internal static string PIMwizard {
            get {
                return ResourceManager.GetString("PIMwizard", resourceCulture);
            }
        }
        
        internal static string PingError {
            get {
                return ResourceManager.GetString("PingError", resourceCulture);
            }
        }
        
        internal static string PleasePromoteParentDeviceFirst {
            get {
                return ResourceManager.GetString("PleasePromoteParentDeviceFirst", resourceCulture);
            }
        }
        
        internal static string poePowerBudgetCheckFailed {
            get {
                return ResourceManager.GetString("poePowerBudgetCheckFailed", resourceCulture);
            }
        }
        
        internal static string poePowerBudgetExceeded {
            get {
                return ResourceManager.GetString("poePowerBudgetExceeded", resourceCulture);
            }
        }
        
        internal static string PointToPoint {
            get {
                return ResourceManager.GetString("PointToPoint", resourceCulture);
            }
        }
        
        internal static string PolicerAverageBandwidthIn {
            get {
                return ResourceManager.GetString("PolicerAverageBandwidthIn", resourceCulture);
            }
        }
        
        internal static string PolicerAverageBandwidthPass {
            get {
                return ResourceManager.GetString("PolicerAverageBandwidthPass", resourceCulture);
            }
        }
        
        internal static string PolicerAverageFrameSizeIn {
            get {
                return ResourceManager.GetString("PolicerAverageFrameSizeIn", resourceCulture);
            }
        }
        
        internal static string PolicerAverageFrameSizePass {
            get {
                return ResourceManager.GetString("PolicerAverageFrameSizePass", resourceCulture);
            }
        }
        
        internal static string PolicerBandwidthIn {
            get {
                return ResourceManager.GetString("PolicerBandwidthIn", resourceCulture);
            }
        }
        
        internal static string PolicerBandwidthPass {
            get {
                return ResourceManager.GetString("PolicerBandwidthPass", resourceCulture);
            }
        }
        
        internal static string PollInterval {
            get {
                return ResourceManager.GetString("PollInterval", resourceCulture);
            }
        }
        
        internal static string PollState {
            get {
                return ResourceManager.GetString("PollState", resourceCulture);
            }
        }
        
        internal static string PortColumnHeader {
            get {
                return ResourceManager.GetString("PortColumnHeader", resourceCulture);
            }
        }
        
        internal static string PORTCOUNTERS {
            get {
                return ResourceManager.GetString("PORTCOUNTERS", resourceCulture);
            }
        }
        
        internal static string PortFast {
            get {
                return ResourceManager.GetString("PortFast", resourceCulture);
            }
        }
        
        internal static string PortHelloTime {
            get {
                return ResourceManager.GetString("PortHelloTime", resourceCulture);
            }
        }
        
        internal static string PortInfo {
            get {
                return ResourceManager.GetString("PortInfo", resourceCulture);
            }
        }
        
        internal static string PortLinkType {
            get {
                return ResourceManager.GetString("PortLinkType", resourceCulture);
            }
        }
        
        internal static string PortMirroring {
            get {
                return ResourceManager.GetString("PortMirroring", resourceCulture);
            }
        }
        
        internal static string PortMirroringWizard {
            get {
                return ResourceManager.GetString("PortMirroringWizard", resourceCulture);
            }
        }
        
        internal static string PortMode {
            get {
                return ResourceManager.GetString("PortMode", resourceCulture);
            }
        }
        
        internal static string PortName {
            get {
                return ResourceManager.GetString("PortName", resourceCulture);
            }
        }
    }
}
