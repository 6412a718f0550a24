/*
 * Typed access layer for the VRF wizard. VrfDataHandler wraps a WCFWizardData that must be a
 * VrfWizardData and exposes its fields as properties, so wizard steps read and write the
 * serialized data through one object. Most properties pass straight through to the underlying
 * data. Port selections are kept as a list of VRFPort entries, and the router-port dictionaries
 * are rebuilt from that list on each read. The current step is stored as an int in the base data
 * and mapped to the VrfWizardStep enum.
 */
using System;
using System.Collections.Generic;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.VRF;

namespace BELROBEX.NetworkConfigurator.VRFWizard
{
    public class VrfDataHandler : WizardDataHandler, IVrfDataHandler
    {
        /// <summary>
        /// Values are stored by their int position through WizardStep. Inserting or reordering
        /// members changes how stored step numbers are read, so new steps belong at the end.
        /// </summary>
        public enum VrfWizardStep
        {
            retrieveCurrentConfiguration,
            createVrfInstance,
            getAvailableOwners,
            getAvailableVLANs,
            getAvailableRouterPorts,
            modifyVrfInstance,
            GetL3View,
            CheckRouterName,
            CheckIpAddresses,
            CheckRouterPortsAndVlansSelection,
            RetrieveRoutingRules,
            RetrieveVrfWithTableIndexes,
            GetProtocolIPAddressesForService,
            ModifyServiceIP


        }
        public VrfDataHandler() { }

        public VrfDataHandler(string wizardType) : base(wizardType) { }

        public VrfDataHandler(WCFWizardData data) : base(data) { }

        /// <summary>
        /// Makes a VrfWizardData, the only type that CastedWizardData and LoadWizardData accept.
        /// </summary>
        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new VrfWizardData(type);
        }

        public override void LoadWizardData(WCFWizardData wizardData)
        {
            // Both checks run before base.LoadWizardData, so a null or foreign data object is
            // rejected with an exception and never reaches the base.
            if (wizardData == null)
                throw new Exception("WizardData is null!");
            if (!(wizardData is VrfWizardData))
                throw new Exception("Invalid WizardData object. Wrong type.");

            base.LoadWizardData(wizardData);
        }

        #region VrfWizardData Access Properties

        /// <summary>
        /// Yields null when WizardData is not a VrfWizardData; every property below would then
        /// throw NullReferenceException on access.
        /// </summary>
        private VrfWizardData CastedWizardData { get { return WizardData as VrfWizardData; } }

        /// <summary>
        /// Hides the base WizardStep. The value lives as an int in WizardData.WizardStep, so the
        /// casts map 6 to GetL3View and GetL3View back to 6. No range check is made, so an int
        /// beyond the last member casts without error.
        /// </summary>
        public new VrfWizardStep WizardStep
        {
            get { return (VrfWizardStep)base.WizardData.WizardStep; }
            set { base.WizardData.WizardStep = (int)value; }
        }

        public override Address ResultingAddress
        {
            // The wizard's result is the instance address in CreatedVRFInstance, whether the
            // instance was created or modified.
            get { return CreatedVRFInstance; }
        }

        public override string FinishedReport
        {
            // With a null CreatedVRFInstance this yields just the fixed prefix, since string
            // concatenation treats null as empty.
            get { return "created or modified VRF Instance: " + ResultingAddress; }
        }

        public Address CreatedVRFInstance
        {
            get { return CastedWizardData.CreatedVRFInstance; }
            set { CastedWizardData.CreatedVRFInstance = value; }
        }

        public string InstanceName
        {
            get { return CastedWizardData.InstanceName; }
            set { CastedWizardData.InstanceName = value; }
        }

        public bool IPRedirects
        {
            get { return CastedWizardData.IPRedirects; }
            set { CastedWizardData.IPRedirects = value; }
        }

        public bool IPUnreachables
        {
            get { return CastedWizardData.IPUnreachables; }
            set { CastedWizardData.IPUnreachables = value; }
        }

        public bool IPMaskReply
        {
            get { return CastedWizardData.IPMaskReply; }
            set { CastedWizardData.IPMaskReply = value; }
        }

        public bool IPEchoReply
        {
            get { return CastedWizardData.IPEchoReply; }
            set { CastedWizardData.IPEchoReply = value; }
        }

        public int IPDefaultTTL
        {
            get { return CastedWizardData.IPDefaultTTL; }
            set { CastedWizardData.IPDefaultTTL = value; }
        }

        public int ARPTimeout
        {
            get { return CastedWizardData.ARPTimeout; }
            set { CastedWizardData.ARPTimeout = value; }
        }

        public int ARPRetries
        {
            get { return CastedWizardData.ARPRetries; }
            set { CastedWizardData.ARPRetries = value; }
        }

        public List<Address> ProtocolsThatNeedWarning
        {
            get { return CastedWizardData.ProtocolsThatNeedWarning; }
            set { CastedWizardData.ProtocolsThatNeedWarning = value; }
        }

        public Address SelectedOwner
        {
            get { return CastedWizardData.SelectedOwner; }
            set { CastedWizardData.SelectedOwner = value; }
        }

        public List<Address> AvailableNodes
        {
            // Returns a new list of the AvailableForVRF keys on each read; changing it does not
            // change the dictionary.
            get { return new List<Address>(CastedWizardData.AvailableForVRF.Keys); }
        }

        public Dictionary<Address, MethodResult> AvailableForVRF
        {
            get { return CastedWizardData.AvailableForVRF; }
            set { CastedWizardData.AvailableForVRF = value; }
        }

        public Dictionary<Address, int> AvailableVirtualLans
        {
            get { return CastedWizardData.AvailableVirtualLans; }
            set { CastedWizardData.AvailableVirtualLans = value; }
        }
        public void InsertVirtualLan(Address vlan)
        {
            InsertVirtualLan(vlan, "");
        }
        /// <summary>
        /// Does nothing if the VLAN is already present, so an existing IP address is kept.
        /// SetVirtualLanIPAddress is the way to change it.
        /// </summary>
        public void InsertVirtualLan(Address vlan, string ipAddress)
        {
            if (!CastedWizardData.VirtualLanSettings.ContainsKey(vlan))
                CastedWizardData.VirtualLanSettings.Add(vlan, ipAddress);
        }

        public void RemoveVirtualLan(Address vlan)
        {
            // An absent VLAN is ignored, because Dictionary.Remove just returns false.
            CastedWizardData.VirtualLanSettings.Remove(vlan);
        }

        public void SetVirtualLanIPAddress(Address vlan, string ipAddress)
        {
            // The indexer adds the VLAN if it is missing, so unlike InsertVirtualLan this also
            // inserts.
            CastedWizardData.VirtualLanSettings[vlan] = ipAddress;
        }

        public Dictionary<Address, string> VirtualLanSettings
        {
            get { return CastedWizardData.VirtualLanSettings; }
            set { CastedWizardData.VirtualLanSettings = value; }
        }

        public List<Address> InsertedVirtualLans
        {
            // Snapshot of the VLAN keys at the time of the call.
            get { return new List<Address>(VirtualLanSettings.Keys); }
        }

        public Dictionary<Address, Address> AvailableRouterPorts
        {
            get { return CastedWizardData.AvailableRouterPorts; }
            set { CastedWizardData.AvailableRouterPorts = value; }
        }

        public List<VRFPort> PortData
        {
            get { return CastedWizardData.PortData; }
            set { CastedWizardData.PortData = value; }    
        }

        public Dictionary<Address, L3Vrf> L3View
        {
            get { return CastedWizardData.L3View; }
            set { CastedWizardData.L3View = value; }
        }

        /// <summary>
        /// Linear search by Address.Equals that returns the first match or null. InsertPort uses
        /// the null result as its "not yet inserted" test.
        /// </summary>
        private VRFPort GetPortData(Address port)
        {
            VRFPort res = null;
            foreach (VRFPort val in PortData)
            {
                if (val.PortAddress.Equals(port))
                {
                    res = val;
                    break;
                }
            }
            return res;
        }

        public override void InsertPort(Address portAddress)
        {
            // The cast leaves a non-null address unchanged, so this only filters out a null port
            // before delegating with an empty IP address.
            Address port = portAddress as Address;
            if (port != null)
            {
                InsertPort(port, "");
            }
        }

        public void InsertPort(Address port, string ipAddress)
        {
            // Inserting an existing port is a no-op that keeps its IP address. This also keeps
            // PortAddress unique, which RouterPortSettings relies on because Dictionary.Add throws
            // on a duplicate key.
            if (GetPortData(port) == null)
            {
                List<VRFPort> tmp = PortData;
                VRFPort new_port = new VRFPort();
                new_port.PortAddress = port;
                new_port.IPAddress = ipAddress;
                tmp.Add(new_port);
                // The setter stores the list back into CastedWizardData.PortData, the same list
                // object the getter returned and Add changed.
                PortData = tmp;
            }
        }

        public override void RemovePort(Address portAddress)
        {
            // Removes only the first entry whose PortAddress equals the argument; an unknown port
            // leaves PortData untouched.
            List<VRFPort> tmp = PortData;
            VRFPort rem = null;
            foreach (VRFPort val in tmp)
            {
                if (val.PortAddress.Equals(portAddress))
                {
                    rem = val;
                    break;
                }
            }
            if (rem != null)
            {
                tmp.Remove(rem);
                PortData = tmp;
            }
        }

        public void SetPortIPAddress(Address port, string ipAddress)
        {
            List<VRFPort> tmp = PortData;
            VRFPort target = null;


            foreach (VRFPort val in tmp)
            {
                if (val.PortAddress.Equals(port))
                {
                    target = val;
                    break;
                }
            }
            // An unknown port is ignored, so this cannot add a port; InsertPort has to come first.
            if (target != null)
            {
                target.IPAddress = ipAddress;
                PortData = tmp;
            }
        }

        public Dictionary<Address, string> RouterPortSettings
        {
            get
            {
                // Rebuilt from PortData on every read, so edits to the returned dictionary do not
                // reach the wizard data.
                Dictionary<Address, string> res = new Dictionary<Address, string>();
                foreach (VRFPort val in PortData)
                {
                    res.Add(val.PortAddress, val.IPAddress);
                }
                return res;
            }
        }

        public List<Address> InsertedRouterPorts
        {
            get { return new List<Address>(this.RouterPortSettings.Keys); }
        }

        public Dictionary<Address, Address> RouterPortExternalLans
        {
            get
            {
                // Maps each inserted port to its ExternalLanAddress, built from PortData in the
                // same way as RouterPortSettings.
                Dictionary<Address, Address> res = new Dictionary<Address, Address>();
                foreach (VRFPort val in PortData)
                {
                    res.Add(val.PortAddress, val.ExternalLanAddress);
                }
                return res;
            }
        }

        public override List<Address> InsertedPorts
        {
            // The base handler's generic port list is answered with the router ports held in
            // PortData.
            get { return InsertedRouterPorts; }
        }
        #endregion
        #region check methods
        public static void CheckIpAddressAndSubnetMask(string ipAddress, ref MethodResult result)
        {
            // These two exact values are accepted without parsing and leave result untouched. Any
            // other string is parsed by IPAddressHelper.FromString, which receives result by
            // reference.
            if (ipAddress != ".../" && ipAddress != "")
            {
                BELROBEX.Common.IPAddressHelper.FromString(ipAddress, ref result);
            }
        }
        #endregion

        public Dictionary<string, string> AffectedProtocols
        {
            get
            {
                return CastedWizardData.AffectedProtocols;
            }
            set
            {
                CastedWizardData.AffectedProtocols = value;
            }
        }

        public List<RoutingRule> RetrievedRoutingRules
        {
            get
            {
                return CastedWizardData.RetrievedRoutingRules;
            }
            set
            {
                CastedWizardData.RetrievedRoutingRules = value;
            }

        }

        public int VRFId
        {
            get
            {
                return CastedWizardData.VRFId;
            }
            set
            {
                CastedWizardData.VRFId = value;
            }
        }

        public Dictionary<string, string> TableIndexes
        {
            get
            {
                return CastedWizardData.TableIndexes;
            }
            set
            {
                CastedWizardData.TableIndexes = value;
            }
        }
        public Address SelectedService
        {
            get
            {

                return CastedWizardData.SelectedService;
            }
            set
            {
                CastedWizardData.SelectedService = value;
            }
        }
        public Dictionary<Address, string> DependentProtocolsForService
        {
            get
            {

                return CastedWizardData.DependentProtocolsForService;
            }
            set
            {
                CastedWizardData.DependentProtocolsForService = value;
            }
        }

    }
}
