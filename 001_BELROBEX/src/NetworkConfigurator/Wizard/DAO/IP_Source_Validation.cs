/*
 * Defines serializable records for IP ACL settings: per-port flags with their rules, and the rules
 * themselves. IpAclPort keeps addresses instead of live port objects, and IpAclRule compares by
 * content, so it can serve as a dictionary key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.AclIpXtran;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Wizard.DAO
{
    [DataContract]
    public class IpAclPort
    {
        public IpAclPort() { }
        /// <summary>
        /// Expects port and its LoadOwner to be non-null, since both addresses are read directly.
        /// </summary>
        public IpAclPort(INCPort port, bool available, bool enable, List<IpAclRule> rules = null)
        {
            PortAddress = port.Address;
            LoadOwner = port.LoadOwner.Address;
            IpAclAvailable = available;
            EnableIpAcl = enable;
            // A null or empty argument gives a fresh empty list, so Rules is not null after this
            // constructor. A non-empty list is stored as is, not copied, so later changes the
            // caller makes to it show up here.
            if (rules == null || rules.Any() == false)
            {
                Rules = new List<IpAclRule>();
            }
            else
            {
                Rules = rules;
            }
        }

        [DataMember]
        public Address PortAddress { get; set; }

        [DataMember]
        public Address LoadOwner { get; set; }

        [DataMember]
        public bool IpAclAvailable { get; set; }

        [DataMember]
        public bool EnableIpAcl { get; set; }

        [DataMember]
        public List<IpAclRule> Rules { get; set; }
    }

    [DataContract]
    public class IpAclRule
    {
        public IpAclRule() { }
        /// <summary>
        /// Without explicit arguments the rule uses IPACL.Filter.Permit and priority 4, and ID
        /// stays 0 until set.
        /// </summary>
        public IpAclRule(string source, string dest, IPACL.Filter filter = IPACL.Filter.Permit, int priority = 4)
        {
            SourceNetworkAddress = source;
            DestinationNetworkAddress = dest;
            Filter = filter;
            Priority = priority;
        }

        [DataMember]
        public string SourceNetworkAddress { get; set; }

        [DataMember]
        public string DestinationNetworkAddress { get; set; }

        [DataMember]
        public IPACL.Filter Filter { get; set; }

        [DataMember]
        public int Priority { get; set; }

        [DataMember]
        public int ID { get; set; }

        /// <summary>
        /// ID is serialized but neither compared here nor hashed below. Two rules with the same
        /// addresses, filter and priority are therefore the same dictionary key, whatever their
        /// IDs.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is IpAclRule && string.Equals(SourceNetworkAddress, ((IpAclRule)obj).SourceNetworkAddress) && string.Equals(DestinationNetworkAddress, ((IpAclRule)obj).DestinationNetworkAddress) && Filter == ((IpAclRule)obj).Filter && Priority == ((IpAclRule)obj).Priority;
        }

        protected bool Equals(IpAclRule other)
        {
            return string.Equals(SourceNetworkAddress, other.SourceNetworkAddress) && string.Equals(DestinationNetworkAddress, other.DestinationNetworkAddress) && Filter == other.Filter && Priority == other.Priority;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (SourceNetworkAddress != null ? SourceNetworkAddress.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DestinationNetworkAddress != null ? DestinationNetworkAddress.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)Filter;
                hashCode = (hashCode * 397) ^ Priority;
                return hashCode;
            }
        }
    }
}
