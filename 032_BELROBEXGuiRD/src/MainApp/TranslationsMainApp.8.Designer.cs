namespace BELROBEX.GuiRD.MainApp {
    internal partial class TranslationsMainApp {
        
        internal static string UMServerNotSuccessfullyPingedText {
            get {
                return ResourceManager.GetString("UMServerNotSuccessfullyPingedText", resourceCulture);
            }
        }
        
        internal static string UMServerSuccessfullyPingedCaption {
            get {
                return ResourceManager.GetString("UMServerSuccessfullyPingedCaption", resourceCulture);
            }
        }
        
        internal static string UMServerSuccessfullyPingedText {
            get {
                return ResourceManager.GetString("UMServerSuccessfullyPingedText", resourceCulture);
            }
        }
        
        internal static string UMTestServerConnectionButtonContent {
            get {
                return ResourceManager.GetString("UMTestServerConnectionButtonContent", resourceCulture);
            }
        }
        
        internal static string UMTestServerConnectionColumnHeader {
            get {
                return ResourceManager.GetString("UMTestServerConnectionColumnHeader", resourceCulture);
            }
        }
        
        internal static string UmUsersOutOfRangeErrorTooltip {
            get {
                return ResourceManager.GetString("UmUsersOutOfRangeErrorTooltip", resourceCulture);
            }
        }
        
        internal static string UnknownDatabaseElements {
            get {
                return ResourceManager.GetString("UnknownDatabaseElements", resourceCulture);
            }
        }
        
        internal static string UnknownExternalDeviceTypes {
            get {
                return ResourceManager.GetString("UnknownExternalDeviceTypes", resourceCulture);
            }
        }
        
        internal static string UserAuthenticationProviderName {
            get {
                return ResourceManager.GetString("UserAuthenticationProviderName", resourceCulture);
            }
        }
        
        internal static string UserBlocked {
            get {
                return ResourceManager.GetString("UserBlocked", resourceCulture);
            }
        }
        
        internal static string UserChangePassword {
            get {
                return ResourceManager.GetString("UserChangePassword", resourceCulture);
            }
        }
        
        internal static string UserChangePasswordTooltip {
            get {
                return ResourceManager.GetString("UserChangePasswordTooltip", resourceCulture);
            }
        }
        
        internal static string UserCreated {
            get {
                return ResourceManager.GetString("UserCreated", resourceCulture);
            }
        }
        
        internal static string UserCreateUser {
            get {
                return ResourceManager.GetString("UserCreateUser", resourceCulture);
            }
        }
        
        internal static string UserCultureDisplay {
            get {
                return ResourceManager.GetString("UserCultureDisplay", resourceCulture);
            }
        }
        
        internal static string UserDeleted {
            get {
                return ResourceManager.GetString("UserDeleted", resourceCulture);
            }
        }
        
        internal static string UserDeleteUser {
            get {
                return ResourceManager.GetString("UserDeleteUser", resourceCulture);
            }
        }
        
        internal static string UserLabelMessage {
            get {
                return ResourceManager.GetString("UserLabelMessage", resourceCulture);
            }
        }
        
        internal static string UserLabelMessageEnabled {
            get {
                return ResourceManager.GetString("UserLabelMessageEnabled", resourceCulture);
            }
        }
        
        internal static string UserLabelOldPassword {
            get {
                return ResourceManager.GetString("UserLabelOldPassword", resourceCulture);
            }
        }
        
        internal static string UserLabelPassword {
            get {
                return ResourceManager.GetString("UserLabelPassword", resourceCulture);
            }
        }
        
        internal static string UserLabelPasswordRetype {
            get {
                return ResourceManager.GetString("UserLabelPasswordRetype", resourceCulture);
            }
        }
        
        internal static string UserLabelUserFirstname {
            get {
                return ResourceManager.GetString("UserLabelUserFirstname", resourceCulture);
            }
        }
        
        internal static string UserLabelUsergroup {
            get {
                return ResourceManager.GetString("UserLabelUsergroup", resourceCulture);
            }
        }
        
        internal static string UserLabelUserLastname {
            get {
                return ResourceManager.GetString("UserLabelUserLastname", resourceCulture);
            }
        }
        
        internal static string UserLabelUsername {
            get {
                return ResourceManager.GetString("UserLabelUsername", resourceCulture);
            }
        }
        
        internal static string UserLayoutsCleared {
            get {
                return ResourceManager.GetString("UserLayoutsCleared", resourceCulture);
            }
        }
        
        internal static string UserLoggedOnElseWhere {
            get {
                return ResourceManager.GetString("UserLoggedOnElseWhere", resourceCulture);
            }
        }
        
        internal static string UserLoginInvalidLanguage {
            get {
                return ResourceManager.GetString("UserLoginInvalidLanguage", resourceCulture);
            }
        }
        
        internal static string UserLoginNoLanguageLicense {
            get {
                return ResourceManager.GetString("UserLoginNoLanguageLicense", resourceCulture);
            }
        }
        
        internal static string UserLogonQuestion {
            get {
                return ResourceManager.GetString("UserLogonQuestion", resourceCulture);
            }
        }
        
        internal static string UserModified {
            get {
                return ResourceManager.GetString("UserModified", resourceCulture);
            }
        }
        
        internal static string UserModify {
            get {
                return ResourceManager.GetString("UserModify", resourceCulture);
            }
        }
        
        internal static string UserModifyGroup {
            get {
                return ResourceManager.GetString("UserModifyGroup", resourceCulture);
            }
        }
        
        internal static string UserModifyUser {
            get {
                return ResourceManager.GetString("UserModifyUser", resourceCulture);
            }
        }
        
        internal static string UserPasswordChanged {
            get {
                return ResourceManager.GetString("UserPasswordChanged", resourceCulture);
            }
        }
        
        internal static string UsersBlockedInd {
            get {
                return ResourceManager.GetString("UsersBlockedInd", resourceCulture);
            }
        }
        
        internal static string UsersBlockUser {
            get {
                return ResourceManager.GetString("UsersBlockUser", resourceCulture);
            }
        }
        
        internal static string UsersBlockUserTooltip {
            get {
                return ResourceManager.GetString("UsersBlockUserTooltip", resourceCulture);
            }
        }
        
        internal static string UsersClearLayout {
            get {
                return ResourceManager.GetString("UsersClearLayout", resourceCulture);
            }
        }
        
        internal static string UsersClearLayoutTooltip {
            get {
                return ResourceManager.GetString("UsersClearLayoutTooltip", resourceCulture);
            }
        }
        
        internal static string UsersColumnHeader {
            get {
                return ResourceManager.GetString("UsersColumnHeader", resourceCulture);
            }
        }
        
        internal static string UsersCreateUserTooltip {
            get {
                return ResourceManager.GetString("UsersCreateUserTooltip", resourceCulture);
            }
        }
        
        internal static string UsersDeleteUserTooltip {
            get {
                return ResourceManager.GetString("UsersDeleteUserTooltip", resourceCulture);
            }
        }
        
        internal static string UsersFirstName {
            get {
                return ResourceManager.GetString("UsersFirstName", resourceCulture);
            }
        }
        
        internal static string UsersGroupName {
            get {
                return ResourceManager.GetString("UsersGroupName", resourceCulture);
            }
        }
        
        internal static string UsersLastName {
            get {
                return ResourceManager.GetString("UsersLastName", resourceCulture);
            }
        }
        
        internal static string UsersLoggedOn {
            get {
                return ResourceManager.GetString("UsersLoggedOn", resourceCulture);
            }
        }
        
        internal static string UsersLogonAttempts {
            get {
                return ResourceManager.GetString("UsersLogonAttempts", resourceCulture);
            }
        }
        
        internal static string UsersLogonMsgEnabled {
            get {
                return ResourceManager.GetString("UsersLogonMsgEnabled", resourceCulture);
            }
        }
        
        internal static string UsersModifyTooltip {
            get {
                return ResourceManager.GetString("UsersModifyTooltip", resourceCulture);
            }
        }
        
        internal static string UsersRefreshUsers {
            get {
                return ResourceManager.GetString("UsersRefreshUsers", resourceCulture);
            }
        }
        
        internal static string UsersRefreshUsersTooltip {
            get {
                return ResourceManager.GetString("UsersRefreshUsersTooltip", resourceCulture);
            }
        }
        
        internal static string UsersTitleContent {
            get {
                return ResourceManager.GetString("UsersTitleContent", resourceCulture);
            }
        }
        
        internal static string UsersTitleContentTooltip {
            get {
                return ResourceManager.GetString("UsersTitleContentTooltip", resourceCulture);
            }
        }
        
        internal static string UsersUnBlockUser {
            get {
                return ResourceManager.GetString("UsersUnBlockUser", resourceCulture);
            }
        }
        
        internal static string UsersUnBlockUserTooltip {
            get {
                return ResourceManager.GetString("UsersUnBlockUserTooltip", resourceCulture);
            }
        }
        
        internal static string UserUnBlocked {
            get {
                return ResourceManager.GetString("UserUnBlocked", resourceCulture);
            }
        }
        
        internal static string VCViewBackgroundLabel {
            get {
                return ResourceManager.GetString("VCViewBackgroundLabel", resourceCulture);
            }
        }
        
        internal static string VCViewNameLabel {
            get {
                return ResourceManager.GetString("VCViewNameLabel", resourceCulture);
            }
        }
        
        internal static string VCViewNoBackgroundLabel {
            get {
                return ResourceManager.GetString("VCViewNoBackgroundLabel", resourceCulture);
            }
        }
        
        internal static string VcVMClearBackground {
            get {
                return ResourceManager.GetString("VcVMClearBackground", resourceCulture);
            }
        }
        
        internal static string VcVMOpenFile {
            get {
                return ResourceManager.GetString("VcVMOpenFile", resourceCulture);
            }
        }
        
        internal static string VirtualRouterType {
            get {
                return ResourceManager.GetString("VirtualRouterType", resourceCulture);
            }
        }
        
        internal static string VLAN {
            get {
                return ResourceManager.GetString("VLAN", resourceCulture);
            }
        }
        
        internal static string VlanTagUntagDrop {
            get {
                return ResourceManager.GetString("VlanTagUntagDrop", resourceCulture);
            }
        }
        
        
        internal static string VlanTagUntagModeAddTag {
            get {
                return ResourceManager.GetString("VlanTagUntagModeAddTag", resourceCulture);
            }
        }
        
        
        internal static string VlanTagUntagModeDoubleTag {
            get {
                return ResourceManager.GetString("VlanTagUntagModeDoubleTag", resourceCulture);
            }
        }
        
        
        internal static string VlanTagUntagModeKeep {
            get {
                return ResourceManager.GetString("VlanTagUntagModeKeep", resourceCulture);
            }
        }
        
        
        internal static string VlanTagUntagModeOtherTag {
            get {
                return ResourceManager.GetString("VlanTagUntagModeOtherTag", resourceCulture);
            }
        }
        
        
        internal static string VlanTagUntagModePrioTag {
            get {
                return ResourceManager.GetString("VlanTagUntagModePrioTag", resourceCulture);
            }
        }
        
        
        internal static string VlanTagUntagModeUntag {
            get {
                return ResourceManager.GetString("VlanTagUntagModeUntag", resourceCulture);
            }
        }
        
        
        internal static string VlanTagUntagTag {
            get {
                return ResourceManager.GetString("VlanTagUntagTag", resourceCulture);
            }
        }
        
        internal static string VoiceProtocolAppType {
            get {
                return ResourceManager.GetString("VoiceProtocolAppType", resourceCulture);
            }
        }
        
        internal static string VRFDestinationColumnHeader {
            get {
                return ResourceManager.GetString("VRFDestinationColumnHeader", resourceCulture);
            }
        }
        
        internal static string VRFId {
            get {
                return ResourceManager.GetString("VRFId", resourceCulture);
            }
        }
        
        internal static string VRFInterfaceIPColumnHeader {
            get {
                return ResourceManager.GetString("VRFInterfaceIPColumnHeader", resourceCulture);
            }
        }
        
        internal static string VRFInterfaceNameColumnHeader {
            get {
                return ResourceManager.GetString("VRFInterfaceNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string VRFInterfaces {
            get {
                return ResourceManager.GetString("VRFInterfaces", resourceCulture);
            }
        }
        
        internal static string VRFPropsContent {
            get {
                return ResourceManager.GetString("VRFPropsContent", resourceCulture);
            }
        }
        
        internal static string VRFRuleCostColumnHeader {
            get {
                return ResourceManager.GetString("VRFRuleCostColumnHeader", resourceCulture);
            }
        }
        
        internal static string VRFRuleTypeColumnHeader {
            get {
                return ResourceManager.GetString("VRFRuleTypeColumnHeader", resourceCulture);
            }
        }
        
        internal static string VRFViaColumnHeader {
            get {
                return ResourceManager.GetString("VRFViaColumnHeader", resourceCulture);
            }
        }
        
        internal static string VRRPPropsContent {
            get {
                return ResourceManager.GetString("VRRPPropsContent", resourceCulture);
            }
        }
        
        internal static string VRRPType {
            get {
                return ResourceManager.GetString("VRRPType", resourceCulture);
            }
        }
        
        internal static string VSAddressColumnHeader {
            get {
                return ResourceManager.GetString("VSAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSDtmfTransmitModeColumnHeader {
            get {
                return ResourceManager.GetString("VSDtmfTransmitModeColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSFxsPortPropertiesTableContent {
            get {
                return ResourceManager.GetString("VSFxsPortPropertiesTableContent", resourceCulture);
            }
        }
        
        internal static string VSGatewayIpAddressColumnHeader {
            get {
                return ResourceManager.GetString("VSGatewayIpAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSIpAddressColumnHeader {
            get {
                return ResourceManager.GetString("VSIpAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSIsRoutableServiceColumnHeader {
            get {
                return ResourceManager.GetString("VSIsRoutableServiceColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSProtocolPropsContent {
            get {
                return ResourceManager.GetString("VSProtocolPropsContent", resourceCulture);
            }
        }
        
        internal static string VSRedundantRegistrationServerIpAddressColumnHeader {
            get {
                return ResourceManager.GetString("VSRedundantRegistrationServerIpAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSRedundantSipServerIpAddressColumnHeader {
            get {
                return ResourceManager.GetString("VSRedundantSipServerIpAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSRegistrationServerIpAddressColumnHeader {
            get {
                return ResourceManager.GetString("VSRegistrationServerIpAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSSelectedModeColumnHeader {
            get {
                return ResourceManager.GetString("VSSelectedModeColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSSelectedServiceModeColumnHeader {
            get {
                return ResourceManager.GetString("VSSelectedServiceModeColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSServiceInstanceColumnHeader {
            get {
                return ResourceManager.GetString("VSServiceInstanceColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSServiceNameColumnHeader {
            get {
                return ResourceManager.GetString("VSServiceNameColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSSipServerIpAddressColumnHeader {
            get {
                return ResourceManager.GetString("VSSipServerIpAddressColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSSipUdpPortColumnHeader {
            get {
                return ResourceManager.GetString("VSSipUdpPortColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSUseDhcpIpConfigurationColumnHeader {
            get {
                return ResourceManager.GetString("VSUseDhcpIpConfigurationColumnHeader", resourceCulture);
            }
        }
        
        internal static string VSValidInputPatternColumnHeader {
            get {
                return ResourceManager.GetString("VSValidInputPatternColumnHeader", resourceCulture);
            }
        }
        
        internal static string WarningCode {
            get {
                return ResourceManager.GetString("WarningCode", resourceCulture);
            }
        }
        
        internal static string XTRAN {
            get {
                return ResourceManager.GetString("XTRAN", resourceCulture);
            }
        }
        
        internal static string XTranReleaseVersion {
            get {
                return ResourceManager.GetString("XTranReleaseVersion", resourceCulture);
            }
        }
        
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        internal static string ZH_HANS {
            get {
                return ResourceManager.GetString("ZH-HANS", resourceCulture);
            }
        }
    }
}
