/*
 * Defines the contract an OSPF wizard's data handler meets, plus the two enumerations it uses.
 * Area-wide settings are properties, while per-VRF and per-interface settings change through
 * setters keyed by Address values. The available and selected VRFs, interfaces and ports, and the
 * used router IDs and area numbers, are settable properties, so callers can read or replace each
 * collection whole. The remove methods and the validity check report outcomes through MethodResult
 * parameters.
 */
namespace BELROBEX.NetworkConfigurator.Wizard {
    
    
    /// <summary>
    /// Extends IWizardDataHandler, so an implementation must also meet that base contract.
    /// VRF-level methods take the VRF Address first. Interface-level methods take the VRF Address
    /// and then the interface Address, and that pair picks one interface inside one VRF.
    /// </summary>
    public interface IOSPFDataHandler : BELROBEX.IWizardDataHandler {
        
        /// <summary>
        /// Has only a getter, unlike the settings below, so callers can read it but not change it
        /// through this interface.
        /// </summary>
        bool IsBackbone {
            get;
        }
        
        /// <summary>
        /// Returns the router ID as a string for the VRF given by its Address; SetVirtualRouterID
        /// writes the matching value.
        /// </summary>
        string GetRouterIDForVrf(BELROBEX.Common.Address vrfAddress);
        
        bool AreaSummarize {
            get;
            set;
        }
        
        string AreaNo {
            get;
            set;
        }
        
        /// <summary>
        /// Keyed by ProtocolAndInterfaceAddressKey rather than a plain Address; SelectedInterfaces
        /// uses the same key and value types.
        /// </summary>
        System.Collections.Generic.Dictionary<BELROBEX.Common.ProtocolAndInterfaceAddressKey, BELROBEX.NetworkConfigurator.OSPF.VrfInterfaceDetail> InterfaceIPAddresses {
            get;
            set;
        }
        
        bool RFC1583Compatible {
            get;
            set;
        }
        
        string AutonomousSystem {
            get;
            set;
        }
        
        string Name {
            get;
            set;
        }
        
        OSPFWizardStep WizardStep {
            get;
            set;
        }
        
        System.Collections.Generic.List<BELROBEX.NetworkConfigurator.OSPF.VRFData> AvailableVRFs {
            get;
            set;
        }
        
        /// <summary>
        /// Maps each VRF Address to its own MethodResult, so every VRF can carry a separate outcome
        /// instead of one shared result.
        /// </summary>
        System.Collections.Generic.Dictionary<BELROBEX.Common.Address, BELROBEX.Common.MethodResult> ForbiddenModulesVRFsToInsert {
            get;
            set;
        }
        
        System.Collections.Generic.List<BELROBEX.Common.Address> AvailablePorts {
            get;
            set;
        }
        
        BELROBEX.Common.Address CreatedProtocol {
            get;
            set;
        }
        
        System.Collections.Generic.List<string> AutonomousSystems {
            get;
            set;
        }
        
        void SetVirtualRouterID(BELROBEX.Common.Address vrfAddress, string value);
        
        /// <summary>
        /// Adds one string entry at a time. Its Remove counterpart hands back a MethodResult
        /// through an out parameter, which this Add does not.
        /// </summary>
        void AddVirtualRouterSummExtRoutes(BELROBEX.Common.Address vrfAddress, string value);
        
        void RemoveVirtualRouterSummExtRoutes(BELROBEX.Common.Address vrfAddress, string value, out BELROBEX.Common.MethodResult result);
        
        /// <summary>
        /// Takes the whole address list at once, unlike the single-entry Add and Remove pair above.
        /// </summary>
        void UpdateVRFSummaryAddresses(BELROBEX.Common.Address vrfAddress, System.Collections.Generic.List<string> addresses);
        
        void SetVirtualRouterRedistributeConnected(BELROBEX.Common.Address vrfAddress, bool value);
        
        void SetVirtualRouterRedistributeStatic(BELROBEX.Common.Address vrfAddress, bool value);
        
        void SetVirtualRouterRedistributeRIP(BELROBEX.Common.Address vrfAddress, bool value);
        
        void SetVirtualRouterRedistributeBGP(BELROBEX.Common.Address vrfAddress, bool value);
        
        void SetInterfaceTransmitDelay(BELROBEX.Common.Address vrfAddress, BELROBEX.Common.Address interfaceAddress, int value);
        
        void SetInterfaceRetransmitInterval(BELROBEX.Common.Address vrfAddress, BELROBEX.Common.Address interfaceAddress, int value);
        
        void SetInterfacePassive(BELROBEX.Common.Address vrfAddress, BELROBEX.Common.Address interfaceAddress, bool value);
        
        void SetInterfaceMessageDigestKey(BELROBEX.Common.Address vrfAddress, BELROBEX.Common.Address interfaceAddress, string value);
        
        void SetInterfaceHelloInterval(BELROBEX.Common.Address vrfAddress, BELROBEX.Common.Address interfaceAddress, int value);
        
        void SetInterfaceDeadInterval(BELROBEX.Common.Address vrfAddress, BELROBEX.Common.Address interfaceAddress, int value);
        
        void SetInterfaceCost(BELROBEX.Common.Address vrfAddress, BELROBEX.Common.Address interfaceAddress, int value);
        
        void SetInterfaceAuthenticationKey(BELROBEX.Common.Address vrfAddress, BELROBEX.Common.Address interfaceAddress, string value);
        
        void SetInterfaceAuthentication(BELROBEX.Common.Address vrfAddress, BELROBEX.Common.Address interfaceAddress, bool value);
        
        void SetInterfacePriority(BELROBEX.Common.Address vrfAddress, BELROBEX.Common.Address interfaceAddress, int value);
        
        void SetInterfaceType(BELROBEX.Common.Address vrfAddress, BELROBEX.Common.Address interfaceAddress, OSPFInterfaceType interfaceType);
        
        void AddVirtualRouterSummInterAreaRoutes(BELROBEX.Common.Address vrfAddress, string value);
        
        void RemoveVirtualRouterSummInterAreaRoutes(BELROBEX.Common.Address vrfAddress, string value, out BELROBEX.Common.MethodResult result);
        
        void UpdateVRFRanges(BELROBEX.Common.Address vrfAddress, System.Collections.Generic.List<string> addresses);
        
        void SetVirtualRouterDefaultInformationOriginateAlways(BELROBEX.Common.Address vrfAddress, bool value);
        
        void SetVirtualRouterDefaultRouteCost(BELROBEX.Common.Address vrfAddress, int value);
        
        void SetVirtualRouterDefaultInformationOriginateAlwaysCost(BELROBEX.Common.Address vrfAddress, int value);
        
        void SetVirtualRouterASBRRouter(BELROBEX.Common.Address vrfAddress, bool value);
        
        void SetVirtualRouterABRRouter(BELROBEX.Common.Address vrfAddress, bool value);
        
        void SetVirtualRouterABRType(BELROBEX.Common.Address vrfAddress, ABRType value);
        
        /// <summary>
        /// The MethodResult is passed by ref, so the caller supplies an instance that the method
        /// may update alongside the bool it returns.
        /// </summary>
        bool IsValid(ref BELROBEX.Common.MethodResult result);
        
        /// <summary>
        /// This overload also takes a router ID string; the one-argument AddVRF below takes only
        /// the VRF Address.
        /// </summary>
        void AddVRF(BELROBEX.Common.Address vrfAdress, string routerid);
        
        void RemoveVRF(BELROBEX.Common.Address vrfAdress);
        
        void AddInterface(BELROBEX.Common.Address vrfAdress, BELROBEX.Common.Address itfAddress);
        
        void RemoveInterface(BELROBEX.Common.Address vrfAdress, BELROBEX.Common.Address itfAddress);
        
        void AddVRF(BELROBEX.Common.Address vrfAddress);
        
        System.Collections.Generic.Dictionary<BELROBEX.Common.ProtocolAndInterfaceAddressKey, BELROBEX.NetworkConfigurator.OSPF.VrfInterfaceDetail> SelectedInterfaces {
            get;
            set;
        }
        
        System.Collections.Generic.Dictionary<BELROBEX.Common.Address, BELROBEX.NetworkConfigurator.OSPF.VRFDetail> SelectedVRFs {
            get;
            set;
        }
        
        /// <summary>
        /// Maps a VRF Address to its VRFDetail, the same key and value types as SelectedVRFs.
        /// </summary>
        System.Collections.Generic.Dictionary<BELROBEX.Common.Address, BELROBEX.NetworkConfigurator.OSPF.VRFDetail> UsedRouterIds {
            get;
            set;
        }
        
        /// <summary>
        /// Each string key maps to a list of strings, so one key can hold several area numbers.
        /// </summary>
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> UsedAreaNumbers {
            get;
            set;
        }
        
        System.Collections.Generic.List<string> AutonomousSystemsWithBackbone {
            get;
            set;
        }
        
        System.Collections.Generic.List<string> LoadableElementsBeforeChanges {
            get;
            set;
        }
    }
    
    /// <summary>
    /// DataContract with EnumMember serializes each value by its member name, so the numbers 1 and
    /// 3 matter for int casts but not for the serialized form. Zero is not a member, so
    /// default(OSPFInterfaceType) has no name.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum OSPFInterfaceType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Broadcast = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PointToPoint = 3,
    }
    
    /// <summary>
    /// Not marked for data contract serialization, unlike OSPFInterfaceType. Values run from 0 to
    /// 3, so default(OSPFWizardStep) is InitializeOSPF.
    /// </summary>
    public enum OSPFWizardStep {
        
        InitializeOSPF = 0,
        
        GetAvailableVRFAndInterfaces = 1,
        
        CreateOSPF = 2,
        
        RetreiveOSPF = 3,
    }
}
