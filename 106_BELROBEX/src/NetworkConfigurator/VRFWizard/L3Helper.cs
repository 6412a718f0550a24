/*
 * Builds a layer-3 view in which every VirtualRouter protocol enabled on any loadable hardware
 * element becomes an L3Vrf keyed by its address. Each L3Vrf carries one L3Interface per VLAN with
 * an IP address and per qualifying router port. The dictionary lives in the helper, so a VRF
 * reachable from several nodes is added once. A second GetL3View call on the same helper returns
 * the same dictionary and skips VRFs already in it.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.VRFWizard.DAO;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Port;
using static BELROBEX.NCDefinitions;

namespace BELROBEX.NetworkConfigurator.VRFWizard
{
    public class L3Helper
    {
        private INetworkConfigurator networkConfigurator;
        /// <summary>
        /// Filled by GetL3View and returned by reference. It is never cleared, so its entries build
        /// up across calls on one helper.
        /// </summary>
        private Dictionary<Address, L3Vrf> vrfList = new Dictionary<Address, L3Vrf>();

        public L3Helper(INetworkConfigurator nc)
        {
            networkConfigurator = nc;
        }

        public Dictionary<Address, L3Vrf> GetL3View()
        {
            List<ILoadableElementNC> nodefc = networkConfigurator.GetAllHardwareOfType<ILoadableElementNC>();
            foreach (ILoadableElementNC node in nodefc)
            {

                List<IVirtualRouter> vrfs = node.GetEnabledProtocols<IVirtualRouter>(typeof(VirtualRouter).Name);
                foreach (IVirtualRouter vrf in vrfs)
                {
                    ProcessVRF(vrf);
                }
            }
            return vrfList;
        }

        private void ProcessVRF(IVirtualRouter vrf)
        {
            // Skipping a VRF whose address is already a key keeps Dictionary.Add in
            // CreateL3VRFForVirtualRouterAndAddToList from throwing on a duplicate key.
            if (vrfList.ContainsKey(vrf.Address))
            {
                return;
            }

            CreateL3VRFForVirtualRouterAndAddToList(vrf);
        }

        private void CreateL3VRFForVirtualRouterAndAddToList(IVirtualRouter vrf)
        {
            L3Vrf l3Vrf = new L3Vrf
            {
                Address = vrf.Address,
                Name = vrf.Name,
                LoadOwner = vrf.LoadOwner.Address
            };
            // The L3Vrf is stored before its interfaces are built; the interfaces are then added
            // to this same object.
            vrfList.Add(vrf.Address, l3Vrf);

            ProcessVlans(vrf, l3Vrf);
            ProcessVRFPorts(vrf, l3Vrf);
        }

        private void ProcessVlans(IVirtualRouter vrf, L3Vrf l3Vrf)
        {
            foreach (KeyValuePair<IVrfEnabledInterface, string> vlanIP in vrf.VlanIPAddresses)
            {
                L3InterfaceType type = L3InterfaceType.VLAN;
                // For a VLAN the cloud address is the interface's own address, unlike router
                // ports, which use their single connection's address.
                L3Interface l3Interface = new L3Interface
                {
                    InterfaceType = type,
                    Address = vlanIP.Key.Address,
                    IPAddress = vlanIP.Value,
                    CloudAddress = vlanIP.Key.Address,
   
                };
                SerializableList<ProtocolAndInterfaceAddressKey> destinationAddresses = vrf.GetDestinationVlanPorts(vlanIP.Key);
                l3Interface.DestinationAddresses = destinationAddresses;
                l3Vrf.AddInterface(l3Interface);
            }
        }

        private void ProcessVRFPorts(IVirtualRouter vrf, L3Vrf l3Vrf)
        {
            foreach (KeyValuePair<IVrfPort, string> portIP in vrf.RouterPortIPAddresses)
            {
                L3InterfaceType type;
                // Only ports with exactly one connection, or virtual front ports, become
                // interfaces. A port with no connection or several that is not a virtual front
                // port is left out of the view. A virtual front port with one connection takes
                // this branch, so it becomes PortInElan or SLAN, not VirtualPort.
                if (portIP.Key.Connections.Count == 1)
                {
                    // Example: a single connection of type ExternalLan gives PortInElan; any other
                    // connection type gives SLAN.
                    if (portIP.Key.Connections[0].ConnectionType == ConnectionTypes.ExternalLan)
                    {
                        type = L3InterfaceType.PortInElan;
                    }
                    else
                    {
                        type = L3InterfaceType.SLAN;
                    }
                    L3Interface l3Interface = new L3Interface
                    {
                        InterfaceType = type,
                        Address = portIP.Key.Address,
                        IPAddress = portIP.Value,
                        CloudAddress = portIP.Key.Connections[0].Address
                    };
                    SerializableList<ProtocolAndInterfaceAddressKey> destinationAddresses = vrf.GetDestinationRouterPorts(portIP.Key);
                    l3Interface.DestinationAddresses = destinationAddresses;
                    l3Vrf.AddInterface(l3Interface);
                }
                else if (portIP.Key is IVirtualFrontPort)
                {
                    type = L3InterfaceType.VirtualPort;
                    {
                        // Virtual ports get a null cloud address, so consumers of the view have to
                        // allow for null there.
                        L3Interface l3Port = new L3Interface
                        {
                            InterfaceType = type,
                            Address = portIP.Key.Address,
                            IPAddress = portIP.Value,
                            CloudAddress = null
                        };
                        SerializableList<ProtocolAndInterfaceAddressKey> destinationAddresses = vrf.GetDestinationRouterPorts(portIP.Key);
                        l3Port.DestinationAddresses = destinationAddresses;
                        l3Vrf.AddInterface(l3Port);
                    }
                }
            }

        }

    }
}
