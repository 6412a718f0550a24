namespace BELROBEX.GuiRD.Wizards {
    using System;
    
    
    internal partial class TranslationsWizards {
        
        /// <summary>
        ///   Looks up a localized string similar to This is the first step of the DHCP Server Wizard..
        /// </summary>
        internal static string DHCPServerWizardInfoPageText1 {
            get {
                return ResourceManager.GetString("DHCPServerWizardInfoPageText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DHCP Server Wizard.
        /// </summary>
        internal static string DHCPServerWizardInfoPageTitle {
            get {
                return ResourceManager.GetString("DHCPServerWizardInfoPageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DHCP Server Configuration.
        /// </summary>
        internal static string DhcpWizardConfiguration {
            get {
                return ResourceManager.GetString("DhcpWizardConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        internal static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string DOPropsAlarmDescription {
            get {
                return ResourceManager.GetString("DOPropsAlarmDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ID #.
        /// </summary>
        internal static string DOPropsAlarmId {
            get {
                return ResourceManager.GetString("DOPropsAlarmId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NSM Raised.
        /// </summary>
        internal static string DOPropsAlarmNsmRaised {
            get {
                return ResourceManager.GetString("DOPropsAlarmNsmRaised", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raised.
        /// </summary>
        internal static string DOPropsAlarmRaised {
            get {
                return ResourceManager.GetString("DOPropsAlarmRaised", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Severity.
        /// </summary>
        internal static string DOPropsAlarmSeverity {
            get {
                return ResourceManager.GetString("DOPropsAlarmSeverity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger.
        /// </summary>
        internal static string DOPropsAlarmTrigger {
            get {
                return ResourceManager.GetString("DOPropsAlarmTrigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are about to downgrade software on the equipment, would you like to continue?.
        /// </summary>
        internal static string DownGradeWarning {
            get {
                return ResourceManager.GetString("DownGradeWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Software bundle download.
        /// </summary>
        internal static string DownGradeWarningTitle {
            get {
                return ResourceManager.GetString("DownGradeWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No available links..
        /// </summary>
        internal static string DropNodeNoLinkAvaiable {
            get {
                return ResourceManager.GetString("DropNodeNoLinkAvaiable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2B2EB3F3-D12B-4bd7-B9BC-47A5787E3718.
        /// </summary>
        internal static string DusQL {
            get {
                return ResourceManager.GetString("DusQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit....
        /// </summary>
        internal static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Master.
        /// </summary>
        internal static string eMaster {
            get {
                return ResourceManager.GetString("eMaster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        internal static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slave.
        /// </summary>
        internal static string eSlave {
            get {
                return ResourceManager.GetString("eSlave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ethernet Type:.
        /// </summary>
        internal static string EthernetType {
            get {
                return ResourceManager.GetString("EthernetType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fallback Wizard.
        /// </summary>
        internal static string FallbackWizardConfirmDisplayName {
            get {
                return ResourceManager.GetString("FallbackWizardConfirmDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Fallback Command.
        /// </summary>
        internal static string FallbackWizardConfirmNextButtonCustomContent {
            get {
                return ResourceManager.GetString("FallbackWizardConfirmNextButtonCustomContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This wizard enables a previous software version to be restored on a management card and line cards. The management card and line cards will enter the fallback state..
        /// </summary>
        internal static string FallbackWizardInfoBodyText1 {
            get {
                return ResourceManager.GetString("FallbackWizardInfoBodyText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right-click a card to select or unselect it.
        /// </summary>
        internal static string FallbackWizardInfoBodyText2 {
            get {
                return ResourceManager.GetString("FallbackWizardInfoBodyText2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The command may not be possible to carry out if a card is not in the fallback state..
        /// </summary>
        internal static string FallbackWizardInfoBodyText3 {
            get {
                return ResourceManager.GetString("FallbackWizardInfoBodyText3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For already upgraded cards, management card will ignore a fallback command. Other cards will perform a fallback if it is possible..
        /// </summary>
        internal static string FallbackWizardInfoBodyText4 {
            get {
                return ResourceManager.GetString("FallbackWizardInfoBodyText4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welcome.
        /// </summary>
        internal static string FallbackWizardInfoDisplayName {
            get {
                return ResourceManager.GetString("FallbackWizardInfoDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Module Selection.
        /// </summary>
        internal static string FallbackWizardModuleSelection {
            get {
                return ResourceManager.GetString("FallbackWizardModuleSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Review Modules Selected.
        /// </summary>
        internal static string FallbackWizardModuleSelectionReview {
            get {
                return ResourceManager.GetString("FallbackWizardModuleSelectionReview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to fallback.
        /// </summary>
        internal static string FallbackWizardName {
            get {
                return ResourceManager.GetString("FallbackWizardName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result.
        /// </summary>
        internal static string FallbackWizardResultDisplayName {
            get {
                return ResourceManager.GetString("FallbackWizardResultDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select.
        /// </summary>
        internal static string FallbackWizardSelectCardsContentSelectCard {
            get {
                return ResourceManager.GetString("FallbackWizardSelectCardsContentSelectCard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unselect.
        /// </summary>
        internal static string FallbackWizardSelectCardsContentUnselectCard {
            get {
                return ResourceManager.GetString("FallbackWizardSelectCardsContentUnselectCard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to rm, card to be fallbacked.
        /// </summary>
        internal static string FallbackWizardSelectCardsDisplayName {
            get {
                return ResourceManager.GetString("FallbackWizardSelectCardsDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select card for fallback.
        /// </summary>
        internal static string FallbackWizardSelectCardsTooltipSelectCard {
            get {
                return ResourceManager.GetString("FallbackWizardSelectCardsTooltipSelectCard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not select this card for fallback.
        /// </summary>
        internal static string FallbackWizardSelectCardsTooltipUnselectCard {
            get {
                return ResourceManager.GetString("FallbackWizardSelectCardsTooltipUnselectCard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending fallback command....
        /// </summary>
        internal static string FallbackWizardSendingFallbackCommand {
            get {
                return ResourceManager.GetString("FallbackWizardSendingFallbackCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        internal static string FallbackWizardSendingFallbackFailed {
            get {
                return ResourceManager.GetString("FallbackWizardSendingFallbackFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Success.
        /// </summary>
        internal static string FallbackWizardSendingFallbackSuccess {
            get {
                return ResourceManager.GetString("FallbackWizardSendingFallbackSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Successfully sent fallback command to ne board(s)..
        /// </summary>
        internal static string FallbackWizardSendingFallbackSuccess2 {
            get {
                return ResourceManager.GetString("FallbackWizardSendingFallbackSuccess2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fixed.
        /// </summary>
        internal static string FixedBlockSize {
            get {
                return ResourceManager.GetString("FixedBlockSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fixed.
        /// </summary>
        internal static string FixedTransmitTimer {
            get {
                return ResourceManager.GetString("FixedTransmitTimer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap GlueLinkDropNode_Info {
            get {
                object obj = ResourceManager.GetObject("GlueLinkDropNode_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GlueLink Wizard.
        /// </summary>
        internal static string GlueLinkWizard {
            get {
                return ResourceManager.GetString("GlueLinkWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update starting node and ending node information..
        /// </summary>
        internal static string GlueLinkWizardInfoBodyText1 {
            get {
                return ResourceManager.GetString("GlueLinkWizardInfoBodyText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End-to-end measurements using this tunnel will be invalidated..
        /// </summary>
        internal static string GlueLinkWizardInvalidateTunnelMeasurement {
            get {
                return ResourceManager.GetString("GlueLinkWizardInvalidateTunnelMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify to.
        /// </summary>
        internal static string GlueLinkWizardLabelModifyNode {
            get {
                return ResourceManager.GetString("GlueLinkWizardLabelModifyNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Static MAC Table Wizard.
        /// </summary>
        internal static string GuiStaticMacTableWizard {
            get {
                return ResourceManager.GetString("GuiStaticMacTableWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: {1}.
        /// </summary>
        internal static string IgmpInstancePropertiesGroupHeaderFormat {
            get {
                return ResourceManager.GetString("IgmpInstancePropertiesGroupHeaderFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IGMP module properties.
        /// </summary>
        internal static string IgmpModuleProperties {
            get {
                return ResourceManager.GetString("IgmpModuleProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VRF used as active querier.
        /// </summary>
        internal static string IgmpMonitorVrfAsActiveQuerier {
            get {
                return ResourceManager.GetString("IgmpMonitorVrfAsActiveQuerier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VRF not used.
        /// </summary>
        internal static string IgmpMonitorVrfNotUsed {
            get {
                return ResourceManager.GetString("IgmpMonitorVrfNotUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VRF used.
        /// </summary>
        internal static string IgmpMonitorVrfUsed {
            get {
                return ResourceManager.GetString("IgmpMonitorVrfUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fast.
        /// </summary>
        internal static string IGMPPropLeaveModeFast {
            get {
                return ResourceManager.GetString("IGMPPropLeaveModeFast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal.
        /// </summary>
        internal static string IGMPPropLeaveModeNormal {
            get {
                return ResourceManager.GetString("IGMPPropLeaveModeNormal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leave mode {0} is Fast..
        /// </summary>
        internal static string IgmpSnoopingLeaveModeIsFast {
            get {
                return ResourceManager.GetString("IgmpSnoopingLeaveModeIsFast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leave mode {0} is Fast-exp..
        /// </summary>
        internal static string IgmpSnoopingLeaveModeIsFaste {
            get {
                return ResourceManager.GetString("IgmpSnoopingLeaveModeIsFaste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leave mode {0} is Normal..
        /// </summary>
        internal static string IgmpSnoopingLeaveModeIsNormal {
            get {
                return ResourceManager.GetString("IgmpSnoopingLeaveModeIsNormal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blocked port.
        /// </summary>
        internal static string IgmpSnoopingMonitorBlockedPort {
            get {
                return ResourceManager.GetString("IgmpSnoopingMonitorBlockedPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dynamic router port.
        /// </summary>
        internal static string IgmpSnoopingMonitorDynamicRouterPort {
            get {
                return ResourceManager.GetString("IgmpSnoopingMonitorDynamicRouterPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Static router port.
        /// </summary>
        internal static string IgmpSnoopingMonitorStaticRouterPort {
            get {
                return ResourceManager.GetString("IgmpSnoopingMonitorStaticRouterPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap IGMPSnoopingPim_Info {
            get {
                object obj = ResourceManager.GetObject("IGMPSnoopingPim_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port.
        /// </summary>
        internal static string IgmpSnoopingWizardBlockedPort {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardBlockedPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IGMP Version.
        /// </summary>
        internal static string IgmpSnoopingWizardIgmpVersion {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardIgmpVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is the first step of the IGMP Snooping Wizard..
        /// </summary>
        internal static string IGMPSnoopingWizardInfoPageText1 {
            get {
                return ResourceManager.GetString("IGMPSnoopingWizardInfoPageText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IGMP Snooping Wizard.
        /// </summary>
        internal static string IGMPSnoopingWizardInfoPageTitle {
            get {
                return ResourceManager.GetString("IGMPSnoopingWizardInfoPageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leave Mode.
        /// </summary>
        internal static string IgmpSnoopingWizardLeaveMode {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardLeaveMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (by clicking on the button below)
        ///You must stop the wizard and save the configuration before connecting or disconnecting devices from the node..
        /// </summary>
        internal static string IgmpSnoopingWizardLeaveModeRemark {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardLeaveModeRemark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Response Time.
        /// </summary>
        internal static string IgmpSnoopingWizardMaxResponseTime {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardMaxResponseTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mode.
        /// </summary>
        internal static string IgmpSnoopingWizardMode {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Module Name.
        /// </summary>
        internal static string IgmpSnoopingWizardModuleName {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardModuleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IGMP Snooping is enabled on this node..
        /// </summary>
        internal static string IgmpSnoopingWizardNodeEnabled {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardNodeEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only one character allowed for &apos;Fast&apos; and &apos;Fast-exp&apos;.
        /// </summary>
        internal static string IgmpSnoopingWizardOnlyOneCharForFast {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardOnlyOneCharForFast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only one character allowed for &apos;Normal&apos;.
        /// </summary>
        internal static string IgmpSnoopingWizardOnlyOneCharForNormal {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardOnlyOneCharForNormal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port Name.
        /// </summary>
        internal static string IgmpSnoopingWizardPortName {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardPortName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Router Port Enabled.
        /// </summary>
        internal static string IgmpSnoopingWizardQueryFwd {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardQueryFwd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Query Interval.
        /// </summary>
        internal static string IgmpSnoopingWizardQueryInterval {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardQueryInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report Forwarding.
        /// </summary>
        internal static string IgmpSnoopingWizardReportFwd {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardReportFwd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report Processing.
        /// </summary>
        internal static string IgmpSnoopingWizardReportProcess {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardReportProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All router port learning is disabled..
        /// </summary>
        internal static string IgmpSnoopingWizardRouterPortLearningDisabled {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardRouterPortLearningDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Static Router Port.
        /// </summary>
        internal static string IgmpSnoopingWizardStaticRouterPort {
            get {
                return ResourceManager.GetString("IgmpSnoopingWizardStaticRouterPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IGMP Host&apos;s Query Interval.
        /// </summary>
        internal static string IgmpWizardGroupQueryInterval {
            get {
                return ResourceManager.GetString("IgmpWizardGroupQueryInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IGMP Host&apos;s Query Interval (s).
        /// </summary>
        internal static string IgmpWizardGroupQueryIntervalWithUnit {
            get {
                return ResourceManager.GetString("IgmpWizardGroupQueryIntervalWithUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IGMP Version.
        /// </summary>
        internal static string IgmpWizardIgmpVersion {
            get {
                return ResourceManager.GetString("IgmpWizardIgmpVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is the first step of the IGMP Wizard config..
        /// </summary>
        internal static string IGMPWizardInfoPageText1 {
            get {
                return ResourceManager.GetString("IGMPWizardInfoPageText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IGMP Wizard.
        /// </summary>
        internal static string IGMPWizardInfoPageTitle {
            get {
                return ResourceManager.GetString("IGMPWizardInfoPageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leave Mode.
        /// </summary>
        internal static string IgmpWizardLeaveMode {
            get {
                return ResourceManager.GetString("IgmpWizardLeaveMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Response Time.
        /// </summary>
        internal static string IgmpWizardMaxResponseTime {
            get {
                return ResourceManager.GetString("IgmpWizardMaxResponseTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Response Time (s).
        /// </summary>
        internal static string IgmpWizardMaxResponseTimeWithUnit {
            get {
                return ResourceManager.GetString("IgmpWizardMaxResponseTimeWithUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Query Interval.
        /// </summary>
        internal static string IgmpWizardQueryInterval {
            get {
                return ResourceManager.GetString("IgmpWizardQueryInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Query Interval (s).
        /// </summary>
        internal static string IgmpWizardQueryIntervalWithUnit {
            get {
                return ResourceManager.GetString("IgmpWizardQueryIntervalWithUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Robustness.
        /// </summary>
        internal static string IgmpWizardRobustness {
            get {
                return ResourceManager.GetString("IgmpWizardRobustness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select VRFs.
        /// </summary>
        internal static string IgmpWizardSelectVrfs {
            get {
                return ResourceManager.GetString("IgmpWizardSelectVrfs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IM_DUPLICATED_REPORT.
        /// </summary>
        internal static string IMDuplicatedReportName {
            get {
                return ResourceManager.GetString("IMDuplicatedReportName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Progress.
        /// </summary>
        internal static string InProgress {
            get {
                return ResourceManager.GetString("InProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No available links..
        /// </summary>
        internal static string InsertNodeNoLinkAvaiable {
            get {
                return ResourceManager.GetString("InsertNodeNoLinkAvaiable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Inventory Template.
        /// </summary>
        internal static string InventoryDefaultTemplate {
            get {
                return ResourceManager.GetString("InventoryDefaultTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Report.
        /// </summary>
        internal static string InventoryNameEventReport {
            get {
                return ResourceManager.GetString("InventoryNameEventReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fiber Optics Report.
        /// </summary>
        internal static string InventoryNameFiberOpticsReport {
            get {
                return ResourceManager.GetString("InventoryNameFiberOpticsReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HW Inventory.
        /// </summary>
        internal static string InventoryNameHWInventory {
            get {
                return ResourceManager.GetString("InventoryNameHWInventory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HW Inventory Status.
        /// </summary>
        internal static string InventoryNameHWInventoryStatus {
            get {
                return ResourceManager.GetString("InventoryNameHWInventoryStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link Configuration.
        /// </summary>
        internal static string InventoryNameLinkConfiguration {
            get {
                return ResourceManager.GetString("InventoryNameLinkConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port Occupancy.
        /// </summary>
        internal static string InventoryNamePortOccupancy {
            get {
                return ResourceManager.GetString("InventoryNamePortOccupancy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Configuration (CESM, SDU, PDU, WDU, NDU).
        /// </summary>
        internal static string InventoryNameServiceConfiguration {
            get {
                return ResourceManager.GetString("InventoryNameServiceConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SW Inventory.
        /// </summary>
        internal static string InventoryNameSoftWareReport {
            get {
                return ResourceManager.GetString("InventoryNameSoftWareReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synce Report.
        /// </summary>
        internal static string InventoryNameSynceReport {
            get {
                return ResourceManager.GetString("InventoryNameSynceReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timed Event Report.
        /// </summary>
        internal static string InventoryNameTimedEventReport {
            get {
                return ResourceManager.GetString("InventoryNameTimedEventReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tunnel Configuration.
        /// </summary>
        internal static string InventoryNameTunnelConfiguration {
            get {
                return ResourceManager.GetString("InventoryNameTunnelConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more services are IP addressed to the MCN!.
        /// </summary>
        internal static string IPAclServiceSelectionWarning {
            get {
                return ResourceManager.GetString("IPAclServiceSelectionWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify a value.
        /// </summary>
        internal static string IpAclWizardAddressEmpty {
            get {
                return ResourceManager.GetString("IpAclWizardAddressEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add rule.
        /// </summary>
        internal static string IpAclWizardAddRuleButton {
            get {
                return ResourceManager.GetString("IpAclWizardAddRuleButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP ACL/QoS Configuration.
        /// </summary>
        internal static string IpAclWizardConfigurationGroupFrame {
            get {
                return ResourceManager.GetString("IpAclWizardConfigurationGroupFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete rule.
        /// </summary>
        internal static string IpAclWizardDeleteRuleButton {
            get {
                return ResourceManager.GetString("IpAclWizardDeleteRuleButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deny.
        /// </summary>
        internal static string IpAclWizardDeny {
            get {
                return ResourceManager.GetString("IpAclWizardDeny", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination network address.
        /// </summary>
        internal static string IpAclWizardDestNetworkAddress {
            get {
                return ResourceManager.GetString("IpAclWizardDestNetworkAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Action.
        /// </summary>
        internal static string IpAclWizardFilter {
            get {
                return ResourceManager.GetString("IpAclWizardFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is the first step of the IP ACL Config Wizard..
        /// </summary>
        internal static string IpAclWizardInfoPageText1 {
            get {
                return ResourceManager.GetString("IpAclWizardInfoPageText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ACL rules will be added on ingress side of IWF-tunnel and IWF-port.
        ///ACL rules will be added on egress side of all other services..
        /// </summary>
        internal static string IpAclWizardInfoPageText2 {
            get {
                return ResourceManager.GetString("IpAclWizardInfoPageText2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP ACL Config Wizard.
        /// </summary>
        internal static string IpAclWizardInfoPageTitle {
            get {
                return ResourceManager.GetString("IpAclWizardInfoPageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Permit.
        /// </summary>
        internal static string IpAclWizardPermit {
            get {
                return ResourceManager.GetString("IpAclWizardPermit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port enabled on this node.
        /// </summary>
        internal static string IpAclWizardPortEnabled {
            get {
                return ResourceManager.GetString("IpAclWizardPortEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Priority.
        /// </summary>
        internal static string IpAclWizardPriority {
            get {
                return ResourceManager.GetString("IpAclWizardPriority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rule number.
        /// </summary>
        internal static string IpAclWizardRuleNumber {
            get {
                return ResourceManager.GetString("IpAclWizardRuleNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        internal static string IpAclWizardRuleNumberColumnHeader {
            get {
                return ResourceManager.GetString("IpAclWizardRuleNumberColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source network address.
        /// </summary>
        internal static string IpAclWizardSourceNetworkAddress {
            get {
                return ResourceManager.GetString("IpAclWizardSourceNetworkAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incorrect IP-address format..
        /// </summary>
        internal static string IpAddressFormatError {
            get {
                return ResourceManager.GetString("IpAddressFormatError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep config.
        /// </summary>
        internal static string Keepconfig {
            get {
                return ResourceManager.GetString("Keepconfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected ports and VLANs contain duplicated VLANs with the same name..
        /// </summary>
        internal static string L3VlanDuplicateVlanNamesError {
            get {
                return ResourceManager.GetString("L3VlanDuplicateVlanNamesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port can not be null..
        /// </summary>
        internal static string L3VlanSelectionError {
            get {
                return ResourceManager.GetString("L3VlanSelectionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 12 bytes or less expected..
        /// </summary>
        internal static string LabelSerialAdvancedDelimiterNumberOfBytes {
            get {
                return ResourceManager.GetString("LabelSerialAdvancedDelimiterNumberOfBytes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1472 bytes or less expected..
        /// </summary>
        internal static string LabelSerialAdvancedFixedModeNumberOfBytes {
            get {
                return ResourceManager.GetString("LabelSerialAdvancedFixedModeNumberOfBytes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap LAG_Info {
            get {
                object obj = ResourceManager.GetObject("LAG_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto.
        /// </summary>
        internal static string LagWizardComboCtrlModeAuto {
            get {
                return ResourceManager.GetString("LagWizardComboCtrlModeAuto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Neg.
        /// </summary>
        internal static string LagWizardComboCtrlModeNoNeg {
            get {
                return ResourceManager.GetString("LagWizardComboCtrlModeNoNeg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is the first step of LAG Wizard..
        /// </summary>
        internal static string LAGWizardInfoPageText {
            get {
                return ResourceManager.GetString("LAGWizardInfoPageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LAG Wizard.
        /// </summary>
        internal static string LAGWizardInfoPageTitle {
            get {
                return ResourceManager.GetString("LAGWizardInfoPageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description:.
        /// </summary>
        internal static string LagWizardLabelDescription {
            get {
                return ResourceManager.GetString("LagWizardLabelDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplex:.
        /// </summary>
        internal static string LagWizardLabelMelremexPortCtrlDuplex {
            get {
                return ResourceManager.GetString("LagWizardLabelMelremexPortCtrlDuplex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flow control:.
        /// </summary>
        internal static string LagWizardLabelMelremexPortCtrlFlowControl {
            get {
                return ResourceManager.GetString("LagWizardLabelMelremexPortCtrlFlowControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mode:.
        /// </summary>
        internal static string LagWizardLabelMelremexPortCtrlMode {
            get {
                return ResourceManager.GetString("LagWizardLabelMelremexPortCtrlMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speed:.
        /// </summary>
        internal static string LagWizardLabelMelremexPortCtrlSpeed {
            get {
                return ResourceManager.GetString("LagWizardLabelMelremexPortCtrlSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LACP Protocol:.
        /// </summary>
        internal static string LagWizardLabelLacpProtocol {
            get {
                return ResourceManager.GetString("LagWizardLabelLacpProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LAG port to add:.
        /// </summary>
        internal static string LagWizardLabelLagPortSelect {
            get {
                return ResourceManager.GetString("LagWizardLabelLagPortSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lan/Wan Wizard.
        /// </summary>
        internal static string LanWanPropertyWizard {
            get {
                return ResourceManager.GetString("LanWanPropertyWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lan/Wan Wizard.
        /// </summary>
        internal static string LanWanWizard {
            get {
                return ResourceManager.GetString("LanWanWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lan/Wan Wizard.
        /// </summary>
        internal static string LanWanWizardConfirmDisplayName {
            get {
                return ResourceManager.GetString("LanWanWizardConfirmDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is the first step of the LAN/WAN Wizard..
        /// </summary>
        internal static string LanWanWizardInfoBodyText1 {
            get {
                return ResourceManager.GetString("LanWanWizardInfoBodyText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lan/Wan Wizard.
        /// </summary>
        internal static string LanWanWizardInfoDisplayName {
            get {
                return ResourceManager.GetString("LanWanWizardInfoDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the connected port in link is unadminstated, cannot continue.
        /// </summary>
        internal static string LanWanWizardPropDisabledPortinLink {
            get {
                return ResourceManager.GetString("LanWanWizardPropDisabledPortinLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lan/Wan Wizard.
        /// </summary>
        internal static string LanWanWizardPropertiesDisplayName {
            get {
                return ResourceManager.GetString("LanWanWizardPropertiesDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lan/Wan Wizard.
        /// </summary>
        internal static string LanWanWizardResultDisplayName {
            get {
                return ResourceManager.GetString("LanWanWizardResultDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear Output.
        /// </summary>
        internal static string LmDmClearOutputContent {
            get {
                return ResourceManager.GetString("LmDmClearOutputContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear Output.
        /// </summary>
        internal static string LmDmClearOutputTooltip {
            get {
                return ResourceManager.GetString("LmDmClearOutputTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result of echo frames sent over each eligible LSP between source node and destination.
        /// </summary>
        internal static string LmDmPossibleRoute {
            get {
                return ResourceManager.GetString("LmDmPossibleRoute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LSP.
        /// </summary>
        internal static string LmDmRouteNameColumnHeader {
            get {
                return ResourceManager.GetString("LmDmRouteNameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        internal static string LmDmStartMeasureContent {
            get {
                return ResourceManager.GetString("LmDmStartMeasureContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start performing.
        /// </summary>
        internal static string LmDmStartMeasureTooltip {
            get {
                return ResourceManager.GetString("LmDmStartMeasureTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop.
        /// </summary>
        internal static string LmDmStopMeasureContent {
            get {
                return ResourceManager.GetString("LmDmStopMeasureContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop test.
        /// </summary>
        internal static string LmDmStopMeasureTooltip {
            get {
                return ResourceManager.GetString("LmDmStopMeasureTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum time of test.
        /// </summary>
        internal static string LmDmWizardColumnHeaderMaxTime {
            get {
                return ResourceManager.GetString("LmDmWizardColumnHeaderMaxTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination Node.
        /// </summary>
        internal static string LmDmWizardDestinationNode {
            get {
                return ResourceManager.GetString("LmDmWizardDestinationNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DM Mode.
        /// </summary>
        internal static string LmDmWizardDmMode {
            get {
                return ResourceManager.GetString("LmDmWizardDmMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interval (ms).
        /// </summary>
        internal static string LmDmWizardLabelInterval {
            get {
                return ResourceManager.GetString("LmDmWizardLabelInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LSP ID.
        /// </summary>
        internal static string LmDmWizardLabelLspId {
            get {
                return ResourceManager.GetString("LmDmWizardLabelLspId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Time (s).
        /// </summary>
        internal static string LmDmWizardLabelMaxTime {
            get {
                return ResourceManager.GetString("LmDmWizardLabelMaxTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No. Messages.
        /// </summary>
        internal static string LmDmWizardLabelNrMessages {
            get {
                return ResourceManager.GetString("LmDmWizardLabelNrMessages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Priority.
        /// </summary>
        internal static string LmDmWizardLabelPriority {
            get {
                return ResourceManager.GetString("LmDmWizardLabelPriority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TX on Rx off.
        /// </summary>
        internal static string LmDmWizardLabelType {
            get {
                return ResourceManager.GetString("LmDmWizardLabelType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LM Mode.
        /// </summary>
        internal static string LmDmWizardLmMode {
            get {
                return ResourceManager.GetString("LmDmWizardLmMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Node.
        /// </summary>
        internal static string LmDmWizardSourceNode {
            get {
                return ResourceManager.GetString("LmDmWizardSourceNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} file(s) will not be downloaded due to errors!.
        /// </summary>
        internal static string LoadwindowNumberOfErrors {
            get {
                return ResourceManager.GetString("LoadwindowNumberOfErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected {0} file(s) ({1}).
        /// </summary>
        internal static string LoadwindowNumberOfSelected {
            get {
                return ResourceManager.GetString("LoadwindowNumberOfSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A required software upgrade has not been selected!.
        /// </summary>
        internal static string LoadwindowNumberOfWarnings {
            get {
                return ResourceManager.GetString("LoadwindowNumberOfWarnings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LSP ID.
        /// </summary>
        internal static string LspId {
            get {
                return ResourceManager.GetString("LspId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exp bits use.
        /// </summary>
        internal static string LspPingAndTraceWizardLabelExp {
            get {
                return ResourceManager.GetString("LspPingAndTraceWizardLabelExp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No. Echo Requests.
        /// </summary>
        internal static string LspPingAndTraceWizardLabelNbrOfEchoRequests {
            get {
                return ResourceManager.GetString("LspPingAndTraceWizardLabelNbrOfEchoRequests", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Packet Size.
        /// </summary>
        internal static string LspPingAndTraceWizardLabelPacketSize {
            get {
                return ResourceManager.GetString("LspPingAndTraceWizardLabelPacketSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Out.
        /// </summary>
        internal static string LspPingAndTraceWizardLabelReceiveTimeOut {
            get {
                return ResourceManager.GetString("LspPingAndTraceWizardLabelReceiveTimeOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Interval.
        /// </summary>
        internal static string LspPingAndTraceWizardLabelSendInterval {
            get {
                return ResourceManager.GetString("LspPingAndTraceWizardLabelSendInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TTL use.
        /// </summary>
        internal static string LspPingAndTraceWizardLabelTtl {
            get {
                return ResourceManager.GetString("LspPingAndTraceWizardLabelTtl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicative measurements, GFP frames may be disturbed by end to end LM in ONP, Adaptive.
        /// </summary>
        internal static string LspPingMeasurement {
            get {
                return ResourceManager.GetString("LspPingMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Out (s).
        /// </summary>
        internal static string LspPingReceiveTimeOutTimeUnit {
            get {
                return ResourceManager.GetString("LspPingReceiveTimeOutTimeUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Interval (ms).
        /// </summary>
        internal static string LspPingSendIntervalTimeUnit {
            get {
                return ResourceManager.GetString("LspPingSendIntervalTimeUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Support amount of Echo Requests by ONP is Minimum 10 and Adaptive.
        /// </summary>
        internal static string LspPingTraceNumberOfEchoRequests {
            get {
                return ResourceManager.GetString("LspPingTraceNumberOfEchoRequests", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Support packet size by ONP is Minimum 64, Maximum 1500 and Adaptive..
        /// </summary>
        internal static string LspPingTracePacketSize {
            get {
                return ResourceManager.GetString("LspPingTracePacketSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Support time out by ONP is Minimum 2000 ms and Adaptive..
        /// </summary>
        internal static string LspPingTraceReceiveTimeout {
            get {
                return ResourceManager.GetString("LspPingTraceReceiveTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Support send interval by ONP is Minimum 50 ms and Adaptive.
        /// </summary>
        internal static string LspPingTraceSendInterval {
            get {
                return ResourceManager.GetString("LspPingTraceSendInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Support Exp bits use by ONP is in the range Minimum 0 and Maximum 7 and Adaptive..
        /// </summary>
        internal static string LspPingTraceTrafficClassField {
            get {
                return ResourceManager.GetString("LspPingTraceTrafficClassField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Support TTL use by ONP is in the range Minimum 1 and Maximum 255 and Adaptive..
        /// </summary>
        internal static string LspPingTraceTtlValue {
            get {
                return ResourceManager.GetString("LspPingTraceTtlValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indicative measurements, , Adaptive.
        /// </summary>
        internal static string LspTraceMeasurement {
            get {
                return ResourceManager.GetString("LspTraceMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Out (s).
        /// </summary>
        internal static string LspTraceReceiveTimeOutTimeUnit {
            get {
                return ResourceManager.GetString("LspTraceReceiveTimeOutTimeUnit", resourceCulture);
            }
        }
    }
}
