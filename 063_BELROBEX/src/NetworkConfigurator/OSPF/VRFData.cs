/*
 * Holds one VRF's OSPF settings as a serializable data contract: its address, router ports, VLANs,
 * router ID, redistribution and default-information flags, ABR type and a load owner address. Both
 * constructors run SetDefaults, so the two lists exist and ABRType is Standard before
 * AddRouterPortToList or AddVlanToList is called. The address-taking constructor only sets
 * VRFAddress first.
 */
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.OSPF
{
    [Serializable]
    [DataContract]
    public class VRFData
    {
        #region Constructors

        public VRFData(Address vrfAddress)
        {
            this.VRFAddress = vrfAddress;
            this.SetDefaults();
        }

        public VRFData()
        {
            this.SetDefaults();
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Assigns fresh empty lists, so a new VRFData never shares them with another instance. The
        /// flags stay false and RouterID, VRFAddress and LoadOwner stay null.
        /// </summary>
        private void SetDefaults()
        {
            this.RouterPorts = new List<VRFPort>();
            this.Vlans = new List<VRFVirtualLan>();

            this.ABRType = Wizard.ABRType.Standard;
        }
        #endregion


        #region Public functions
        /// <summary>
        /// Appends with no duplicate or null check; the same port added twice appears twice.
        /// </summary>
        public void AddRouterPortToList(VRFPort vrfPort)
        {
            this.RouterPorts.Add(vrfPort);
        }

        public void AddVlanToList(VRFVirtualLan vrfVirtualLan)
        {
            this.Vlans.Add(vrfVirtualLan);
        }
        #endregion

        #region Data members

        [DataMember]
        public Address VRFAddress { get; set; }

        [DataMember]
        public List<VRFPort> RouterPorts { get; set; }

        [DataMember]
        public List<VRFVirtualLan> Vlans { get; set; } = new List<VRFVirtualLan>();

        [DataMember]
        public string RouterID { get; set; }

        [DataMember]
        public bool DefaultInformationOriginateAlways { get; set; }

        [DataMember]
        public bool ASBRRouter { get; set; }

        [DataMember]
        public bool RedistributeConnected { get; set; }

        [DataMember]
        public bool RedistributeStatic { get; set; }

        [DataMember]
        public bool RedistributeRIP { get; set; }

        [DataMember]
        public bool RedistributeBGP { get; set; }

        [DataMember]
        public ABRType ABRType { get; set; }

        [DataMember]
        public Address LoadOwner { get; set; }

        #endregion
    }
}
