namespace BELROBEX.GuiRD.MainApp {
    using System;
    
    
    internal partial class TranslationsMainApp {

        /// <summary>
        ///   Looks up a localized string similar to Both servers are running normally..
        /// </summary>
        internal static string BDRedundantStatusBothServersRunning {
            get {
                return ResourceManager.GetString("BDRedundantStatusBothServersRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Both servers are running normally.
        ///Do you want to restart?.
        /// </summary>
        internal static string BDRedundantStatusBothServersRunningQuestion {
            get {
                return ResourceManager.GetString("BDRedundantStatusBothServersRunningQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database not reachable over DCN or Data equipment face..
        /// </summary>
        internal static string BDRedundantStatusDatabasesCantBeSynced {
            get {
                return ResourceManager.GetString("BDRedundantStatusDatabasesCantBeSynced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database not reachable over DCN or Data equipment face.
        ///Restore the database or contact the support..
        /// </summary>
        internal static string BDRedundantStatusDatabasesCantBeSyncedQuestion {
            get {
                return ResourceManager.GetString("BDRedundantStatusDatabasesCantBeSyncedQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to start or stop the servers ?.
        /// </summary>
        internal static string BDRedundantStatusDoAction {
            get {
                return ResourceManager.GetString("BDRedundantStatusDoAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local.
        /// </summary>
        internal static string BDRedundantStatusMaster {
            get {
                return ResourceManager.GetString("BDRedundantStatusMaster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other Server can not be reached over DCN.
        ///.
        /// </summary>
        internal static string BDRedundantStatusNotReachableOverDCN {
            get {
                return ResourceManager.GetString("BDRedundantStatusNotReachableOverDCN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other Server can not be reached over LAN.
        ///Remote Update and Synchronization not possible.
        /// </summary>
        internal static string BDRedundantStatusNotReachableOverLAN {
            get {
                return ResourceManager.GetString("BDRedundantStatusNotReachableOverLAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database Redundancy is running normally..
        /// </summary>
        internal static string BDRedundantStatusRedundant {
            get {
                return ResourceManager.GetString("BDRedundantStatusRedundant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replication not up to Date but Local DB is Ready.
        /// </summary>
        internal static string BDRedundantStatusReplicationNOK {
            get {
                return ResourceManager.GetString("BDRedundantStatusReplicationNOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Action on Progress.
        /// </summary>
        internal static string BDRedundantStatusUserAction {
            get {
                return ResourceManager.GetString("BDRedundantStatusUserAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save redundancy configuration.
        /// </summary>
        internal static string BDSaveRedundancyContent {
            get {
                return ResourceManager.GetString("BDSaveRedundancyContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save the redundancy configuration.
        /// </summary>
        internal static string BDSaveRedundancyTooltip {
            get {
                return ResourceManager.GetString("BDSaveRedundancyTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Redundancy configuration sucessfully updated. Shutting down remote Database and GUI.
        ///Please restart the services using MW3 Server Status.
        /// </summary>
        internal static string BDSaveRemoteAndGuiShutdown {
            get {
                return ResourceManager.GetString("BDSaveRemoteAndGuiShutdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start the redundancy mechanism.
        /// </summary>
        internal static string BDStartRedundancyContent {
            get {
                return ResourceManager.GetString("BDStartRedundancyContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to start redundancy..
        /// </summary>
        internal static string BDStartRedundancyFailed {
            get {
                return ResourceManager.GetString("BDStartRedundancyFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Database Redundancy feature.
        ///If there is a need to determine which database served the displayed data, look for the Database_serverName logged in .NET event log..
        /// </summary>
        internal static string BDStartRedundancyTooltip {
            get {
                return ResourceManager.GetString("BDStartRedundancyTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait..
        /// </summary>
        internal static string BDStartRedundancyWait {
            get {
                return ResourceManager.GetString("BDStartRedundancyWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop redudancy mechainsm.
        /// </summary>
        internal static string BDStopRedundancyContent {
            get {
                return ResourceManager.GetString("BDStopRedundancyContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to stop redundancy..
        /// </summary>
        internal static string BDStopRedundancyFailed {
            get {
                return ResourceManager.GetString("BDStopRedundancyFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MW3 Stop redundancy.
        /// </summary>
        internal static string BDStopRedundancyTooltip {
            get {
                return ResourceManager.GetString("BDStopRedundancyTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to switch over..
        /// </summary>
        internal static string BDSwitchOverRedundancyFailed {
            get {
                return ResourceManager.GetString("BDSwitchOverRedundancyFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switchover done.
        ///Reconnect to the remaining server..
        /// </summary>
        internal static string BDSwitchOverRedundancySuccess {
            get {
                return ResourceManager.GetString("BDSwitchOverRedundancySuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switchover local and remote servers.
        /// </summary>
        internal static string BDSwitchRedundancyContent {
            get {
                return ResourceManager.GetString("BDSwitchRedundancyContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop the MySQL service on remote Server who is running.
        ///Execute a reverse backup to the MySQL service on remote Server who is running.
        ///Start the MySQL service on remote Server who has been switched over.
        ///Stop the MySQL service on local Server who is running..
        /// </summary>
        internal static string BDSwitchRedundancyTooltip {
            get {
                return ResourceManager.GetString("BDSwitchRedundancyTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;data bind error&gt;.
        /// </summary>
        internal static string BDTileRedundantError {
            get {
                return ResourceManager.GetString("BDTileRedundantError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restoring.
        /// </summary>
        internal static string BDUserActionDataBaseWait {
            get {
                return ResourceManager.GetString("BDUserActionDataBaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stopping servers.
        /// </summary>
        internal static string BDUserActionStoppingServersWait {
            get {
                return ResourceManager.GetString("BDUserActionStoppingServersWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database Redundancy.
        /// </summary>
        internal static string BDViewTitleContent {
            get {
                return ResourceManager.GetString("BDViewTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switch Over Database Servers..
        /// </summary>
        internal static string BDViewTitleTooltip {
            get {
                return ResourceManager.GetString("BDViewTitleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is the addon enabled?.
        /// </summary>
        internal static string CarIpAddonEnabled {
            get {
                return ResourceManager.GetString("CarIpAddonEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save settings.
        /// </summary>
        internal static string CarIpSaveSettingsCommand {
            get {
                return ResourceManager.GetString("CarIpSaveSettingsCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer 2.
        /// </summary>
        internal static string CategoryLayer2 {
            get {
                return ResourceManager.GetString("CategoryLayer2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer 3.
        /// </summary>
        internal static string CategoryLayer3 {
            get {
                return ResourceManager.GetString("CategoryLayer3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        internal static string CategoryOther {
            get {
                return ResourceManager.GetString("CategoryOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protocol Interaction.
        /// </summary>
        internal static string CategoryProtocolInteraction {
            get {
                return ResourceManager.GetString("CategoryProtocolInteraction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Security.
        /// </summary>
        internal static string CategorySecurity {
            get {
                return ResourceManager.GetString("CategorySecurity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear counters.
        /// </summary>
        internal static string CCClearCountersContent {
            get {
                return ResourceManager.GetString("CCClearCountersContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear network element counters.
        /// </summary>
        internal static string CCClearCountersTooltip {
            get {
                return ResourceManager.GetString("CCClearCountersTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure counters control.
        /// </summary>
        internal static string CCConfigCounterControlContent {
            get {
                return ResourceManager.GetString("CCConfigCounterControlContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure counters control.
        /// </summary>
        internal static string CCConfigCounterControlTooltip {
            get {
                return ResourceManager.GetString("CCConfigCounterControlTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Visible.
        /// </summary>
        internal static string CCConfigVisibleContent {
            get {
                return ResourceManager.GetString("CCConfigVisibleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh Monitor.
        /// </summary> 
        internal static string CCRefreshMonitorContent {
            get {
                return ResourceManager.GetString("CCRefreshMonitorContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        internal static string CCRefreshMonitorTooltip {
            get {
                return ResourceManager.GetString("CCRefreshMonitorTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password format limited to 45 ASCII characters..
        /// </summary>
        internal static string ChangeSnmpPassword {
            get {
                return ResourceManager.GetString("ChangeSnmpPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear.
        /// </summary>
        internal static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear user.
        /// </summary>
        internal static string ClearUserLayoutQuestion {
            get {
                return ResourceManager.GetString("ClearUserLayoutQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure that you wish to clear user layouts?.
        /// </summary>
        internal static string ClearUserLayoutQuestionText {
            get {
                return ResourceManager.GetString("ClearUserLayoutQuestionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click on port to open port tab!.
        /// </summary>
        internal static string ClickOnPortToOpen {
            get {
                return ResourceManager.GetString("ClickOnPortToOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Common Element Type.
        /// </summary>
        internal static string CommmonElementTypeColumnHeader {
            get {
                return ResourceManager.GetString("CommmonElementTypeColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add to graph.
        /// </summary>
        internal static string CommonAddDeviceToGraphContent {
            get {
                return ResourceManager.GetString("CommonAddDeviceToGraphContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add the device to the layout.
        /// </summary>
        internal static string CommonAddDeviceToGraphTooltip {
            get {
                return ResourceManager.GetString("CommonAddDeviceToGraphTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced.
        /// </summary>
        internal static string CommonAdvancedContent {
            get {
                return ResourceManager.GetString("CommonAdvancedContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection.
        /// </summary>
        internal static string CommonConnectionTitleContent {
            get {
                return ResourceManager.GetString("CommonConnectionTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selects connection mode.
        /// </summary>
        internal static string CommonConnectionTitleTooltip {
            get {
                return ResourceManager.GetString("CommonConnectionTitleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        internal static string CommonDatabaseBackupTimeHeader {
            get {
                return ResourceManager.GetString("CommonDatabaseBackupTimeHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database Name.
        /// </summary>
        internal static string CommonDatabaseNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonDatabaseNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server Name.
        /// </summary>
        internal static string CommonDatabaseServerNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonDatabaseServerNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Servers.
        /// </summary>
        internal static string CommonDatabaseServersTitleContent {
            get {
                return ResourceManager.GetString("CommonDatabaseServersTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dashboard of available servers.
        /// </summary>
        internal static string CommonDatabaseServersTitleTooltip {
            get {
                return ResourceManager.GetString("CommonDatabaseServersTitleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Databases.
        /// </summary>
        internal static string CommonDatabasesTitleContent {
            get {
                return ResourceManager.GetString("CommonDatabasesTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dashboard of available databases or backups.
        /// </summary>
        internal static string CommonDatabasesTitleTooltip {
            get {
                return ResourceManager.GetString("CommonDatabasesTitleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        internal static string CommonDatabaseVersionHeader {
            get {
                return ResourceManager.GetString("CommonDatabaseVersionHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device ID.
        /// </summary>
        internal static string CommonDeviceIdColumnHeader {
            get {
                return ResourceManager.GetString("CommonDeviceIdColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Name.
        /// </summary>
        internal static string CommonDeviceNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonDeviceNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device.
        /// </summary>
        internal static string CommonDeviceTitleContent {
            get {
                return ResourceManager.GetString("CommonDeviceTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dashboard of available devices.
        /// </summary>
        internal static string CommonDeviceTitleTooltip {
            get {
                return ResourceManager.GetString("CommonDeviceTitleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        internal static string CommonDeviceTypeColumnHeader {
            get {
                return ResourceManager.GetString("CommonDeviceTypeColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Type Name.
        /// </summary>
        internal static string CommonDeviceTypeNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonDeviceTypeNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Devices Type.
        /// </summary>
        internal static string CommonDeviceTypeTitleContent {
            get {
                return ResourceManager.GetString("CommonDeviceTypeTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dashboard of available device types.
        /// </summary>
        internal static string CommonDeviceTypeTitleTooltip {
            get {
                return ResourceManager.GetString("CommonDeviceTypeTitleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        internal static string CommonDisabled {
            get {
                return ResourceManager.GetString("CommonDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Common Element Address.
        /// </summary>
        internal static string CommonElementAddressColumnHeader {
            get {
                return ResourceManager.GetString("CommonElementAddressColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Common Element ready for protection switching.
        /// </summary>
        internal static string CommonElementCheckedColumnHeader {
            get {
                return ResourceManager.GetString("CommonElementCheckedColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Master/Slave.
        /// </summary>
        internal static string CommonElementMasterSlaveColumnHeader {
            get {
                return ResourceManager.GetString("CommonElementMasterSlaveColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Element Name.
        /// </summary>
        internal static string CommonElementNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonElementNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Element on which protection switching executes.
        /// </summary>
        internal static string CommonElementSelectedColumnHeader {
            get {
                return ResourceManager.GetString("CommonElementSelectedColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Running status.
        /// </summary>
        internal static string CommonElementStatusColumnHeader {
            get {
                return ResourceManager.GetString("CommonElementStatusColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        internal static string CommonEnabled {
            get {
                return ResourceManager.GetString("CommonEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forward Label.
        /// </summary>
        internal static string CommonForwardLabelColumnHeader {
            get {
                return ResourceManager.GetString("CommonForwardLabelColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        internal static string CommonGroupColumnHeader {
            get {
                return ResourceManager.GetString("CommonGroupColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link Name.
        /// </summary>
        internal static string CommonLinkNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonLinkNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link.
        /// </summary>
        internal static string CommonLinkTitleContent {
            get {
                return ResourceManager.GetString("CommonLinkTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dashboard of available links.
        /// </summary>
        internal static string CommonLinkTitleTooltip {
            get {
                return ResourceManager.GetString("CommonLinkTitleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        internal static string CommonLinkTypeColumnHeader {
            get {
                return ResourceManager.GetString("CommonLinkTypeColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LSP Name.
        /// </summary>
        internal static string CommonLspNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonLspNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LSP.
        /// </summary>
        internal static string CommonLspTitleContent {
            get {
                return ResourceManager.GetString("CommonLspTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement Name.
        /// </summary>
        internal static string CommonMeasurementNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonMeasurementNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement.
        /// </summary>
        internal static string CommonMeasurementTitleContent {
            get {
                return ResourceManager.GetString("CommonMeasurementTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dashboard of available measurements.
        /// </summary>
        internal static string CommonMeasurementTitleTooltip {
            get {
                return ResourceManager.GetString("CommonMeasurementTitleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        internal static string CommonMeasurementTypeColumnHeader {
            get {
                return ResourceManager.GetString("CommonMeasurementTypeColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Micro seconds.
        /// </summary>
        internal static string CommonMicroSeconds {
            get {
                return ResourceManager.GetString("CommonMicroSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Milli seconds.
        /// </summary>
        internal static string CommonMilliSeconds {
            get {
                return ResourceManager.GetString("CommonMilliSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minutes.
        /// </summary>
        internal static string CommonMinutes {
            get {
                return ResourceManager.GetString("CommonMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Node name.
        /// </summary>
        internal static string CommonNodeNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonNodeNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait.
        /// </summary>
        internal static string CommonPleaseWait {
            get {
                return ResourceManager.GetString("CommonPleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port name.
        /// </summary>
        internal static string CommonPortNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonPortNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port.
        /// </summary>
        internal static string CommonPortTitleContent {
            get {
                return ResourceManager.GetString("CommonPortTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Protocol.
        /// </summary>
        internal static string CommonProtocolTitleContent {
            get {
                return ResourceManager.GetString("CommonProtocolTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove from graph.
        /// </summary>
        internal static string CommonRemoveDeviceFromGraphContent {
            get {
                return ResourceManager.GetString("CommonRemoveDeviceFromGraphContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove the device from the layout.
        /// </summary>
        internal static string CommonRemoveDeviceFromGraphTooltip {
            get {
                return ResourceManager.GetString("CommonRemoveDeviceFromGraphTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report Name.
        /// </summary>
        internal static string CommonReportNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonReportNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reports.
        /// </summary>
        internal static string CommonReportsTitleContent {
            get {
                return ResourceManager.GetString("CommonReportsTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate report of the system.
        /// </summary>
        internal static string CommonReportsTitleTooltip {
            get {
                return ResourceManager.GetString("CommonReportsTitleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate optimization report.
        /// </summary>
        internal static string CommonReportTypeColumnHeader {
            get {
                return ResourceManager.GetString("CommonReportTypeColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result Name.
        /// </summary>
        internal static string CommonResultNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonResultNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result.
        /// </summary>
        internal static string CommonResultTitleContent {
            get {
                return ResourceManager.GetString("CommonResultTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dashboard of available results.
        /// </summary>
        internal static string CommonResultTitleTooltip {
            get {
                return ResourceManager.GetString("CommonResultTitleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse Label.
        /// </summary>
        internal static string CommonReversLabelColumnHeader {
            get {
                return ResourceManager.GetString("CommonReversLabelColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Name.
        /// </summary>
        internal static string CommonServiceNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonServiceNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service.
        /// </summary>
        internal static string CommonServiceTitleContent {
            get {
                return ResourceManager.GetString("CommonServiceTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dashboard of available services.
        /// </summary>
        internal static string CommonServiceTitleTooltip {
            get {
                return ResourceManager.GetString("CommonServiceTitleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        internal static string CommonServiceTypeColumnHeader {
            get {
                return ResourceManager.GetString("CommonServiceTypeColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hierarchical Quality of Service Application Priority.
        /// </summary>
        internal static string CommonTunnelHQosAppPrioColumnHeader {
            get {
                return ResourceManager.GetString("CommonTunnelHQosAppPrioColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hierarchical Quality of Service Application Priority.
        /// </summary>
        internal static string CommonTunnelHQosAppPrioTooltip {
            get {
                return ResourceManager.GetString("CommonTunnelHQosAppPrioTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        internal static string CommonTunnelNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonTunnelNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        internal static string CommonTunnelTypeColumnHeader {
            get {
                return ResourceManager.GetString("CommonTunnelTypeColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type Name.
        /// </summary>
        internal static string CommonTypeNameHeader {
            get {
                return ResourceManager.GetString("CommonTypeNameHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Voice Protocol App Name.
        /// </summary>
        internal static string CommonVoiceProtocolAppNameColumnHeader {
            get {
                return ResourceManager.GetString("CommonVoiceProtocolAppNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VRF.
        /// </summary>
        internal static string CommonVrfColumnHeader {
            get {
                return ResourceManager.GetString("CommonVrfColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Communication.
        /// </summary>
        internal static string Communication {
            get {
                return ResourceManager.GetString("Communication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configurators.
        /// </summary>
        internal static string Configurators {
            get {
                return ResourceManager.GetString("Configurators", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection.
        /// </summary>
        internal static string Connection {
            get {
                return ResourceManager.GetString("Connection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Control VM.
        /// </summary>
        internal static string ConnectionActionElpsControlVMQuestion {
            get {
                return ResourceManager.GetString("ConnectionActionElpsControlVMQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure that you want to take control of the Virtual Machine ?
        ///
        ///(This action will change the IP Address of the Virtual Machine).
        /// </summary>
        internal static string ConnectionActionElpsControlVMQuestionText {
            get {
                return ResourceManager.GetString("ConnectionActionElpsControlVMQuestionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the copyright notice.
        /// </summary>
        internal static string Copyright {
            get {
                return ResourceManager.GetString("Copyright", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create report.
        /// </summary>
        internal static string CreateReport {
            get {
                return ResourceManager.GetString("CreateReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create multiple node.
        /// </summary>
        internal static string CVAddMultipleNodeContent {
            get {
                return ResourceManager.GetString("CVAddMultipleNodeContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create up to 100 nodes.
        /// </summary>
        internal static string CVAddMultipleNodeTooltip {
            get {
                return ResourceManager.GetString("CVAddMultipleNodeTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Background.
        /// </summary>
        internal static string CVBackgroundTitleContent {
            get {
                return ResourceManager.GetString("CVBackgroundTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Background settings.
        /// </summary>
        internal static string CVBackgroundTitleTooltip {
            get {
                return ResourceManager.GetString("CVBackgroundTitleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set background image transparency in percent.
        /// </summary>
        internal static string CVBackgroundTransparancyTooltip {
            get {
                return ResourceManager.GetString("CVBackgroundTransparancyTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expand background.
        /// </summary>
        internal static string CVChangeSizeBackgroundContent {
            get {
                return ResourceManager.GetString("CVChangeSizeBackgroundContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make background image bigger.
        /// </summary>
        internal static string CVChangeSizeBackgroundTooltip {
            get {
                return ResourceManager.GetString("CVChangeSizeBackgroundTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create group.
        /// </summary>
        internal static string CVCreateGroupContent {
            get {
                return ResourceManager.GetString("CVCreateGroupContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation canceled.
        /// </summary>
        internal static string CVCreateGroupErrorCaption {
            get {
                return ResourceManager.GetString("CVCreateGroupErrorCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not allowed when selected layout is default.
        ///Create a new layout first..
        /// </summary>
        internal static string CVCreateGroupErrorDefaultLayout {
            get {
                return ResourceManager.GetString("CVCreateGroupErrorDefaultLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create new group in the layout..
        /// </summary>
        internal static string CVCreateGroupTooltip {
            get {
                return ResourceManager.GetString("CVCreateGroupTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create layout.
        /// </summary>
        internal static string CVCreateLayoutContent {
            get {
                return ResourceManager.GetString("CVCreateLayoutContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a new layout.
        /// </summary>
        internal static string CVCreateLayoutTooltip {
            get {
                return ResourceManager.GetString("CVCreateLayoutTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compress bakground.
        /// </summary>
        internal static string CVDecreaseBackgroundContent {
            get {
                return ResourceManager.GetString("CVDecreaseBackgroundContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make background image smaller.
        /// </summary>
        internal static string CVDecreaseBackgroundTooltip {
            get {
                return ResourceManager.GetString("CVDecreaseBackgroundTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        internal static string CVDefaultViewColumnHeader {
            get {
                return ResourceManager.GetString("CVDefaultViewColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove node(s).
        /// </summary>
        internal static string CVDeleteBendContent {
            get {
                return ResourceManager.GetString("CVDeleteBendContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove the selected node(s) from the graph.
        /// </summary>
        internal static string CVDeleteBendTooltip {
            get {
                return ResourceManager.GetString("CVDeleteBendTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete group.
        /// </summary>
        internal static string CVDeleteGroupContent {
            get {
                return ResourceManager.GetString("CVDeleteGroupContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All nodes in the group and its subgroups will be deleted and all links to nodes in the group will be deleted! 
        ///
        ///Do you want to delete the group?.
        /// </summary>
        internal static string CVDeleteGroupText {
            get {
                return ResourceManager.GetString("CVDeleteGroupText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete the group from the layout (selected by a double click first).
        /// </summary>
        internal static string CVDeleteGroupTooltip {
            get {
                return ResourceManager.GetString("CVDeleteGroupTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} items selected.
        /// </summary>
        internal static string CVDragInfoTemplateDraggingRowsMultipleHeader {
            get {
                return ResourceManager.GetString("CVDragInfoTemplateDraggingRowsMultipleHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} selected.
        /// </summary>
        internal static string CVDragInfoTemplateDraggingRowsSingleHeader {
            get {
                return ResourceManager.GetString("CVDragInfoTemplateDraggingRowsSingleHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The data area of the griped including all child items will be copied.
        ///The name of the copied item has to be changed manually..
        /// </summary>
        internal static string CVDropInfoTemplateDropTargetTypeDataAreaHeader {
            get {
                return ResourceManager.GetString("CVDropInfoTemplateDropTargetTypeDataAreaHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The datarows will be inserted after the targeted item..
        /// </summary>
        internal static string CVDropInfoTemplateDropTargetTypeInsertRowsAfterHeader {
            get {
                return ResourceManager.GetString("CVDropInfoTemplateDropTargetTypeInsertRowsAfterHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The datarows will be inserted before the targeted item..
        /// </summary>
        internal static string CVDropInfoTemplateDropTargetTypeInsertRowsBeforeHeader {
            get {
                return ResourceManager.GetString("CVDropInfoTemplateDropTargetTypeInsertRowsBeforeHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The datarows will be inserted in the group (and can be reordered afterwards for sorting)..
        /// </summary>
        internal static string CVDropInfoTemplateDropTargetTypeInsertRowsIntoGroupHeader {
            get {
                return ResourceManager.GetString("CVDropInfoTemplateDropTargetTypeInsertRowsIntoGroupHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The datarows will be inserted into the children of the grouping element..
        /// </summary>
        internal static string CVDropInfoTemplateDropTargetTypeInsertRowsIntoNodeHeader {
            get {
                return ResourceManager.GetString("CVDropInfoTemplateDropTargetTypeInsertRowsIntoNodeHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not possible.
        /// </summary>
        internal static string CVDropInfoTemplateDropTargetTypeNoneHeader {
            get {
                return ResourceManager.GetString("CVDropInfoTemplateDropTargetTypeNoneHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        internal static string CVErrorTitle {
            get {
                return ResourceManager.GetString("CVErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grid.
        /// </summary>
        internal static string CVGridContent {
            get {
                return ResourceManager.GetString("CVGridContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toggle grid rendering.
        /// </summary>
        internal static string CVGridTooltip {
            get {
                return ResourceManager.GetString("CVGridTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set backgorund image transparency of the group.
        /// </summary>
        internal static string CVGroupTransparancyTooltip {
            get {
                return ResourceManager.GetString("CVGroupTransparancyTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expand background.
        /// </summary>
        internal static string CVIncreaseBackgroundContent {
            get {
                return ResourceManager.GetString("CVIncreaseBackgroundContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make background image bigger.
        /// </summary>
        internal static string CVIncreaseBackgroundTooltip {
            get {
                return ResourceManager.GetString("CVIncreaseBackgroundTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout.
        /// </summary>
        internal static string CVLayoutContent {
            get {
                return ResourceManager.GetString("CVLayoutContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graph layout.
        /// </summary>
        internal static string CVLayoutTitleContent {
            get {
                return ResourceManager.GetString("CVLayoutTitleContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graph layout.
        /// </summary>
        internal static string CVLayoutTitleTooltip {
            get {
                return ResourceManager.GetString("CVLayoutTitleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to load the background image..
        /// </summary>
        internal static string CVLoadBackgroundFailedText {
            get {
                return ResourceManager.GetString("CVLoadBackgroundFailedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load background failed..
        /// </summary>
        internal static string CVLoadBackgroundFailedTitle {
            get {
                return ResourceManager.GetString("CVLoadBackgroundFailedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify group.
        /// </summary>
        internal static string CVModifyGroupContent {
            get {
                return ResourceManager.GetString("CVModifyGroupContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify group name and color of the layout (selected by a double click first).
        /// </summary>
        internal static string CVModifyGroupTooltip {
            get {
                return ResourceManager.GetString("CVModifyGroupTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name needs to be unique.
        ///Otherwise no links to nodes of other groups with identical name can be created..
        /// </summary>
        internal static string CVNameAlreadyExistText {
            get {
                return ResourceManager.GetString("CVNameAlreadyExistText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Node count.
        /// </summary>
        internal static string CVNumberNodesColumnHeader {
            get {
                return ResourceManager.GetString("CVNumberNodesColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Execute revert former undone action.
        /// </summary>
        internal static string CVRedoTooltip {
            get {
                return ResourceManager.GetString("CVRedoTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove node(s).
        /// </summary>
        internal static string CVRemoveMultipleNodeContent {
            get {
                return ResourceManager.GetString("CVRemoveMultipleNodeContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove the selected node(s) from the graph.
        /// </summary>
        internal static string CVRemoveMultipleNodeTooltip {
            get {
                return ResourceManager.GetString("CVRemoveMultipleNodeTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move group.
        /// </summary>
        internal static string CVReparentGroupContent {
            get {
                return ResourceManager.GetString("CVReparentGroupContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move the group to a different hierarchy (drag and drop).
        /// </summary>
        internal static string CVReparentGroupTooltip {
            get {
                return ResourceManager.GetString("CVReparentGroupTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to save the layout: {0} ?
        ///Pressing Yes you possibly overwrite another layout with the same name..
        /// </summary>
        internal static string CVSaveLayoutText {
            get {
                return ResourceManager.GetString("CVSaveLayoutText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save layout.
        /// </summary>
        internal static string CVSaveLayoutTitle {
            get {
                return ResourceManager.GetString("CVSaveLayoutTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save changes.
        /// </summary>
        internal static string CVSaveViewContent {
            get {
                return ResourceManager.GetString("CVSaveViewContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout save failed..
        /// </summary>
        internal static string CVSaveViewFailureTitleText {
            get {
                return ResourceManager.GetString("CVSaveViewFailureTitleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saves all layout to data base.
        /// </summary>
        internal static string CVSaveViewFailureTooltip {
            get {
                return ResourceManager.GetString("CVSaveViewFailureTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout successfully saved..
        /// </summary>
        internal static string CVSaveViewSuccessTitleText {
            get {
                return ResourceManager.GetString("CVSaveViewSuccessTitleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saves all layouts to data base..
        /// </summary>
        internal static string CVSaveViewSuccessTooltip {
            get {
                return ResourceManager.GetString("CVSaveViewSuccessTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save layouts.
        /// </summary>
        internal static string CVSaveViewTooltip {
            get {
                return ResourceManager.GetString("CVSaveViewTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set default.
        /// </summary>
        internal static string CVSetDefaultLayoutContent {
            get {
                return ResourceManager.GetString("CVSetDefaultLayoutContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation canceled.
        /// </summary>
        internal static string CVSetDefaultLayoutErrorCaption {
            get {
                return ResourceManager.GetString("CVSetDefaultLayoutErrorCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not allowed with child groups.
        ///Move or delete child groups first!.
        /// </summary>
        internal static string CVSetDefaultLayoutErrorChildGroupsText {
            get {
                return ResourceManager.GetString("CVSetDefaultLayoutErrorChildGroupsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set current layout as the default.
        /// </summary>
        internal static string CVSetDefaultLayoutTooltip {
            get {
                return ResourceManager.GetString("CVSetDefaultLayoutTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep layout question.
        /// </summary>
        internal static string CVSSaveLayoutsCaption {
            get {
                return ResourceManager.GetString("CVSSaveLayoutsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The layout has been changed by another user.
        ///Use the current layout or save your changes?.
        /// </summary>
        internal static string CVSSaveLayoutsText {
            get {
                return ResourceManager.GetString("CVSSaveLayoutsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undo last change.
        /// </summary>
        internal static string CVUndoTooltip {
            get {
                return ResourceManager.GetString("CVUndoTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Name.
        /// </summary>
        internal static string CVViewNameColumnHeader {
            get {
                return ResourceManager.GetString("CVViewNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database MiniApp can not be closed while an action is ongoing.
        /// </summary>
        internal static string DatabaseMiniAppCannotBeClosedActionOngoingInfo {
            get {
                return ResourceManager.GetString("DatabaseMiniAppCannotBeClosedActionOngoingInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restoring in progress..
        /// </summary>
        internal static string DatabaseRestoringIndication {
            get {
                return ResourceManager.GetString("DatabaseRestoringIndication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MW3 database Server not reachable..
        /// </summary>
        internal static string DatabaseServerNotReachable {
            get {
                return ResourceManager.GetString("DatabaseServerNotReachable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown error..
        /// </summary>
        internal static string DatabaseServerUnknowunError {
            get {
                return ResourceManager.GetString("DatabaseServerUnknowunError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add secondary device as a backup device to sync data from primary server if primary server is not responding.
        /// </summary>
        internal static string DBAddManualBackupServer {
            get {
                return ResourceManager.GetString("DBAddManualBackupServer", resourceCulture);
            }
        }
    }
}
