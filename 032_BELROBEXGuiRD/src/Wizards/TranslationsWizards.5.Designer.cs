namespace BELROBEX.GuiRD.Wizards {
    internal partial class TranslationsWizards {
        
        internal static string TitleWizardServiceSelection {
            get {
                return ResourceManager.GetString("TitleWizardServiceSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardStaticMacTable {
            get {
                return ResourceManager.GetString("TitleWizardStaticMacTable", resourceCulture);
            }
        }
        
        internal static string TitleWizardStaticMacTableSelectPort {
            get {
                return ResourceManager.GetString("TitleWizardStaticMacTableSelectPort", resourceCulture);
            }
        }
        
        internal static string TitleWizardStickyMac {
            get {
                return ResourceManager.GetString("TitleWizardStickyMac", resourceCulture);
            }
        }
        
        internal static string TitleWizardTdmParamsPage {
            get {
                return ResourceManager.GetString("TitleWizardTdmParamsPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardTunnelSelection {
            get {
                return ResourceManager.GetString("TitleWizardTunnelSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardTypeSelection {
            get {
                return ResourceManager.GetString("TitleWizardTypeSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardXACLPortSelectionPage {
            get {
                return ResourceManager.GetString("TitleWizardXACLPortSelectionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardXAclSelectServicePage {
            get {
                return ResourceManager.GetString("TitleWizardXAclSelectServicePage", resourceCulture);
            }
        }
        
        internal static string TitleWizardXACLSwitchPortSelectionPage {
            get {
                return ResourceManager.GetString("TitleWizardXACLSwitchPortSelectionPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardXIgmpSnoopingNodePortPropertiesPage {
            get {
                return ResourceManager.GetString("TitleWizardXIgmpSnoopingNodePortPropertiesPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardXIgmpSnoopingPropertiesPage {
            get {
                return ResourceManager.GetString("TitleWizardXIgmpSnoopingPropertiesPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardXIgmpSnoopingSelectServicePage {
            get {
                return ResourceManager.GetString("TitleWizardXIgmpSnoopingSelectServicePage", resourceCulture);
            }
        }
        
        internal static string TitleWizardXtranSelection {
            get {
                return ResourceManager.GetString("TitleWizardXtranSelection", resourceCulture);
            }
        }
        
        internal static string TitleWizardXVoiceProtocolAppFxsPortPropertiesPage {
            get {
                return ResourceManager.GetString("TitleWizardXVoiceProtocolAppFxsPortPropertiesPage", resourceCulture);
            }
        }
        
        internal static string TitleWizardXVoiceProtocolAppSelectServicePage {
            get {
                return ResourceManager.GetString("TitleWizardXVoiceProtocolAppSelectServicePage", resourceCulture);
            }
        }
        
        internal static string TitleWizardXVoiceProtocolAppVoiceServicePropertiesPage {
            get {
                return ResourceManager.GetString("TitleWizardXVoiceProtocolAppVoiceServicePropertiesPage", resourceCulture);
            }
        }
        
        internal static string TooltipNextError {
            get {
                return ResourceManager.GetString("TooltipNextError", resourceCulture);
            }
        }
        
        internal static string TooltipPrevError {
            get {
                return ResourceManager.GetString("TooltipPrevError", resourceCulture);
            }
        }
        
        internal static string TooltipSetAllToLan {
            get {
                return ResourceManager.GetString("TooltipSetAllToLan", resourceCulture);
            }
        }
        
        internal static string TotalMacLimit {
            get {
                return ResourceManager.GetString("TotalMacLimit", resourceCulture);
            }
        }
        
        internal static string TotalMacLimitTooltip {
            get {
                return ResourceManager.GetString("TotalMacLimitTooltip", resourceCulture);
            }
        }
        
        internal static string TunnelTypeExternal {
            get {
                return ResourceManager.GetString("TunnelTypeExternal", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardConfirmDisplayName {
            get {
                return ResourceManager.GetString("UpgradeWizardConfirmDisplayName", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardConfirmNextButtonCustomContent {
            get {
                return ResourceManager.GetString("UpgradeWizardConfirmNextButtonCustomContent", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardConfirmTextFormatSelectedCards {
            get {
                return ResourceManager.GetString("UpgradeWizardConfirmTextFormatSelectedCards", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardInfoBodyText {
            get {
                return ResourceManager.GetString("UpgradeWizardInfoBodyText", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardInfoDisplayName {
            get {
                return ResourceManager.GetString("UpgradeWizardInfoDisplayName", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardName {
            get {
                return ResourceManager.GetString("UpgradeWizardName", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardResultDisplayName {
            get {
                return ResourceManager.GetString("UpgradeWizardResultDisplayName", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardResultTextSendingUpgradeCommand {
            get {
                return ResourceManager.GetString("UpgradeWizardResultTextSendingUpgradeCommand", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardResultTextSendUpgradeCommandFailed {
            get {
                return ResourceManager.GetString("UpgradeWizardResultTextSendUpgradeCommandFailed", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardResultTextSendUpgradeCommandOK {
            get {
                return ResourceManager.GetString("UpgradeWizardResultTextSendUpgradeCommandOK", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardSelectCardsContentSelectCard {
            get {
                return ResourceManager.GetString("UpgradeWizardSelectCardsContentSelectCard", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardSelectCardsContentUnselectCard {
            get {
                return ResourceManager.GetString("UpgradeWizardSelectCardsContentUnselectCard", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardSelectCardsDisplayName {
            get {
                return ResourceManager.GetString("UpgradeWizardSelectCardsDisplayName", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardSelectCardsTextFormatSelectCards {
            get {
                return ResourceManager.GetString("UpgradeWizardSelectCardsTextFormatSelectCards", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardSelectCardsTooltipSelectCard {
            get {
                return ResourceManager.GetString("UpgradeWizardSelectCardsTooltipSelectCard", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardSelectCardsTooltipUnselectCard {
            get {
                return ResourceManager.GetString("UpgradeWizardSelectCardsTooltipUnselectCard", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardSelectTypeAndFirmwareImagDisplayName {
            get {
                return ResourceManager.GetString("UpgradeWizardSelectTypeAndFirmwareImagDisplayName", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardSelectTypeAndFirmwareImagTextSelectCardType {
            get {
                return ResourceManager.GetString("UpgradeWizardSelectTypeAndFirmwareImagTextSelectCardType", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardSelectTypeAndFirmwareImagTextSelectFirmwareImage {
            get {
                return ResourceManager.GetString("UpgradeWizardSelectTypeAndFirmwareImagTextSelectFirmwareImage", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardSendingUpgradeCommand {
            get {
                return ResourceManager.GetString("UpgradeWizardSendingUpgradeCommand", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardSendingUpgradeFailed {
            get {
                return ResourceManager.GetString("UpgradeWizardSendingUpgradeFailed", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardSendingUpgradeSuccess {
            get {
                return ResourceManager.GetString("UpgradeWizardSendingUpgradeSuccess", resourceCulture);
            }
        }
        
        internal static string UpgradeWizardSendingUpgradeSuccess2 {
            get {
                return ResourceManager.GetString("UpgradeWizardSendingUpgradeSuccess2", resourceCulture);
            }
        }
        
        internal static string VlanID {
            get {
                return ResourceManager.GetString("VlanID", resourceCulture);
            }
        }
        
        internal static string VlanNameColumnHeader {
            get {
                return ResourceManager.GetString("VlanNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string VlanSelectionDontuse {
            get {
                return ResourceManager.GetString("VlanSelectionDontuse", resourceCulture);
            }
        }
        
        internal static string VlanSelectionTagWithVlan {
            get {
                return ResourceManager.GetString("VlanSelectionTagWithVlan", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagCardTypeColumnHeader {
            get {
                return ResourceManager.GetString("VlanTagUntagCardTypeColumnHeader", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagDoubleTaggedFramesToOtherService {
            get {
                return ResourceManager.GetString("VlanTagUntagDoubleTaggedFramesToOtherService", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagEgressModeBandHeader {
            get {
                return ResourceManager.GetString("VlanTagUntagEgressModeBandHeader", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagEgressModeColumnHeader {
            get {
                return ResourceManager.GetString("VlanTagUntagEgressModeColumnHeader", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagEgressVlanColumnHeader {
            get {
                return ResourceManager.GetString("VlanTagUntagEgressVlanColumnHeader", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagIngressDoubletaggedColumnHeader {
            get {
                return ResourceManager.GetString("VlanTagUntagIngressDoubletaggedColumnHeader", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagIngressModeBandHeader {
            get {
                return ResourceManager.GetString("VlanTagUntagIngressModeBandHeader", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagIngressPriotaggedColumnHeader {
            get {
                return ResourceManager.GetString("VlanTagUntagIngressPriotaggedColumnHeader", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagIngressUntaggedColumnHeader {
            get {
                return ResourceManager.GetString("VlanTagUntagIngressUntaggedColumnHeader", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagMultipleSelectionEndpointsColumnHeader {
            get {
                return ResourceManager.GetString("VlanTagUntagMultipleSelectionEndpointsColumnHeader", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagMultipleSelectionInvalidEgressModeSelected {
            get {
                return ResourceManager.GetString("VlanTagUntagMultipleSelectionInvalidEgressModeSelected", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagMultipleSelectionInvalidEgressVlanSelected {
            get {
                return ResourceManager.GetString("VlanTagUntagMultipleSelectionInvalidEgressVlanSelected", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagMultipleSelectionInvalidIngressPriorityTaggedSelected {
            get {
                return ResourceManager.GetString("VlanTagUntagMultipleSelectionInvalidIngressPriorityTaggedSelected", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagMultipleSelectionInvalidIngressUntaggedSelected {
            get {
                return ResourceManager.GetString("VlanTagUntagMultipleSelectionInvalidIngressUntaggedSelected", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagMultipleSelectionInvalidVlanSelected {
            get {
                return ResourceManager.GetString("VlanTagUntagMultipleSelectionInvalidVlanSelected", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagMultipleSelectionNoElementsSelected {
            get {
                return ResourceManager.GetString("VlanTagUntagMultipleSelectionNoElementsSelected", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagPortAddressColumnHeader {
            get {
                return ResourceManager.GetString("VlanTagUntagPortAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagPriorityTaggedFramesToOtherService {
            get {
                return ResourceManager.GetString("VlanTagUntagPriorityTaggedFramesToOtherService", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagUntaggedFramesToOtherService {
            get {
                return ResourceManager.GetString("VlanTagUntagUntaggedFramesToOtherService", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagVlanIdColumnHeader {
            get {
                return ResourceManager.GetString("VlanTagUntagVlanIdColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizard {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizard", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardAudioCodecColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardAudioCodecColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardAudioCodecToolTip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardAudioCodecToolTip", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardAuthUserNameColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardAuthUserNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardAuthUserNameToolTip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardAuthUserNameToolTip", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardAuthUserPasswordColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardAuthUserPasswordColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardAuthUserPasswordToolTip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardAuthUserPasswordToolTip", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardButtonValidInputPattern {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardButtonValidInputPattern", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardButtonValidInputPatternReset {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardButtonValidInputPatternReset", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardCreateValidInputPatternTitle {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardCreateValidInputPatternTitle", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardDisplayNameColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardDisplayNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardDisplayNameToolTip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardDisplayNameToolTip", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardHotLineDialingStringColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardHotLineDialingStringColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardHotLineDialingStringToolTip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardHotLineDialingStringToolTip", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardLabelDialPlan {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardLabelDialPlan", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardLabelDtmfTransmitModeAudioPassthrough {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardLabelDtmfTransmitModeAudioPassthrough", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardLabelDtmfTransmitModeOff {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardLabelDtmfTransmitModeOff", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardLabelDtmfTransmitModeRtp {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardLabelDtmfTransmitModeRtp", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardLabelDtmfTransmitModeSip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardLabelDtmfTransmitModeSip", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardLabelFirstDigitForExternalCalls {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardLabelFirstDigitForExternalCalls", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardLabelFirstDigitsOfInternalNumberingScheme {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardLabelFirstDigitsOfInternalNumberingScheme", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardLabelLengthInternalNumberingScheme {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardLabelLengthInternalNumberingScheme", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardLabelRemoteFeatureActivationNeeded {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardLabelRemoteFeatureActivationNeeded", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardLabelSelectedDtmfTransmitMode {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardLabelSelectedDtmfTransmitMode", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardLabelSupportExternalCalls {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardLabelSupportExternalCalls", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardLabelTranslatedPattern {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardLabelTranslatedPattern", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardLabelValidInputPattern {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardLabelValidInputPattern", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardPortAaddressColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardPortAaddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardRedundantRegistrationServerIpAddressColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardRedundantRegistrationServerIpAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardRedundantRegistrationServerIpAddressToolTip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardRedundantRegistrationServerIpAddressToolTip", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardRedundantSipServerIpAddressColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardRedundantSipServerIpAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardRedundantSipServerIpAddressToolTip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardRedundantSipServerIpAddressToolTip", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardRegistrationServerIpAddressColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardRegistrationServerIpAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardRegistrationServerIpAddressToolTip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardRegistrationServerIpAddressToolTip", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardSipServerIpAddressColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardSipServerIpAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardSipServerIpAddressRemoteExtensionModeColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardSipServerIpAddressRemoteExtensionModeColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardSipServerIpAddressToolTip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardSipServerIpAddressToolTip", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardSipUdpPortColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardSipUdpPortColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardSipUdpPortToolTip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardSipUdpPortToolTip", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardTooltipValidInputPattern {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardTooltipValidInputPattern", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardUseCallWaitingServiceColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardUseCallWaitingServiceColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardUseCallWaitingServiceToolTip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardUseCallWaitingServiceToolTip", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardUseHotLineDialingColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardUseHotLineDialingColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardUseHotLineDialingToolTip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardUseHotLineDialingToolTip", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardUserNameColumnHeader {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardUserNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppWizardUserNameToolTip {
            get {
                return ResourceManager.GetString("VoiceProtocolAppWizardUserNameToolTip", resourceCulture);
            }
        }
        
        internal static string VoiceService {
            get {
                return ResourceManager.GetString("VoiceService", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap VoiceService_Info {
            get {
                object obj = ResourceManager.GetObject("VoiceService_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string VoiceServiceWizard {
            get {
                return ResourceManager.GetString("VoiceServiceWizard", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardAdditionalUserBandwidthColumnHeader {
            get {
                return ResourceManager.GetString("VoiceServiceWizardAdditionalUserBandwidthColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardAdditionalUserBurstSizeBandwidthColumnHeader {
            get {
                return ResourceManager.GetString("VoiceServiceWizardAdditionalUserBurstSizeBandwidthColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardAddressColumnHeader {
            get {
                return ResourceManager.GetString("VoiceServiceWizardAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardButtonAutoAssign {
            get {
                return ResourceManager.GetString("VoiceServiceWizardButtonAutoAssign", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardInfoPageRemoteExtensionInfo {
            get {
                return ResourceManager.GetString("VoiceServiceWizardInfoPageRemoteExtensionInfo", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardInfoPageRemoteExtensionTitle {
            get {
                return ResourceManager.GetString("VoiceServiceWizardInfoPageRemoteExtensionTitle", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardInfoPageSIPServerInfo {
            get {
                return ResourceManager.GetString("VoiceServiceWizardInfoPageSIPServerInfo", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardInfoPageSIPServerTitle {
            get {
                return ResourceManager.GetString("VoiceServiceWizardInfoPageSIPServerTitle", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardInfoPageSubTitle {
            get {
                return ResourceManager.GetString("VoiceServiceWizardInfoPageSubTitle", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardInfoPageTitle {
            get {
                return ResourceManager.GetString("VoiceServiceWizardInfoPageTitle", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardInvalidPatternSettings {
            get {
                return ResourceManager.GetString("VoiceServiceWizardInvalidPatternSettings", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardIpAddressColumnHeader {
            get {
                return ResourceManager.GetString("VoiceServiceWizardIpAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelAdditionalUserBandwidth {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelAdditionalUserBandwidth", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelAdditionalUserBandwidthRemoteExtensionModeTooltip {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelAdditionalUserBandwidthRemoteExtensionModeTooltip", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelAdditionalUserBandwidthServerModeTooltip {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelAdditionalUserBandwidthServerModeTooltip", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelAddressAssignments {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelAddressAssignments", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelAvgFrameSize {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelAvgFrameSize", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelGatewayIpAddress {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelGatewayIpAddress", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelIpRangeStart {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelIpRangeStart", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelIsRoutableService {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelIsRoutableService", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelRedundantRegistrationServerIpAddress {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelRedundantRegistrationServerIpAddress", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelRedundantSipServerIpAddress {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelRedundantSipServerIpAddress", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelRegistrationServerIpAddress {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelRegistrationServerIpAddress", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelRemoteExtensionMode {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelRemoteExtensionMode", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelSelectedMode {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelSelectedMode", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelServerLessMode {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelServerLessMode", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelServerMode {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelServerMode", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelSipServerIpAddress {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelSipServerIpAddress", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardLabelUseDhcpIpConfiguration {
            get {
                return ResourceManager.GetString("VoiceServiceWizardLabelUseDhcpIpConfiguration", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardOverwriteAddressAssignmentsCaption {
            get {
                return ResourceManager.GetString("VoiceServiceWizardOverwriteAddressAssignmentsCaption", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardOverwriteAddressAssignmentsText {
            get {
                return ResourceManager.GetString("VoiceServiceWizardOverwriteAddressAssignmentsText", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardVlanOutOfRangeErrorTooltip {
            get {
                return ResourceManager.GetString("VoiceServiceWizardVlanOutOfRangeErrorTooltip", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardVoiceChannelsColumnHeader {
            get {
                return ResourceManager.GetString("VoiceServiceWizardVoiceChannelsColumnHeader", resourceCulture);
            }
        }
        
        internal static string VoiceServiceWizardVoiceChannelsToolTip {
            get {
                return ResourceManager.GetString("VoiceServiceWizardVoiceChannelsToolTip", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Vrf_Info {
            get {
                object obj = ResourceManager.GetObject("Vrf_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string VrfWizardInfoPageText1 {
            get {
                return ResourceManager.GetString("VrfWizardInfoPageText1", resourceCulture);
            }
        }
        
        internal static string VrfWizardInfoPageTitle {
            get {
                return ResourceManager.GetString("VrfWizardInfoPageTitle", resourceCulture);
            }
        }
    }
}
