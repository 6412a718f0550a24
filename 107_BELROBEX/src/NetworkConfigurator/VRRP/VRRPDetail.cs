/*
 * Holds the VRRP settings for one node's part in a group: interval, priority, preempt flag, text
 * authentication, virtual IPv4, VRF IP and group id, plus the previous address in OldIPv4. It is a
 * data contract. Equality is by value over a subset of these members, and list and dictionary
 * lookups use it.
 */
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.VRRP
{
    [DataContract]
    public class VRRPDetail
    {
        public VRRPDetail(Address protocolAddress, Address address, string iPv4, int interval, int priority,bool preempt,string textAuthentication, string vrfIP, int groupId)
        {
            this.ProtocolAddress = protocolAddress;
            this.Address = address;
            this.Interval = interval;
            this.Preempt = preempt;
            this.TextAuthentication = textAuthentication;
            this.IPv4 = iPv4;
            this.Priority = priority;
            this.VrfIp = vrfIP;
            this.GroupId = groupId;
        }
        
        /// <summary>
        /// The remaining values take defaults: interval 1000, priority 100, preempt on, and an
        /// empty IPv4, authentication text and VRF IP.
        /// </summary>
        public VRRPDetail(Address protocolAddress, Address address, int groupId) : this(protocolAddress, address, "", 1000, 100, true, "","", groupId) { }

        public VRRPDetail()
        {
        }

        [DataMember]
        public string VrfIp { get; set; }
        [DataMember]
        public int GroupId { get; set; }
        [DataMember]
        public Address ProtocolAddress { get; set; }
        [DataMember]
        public Address Address { get; set; }
        [DataMember]
        public int Interval { get; set; }
        [DataMember]
        public bool Preempt { get; set; }
        [DataMember]
        public string TextAuthentication { get; set; }
        [DataMember]
        public string IPv4 { get; set; }
        [DataMember]
        public string OldIPv4 { get; set; }
        [DataMember]
        public int Priority { get; set; }

        /// <summary>
        /// Sums the hashes of the same seven members that Equals compares, so equal details hash
        /// alike. All of these members, including the strings, must be non-null.
        /// </summary>
        public override int GetHashCode()
        {
            return ProtocolAddress.GetHashCode() + Address.GetHashCode() + Interval.GetHashCode() + Preempt.GetHashCode() + IPv4.GetHashCode() + Priority.GetHashCode() + TextAuthentication.GetHashCode();
        }

        /// <summary>
        /// VrfIp, GroupId and OldIPv4 are ignored, so two details that differ only in those members
        /// compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            VRRPDetail detail = obj as VRRPDetail;
            if (detail == null)
                return false;
            if (this.Address.Equals(detail.Address) && 
                this.Interval.Equals(detail.Interval) && 
                this.IPv4.Equals(detail.IPv4) && 
                this.ProtocolAddress.Equals(detail.ProtocolAddress) && 
                this.Preempt.Equals(detail.Preempt) && 
                this.Priority.Equals(detail.Priority) && 
                this.TextAuthentication.Equals(detail.TextAuthentication))
                return true;
            return false;
        }
    }
}
