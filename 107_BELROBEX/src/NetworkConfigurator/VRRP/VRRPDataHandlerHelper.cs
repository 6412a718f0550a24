/*
 * Builds the lookup data the VRRP wizard shows: the VRFs on VRRP-capable cards with their VLANs
 * and router ports, whether each VRF and VLAN can still take a VRRP group, the IP addresses per
 * VRF interface, and the VRRP ids that every card behind the selected interfaces can still use.
 * Both public loaders write their results straight into the data handler. The availability checks
 * leave out the group at the data handler's CreatedProtocol, so a group being modified neither
 * counts against its own limits nor blocks its own VLANs.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.VRRP
{
    public class VRRPDataHandlerHelper
    {
        /// <summary>
        /// Load the list of VRFs and their VLANs and Ports
        /// </summary>
        /// <param name="wizardDataHandler">The data handler</param>
        /// <param name="nc">The NC</param>
        public static void LoadVRFAndConnectedInterfaceData(
            IVRRPDataHandler wizardDataHandler, INetworkConfigurator nc)
        {
            // Passes no group address; the availability checks below still read the data handler's
            // CreatedProtocol.
            LoadVRFAndConnectedInterfaceData(wizardDataHandler, nc, null);
        }

        /// <summary>
        /// Load the list of available VRRP ids that don't create conflicts
        /// </summary>
        /// <param name="wizardDataHandler">The data handler</param>
        /// <param name="nc">The NC</param>
        public static void LoadAvailableVRRPIds(
            IVRRPDataHandler wizardDataHandler, INetworkConfigurator nc)
        {
            // Starts from ids 1 to 254, since Range(1, 254) ends at 254, and narrows them to the
            // ids that every relevant card reports as available.
            List<int> availableIds = Enumerable.Range(
                1,
                254)
                .ToList();

            // Each selection carries its VRF's address in ProtocolAddress; Distinct keeps a VRF
            // chosen through several interfaces from being looked up more than once.
            List<Address> selectedCards = wizardDataHandler.SelectedInterfaces
                .Select(d => d.ProtocolAddress).Distinct().ToList();
            List<IVRRPEnabledElement> selectedElements = new List<IVRRPEnabledElement>();

            foreach (Address selectedCardAddress in selectedCards)
            {
                // The VRF's LoadOwner is the card whose id list counts; an owner that is not an
                // IVRRPEnabledElement adds no restriction.
                IVirtualRouter vrf = nc.FindElement<IVirtualRouter>(selectedCardAddress);
                IVRRPEnabledElement element = vrf.LoadOwner as IVRRPEnabledElement;

                if (element != null)
                {
                    selectedElements.AddIfNotInList(element);
                }
            }

            foreach (IVRRPEnabledElement element in selectedElements)
            {
                // For example, if card A offers {1, 2, 5} and card B offers {2, 5, 7}, then 2 and
                // 5 remain after both passes. With no selected cards, all 254 ids remain.
                availableIds = availableIds.Intersect(element.AvailableVRRPIds).ToList();
            }

            wizardDataHandler.AvailableVRRPIds = availableIds;

            // In modify mode the group's current id is appended after the intersection, so it is
            // offered even when a card does not list it as available.
            if (wizardDataHandler.IsModifying)
            {
                wizardDataHandler.AvailableVRRPIds.Add(wizardDataHandler.VRRPId);
            }
        }

        /// <summary>
        /// Load the list of VRFs and their VLANs and Ports
        /// </summary>
        /// <param name="wizardDataHandler">The data handler to load data into</param>
        /// <param name="nc">The NC with the VRFs</param>
        /// <param name="createdProtocol">The address of the VRRP to load</param>
        public static void LoadVRFAndConnectedInterfaceData(
            IVRRPDataHandler wizardDataHandler, INetworkConfigurator nc, Address createdProtocol)
        {
            // Scans every VRRP-capable card and each VirtualRouter among its enabled protocols,
            // creating one VRFData per VRF found.
            var VRFs = new List<VRFData>();

            IEnumerable<IVRRPEnabledElement> cards = nc.GetElements<IVRRPEnabledElement>();
            foreach (IVRRPEnabledElement node in cards)
            {
                IEnumerable<INCProtocol> protocols = node.GetAllEnabledProtocols();
                foreach (INCProtocol protocol in protocols)
                {
                    // Matches the concrete VirtualRouter type, whose VLAN and router-port IP maps
                    // are read below.
                    if (protocol is VirtualRouter)
                    {
                        VirtualRouter vrf = protocol as VirtualRouter;
                        var existingVrfData = new VRFData(vrf.Address);
                        existingVrfData.VRFOwner = vrf.LoadOwner.Address;

                        foreach (KeyValuePair<IVrfEnabledInterface, string> pair in vrf.VlanIPAddresses)
                        {
                            // A VLAN is flagged as unusable when another VRRP group on this VRF
                            // already has a detail for it.
                            bool canVlanBeConfigured = CanVlanBeUsedInVRRP(
                                vrf,
                                wizardDataHandler.CreatedProtocol,
                                pair.Key.Address);

                            existingVrfData.AddVlanToList(new VRFVirtualLan(
                                pair.Key.Address, pair.Value, canVlanBeConfigured));
                        }

                        foreach (KeyValuePair<IVrfPort, string> pair in vrf.RouterPortIPAddresses)
                        {
                            // A router port is listed once per connection; each entry pairs the
                            // port's address and IP with that connection's address.
                            foreach (IConnection connection in pair.Key.Connections)
                            {
                                existingVrfData.AddRouterPortToList(new VRFPort(
                                    pair.Key.Address, pair.Value, connection.Address));
                            }
                        }

                        // A fresh MethodResult for each VRF collects the reason that VRF is
                        // unusable, separate from the wizard's own result.
                        MethodResult vrfUnuseableResult = new MethodResult();
                        existingVrfData.CanBeUsedInVRRP =
                            CanVRFBeUsedInVRRP(nc, vrf, wizardDataHandler.CreatedProtocol, ref vrfUnuseableResult);

                        existingVrfData.VRFUnuseableReason = vrfUnuseableResult;

                        VRFs.Add(existingVrfData);
                    }
                }
            }

            wizardDataHandler.VRFs = VRFs;
            wizardDataHandler.InterfacesIpAddresses = GetAllVRFInterfacesIpAddresses(nc);
        }

        /// <summary>
        /// Returns false and adds an error to result when the VRF or its owning card has no room
        /// for another VRRP group; an owner that isn't an IVRRPEnabledElement imposes no limit.
        /// </summary>
        private static bool CanVRFBeUsedInVRRP(
            INetworkConfigurator nc,
            VirtualRouter vrf,
            Address vrrpAddress,
            ref MethodResult result)
        {
            IVRRPEnabledElement element = vrf.LoadOwner as IVRRPEnabledElement;

            if (element != null)
            {
                // Counts the groups on this VRF other than the one being edited. With a per-VRF
                // limit of 4 and four other groups present, the VRF is unusable; if the group
                // being edited is one of those four, only three are counted and the VRF stays
                // usable.
                if (vrf.GetEnabledProtocols<IVRRP>().Where(
                    p => !p.Address.Equals(vrrpAddress)).Count() >= element.MaxNumberVRRPInstancesPerVRF)
                {
                    result.AddErrorCode(new NCMethodResult(
                        NCErrorCode.vrrpMaxNumberVRRPGroupsPerL3VRFReached,
                        element.MaxNumberVRRPInstancesPerVRF,
                        vrf.Address));

                    return false;
                }

                // Applies the same test card-wide against MaxNumberVRRPInstances. The per-VRF test
                // runs first, so when both limits are reached only the per-VRF error is reported.
                if (element.GetEnabledProtocols<IVRRP>().Where(
                    p => !p.Address.Equals(vrrpAddress)).Count() >= element.MaxNumberVRRPInstances)
                {
                    result.AddErrorCode(new NCMethodResult(
                        NCErrorCode.vrrpMaxNumberVRRPGroupsPerL3Reached,
                        element.MaxNumberVRRPInstances,
                        element.Address));

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false when any VRRP group on this VRF, other than the one being edited, already
        /// has a detail whose address is this VLAN.
        /// </summary>
        private static bool CanVlanBeUsedInVRRP(
            VirtualRouter vrf,
            Address vrrpAddress,
            Address vlanAddress)
        {
            IEnumerable<IVRRP> protocols = vrf.GetEnabledProtocols<IVRRP>()
                .Where(p => !p.Address.Equals(vrrpAddress));

            foreach (IVRRP vrrp in protocols)
            {
                if (vrrp.VRRPDetails.Any(a => a.Address.Equals(vlanAddress)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Maps each VLAN, router port and connection address across all VRFs in the configurator
        /// to the IP addresses configured on it.
        /// </summary>
        private static Dictionary<Address, InterfaceIpAdressList> GetAllVRFInterfacesIpAddresses(
            INetworkConfigurator nc)
        {
            var vrfInterfacesIps = new Dictionary<Address, InterfaceIpAdressList>();

            // Initiate the list
            IEnumerable<INCProtocol> vrfs = nc.ProtocolList.Where(
                protocol => protocol.ProtocolType == VirtualRouter.ProtocolTypeName);
            // The first pass only creates keys. The second pass walks every key, including VLANs
            // of other VRFs, so all keys must exist before any IPs are added. Adding keys while
            // that loop enumerates the dictionary would throw.
            foreach (INCProtocol vrfGeneral in vrfs)
            {
                var vrf = vrfGeneral as VirtualRouter;
                foreach (IVrfEnabledInterface vlan in vrf.VlanList)
                {
                    if (!vrfInterfacesIps.ContainsKey(vlan.Address))
                    {
                        vrfInterfacesIps.Add(vlan.Address, new InterfaceIpAdressList());
                    }
                }

                foreach (IVrfPort port in vrf.RouterPorts)
                {
                    foreach (IConnection connection in port.Connections)
                    {
                        if (!vrfInterfacesIps.ContainsKey(connection.Address))
                        {
                            vrfInterfacesIps.Add(connection.Address, new InterfaceIpAdressList());
                        }
                    }

                    if (!vrfInterfacesIps.ContainsKey(port.Address))
                    {
                        vrfInterfacesIps.Add(port.Address, new InterfaceIpAdressList());
                    }
                }
            }

            // Populate the list, in this way we can populate all of its keys
            foreach (INCProtocol vrfGeneral in vrfs)
            {
                var vrf = vrfGeneral as VirtualRouter;
                foreach (IVrfEnabledInterface vlan in vrf.VlanList)
                {
                    vrfInterfacesIps[vlan.Address].AddIpAddress(vrf.VlanIPAddresses[vlan]);
                }

                foreach (IVrfPort port in vrf.RouterPorts)
                {
                    foreach (IConnection connection in port.Connections)
                    {
                        // A router port's IP goes to each of its connections and, below, to every
                        // VLAN port attached to that connection. For example, port P with IP x
                        // over connection C, which includes VLAN V, puts x under both C and V.
                        vrfInterfacesIps[connection.Address].AddIpAddress(vrf.RouterPortIPAddresses[port]);

                        // Place the IP of the router port in each vlan that the connection is connected to
                        foreach (KeyValuePair<Address, InterfaceIpAdressList> keyValuePair in vrfInterfacesIps)
                        {
                            // Only service addresses are resolved as ports and checked for
                            // membership in the connection's port list.
                            if (keyValuePair.Key.AddressType == AddressType.ServiceAddress)
                            {
                                INCPort possibleVlan = nc.FindElement<INCPort>(keyValuePair.Key);

                                if (connection.PortList.Contains(possibleVlan))
                                {
                                    keyValuePair.Value.AddIpAddress(vrf.RouterPortIPAddresses[port]);
                                }
                            }
                        }
                    }
                }
            }

            return vrfInterfacesIps;
        }
    }
}
