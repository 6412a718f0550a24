/*
 * Decides whether ports and services can carry IP ACL rules, and holds the rule records used to
 * create or change an ACL. The service check passes as soon as one inserted port passes the port
 * check, and FindRuleForPort ties a port to its rule by address.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.AclIpXtran
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// A service with no inserted ports gives false.
        /// </summary>
        public static bool CanBeUsedForIpAcl(this IService service)
        {
            var success = false;
            foreach (var port in service.InsertedPorts)
            {
                if (port.CanBeUsedForIpAcl())
                {
                    success = true;
                    break;
                }
            }

            return success;
        }

        public static bool CanBeUsedForIpAcl(this INCPort port)
        {
            var success = false;
            var portT = port as IIpAclPort;
            var elementNcT = port.LoadOwner as IIpAclEnabledElement;
            // The port must implement IIpAclPort, its LoadOwner must implement
            // IIpAclEnabledElement, it must belong to at least one service, and it must have no
            // connections.
            if ((portT != null) && (elementNcT != null) && (port.Services.Count > 0) && (port.Connections.Count == 0))
            {
                success = true;
            }

            return success;
        }

        public static IpAclRuleHelper FindRuleForPort(this List<IpAclRuleHelper> list, INCPort port)
        {
            IpAclRuleHelper foundRule = null;
            foreach (var ipAclRule in list)
            {
                // Compares by Address, so another INCPort instance with the same address still
                // matches; the first match wins, and null is returned when none does.
                if (ipAclRule.Port.Address.Equals(port.Address))
                {
                    foundRule = ipAclRule;
                    break;
                }
            }

            return foundRule;
        }

    }
    /// <summary>
    /// The lists in this helper and in ModifyIpAclHelper start as null until a caller assigns them.
    /// </summary>
    public class CreateIpAclHelper
    {
        public IService Service { get; set; }

        public List<IpAclRuleHelper> Rules { get; set; }

        public CreateIpAclHelper() { }
    }

    public class ModifyIpAclHelper
    {
        public IService Service { get; set; }

        public List<IpAclRuleHelper> UnchangedRules { get; set; }

        public List<IpAclRuleHelper> RulesToAdd { get; set; }

        public List<IpAclRuleHelper> RulesToDelete { get; set; }

        public List<IpAclRuleHelper> RulesToModify { get; set; }

        public ModifyIpAclHelper() { }
    }

    public class IpAclRuleHelper
    {
        public INCPort Port { get; set; }

        public string SourceAddress { get; set; }

        public string DestinationAddress { get; set; }

        public int? VlanId { get; set; }

        public IPACL.Filter Filter { get; set; }

        public int Priority { get; set; }

        public int ID { get; set; }

        /// <summary>
        /// ID is left out here and in GetHashCode, so rules with equal content but different IDs
        /// count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var castedObj = obj as IpAclRuleHelper;
            if (castedObj == null) return false;
            return Equals(Port, castedObj.Port) && string.Equals(SourceAddress, castedObj.SourceAddress) && string.Equals(DestinationAddress, castedObj.DestinationAddress) && VlanId == castedObj.VlanId && Filter == castedObj.Filter && Priority == castedObj.Priority;
        }
        protected bool Equals(IpAclRuleHelper other)
        {
            return Equals(Port, other.Port) && string.Equals(SourceAddress, other.SourceAddress) && string.Equals(DestinationAddress, other.DestinationAddress) && VlanId == other.VlanId && Filter == other.Filter && Priority == other.Priority;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next field, wrapping on overflow
                // inside unchecked; null fields add 0. With Port, both addresses and VlanId null
                // and Priority 4, the result is ((int)Filter * 397) ^ 4.
                var hashCode = (Port != null ? Port.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SourceAddress != null ? SourceAddress.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DestinationAddress != null ? DestinationAddress.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ VlanId.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)Filter;
                hashCode = (hashCode * 397) ^ Priority;
                return hashCode;
            }
        }

    }
}
