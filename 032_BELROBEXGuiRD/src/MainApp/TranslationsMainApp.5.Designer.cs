namespace BELROBEX.GuiRD.MainApp {
    /// <summary>
    ///   Klasa zasobu wymagająca polecenia do wyszukiwania tak przetłumaczonych ciągów itd.
    /// </summary>
    // Ta klasa została automatycznie wygenerowana za pomocą narzędzia StronglyTypedResourceBuilder
    // klasa za pomocą narzędzia takiego jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć składową, edytuj plik ResX, a następnie ponownie uruchom narzędzie ResGen
    // z opcją /str lub ponownie utwórz projekt VS.
    internal partial class TranslationsMainApp {
        
        internal static string PCCAddCardPropertyToPlotterContent {
            get {
                return ResourceManager.GetString("PCCAddCardPropertyToPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddCardPropertyToPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCAddCardPropertyToPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddCardPropertyToSnmpNorthboundContent {
            get {
                return ResourceManager.GetString("PCCAddCardPropertyToSnmpNorthboundContent", resourceCulture);
            }
        }
        
        internal static string PCCAddCardPropertyToSnmpNorthboundTooltip {
            get {
                return ResourceManager.GetString("PCCAddCardPropertyToSnmpNorthboundTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddCpuHQueueCounterContent {
            get {
                return ResourceManager.GetString("PCCAddCpuHQueueCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddCpuQosQueueCounterContent {
            get {
                return ResourceManager.GetString("PCCAddCpuQosQueueCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddCpuQosQueueCounterTooltip {
            get {
                return ResourceManager.GetString("PCCAddCpuQosQueueCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddHealthMonitorCPUStatusCounterContent {
            get {
                return ResourceManager.GetString("PCCAddHealthMonitorCPUStatusCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddHealthMonitorCPUStatusCounterTooltip {
            get {
                return ResourceManager.GetString("PCCAddHealthMonitorCPUStatusCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddHealthMonitorDiskStatusCounterContent {
            get {
                return ResourceManager.GetString("PCCAddHealthMonitorDiskStatusCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddHealthMonitorDiskStatusCounterTooltip {
            get {
                return ResourceManager.GetString("PCCAddHealthMonitorDiskStatusCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddHealthMonitorMemoryStatusCounterContent {
            get {
                return ResourceManager.GetString("PCCAddHealthMonitorMemoryStatusCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddHealthMonitorMemoryStatusCounterTooltip {
            get {
                return ResourceManager.GetString("PCCAddHealthMonitorMemoryStatusCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddHealthMonitorPropertyToPlotterContent {
            get {
                return ResourceManager.GetString("PCCAddHealthMonitorPropertyToPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddHealthMonitorPropertyToPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCAddHealthMonitorPropertyToPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddHQosQueueCounterTooltip {
            get {
                return ResourceManager.GetString("PCCAddHQosQueueCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddPortCounterContent {
            get {
                return ResourceManager.GetString("PCCAddPortCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddPortCounterTooltip {
            get {
                return ResourceManager.GetString("PCCAddPortCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddPortPropertyToPlotterContent {
            get {
                return ResourceManager.GetString("PCCAddPortPropertyToPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddPortPropertyToPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCAddPortPropertyToPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddPortPropertyToSnmpNorthboundContent {
            get {
                return ResourceManager.GetString("PCCAddPortPropertyToSnmpNorthboundContent", resourceCulture);
            }
        }
        
        internal static string PCCAddPortPropertyToSnmpNorthboundTooltip {
            get {
                return ResourceManager.GetString("PCCAddPortPropertyToSnmpNorthboundTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddqosPolicerCounterContent {
            get {
                return ResourceManager.GetString("PCCAddqosPolicerCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddqosPolicerCounterTooltip {
            get {
                return ResourceManager.GetString("PCCAddqosPolicerCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddQosPolicerPropertyToPlotterContent {
            get {
                return ResourceManager.GetString("PCCAddQosPolicerPropertyToPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddQosPolicerPropertyToPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCAddQosPolicerPropertyToPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddQosPolicerPropertyToSnmpNorthboundContent {
            get {
                return ResourceManager.GetString("PCCAddQosPolicerPropertyToSnmpNorthboundContent", resourceCulture);
            }
        }
        
        internal static string PCCAddQosPolicerPropertyToSnmpNorthboundTooltip {
            get {
                return ResourceManager.GetString("PCCAddQosPolicerPropertyToSnmpNorthboundTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddqosQueueCounterContent {
            get {
                return ResourceManager.GetString("PCCAddqosQueueCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddqosQueueCounterTooltip {
            get {
                return ResourceManager.GetString("PCCAddqosQueueCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddQosQueuePropertyToPlotterContent {
            get {
                return ResourceManager.GetString("PCCAddQosQueuePropertyToPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddQosQueuePropertyToPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCAddQosQueuePropertyToPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddQosQueuePropertyToSnmpNorthboundContent {
            get {
                return ResourceManager.GetString("PCCAddQosQueuePropertyToSnmpNorthboundContent", resourceCulture);
            }
        }
        
        internal static string PCCAddQosQueuePropertyToSnmpNorthboundTooltip {
            get {
                return ResourceManager.GetString("PCCAddQosQueuePropertyToSnmpNorthboundTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddSerialEthernetServiceCounterContent {
            get {
                return ResourceManager.GetString("PCCAddSerialEthernetServiceCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddSerialEthernetServiceCounterTooltip {
            get {
                return ResourceManager.GetString("PCCAddSerialEthernetServiceCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddSerialServiceCounterContent {
            get {
                return ResourceManager.GetString("PCCAddSerialServiceCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddSerialServiceServiceCounterTooltip {
            get {
                return ResourceManager.GetString("PCCAddSerialServiceServiceCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddSyncECounterContent {
            get {
                return ResourceManager.GetString("PCCAddSyncECounterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddSyncECounterTooltip {
            get {
                return ResourceManager.GetString("PCCAddSyncECounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAddTdmServiceCounterContent {
            get {
                return ResourceManager.GetString("PCCAddTdmServiceCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCAddTdmServiceCounterTooltip {
            get {
                return ResourceManager.GetString("PCCAddTdmServiceCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCAutoScrollLine {
            get {
                return ResourceManager.GetString("PCCAutoScrollLine", resourceCulture);
            }
        }
        
        internal static string PCCAutoUpdatePlotterContent {
            get {
                return ResourceManager.GetString("PCCAutoUpdatePlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCAutoUpdatePlotterTooltip {
            get {
                return ResourceManager.GetString("PCCAutoUpdatePlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCBundleInformationLabel {
            get {
                return ResourceManager.GetString("PCCBundleInformationLabel", resourceCulture);
            }
        }
        
        internal static string PCCCardColumnBundleHeader {
            get {
                return ResourceManager.GetString("PCCCardColumnBundleHeader", resourceCulture);
            }
        }
        
        internal static string PCCCardColumnCardHeader {
            get {
                return ResourceManager.GetString("PCCCardColumnCardHeader", resourceCulture);
            }
        }
        
        internal static string PCCCardColumnServiceHeader {
            get {
                return ResourceManager.GetString("PCCCardColumnServiceHeader", resourceCulture);
            }
        }
        
        internal static string PCCCardInformationLabel {
            get {
                return ResourceManager.GetString("PCCCardInformationLabel", resourceCulture);
            }
        }
        
        internal static string PCCConfigCardCounterContent {
            get {
                return ResourceManager.GetString("PCCConfigCardCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCConfigCpuQosQueueCounterContent {
            get {
                return ResourceManager.GetString("PCCConfigCpuQosQueueCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCConfigHealthMonitorCPUStatusCounterContent {
            get {
                return ResourceManager.GetString("PCCConfigHealthMonitorCPUStatusCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCConfigHealthMonitorDiskStatusCounterContent {
            get {
                return ResourceManager.GetString("PCCConfigHealthMonitorDiskStatusCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCConfigHealthMonitorMemoryStatusCounterContent {
            get {
                return ResourceManager.GetString("PCCConfigHealthMonitorMemoryStatusCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCConfigHQosQueueCounterContent {
            get {
                return ResourceManager.GetString("PCCConfigHQosQueueCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCConfigPortCounterContent {
            get {
                return ResourceManager.GetString("PCCConfigPortCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCConfigqosPolicerCounterContent {
            get {
                return ResourceManager.GetString("PCCConfigqosPolicerCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCConfigqosQueueCounterContent {
            get {
                return ResourceManager.GetString("PCCConfigqosQueueCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCConfigSerialEthernetServiceCounterContent {
            get {
                return ResourceManager.GetString("PCCConfigSerialEthernetServiceCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCConfigSyncECounterContent {
            get {
                return ResourceManager.GetString("PCCConfigSyncECounterContent", resourceCulture);
            }
        }
        
        internal static string PCCConfigTdmServiceCounterContent {
            get {
                return ResourceManager.GetString("PCCConfigTdmServiceCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCContentExport {
            get {
                return ResourceManager.GetString("PCCContentExport", resourceCulture);
            }
        }
        
        internal static string PCCContentExportRealTime {
            get {
                return ResourceManager.GetString("PCCContentExportRealTime", resourceCulture);
            }
        }
        
        internal static string PCCDeviceNameColumnHeader {
            get {
                return ResourceManager.GetString("PCCDeviceNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string PCCElementExtraInfoColumnHeader {
            get {
                return ResourceManager.GetString("PCCElementExtraInfoColumnHeader", resourceCulture);
            }
        }
        
        internal static string PCCElementExtraInfoHQosColumnHeader {
            get {
                return ResourceManager.GetString("PCCElementExtraInfoHQosColumnHeader", resourceCulture);
            }
        }
        
        internal static string PCCElementNameColumnHeader {
            get {
                return ResourceManager.GetString("PCCElementNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string PCCElementSelectedColumnHeader {
            get {
                return ResourceManager.GetString("PCCElementSelectedColumnHeader", resourceCulture);
            }
        }
        
        internal static string PCCElementTypeColumnHeader {
            get {
                return ResourceManager.GetString("PCCElementTypeColumnHeader", resourceCulture);
            }
        }
        
        internal static string PCCGraphOptionsContent {
            get {
                return ResourceManager.GetString("PCCGraphOptionsContent", resourceCulture);
            }
        }
        
        internal static string PCCgraphPane1 {
            get {
                return ResourceManager.GetString("PCCgraphPane1", resourceCulture);
            }
        }
        
        internal static string PCCgraphPane2 {
            get {
                return ResourceManager.GetString("PCCgraphPane2", resourceCulture);
            }
        }
        
        internal static string PCCgraphPane3 {
            get {
                return ResourceManager.GetString("PCCgraphPane3", resourceCulture);
            }
        }
        
        internal static string PCCHealthMonitorCoreNumber {
            get {
                return ResourceManager.GetString("PCCHealthMonitorCoreNumber", resourceCulture);
            }
        }
        
        internal static string PCCNodeColumnHeader {
            get {
                return ResourceManager.GetString("PCCNodeColumnHeader", resourceCulture);
            }
        }
        
        internal static string PCCNonSelectedPorts {
            get {
                return ResourceManager.GetString("PCCNonSelectedPorts", resourceCulture);
            }
        }
        
        internal static string PCCNonSelectedTdmServices {
            get {
                return ResourceManager.GetString("PCCNonSelectedTdmServices", resourceCulture);
            }
        }
        
        internal static string PCCPortInformationLabel {
            get {
                return ResourceManager.GetString("PCCPortInformationLabel", resourceCulture);
            }
        }
        
        internal static string PCCRemoveBundlePropertyFromPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveBundlePropertyFromPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveBundlePropertyFromSnmpNorthboundContent {
            get {
                return ResourceManager.GetString("PCCRemoveBundlePropertyFromSnmpNorthboundContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveBundlePropertyFromSnmpNorthboundTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveBundlePropertyFromSnmpNorthboundTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveBunldePropertyFromPlotterContent {
            get {
                return ResourceManager.GetString("PCCRemoveBunldePropertyFromPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveCardCounterContent {
            get {
                return ResourceManager.GetString("PCCRemoveCardCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveCardCounterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveCardCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveCardPropertyFromPlotterContent {
            get {
                return ResourceManager.GetString("PCCRemoveCardPropertyFromPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveCardPropertyFromPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveCardPropertyFromPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveCardPropertyFromSnmpNorthboundContent {
            get {
                return ResourceManager.GetString("PCCRemoveCardPropertyFromSnmpNorthboundContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveCardPropertyFromSnmpNorthboundTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveCardPropertyFromSnmpNorthboundTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveCpuQosQueueCounterContent {
            get {
                return ResourceManager.GetString("PCCRemoveCpuQosQueueCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveCpuQosQueueCounterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveCpuQosQueueCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveCpuQosQueuePropertyFromPlotterContent {
            get {
                return ResourceManager.GetString("PCCRemoveCpuQosQueuePropertyFromPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveCpuQosQueuePropertyFromPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveCpuQosQueuePropertyFromPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveHealthMonitorCPUStatusCounterContent {
            get {
                return ResourceManager.GetString("PCCRemoveHealthMonitorCPUStatusCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveHealthMonitorCPUStatusCounterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveHealthMonitorCPUStatusCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveHealthMonitorDiskStatusCounterContent {
            get {
                return ResourceManager.GetString("PCCRemoveHealthMonitorDiskStatusCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveHealthMonitorDiskStatusCounterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveHealthMonitorDiskStatusCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveHealthMonitorMemoryStatusCounterContent {
            get {
                return ResourceManager.GetString("PCCRemoveHealthMonitorMemoryStatusCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveHealthMonitorMemoryStatusCounterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveHealthMonitorMemoryStatusCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveHealthMonitorPropertyToPlotterContent {
            get {
                return ResourceManager.GetString("PCCRemoveHealthMonitorPropertyToPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveHealthMonitorPropertyToPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveHealthMonitorPropertyToPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveHQosQueueCounterContent {
            get {
                return ResourceManager.GetString("PCCRemoveHQosQueueCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveHQosQueueCounterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveHQosQueueCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveHQosQueuePropertyFromPlotterContent {
            get {
                return ResourceManager.GetString("PCCRemoveHQosQueuePropertyFromPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveHQosQueuePropertyFromPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveHQosQueuePropertyFromPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemovePortCounterContent {
            get {
                return ResourceManager.GetString("PCCRemovePortCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemovePortCounterTooltip {
            get {
                return ResourceManager.GetString("PCCRemovePortCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemovePortPropertyFromPlotterContent {
            get {
                return ResourceManager.GetString("PCCRemovePortPropertyFromPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemovePortPropertyFromPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCRemovePortPropertyFromPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemovePortPropertyFromSnmpNorthboundContent {
            get {
                return ResourceManager.GetString("PCCRemovePortPropertyFromSnmpNorthboundContent", resourceCulture);
            }
        }
        
        internal static string PCCRemovePortPropertyFromSnmpNorthboundTooltip {
            get {
                return ResourceManager.GetString("PCCRemovePortPropertyFromSnmpNorthboundTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveqosPolicerCounterContent {
            get {
                return ResourceManager.GetString("PCCRemoveqosPolicerCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveqosPolicerCounterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveqosPolicerCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveQosPolicerPropertyFromPlotterContent {
            get {
                return ResourceManager.GetString("PCCRemoveQosPolicerPropertyFromPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveQosPolicerPropertyFromPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveQosPolicerPropertyFromPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveQosPolicerPropertyFromSnmpNorthboundContent {
            get {
                return ResourceManager.GetString("PCCRemoveQosPolicerPropertyFromSnmpNorthboundContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveQosPolicerPropertyFromSnmpNorthboundTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveQosPolicerPropertyFromSnmpNorthboundTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveqosQueueCounterContent {
            get {
                return ResourceManager.GetString("PCCRemoveqosQueueCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveqosQueueCounterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveqosQueueCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveQosQueuePropertyFromPlotterContent {
            get {
                return ResourceManager.GetString("PCCRemoveQosQueuePropertyFromPlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveQosQueuePropertyFromPlotterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveQosQueuePropertyFromPlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveQosQueuePropertyFromSnmpNorthboundContent {
            get {
                return ResourceManager.GetString("PCCRemoveQosQueuePropertyFromSnmpNorthboundContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveQosQueuePropertyFromSnmpNorthboundTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveQosQueuePropertyFromSnmpNorthboundTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveSerialEthernetServiceCounterContent {
            get {
                return ResourceManager.GetString("PCCRemoveSerialEthernetServiceCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveSerialEthernetServiceCounterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveSerialEthernetServiceCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveSerialServiceCounterContent {
            get {
                return ResourceManager.GetString("PCCRemoveSerialServiceCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveSerialServiceCounterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveSerialServiceCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveSyncECounterContent {
            get {
                return ResourceManager.GetString("PCCRemoveSyncECounterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveSyncECounterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveSyncECounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCRemoveTdmServiceCounterContent {
            get {
                return ResourceManager.GetString("PCCRemoveTdmServiceCounterContent", resourceCulture);
            }
        }
        
        internal static string PCCRemoveTdmServiceCounterTooltip {
            get {
                return ResourceManager.GetString("PCCRemoveTdmServiceCounterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCSelectedPorts {
            get {
                return ResourceManager.GetString("PCCSelectedPorts", resourceCulture);
            }
        }
        
        internal static string PCCSelectedTdmServices {
            get {
                return ResourceManager.GetString("PCCSelectedTdmServices", resourceCulture);
            }
        }
        
        internal static string PCCServiceNameColumnHeader {
            get {
                return ResourceManager.GetString("PCCServiceNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string PCCShowArgumentLine {
            get {
                return ResourceManager.GetString("PCCShowArgumentLine", resourceCulture);
            }
        }
        
        internal static string PCCShowLabels {
            get {
                return ResourceManager.GetString("PCCShowLabels", resourceCulture);
            }
        }
        
        internal static string PCCShowShowArgumentLabels {
            get {
                return ResourceManager.GetString("PCCShowShowArgumentLabels", resourceCulture);
            }
        }
        
        internal static string PCCShowValueLabelsLine {
            get {
                return ResourceManager.GetString("PCCShowValueLabelsLine", resourceCulture);
            }
        }
        
        internal static string PCCShowValueLine {
            get {
                return ResourceManager.GetString("PCCShowValueLine", resourceCulture);
            }
        }
        
        internal static string PCCStopAutoUpdatePlotterContent {
            get {
                return ResourceManager.GetString("PCCStopAutoUpdatePlotterContent", resourceCulture);
            }
        }
        
        internal static string PCCStopAutoUpdatePlotterTooltip {
            get {
                return ResourceManager.GetString("PCCStopAutoUpdatePlotterTooltip", resourceCulture);
            }
        }
        
        internal static string PCCTooltipExport {
            get {
                return ResourceManager.GetString("PCCTooltipExport", resourceCulture);
            }
        }
        
        internal static string PCCTooltipExportRealTime {
            get {
                return ResourceManager.GetString("PCCTooltipExportRealTime", resourceCulture);
            }
        }
        
        internal static string PersistConfigurationRequired {
            get {
                return ResourceManager.GetString("PersistConfigurationRequired", resourceCulture);
            }
        }
        
        internal static string PIMType {
            get {
                return ResourceManager.GetString("PIMType", resourceCulture);
            }
        }
        
        internal static string pl_PL {
            get {
                return ResourceManager.GetString("pl-PL", resourceCulture);
            }
        }
        
        internal static string PLConfigContent {
            get {
                return ResourceManager.GetString("PLConfigContent", resourceCulture);
            }
        }
        
        internal static string PLConfigTooltip {
            get {
                return ResourceManager.GetString("PLConfigTooltip", resourceCulture);
            }
        }
        
        internal static string PLCreateMstpContent {
            get {
                return ResourceManager.GetString("PLCreateMstpContent", resourceCulture);
            }
        }
        
        internal static string PLCreateMstpTooltip {
            get {
                return ResourceManager.GetString("PLCreateMstpTooltip", resourceCulture);
            }
        }
        
        internal static string PLCreateProtocolContent {
            get {
                return ResourceManager.GetString("PLCreateProtocolContent", resourceCulture);
            }
        }
        
        internal static string PLCreateProtocolTooltip {
            get {
                return ResourceManager.GetString("PLCreateProtocolTooltip", resourceCulture);
            }
        }
        
        internal static string PLDeleteMstpContent {
            get {
                return ResourceManager.GetString("PLDeleteMstpContent", resourceCulture);
            }
        }
        
        internal static string PLDeleteMstpTooltip {
            get {
                return ResourceManager.GetString("PLDeleteMstpTooltip", resourceCulture);
            }
        }
        
        internal static string PLDeleteProtocolContent {
            get {
                return ResourceManager.GetString("PLDeleteProtocolContent", resourceCulture);
            }
        }
        
        internal static string PLDeleteProtocolTooltip {
            get {
                return ResourceManager.GetString("PLDeleteProtocolTooltip", resourceCulture);
            }
        }
        
        internal static string PLDeleteRegionContent {
            get {
                return ResourceManager.GetString("PLDeleteRegionContent", resourceCulture);
            }
        }
        
        internal static string PLDeleteRegionTooltip {
            get {
                return ResourceManager.GetString("PLDeleteRegionTooltip", resourceCulture);
            }
        }
        
        internal static string PLLoadContent {
            get {
                return ResourceManager.GetString("PLLoadContent", resourceCulture);
            }
        }
        
        internal static string PLLoadTooltip {
            get {
                return ResourceManager.GetString("PLLoadTooltip", resourceCulture);
            }
        }
        
        internal static string PLModifyMstpContent {
            get {
                return ResourceManager.GetString("PLModifyMstpContent", resourceCulture);
            }
        }
        
        internal static string PLModifyMstpTooltip {
            get {
                return ResourceManager.GetString("PLModifyMstpTooltip", resourceCulture);
            }
        }
        
        internal static string PLModifyProtocolContent {
            get {
                return ResourceManager.GetString("PLModifyProtocolContent", resourceCulture);
            }
        }
        
        internal static string PLModifyProtocolTooltip {
            get {
                return ResourceManager.GetString("PLModifyProtocolTooltip", resourceCulture);
            }
        }
        
        internal static string PLModifyRegionContent {
            get {
                return ResourceManager.GetString("PLModifyRegionContent", resourceCulture);
            }
        }
        
        internal static string PLModifyRegionTooltip {
            get {
                return ResourceManager.GetString("PLModifyRegionTooltip", resourceCulture);
            }
        }
        
        internal static string PLModifyServiceIPContent {
            get {
                return ResourceManager.GetString("PLModifyServiceIPContent", resourceCulture);
            }
        }
        
        internal static string PLModifyServiceIPTooltip {
            get {
                return ResourceManager.GetString("PLModifyServiceIPTooltip", resourceCulture);
            }
        }
        
        internal static string PlotterDisplayRange {
            get {
                return ResourceManager.GetString("PlotterDisplayRange", resourceCulture);
            }
        }
        
        internal static string PlotterDisplayRangeWithTime {
            get {
                return ResourceManager.GetString("PlotterDisplayRangeWithTime", resourceCulture);
            }
        }
        
        internal static string PLProtocolsTitle {
            get {
                return ResourceManager.GetString("PLProtocolsTitle", resourceCulture);
            }
        }
        
        internal static string PLProtocolTypesTitle {
            get {
                return ResourceManager.GetString("PLProtocolTypesTitle", resourceCulture);
            }
        }
        
        internal static string PLShowL3GraphContent {
            get {
                return ResourceManager.GetString("PLShowL3GraphContent", resourceCulture);
            }
        }
        
        internal static string PLShowL3GraphTooltip {
            get {
                return ResourceManager.GetString("PLShowL3GraphTooltip", resourceCulture);
            }
        }
        
        internal static string PORT {
            get {
                return ResourceManager.GetString("PORT", resourceCulture);
            }
        }
        
        internal static string PortActionElpsControlVMQuestionText {
            get {
                return ResourceManager.GetString("PortActionElpsControlVMQuestionText", resourceCulture);
            }
        }
    }
}
