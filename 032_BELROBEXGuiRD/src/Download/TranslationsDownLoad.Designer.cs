namespace BELROBEX.GuiRD.Download {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class TranslationsDownLoad {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TranslationsDownLoad() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.Download.TranslationsDownLoad", typeof(TranslationsDownLoad).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AcceptTime {
            get {
                return ResourceManager.GetString("AcceptTime", resourceCulture);
            }
        }
        
        internal static string ActiveVersion {
            get {
                return ResourceManager.GetString("ActiveVersion", resourceCulture);
            }
        }
        
        internal static string BootLoaderVersion {
            get {
                return ResourceManager.GetString("BootLoaderVersion", resourceCulture);
            }
        }
        
        internal static string CardType {
            get {
                return ResourceManager.GetString("CardType", resourceCulture);
            }
        }
        
        internal static string ComponentsSameVersion {
            get {
                return ResourceManager.GetString("ComponentsSameVersion", resourceCulture);
            }
        }

        internal static string ComponentVersionsNotValidated {
            get {
                return ResourceManager.GetString("ComponentVersionsNotValidated", resourceCulture);
            }
        }
        
        internal static string ConfigAction {
            get {
                return ResourceManager.GetString("ConfigAction", resourceCulture);
            }
        }
        
        internal static string ConflictAlarm {
            get {
                return ResourceManager.GetString("ConflictAlarm", resourceCulture);
            }
        }
        
        internal static string DisplayName {
            get {
                return ResourceManager.GetString("DisplayName", resourceCulture);
            }
        }
        
        internal static string DLAutoExpand {
            get {
                return ResourceManager.GetString("DLAutoExpand", resourceCulture);
            }
        }
        
        internal static string DLConfiguredDevices {
            get {
                return ResourceManager.GetString("DLConfiguredDevices", resourceCulture);
            }
        }
        
        internal static string DLConfiguredElements {
            get {
                return ResourceManager.GetString("DLConfiguredElements", resourceCulture);
            }
        }
        
        internal static string DLContentAcceptAll {
            get {
                return ResourceManager.GetString("DLContentAcceptAll", resourceCulture);
            }
        }
        
        internal static string DLContentCollapseAll {
            get {
                return ResourceManager.GetString("DLContentCollapseAll", resourceCulture);
            }
        }
        
        internal static string DLContentCommitAll {
            get {
                return ResourceManager.GetString("DLContentCommitAll", resourceCulture);
            }
        }
        
        internal static string DLContentExpandAll {
            get {
                return ResourceManager.GetString("DLContentExpandAll", resourceCulture);
            }
        }
        
        internal static string DLContentExport {
            get {
                return ResourceManager.GetString("DLContentExport", resourceCulture);
            }
        }
        
        internal static string DLContentFallbackAll {
            get {
                return ResourceManager.GetString("DLContentFallbackAll", resourceCulture);
            }
        }
        
        internal static string DLContentRefreshAll {
            get {
                return ResourceManager.GetString("DLContentRefreshAll", resourceCulture);
            }
        }
        
        internal static string DLContentResetAll {
            get {
                return ResourceManager.GetString("DLContentResetAll", resourceCulture);
            }
        }
        
        internal static string DLContentSearch {
            get {
                return ResourceManager.GetString("DLContentSearch", resourceCulture);
            }
        }
        
        internal static string DLContentSetRules {
            get {
                return ResourceManager.GetString("DLContentSetRules", resourceCulture);
            }
        }
        
        internal static string DLContentUpgradeAll {
            get {
                return ResourceManager.GetString("DLContentUpgradeAll", resourceCulture);
            }
        }
        
        internal static string DLDifferenceDevices {
            get {
                return ResourceManager.GetString("DLDifferenceDevices", resourceCulture);
            }
        }
        
        internal static string DLDownloadInProgressContinueText {
            get {
                return ResourceManager.GetString("DLDownloadInProgressContinueText", resourceCulture);
            }
        }
        
        internal static string DLDownloadInProgressText {
            get {
                return ResourceManager.GetString("DLDownloadInProgressText", resourceCulture);
            }
        }
        
        internal static string DLDownloadInProgressTitle {
            get {
                return ResourceManager.GetString("DLDownloadInProgressTitle", resourceCulture);
            }
        }
        
        internal static string DLMeasuredDevices {
            get {
                return ResourceManager.GetString("DLMeasuredDevices", resourceCulture);
            }
        }
        
        internal static string DLMeasuredElements {
            get {
                return ResourceManager.GetString("DLMeasuredElements", resourceCulture);
            }
        }
        
        internal static string DLNrConfiguredNodes {
            get {
                return ResourceManager.GetString("DLNrConfiguredNodes", resourceCulture);
            }
        }
        
        internal static string DLNrDiffNodes {
            get {
                return ResourceManager.GetString("DLNrDiffNodes", resourceCulture);
            }
        }
        
        internal static string DLNrMeasuredNodes {
            get {
                return ResourceManager.GetString("DLNrMeasuredNodes", resourceCulture);
            }
        }

        internal static string DLNrOfConfiguredElements {
            get {
                return ResourceManager.GetString("DLNrOfConfiguredElements", resourceCulture);
            }
        }

        internal static string DLNrOfMeasuredElements {
            get {
                return ResourceManager.GetString("DLNrOfMeasuredElements", resourceCulture);
            }
        }
        
        internal static string DLNrOfSelectedElements {
            get {
                return ResourceManager.GetString("DLNrOfSelectedElements", resourceCulture);
            }
        }
        
        internal static string DLSelectedElements {
            get {
                return ResourceManager.GetString("DLSelectedElements", resourceCulture);
            }
        }
        
        internal static string DLtooltioSearch {
            get {
                return ResourceManager.GetString("DLtooltioSearch", resourceCulture);
            }
        }
        
        internal static string DLTooltipAcceptAll {
            get {
                return ResourceManager.GetString("DLTooltipAcceptAll", resourceCulture);
            }
        }
        
        internal static string DLTooltipAutoExpand {
            get {
                return ResourceManager.GetString("DLTooltipAutoExpand", resourceCulture);
            }
        }
        
        internal static string DLTooltipCollapseAll {
            get {
                return ResourceManager.GetString("DLTooltipCollapseAll", resourceCulture);
            }
        }
        
        internal static string DLTooltipCommitAll {
            get {
                return ResourceManager.GetString("DLTooltipCommitAll", resourceCulture);
            }
        }
        
        internal static string DLTooltipExpandAll {
            get {
                return ResourceManager.GetString("DLTooltipExpandAll", resourceCulture);
            }
        }
        
        internal static string DLTooltipExport {
            get {
                return ResourceManager.GetString("DLTooltipExport", resourceCulture);
            }
        }
        
        internal static string DLTooltipFallbackAll {
            get {
                return ResourceManager.GetString("DLTooltipFallbackAll", resourceCulture);
            }
        }
        
        internal static string DLTooltipRefreshAll {
            get {
                return ResourceManager.GetString("DLTooltipRefreshAll", resourceCulture);
            }
        }
        
        internal static string DLTooltipResetAll {
            get {
                return ResourceManager.GetString("DLTooltipResetAll", resourceCulture);
            }
        }
        
        internal static string DLTooltipSetRules {
            get {
                return ResourceManager.GetString("DLTooltipSetRules", resourceCulture);
            }
        }
        
        internal static string DLTooltipUpgradeAll {
            get {
                return ResourceManager.GetString("DLTooltipUpgradeAll", resourceCulture);
            }
        }
        
        internal static string ElementId {
            get {
                return ResourceManager.GetString("ElementId", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        internal static string FailedSaveCSV {
            get {
                return ResourceManager.GetString("FailedSaveCSV", resourceCulture);
            }
        }
        
        internal static string FailedToLoadTheDownloadSettings {
            get {
                return ResourceManager.GetString("FailedToLoadTheDownloadSettings", resourceCulture);
            }
        }
        
        internal static string FailedToSaveTheCSVfile {
            get {
                return ResourceManager.GetString("FailedToSaveTheCSVfile", resourceCulture);
            }
        }
        
        internal static string FailedToSaveTheDownloadSettings {
            get {
                return ResourceManager.GetString("FailedToSaveTheDownloadSettings", resourceCulture);
            }
        }
        
        internal static string HardwareEdition {
            get {
                return ResourceManager.GetString("HardwareEdition", resourceCulture);
            }
        }
        
        internal static string LoadName {
            get {
                return ResourceManager.GetString("LoadName", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string Network {
            get {
                return ResourceManager.GetString("Network", resourceCulture);
            }
        }
        
        internal static string NoFirmWareLoadsFound {
            get {
                return ResourceManager.GetString("NoFirmWareLoadsFound", resourceCulture);
            }
        }
        
        internal static string PldVersion {
            get {
                return ResourceManager.GetString("PldVersion", resourceCulture);
            }
        }
        
        internal static string PlotterCountersExportedTo {
            get {
                return ResourceManager.GetString("PlotterCountersExportedTo", resourceCulture);
            }
        }
        
        internal static string SavedCSV {
            get {
                return ResourceManager.GetString("SavedCSV", resourceCulture);
            }
        }
        
        internal static string Selected {
            get {
                return ResourceManager.GetString("Selected", resourceCulture);
            }
        }
        
        internal static string SetRules {
            get {
                return ResourceManager.GetString("SetRules", resourceCulture);
            }
        }
        
        internal static string Software {
            get {
                return ResourceManager.GetString("Software", resourceCulture);
            }
        }
        
        internal static string SpareVersion {
            get {
                return ResourceManager.GetString("SpareVersion", resourceCulture);
            }
        }
        
        internal static string TXCareOperatingSystem_Client {
            get {
                return ResourceManager.GetString("TXCareOperatingSystem-Client", resourceCulture);
            }
        }
        
        internal static string TXCareOperatingSystem_Server {
            get {
                return ResourceManager.GetString("TXCareOperatingSystem-Server", resourceCulture);
            }
        }
        
        internal static string TXCareSoftware_Client {
            get {
                return ResourceManager.GetString("TXCareSoftware-Client", resourceCulture);
            }
        }
        
        internal static string TXCareSoftware_Server {
            get {
                return ResourceManager.GetString("TXCareSoftware-Server", resourceCulture);
            }
        }
        
        internal static string UpgradeCommand {
            get {
                return ResourceManager.GetString("UpgradeCommand", resourceCulture);
            }
        }
        
        internal static string UpgradeProgress {
            get {
                return ResourceManager.GetString("UpgradeProgress", resourceCulture);
            }
        }
        
        internal static string UpgradeStatus {
            get {
                return ResourceManager.GetString("UpgradeStatus", resourceCulture);
            }
        }
        
        internal static string UpgradingTo {
            get {
                return ResourceManager.GetString("UpgradingTo", resourceCulture);
            }
        }
        
        internal static string ValidationRules {
            get {
                return ResourceManager.GetString("ValidationRules", resourceCulture);
            }
        }
        
        internal static string VersionConflictsCardsofType {
            get {
                return ResourceManager.GetString("VersionConflictsCardsofType", resourceCulture);
            }
        }
        
        internal static string VersionsOverview {
            get {
                return ResourceManager.GetString("VersionsOverview", resourceCulture);
            }
        }
        
        internal static string VersionState {
            get {
                return ResourceManager.GetString("VersionState", resourceCulture);
            }
        }
        
        internal static string VoltageMonitorSettingsVersion {
            get {
                return ResourceManager.GetString("VoltageMonitorSettingsVersion", resourceCulture);
            }
        }
        
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
