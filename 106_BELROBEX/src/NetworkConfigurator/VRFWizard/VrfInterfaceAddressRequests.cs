/*
 * Plain request objects used when VRF interface IP addresses are checked or changed, plus
 * extension methods that answer VRF questions about ports, VLAN interfaces and owning elements.
 * The request classes only carry data behind their interfaces. The extension methods look up the
 * VirtualRouter protocols enabled on the given object by VirtualRouter.ProtocolTypeName and derive
 * availability, instance lookups or network addresses from that list.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.VRFWizard
{
    public class DoesInterfaceIpAddressModificationInterfereWithOtherProtocols : IDoesInterfaceIpAddressModificationInterfereWithOtherProtocols
    {
        public List<string> IpAddresses
        {
            get;
            set;
        }

        public List<Address> Protocols
        {
            get;
            set;
        }
    }

    public class DoesInterfaceIpAddressConflictsWithOtherProtocol : IDoesInterfaceIpAddressConflictsWithOtherProtocol
    {
        public Address VrfAddress
        {
            get;
            set;
        }
        public string IpAddress
        {
            get;
            set;
        }
        public INCPort Port
        {
            get;
            set;
        }
        public IVrfEnabledInterface Vlan
        {
            get;
            set;
        }
        public Address Interface
        {
            get;
            set;
        }
        public bool IsConflicted
        {
            get;
            set;
        }
    }

    public class ModifyProtocolIPAddressesForService : IModifyProtocolIPAddressesForService
    {
        /// <summary>
        /// Both properties start non-null, as an empty Address and an empty dictionary, so a fresh
        /// request can be filled in directly.
        /// </summary>
        public Address ServiceAddress { get; set; } = new Address();
        public Dictionary<Address, string> DependentProtocols { get; set; } = new Dictionary<Address, string>();
    }

    /// <summary>
    /// Same shape as ModifyProtocolIPAddressesForService, with the same non-null defaults.
    /// </summary>
    public class GetProtocolIPAddressesForService : IGetProtocolIPAddressesForService
    {
        public Address ServiceAddress { get; set; } = new Address();
        public Dictionary<Address, string> DependentProtocols { get; set; } = new Dictionary<Address, string>();
    }

    public class DoesVRFInterfaceRemoveAffectOtherProtocols : IDoesVRFInterfaceRemoveAffectOtherProtocols
    {
        /// <summary>
        /// Unlike the service requests, these properties start null until set.
        /// </summary>
        public IElementNc VrfInstance { get; set; }
        public List<IElementNc> Interfaces { get; set; }

        public Dictionary<string, string> AffectedProtocols { get; set; }
    }

    #region ExtensionMethods
    public static class ExtensionMethods
    {
        /// <summary>
        /// Checks run in order: any service on the port, then any connected service, then
        /// membership in a VRF. The first hit makes the port unavailable, so a port counts as free
        /// only when all three come up empty.
        /// </summary>
        public static bool IsAvailableForVRF(this IVrfPort port, IVRFEnabledElement owner)
        {
            bool result = true;
            if (port.Services.Count > 0)
            {
                result = false;
            }
            else if (port.GetAllConnectedServices().Count > 0)
            {
                result = false;
            }
            else if (port.GetVrfInstance() != null)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns the first enabled VirtualRouter protocol of the port, or null when there is
        /// none; any further ones are not examined.
        /// </summary>
        public static IVirtualRouter GetVrfInstance(this IVrfPort port)
        {
            IVirtualRouter result = null;
            List<IVirtualRouter> protos = port.GetEnabledProtocols<IVirtualRouter>(VirtualRouter.ProtocolTypeName);
            if (protos.Count > 0)
            {
                result = protos[0];
            }
            return result;
        }

        public static bool IsAvailableForVRFInOwner(this IVrfEnabledInterface virtLan, IVRFEnabledElement owner)
        {
            // Available means that no VirtualRouter on this interface has the given owner; VRFs of
            // other owners do not count.
            return GetVrfInstanceInOwner(virtLan, owner) == null;
        }

        public static IVirtualRouter GetVrfInstanceInOwner(this IVrfEnabledInterface vlan, IVRFEnabledElement owner)
        {
            IVirtualRouter result = null;
            List<IVirtualRouter> protos = vlan.GetEnabledProtocols<IVirtualRouter>(VirtualRouter.ProtocolTypeName);
            foreach (IVirtualRouter proto in protos)
            {
                // Compares by reference, as == does on interface types. If several protocols
                // match, the last one is returned.
                if (proto.LoadOwner == owner)
                {
                    result = proto;
                }
            }
            return result;
        }

        public static List<IVirtualRouter> GetVrfInstancesForVlan(this IVrfEnabledInterface vlan)
        {
            List<IVirtualRouter> protos = vlan.GetEnabledProtocols<IVirtualRouter>(VirtualRouter.ProtocolTypeName);
            List<IVirtualRouter> result = new List<IVirtualRouter>();
            foreach (IVirtualRouter proto in protos)
            {
                // Keeps only VRFs whose VlanList actually contains this interface, so a router
                // that is enabled on it but does not list it is left out.
                if (proto.VlanList.Contains(vlan))
                {
                    result.Add(proto);
                }
            }
            return result;

        }

        public static List<IVirtualRouter> GetVrfInstances(this IVRFEnabledElement owner)
        {
            return owner.GetEnabledProtocols<IVirtualRouter>(VirtualRouter.ProtocolTypeName);

        }

        public static IVirtualRouter GetDefaultVrfInstance(this IVRFEnabledElement owner)
        {
            // Returns the first enabled VirtualRouter or null, because the loop exits on its first
            // pass.
            List<IVirtualRouter> vrfList = owner.GetEnabledProtocols<IVirtualRouter>(VirtualRouter.ProtocolTypeName);
            foreach (IVirtualRouter vrf in vrfList)
            {
                return vrf;
            }
            return null;
        }

        public static string GetNetworkAddress(this IVrfEnabledInterface virtualLan)
        {
            string address = "";
            List<IVirtualRouter> protos = virtualLan.GetEnabledProtocols<IVirtualRouter>(VirtualRouter.ProtocolTypeName);
            // Each VRF overwrites address, so with several VRFs the last one's network address
            // wins. With none, the result is the empty string.
            foreach (IVirtualRouter vrf in protos)
            {
                // Each parse gets a fresh MethodResult that is not passed on to the caller.
                MethodResult result = MethodResult.OK;
                address = IPAddressHelper.FromString(vrf.GetIPAddress(virtualLan), ref result).GetNetworkAddressAsString();

            }
            return address;
        }

        public static string GetNetworkAddress(this IVrfPort routerPort)
        {
            string address = "";
            // Same rule for router ports: the last enabled VRF wins, and the result is the empty
            // string when there is none.
            List<IVirtualRouter> protos = routerPort.GetEnabledProtocols<IVirtualRouter>(VirtualRouter.ProtocolTypeName);
            foreach (IVirtualRouter vrf in protos)
            {
                MethodResult result = MethodResult.OK;
                address = IPAddressHelper.FromString(vrf.GetIPAddress(routerPort), ref result).GetNetworkAddressAsString();

            }
            return address;
        }

        public static bool AvailableForVRF(this IVRFEnabledElement owner)
        {
            // True when GetAvailableVrfIds returns at least one id; an empty list makes the
            // element unavailable.
            return owner.GetAvailableVrfIds().Count > 0;
        }

        public static bool HasInterfaceInSomeDefaultVRF(this IVrfEnabledInterface vlan)
        {
            // True as soon as any VirtualRouter is enabled on the interface, whatever its owner or
            // VlanList.
            if (vlan.GetEnabledProtocols<IVirtualRouter>(VirtualRouter.ProtocolTypeName).Select(s => s).Any())
            {
                return true;
            }
            return false;
        }

        public static List<Address> GetDefaultVRFAdresses(this IVrfEnabledInterface vlan)
        {
            List<Address> vrfPorts = new List<Address>();
            // Collects the address of every enabled VirtualRouter on the interface, in the order
            // GetEnabledProtocols returns them. The list is empty when there is none.
            foreach (IVirtualRouter vrf in vlan.GetEnabledProtocols<IVirtualRouter>(VirtualRouter.ProtocolTypeName).Select(s => s))
            {
                vrfPorts.Add(vrf.Address);
            }
            return vrfPorts;
        }

    }
    #endregion
}
