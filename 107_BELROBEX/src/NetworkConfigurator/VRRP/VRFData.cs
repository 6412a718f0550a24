/*
 * Describes one VRF for the VRRP wizard: its address, owner, VLANs and router ports, whether it
 * can be used in VRRP and, if not, a MethodResult giving the reason. Both Add methods create their
 * list on first use, so items can be added even when deserialization or an assignment has left a
 * list null.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.VRRP {
    [DataContract]
    public class VRFData {
        [DataMember]
        public Address VRFAddress { get; set; }
        [DataMember]
        public Address VRFOwner { get; set; }
        [DataMember]
        public List<VRFVirtualLan> Vlans { get; set; } = new List<VRFVirtualLan>();
        /// <summary>
        /// Unlike Vlans, RouterPorts starts null and is created only by AddRouterPortToList or by
        /// an assignment.
        /// </summary>
        [DataMember]
        public List<VRFPort> RouterPorts { get; set; }
        [DataMember]
        public bool CanBeUsedInVRRP { get; set; }
        [DataMember]
        public MethodResult VRFUnuseableReason { get; set; }


        public VRFData(Address vrfAddress) {
            this.VRFAddress = vrfAddress;
        }
        public VRFData() {
        }
        public void AddRouterPortToList(VRFPort vrfPort)
        {
            if (this.RouterPorts == null)
            {
                this.RouterPorts = new List<VRFPort>();
            }
            this.RouterPorts.Add(vrfPort);
        }
        public void AddVlanToList(VRFVirtualLan vrfVirtualLan)
        {
            if(this.Vlans == null)
            {
                this.Vlans = new List<VRFVirtualLan>();
            }
            this.Vlans.Add(vrfVirtualLan);
        }
    }
}
