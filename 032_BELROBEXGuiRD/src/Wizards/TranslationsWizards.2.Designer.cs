namespace BELROBEX.GuiRD.Wizards
{
    using System;


    internal partial class TranslationsWizards
    {

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ms ähnelt.
        /// </summary>
        internal static string LspTraceSendIntervalTimeUnit
        {
            get
            {
                return ResourceManager.GetString("LspTraceSendIntervalTimeUnit", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Apply properties a group of ports ähnelt.
        /// </summary>
        internal static string LWApplyProp
        {
            get
            {
                return ResourceManager.GetString("LWApplyProp", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Changed Properties ähnelt.
        /// </summary>
        internal static string LWChangedProps
        {
            get
            {
                return ResourceManager.GetString("LWChangedProps", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Flow Control ähnelt.
        /// </summary>
        internal static string LWGlanPortCtrlFlowControl
        {
            get
            {
                return ResourceManager.GetString("LWGlanPortCtrlFlowControl", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mode ähnelt.
        /// </summary>
        internal static string LWGlanPortCtrlMode
        {
            get
            {
                return ResourceManager.GetString("LWGlanPortCtrlMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speed ähnelt.
        /// </summary>
        internal static string LWGlanPortCtrlSpeed
        {
            get
            {
                return ResourceManager.GetString("LWGlanPortCtrlSpeed", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Duplex Setting ähnelt.
        /// </summary>
        internal static string LWGlanPortDuplexSetting
        {
            get
            {
                return ResourceManager.GetString("LWGlanPortDuplexSetting", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LAN Mode ähnelt.
        /// </summary>
        internal static string LWGlanPortLanMode
        {
            get
            {
                return ResourceManager.GetString("LWGlanPortLanMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selected Port: ähnelt.
        /// </summary>
        internal static string LWGSelected
        {
            get
            {
                return ResourceManager.GetString("LWGSelected", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mode ähnelt.
        /// </summary>
        internal static string LWMelremexPortCtrlMode
        {
            get
            {
                return ResourceManager.GetString("LWMelremexPortCtrlMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select a setting for the group of port(s): {0} ähnelt.
        /// </summary>
        internal static string LWSelectSetting
        {
            get
            {
                return ResourceManager.GetString("LWSelectSetting", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Set to LAN! ähnelt.
        /// </summary>
        internal static string LWSetToLanMode
        {
            get
            {
                return ResourceManager.GetString("LWSetToLanMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Set to WAN! ähnelt.
        /// </summary>
        internal static string LWSetToWanMode
        {
            get
            {
                return ResourceManager.GetString("LWSetToWanMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add ähnelt.
        /// </summary>
        internal static string MacAclWizardAddRuleButton
        {
            get
            {
                return ResourceManager.GetString("MacAclWizardAddRuleButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Configuration ähnelt.
        /// </summary>
        internal static string MacAclWizardConfigurationGroupFrame
        {
            get
            {
                return ResourceManager.GetString("MacAclWizardConfigurationGroupFrame", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Remove all ähnelt.
        /// </summary>
        internal static string MacAclWizardDeleteRuleButton
        {
            get
            {
                return ResourceManager.GetString("MacAclWizardDeleteRuleButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MAC-Address ähnelt.
        /// </summary>
        internal static string MacAclWizardMacAddress
        {
            get
            {
                return ResourceManager.GetString("MacAclWizardMacAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Port Enable(V)/Disable(X) ähnelt.
        /// </summary>
        internal static string MacAclWizardPortEnabled
        {
            get
            {
                return ResourceManager.GetString("MacAclWizardPortEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rule ähnelt.
        /// </summary>
        internal static string MacAclWizardRuleNumber
        {
            get
            {
                return ResourceManager.GetString("MacAclWizardRuleNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MAC ähnelt.
        /// </summary>
        internal static string MacColumnHeader
        {
            get
            {
                return ResourceManager.GetString("MacColumnHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MAC configuration ähnelt.
        /// </summary>
        internal static string MacConfigColumnHeader
        {
            get
            {
                return ResourceManager.GetString("MacConfigColumnHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MAC configuration of node. ähnelt.
        /// </summary>
        internal static string MacConfigTooltip
        {
            get
            {
                return ResourceManager.GetString("MacConfigTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MAC limits ähnelt.
        /// </summary>
        internal static string MacLimitsEnabledColumnHeader
        {
            get
            {
                return ResourceManager.GetString("MacLimitsEnabledColumnHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MAC limits enable/disable for node. ähnelt.
        /// </summary>
        internal static string MacLimitsEnabledTooltip
        {
            get
            {
                return ResourceManager.GetString("MacLimitsEnabledTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MAC Limit Wizard ähnelt.
        /// </summary>
        internal static string MacLimitWizard
        {
            get
            {
                return ResourceManager.GetString("MacLimitWizard", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die To MAC interfaces will learn only limited ähnelt.
        /// </summary>
        internal static string MacLimitWizardInfoBodyText1
        {
            get
            {
                return ResourceManager.GetString("MacLimitWizardInfoBodyText1", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nr. MACs ähnelt.
        /// </summary>
        internal static string MacMonitorNrMacContent
        {
            get
            {
                return ResourceManager.GetString("MacMonitorNrMacContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Number of MAC addresses. ähnelt.
        /// </summary>
        internal static string MacMonitorNrMacTooltip
        {
            get
            {
                return ResourceManager.GetString("MacMonitorNrMacTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MAC Limit(s) on the port are restricted to a number of MAC addresses ähnelt.
        /// </summary>
        internal static string MacWizardInfoPageText1
        {
            get
            {
                return ResourceManager.GetString("MacWizardInfoPageText1", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die By default unknown MAC interfaces will learn only limited amount of address(es). At the same time this amounts ähnelt.
        /// </summary>
        internal static string MacWizardInfoPageText2
        {
            get
            {
                return ResourceManager.GetString("MacWizardInfoPageText2", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MAC Limit Configurations ähnelt.
        /// </summary>
        internal static string MacWizardInfoPageTitle
        {
            get
            {
                return ResourceManager.GetString("MacWizardInfoPageTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Address ähnelt.
        /// </summary>
        internal static string MacWizardMacEdit
        {
            get
            {
                return ResourceManager.GetString("MacWizardMacEdit", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Excepted Mac is enabled. Address ähnelt.
        /// </summary>
        internal static string MacWizardMacEnabled
        {
            get
            {
                return ResourceManager.GetString("MacWizardMacEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mesh ähnelt.
        /// </summary>
        internal static string Mesh
        {
            get
            {
                return ResourceManager.GetString("Mesh", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Available MRP ähnelt.
        /// </summary>
        internal static string MRPAvailableServicesLabel
        {
            get
            {
                return ResourceManager.GetString("MRPAvailableServicesLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select nodes for which to configure an empty node [0]. ähnelt.
        /// </summary>
        internal static string MRPNodesOfInterest
        {
            get
            {
                return ResourceManager.GetString("MRPNodesOfInterest", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The availability of MRP service and its parameters on the selected nodes is required. ähnelt.
        /// </summary>
        internal static string MRPServiceRequirementToolTip
        {
            get
            {
                return ResourceManager.GetString("MRPServiceRequirementToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This wizard displays MRP availability of the selected nodes. If some nodess are missing MRP. It can be automatically added to the selected nodes. ähnelt.
        /// </summary>
        internal static string MRPWizardInfoPageText
        {
            get
            {
                return ResourceManager.GetString("MRPWizardInfoPageText", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap MSTP_Info
        {
            get
            {
                object obj = ResourceManager.GetObject("MSTP_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BPDU Guard ähnelt.
        /// </summary>
        internal static string MstpBpduGuard
        {
            get
            {
                return ResourceManager.GetString("MstpBpduGuard", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BPDU Receive ähnelt.
        /// </summary>
        internal static string MstpBpduReceive
        {
            get
            {
                return ResourceManager.GetString("MstpBpduReceive", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BPDU Transmit ähnelt.
        /// </summary>
        internal static string MstpBpduTransmit
        {
            get
            {
                return ResourceManager.GetString("MstpBpduTransmit", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bridge Priority [0-61440] ähnelt.
        /// </summary>
        internal static string MstpBridgePriority
        {
            get
            {
                return ResourceManager.GetString("MstpBridgePriority", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create New MSTP Region ähnelt.
        /// </summary>
        internal static string MstpCreateNewRegion
        {
            get
            {
                return ResourceManager.GetString("MstpCreateNewRegion", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Default ähnelt.
        /// </summary>
        internal static string MSTPDefaultRegion
        {
            get
            {
                return ResourceManager.GetString("MSTPDefaultRegion", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A MST Region with this name already exists, please specify a different name. ähnelt.
        /// </summary>
        internal static string MstpDuplicatedRegionName
        {
            get
            {
                return ResourceManager.GetString("MstpDuplicatedRegionName", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hello Time [0-6] ähnelt.
        /// </summary>
        internal static string MstpHelloTime
        {
            get
            {
                return ResourceManager.GetString("MstpHelloTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MSTP Instance Properties ähnelt.
        /// </summary>
        internal static string MstpInstanceProperties
        {
            get
            {
                return ResourceManager.GetString("MstpInstanceProperties", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Instance{0} VLANs: ähnelt.
        /// </summary>
        internal static string MstpInstancePropertiesGroupHeaderFormat
        {
            get
            {
                return ResourceManager.GetString("MstpInstancePropertiesGroupHeaderFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No VLANs configured for this instance ähnelt.
        /// </summary>
        internal static string MstpInstancePropertiesNoVlansConfigured
        {
            get
            {
                return ResourceManager.GetString("MstpInstancePropertiesNoVlansConfigured", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die VLAN {0} ähnelt.
        /// </summary>
        internal static string MstpInstancePropertiesVlanIdFormat
        {
            get
            {
                return ResourceManager.GetString("MstpInstancePropertiesVlanIdFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Link Type ähnelt.
        /// </summary>
        internal static string MstpLinkType
        {
            get
            {
                return ResourceManager.GetString("MstpLinkType", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auto ähnelt.
        /// </summary>
        internal static string MstpLinkTypeAuto
        {
            get
            {
                return ResourceManager.GetString("MstpLinkTypeAuto", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point 2 Point ähnelt.
        /// </summary>
        internal static string MstpLinkTypePointToPoint
        {
            get
            {
                return ResourceManager.GetString("MstpLinkTypePointToPoint", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Shared ähnelt.
        /// </summary>
        internal static string MstpLinkTypeShared
        {
            get
            {
                return ResourceManager.GetString("MstpLinkTypeShared", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Path Cost [0-20000000] ähnelt.
        /// </summary>
        internal static string MstpPathCost
        {
            get
            {
                return ResourceManager.GetString("MstpPathCost", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Port Fast ähnelt.
        /// </summary>
        internal static string MstpPortFast
        {
            get
            {
                return ResourceManager.GetString("MstpPortFast", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Port Priority [0-240] ähnelt.
        /// </summary>
        internal static string MstpPortPriority
        {
            get
            {
                return ResourceManager.GetString("MstpPortPriority", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MSTP Port Properties ähnelt.
        /// </summary>
        internal static string MstpPortProperties
        {
            get
            {
                return ResourceManager.GetString("MstpPortProperties", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Remove all modified port properties on new wizard round ähnelt.
        /// </summary>
        internal static string MstpPortPropertiesWarning
        {
            get
            {
                return ResourceManager.GetString("MstpPortPropertiesWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0}, Revision:{1}, HopCount: {2} ähnelt.
        /// </summary>
        internal static string MstpRegionPropertiesGroupHeaderFormat
        {
            get
            {
                return ResourceManager.GetString("MstpRegionPropertiesGroupHeaderFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0}:{1} ähnelt.
        /// </summary>
        internal static string MstpRegionPropertiesServiceNameFormat
        {
            get
            {
                return ResourceManager.GetString("MstpRegionPropertiesServiceNameFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Root Guard ähnelt.
        /// </summary>
        internal static string MstpRootGuard
        {
            get
            {
                return ResourceManager.GetString("MstpRootGuard", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The MSTP value of selected region interfaces has been modified by the user ähnelt.
        /// </summary>
        internal static string MstpWizardDeselectRegionItfContent
        {
            get
            {
                return ResourceManager.GetString("MstpWizardDeselectRegionItfContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Predefined Values after Region interface deselection ähnelt.
        /// </summary>
        internal static string MstpWizardDeselectRegionItfTooltip
        {
            get
            {
                return ResourceManager.GetString("MstpWizardDeselectRegionItfTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The value of selected spanning tree itf fields has been modified by the user ähnelt.
        /// </summary>
        internal static string MstpWizardDeselectServiceContent
        {
            get
            {
                return ResourceManager.GetString("MstpWizardDeselectServiceContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Predefined Values after Spanning Tree deselection ähnelt.
        /// </summary>
        internal static string MstpWizardDeselectServiceTooltip
        {
            get
            {
                return ResourceManager.GetString("MstpWizardDeselectServiceTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This wizard is used to configure MSTP ähnelt.
        /// </summary>
        internal static string MSTPWizardInfoPageText
        {
            get
            {
                return ResourceManager.GetString("MSTPWizardInfoPageText", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MSTP Configurations ähnelt.
        /// </summary>
        internal static string MSTPWizardInfoPageTitle
        {
            get
            {
                return ResourceManager.GetString("MSTPWizardInfoPageTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select a setting for the group of regoin(s) ähnelt.
        /// </summary>
        internal static string MstpWizardSelectRegionItfContent
        {
            get
            {
                return ResourceManager.GetString("MstpWizardSelectRegionItfContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Changes bridge priority on the selected nodes for all interfaces ähnelt.
        /// </summary>
        internal static string MstpWizardSelectRegionItfTooltip
        {
            get
            {
                return ResourceManager.GetString("MstpWizardSelectRegionItfTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select a setting for the group of port(s) ähnelt.
        /// </summary>
        internal static string MstpWizardSelectServiceContent
        {
            get
            {
                return ResourceManager.GetString("MstpWizardSelectServiceContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Opens wizard for STP interface configuration. This value will be used for all STP interface on node. If unchecked all setting on the nodes are kept. ähnelt.
        /// </summary>
        internal static string MstpWizardSelectServiceTooltip
        {
            get
            {
                return ResourceManager.GetString("MstpWizardSelectServiceTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die N/A ähnelt.
        /// </summary>
        internal static string NA
        {
            get
            {
                return ResourceManager.GetString("NA", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Available EpsON End Points ähnelt.
        /// </summary>
        internal static string NeighborNodeSelectionLabel
        {
            get
            {
                return ResourceManager.GetString("NeighborNodeSelectionLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No firmware files found ähnelt.
        /// </summary>
        internal static string NoFirmWareLoadsFound
        {
            get
            {
                return ResourceManager.GetString("NoFirmWareLoadsFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die If remote system time cannot be calculated or calculated difference is not within the expected range, no change is applied to the corresponding ports ähnelt.
        /// </summary>
        internal static string NtpApplyMultipleSettingContent
        {
            get
            {
                return ResourceManager.GetString("NtpApplyMultipleSettingContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Apply mode is only applying NTP settings to NTP master or client ports if remote system time can be calculated and calculated difference is within the expected range. ähnelt.
        /// </summary>
        internal static string NtpApplyMultipleSettingTooltip
        {
            get
            {
                return ResourceManager.GetString("NtpApplyMultipleSettingTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Changed Properties ähnelt.
        /// </summary>
        internal static string NtpChangedProps
        {
            get
            {
                return ResourceManager.GetString("NtpChangedProps", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die If NTP master/client ports are set to different Region, then both ports will be set to Communication ähnelt.
        /// </summary>
        internal static string NtpChangedPropsWarning
        {
            get
            {
                return ResourceManager.GetString("NtpChangedPropsWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The NTP server port of selected  cable(s) has been modified by the user ähnelt.
        /// </summary>
        internal static string NTPDeselectCsmContent
        {
            get
            {
                return ResourceManager.GetString("NTPDeselectCsmContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Predefined Values after Cable deselection ähnelt.
        /// </summary>
        internal static string NTPDeselectCsmTooltip
        {
            get
            {
                return ResourceManager.GetString("NTPDeselectCsmTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No elements selected! ähnelt.
        /// </summary>
        internal static string NTPMulitpleSelectionNoElementsSelected
        {
            get
            {
                return ResourceManager.GetString("NTPMulitpleSelectionNoElementsSelected", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} selected edge ports on {1} selected top-level cascading nodes ähnelt.
        /// </summary>
        internal static string NtpMultipleSelectionCount
        {
            get
            {
                return ResourceManager.GetString("NtpMultipleSelectionCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Default mode is applying NPT settings to N-2 edge ports, while the clients need to be disabled before ähnelt.
        /// </summary>
        internal static string NtpMultipleSettingModeContent
        {
            get
            {
                return ResourceManager.GetString("NtpMultipleSettingModeContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die (recommended) only apply NTP settings to edge ports close to master in top level cascade ähnelt.
        /// </summary>
        internal static string NtpMultipleSettingModeTooltip
        {
            get
            {
                return ResourceManager.GetString("NtpMultipleSettingModeTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NTP Configurations ähnelt.
        /// </summary>
        internal static string NTPPropertyWizard
        {
            get
            {
                return ResourceManager.GetString("NTPPropertyWizard", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select a setting for the next group of cable(s) ähnelt.
        /// </summary>
        internal static string NTPSelectCsmContent
        {
            get
            {
                return ResourceManager.GetString("NTPSelectCsmContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Changes the NTP server port of the selected cables to the selected port on the nodes ähnelt.
        /// </summary>
        internal static string NTPSelectCsmTooltip
        {
            get
            {
                return ResourceManager.GetString("NTPSelectCsmTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No master port connection to neighbor node can be found! ähnelt.
        /// </summary>
        internal static string NtpServer
        {
            get
            {
                return ResourceManager.GetString("NtpServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No master port connection(s) to selected node(s) can be found! ähnelt.
        /// </summary>
        internal static string NtpServer2
        {
            get
            {
                return ResourceManager.GetString("NtpServer2", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No change! ähnelt.
        /// </summary>
        internal static string NTPSetting
        {
            get
            {
                return ResourceManager.GetString("NTPSetting", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Time Synchronization ähnelt.
        /// </summary>
        internal static string NtpWizard
        {
            get
            {
                return ResourceManager.GetString("NtpWizard", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Apply settings ähnelt.
        /// </summary>
        internal static string NtpWizardConfirmDisplayName
        {
            get
            {
                return ResourceManager.GetString("NtpWizardConfirmDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Properties ähnelt.
        /// </summary>
        internal static string NtpWizardPropertiesDisplayName
        {
            get
            {
                return ResourceManager.GetString("NtpWizardPropertiesDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 1:1 ähnelt.
        /// </summary>
        internal static string OneColonOne
        {
            get
            {
                return ResourceManager.GetString("OneColonOne", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 1+1 ähnelt.
        /// </summary>
        internal static string OnePlusOne
        {
            get
            {
                return ResourceManager.GetString("OnePlusOne", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 2,4kbaud ähnelt.
        /// </summary>
        internal static string OpticalLowSpeedSerial
        {
            get
            {
                return ResourceManager.GetString("OpticalLowSpeedSerial", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap OSPF_Info
        {
            get
            {
                object obj = ResourceManager.GetObject("OSPF_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create New OSPF Autonomous System ähnelt.
        /// </summary>
        internal static string OspfCreateNewAutonomousSystem
        {
            get
            {
                return ResourceManager.GetString("OspfCreateNewAutonomousSystem", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die An Autonomous System with this name already exists, please specify a different name. ähnelt.
        /// </summary>
        internal static string OspfDuplicatedAutonomousSystemName
        {
            get
            {
                return ResourceManager.GetString("OspfDuplicatedAutonomousSystemName", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Address format does not match with the authentification secret. ähnelt.
        /// </summary>
        internal static string OspfInvalidAuthField
        {
            get
            {
                return ResourceManager.GetString("OspfInvalidAuthField", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Router-Id is not a valid address. ähnelt.
        /// </summary>
        internal static string OspfInvalidRouterId
        {
            get
            {
                return ResourceManager.GetString("OspfInvalidRouterId", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This node is an area border router (ABR) ähnelt.
        /// </summary>
        internal static string OspfWizardAbrRouter
        {
            get
            {
                return ResourceManager.GetString("OspfWizardAbrRouter", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This node is an AS boundary and area border router (ASBR/ABR) ähnelt.
        /// </summary>
        internal static string OspfWizardAsbrAndAbrRouter
        {
            get
            {
                return ResourceManager.GetString("OspfWizardAsbrAndAbrRouter", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This node is an AS boundary router (ASBR) ähnelt.
        /// </summary>
        internal static string OspfWizardAsbrRouter
        {
            get
            {
                return ResourceManager.GetString("OspfWizardAsbrRouter", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This wizard displays OSPF status of the selected nodes. ähnelt.
        /// </summary>
        internal static string OSPFWizardInfoPageText1
        {
            get
            {
                return ResourceManager.GetString("OSPFWizardInfoPageText1", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Open Shortest Path First (OSPF) Version 2 Properties ähnelt.
        /// </summary>
        internal static string OSPFWizardInfoPageTitle
        {
            get
            {
                return ResourceManager.GetString("OSPFWizardInfoPageTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Autonomous System Name ähnelt.
        /// </summary>
        internal static string OspfWizardLabelASName
        {
            get
            {
                return ResourceManager.GetString("OspfWizardLabelASName", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select Autonomous System Name ähnelt.
        /// </summary>
        internal static string OspfWizardLabelSelectAS
        {
            get
            {
                return ResourceManager.GetString("OspfWizardLabelSelectAS", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Value is out of range. Enter smaller value! ähnelt.
        /// </summary>
        internal static string OutOfRangeMaxErrorTooltip
        {
            get
            {
                return ResourceManager.GetString("OutOfRangeMaxErrorTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Value is out of range. Enter larger value! ähnelt.
        /// </summary>
        internal static string OutOfRangeMinErrorTooltip
        {
            get
            {
                return ResourceManager.GetString("OutOfRangeMinErrorTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This node is a PIM BSR (Proritiy {0}) ähnelt.
        /// </summary>
        internal static string PIMWizardBsRouter
        {
            get
            {
                return ResourceManager.GetString("PIMWizardBsRouter", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Components amount ähnelt.
        /// </summary>
        internal static string PIMWizardComponentNumber
        {
            get
            {
                return ResourceManager.GetString("PIMWizardComponentNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This wizard displays PIM status of the selected nodes. ähnelt.
        /// </summary>
        internal static string PIMWizardInfoPageText1
        {
            get
            {
                return ResourceManager.GetString("PIMWizardInfoPageText1", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PIM. ähnelt.
        /// </summary>
        internal static string PIMWizardInfoPageTitle
        {
            get
            {
                return ResourceManager.GetString("PIMWizardInfoPageTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BSR component amount must be within range 1-3. ähnelt.
        /// </summary>
        internal static string PIMWizardInvalidRange
        {
            get
            {
                return ResourceManager.GetString("PIMWizardInvalidRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die POE Configurations ähnelt.
        /// </summary>
        internal static string POEPropertyWizard
        {
            get
            {
                return ResourceManager.GetString("POEPropertyWizard", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point2Point ähnelt.
        /// </summary>
        internal static string Point2Point
        {
            get
            {
                return ResourceManager.GetString("Point2Point", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap PortMirroring_Info
        {
            get
            {
                object obj = ResourceManager.GetObject("PortMirroring_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mirrored Traffic Destinaton Selection ähnelt.
        /// </summary>
        internal static string PortMirroringDestinationSelection
        {
            get
            {
                return ResourceManager.GetString("PortMirroringDestinationSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This wizard displays port mirroring of the selected nodes. Port mirroring can be activated or deactivated. You can continue to change the source interface and destination interface properties. Or you can leave this wizard to configure the port mirroring session including per port configurations. ähnelt.
        /// </summary>
        internal static string PortMirroringInfoPageText1
        {
            get
            {
                return ResourceManager.GetString("PortMirroringInfoPageText1", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Port Mirroring Wizard ähnelt.
        /// </summary>
        internal static string PortMirroringInfoPageTitle
        {
            get
            {
                return ResourceManager.GetString("PortMirroringInfoPageTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Interface/Module ähnelt.
        /// </summary>
        internal static string PortMirroringInterfaceModuleLabel
        {
            get
            {
                return ResourceManager.GetString("PortMirroringInterfaceModuleLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Configured  Port Mirroring Sessions ähnelt.
        /// </summary>
        internal static string PortMirroringSessionsTable
        {
            get
            {
                return ResourceManager.GetString("PortMirroringSessionsTable", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mirror Traffic Source Selection ähnelt.
        /// </summary>
        internal static string PortMirroringSourceSelection
        {
            get
            {
                return ResourceManager.GetString("PortMirroringSourceSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PrcQL ähnelt.
        /// </summary>
        internal static string PrcQL
        {
            get
            {
                return ResourceManager.GetString("PrcQL", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The value of selected ring port(s) has been modified by the user ähnelt.
        /// </summary>
        internal static string PRDeselectPortContent
        {
            get
            {
                return ResourceManager.GetString("PRDeselectPortContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Predefined Values after Port deselection ähnelt.
        /// </summary>
        internal static string PRDeselectPortTooltip
        {
            get
            {
                return ResourceManager.GetString("PRDeselectPortTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Confirm new port properties ähnelt.
        /// </summary>
        internal static string PropertyWizardConfirmPage
        {
            get
            {
                return ResourceManager.GetString("PropertyWizardConfirmPage", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Apply properties to the selected ports ähnelt.
        /// </summary>
        internal static string PropertyWizardInfoBodyText1
        {
            get
            {
                return ResourceManager.GetString("PropertyWizardInfoBodyText1", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die For example, modify NTP or MRP idle value ähnelt.
        /// </summary>
        internal static string PropertyWizardInfoBodyText2
        {
            get
            {
                return ResourceManager.GetString("PropertyWizardInfoBodyText2", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die If no settings are changed, wizard will exit without changes ähnelt.
        /// </summary>
        internal static string PropertyWizardInfoBodyText3
        {
            get
            {
                return ResourceManager.GetString("PropertyWizardInfoBodyText3", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Click Next to apply modified and predefined settings ähnelt.
        /// </summary>
        internal static string PropertyWizardInfoBodyText4
        {
            get
            {
                return ResourceManager.GetString("PropertyWizardInfoBodyText4", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Click Back or Next to change the selection ähnelt.
        /// </summary>
        internal static string PropertyWizardInfoBodyText5
        {
            get
            {
                return ResourceManager.GetString("PropertyWizardInfoBodyText5", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Port Type ähnelt.
        /// </summary>
        internal static string PropertyWizardLabelTypeSelect
        {
            get
            {
                return ResourceManager.GetString("PropertyWizardLabelTypeSelect", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neighbor End Points ähnelt.
        /// </summary>
        internal static string ProtectNodeSelectionLabel
        {
            get
            {
                return ResourceManager.GetString("ProtectNodeSelectionLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Group specific query interval ähnelt.
        /// </summary>
        internal static string ProtocolTypeGroupSpecificQueryInterval
        {
            get
            {
                return ResourceManager.GetString("ProtocolTypeGroupSpecificQueryInterval", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Group specific query retries ähnelt.
        /// </summary>
        internal static string ProtocolTypeGroupSpecificRetryCount
        {
            get
            {
                return ResourceManager.GetString("ProtocolTypeGroupSpecificRetryCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Port purge interval ähnelt.
        /// </summary>
        internal static string ProtocolTypePortPurgeInterval
        {
            get
            {
                return ResourceManager.GetString("ProtocolTypePortPurgeInterval", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Report forwarding interval ähnelt.
        /// </summary>
        internal static string ProtocolTypeReportForwardInterval
        {
            get
            {
                return ResourceManager.GetString("ProtocolTypeReportForwardInterval", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Report forwarding interval ähnelt.
        /// </summary>
        internal static string ProtocolTypeRouterPortPurgeInterval
        {
            get
            {
                return ResourceManager.GetString("ProtocolTypeRouterPortPurgeInterval", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select a setting for the group of ports(s) ähnelt.
        /// </summary>
        internal static string PRSelectPortContent
        {
            get
            {
                return ResourceManager.GetString("PRSelectPortContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Changes the configured MRP port properties on the selected nodes ähnelt.
        /// </summary>
        internal static string PRSelectPortTooltip
        {
            get
            {
                return ResourceManager.GetString("PRSelectPortTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PrsQL ähnelt.
        /// </summary>
        internal static string PrsQL
        {
            get
            {
                return ResourceManager.GetString("PrsQL", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Minimum CIR value is bandwidth ähnelt.
        /// </summary>
        internal static string QosMinValueIsBandwidth
        {
            get
            {
                return ResourceManager.GetString("QosMinValueIsBandwidth", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Minimum EIR value is burstsize ähnelt.
        /// </summary>
        internal static string QosMinValueIsBurstsize
        {
            get
            {
                return ResourceManager.GetString("QosMinValueIsBurstsize", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CIR value for VPM dropping priority 1 must be equal or smaller CIR value for VPM low dropping priority ähnelt.
        /// </summary>
        internal static string QosRecalculateContent
        {
            get
            {
                return ResourceManager.GetString("QosRecalculateContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select Region ähnelt.
        /// </summary>
        internal static string RegionWizard
        {
            get
            {
                return ResourceManager.GetString("RegionWizard", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  .Csv ähnelt.
        /// </summary>
        internal static string ReportWizardCsv
        {
            get
            {
                return ResourceManager.GetString("ReportWizardCsv", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  .Docx ähnelt.
        /// </summary>
        internal static string ReportWizardDocx
        {
            get
            {
                return ResourceManager.GetString("ReportWizardDocx", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  .Html ähnelt.
        /// </summary>
        internal static string ReportWizardHtml
        {
            get
            {
                return ResourceManager.GetString("ReportWizardHtml", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  .Image ähnelt.
        /// </summary>
        internal static string ReportWizardImage
        {
            get
            {
                return ResourceManager.GetString("ReportWizardImage", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select Node Address Types to Report ähnelt.
        /// </summary>
        internal static string ReportWizardLabelAddressTypeSelection
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelAddressTypeSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select Cards To Report ähnelt.
        /// </summary>
        internal static string ReportWizardLabelAllNodeSelection
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelAllNodeSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select Chassis Elements to Report ähnelt.
        /// </summary>
        internal static string ReportWizardLabelElementSelection
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelElementSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select Ifm Type to Report ähnelt.
        /// </summary>
        internal static string ReportWizardLabelIfmTypeSelection
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelIfmTypeSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select Chassis to Report ähnelt.
        /// </summary>
        internal static string ReportWizardLabelNodeSelection
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelNodeSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Report Format ähnelt.
        /// </summary>
        internal static string ReportWizardLabelReportFormat
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelReportFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Report Name ähnelt.
        /// </summary>
        internal static string ReportWizardLabelReportName
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelReportName", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select Report Template ähnelt.
        /// </summary>
        internal static string ReportWizardLabelReportTemplate
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelReportTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Report Type ähnelt.
        /// </summary>
        internal static string ReportWizardLabelReportType
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelReportType", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select Service Type to Report ähnelt.
        /// </summary>
        internal static string ReportWizardLabelServiceSelection
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelServiceSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select Service Types To Report ähnelt.
        /// </summary>
        internal static string ReportWizardLabelServiceTypeSelection
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelServiceTypeSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select SFP Type to Report ähnelt.
        /// </summary>
        internal static string ReportWizardLabelSFPTypeSelection
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelSFPTypeSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select Time Span to Report ähnelt.
        /// </summary>
        internal static string ReportWizardLabelTimeFrame
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelTimeFrame", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select Tunnel to Report ähnelt.
        /// </summary>
        internal static string ReportWizardLabelTunnelSelection
        {
            get
            {
                return ResourceManager.GetString("ReportWizardLabelTunnelSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  .Mht ähnelt.
        /// </summary>
        internal static string ReportWizardMht
        {
            get
            {
                return ResourceManager.GetString("ReportWizardMht", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  .Pdf ähnelt.
        /// </summary>
        internal static string ReportWizardPdf
        {
            get
            {
                return ResourceManager.GetString("ReportWizardPdf", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  .Rtf ähnelt.
        /// </summary>
        internal static string ReportWizardRtf
        {
            get
            {
                return ResourceManager.GetString("ReportWizardRtf", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SFP ähnelt.
        /// </summary>
        internal static string ReportWizardSfp
        {
            get
            {
                return ResourceManager.GetString("ReportWizardSfp", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  .Txt ähnelt.
        /// </summary>
        internal static string ReportWizardText
        {
            get
            {
                return ResourceManager.GetString("ReportWizardText", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die XFP ähnelt.
        /// </summary>
        internal static string ReportWizardXfp
        {
            get
            {
                return ResourceManager.GetString("ReportWizardXfp", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  .Xls ähnelt.
        /// </summary>
        internal static string ReportWizardXls
        {
            get
            {
                return ResourceManager.GetString("ReportWizardXls", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  .Xlsx ähnelt.
        /// </summary>
        internal static string ReportWizardXlsx
        {
            get
            {
                return ResourceManager.GetString("ReportWizardXlsx", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reset ähnelt.
        /// </summary>
        internal static string Resetconfig
        {
            get
            {
                return ResourceManager.GetString("Resetconfig", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Apply ähnelt.
        /// </summary>
        internal static string ResetWizardConfirmDisplayName
        {
            get
            {
                return ResourceManager.GetString("ResetWizardConfirmDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reset cards ähnelt.
        /// </summary>
        internal static string ResetWizardConfirmNextButtonCustomContent
        {
            get
            {
                return ResourceManager.GetString("ResetWizardConfirmNextButtonCustomContent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        internal static string ResetWizardInfoBodyText1
        {
            get
            {
                return ResourceManager.GetString("ResetWizardInfoBodyText1", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        internal static string ResetWizardInfoBodyText2
        {
            get
            {
                return ResourceManager.GetString("ResetWizardInfoBodyText2", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        internal static string ResetWizardInfoBodyText3
        {
            get
            {
                return ResourceManager.GetString("ResetWizardInfoBodyText3", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  ähnelt.
        /// </summary>
        internal static string ResetWizardInfoBodyText4
        {
            get
            {
                return ResourceManager.GetString("ResetWizardInfoBodyText4", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selection ähnelt.
        /// </summary>
        internal static string ResetWizardInfoDisplayName
        {
            get
            {
                return ResourceManager.GetString("ResetWizardInfoDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Do you want to reset whole chassis or only selected cards: ähnelt.
        /// </summary>
        internal static string ResetWizardModuleSelection
        {
            get
            {
                return ResourceManager.GetString("ResetWizardModuleSelection", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Modules ähnelt.
        /// </summary>
        internal static string ResetWizardModuleSelectionReview
        {
            get
            {
                return ResourceManager.GetString("ResetWizardModuleSelectionReview", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reset ähnelt.
        /// </summary>
        internal static string ResetWizardName
        {
            get
            {
                return ResourceManager.GetString("ResetWizardName", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Results ähnelt.
        /// </summary>
        internal static string ResetWizardResultDisplayName
        {
            get
            {
                return ResourceManager.GetString("ResetWizardResultDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Click to select card. ähnelt.
        /// </summary>
        internal static string ResetWizardSelectCardsContentSelectCard
        {
            get
            {
                return ResourceManager.GetString("ResetWizardSelectCardsContentSelectCard", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unselect card to apply Reset chassis mode ähnelt.
        /// </summary>
        internal static string ResetWizardSelectCardsContentUnselectCard
        {
            get
            {
                return ResourceManager.GetString("ResetWizardSelectCardsContentUnselectCard", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reset cards ähnelt.
        /// </summary>
        internal static string ResetWizardSelectCardsDisplayName
        {
            get
            {
                return ResourceManager.GetString("ResetWizardSelectCardsDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Switch to "reset card" mode. ähnelt.
        /// </summary>
        internal static string ResetWizardSelectCardsTooltipSelectCard
        {
            get
            {
                return ResourceManager.GetString("ResetWizardSelectCardsTooltipSelectCard", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Switch to "reset chassis" mode. ähnelt.
        /// </summary>
        internal static string ResetWizardSelectCardsTooltipUnselectCard
        {
            get
            {
                return ResourceManager.GetString("ResetWizardSelectCardsTooltipUnselectCard", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sending Reset Command ähnelt.
        /// </summary>
        internal static string ResetWizardSendingResetCommand
        {
            get
            {
                return ResourceManager.GetString("ResetWizardSendingResetCommand", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reset Failed ähnelt.
        /// </summary>
        internal static string ResetWizardSendingResetFailed
        {
            get
            {
                return ResourceManager.GetString("ResetWizardSendingResetFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reset Chassis Succeeded ähnelt.
        /// </summary>
        internal static string ResetWizardSendingResetSuccess
        {
            get
            {
                return ResourceManager.GetString("ResetWizardSendingResetSuccess", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cards {0} Succeeded ähnelt.
        /// </summary>
        internal static string ResetWizardSendingResetSuccess2
        {
            get
            {
                return ResourceManager.GetString("ResetWizardSendingResetSuccess2", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ResQL ähnelt.
        /// </summary>
        internal static string ResQL
        {
            get
            {
                return ResourceManager.GetString("ResQL", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Available RG-EPS ähnelt.
        /// </summary>
        internal static string RGEPAvailableServicesLabel
        {
            get
            {
                return ResourceManager.GetString("RGEPAvailableServicesLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Value is out of range. Only 1-31 allowed. ähnelt.
        /// </summary>
        internal static string RGERPRingIdOutOfRangeErrorTooltip
        {
            get
            {
                return ResourceManager.GetString("RGERPRingIdOutOfRangeErrorTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The availability of RG-ERP service and its parameters on the selected nodes is required. ähnelt.
        /// </summary>
        internal static string RGERPServiceRequirementToolTip
        {
            get
            {
                return ResourceManager.GetString("RGERPServiceRequirementToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This wizard displays RG-ERP availability of the selected nodes. If some nodess are missing RG-ERP. It can be automatically added to the selected nodes. ähnelt.
        /// </summary>
        internal static string RGERPWizardInfoPageText
        {
            get
            {
                return ResourceManager.GetString("RGERPWizardInfoPageText", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ring ähnelt.
        /// </summary>
        internal static string Ring
        {
            get
            {
                return ResourceManager.GetString("Ring", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RingID ähnelt.
        /// </summary>
        internal static string RingID
        {
            get
            {
                return ResourceManager.GetString("RingID", resourceCulture);
            }
        }
    }
}
