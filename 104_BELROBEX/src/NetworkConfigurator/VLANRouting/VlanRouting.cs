/*
 * Configures IP routing between virtual LANs: nodes and virtual LANs attach to the protocol, and
 * each node or node–VLAN pair gets protocol-dependent properties. A node carries a RoutingEnabled
 * flag and each node–VLAN pair carries an IP address string; a ConfigurationData table exposes
 * these with one row per node and one column per VLAN. SetConfigurationData writes an edited table
 * back, but only after every VLAN column and every node row pass the CheckIpAddresses validations.
 * LoadNCElement and UnloadNCElement turn a node's settings into Scenario steps built by the DDMib
 * handlers.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;

namespace BELROBEX.NetworkConfigurator.VLANRouting
{
    public class VlanRouting : NCProtocol
    {
        /// <summary>
        /// Creates a new protocol instance under the given name; failures are reported through
        /// result.
        /// </summary>
        public VlanRouting(INetworkElementContainer nc, string name, ref MethodResult result) :
            base(nc, name, ProtocolTypeName, ref result, true)
        {
        }

        public VlanRouting(INetworkElementContainer nc, string name, Guid guid) :
            base(nc, name, ProtocolTypeName, guid)
        {
        }

        /// <summary>
        /// Rebuilds an existing instance from its database id.
        /// </summary>
        public VlanRouting(INetworkElementContainer nc, int databaseId) :
            base(nc, databaseId)
        {
        }

        /// <summary>
        /// Only nodes implementing IVLANRoutingNode are taken in; any other node is silently
        /// ignored and no error is reported.
        /// </summary>
        private void AddNode(INode node)
        {
            if (node is IVLANRoutingNode)
            {
                AddProtocolDependentElement(node);
                // Several ports can carry the same virtual LAN, so the list is kept free of
                // duplicates before pairs are created.
                var vlans = new List<IVirtualLan>();
                foreach (INCPort port in node.PortList)
                    foreach (IService service in port.Services)
                    {
                        var vlan = service as IVirtualLan;
                        if (vlan != null && !vlans.Contains(vlan))
                            vlans.Add(vlan);                    
                    }               
                // A node–VLAN pair is registered only when the VLAN itself lists this node as
                // involved, so a VLAN seen on a port but not involving the node gets no IP address
                // property.
                foreach (IVirtualLan vlan in vlans)
                    if (vlan.AllInvolvedNodes.Contains(node))
                        AddProtocolDependentElement(new IElementNc[]{node,vlan});                
            }
        }

        private void RemoveNode(Node node)
        {
            // The node's own element is removed first, then every dependent element that still
            // refers to it, such as its node–VLAN pairs.
            DeleteProtocolDependentElement(node);
            foreach (IProtocolDependentElement pde in GetAllProtocolDependentElements(node))
                DeleteProtocolDependentElement(pde);
        }

        internal List<Node> NodeList
        {
            get { return GetDependentNetworkElements<Node>(AddressType.NodeAddress); }
        }

        /// <summary>
        /// Pairs the VLAN only with nodes that are already dependent on this protocol; involved
        /// nodes outside the protocol are skipped.
        /// </summary>
        private void AddVirtualLan(IVirtualLan virtualLan)
        {
            foreach (INode node in virtualLan.AllInvolvedNodes)
                if (IsDependentElement(node))
                    AddProtocolDependentElement(new IElementNc[] { node, virtualLan });
        }

        /// <summary>
        /// Removes every dependent element referring to the VLAN, which drops the IP address stored
        /// for each of its nodes.
        /// </summary>
        private void RemoveVirtualLan(IVirtualLan virtualLan)
        {
            foreach (IProtocolDependentElement pde in GetAllProtocolDependentElements(virtualLan))
                DeleteProtocolDependentElement(pde);
        }

        internal List<IVirtualLan> VirtualLanList
        {
            get { return GetDependentNetworkElements<IVirtualLan>(AddressType.ServiceAddress); }
        }

        public bool GetRoutingEnabled(INode node, ref MethodResult result)
        {
            return GetPropertyValue<bool>(node, typeof(RoutingEnabledProperty).Name, ref result);
        }

        public void SetRoutingEnabled(Node node, bool newValue, ref MethodResult result)
        {
            SetPropertyValue<bool>(node, typeof(RoutingEnabledProperty).Name, newValue, ref result);
        }

        /// <summary>
        /// Reads the IP address string stored on the node–VLAN pair; failure, for example when no
        /// such pair exists, is reported through result.
        /// </summary>
        public string GetIpAddress(INode node, IVirtualLan virtualLan, ref MethodResult result)
        {
            return GetPropertyValue<string>(new IElementNc[] { node, virtualLan }, typeof(IPAddressProperty).Name, ref result);
        }

        /// <summary>
        /// Validates one VLAN column: newValues must hold exactly one entry per node of the
        /// protocol, otherwise the whole column is rejected. Empty or null strings are skipped; the
        /// first failing entry ends the check.
        /// </summary>
        public void CheckIpAddresses(IVirtualLan virtualLan, Dictionary<Node, string> newValues, ref MethodResult result)
        {
            if (newValues.Count == NodeList.Count)
            {
                var ipAddressList = new List<IPAddress>();
                IPAddress networkAddress = null;
                IPAddress checkNetworkAddress = null;
                foreach (KeyValuePair<Node, string> keyValuePair in newValues)
                {
                    if (keyValuePair.Value != "" && keyValuePair.Value != null)
                    {
                        IPAddress ipAddress = null;
                        IPAddress mask = null;

                        //first check, whether virtual LAN exists at node
                        GetProtocolDependentElement(new Address[] { virtualLan.Address, keyValuePair.Key.Address }, ref result, false);
                        if (result.Success)
                        {
                            // Each value string is parsed twice, once by ParseIpAddress into mask
                            // and once by ParseSubnetMask into ipAddress; later steps use these
                            // variables under these names.
                            mask = VLANRoutingDataHandler.ParseIpAddress(keyValuePair.Value, ref result);
                        }
                        if (result.Success)
                        {
                            ipAddress = VLANRoutingDataHandler.ParseSubnetMask(keyValuePair.Value, ref result);
                        }

                        if (result.Success)
                        {
                            //check WHETWER THERE IS ONLY ONE NETWORK IN VIRTUAL LAN ACROSS ALL NODES
                            if (networkAddress == null)
                            {
                                checkNetworkAddress = ipAddress;
                                networkAddress = GetNetworkAddress(mask, checkNetworkAddress);
                            }
                            else
                            {
                                //check any non-mathing  network
                                if (!(GetNetworkAddress(mask, checkNetworkAddress).Equals(networkAddress) && ipAddress.Equals(checkNetworkAddress)))
                                {
                                    result.AddErrorCode(new NCMethodResult(NCErrorCode.VLANRoutingInvalidIPAddress));
                                }
                            }

                            //check whether there are duplicate ip addresses
                            if (ipAddressList.Contains(mask))
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.VLANRoutingInvalidIPAddress));
                            }
                            else
                            {
                                ipAddressList.Add(mask);
                            }
                        }

                        if (!result.Success)
                        {
                            return;
                        }
                    }
                }
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.VLANRoutingInvalidIPAddress));
            }
        }

        /// <summary>
        /// Validates one node row across all its VLANs: values must not repeat, and no two networks
        /// may overlap. Empty or null strings are skipped.
        /// </summary>
        public void CheckIpAddresses(Node node, Dictionary<IVirtualLan, string> newValues, ref MethodResult result)
        {
            var ipAddressList = new List<IPAddress>();
            var networks = new Dictionary<IPAddress, IPAddress>();
            foreach (KeyValuePair<IVirtualLan, string> keyValuePair in newValues)
            {
                if (keyValuePair.Value != "" && keyValuePair.Value != null)
                {
                    // Unlike the per-VLAN check, parse failures do not end the loop at once; the
                    // Success test below stops it after the duplicate and overlap checks.
                    IPAddress mask = VLANRoutingDataHandler.ParseIpAddress(keyValuePair.Value, ref result);
                    IPAddress ipAddress = VLANRoutingDataHandler.ParseSubnetMask(keyValuePair.Value, ref result);

                    //check whether there are duplicate ip addresses
                    if (ipAddressList.Contains(mask))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.VLANRoutingInvalidIPAddress));
                        return;
                    }

                    //check for overlapping networks
                    foreach (KeyValuePair<IPAddress, IPAddress> network in networks)
                    {
                        if (OverlappingAddresses(mask, ipAddress, network.Key, network.Value))
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.VLANRoutingInvalidIPAddress));
                            break;
                        }

                    }

                    if (!result.Success)
                    {
                        return;
                    }

                    // Only entries that passed both checks are remembered; networks is keyed by
                    // the ParseIpAddress value, which the duplicate check above keeps unique.
                    ipAddressList.Add(mask);
                    networks.Add(mask, ipAddress);
                }
            }
        }

        private bool OverlappingAddresses(IPAddress address1, IPAddress mask1, IPAddress address2, IPAddress mask2)
        {
            uint nAddress1 = BitConverter.ToUInt32(address1.GetAddressBytes(), 0);
            uint nAddress2 = BitConverter.ToUInt32(address2.GetAddressBytes(), 0);
            uint nMask1 = BitConverter.ToUInt32(mask1.GetAddressBytes(), 0);
            uint nMask2 = BitConverter.ToUInt32(mask2.GetAddressBytes(), 0);

            uint commonMask = Math.Min(nMask1, nMask2);

            return (nAddress1 & commonMask) == (nAddress2 & commonMask);
        }

        /// <summary>
        /// Writes with a local result, so a failed write is not passed on to the caller.
        /// </summary>
        private void SetIpAddress(INode node, IVirtualLan virtualLan, string ipAddress)
        {
            var result = MethodResult.OK;
            SetPropertyValue<string>(new IElementNc[] { node, virtualLan }, typeof(IPAddressProperty).Name, ipAddress, ref result);
           
        }

        private static IPAddress GetNetworkAddress(IPAddress ipAddress, IPAddress mask)
        {
            uint intIpAddress = BitConverter.ToUInt32(ipAddress.GetAddressBytes(), 0);
            uint intMask = BitConverter.ToUInt32(mask.GetAddressBytes(), 0);

            return new IPAddress(BitConverter.GetBytes(intIpAddress & intMask));
        }

        /// <summary>
        /// Builds a fresh table on each read; read errors collected in the local result are
        /// discarded, so a failed read leaves whatever value the getter returned.
        /// </summary>
        public DataTable ConfigurationData
        {
            get
            {
                var result = MethodResult.OK;
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add(AddressType.NodeAddress.ToString(), typeof(string));
                dataTable.Columns.Add(typeof(RoutingEnabledProperty).Name, typeof(bool));
                List<IVirtualLan> networks = VirtualLanList;

                foreach (IVirtualLan network in networks)
                {
                    // VLAN columns are named by the VLAN address string, which
                    // SetConfigurationData uses to match columns back to VLANs.
                    dataTable.Columns.Add(network.Address.ToString(), typeof(string));
                }

                // The node-address column is the primary key, which lets SetConfigurationData find
                // a node's row with Rows.Find.
                dataTable.PrimaryKey = new DataColumn[] { dataTable.Columns[AddressType.NodeAddress.ToString()] };
                foreach (Node node in NodeList)
                {
                    DataRow row = dataTable.NewRow();
                    row[AddressType.NodeAddress.ToString()] = node.Address.ToString();
                    row[typeof(RoutingEnabledProperty).Name] = GetRoutingEnabled(node, ref result);
                    foreach (IVirtualLan network in networks)
                        row[network.Address.ToString()] = GetIpAddress(node, network, ref result);
                    dataTable.Rows.Add(row);
                }

                return dataTable;
            }
        }

        /// <summary>
        /// Works in three phases: match columns to VLANs and rows to nodes, validate per VLAN and
        /// then per node, and write only if every check passed. A failed check leaves all stored
        /// values unchanged.
        /// </summary>
        internal void SetConfigurationData(DataTable newConfigurationData, ref MethodResult result)
        {
            var vlanDictionary = new Dictionary<string, IVirtualLan>();
            List<IVirtualLan> vLans = VirtualLanList;
            List<Node> nodes = NodeList;
            var nodeDictionary = new Dictionary<string, Node>();

            foreach (DataColumn column in newConfigurationData.Columns)
            {
                // Columns that match no VLAN, or match more than one, are ignored, so the
                // node-address and RoutingEnabled columns never enter vlanDictionary.
                IEnumerable<IVirtualLan> vLan = vLans.Where(virtLan => virtLan.Address.ToString() == column.ColumnName);
                if (vLan.Count() == 1)
                {
                    vlanDictionary.Add(column.ColumnName, vLan.ElementAt(0));
                }
            }
            foreach (DataRow row in newConfigurationData.Rows)
            {
                var nodeAddress = row[AddressType.NodeAddress.ToString()].ToString();
                IEnumerable<Node> matchingNodes = nodes.Where(node => node.Address.ToString() == nodeAddress);
                if (matchingNodes.Count() == 1)
                {
                    nodeDictionary.Add(nodeAddress, matchingNodes.ElementAt(0));
                }
            }
            
            // Each VLAN column is checked across all rows; CheckIpAddresses also requires the row
            // count to equal the number of nodes.
            foreach (IVirtualLan vlan in vlanDictionary.Values)
            {
                var newValues = new Dictionary<Node, string>();
                foreach (DataRow row in newConfigurationData.Rows)
                {
                    var nodeAddress = row[AddressType.NodeAddress.ToString()] as string;
                    var ipAddress = row[vlan.Address.ToString()] as string;
                    newValues.Add(nodeDictionary[nodeAddress], ipAddress);
                }
                CheckIpAddresses(vlan, newValues, ref result);
                
                if (!result.Success)
                {
                    break;
                }

            }
            if (result.Success)
            {
                foreach (Node node in nodeDictionary.Values)
                {
                    var newValues = new Dictionary<IVirtualLan, string>();
                    // Rows.Find depends on the node-address primary key that ConfigurationData
                    // sets on the table.
                    DataRow nodeRow = newConfigurationData.Rows.Find(node.Address.ToString());
                    foreach (IVirtualLan vlan in vlanDictionary.Values)
                    {
                        newValues.Add(vlan, nodeRow[vlan.Address.ToString()] as string);
                    }
                    CheckIpAddresses(node, newValues, ref result);
                    if (!result.Success)
                    {
                        break;
                    }
                }
            }

            if (result.Success)
            {                
                foreach (DataRow row in newConfigurationData.Rows)
                {
                    IEnumerable<Node> matchingNodes = nodes.Where(node => node.Address.ToString() == row[AddressType.NodeAddress.ToString()].ToString());
                    if (matchingNodes.Count() == 1)
                    {
                        Node n = matchingNodes.ElementAt(0);
                        // RoutingEnabled is written first; the row's IP addresses are written only
                        // if that write succeeded.
                        SetRoutingEnabled(matchingNodes.ElementAt(0), (bool)row[typeof(RoutingEnabledProperty).Name], ref result);

                        if (result.Success)
                        {
                            foreach (DataColumn col in newConfigurationData.Columns)
                                if (vlanDictionary.ContainsKey(col.ColumnName) && row[col] != DBNull.Value)
                                    SetIpAddress(n, vlanDictionary[col.ColumnName], row[col].ToString());
                        }
                    }
                }

            }
        }

        /// <summary>
        /// The class name is used as the protocol type name passed to the base constructors.
        /// </summary>
        public static string ProtocolTypeName
        {
            get { return typeof(VlanRouting).Name; }
        }

        /// <summary>
        /// A single node element gets the RoutingEnabled flag, which defaults to false. A node
        /// paired with a service gets an IP address string. Any other combination gets no
        /// properties.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            var returnValue = new List<IProperty>();
            if (elementList.Count == 1 && elementList[0].AddressType == AddressType.NodeAddress)
            {
                returnValue.Add(new GenericNCProperty<bool>(null, new RoutingEnabledProperty(), false));
            }
            else if (elementList.Count == 2)
            {
                var addressTypes = elementList.Select(element => element.AddressType).ToList();
                if (addressTypes.Contains(AddressType.NodeAddress) && (addressTypes.Contains(AddressType.ServiceAddress)))
                {
                    returnValue.Add(new GenericNCProperty<string>(null, new IPAddressProperty(), false));
                }
            }
            return returnValue;
        }

        public override Scenario LoadNCElement(ILoadableElementNC element, ref MethodResult result,
                                               IMeasuredModel measuredModel)
        {
            // The element is treated as a node; nothing is loaded for it unless routing is
            // enabled.
            var node = element as INode;
            var loadScenario = new Scenario(node.Address, true);
            if (GetRoutingEnabled(node, ref result))
            {
                // The protocol itself is loaded first, then the routing-enabled flag, then one IP
                // address per VLAN.
                loadScenario.Combine(DDMibFactoryProtocolHelper<VlanRouting>.LoadProtocol(element, this));
                loadScenario.Combine(VLANRoutingDDMibHandler.LoadRoutingEnabled(node, this, GetRoutingEnabled(node, ref result)));

                if (result.Success)
                {
                    foreach (IVirtualLan vlan in VirtualLanList)
                    {
                        // Each VLAN reads with its own result, so a VLAN with no pair at this node
                        // is skipped without failing the whole load.
                        MethodResult methodResult = MethodResult.OK;
                        string ipAddress =  GetIpAddress(node, vlan, ref methodResult);
                        if (methodResult.Success && ipAddress != "")
                        {
                            // The address is loaded against the interface-table index of the VLAN
                            // instance this node uses.
                            int vLanIndex = vlan.GetUsedVLanForNode(node).IFTableIndex;
                            loadScenario.Combine(VLANRoutingDDMibHandler.LoadVLANIpAddress(node, this, vlan, vLanIndex, ipAddress));
                        }
                    }
                }
            }
            return loadScenario;
        }

        public override Scenario UnloadNCElement(ILoadableElementNC element, ref MethodResult result, IMeasuredModel measuredModel,
                                                 INetworkConfigurator nc)
        {
            var node = element as INode;
            var unloadScenario = new Scenario(node.Address, true);

            // Routing is switched off on the node before the protocol is unloaded; the flag is
            // written only if it is currently enabled.
            if (GetRoutingEnabled(node, ref result))
            {
                unloadScenario.Combine(VLANRoutingDDMibHandler.LoadRoutingEnabled(node, this, false));
            }
            unloadScenario.Combine(DDMibFactoryProtocolHelper<VlanRouting>.UnloadProtocol(element, this));

            return unloadScenario;
        }

        /// <summary>
        /// The empty string serves as the default, meaning no IP address is set; LoadNCElement
        /// skips such values.
        /// </summary>
        static readonly string DEFAULT_IP_ADDRESS = "";

        /// <summary>
        /// Property type for the node–VLAN IP address; its name is the key used by the getters,
        /// setters and DDMib property list.
        /// </summary>
        public class IPAddressProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return DEFAULT_IP_ADDRESS;
            }
        }

        static readonly bool DEFAULT_ROUTINGENABLED = false;

        /// <summary>
        /// Property type for the per-node routing flag; its name is the key used by the getters,
        /// setters and DDMib property list.
        /// </summary>
        public class RoutingEnabledProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return DEFAULT_ROUTINGENABLED;
            }
        }

        /// <summary>
        /// At most one instance of this protocol per node or service; other element types cannot
        /// hold it at all.
        /// </summary>
        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            var returnValue = 0;
            if (element.AddressType == AddressType.ServiceAddress || element.AddressType == AddressType.NodeAddress)
                returnValue = 1;
            return returnValue;
        }

        /// <summary>
        /// Service elements are added as virtual LANs and node elements as nodes; any other type is
        /// rejected with an error.
        /// </summary>
        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            if (element.AddressType == AddressType.ServiceAddress)
            {
                var vlan = element as IVirtualLan;
                if (IsDependentElement(vlan))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementIsAlreadyDependingOnProtocol, vlan));
                }
                else
                {
                    AddVirtualLan(vlan);
                }
            }
            else if (element.AddressType == AddressType.NodeAddress)
            {
                var node = element as Node;
                // In the node branch result is reset to OK, so errors the caller passed in are
                // dropped there; the service branch keeps them.
                result = BELROBEX.Common.MethodResult.OK;
                if (IsDependentElement(node))
                {
                    result.AddErrorCode(
                        new NCMethodResult(NCErrorCode.elementIsAlreadyDependingOnProtocol, node.Address));
                }
                else
                {
                    AddNode(node);
                }
            }
            else
            {
                result.AddErrorCode(
                        new NCMethodResult(NCErrorCode.elementIsNotDependentOnProtocol, element));
                return;
            }
        }

        /// <summary>
        /// No check is made whether the element is dependent before removal; only element types
        /// other than node or service report an error.
        /// </summary>
        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            if (element.AddressType == AddressType.NodeAddress)
            {
                var node = element as Node;
                RemoveNode(node);
            }
            else if (element.AddressType == AddressType.ServiceAddress)
            {
                var virtualLan = element as IVirtualLan;
                RemoveVirtualLan(virtualLan);
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(
                    NCErrorCode.elementIsNotDependentOnProtocol, element.Address));
            }
        }

        /// <summary>
        /// Names of the two protocol properties that are handled as DDMib properties.
        /// </summary>
        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>(new string[] {
                typeof (RoutingEnabledProperty).Name, typeof(IPAddressProperty).Name
                                                 });
        }

        /// <summary>
        /// Returns the declared defaults converted to T; any other property name yields default(T).
        /// </summary>
        public override T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName,
                                                          int ddmibVersion)
        {
            var returnValue = default(T);
            if (propertyName == typeof(RoutingEnabledProperty).Name)
            {
                returnValue = (T)Convert.ChangeType(DEFAULT_ROUTINGENABLED, typeof(T));
            }
            else if (propertyName == typeof(IPAddressProperty).Name)
            {
                returnValue = (T)Convert.ChangeType(DEFAULT_IP_ADDRESS, typeof(T));
            }
            return returnValue;
        }

        /// <summary>
        /// Reports every element as removable without checks and leaves result untouched.
        /// </summary>
        public override bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result)
        {
            return true;
        }

        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            throw new NotImplementedException();
        }

        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            throw new NotImplementedException();
        }

        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            throw new NotImplementedException();
        }

        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, 
            ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            throw new NotImplementedException();
        }
    }
}
