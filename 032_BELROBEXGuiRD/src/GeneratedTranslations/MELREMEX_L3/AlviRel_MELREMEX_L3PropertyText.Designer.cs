namespace BELROBEX.GuiRD.GeneratedTranslations.MELREMEX_L3 {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AlviRel_MELREMEX_L3PropertyText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AlviRel_MELREMEX_L3PropertyText() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELROBEX.GuiRD.GeneratedTranslations.MELREMEX_L3.AlviRel_MELREMEX_L3PropertyText", typeof(AlviRel_MELREMEX_L3PropertyText).Assembly);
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
        
        internal static string DhcpSrvEnable1True {
            get {
                return ResourceManager.GetString("DhcpSrvEnable1True", resourceCulture);
            }
        }
        
        internal static string DhcpSrvEnable2False {
            get {
                return ResourceManager.GetString("DhcpSrvEnable2False", resourceCulture);
            }
        }
        
        internal static string DhcpSrvExcludeAddressRowStatus1Active {
            get {
                return ResourceManager.GetString("DhcpSrvExcludeAddressRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string DhcpSrvExcludeAddressRowStatus2NotInService {
            get {
                return ResourceManager.GetString("DhcpSrvExcludeAddressRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string DhcpSrvExcludeAddressRowStatus3NotReady {
            get {
                return ResourceManager.GetString("DhcpSrvExcludeAddressRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string DhcpSrvExcludeAddressRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("DhcpSrvExcludeAddressRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string DhcpSrvExcludeAddressRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("DhcpSrvExcludeAddressRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string DhcpSrvExcludeAddressRowStatus6Destroy {
            get {
                return ResourceManager.GetString("DhcpSrvExcludeAddressRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string DhcpSrvIcmpEchoEnable1True {
            get {
                return ResourceManager.GetString("DhcpSrvIcmpEchoEnable1True", resourceCulture);
            }
        }
        
        internal static string DhcpSrvIcmpEchoEnable2False {
            get {
                return ResourceManager.GetString("DhcpSrvIcmpEchoEnable2False", resourceCulture);
            }
        }
        
        internal static string DhcpSrvSubnetOptRowStatus1Active {
            get {
                return ResourceManager.GetString("DhcpSrvSubnetOptRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string DhcpSrvSubnetOptRowStatus2NotInService {
            get {
                return ResourceManager.GetString("DhcpSrvSubnetOptRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string DhcpSrvSubnetOptRowStatus3NotReady {
            get {
                return ResourceManager.GetString("DhcpSrvSubnetOptRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string DhcpSrvSubnetOptRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("DhcpSrvSubnetOptRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string DhcpSrvSubnetOptRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("DhcpSrvSubnetOptRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string DhcpSrvSubnetOptRowStatus6Destroy {
            get {
                return ResourceManager.GetString("DhcpSrvSubnetOptRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string DhcpSrvSubnetPoolRowStatus1Active {
            get {
                return ResourceManager.GetString("DhcpSrvSubnetPoolRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string DhcpSrvSubnetPoolRowStatus2NotInService {
            get {
                return ResourceManager.GetString("DhcpSrvSubnetPoolRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string DhcpSrvSubnetPoolRowStatus3NotReady {
            get {
                return ResourceManager.GetString("DhcpSrvSubnetPoolRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string DhcpSrvSubnetPoolRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("DhcpSrvSubnetPoolRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string DhcpSrvSubnetPoolRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("DhcpSrvSubnetPoolRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string DhcpSrvSubnetPoolRowStatus6Destroy {
            get {
                return ResourceManager.GetString("DhcpSrvSubnetPoolRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string Dot1qFutureVlanPortType1AccessPort {
            get {
                return ResourceManager.GetString("Dot1qFutureVlanPortType1AccessPort", resourceCulture);
            }
        }
        
        internal static string Dot1qFutureVlanPortType2TrunkPort {
            get {
                return ResourceManager.GetString("Dot1qFutureVlanPortType2TrunkPort", resourceCulture);
            }
        }
        
        internal static string Dot1qFutureVlanPortType3HybridPort {
            get {
                return ResourceManager.GetString("Dot1qFutureVlanPortType3HybridPort", resourceCulture);
            }
        }
        
        internal static string Dot1qFutureVlanPortType4HostPort {
            get {
                return ResourceManager.GetString("Dot1qFutureVlanPortType4HostPort", resourceCulture);
            }
        }
        
        internal static string Dot1qFutureVlanPortType5PromiscuousPort {
            get {
                return ResourceManager.GetString("Dot1qFutureVlanPortType5PromiscuousPort", resourceCulture);
            }
        }
        
        internal static string FsDot1qForwardUnregPort1AddMember {
            get {
                return ResourceManager.GetString("FsDot1qForwardUnregPort1AddMember", resourceCulture);
            }
        }
        
        internal static string FsDot1qForwardUnregPort2AddForbidden {
            get {
                return ResourceManager.GetString("FsDot1qForwardUnregPort2AddForbidden", resourceCulture);
            }
        }
        
        internal static string FsDot1qForwardUnregPort3DelMember {
            get {
                return ResourceManager.GetString("FsDot1qForwardUnregPort3DelMember", resourceCulture);
            }
        }
        
        internal static string FsDot1qForwardUnregPort4DelForbidden {
            get {
                return ResourceManager.GetString("FsDot1qForwardUnregPort4DelForbidden", resourceCulture);
            }
        }
        
        internal static string FsDot1qForwardUnregRowStatus1Active {
            get {
                return ResourceManager.GetString("FsDot1qForwardUnregRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsDot1qForwardUnregRowStatus2NotInService {
            get {
                return ResourceManager.GetString("FsDot1qForwardUnregRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsDot1qForwardUnregRowStatus3NotReady {
            get {
                return ResourceManager.GetString("FsDot1qForwardUnregRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsDot1qForwardUnregRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsDot1qForwardUnregRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsDot1qForwardUnregRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsDot1qForwardUnregRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsDot1qForwardUnregRowStatus6Destroy {
            get {
                return ResourceManager.GetString("FsDot1qForwardUnregRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsDot1qPortAcceptableFrameTypes1AdmitAll {
            get {
                return ResourceManager.GetString("FsDot1qPortAcceptableFrameTypes1AdmitAll", resourceCulture);
            }
        }
        
        internal static string FsDot1qPortAcceptableFrameTypes2AdmitOnlyVlanTagged {
            get {
                return ResourceManager.GetString("FsDot1qPortAcceptableFrameTypes2AdmitOnlyVlanTagged", resourceCulture);
            }
        }
        
        internal static string FsDot1qPortAcceptableFrameTypes3AdmitOnlyUntaggedAndPriorityTagged {
            get {
                return ResourceManager.GetString("FsDot1qPortAcceptableFrameTypes3AdmitOnlyUntaggedAndPriorityTagged", resourceCulture);
            }
        }
        
        internal static string FsDot1qVlanStaticPort1AddTagged {
            get {
                return ResourceManager.GetString("FsDot1qVlanStaticPort1AddTagged", resourceCulture);
            }
        }
        
        internal static string FsDot1qVlanStaticPort2AddUntagged {
            get {
                return ResourceManager.GetString("FsDot1qVlanStaticPort2AddUntagged", resourceCulture);
            }
        }
        
        internal static string FsDot1qVlanStaticPort3AddForbidden {
            get {
                return ResourceManager.GetString("FsDot1qVlanStaticPort3AddForbidden", resourceCulture);
            }
        }
        
        internal static string FsDot1qVlanStaticPort4DelTagged {
            get {
                return ResourceManager.GetString("FsDot1qVlanStaticPort4DelTagged", resourceCulture);
            }
        }
        
        internal static string FsDot1qVlanStaticPort5DelUntagged {
            get {
                return ResourceManager.GetString("FsDot1qVlanStaticPort5DelUntagged", resourceCulture);
            }
        }
        
        internal static string FsDot1qVlanStaticPort6DelForbidden {
            get {
                return ResourceManager.GetString("FsDot1qVlanStaticPort6DelForbidden", resourceCulture);
            }
        }
        
        internal static string FsDot1qVlanStaticRowStatus1Active {
            get {
                return ResourceManager.GetString("FsDot1qVlanStaticRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsDot1qVlanStaticRowStatus2NotInService {
            get {
                return ResourceManager.GetString("FsDot1qVlanStaticRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsDot1qVlanStaticRowStatus3NotReady {
            get {
                return ResourceManager.GetString("FsDot1qVlanStaticRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsDot1qVlanStaticRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsDot1qVlanStaticRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsDot1qVlanStaticRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsDot1qVlanStaticRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsDot1qVlanStaticRowStatus6Destroy {
            get {
                return ResourceManager.GetString("FsDot1qVlanStaticRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsIgmpInterfaceFastLeaveStatus0Disable {
            get {
                return ResourceManager.GetString("FsIgmpInterfaceFastLeaveStatus0Disable", resourceCulture);
            }
        }
        
        internal static string FsIgmpInterfaceFastLeaveStatus1Enable {
            get {
                return ResourceManager.GetString("FsIgmpInterfaceFastLeaveStatus1Enable", resourceCulture);
            }
        }
        
        internal static string FsL2cpEncapType1L2 {
            get {
                return ResourceManager.GetString("FsL2cpEncapType1L2", resourceCulture);
            }
        }
        
        internal static string FsL2cpEncapType2L3 {
            get {
                return ResourceManager.GetString("FsL2cpEncapType2L3", resourceCulture);
            }
        }
        
        internal static string FsL2cpEncapType3Mpls {
            get {
                return ResourceManager.GetString("FsL2cpEncapType3Mpls", resourceCulture);
            }
        }
        
        internal static string FsL2cpMode0Transparent {
            get {
                return ResourceManager.GetString("FsL2cpMode0Transparent", resourceCulture);
            }
        }
        
        internal static string FsL2cpMode1Drop {
            get {
                return ResourceManager.GetString("FsL2cpMode1Drop", resourceCulture);
            }
        }
        
        internal static string FsL2cpMode2Peer {
            get {
                return ResourceManager.GetString("FsL2cpMode2Peer", resourceCulture);
            }
        }
        
        internal static string FsL2cpMode3Tunnel {
            get {
                return ResourceManager.GetString("FsL2cpMode3Tunnel", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId0Others {
            get {
                return ResourceManager.GetString("FsL2cpProtId0Others", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId1Stp {
            get {
                return ResourceManager.GetString("FsL2cpProtId1Stp", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId2Gvrp {
            get {
                return ResourceManager.GetString("FsL2cpProtId2Gvrp", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId3Gmrp {
            get {
                return ResourceManager.GetString("FsL2cpProtId3Gmrp", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId4La {
            get {
                return ResourceManager.GetString("FsL2cpProtId4La", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId5Arp {
            get {
                return ResourceManager.GetString("FsL2cpProtId5Arp", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId6Ecfmlm {
            get {
                return ResourceManager.GetString("FsL2cpProtId6Ecfmlm", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId7Ecfmdm {
            get {
                return ResourceManager.GetString("FsL2cpProtId7Ecfmdm", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId8Erps {
            get {
                return ResourceManager.GetString("FsL2cpProtId8Erps", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId9Elps {
            get {
                return ResourceManager.GetString("FsL2cpProtId9Elps", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId10Cc {
            get {
                return ResourceManager.GetString("FsL2cpProtId10Cc", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId11Pnac {
            get {
                return ResourceManager.GetString("FsL2cpProtId11Pnac", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId12Pause {
            get {
                return ResourceManager.GetString("FsL2cpProtId12Pause", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId13Eoam {
            get {
                return ResourceManager.GetString("FsL2cpProtId13Eoam", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId14Lldp {
            get {
                return ResourceManager.GetString("FsL2cpProtId14Lldp", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId15Igmp {
            get {
                return ResourceManager.GetString("FsL2cpProtId15Igmp", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId16Mld {
            get {
                return ResourceManager.GetString("FsL2cpProtId16Mld", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId17Client {
            get {
                return ResourceManager.GetString("FsL2cpProtId17Client", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId18Rip {
            get {
                return ResourceManager.GetString("FsL2cpProtId18Rip", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId19Ospf {
            get {
                return ResourceManager.GetString("FsL2cpProtId19Ospf", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId20Sntp {
            get {
                return ResourceManager.GetString("FsL2cpProtId20Sntp", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId21Ptp {
            get {
                return ResourceManager.GetString("FsL2cpProtId21Ptp", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId22Bfd {
            get {
                return ResourceManager.GetString("FsL2cpProtId22Bfd", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId23Ets {
            get {
                return ResourceManager.GetString("FsL2cpProtId23Ets", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId24SyncE {
            get {
                return ResourceManager.GetString("FsL2cpProtId24SyncE", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId25Mst_top {
            get {
                return ResourceManager.GetString("FsL2cpProtId25Mst_top", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId26Echo {
            get {
                return ResourceManager.GetString("FsL2cpProtId26Echo", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId29Pim {
            get {
                return ResourceManager.GetString("FsL2cpProtId29Pim", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId32Vrrp {
            get {
                return ResourceManager.GetString("FsL2cpProtId32Vrrp", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId46Lb {
            get {
                return ResourceManager.GetString("FsL2cpProtId46Lb", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId47Lt {
            get {
                return ResourceManager.GetString("FsL2cpProtId47Lt", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId48Snooping {
            get {
                return ResourceManager.GetString("FsL2cpProtId48Snooping", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId49Dhcp_srvrly {
            get {
                return ResourceManager.GetString("FsL2cpProtId49Dhcp_srvrly", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId50Radius {
            get {
                return ResourceManager.GetString("FsL2cpProtId50Radius", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId54Data {
            get {
                return ResourceManager.GetString("FsL2cpProtId54Data", resourceCulture);
            }
        }
        
        internal static string FsL2cpProtId55Ssm {
            get {
                return ResourceManager.GetString("FsL2cpProtId55Ssm", resourceCulture);
            }
        }
        
        internal static string FsL2cpRowStatus1Active {
            get {
                return ResourceManager.GetString("FsL2cpRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsL2cpRowStatus2NotInService {
            get {
                return ResourceManager.GetString("FsL2cpRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsL2cpRowStatus3NotReady {
            get {
                return ResourceManager.GetString("FsL2cpRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsL2cpRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsL2cpRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsL2cpRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsL2cpRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsL2cpRowStatus6Destroy {
            get {
                return ResourceManager.GetString("FsL2cpRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsLaPortChannelMode1Lacp {
            get {
                return ResourceManager.GetString("FsLaPortChannelMode1Lacp", resourceCulture);
            }
        }
        
        internal static string FsLaPortChannelMode2Manual {
            get {
                return ResourceManager.GetString("FsLaPortChannelMode2Manual", resourceCulture);
            }
        }
        
        internal static string FsLaPortChannelMode3Disable {
            get {
                return ResourceManager.GetString("FsLaPortChannelMode3Disable", resourceCulture);
            }
        }
        
        internal static string FsLaPortMode1Lacp {
            get {
                return ResourceManager.GetString("FsLaPortMode1Lacp", resourceCulture);
            }
        }
        
        internal static string FsLaPortMode2Manual {
            get {
                return ResourceManager.GetString("FsLaPortMode2Manual", resourceCulture);
            }
        }
        
        internal static string FsLaPortMode3Disable {
            get {
                return ResourceManager.GetString("FsLaPortMode3Disable", resourceCulture);
            }
        }
        
        internal static string FsLaStatus1Enabled {
            get {
                return ResourceManager.GetString("FsLaStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsLaStatus2Disabled {
            get {
                return ResourceManager.GetString("FsLaStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsLldpModuleStatus1Enabled {
            get {
                return ResourceManager.GetString("FsLldpModuleStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsLldpModuleStatus2Disabled {
            get {
                return ResourceManager.GetString("FsLldpModuleStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsMgmdInterfaceAdminStatus1Up {
            get {
                return ResourceManager.GetString("FsMgmdInterfaceAdminStatus1Up", resourceCulture);
            }
        }
        
        internal static string FsMgmdInterfaceAdminStatus2Down {
            get {
                return ResourceManager.GetString("FsMgmdInterfaceAdminStatus2Down", resourceCulture);
            }
        }
        
        internal static string FsMgmdInterfaceFastLeaveStatus0Disable {
            get {
                return ResourceManager.GetString("FsMgmdInterfaceFastLeaveStatus0Disable", resourceCulture);
            }
        }
        
        internal static string FsMgmdInterfaceFastLeaveStatus1Enable {
            get {
                return ResourceManager.GetString("FsMgmdInterfaceFastLeaveStatus1Enable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayContextRowStatus1Active {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayContextRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayContextRowStatus2NotInService {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayContextRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayContextRowStatus3NotReady {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayContextRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayContextRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayContextRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayContextRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayContextRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayContextRowStatus6Destroy {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayContextRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelaying1Enable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelaying1Enable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelaying2Disable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelaying2Disable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayRAICircuitIDSubOptionControl1Enable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayRAICircuitIDSubOptionControl1Enable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayRAICircuitIDSubOptionControl2Disable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayRAICircuitIDSubOptionControl2Disable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayRAIOptionControl1Enable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayRAIOptionControl1Enable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayRAIOptionControl2Disable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayRAIOptionControl2Disable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayRAIRemoteIDSubOptionControl1Enable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayRAIRemoteIDSubOptionControl1Enable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayRAIRemoteIDSubOptionControl2Disable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayRAIRemoteIDSubOptionControl2Disable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayRAISubnetMaskSubOptionControl1Enable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayRAISubnetMaskSubOptionControl1Enable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayRAISubnetMaskSubOptionControl2Disable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayRAISubnetMaskSubOptionControl2Disable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayRAIVPNIDSubOptionControl1Enable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayRAIVPNIDSubOptionControl1Enable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayRAIVPNIDSubOptionControl2Disable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayRAIVPNIDSubOptionControl2Disable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayServersOnly1Enable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayServersOnly1Enable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelayServersOnly2Disable {
            get {
                return ResourceManager.GetString("FsMIDhcpRelayServersOnly2Disable", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelaySrvAddressRowStatus1Active {
            get {
                return ResourceManager.GetString("FsMIDhcpRelaySrvAddressRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelaySrvAddressRowStatus2NotInService {
            get {
                return ResourceManager.GetString("FsMIDhcpRelaySrvAddressRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelaySrvAddressRowStatus3NotReady {
            get {
                return ResourceManager.GetString("FsMIDhcpRelaySrvAddressRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelaySrvAddressRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsMIDhcpRelaySrvAddressRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelaySrvAddressRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsMIDhcpRelaySrvAddressRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsMIDhcpRelaySrvAddressRowStatus6Destroy {
            get {
                return ResourceManager.GetString("FsMIDhcpRelaySrvAddressRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsMIDot1qFutureVlanAdminMacLearningStatus1Enabled {
            get {
                return ResourceManager.GetString("FsMIDot1qFutureVlanAdminMacLearningStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMIDot1qFutureVlanAdminMacLearningStatus2Disabled {
            get {
                return ResourceManager.GetString("FsMIDot1qFutureVlanAdminMacLearningStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIDot1qFutureVlanAdminMacLearningStatus3Default {
            get {
                return ResourceManager.GetString("FsMIDot1qFutureVlanAdminMacLearningStatus3Default", resourceCulture);
            }
        }
        
        internal static string FsMIDot1qFutureVlanPortType1AccessPort {
            get {
                return ResourceManager.GetString("FsMIDot1qFutureVlanPortType1AccessPort", resourceCulture);
            }
        }
        
        internal static string FsMIDot1qFutureVlanPortType2TrunkPort {
            get {
                return ResourceManager.GetString("FsMIDot1qFutureVlanPortType2TrunkPort", resourceCulture);
            }
        }
        
        internal static string FsMIDot1qFutureVlanPortType3HybridPort {
            get {
                return ResourceManager.GetString("FsMIDot1qFutureVlanPortType3HybridPort", resourceCulture);
            }
        }
        
        internal static string FsMIDot1qFutureVlanPortType4HostPort {
            get {
                return ResourceManager.GetString("FsMIDot1qFutureVlanPortType4HostPort", resourceCulture);
            }
        }
        
        internal static string FsMIDot1qFutureVlanPortType5PromiscuousPort {
            get {
                return ResourceManager.GetString("FsMIDot1qFutureVlanPortType5PromiscuousPort", resourceCulture);
            }
        }
        
        internal static string FsMIFsIcmpNetMaskReplyEnable1Enabled {
            get {
                return ResourceManager.GetString("FsMIFsIcmpNetMaskReplyEnable1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMIFsIcmpNetMaskReplyEnable2Disabled {
            get {
                return ResourceManager.GetString("FsMIFsIcmpNetMaskReplyEnable2Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIFsIcmpSendEchoReplyEnable1Enabled {
            get {
                return ResourceManager.GetString("FsMIFsIcmpSendEchoReplyEnable1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMIFsIcmpSendEchoReplyEnable2Disabled {
            get {
                return ResourceManager.GetString("FsMIFsIcmpSendEchoReplyEnable2Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIFsIcmpSendRedirectEnable1Enabled {
            get {
                return ResourceManager.GetString("FsMIFsIcmpSendRedirectEnable1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMIFsIcmpSendRedirectEnable2Disabled {
            get {
                return ResourceManager.GetString("FsMIFsIcmpSendRedirectEnable2Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIFsIcmpSendUnreachableEnable1Enabled {
            get {
                return ResourceManager.GetString("FsMIFsIcmpSendUnreachableEnable1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMIFsIcmpSendUnreachableEnable2Disabled {
            get {
                return ResourceManager.GetString("FsMIFsIcmpSendUnreachableEnable2Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIFsRarpServerStatus1Enabled {
            get {
                return ResourceManager.GetString("FsMIFsRarpServerStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMIFsRarpServerStatus2Disabled {
            get {
                return ResourceManager.GetString("FsMIFsRarpServerStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIIgmpContextIgmpStatus1Enabled {
            get {
                return ResourceManager.GetString("FsMIIgmpContextIgmpStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMIIgmpContextIgmpStatus2Disabled {
            get {
                return ResourceManager.GetString("FsMIIgmpContextIgmpStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIIgmpContextRowStatus1Active {
            get {
                return ResourceManager.GetString("FsMIIgmpContextRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsMIIgmpContextRowStatus2NotInService {
            get {
                return ResourceManager.GetString("FsMIIgmpContextRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsMIIgmpContextRowStatus3NotReady {
            get {
                return ResourceManager.GetString("FsMIIgmpContextRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsMIIgmpContextRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsMIIgmpContextRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsMIIgmpContextRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsMIIgmpContextRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsMIIgmpContextRowStatus6Destroy {
            get {
                return ResourceManager.GetString("FsMIIgmpContextRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsMImgmdContextIgmpStatus1Enabled {
            get {
                return ResourceManager.GetString("FsMImgmdContextIgmpStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMImgmdContextIgmpStatus2Disabled {
            get {
                return ResourceManager.GetString("FsMImgmdContextIgmpStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsMImgmdContextRowStatus1Active {
            get {
                return ResourceManager.GetString("FsMImgmdContextRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsMImgmdContextRowStatus2NotInService {
            get {
                return ResourceManager.GetString("FsMImgmdContextRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsMImgmdContextRowStatus3NotReady {
            get {
                return ResourceManager.GetString("FsMImgmdContextRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsMImgmdContextRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsMImgmdContextRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsMImgmdContextRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsMImgmdContextRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsMImgmdContextRowStatus6Destroy {
            get {
                return ResourceManager.GetString("FsMImgmdContextRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistCurrentPortRole0Disabled {
            get {
                return ResourceManager.GetString("FsMIMstCistCurrentPortRole0Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistCurrentPortRole1Alternate {
            get {
                return ResourceManager.GetString("FsMIMstCistCurrentPortRole1Alternate", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistCurrentPortRole2Backup {
            get {
                return ResourceManager.GetString("FsMIMstCistCurrentPortRole2Backup", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistCurrentPortRole3Root {
            get {
                return ResourceManager.GetString("FsMIMstCistCurrentPortRole3Root", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistCurrentPortRole4Designated {
            get {
                return ResourceManager.GetString("FsMIMstCistCurrentPortRole4Designated", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistForcePortState0Disabled {
            get {
                return ResourceManager.GetString("FsMIMstCistForcePortState0Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistForcePortState1Enabled {
            get {
                return ResourceManager.GetString("FsMIMstCistForcePortState1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortAdminEdgeStatus1True {
            get {
                return ResourceManager.GetString("FsMIMstCistPortAdminEdgeStatus1True", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortAdminEdgeStatus2False {
            get {
                return ResourceManager.GetString("FsMIMstCistPortAdminEdgeStatus2False", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortAdminP2P0ForceTrue {
            get {
                return ResourceManager.GetString("FsMIMstCistPortAdminP2P0ForceTrue", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortAdminP2P1ForceFalse {
            get {
                return ResourceManager.GetString("FsMIMstCistPortAdminP2P1ForceFalse", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortAdminP2P2Auto {
            get {
                return ResourceManager.GetString("FsMIMstCistPortAdminP2P2Auto", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortBpduGuard0None {
            get {
                return ResourceManager.GetString("FsMIMstCistPortBpduGuard0None", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortBpduGuard1Enable {
            get {
                return ResourceManager.GetString("FsMIMstCistPortBpduGuard1Enable", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortBpduGuard2Disable {
            get {
                return ResourceManager.GetString("FsMIMstCistPortBpduGuard2Disable", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortEnableBPDURx1True {
            get {
                return ResourceManager.GetString("FsMIMstCistPortEnableBPDURx1True", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortEnableBPDURx2False {
            get {
                return ResourceManager.GetString("FsMIMstCistPortEnableBPDURx2False", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortEnableBPDUTx1True {
            get {
                return ResourceManager.GetString("FsMIMstCistPortEnableBPDUTx1True", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortEnableBPDUTx2False {
            get {
                return ResourceManager.GetString("FsMIMstCistPortEnableBPDUTx2False", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortRootGuard1True {
            get {
                return ResourceManager.GetString("FsMIMstCistPortRootGuard1True", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortRootGuard2False {
            get {
                return ResourceManager.GetString("FsMIMstCistPortRootGuard2False", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortState1Disabled {
            get {
                return ResourceManager.GetString("FsMIMstCistPortState1Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortState2Discarding {
            get {
                return ResourceManager.GetString("FsMIMstCistPortState2Discarding", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortState4Learning {
            get {
                return ResourceManager.GetString("FsMIMstCistPortState4Learning", resourceCulture);
            }
        }
        
        internal static string FsMIMstCistPortState5Forwarding {
            get {
                return ResourceManager.GetString("FsMIMstCistPortState5Forwarding", resourceCulture);
            }
        }
        
        internal static string FsMIMstModuleStatus1Enabled {
            get {
                return ResourceManager.GetString("FsMIMstModuleStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMIMstModuleStatus2Disabled {
            get {
                return ResourceManager.GetString("FsMIMstModuleStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIMstMstiCurrentPortRole0Disabled {
            get {
                return ResourceManager.GetString("FsMIMstMstiCurrentPortRole0Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIMstMstiCurrentPortRole1Alternate {
            get {
                return ResourceManager.GetString("FsMIMstMstiCurrentPortRole1Alternate", resourceCulture);
            }
        }
        
        internal static string FsMIMstMstiCurrentPortRole2Backup {
            get {
                return ResourceManager.GetString("FsMIMstMstiCurrentPortRole2Backup", resourceCulture);
            }
        }
        
        internal static string FsMIMstMstiCurrentPortRole3Root {
            get {
                return ResourceManager.GetString("FsMIMstMstiCurrentPortRole3Root", resourceCulture);
            }
        }
        
        internal static string FsMIMstMstiCurrentPortRole4Designated {
            get {
                return ResourceManager.GetString("FsMIMstMstiCurrentPortRole4Designated", resourceCulture);
            }
        }
        
        internal static string FsMIMstMstiCurrentPortRole5Master {
            get {
                return ResourceManager.GetString("FsMIMstMstiCurrentPortRole5Master", resourceCulture);
            }
        }
        
        internal static string FsMIMstMstiForcePortState0Disabled {
            get {
                return ResourceManager.GetString("FsMIMstMstiForcePortState0Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIMstMstiForcePortState1Enabled {
            get {
                return ResourceManager.GetString("FsMIMstMstiForcePortState1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMIMstMstiPortState1Disabled {
            get {
                return ResourceManager.GetString("FsMIMstMstiPortState1Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIMstMstiPortState2Discarding {
            get {
                return ResourceManager.GetString("FsMIMstMstiPortState2Discarding", resourceCulture);
            }
        }
        
        internal static string FsMIMstMstiPortState4Learning {
            get {
                return ResourceManager.GetString("FsMIMstMstiPortState4Learning", resourceCulture);
            }
        }
        
        internal static string FsMIMstMstiPortState5Forwarding {
            get {
                return ResourceManager.GetString("FsMIMstMstiPortState5Forwarding", resourceCulture);
            }
        }
        
        internal static string FsMIMstPortBpduInconsistentState1True {
            get {
                return ResourceManager.GetString("FsMIMstPortBpduInconsistentState1True", resourceCulture);
            }
        }
        
        internal static string FsMIMstPortBpduInconsistentState2False {
            get {
                return ResourceManager.GetString("FsMIMstPortBpduInconsistentState2False", resourceCulture);
            }
        }
        
        internal static string FsMIMstSystemControl1Start {
            get {
                return ResourceManager.GetString("FsMIMstSystemControl1Start", resourceCulture);
            }
        }
        
        internal static string FsMIMstSystemControl2Shutdown {
            get {
                return ResourceManager.GetString("FsMIMstSystemControl2Shutdown", resourceCulture);
            }
        }
        
        internal static string FsMIOspfABRType1StandardABR {
            get {
                return ResourceManager.GetString("FsMIOspfABRType1StandardABR", resourceCulture);
            }
        }
        
        internal static string FsMIOspfABRType2CiscoABR {
            get {
                return ResourceManager.GetString("FsMIOspfABRType2CiscoABR", resourceCulture);
            }
        }
        
        internal static string FsMIOspfABRType3IbmABR {
            get {
                return ResourceManager.GetString("FsMIOspfABRType3IbmABR", resourceCulture);
            }
        }
        
        internal static string FsMIOspfAsExternalAggregationStatus1Active {
            get {
                return ResourceManager.GetString("FsMIOspfAsExternalAggregationStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsMIOspfAsExternalAggregationStatus2NotInService {
            get {
                return ResourceManager.GetString("FsMIOspfAsExternalAggregationStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsMIOspfAsExternalAggregationStatus3NotReady {
            get {
                return ResourceManager.GetString("FsMIOspfAsExternalAggregationStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsMIOspfAsExternalAggregationStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsMIOspfAsExternalAggregationStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsMIOspfAsExternalAggregationStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsMIOspfAsExternalAggregationStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsMIOspfAsExternalAggregationStatus6Destroy {
            get {
                return ResourceManager.GetString("FsMIOspfAsExternalAggregationStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsMIOspfExtRouteStatus1Active {
            get {
                return ResourceManager.GetString("FsMIOspfExtRouteStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsMIOspfExtRouteStatus2NotInService {
            get {
                return ResourceManager.GetString("FsMIOspfExtRouteStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsMIOspfExtRouteStatus3NotReady {
            get {
                return ResourceManager.GetString("FsMIOspfExtRouteStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsMIOspfExtRouteStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsMIOspfExtRouteStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsMIOspfExtRouteStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsMIOspfExtRouteStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsMIOspfExtRouteStatus6Destroy {
            get {
                return ResourceManager.GetString("FsMIOspfExtRouteStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsMIOspfIfPassive1True {
            get {
                return ResourceManager.GetString("FsMIOspfIfPassive1True", resourceCulture);
            }
        }
        
        internal static string FsMIOspfIfPassive2False {
            get {
                return ResourceManager.GetString("FsMIOspfIfPassive2False", resourceCulture);
            }
        }
        
        internal static string FsMIOspfRFC1583Compatibility1Enabled {
            get {
                return ResourceManager.GetString("FsMIOspfRFC1583Compatibility1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMIOspfRFC1583Compatibility2Disabled {
            get {
                return ResourceManager.GetString("FsMIOspfRFC1583Compatibility2Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIOspfRouteType1IntraArea {
            get {
                return ResourceManager.GetString("FsMIOspfRouteType1IntraArea", resourceCulture);
            }
        }
        
        internal static string FsMIOspfRouteType2InterArea {
            get {
                return ResourceManager.GetString("FsMIOspfRouteType2InterArea", resourceCulture);
            }
        }
        
        internal static string FsMIOspfRouteType3Type1External {
            get {
                return ResourceManager.GetString("FsMIOspfRouteType3Type1External", resourceCulture);
            }
        }
        
        internal static string FsMIOspfRouteType4Type2External {
            get {
                return ResourceManager.GetString("FsMIOspfRouteType4Type2External", resourceCulture);
            }
        }
        
        internal static string FsMIOspfRRDMetricType1Type1External {
            get {
                return ResourceManager.GetString("FsMIOspfRRDMetricType1Type1External", resourceCulture);
            }
        }
        
        internal static string FsMIOspfRRDMetricType2Type2External {
            get {
                return ResourceManager.GetString("FsMIOspfRRDMetricType2Type2External", resourceCulture);
            }
        }
        
        internal static string FsMIOspfRRDStatus1Enabled {
            get {
                return ResourceManager.GetString("FsMIOspfRRDStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMIOspfRRDStatus2Disabled {
            get {
                return ResourceManager.GetString("FsMIOspfRRDStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIStdInetCidrRouteProto11CiscoIgrp {
            get {
                return ResourceManager.GetString("FsMIStdInetCidrRouteProto11CiscoIgrp", resourceCulture);
            }
        }
        
        internal static string FsMIStdInetCidrRouteProto12BbnSpfIgp {
            get {
                return ResourceManager.GetString("FsMIStdInetCidrRouteProto12BbnSpfIgp", resourceCulture);
            }
        }
        
        internal static string FsMIStdInetCidrRouteProto16CiscoEigrp {
            get {
                return ResourceManager.GetString("FsMIStdInetCidrRouteProto16CiscoEigrp", resourceCulture);
            }
        }
        
        internal static string FsMIStdInetCidrRouteStatus1Active {
            get {
                return ResourceManager.GetString("FsMIStdInetCidrRouteStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsMIStdInetCidrRouteStatus2NotInService {
            get {
                return ResourceManager.GetString("FsMIStdInetCidrRouteStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsMIStdInetCidrRouteStatus3NotReady {
            get {
                return ResourceManager.GetString("FsMIStdInetCidrRouteStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsMIStdInetCidrRouteStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsMIStdInetCidrRouteStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsMIStdInetCidrRouteStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsMIStdInetCidrRouteStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsMIStdInetCidrRouteStatus6Destroy {
            get {
                return ResourceManager.GetString("FsMIStdInetCidrRouteStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsMIStdIpForwarding1Forwarding {
            get {
                return ResourceManager.GetString("FsMIStdIpForwarding1Forwarding", resourceCulture);
            }
        }
        
        internal static string FsMIStdIpForwarding2NotForwarding {
            get {
                return ResourceManager.GetString("FsMIStdIpForwarding2NotForwarding", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAdminStat1Enabled {
            get {
                return ResourceManager.GetString("FsMIStdOspfAdminStat1Enabled", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAdminStat2Disabled {
            get {
                return ResourceManager.GetString("FsMIStdOspfAdminStat2Disabled", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaAggregateStatus1Active {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaAggregateStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaAggregateStatus2NotInService {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaAggregateStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaAggregateStatus3NotReady {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaAggregateStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaAggregateStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaAggregateStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaAggregateStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaAggregateStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaAggregateStatus6Destroy {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaAggregateStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaStatus1Active {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaStatus2NotInService {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaStatus3NotReady {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaStatus6Destroy {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaSummary1NoAreaSummary {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaSummary1NoAreaSummary", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfAreaSummary2SendAreaSummary {
            get {
                return ResourceManager.GetString("FsMIStdOspfAreaSummary2SendAreaSummary", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfASBdrRtrStatus1True {
            get {
                return ResourceManager.GetString("FsMIStdOspfASBdrRtrStatus1True", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfASBdrRtrStatus2False {
            get {
                return ResourceManager.GetString("FsMIStdOspfASBdrRtrStatus2False", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfIfStatus1Active {
            get {
                return ResourceManager.GetString("FsMIStdOspfIfStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfIfStatus2NotInService {
            get {
                return ResourceManager.GetString("FsMIStdOspfIfStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfIfStatus3NotReady {
            get {
                return ResourceManager.GetString("FsMIStdOspfIfStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfIfStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsMIStdOspfIfStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfIfStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsMIStdOspfIfStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfIfStatus6Destroy {
            get {
                return ResourceManager.GetString("FsMIStdOspfIfStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfIfType1Broadcast {
            get {
                return ResourceManager.GetString("FsMIStdOspfIfType1Broadcast", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfIfType2Nbma {
            get {
                return ResourceManager.GetString("FsMIStdOspfIfType2Nbma", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfIfType3PointToPoint {
            get {
                return ResourceManager.GetString("FsMIStdOspfIfType3PointToPoint", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfIfType5PointToMultipoint {
            get {
                return ResourceManager.GetString("FsMIStdOspfIfType5PointToMultipoint", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfImportAsExtern1ImportExternal {
            get {
                return ResourceManager.GetString("FsMIStdOspfImportAsExtern1ImportExternal", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfImportAsExtern2ImportNoExternal {
            get {
                return ResourceManager.GetString("FsMIStdOspfImportAsExtern2ImportNoExternal", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfImportAsExtern3ImportNssa {
            get {
                return ResourceManager.GetString("FsMIStdOspfImportAsExtern3ImportNssa", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbmaNbrPermanence1Dynamic {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbmaNbrPermanence1Dynamic", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbmaNbrPermanence2Permanent {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbmaNbrPermanence2Permanent", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbmaNbrStatus1Active {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbmaNbrStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbmaNbrStatus2NotInService {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbmaNbrStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbmaNbrStatus3NotReady {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbmaNbrStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbmaNbrStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbmaNbrStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbmaNbrStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbmaNbrStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbmaNbrStatus6Destroy {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbmaNbrStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbrHelloSuppressed1True {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbrHelloSuppressed1True", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbrHelloSuppressed2False {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbrHelloSuppressed2False", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbrState1Down {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbrState1Down", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbrState2Attempt {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbrState2Attempt", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbrState3Init {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbrState3Init", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbrState4TwoWay {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbrState4TwoWay", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbrState5ExchangeStart {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbrState5ExchangeStart", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbrState6Exchange {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbrState6Exchange", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbrState7Loading {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbrState7Loading", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfNbrState8Full {
            get {
                return ResourceManager.GetString("FsMIStdOspfNbrState8Full", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfStatus1Active {
            get {
                return ResourceManager.GetString("FsMIStdOspfStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfStatus2NotInService {
            get {
                return ResourceManager.GetString("FsMIStdOspfStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfStatus3NotReady {
            get {
                return ResourceManager.GetString("FsMIStdOspfStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsMIStdOspfStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsMIStdOspfStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfStatus6Destroy {
            get {
                return ResourceManager.GetString("FsMIStdOspfStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfStubStatus1Active {
            get {
                return ResourceManager.GetString("FsMIStdOspfStubStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfStubStatus2NotInService {
            get {
                return ResourceManager.GetString("FsMIStdOspfStubStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfStubStatus3NotReady {
            get {
                return ResourceManager.GetString("FsMIStdOspfStubStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfStubStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsMIStdOspfStubStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfStubStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsMIStdOspfStubStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsMIStdOspfStubStatus6Destroy {
            get {
                return ResourceManager.GetString("FsMIStdOspfStubStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsPimCmnCandidateRPRowStatus1Active {
            get {
                return ResourceManager.GetString("FsPimCmnCandidateRPRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsPimCmnCandidateRPRowStatus2NotInService {
            get {
                return ResourceManager.GetString("FsPimCmnCandidateRPRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsPimCmnCandidateRPRowStatus3NotReady {
            get {
                return ResourceManager.GetString("FsPimCmnCandidateRPRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsPimCmnCandidateRPRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsPimCmnCandidateRPRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsPimCmnCandidateRPRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsPimCmnCandidateRPRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsPimCmnCandidateRPRowStatus6Destroy {
            get {
                return ResourceManager.GetString("FsPimCmnCandidateRPRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsPimCmnContextExtIpStatus1Enabled {
            get {
                return ResourceManager.GetString("FsPimCmnContextExtIpStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsPimCmnContextExtIpStatus2Disabled {
            get {
                return ResourceManager.GetString("FsPimCmnContextExtIpStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsPimCmnContextExtStatus1Active {
            get {
                return ResourceManager.GetString("FsPimCmnContextExtStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsPimCmnContextExtStatus2NotInService {
            get {
                return ResourceManager.GetString("FsPimCmnContextExtStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsPimCmnContextExtStatus3NotReady {
            get {
                return ResourceManager.GetString("FsPimCmnContextExtStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsPimCmnContextExtStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsPimCmnContextExtStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsPimCmnContextExtStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsPimCmnContextExtStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsPimCmnContextExtStatus6Destroy {
            get {
                return ResourceManager.GetString("FsPimCmnContextExtStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsPimCmnIpStatus1Enabled {
            get {
                return ResourceManager.GetString("FsPimCmnIpStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsPimCmnIpStatus2Disabled {
            get {
                return ResourceManager.GetString("FsPimCmnIpStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsPimStdComponentStatus1Active {
            get {
                return ResourceManager.GetString("FsPimStdComponentStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsPimStdComponentStatus2NotInService {
            get {
                return ResourceManager.GetString("FsPimStdComponentStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsPimStdComponentStatus3NotReady {
            get {
                return ResourceManager.GetString("FsPimStdComponentStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsPimStdComponentStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsPimStdComponentStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsPimStdComponentStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsPimStdComponentStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsPimStdComponentStatus6Destroy {
            get {
                return ResourceManager.GetString("FsPimStdComponentStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsPimStdInterfaceStatus1Active {
            get {
                return ResourceManager.GetString("FsPimStdInterfaceStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsPimStdInterfaceStatus2NotInService {
            get {
                return ResourceManager.GetString("FsPimStdInterfaceStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsPimStdInterfaceStatus3NotReady {
            get {
                return ResourceManager.GetString("FsPimStdInterfaceStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsPimStdInterfaceStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsPimStdInterfaceStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsPimStdInterfaceStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsPimStdInterfaceStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsPimStdInterfaceStatus6Destroy {
            get {
                return ResourceManager.GetString("FsPimStdInterfaceStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsQoSClassMapStatus1Active {
            get {
                return ResourceManager.GetString("FsQoSClassMapStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsQoSClassMapStatus2NotInService {
            get {
                return ResourceManager.GetString("FsQoSClassMapStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsQoSClassMapStatus3NotReady {
            get {
                return ResourceManager.GetString("FsQoSClassMapStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsQoSClassMapStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsQoSClassMapStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsQoSClassMapStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsQoSClassMapStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsQoSClassMapStatus6Destroy {
            get {
                return ResourceManager.GetString("FsQoSClassMapStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsQoSClassToPriorityStatus1Active {
            get {
                return ResourceManager.GetString("FsQoSClassToPriorityStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsQoSClassToPriorityStatus2NotInService {
            get {
                return ResourceManager.GetString("FsQoSClassToPriorityStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsQoSClassToPriorityStatus3NotReady {
            get {
                return ResourceManager.GetString("FsQoSClassToPriorityStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsQoSClassToPriorityStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsQoSClassToPriorityStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsQoSClassToPriorityStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsQoSClassToPriorityStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsQoSClassToPriorityStatus6Destroy {
            get {
                return ResourceManager.GetString("FsQoSClassToPriorityStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsQoSClearAllCoSQStats1True {
            get {
                return ResourceManager.GetString("FsQoSClearAllCoSQStats1True", resourceCulture);
            }
        }
        
        internal static string FsQoSClearAllCoSQStats2False {
            get {
                return ResourceManager.GetString("FsQoSClearAllCoSQStats2False", resourceCulture);
            }
        }
        
        internal static string FsQoSCoSQStatsClear1True {
            get {
                return ResourceManager.GetString("FsQoSCoSQStatsClear1True", resourceCulture);
            }
        }
        
        internal static string FsQoSCoSQStatsClear2False {
            get {
                return ResourceManager.GetString("FsQoSCoSQStatsClear2False", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressPriType0None {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressPriType0None", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressPriType1VlanPri {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressPriType1VlanPri", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressPriType2IpDscp {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressPriType2IpDscp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressPriType3MplsExp {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressPriType3MplsExp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressPriType4Ipv6tc {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressPriType4Ipv6tc", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId0Others {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId0Others", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId1Stp {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId1Stp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId2Gvrp {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId2Gvrp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId3Gmrp {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId3Gmrp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId4La {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId4La", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId5Arp {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId5Arp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId6Ecfmlm {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId6Ecfmlm", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId7Ecfmdm {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId7Ecfmdm", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId8Erps {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId8Erps", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId9Elps {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId9Elps", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId10Cc {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId10Cc", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId11Pnac {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId11Pnac", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId12Pause {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId12Pause", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId13Eoam {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId13Eoam", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId14Lldp {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId14Lldp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId15Igmp {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId15Igmp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId16Mld {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId16Mld", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId17Client {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId17Client", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId18Rip {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId18Rip", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId19Ospf {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId19Ospf", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId20Sntp {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId20Sntp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId21Ptp {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId21Ptp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId22Bfd {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId22Bfd", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId23Ets {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId23Ets", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId24SyncE {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId24SyncE", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId25Mst_top {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId25Mst_top", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId26Echo {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId26Echo", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId29Pim {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId29Pim", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId32Vrrp {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId32Vrrp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId46Lb {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId46Lb", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId47Lt {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId47Lt", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId48Snooping {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId48Snooping", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId49Dhcp_srvrly {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId49Dhcp_srvrly", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId50Radius {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId50Radius", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId54Data {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId54Data", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressProtId55Ssm {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressProtId55Ssm", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressStatus1Active {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressStatus2NotInService {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressStatus3NotReady {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtEgressStatus6Destroy {
            get {
                return ResourceManager.GetString("FsQosCpuProtEgressStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId0Others {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId0Others", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId1Stp {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId1Stp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId2Gvrp {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId2Gvrp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId3Gmrp {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId3Gmrp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId4La {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId4La", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId5Arp {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId5Arp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId6Ecfmlm {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId6Ecfmlm", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId7Ecfmdm {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId7Ecfmdm", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId8Erps {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId8Erps", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId9Elps {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId9Elps", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId10Cc {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId10Cc", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId11Pnac {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId11Pnac", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId12Pause {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId12Pause", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId13Eoam {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId13Eoam", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId14Lldp {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId14Lldp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId15Igmp {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId15Igmp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId16Mld {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId16Mld", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId17Client {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId17Client", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId18Rip {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId18Rip", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId19Ospf {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId19Ospf", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId20Sntp {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId20Sntp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId21Ptp {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId21Ptp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId22Bfd {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId22Bfd", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId23Ets {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId23Ets", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId24SyncE {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId24SyncE", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId25Mst_top {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId25Mst_top", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId26Echo {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId26Echo", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId29Pim {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId29Pim", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId32Vrrp {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId32Vrrp", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId46Lb {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId46Lb", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId47Lt {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId47Lt", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId48Snooping {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId48Snooping", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId49Dhcp_srvrly {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId49Dhcp_srvrly", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId50Radius {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId50Radius", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId54Data {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId54Data", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressProtId55Ssm {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressProtId55Ssm", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressStatus1Active {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressStatus2NotInService {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressStatus3NotReady {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsQosCpuProtIngressStatus6Destroy {
            get {
                return ResourceManager.GetString("FsQosCpuProtIngressStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsQosHwCpuQRowStatus1Active {
            get {
                return ResourceManager.GetString("FsQosHwCpuQRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsQosHwCpuQRowStatus2NotInService {
            get {
                return ResourceManager.GetString("FsQosHwCpuQRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsQosHwCpuQRowStatus3NotReady {
            get {
                return ResourceManager.GetString("FsQosHwCpuQRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsQosHwCpuQRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsQosHwCpuQRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsQosHwCpuQRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsQosHwCpuQRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsQosHwCpuQRowStatus6Destroy {
            get {
                return ResourceManager.GetString("FsQosHwCpuQRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsQoSPortPbitPrefOverDscp1Enabled {
            get {
                return ResourceManager.GetString("FsQoSPortPbitPrefOverDscp1Enabled", resourceCulture);
            }
        }
        
        internal static string FsQoSPortPbitPrefOverDscp2Disabled {
            get {
                return ResourceManager.GetString("FsQoSPortPbitPrefOverDscp2Disabled", resourceCulture);
            }
        }
        
        internal static string FsQoSPriorityMapInPriType0VlanPri {
            get {
                return ResourceManager.GetString("FsQoSPriorityMapInPriType0VlanPri", resourceCulture);
            }
        }
        
        internal static string FsQoSPriorityMapInPriType1IpTos {
            get {
                return ResourceManager.GetString("FsQoSPriorityMapInPriType1IpTos", resourceCulture);
            }
        }
        
        internal static string FsQoSPriorityMapInPriType2IpDscp {
            get {
                return ResourceManager.GetString("FsQoSPriorityMapInPriType2IpDscp", resourceCulture);
            }
        }
        
        internal static string FsQoSPriorityMapInPriType3MplsExp {
            get {
                return ResourceManager.GetString("FsQoSPriorityMapInPriType3MplsExp", resourceCulture);
            }
        }
        
        internal static string FsQoSPriorityMapInPriType4VlanDEI {
            get {
                return ResourceManager.GetString("FsQoSPriorityMapInPriType4VlanDEI", resourceCulture);
            }
        }
        
        internal static string FsQoSPriorityMapInPriType5Dot1P {
            get {
                return ResourceManager.GetString("FsQoSPriorityMapInPriType5Dot1P", resourceCulture);
            }
        }
        
        internal static string FsQoSPriorityMapStatus1Active {
            get {
                return ResourceManager.GetString("FsQoSPriorityMapStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsQoSPriorityMapStatus2NotInService {
            get {
                return ResourceManager.GetString("FsQoSPriorityMapStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsQoSPriorityMapStatus3NotReady {
            get {
                return ResourceManager.GetString("FsQoSPriorityMapStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsQoSPriorityMapStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsQoSPriorityMapStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsQoSPriorityMapStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsQoSPriorityMapStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsQoSPriorityMapStatus6Destroy {
            get {
                return ResourceManager.GetString("FsQoSPriorityMapStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsQoSQMapStatus1Active {
            get {
                return ResourceManager.GetString("FsQoSQMapStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsQoSQMapStatus2NotInService {
            get {
                return ResourceManager.GetString("FsQoSQMapStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsQoSQMapStatus3NotReady {
            get {
                return ResourceManager.GetString("FsQoSQMapStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsQoSQMapStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsQoSQMapStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsQoSQMapStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsQoSQMapStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsQoSQMapStatus6Destroy {
            get {
                return ResourceManager.GetString("FsQoSQMapStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsQoSQStatus1Active {
            get {
                return ResourceManager.GetString("FsQoSQStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsQoSQStatus2NotInService {
            get {
                return ResourceManager.GetString("FsQoSQStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsQoSQStatus3NotReady {
            get {
                return ResourceManager.GetString("FsQoSQStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsQoSQStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsQoSQStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsQoSQStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsQoSQStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsQoSQStatus6Destroy {
            get {
                return ResourceManager.GetString("FsQoSQStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerSchedAlgorithm1StrictPriority {
            get {
                return ResourceManager.GetString("FsQoSSchedulerSchedAlgorithm1StrictPriority", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerSchedAlgorithm2RoundRobin {
            get {
                return ResourceManager.GetString("FsQoSSchedulerSchedAlgorithm2RoundRobin", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerSchedAlgorithm3WeightedRoundRobin {
            get {
                return ResourceManager.GetString("FsQoSSchedulerSchedAlgorithm3WeightedRoundRobin", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerSchedAlgorithm4WeightedFairQueing {
            get {
                return ResourceManager.GetString("FsQoSSchedulerSchedAlgorithm4WeightedFairQueing", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerSchedAlgorithm5StrictRoundRobin {
            get {
                return ResourceManager.GetString("FsQoSSchedulerSchedAlgorithm5StrictRoundRobin", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerSchedAlgorithm6StrictWeightedRoundRobin {
            get {
                return ResourceManager.GetString("FsQoSSchedulerSchedAlgorithm6StrictWeightedRoundRobin", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerSchedAlgorithm7StrictWeightedFairQueing {
            get {
                return ResourceManager.GetString("FsQoSSchedulerSchedAlgorithm7StrictWeightedFairQueing", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerSchedAlgorithm8DeficitRoundRobin {
            get {
                return ResourceManager.GetString("FsQoSSchedulerSchedAlgorithm8DeficitRoundRobin", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerStatus1Active {
            get {
                return ResourceManager.GetString("FsQoSSchedulerStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerStatus2NotInService {
            get {
                return ResourceManager.GetString("FsQoSSchedulerStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerStatus3NotReady {
            get {
                return ResourceManager.GetString("FsQoSSchedulerStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsQoSSchedulerStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsQoSSchedulerStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsQoSSchedulerStatus6Destroy {
            get {
                return ResourceManager.GetString("FsQoSSchedulerStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsSnoopFilterStatus1Enabled {
            get {
                return ResourceManager.GetString("FsSnoopFilterStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsSnoopFilterStatus2Disabled {
            get {
                return ResourceManager.GetString("FsSnoopFilterStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsSnoopInstanceControlPlaneDriven1Enable {
            get {
                return ResourceManager.GetString("FsSnoopInstanceControlPlaneDriven1Enable", resourceCulture);
            }
        }
        
        internal static string FsSnoopInstanceControlPlaneDriven2Disable {
            get {
                return ResourceManager.GetString("FsSnoopInstanceControlPlaneDriven2Disable", resourceCulture);
            }
        }
        
        internal static string FsSnoopInstanceGlobalEnhancedMode1Enable {
            get {
                return ResourceManager.GetString("FsSnoopInstanceGlobalEnhancedMode1Enable", resourceCulture);
            }
        }
        
        internal static string FsSnoopInstanceGlobalEnhancedMode2Disable {
            get {
                return ResourceManager.GetString("FsSnoopInstanceGlobalEnhancedMode2Disable", resourceCulture);
            }
        }
        
        internal static string FsSnoopInstanceGlobalLeaveConfigLevel1Vlanbased {
            get {
                return ResourceManager.GetString("FsSnoopInstanceGlobalLeaveConfigLevel1Vlanbased", resourceCulture);
            }
        }
        
        internal static string FsSnoopInstanceGlobalLeaveConfigLevel2Portbased {
            get {
                return ResourceManager.GetString("FsSnoopInstanceGlobalLeaveConfigLevel2Portbased", resourceCulture);
            }
        }
        
        internal static string FsSnoopInstanceGlobalMcastFwdMode1Ipbased {
            get {
                return ResourceManager.GetString("FsSnoopInstanceGlobalMcastFwdMode1Ipbased", resourceCulture);
            }
        }
        
        internal static string FsSnoopInstanceGlobalMcastFwdMode2Macbased {
            get {
                return ResourceManager.GetString("FsSnoopInstanceGlobalMcastFwdMode2Macbased", resourceCulture);
            }
        }
        
        internal static string FsSnoopInstanceGlobalReportProcessConfigLevel1Nonrouterports {
            get {
                return ResourceManager.GetString("FsSnoopInstanceGlobalReportProcessConfigLevel1Nonrouterports", resourceCulture);
            }
        }
        
        internal static string FsSnoopInstanceGlobalReportProcessConfigLevel2Allports {
            get {
                return ResourceManager.GetString("FsSnoopInstanceGlobalReportProcessConfigLevel2Allports", resourceCulture);
            }
        }
        
        internal static string FsSnoopInstanceGlobalSparseMode1Enable {
            get {
                return ResourceManager.GetString("FsSnoopInstanceGlobalSparseMode1Enable", resourceCulture);
            }
        }
        
        internal static string FsSnoopInstanceGlobalSparseMode2Disable {
            get {
                return ResourceManager.GetString("FsSnoopInstanceGlobalSparseMode2Disable", resourceCulture);
            }
        }
        
        internal static string FsSnoopMulticastVlanStatus1Enabled {
            get {
                return ResourceManager.GetString("FsSnoopMulticastVlanStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsSnoopMulticastVlanStatus2Disabled {
            get {
                return ResourceManager.GetString("FsSnoopMulticastVlanStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsSnoopPortLeaveMode1Explicithosttrack {
            get {
                return ResourceManager.GetString("FsSnoopPortLeaveMode1Explicithosttrack", resourceCulture);
            }
        }
        
        internal static string FsSnoopPortLeaveMode2Fastleave {
            get {
                return ResourceManager.GetString("FsSnoopPortLeaveMode2Fastleave", resourceCulture);
            }
        }
        
        internal static string FsSnoopPortLeaveMode3Normalleave {
            get {
                return ResourceManager.GetString("FsSnoopPortLeaveMode3Normalleave", resourceCulture);
            }
        }
        
        internal static string FsSnoopPortRowStatus1Active {
            get {
                return ResourceManager.GetString("FsSnoopPortRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsSnoopPortRowStatus2NotInService {
            get {
                return ResourceManager.GetString("FsSnoopPortRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsSnoopPortRowStatus3NotReady {
            get {
                return ResourceManager.GetString("FsSnoopPortRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsSnoopPortRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsSnoopPortRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsSnoopPortRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsSnoopPortRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsSnoopPortRowStatus6Destroy {
            get {
                return ResourceManager.GetString("FsSnoopPortRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsSnoopProxyReportingStatus1Enabled {
            get {
                return ResourceManager.GetString("FsSnoopProxyReportingStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsSnoopProxyReportingStatus2Disabled {
            get {
                return ResourceManager.GetString("FsSnoopProxyReportingStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsSnoopProxyStatus1Enabled {
            get {
                return ResourceManager.GetString("FsSnoopProxyStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsSnoopProxyStatus2Disabled {
            get {
                return ResourceManager.GetString("FsSnoopProxyStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsSnoopQueryFwdOnAllPorts1Allports {
            get {
                return ResourceManager.GetString("FsSnoopQueryFwdOnAllPorts1Allports", resourceCulture);
            }
        }
        
        internal static string FsSnoopQueryFwdOnAllPorts2Nonrtrports {
            get {
                return ResourceManager.GetString("FsSnoopQueryFwdOnAllPorts2Nonrtrports", resourceCulture);
            }
        }
        
        internal static string FsSnoopReportFwdOnAllPorts1Allports {
            get {
                return ResourceManager.GetString("FsSnoopReportFwdOnAllPorts1Allports", resourceCulture);
            }
        }
        
        internal static string FsSnoopReportFwdOnAllPorts2Rtrports {
            get {
                return ResourceManager.GetString("FsSnoopReportFwdOnAllPorts2Rtrports", resourceCulture);
            }
        }
        
        internal static string FsSnoopReportFwdOnAllPorts3Nonedgeports {
            get {
                return ResourceManager.GetString("FsSnoopReportFwdOnAllPorts3Nonedgeports", resourceCulture);
            }
        }
        
        internal static string FsSnoopSendQueryOnTopoChange1Enabled {
            get {
                return ResourceManager.GetString("FsSnoopSendQueryOnTopoChange1Enabled", resourceCulture);
            }
        }
        
        internal static string FsSnoopSendQueryOnTopoChange2Disabled {
            get {
                return ResourceManager.GetString("FsSnoopSendQueryOnTopoChange2Disabled", resourceCulture);
            }
        }
        
        internal static string FsSnoopStatus1Enabled {
            get {
                return ResourceManager.GetString("FsSnoopStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsSnoopStatus2Disabled {
            get {
                return ResourceManager.GetString("FsSnoopStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsSnoopVlanCfgOperVersion1V1 {
            get {
                return ResourceManager.GetString("FsSnoopVlanCfgOperVersion1V1", resourceCulture);
            }
        }
        
        internal static string FsSnoopVlanCfgOperVersion2V2 {
            get {
                return ResourceManager.GetString("FsSnoopVlanCfgOperVersion2V2", resourceCulture);
            }
        }
        
        internal static string FsSnoopVlanCfgOperVersion3V3 {
            get {
                return ResourceManager.GetString("FsSnoopVlanCfgOperVersion3V3", resourceCulture);
            }
        }
        
        internal static string FsSnoopVlanRowStatus1Active {
            get {
                return ResourceManager.GetString("FsSnoopVlanRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsSnoopVlanRowStatus2NotInService {
            get {
                return ResourceManager.GetString("FsSnoopVlanRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsSnoopVlanRowStatus3NotReady {
            get {
                return ResourceManager.GetString("FsSnoopVlanRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsSnoopVlanRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsSnoopVlanRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsSnoopVlanRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsSnoopVlanRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsSnoopVlanRowStatus6Destroy {
            get {
                return ResourceManager.GetString("FsSnoopVlanRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsSnoopVlanSnoopStatus1Enabled {
            get {
                return ResourceManager.GetString("FsSnoopVlanSnoopStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsSnoopVlanSnoopStatus2Disabled {
            get {
                return ResourceManager.GetString("FsSnoopVlanSnoopStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string FsSyslogConfigLogLevel0Emergency {
            get {
                return ResourceManager.GetString("FsSyslogConfigLogLevel0Emergency", resourceCulture);
            }
        }
        
        internal static string FsSyslogConfigLogLevel1Alert {
            get {
                return ResourceManager.GetString("FsSyslogConfigLogLevel1Alert", resourceCulture);
            }
        }
        
        internal static string FsSyslogConfigLogLevel2Critical {
            get {
                return ResourceManager.GetString("FsSyslogConfigLogLevel2Critical", resourceCulture);
            }
        }
        
        internal static string FsSyslogConfigLogLevel3Error {
            get {
                return ResourceManager.GetString("FsSyslogConfigLogLevel3Error", resourceCulture);
            }
        }
        
        internal static string FsSyslogConfigLogLevel4Warning {
            get {
                return ResourceManager.GetString("FsSyslogConfigLogLevel4Warning", resourceCulture);
            }
        }
        
        internal static string FsSyslogConfigLogLevel5Notice {
            get {
                return ResourceManager.GetString("FsSyslogConfigLogLevel5Notice", resourceCulture);
            }
        }
        
        internal static string FsSyslogConfigLogLevel6Info {
            get {
                return ResourceManager.GetString("FsSyslogConfigLogLevel6Info", resourceCulture);
            }
        }
        
        internal static string FsSyslogConfigLogLevel7Debug {
            get {
                return ResourceManager.GetString("FsSyslogConfigLogLevel7Debug", resourceCulture);
            }
        }
        
        internal static string FsSyslogFwdRowStatus1Active {
            get {
                return ResourceManager.GetString("FsSyslogFwdRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsSyslogFwdRowStatus2NotInService {
            get {
                return ResourceManager.GetString("FsSyslogFwdRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsSyslogFwdRowStatus3NotReady {
            get {
                return ResourceManager.GetString("FsSyslogFwdRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsSyslogFwdRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsSyslogFwdRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsSyslogFwdRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsSyslogFwdRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsSyslogFwdRowStatus6Destroy {
            get {
                return ResourceManager.GetString("FsSyslogFwdRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsSyslogFwdTransType0Udp {
            get {
                return ResourceManager.GetString("FsSyslogFwdTransType0Udp", resourceCulture);
            }
        }
        
        internal static string FsSyslogFwdTransType1Tcp {
            get {
                return ResourceManager.GetString("FsSyslogFwdTransType1Tcp", resourceCulture);
            }
        }
        
        internal static string FsSyslogFwdTransType2Beep {
            get {
                return ResourceManager.GetString("FsSyslogFwdTransType2Beep", resourceCulture);
            }
        }
        
        internal static string FsSyslogLogging1Enable {
            get {
                return ResourceManager.GetString("FsSyslogLogging1Enable", resourceCulture);
            }
        }
        
        internal static string FsSyslogLogging2Disable {
            get {
                return ResourceManager.GetString("FsSyslogLogging2Disable", resourceCulture);
            }
        }
        
        internal static string FsVcCxtType1L2Context {
            get {
                return ResourceManager.GetString("FsVcCxtType1L2Context", resourceCulture);
            }
        }
        
        internal static string FsVcCxtType2L3Context {
            get {
                return ResourceManager.GetString("FsVcCxtType2L3Context", resourceCulture);
            }
        }
        
        internal static string FsVcCxtType3Both {
            get {
                return ResourceManager.GetString("FsVcCxtType3Both", resourceCulture);
            }
        }
        
        internal static string FsVcIfRowStatus1Active {
            get {
                return ResourceManager.GetString("FsVcIfRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsVcIfRowStatus2NotInService {
            get {
                return ResourceManager.GetString("FsVcIfRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsVcIfRowStatus3NotReady {
            get {
                return ResourceManager.GetString("FsVcIfRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsVcIfRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsVcIfRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsVcIfRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsVcIfRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsVcIfRowStatus6Destroy {
            get {
                return ResourceManager.GetString("FsVcIfRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsVCStatus1Active {
            get {
                return ResourceManager.GetString("FsVCStatus1Active", resourceCulture);
            }
        }
        
        internal static string FsVCStatus2NotInService {
            get {
                return ResourceManager.GetString("FsVCStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string FsVCStatus3NotReady {
            get {
                return ResourceManager.GetString("FsVCStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string FsVCStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("FsVCStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string FsVCStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("FsVCStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string FsVCStatus6Destroy {
            get {
                return ResourceManager.GetString("FsVCStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string FsVrrpAcceptMode1Enabled {
            get {
                return ResourceManager.GetString("FsVrrpAcceptMode1Enabled", resourceCulture);
            }
        }
        
        internal static string FsVrrpAcceptMode2Disabled {
            get {
                return ResourceManager.GetString("FsVrrpAcceptMode2Disabled", resourceCulture);
            }
        }
        
        internal static string FsVrrpStatus1Enabled {
            get {
                return ResourceManager.GetString("FsVrrpStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string FsVrrpStatus2Disabled {
            get {
                return ResourceManager.GetString("FsVrrpStatus2Disabled", resourceCulture);
            }
        }
        
        internal static string IfAdminStatus1Up {
            get {
                return ResourceManager.GetString("IfAdminStatus1Up", resourceCulture);
            }
        }
        
        internal static string IfAdminStatus2Down {
            get {
                return ResourceManager.GetString("IfAdminStatus2Down", resourceCulture);
            }
        }
        
        internal static string IfAdminStatus3Testing {
            get {
                return ResourceManager.GetString("IfAdminStatus3Testing", resourceCulture);
            }
        }
        
        internal static string IfIpAddrAllocMethod1Manual {
            get {
                return ResourceManager.GetString("IfIpAddrAllocMethod1Manual", resourceCulture);
            }
        }
        
        internal static string IfIpAddrAllocMethod2Negotiation {
            get {
                return ResourceManager.GetString("IfIpAddrAllocMethod2Negotiation", resourceCulture);
            }
        }
        
        internal static string IfIpAddrAllocMethod3Dynamic {
            get {
                return ResourceManager.GetString("IfIpAddrAllocMethod3Dynamic", resourceCulture);
            }
        }
        
        internal static string IfIpAddrAllocMethod4None {
            get {
                return ResourceManager.GetString("IfIpAddrAllocMethod4None", resourceCulture);
            }
        }
        
        internal static string IfIvrBridgedIface1True {
            get {
                return ResourceManager.GetString("IfIvrBridgedIface1True", resourceCulture);
            }
        }
        
        internal static string IfIvrBridgedIface2False {
            get {
                return ResourceManager.GetString("IfIvrBridgedIface2False", resourceCulture);
            }
        }
        
        internal static string IfLinkUpDownTrapEnable1Enabled {
            get {
                return ResourceManager.GetString("IfLinkUpDownTrapEnable1Enabled", resourceCulture);
            }
        }
        
        internal static string IfLinkUpDownTrapEnable2Disabled {
            get {
                return ResourceManager.GetString("IfLinkUpDownTrapEnable2Disabled", resourceCulture);
            }
        }
        
        internal static string IfMainClearStats1True {
            get {
                return ResourceManager.GetString("IfMainClearStats1True", resourceCulture);
            }
        }
        
        internal static string IfMainClearStats2False {
            get {
                return ResourceManager.GetString("IfMainClearStats2False", resourceCulture);
            }
        }
        
        internal static string IfMainNetworkType1Lan {
            get {
                return ResourceManager.GetString("IfMainNetworkType1Lan", resourceCulture);
            }
        }
        
        internal static string IfMainNetworkType2Wan {
            get {
                return ResourceManager.GetString("IfMainNetworkType2Wan", resourceCulture);
            }
        }
        
        internal static string IfMainRowStatus1Active {
            get {
                return ResourceManager.GetString("IfMainRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string IfMainRowStatus2NotInService {
            get {
                return ResourceManager.GetString("IfMainRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string IfMainRowStatus3NotReady {
            get {
                return ResourceManager.GetString("IfMainRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string IfMainRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("IfMainRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string IfMainRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("IfMainRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string IfMainRowStatus6Destroy {
            get {
                return ResourceManager.GetString("IfMainRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string IfMainTableAdminStatus1Up {
            get {
                return ResourceManager.GetString("IfMainTableAdminStatus1Up", resourceCulture);
            }
        }
        
        internal static string IfMainTableAdminStatus2Down {
            get {
                return ResourceManager.GetString("IfMainTableAdminStatus2Down", resourceCulture);
            }
        }
        
        internal static string IfMainTableAdminStatus3Testing {
            get {
                return ResourceManager.GetString("IfMainTableAdminStatus3Testing", resourceCulture);
            }
        }
        
        internal static string IfMainTableAdminStatus4Loopback {
            get {
                return ResourceManager.GetString("IfMainTableAdminStatus4Loopback", resourceCulture);
            }
        }
        
        internal static string IfMainType5Rfc877x25 {
            get {
                return ResourceManager.GetString("IfMainType5Rfc877x25", resourceCulture);
            }
        }
        
        internal static string IfMainType6EthernetCsmacd {
            get {
                return ResourceManager.GetString("IfMainType6EthernetCsmacd", resourceCulture);
            }
        }
        
        internal static string IfMainType9Iso88025TokenRing {
            get {
                return ResourceManager.GetString("IfMainType9Iso88025TokenRing", resourceCulture);
            }
        }
        
        internal static string IfMainType23Ppp {
            get {
                return ResourceManager.GetString("IfMainType23Ppp", resourceCulture);
            }
        }
        
        internal static string IfMainType24SoftwareLoopback {
            get {
                return ResourceManager.GetString("IfMainType24SoftwareLoopback", resourceCulture);
            }
        }
        
        internal static string IfMainType32FrameRelay {
            get {
                return ResourceManager.GetString("IfMainType32FrameRelay", resourceCulture);
            }
        }
        
        internal static string IfMainType38Miox25 {
            get {
                return ResourceManager.GetString("IfMainType38Miox25", resourceCulture);
            }
        }
        
        internal static string IfMainType49Aal5 {
            get {
                return ResourceManager.GetString("IfMainType49Aal5", resourceCulture);
            }
        }
        
        internal static string IfMainType53PropVirtual {
            get {
                return ResourceManager.GetString("IfMainType53PropVirtual", resourceCulture);
            }
        }
        
        internal static string IfMainType84Async {
            get {
                return ResourceManager.GetString("IfMainType84Async", resourceCulture);
            }
        }
        
        internal static string IfMainType92FrameRelayMPI {
            get {
                return ResourceManager.GetString("IfMainType92FrameRelayMPI", resourceCulture);
            }
        }
        
        internal static string IfMainType108PppMultilinkBundle {
            get {
                return ResourceManager.GetString("IfMainType108PppMultilinkBundle", resourceCulture);
            }
        }
        
        internal static string IfMainType114IpOverAtm {
            get {
                return ResourceManager.GetString("IfMainType114IpOverAtm", resourceCulture);
            }
        }
        
        internal static string IfMainType118Hdlc {
            get {
                return ResourceManager.GetString("IfMainType118Hdlc", resourceCulture);
            }
        }
        
        internal static string IfMainType131Tunnel {
            get {
                return ResourceManager.GetString("IfMainType131Tunnel", resourceCulture);
            }
        }
        
        internal static string IfMainType134AtmSubInterface {
            get {
                return ResourceManager.GetString("IfMainType134AtmSubInterface", resourceCulture);
            }
        }
        
        internal static string IfMainType136L3ipvlan {
            get {
                return ResourceManager.GetString("IfMainType136L3ipvlan", resourceCulture);
            }
        }
        
        internal static string IfMainType150MplsTunnel {
            get {
                return ResourceManager.GetString("IfMainType150MplsTunnel", resourceCulture);
            }
        }
        
        internal static string IfMainType161Ieee8023ad {
            get {
                return ResourceManager.GetString("IfMainType161Ieee8023ad", resourceCulture);
            }
        }
        
        internal static string IfMainType166Mpls {
            get {
                return ResourceManager.GetString("IfMainType166Mpls", resourceCulture);
            }
        }
        
        internal static string IfMainType200TeLink {
            get {
                return ResourceManager.GetString("IfMainType200TeLink", resourceCulture);
            }
        }
        
        internal static string IfMainType209BrgPort {
            get {
                return ResourceManager.GetString("IfMainType209BrgPort", resourceCulture);
            }
        }
        
        internal static string IfMainType246IfPwType {
            get {
                return ResourceManager.GetString("IfMainType246IfPwType", resourceCulture);
            }
        }
        
        internal static string IfMainType247Ilan {
            get {
                return ResourceManager.GetString("IfMainType247Ilan", resourceCulture);
            }
        }
        
        internal static string IfMainType248Pip {
            get {
                return ResourceManager.GetString("IfMainType248Pip", resourceCulture);
            }
        }
        
        internal static string MelremexAclL2FilterAction1Allow {
            get {
                return ResourceManager.GetString("MelremexAclL2FilterAction1Allow", resourceCulture);
            }
        }
        
        internal static string MelremexAclL2FilterAction2Drop {
            get {
                return ResourceManager.GetString("MelremexAclL2FilterAction2Drop", resourceCulture);
            }
        }
        
        internal static string MelremexAclL2FilterAction3Redirect {
            get {
                return ResourceManager.GetString("MelremexAclL2FilterAction3Redirect", resourceCulture);
            }
        }
        
        internal static string MelremexAclL2FilterAction4Switchandcopytocpu {
            get {
                return ResourceManager.GetString("MelremexAclL2FilterAction4Switchandcopytocpu", resourceCulture);
            }
        }
        
        internal static string MelremexAclL2FilterAction5Dropandcopytocpu {
            get {
                return ResourceManager.GetString("MelremexAclL2FilterAction5Dropandcopytocpu", resourceCulture);
            }
        }
        
        internal static string MelremexAclL2FilterDirection1In {
            get {
                return ResourceManager.GetString("MelremexAclL2FilterDirection1In", resourceCulture);
            }
        }
        
        internal static string MelremexAclL2FilterDirection2Out {
            get {
                return ResourceManager.GetString("MelremexAclL2FilterDirection2Out", resourceCulture);
            }
        }
        
        internal static string MelremexAclL2FilterStatus1Active {
            get {
                return ResourceManager.GetString("MelremexAclL2FilterStatus1Active", resourceCulture);
            }
        }
        
        internal static string MelremexAclL2FilterStatus2NotInService {
            get {
                return ResourceManager.GetString("MelremexAclL2FilterStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string MelremexAclL2FilterStatus3NotReady {
            get {
                return ResourceManager.GetString("MelremexAclL2FilterStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string MelremexAclL2FilterStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("MelremexAclL2FilterStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string MelremexAclL2FilterStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("MelremexAclL2FilterStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string MelremexAclL2FilterStatus6Destroy {
            get {
                return ResourceManager.GetString("MelremexAclL2FilterStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilteAddrType0Unknown {
            get {
                return ResourceManager.GetString("MelremexAclL3FilteAddrType0Unknown", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilteAddrType1Ipv4 {
            get {
                return ResourceManager.GetString("MelremexAclL3FilteAddrType1Ipv4", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilteAddrType2Ipv6 {
            get {
                return ResourceManager.GetString("MelremexAclL3FilteAddrType2Ipv6", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilterAction1Allow {
            get {
                return ResourceManager.GetString("MelremexAclL3FilterAction1Allow", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilterAction2Drop {
            get {
                return ResourceManager.GetString("MelremexAclL3FilterAction2Drop", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilterAction3Redirect {
            get {
                return ResourceManager.GetString("MelremexAclL3FilterAction3Redirect", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilterAction4Switchandcopytocpu {
            get {
                return ResourceManager.GetString("MelremexAclL3FilterAction4Switchandcopytocpu", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilterAction5Dropandcopytocpu {
            get {
                return ResourceManager.GetString("MelremexAclL3FilterAction5Dropandcopytocpu", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilterDirection1In {
            get {
                return ResourceManager.GetString("MelremexAclL3FilterDirection1In", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilterDirection2Out {
            get {
                return ResourceManager.GetString("MelremexAclL3FilterDirection2Out", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilterStatus1Active {
            get {
                return ResourceManager.GetString("MelremexAclL3FilterStatus1Active", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilterStatus2NotInService {
            get {
                return ResourceManager.GetString("MelremexAclL3FilterStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilterStatus3NotReady {
            get {
                return ResourceManager.GetString("MelremexAclL3FilterStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilterStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("MelremexAclL3FilterStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilterStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("MelremexAclL3FilterStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string MelremexAclL3FilterStatus6Destroy {
            get {
                return ResourceManager.GetString("MelremexAclL3FilterStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string MelremexConfigSaveStatus1SaveInProgress {
            get {
                return ResourceManager.GetString("MelremexConfigSaveStatus1SaveInProgress", resourceCulture);
            }
        }
        
        internal static string MelremexConfigSaveStatus2SaveSuccessful {
            get {
                return ResourceManager.GetString("MelremexConfigSaveStatus2SaveSuccessful", resourceCulture);
            }
        }
        
        internal static string MelremexConfigSaveStatus3SaveFailed {
            get {
                return ResourceManager.GetString("MelremexConfigSaveStatus3SaveFailed", resourceCulture);
            }
        }
        
        internal static string MelremexConfigSaveStatus4NotInitiated {
            get {
                return ResourceManager.GetString("MelremexConfigSaveStatus4NotInitiated", resourceCulture);
            }
        }
        
        internal static string MelremexExtDefaultRateCtrlStatus0Disabled {
            get {
                return ResourceManager.GetString("MelremexExtDefaultRateCtrlStatus0Disabled", resourceCulture);
            }
        }
        
        internal static string MelremexExtDefaultRateCtrlStatus1Enabled {
            get {
                return ResourceManager.GetString("MelremexExtDefaultRateCtrlStatus1Enabled", resourceCulture);
            }
        }
        
        internal static string MelremexInitiateConfigSave1True {
            get {
                return ResourceManager.GetString("MelremexInitiateConfigSave1True", resourceCulture);
            }
        }
        
        internal static string MelremexInitiateConfigSave2False {
            get {
                return ResourceManager.GetString("MelremexInitiateConfigSave2False", resourceCulture);
            }
        }
        
        internal static string MelremexMetroL2FilterPacketTagType1SingleTag {
            get {
                return ResourceManager.GetString("MelremexMetroL2FilterPacketTagType1SingleTag", resourceCulture);
            }
        }
        
        internal static string MelremexMetroL2FilterPacketTagType2DoubleTag {
            get {
                return ResourceManager.GetString("MelremexMetroL2FilterPacketTagType2DoubleTag", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlEgressMirroring1Enabled {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlEgressMirroring1Enabled", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlEgressMirroring2Disabled {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlEgressMirroring2Disabled", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnDestCfg1Add {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnDestCfg1Add", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnDestCfg2Delete {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnDestCfg2Delete", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnMirrType1PortBased {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnMirrType1PortBased", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnMirrType2MacflowBased {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnMirrType2MacflowBased", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnMirrType3VlanBased {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnMirrType3VlanBased", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnMirrType4Invalid {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnMirrType4Invalid", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnMirrType5IpflowBased {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnMirrType5IpflowBased", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnRSpanStatus1SourceRSpanVlan {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnRSpanStatus1SourceRSpanVlan", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnRSpanStatus2DestinationRSpanVlan {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnRSpanStatus2DestinationRSpanVlan", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnRSpanStatus3Disabled {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnRSpanStatus3Disabled", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnSrcCfg1Add {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnSrcCfg1Add", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnSrcCfg2Delete {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnSrcCfg2Delete", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnSrcMode1Ingress {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnSrcMode1Ingress", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnSrcMode2Egress {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnSrcMode2Egress", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnSrcMode3Both {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnSrcMode3Both", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnSrcMode4Disable {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnSrcMode4Disable", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnSrcVlanCfg1Add {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnSrcVlanCfg1Add", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnSrcVlanCfg2Delete {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnSrcVlanCfg2Delete", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnSrcVlanMode1Ingress {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnSrcVlanMode1Ingress", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnSrcVlanMode2Egress {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnSrcVlanMode2Egress", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnSrcVlanMode3Both {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnSrcVlanMode3Both", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnStatus1Active {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnStatus1Active", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnStatus2NotInService {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnStatus3NotReady {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlExtnStatus6Destroy {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlExtnStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlIngressMirroring1Enabled {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlIngressMirroring1Enabled", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlIngressMirroring2Disabled {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlIngressMirroring2Disabled", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlStatus1Valid {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlStatus1Valid", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorCtrlStatus2Invalid {
            get {
                return ResourceManager.GetString("MelremexMirrorCtrlStatus2Invalid", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorStatus1Disabled {
            get {
                return ResourceManager.GetString("MelremexMirrorStatus1Disabled", resourceCulture);
            }
        }
        
        internal static string MelremexMirrorStatus2Enabled {
            get {
                return ResourceManager.GetString("MelremexMirrorStatus2Enabled", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlDuplex1Full {
            get {
                return ResourceManager.GetString("MelremexPortCtrlDuplex1Full", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlDuplex2Half {
            get {
                return ResourceManager.GetString("MelremexPortCtrlDuplex2Half", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlFlowControl1Enable {
            get {
                return ResourceManager.GetString("MelremexPortCtrlFlowControl1Enable", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlFlowControl2Disable {
            get {
                return ResourceManager.GetString("MelremexPortCtrlFlowControl2Disable", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlMode1Auto {
            get {
                return ResourceManager.GetString("MelremexPortCtrlMode1Auto", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlMode2NoNegotiation {
            get {
                return ResourceManager.GetString("MelremexPortCtrlMode2NoNegotiation", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlSpeed1TenMBPS {
            get {
                return ResourceManager.GetString("MelremexPortCtrlSpeed1TenMBPS", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlSpeed2HundredMBPS {
            get {
                return ResourceManager.GetString("MelremexPortCtrlSpeed2HundredMBPS", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlSpeed3OneGB {
            get {
                return ResourceManager.GetString("MelremexPortCtrlSpeed3OneGB", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlSpeed4TenGB {
            get {
                return ResourceManager.GetString("MelremexPortCtrlSpeed4TenGB", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlSpeed5FortyGB {
            get {
                return ResourceManager.GetString("MelremexPortCtrlSpeed5FortyGB", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlSpeed6FiftyGB {
            get {
                return ResourceManager.GetString("MelremexPortCtrlSpeed6FiftyGB", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlSpeed7TwothousandfivehundredMBPS {
            get {
                return ResourceManager.GetString("MelremexPortCtrlSpeed7TwothousandfivehundredMBPS", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlSpeed8TwentyfiveGB {
            get {
                return ResourceManager.GetString("MelremexPortCtrlSpeed8TwentyfiveGB", resourceCulture);
            }
        }
        
        internal static string MelremexPortCtrlSpeed9OnehundredGB {
            get {
                return ResourceManager.GetString("MelremexPortCtrlSpeed9OnehundredGB", resourceCulture);
            }
        }
        
        internal static string MgmdRouterInterfaceStatus1Active {
            get {
                return ResourceManager.GetString("MgmdRouterInterfaceStatus1Active", resourceCulture);
            }
        }
        
        internal static string MgmdRouterInterfaceStatus2NotInService {
            get {
                return ResourceManager.GetString("MgmdRouterInterfaceStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string MgmdRouterInterfaceStatus3NotReady {
            get {
                return ResourceManager.GetString("MgmdRouterInterfaceStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string MgmdRouterInterfaceStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("MgmdRouterInterfaceStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string MgmdRouterInterfaceStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("MgmdRouterInterfaceStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string MgmdRouterInterfaceStatus6Destroy {
            get {
                return ResourceManager.GetString("MgmdRouterInterfaceStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string VrrpAssoIpAddrRowStatus1Active {
            get {
                return ResourceManager.GetString("VrrpAssoIpAddrRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string VrrpAssoIpAddrRowStatus2NotInService {
            get {
                return ResourceManager.GetString("VrrpAssoIpAddrRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string VrrpAssoIpAddrRowStatus3NotReady {
            get {
                return ResourceManager.GetString("VrrpAssoIpAddrRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string VrrpAssoIpAddrRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("VrrpAssoIpAddrRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string VrrpAssoIpAddrRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("VrrpAssoIpAddrRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string VrrpAssoIpAddrRowStatus6Destroy {
            get {
                return ResourceManager.GetString("VrrpAssoIpAddrRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string VrrpOperAdminState1Up {
            get {
                return ResourceManager.GetString("VrrpOperAdminState1Up", resourceCulture);
            }
        }
        
        internal static string VrrpOperAdminState2Down {
            get {
                return ResourceManager.GetString("VrrpOperAdminState2Down", resourceCulture);
            }
        }
        
        internal static string VrrpOperAuthType1NoAuthentication {
            get {
                return ResourceManager.GetString("VrrpOperAuthType1NoAuthentication", resourceCulture);
            }
        }
        
        internal static string VrrpOperAuthType2SimpleTextPassword {
            get {
                return ResourceManager.GetString("VrrpOperAuthType2SimpleTextPassword", resourceCulture);
            }
        }
        
        internal static string VrrpOperAuthType3IpAuthenticationHeader {
            get {
                return ResourceManager.GetString("VrrpOperAuthType3IpAuthenticationHeader", resourceCulture);
            }
        }
        
        internal static string VrrpOperPreemptMode1True {
            get {
                return ResourceManager.GetString("VrrpOperPreemptMode1True", resourceCulture);
            }
        }
        
        internal static string VrrpOperPreemptMode2False {
            get {
                return ResourceManager.GetString("VrrpOperPreemptMode2False", resourceCulture);
            }
        }
        
        internal static string VrrpOperRowStatus1Active {
            get {
                return ResourceManager.GetString("VrrpOperRowStatus1Active", resourceCulture);
            }
        }
        
        internal static string VrrpOperRowStatus2NotInService {
            get {
                return ResourceManager.GetString("VrrpOperRowStatus2NotInService", resourceCulture);
            }
        }
        
        internal static string VrrpOperRowStatus3NotReady {
            get {
                return ResourceManager.GetString("VrrpOperRowStatus3NotReady", resourceCulture);
            }
        }
        
        internal static string VrrpOperRowStatus4CreateAndGo {
            get {
                return ResourceManager.GetString("VrrpOperRowStatus4CreateAndGo", resourceCulture);
            }
        }
        
        internal static string VrrpOperRowStatus5CreateAndWait {
            get {
                return ResourceManager.GetString("VrrpOperRowStatus5CreateAndWait", resourceCulture);
            }
        }
        
        internal static string VrrpOperRowStatus6Destroy {
            get {
                return ResourceManager.GetString("VrrpOperRowStatus6Destroy", resourceCulture);
            }
        }
        
        internal static string VrrpOperState1Initialize {
            get {
                return ResourceManager.GetString("VrrpOperState1Initialize", resourceCulture);
            }
        }
        
        internal static string VrrpOperState2Backup {
            get {
                return ResourceManager.GetString("VrrpOperState2Backup", resourceCulture);
            }
        }
        
        internal static string VrrpOperState3Master {
            get {
                return ResourceManager.GetString("VrrpOperState3Master", resourceCulture);
            }
        }
    }
}
