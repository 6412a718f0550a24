namespace BELROBEX.GuiRD.MainApp {
    internal partial class TranslationsMainApp {
        
        internal static string SCPort2ColumnHeader {
            get {
                return ResourceManager.GetString("SCPort2ColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCPort2NameColumnHeader {
            get {
                return ResourceManager.GetString("SCPort2NameColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCPort2ShortHaulLinkColumnHeader {
            get {
                return ResourceManager.GetString("SCPort2ShortHaulLinkColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCPort2StatusColumnHeader {
            get {
                return ResourceManager.GetString("SCPort2StatusColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCPriorityColumnHeader {
            get {
                return ResourceManager.GetString("SCPriorityColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCPseudowireIdColumnHeader {
            get {
                return ResourceManager.GetString("SCPseudowireIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCPwNameColumnHeader {
            get {
                return ResourceManager.GetString("SCPwNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCPwTableContent {
            get {
                return ResourceManager.GetString("SCPwTableContent", resourceCulture);
            }
        }
        
        internal static string SCQosTableContent {
            get {
                return ResourceManager.GetString("SCQosTableContent", resourceCulture);
            }
        }
        
        internal static string SCRefreshMonitorTableContent {
            get {
                return ResourceManager.GetString("SCRefreshMonitorTableContent", resourceCulture);
            }
        }
        
        internal static string SCRefreshMonitorTableTooltip {
            get {
                return ResourceManager.GetString("SCRefreshMonitorTableTooltip", resourceCulture);
            }
        }
        
        internal static string SCRequiredRxIntervalColumnHeader {
            get {
                return ResourceManager.GetString("SCRequiredRxIntervalColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCResetBundleBuffersContent {
            get {
                return ResourceManager.GetString("SCResetBundleBuffersContent", resourceCulture);
            }
        }
        
        internal static string SCResetBundleBuffersTooltip {
            get {
                return ResourceManager.GetString("SCResetBundleBuffersTooltip", resourceCulture);
            }
        }
        
        internal static string SCRingIdColumnHeader {
            get {
                return ResourceManager.GetString("SCRingIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCRingNodeRoleColumnHeader {
            get {
                return ResourceManager.GetString("SCRingNodeRoleColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCRingRingStateColumnHeader {
            get {
                return ResourceManager.GetString("SCRingRingStateColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCRingStatusColumnHeader {
            get {
                return ResourceManager.GetString("SCRingStatusColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCRingTableContent {
            get {
                return ResourceManager.GetString("SCRingTableContent", resourceCulture);
            }
        }
        
        internal static string SCRplPortColumnHeader {
            get {
                return ResourceManager.GetString("SCRplPortColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCRxDelayLevelColumnHeader {
            get {
                return ResourceManager.GetString("SCRxDelayLevelColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCRxFpgaLevelColumnHeader {
            get {
                return ResourceManager.GetString("SCRxFpgaLevelColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCRxFrameWithLInd {
            get {
                return ResourceManager.GetString("SCRxFrameWithLInd", resourceCulture);
            }
        }
        
        internal static string SCRxFrameWithMInd {
            get {
                return ResourceManager.GetString("SCRxFrameWithMInd", resourceCulture);
            }
        }
        
        internal static string SCRxFrameWithRInd {
            get {
                return ResourceManager.GetString("SCRxFrameWithRInd", resourceCulture);
            }
        }
        
        internal static string SCRxJbLevelColumnHeader {
            get {
                return ResourceManager.GetString("SCRxJbLevelColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCRxPacketsReceived {
            get {
                return ResourceManager.GetString("SCRxPacketsReceived", resourceCulture);
            }
        }
        
        internal static string SCSerialEthernetMasterCardNameColumnHeader {
            get {
                return ResourceManager.GetString("SCSerialEthernetMasterCardNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCSerialEthernetPortIdColumnHeader {
            get {
                return ResourceManager.GetString("SCSerialEthernetPortIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCSerialEthernetPortPollErrorForMasterColumnHeader {
            get {
                return ResourceManager.GetString("SCSerialEthernetPortPollErrorForMasterColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCSerialEthernetPortPollErrorForSlaveColumnHeader {
            get {
                return ResourceManager.GetString("SCSerialEthernetPortPollErrorForSlaveColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCSerialEthernetPortSpecificPollErrorForSlaveColumnHeader {
            get {
                return ResourceManager.GetString("SCSerialEthernetPortSpecificPollErrorForSlaveColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCSerialEthernetPortStatusColumnHeader {
            get {
                return ResourceManager.GetString("SCSerialEthernetPortStatusColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCSerialEthernetSlavePortNameColumnHeader {
            get {
                return ResourceManager.GetString("SCSerialEthernetSlavePortNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCSerialEthernetTableContent {
            get {
                return ResourceManager.GetString("SCSerialEthernetTableContent", resourceCulture);
            }
        }
        
        internal static string SCServiceNameColumnHeader {
            get {
                return ResourceManager.GetString("SCServiceNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCServicePriorityColumnHeader {
            get {
                return ResourceManager.GetString("SCServicePriorityColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCServicePropsContent {
            get {
                return ResourceManager.GetString("SCServicePropsContent", resourceCulture);
            }
        }
        
        internal static string SCServiceTypeColumnHeader {
            get {
                return ResourceManager.GetString("SCServiceTypeColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCServiceUsageColumnHeader {
            get {
                return ResourceManager.GetString("SCServiceUsageColumnHeader", resourceCulture);
            }
        }

        internal static string SCSessionStateColumnHeader {
            get {
                return ResourceManager.GetString("SCSessionStateColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCShareableLspColumnHeader {
            get {
                return ResourceManager.GetString("SCShareableLspColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCShareableLspTunnelsColumnHeader {
            get {
                return ResourceManager.GetString("SCShareableLspTunnelsColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCShowHide {
            get {
                return ResourceManager.GetString("SCShowHide", resourceCulture);
            }
        }
        
        internal static string SCShowHideTooltip {
            get {
                return ResourceManager.GetString("SCShowHideTooltip", resourceCulture);
            }
        }
        
        internal static string SCSinglePathColumnHeader {
            get {
                return ResourceManager.GetString("SCSinglePathColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCSourceDeviceColumnHeader {
            get {
                return ResourceManager.GetString("SCSourceDeviceColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCSourceNodeColumnHeader {
            get {
                return ResourceManager.GetString("SCSourceNodeColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCSourcePwIdColumnHeader {
            get {
                return ResourceManager.GetString("SCSourcePwIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCStaticMacTableContent {
            get {
                return ResourceManager.GetString("SCStaticMacTableContent", resourceCulture);
            }
        }
        
        internal static string SCStaticMacTableTooltip {
            get {
                return ResourceManager.GetString("SCStaticMacTableTooltip", resourceCulture);
            }
        }
        
        internal static string SCStickyMacColumnHeader {
            get {
                return ResourceManager.GetString("SCStickyMacColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCStickyMacContent {
            get {
                return ResourceManager.GetString("SCStickyMacContent", resourceCulture);
            }
        }
        
        internal static string SCStickyMacTooltip {
            get {
                return ResourceManager.GetString("SCStickyMacTooltip", resourceCulture);
            }
        }
        
        internal static string SCTdmBaudrateColumnHeader {
            get {
                return ResourceManager.GetString("SCTdmBaudrateColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCTdmFm0ModeColumnHeader {
            get {
                return ResourceManager.GetString("SCTdmFm0ModeColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCTdmProtocolColumnHeader {
            get {
                return ResourceManager.GetString("SCTdmProtocolColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCTdmSyncTypeColumnHeader {
            get {
                return ResourceManager.GetString("SCTdmSyncTypeColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCTdmTableContent {
            get {
                return ResourceManager.GetString("SCTdmTableContent", resourceCulture);
            }
        }
        
        internal static string SCTdmTypeColumnHeader {
            get {
                return ResourceManager.GetString("SCTdmTypeColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCTunnelDestinationDeviceColumnHeader {
            get {
                return ResourceManager.GetString("SCTunnelDestinationDeviceColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCTunnelIdColumnHeader {
            get {
                return ResourceManager.GetString("SCTunnelIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCTunnelNameColumnHeader {
            get {
                return ResourceManager.GetString("SCTunnelNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCTunnelSharedColumnHeader {
            get {
                return ResourceManager.GetString("SCTunnelSharedColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCTunnelSourceDeviceColumnHeader {
            get {
                return ResourceManager.GetString("SCTunnelSourceDeviceColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCTunnelTableContent {
            get {
                return ResourceManager.GetString("SCTunnelTableContent", resourceCulture);
            }
        }
        
        internal static string SCUseHQosColumnHeader {
            get {
                return ResourceManager.GetString("SCUseHQosColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCUseHQosPortColumnHeader {
            get {
                return ResourceManager.GetString("SCUseHQosPortColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVlanIdColumnHeader {
            get {
                return ResourceManager.GetString("SCVlanIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVlanTagUntagEgressModeColumnHeader {
            get {
                return ResourceManager.GetString("SCVlanTagUntagEgressModeColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVlanTagUntagEgressVlanIdColumnHeader {
            get {
                return ResourceManager.GetString("SCVlanTagUntagEgressVlanIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVlanTagUntagEndpointColumnHeader {
            get {
                return ResourceManager.GetString("SCVlanTagUntagEndpointColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVlanTagUntagIngressDoubleTagColumnHeader {
            get {
                return ResourceManager.GetString("SCVlanTagUntagIngressDoubleTagColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVlanTagUntagIngressPrioTagColumnHeader {
            get {
                return ResourceManager.GetString("SCVlanTagUntagIngressPrioTagColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVlanTagUntagIngressUntagColumnHeader {
            get {
                return ResourceManager.GetString("SCVlanTagUntagIngressUntagColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVlanTagUntagTableContent {
            get {
                return ResourceManager.GetString("SCVlanTagUntagTableContent", resourceCulture);
            }
        }
        
        internal static string SCVoiceProtocolAppAccountStatus1ColumnHeader {
            get {
                return ResourceManager.GetString("SCVoiceProtocolAppAccountStatus1ColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVoiceProtocolAppAccountStatus2ColumnHeader {
            get {
                return ResourceManager.GetString("SCVoiceProtocolAppAccountStatus2ColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVoiceProtocolAppCardAddressColumnHeader {
            get {
                return ResourceManager.GetString("SCVoiceProtocolAppCardAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVoiceProtocolAppPortAddressColumnHeader {
            get {
                return ResourceManager.GetString("SCVoiceProtocolAppPortAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVoiceServiceCardAddressColumnHeader {
            get {
                return ResourceManager.GetString("SCVoiceServiceCardAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVoiceServiceGatewayIpAddressColumnHeader {
            get {
                return ResourceManager.GetString("SCVoiceServiceGatewayIpAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVoiceServiceInServiceColumnHeader {
            get {
                return ResourceManager.GetString("SCVoiceServiceInServiceColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVoiceServiceIpAddressColumnHeader {
            get {
                return ResourceManager.GetString("SCVoiceServiceIpAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string SCVoiceServiceTableContent {
            get {
                return ResourceManager.GetString("SCVoiceServiceTableContent", resourceCulture);
            }
        }
        
        internal static string SCVoiceServiceVlanIdColumnHeader {
            get {
                return ResourceManager.GetString("SCVoiceServiceVlanIdColumnHeader", resourceCulture);
            }
        }

        internal static string SCWtrTimerColumnHeader {
            get {
                return ResourceManager.GetString("SCWtrTimerColumnHeader", resourceCulture);
            }
        }
        
        internal static string SEAsyncSpeedOffsetColumnHeader {
            get {
                return ResourceManager.GetString("SEAsyncSpeedOffsetColumnHeader", resourceCulture);
            }
        }
        
        internal static string SEBitRateColumnHeader {
            get {
                return ResourceManager.GetString("SEBitRateColumnHeader", resourceCulture);
            }
        }
        
        internal static string SEDataBitsColumnHeader {
            get {
                return ResourceManager.GetString("SEDataBitsColumnHeader", resourceCulture);
            }
        }
        
        internal static string SEInterfaceTypeColumnHeader {
            get {
                return ResourceManager.GetString("SEInterfaceTypeColumnHeader", resourceCulture);
            }
        }
        
        internal static string SelectGroup {
            get {
                return ResourceManager.GetString("SelectGroup", resourceCulture);
            }
        }
        
        internal static string SEParityColumnHeader {
            get {
                return ResourceManager.GetString("SEParityColumnHeader", resourceCulture);
            }
        }
        
        internal static string SEPollingColumnHeader {
            get {
                return ResourceManager.GetString("SEPollingColumnHeader", resourceCulture);
            }
        }
        
        internal static string Serial {
            get {
                return ResourceManager.GetString("Serial", resourceCulture);
            }
        }
        
        internal static string ServiceColumnHeader {
            get {
                return ResourceManager.GetString("ServiceColumnHeader", resourceCulture);
            }
        }
        
        internal static string SEStopBitsColumnHeader {
            get {
                return ResourceManager.GetString("SEStopBitsColumnHeader", resourceCulture);
            }
        }
        
        internal static string SettingsSaved {
            get {
                return ResourceManager.GetString("SettingsSaved", resourceCulture);
            }
        }
        
        internal static string SnmpAddCounterDescriptionLabel {
            get {
                return ResourceManager.GetString("SnmpAddCounterDescriptionLabel", resourceCulture);
            }
        }
        
        internal static string SnmpAddCounterDescriptionTitle {
            get {
                return ResourceManager.GetString("SnmpAddCounterDescriptionTitle", resourceCulture);
            }
        }
        
        internal static string SnmpAddonEnabled {
            get {
                return ResourceManager.GetString("SnmpAddonEnabled", resourceCulture);
            }
        }
        
        internal static string SnmpAddRemoveCounters {
            get {
                return ResourceManager.GetString("SnmpAddRemoveCounters", resourceCulture);
            }
        }
        
        internal static string SnmpAgentSettings {
            get {
                return ResourceManager.GetString("SnmpAgentSettings", resourceCulture);
            }
        }
        
        internal static string SnmpAuthenticationPasswordNeeded {
            get {
                return ResourceManager.GetString("SnmpAuthenticationPasswordNeeded", resourceCulture);
            }
        }
        
        internal static string SnmpAuthPassword {
            get {
                return ResourceManager.GetString("SnmpAuthPassword", resourceCulture);
            }
        }
        
        internal static string SnmpAuthProtocol {
            get {
                return ResourceManager.GetString("SnmpAuthProtocol", resourceCulture);
            }
        }
        
        internal static string SnmpCommunity {
            get {
                return ResourceManager.GetString("SnmpCommunity", resourceCulture);
            }
        }
        
        internal static string SnmpConfiguration {
            get {
                return ResourceManager.GetString("SnmpConfiguration", resourceCulture);
            }
        }
        
        internal static string SnmpEncrPassword {
            get {
                return ResourceManager.GetString("SnmpEncrPassword", resourceCulture);
            }
        }
        
        internal static string SnmpEncrProtocol {
            get {
                return ResourceManager.GetString("SnmpEncrProtocol", resourceCulture);
            }
        }
        
        internal static string SnmpEncryptionPasswordNeeded {
            get {
                return ResourceManager.GetString("SnmpEncryptionPasswordNeeded", resourceCulture);
            }
        }
        
        internal static string SnmpHeartbeatEnabled {
            get {
                return ResourceManager.GetString("SnmpHeartbeatEnabled", resourceCulture);
            }
        }
        
        internal static string SnmpInvalidIpAddress {
            get {
                return ResourceManager.GetString("SnmpInvalidIpAddress", resourceCulture);
            }
        }
        
        internal static string SnmpInvalidManagerIpAddress {
            get {
                return ResourceManager.GetString("SnmpInvalidManagerIpAddress", resourceCulture);
            }
        }
        
        internal static string SnmpInvalidRedundantIpAddress {
            get {
                return ResourceManager.GetString("SnmpInvalidRedundantIpAddress", resourceCulture);
            }
        }
        
        internal static string SnmpIpAddressAndPort {
            get {
                return ResourceManager.GetString("SnmpIpAddressAndPort", resourceCulture);
            }
        }
        
        internal static string SnmpManagersIpAddressAndPort {
            get {
                return ResourceManager.GetString("SnmpManagersIpAddressAndPort", resourceCulture);
            }
        }
        
        internal static string SnmpManagersSettings {
            get {
                return ResourceManager.GetString("SnmpManagersSettings", resourceCulture);
            }
        }
        
        internal static string SnmpMonitorCounters {
            get {
                return ResourceManager.GetString("SnmpMonitorCounters", resourceCulture);
            }
        }
        
        internal static string SnmpMonitorTableDatabaseIdColumnHeader {
            get {
                return ResourceManager.GetString("SnmpMonitorTableDatabaseIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string SnmpMonitorTableDescriptionColumnHeader {
            get {
                return ResourceManager.GetString("SnmpMonitorTableDescriptionColumnHeader", resourceCulture);
            }
        }
        
        internal static string SnmpMonitorTableElementAddressColumnHeader {
            get {
                return ResourceManager.GetString("SnmpMonitorTableElementAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string SnmpMonitorTablePropertyNameColumnHeader {
            get {
                return ResourceManager.GetString("SnmpMonitorTablePropertyNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string SnmpMonitorTableRowIndexColumnHeader {
            get {
                return ResourceManager.GetString("SnmpMonitorTableRowIndexColumnHeader", resourceCulture);
            }
        }
        
        internal static string SnmpMonitorTableTableNameColumnHeader {
            get {
                return ResourceManager.GetString("SnmpMonitorTableTableNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string SnmpPasswordType {
            get {
                return ResourceManager.GetString("SnmpPasswordType", resourceCulture);
            }
        }
        
        internal static string SnmpRedundantIpAddressAndPort {
            get {
                return ResourceManager.GetString("SnmpRedundantIpAddressAndPort", resourceCulture);
            }
        }
        
        internal static string SnmpRefreshInterval {
            get {
                return ResourceManager.GetString("SnmpRefreshInterval", resourceCulture);
            }
        }
        
        internal static string SnmpRemovePropertyFromSnmpNorthboundContent {
            get {
                return ResourceManager.GetString("SnmpRemovePropertyFromSnmpNorthboundContent", resourceCulture);
            }
        }
        
        internal static string SnmpRemovePropertyFromSnmpNorthboundTooltip {
            get {
                return ResourceManager.GetString("SnmpRemovePropertyFromSnmpNorthboundTooltip", resourceCulture);
            }
        }
        
        internal static string SnmpSaveSettingsCommand {
            get {
                return ResourceManager.GetString("SnmpSaveSettingsCommand", resourceCulture);
            }
        }
        
        internal static string SnmpV2Enabled {
            get {
                return ResourceManager.GetString("SnmpV2Enabled", resourceCulture);
            }
        }
        
        internal static string SnmpV2NorV3Enabled {
            get {
                return ResourceManager.GetString("SnmpV2NorV3Enabled", resourceCulture);
            }
        }
        
        internal static string SnmpV3AdminSettings {
            get {
                return ResourceManager.GetString("SnmpV3AdminSettings", resourceCulture);
            }
        }
        
        internal static string SnmpV3Enabled {
            get {
                return ResourceManager.GetString("SnmpV3Enabled", resourceCulture);
            }
        }
        
        internal static string SnmpV3UserSettings {
            get {
                return ResourceManager.GetString("SnmpV3UserSettings", resourceCulture);
            }
        }
        
        internal static string StarMasterOn {
            get {
                return ResourceManager.GetString("StarMasterOn", resourceCulture);
            }
        }
        
        internal static string StarRedundantOn {
            get {
                return ResourceManager.GetString("StarRedundantOn", resourceCulture);
            }
        }
        
        internal static string StartRedundancyInvalidIpAddress {
            get {
                return ResourceManager.GetString("StartRedundancyInvalidIpAddress", resourceCulture);
            }
        }
        
        internal static string StartRedundancySaveIpAddress {
            get {
                return ResourceManager.GetString("StartRedundancySaveIpAddress", resourceCulture);
            }
        }
        
        internal static string StaticRoutingDestinationColumnHeader {
            get {
                return ResourceManager.GetString("StaticRoutingDestinationColumnHeader", resourceCulture);
            }
        }
        
        internal static string StaticRoutingDistanceColumnHeader {
            get {
                return ResourceManager.GetString("StaticRoutingDistanceColumnHeader", resourceCulture);
            }
        }
        
        internal static string StaticRoutingType {
            get {
                return ResourceManager.GetString("StaticRoutingType", resourceCulture);
            }
        }
        
        internal static string StaticRoutingViaColumnHeader {
            get {
                return ResourceManager.GetString("StaticRoutingViaColumnHeader", resourceCulture);
            }
        }
        
        internal static string StopServers {
            get {
                return ResourceManager.GetString("StopServers", resourceCulture);
            }
        }
        
        internal static string StopServersQuestion {
            get {
                return ResourceManager.GetString("StopServersQuestion", resourceCulture);
            }
        }
        
        internal static string SwitchedOver {
            get {
                return ResourceManager.GetString("SwitchedOver", resourceCulture);
            }
        }
        
        internal static string SwitchedOverMessageBoxTitle {
            get {
                return ResourceManager.GetString("SwitchedOverMessageBoxTitle", resourceCulture);
            }
        }
        
        internal static string SyncEClockInformationLabel {
            get {
                return ResourceManager.GetString("SyncEClockInformationLabel", resourceCulture);
            }
        }
        
        internal static string SyncESystemInformationLabel {
            get {
                return ResourceManager.GetString("SyncESystemInformationLabel", resourceCulture);
            }
        }
        
        internal static string Synchronous {
            get {
                return ResourceManager.GetString("Synchronous", resourceCulture);
            }
        }
        
        internal static string TabNumberIPACL {
            get {
                return ResourceManager.GetString("TabNumberIPACL", resourceCulture);
            }
        }
        
        internal static string TabNumberMACACL {
            get {
                return ResourceManager.GetString("TabNumberMACACL", resourceCulture);
            }
        }
        
        internal static string TestAndLoopbackEnabled {
            get {
                return ResourceManager.GetString("TestAndLoopbackEnabled", resourceCulture);
            }
        }
        
        internal static string ToolNodeDefaultGateway {
            get {
                return ResourceManager.GetString("ToolNodeDefaultGateway", resourceCulture);
            }
        }
        
        internal static string ToolNodeIpAddress {
            get {
                return ResourceManager.GetString("ToolNodeIpAddress", resourceCulture);
            }
        }
        
        internal static string ToolNodeNewIpAddress {
            get {
                return ResourceManager.GetString("ToolNodeNewIpAddress", resourceCulture);
            }
        }
        
        internal static string ToolNodeSubnetMask {
            get {
                return ResourceManager.GetString("ToolNodeSubnetMask", resourceCulture);
            }
        }
        
        internal static string ToolRedNodeDefaultGateway {
            get {
                return ResourceManager.GetString("ToolRedNodeDefaultGateway", resourceCulture);
            }
        }
        
        internal static string ToolRedNodeNewIpAddress {
            get {
                return ResourceManager.GetString("ToolRedNodeNewIpAddress", resourceCulture);
            }
        }
        
        internal static string ToolRedNodeSubnetMask {
            get {
                return ResourceManager.GetString("ToolRedNodeSubnetMask", resourceCulture);
            }
        }
        
        internal static string Trap {
            get {
                return ResourceManager.GetString("Trap", resourceCulture);
            }
        }
        
        internal static string True {
            get {
                return ResourceManager.GetString("True", resourceCulture);
            }
        }
        
        internal static string TunnelSubRingIdColumnHeader {
            get {
                return ResourceManager.GetString("TunnelSubRingIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string TXCareClient {
            get {
                return ResourceManager.GetString("TXCareClient", resourceCulture);
            }
        }
        
        internal static string TXCareClientExpertMode {
            get {
                return ResourceManager.GetString("TXCareClientExpertMode", resourceCulture);
            }
        }
        
        internal static string TXCareClientLNMMode {
            get {
                return ResourceManager.GetString("TXCareClientLNMMode", resourceCulture);
            }
        }
        
        internal static string TXCareClientRemote {
            get {
                return ResourceManager.GetString("TXCareClientRemote", resourceCulture);
            }
        }
        
        internal static string TXCareClientRemoteLNMMode {
            get {
                return ResourceManager.GetString("TXCareClientRemoteLNMMode", resourceCulture);
            }
        }
        
        internal static string TXCareInfo {
            get {
                return ResourceManager.GetString("TXCareInfo", resourceCulture);
            }
        }
        
        internal static string UmAuthenticationProviderHostNameColumnHeader {
            get {
                return ResourceManager.GetString("UmAuthenticationProviderHostNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string UmAuthenticationProviderPortColumnHeader {
            get {
                return ResourceManager.GetString("UmAuthenticationProviderPortColumnHeader", resourceCulture);
            }
        }
        
        internal static string UmAuthenticationProviders {
            get {
                return ResourceManager.GetString("UmAuthenticationProviders", resourceCulture);
            }
        }
        
        internal static string UMAuthenticationProvidersAdd {
            get {
                return ResourceManager.GetString("UMAuthenticationProvidersAdd", resourceCulture);
            }
        }
        
        internal static string UMAuthenticationProvidersAddTitle {
            get {
                return ResourceManager.GetString("UMAuthenticationProvidersAddTitle", resourceCulture);
            }
        }
        
        internal static string UMAuthenticationProvidersCannotDeleteProviderOfLoggedOnUserCaption {
            get {
                return ResourceManager.GetString("UMAuthenticationProvidersCannotDeleteProviderOfLoggedOnUserCaption", resourceCulture);
            }
        }
        
        internal static string UMAuthenticationProvidersCannotDeleteProviderOfLoggedOnUserText {
            get {
                return ResourceManager.GetString("UMAuthenticationProvidersCannotDeleteProviderOfLoggedOnUserText", resourceCulture);
            }
        }
        
        internal static string UMAuthenticationProvidersDelete {
            get {
                return ResourceManager.GetString("UMAuthenticationProvidersDelete", resourceCulture);
            }
        }
        
        internal static string UMAuthenticationProvidersDeleteConfirmationCaption {
            get {
                return ResourceManager.GetString("UMAuthenticationProvidersDeleteConfirmationCaption", resourceCulture);
            }
        }
        
        internal static string UMAuthenticationProvidersDeleteConfirmationText {
            get {
                return ResourceManager.GetString("UMAuthenticationProvidersDeleteConfirmationText", resourceCulture);
            }
        }
        
        internal static string UmAuthenticationProviderSharedSecretColumnHeader {
            get {
                return ResourceManager.GetString("UmAuthenticationProviderSharedSecretColumnHeader", resourceCulture);
            }
        }
        
        internal static string UmAuthenticationProvidersLabel {
            get {
                return ResourceManager.GetString("UmAuthenticationProvidersLabel", resourceCulture);
            }
        }
        
        internal static string UMAuthenticationProvidersNameLabel {
            get {
                return ResourceManager.GetString("UMAuthenticationProvidersNameLabel", resourceCulture);
            }
        }
        
        internal static string UmAuthenticationProviderSocketTimeoutColumnHeader {
            get {
                return ResourceManager.GetString("UmAuthenticationProviderSocketTimeoutColumnHeader", resourceCulture);
            }
        }
        
        internal static string UMAuthenticationProvidersTypeLabel {
            get {
                return ResourceManager.GetString("UMAuthenticationProvidersTypeLabel", resourceCulture);
            }
        }
        
        internal static string UmGeneral {
            get {
                return ResourceManager.GetString("UmGeneral", resourceCulture);
            }
        }
        
        internal static string UmLabelMaxConfigUsersCount {
            get {
                return ResourceManager.GetString("UmLabelMaxConfigUsersCount", resourceCulture);
            }
        }
        
        internal static string UmLabelMaxConfigUsersEnabled {
            get {
                return ResourceManager.GetString("UmLabelMaxConfigUsersEnabled", resourceCulture);
            }
        }
        
        internal static string UmNoAuthenticationProviderForUser {
            get {
                return ResourceManager.GetString("UmNoAuthenticationProviderForUser", resourceCulture);
            }
        }
        
        internal static string UmRadiusRadiusServersLabel {
            get {
                return ResourceManager.GetString("UmRadiusRadiusServersLabel", resourceCulture);
            }
        }
        
        internal static string UMServerNotSuccessfullyPingedCaption {
            get {
                return ResourceManager.GetString("UMServerNotSuccessfullyPingedCaption", resourceCulture);
            }
        }
    }
}
