/*
 * Keeps the spanning-tree wizard's working data inside the wrapped WizardData so it travels
 * between wizard steps. Node bridge ids and loop awareness live in a DataTable keyed by node
 * address string, and external LAN link costs live in a second table keyed the same way. Per-port
 * settings are a list of MSTPPort objects stored as a third table. Scalar settings sit in named
 * properties, and LAN selections sit in involved-element lists. LoadWizardData creates the node
 * and LAN tables when they are missing; the accessors below expect those tables to exist. Every
 * per-port setter reads the full port list, changes one entry and writes the whole list back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.WizardStp;
using BELROBEX.WizardStp.Wizard.DAO;

namespace BELROBEX.NetworkConfigurator.STP
{
    public class RstpWizardDataHandler : WizardDataHandler, IRstpWizardDataHandler
    {
        /// <summary>
        /// Limits the table set-up in LoadWizardData to the first load on this instance; later
        /// loads only pass the data to the base class.
        /// </summary>
        private bool firstLoad = true;

        public RstpWizardDataHandler(WCFWizardData data)
            : base(data)
        {
        }

        public RstpWizardDataHandler() : base()
        {

        }

        public RstpWizardDataHandler(string wizardType) : base(wizardType)
        {

        }

        public override void LoadWizardData( WCFWizardData wizardData )
        {
            // The base load runs first, so the checks below see any tables that came with the
            // incoming data and create only the missing ones.
            base.LoadWizardData( wizardData );

            if( firstLoad )
            {
                firstLoad = false;

                if (NodeData == null)
                {
                    // The table name matches AddressType.NodeAddress.ToString(), which is how
                    // NodeData finds it again.
                    DataTable table = new DataTable("NodeAddress");

                    DataColumn addressColumn = table.Columns.Add(typeof(Address).Name, typeof(string));

                    table.Columns.Add(typeof(MstpProtocol.BridgeIdentifierProperty).Name, typeof(int));
                    table.Columns.Add(typeof(MstpProtocol.LoopAwarenessProperty).Name, typeof(bool));

                    // The address string column is the primary key that Rows.Contains and
                    // Rows.Find rely on; adding a second row with the same address string throws.
                    table.PrimaryKey = new DataColumn[] { addressColumn };

                    WizardData.AddDataTable(table);
                }

                if (ExternalLanData == null)
                {
                    DataTable table = new DataTable("ExternalLanAddress");

                    DataColumn addressColumn = table.Columns.Add(typeof(Address).Name, typeof(string));

                    table.Columns.Add(typeof(MstpProtocol.LinkCostProperty).Name, typeof(int));

                    table.PrimaryKey = new DataColumn[] { addressColumn };

                    WizardData.AddDataTable(table);
                }

                // Seeds an empty port table, because PortDataList returns null when no table
                // exists and the per-port methods iterate its result directly.
                if (PortDataList == null)
                {
                    PortDataList = new List<MSTPPort>();
                }
            }
        }

        public string Name
        {
            get
            {
                return WizardData.GetProperty("Protocol Name", "");
            }

            set
            {
                WizardData.SetProperty("Protocol Name", value);
            }
        }

        public RstpWizardStep RstpWizardStep
        {
            // The step is stored as a plain int, so the casts map by enum ordinal: for example,
            // getAvailableVirtualLans is 0 and getAvailableInstanceIDs is 5.
            get => (RstpWizardStep)WizardData.WizardStep;
            set => WizardData.WizardStep = (int)value;
        }

        public int MstpInstanceId
        {
            get
            {
                return WizardData.GetProperty("Instance ID", -1);
            }

            set
            {
                WizardData.SetProperty("Instance ID", value);
            }
        }

        public List<int> AvailableInstanceIDs
        {
            get
            {
                return WizardData.GetPropertyList<int>("AvailableIDS");
            }

            set
            {
                WizardData.SetPropertyList<int>("AvailableIDS", value);
            }
        }

        public bool IsDefaultInstance
        {
            get
            {
                return WizardData.GetProperty("DefaultInstance", true);
            }
            set
            {
                WizardData.SetProperty("DefaultInstance", value);
            }
        }

        public List<Address> NodesToKeepLoopAware
        {
            get
            {
                return GetAddressListFromTable("NodeToKeepLoopAware");
            }
            set
            {
                SaveAddressListToTable(value, "NodeToKeepLoopAware");
            }
        }

        public List<Address> AvailableVirtualLans
        {
            // Candidate LANs use a named involved-element list, kept apart from the unnamed list
            // behind VirtualLanList, which holds the chosen LANs.
            get { return WizardData.GetInvolvedElements<Address>("Available VirtualLans"); }
        }

        public void ClearAvailableVirtualLans()
        {
            WizardData.ClearInvolvedElementList("Available VirtualLans");
        }

        public void AddAvailableVirtualLan(Address virtualLanAddress)
        {
            WizardData.AddInvolvedElement("Available VirtualLans", virtualLanAddress);
        }

        public List<Address> VirtualLanList
        {
            get => WizardData.GetInvolvedElements<Address>();
            // Replaces the whole selection by clearing the list, then re-adding each address in
            // order; a null value throws after the list is already cleared.
            set
            {
                WizardData.ClearInvolvedElementList();
                foreach (Address address in value)
                {
                    WizardData.AddInvolvedElement(address);
                }
            }
        }

        public void AddVirtualLan(Address address)
        {
            WizardData.AddInvolvedElement(address);
        }

        public void RemoveVirtualLan(Address address)
        {
            WizardData.RemoveInvolvedElement(address);
        }

        /// <summary>
        /// Yields the first entry of the created-protocol list, or null when that list is empty.
        /// </summary>
        public override Address ResultingAddress
        {
            get
            {
                Address address = null;
                List<Address> addressList = WizardData.GetInvolvedElements<Address>("Created RSTP Protocol");
                if (addressList.Count > 0)
                {
                    address = addressList[0];
                }
                return address;
            }
        }

        public override string FinishedReport
        {
            get
            {
                // A null ResultingAddress is formatted as an empty string, so the report still
                // builds before a protocol exists.
                return string.Format("created or modified MSTI protocol: {0}",ResultingAddress);
            }
        }

        public Address CreatedProtocol
        {
            get
            {
                return ResultingAddress;
            }

            // Clearing first keeps at most one created-protocol address, so ResultingAddress
            // always returns the latest one set.
            set
            {
                WizardData.ClearInvolvedElementList("Created RSTP Protocol");
                WizardData.AddInvolvedElement("Created RSTP Protocol", value);
            }
        }

        private DataTable NodeData
        {
            get { return WizardData.GetDataTable(AddressType.NodeAddress.ToString()); }
        }

        /// <summary>
        /// Builds a new dictionary from the node table on each read; rows for which
        /// Address.FromString yields null are skipped, and a DBNull flag reads as false.
        /// </summary>
        public Dictionary<Address, bool> LoopAwareness
        {
            get
            {
                Dictionary<Address, bool> allLoopAwareness = new Dictionary<Address, bool>();

                foreach (DataRow nodeRow in NodeData.Rows)
                {
                    Address address = Address.FromString(nodeRow[typeof(Address).Name].ToString());
                    if (address != null)
                    {
                        bool loopAwareness = !(nodeRow[typeof(MstpProtocol.LoopAwarenessProperty).Name] is DBNull)
                            && Convert.ToBoolean(nodeRow[typeof(MstpProtocol.LoopAwarenessProperty).Name]);

                        allLoopAwareness.Add(address, loopAwareness);
                    }
                }

                return allLoopAwareness;
            }
            // Whether the table was empty is decided once, before the loop. With an empty table
            // each pair is appended as a new row whose bridge id stays DBNull. Otherwise each pair
            // goes through SetLoopAwareness, which updates or adds a row. In both cases, rows for
            // nodes missing from the dictionary are kept.
            set
            {
                // check if there are already entries in table, if so have to update and not add
                DataTable nodeList = NodeData;

                bool hasValues = false;

                if (nodeList.Rows.Count > 0)
                {
                    hasValues = true;
                }

                foreach (KeyValuePair<Address, bool> keyValuePair in value)
                {
                    if (hasValues)
                    {
                        SetLoopAwareness(keyValuePair.Key, keyValuePair.Value);
                    }
                    else
                    {
                        DataRow newNodeRow = nodeList.NewRow();
                        newNodeRow[typeof(Address).Name] = keyValuePair.Key.ToString();
                        newNodeRow[typeof(MstpProtocol.LoopAwarenessProperty).Name] = keyValuePair.Value;
                        nodeList.Rows.Add(newNodeRow);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false both for an unknown node and for a node whose flag is DBNull, so "not set"
        /// and "false" read the same here.
        /// </summary>
        public bool GetLoopAwareness(Address nodeAddress)
        {
            bool loopAwareness = false;

            if (NodeData.Rows.Contains(nodeAddress.ToString()))
            {
                object loopAwarenessValue = NodeData.Rows.Find(nodeAddress.ToString())[typeof(MstpProtocol.LoopAwarenessProperty).Name];
                loopAwareness = !(loopAwarenessValue is DBNull) && Convert.ToBoolean(loopAwarenessValue);
            }

            return loopAwareness;
        }

        /// <summary>
        /// A new node first gets a row with only its address, so the Find below always succeeds;
        /// that row's bridge id stays DBNull and reads back as -1.
        /// </summary>
        public void SetLoopAwareness(Address nodeAddress, bool newValue)
        {
            if (!NodeData.Rows.Contains(nodeAddress.ToString()))
            {
                DataRow newNodeRow = NodeData.NewRow();
                newNodeRow[typeof(Address).Name] = nodeAddress.ToString();
                NodeData.Rows.Add(newNodeRow);
            }

            NodeData.Rows.Find(nodeAddress.ToString())[typeof(MstpProtocol.LoopAwarenessProperty).Name] = newValue;
        }

        /// <summary>
        /// Walks the node table like LoopAwareness; a DBNull bridge id is reported as -1. For
        /// example, a node that only had loop awareness set appears here with -1.
        /// </summary>
        public Dictionary<Address, int> BridgeIds
        {
            get
            {
                Dictionary<Address, int> allBridgeIds = new Dictionary<Address, int>();

                foreach (DataRow nodeRow in NodeData.Rows)
                {
                    Address address = Address.FromString(nodeRow[typeof(Address).Name].ToString());
                    if (address != null)
                    {
                        int bridgeId = nodeRow[typeof(MstpProtocol.BridgeIdentifierProperty).Name] is DBNull
                                           ? -1
                                           : Convert.ToInt32(
                                               nodeRow[typeof(MstpProtocol.BridgeIdentifierProperty).Name]);

                        allBridgeIds.Add(address, bridgeId);
                    }
                }

                return allBridgeIds;
            }
            // Uses the same insert-or-update split as the LoopAwareness setter, decided once from
            // the row count before the loop.
            set
            {
                // check if there are already entries in table, if so have to update and not add
                DataTable nodeList = NodeData;

                bool hasValues = false;

                if (nodeList.Rows.Count > 0)
                {
                    hasValues = true;
                }

                foreach (KeyValuePair<Address, int> keyValuePair in value)
                {
                    if (hasValues)
                    {
                        SetBridgeId(keyValuePair.Key, keyValuePair.Value);
                    }
                    else
                    {
                        DataRow newNodeRow = nodeList.NewRow();
                        newNodeRow[typeof(Address).Name] = keyValuePair.Key.ToString();
                        newNodeRow[typeof(MstpProtocol.BridgeIdentifierProperty).Name] = keyValuePair.Value;
                        nodeList.Rows.Add(newNodeRow);
                    }
                }
            }
        }

        /// <summary>
        /// Returns -1 for an unknown node and for a node whose bridge id was never written.
        /// </summary>
        public int GetBridgeId(Address nodeAddress)
        {
            int bridgeId = -1;

            if (NodeData.Rows.Contains(nodeAddress.ToString()))
            {
                object bridgeIdValue = NodeData.Rows.Find(nodeAddress.ToString())[typeof(MstpProtocol.BridgeIdentifierProperty).Name];
                bridgeId = bridgeIdValue is DBNull ? -1 : Convert.ToInt32(bridgeIdValue);
            }

            return bridgeId;
        }

        /// <summary>
        /// Creates an address-only row when needed, then writes the id through Find; the new row's
        /// loop awareness stays DBNull and reads as false.
        /// </summary>
        public void SetBridgeId(Address nodeAddress, int newValue)
        {
            if (!NodeData.Rows.Contains(nodeAddress.ToString()))
            {
                DataRow newNodeRow = NodeData.NewRow();
                newNodeRow[typeof(Address).Name] = nodeAddress.ToString();
                NodeData.Rows.Add(newNodeRow);
            }

            NodeData.Rows.Find(nodeAddress.ToString())[typeof(MstpProtocol.BridgeIdentifierProperty).Name] = newValue;
        }

        private DataTable ExternalLanData
        {
            get { return WizardData.GetDataTable(AddressType.ExternalLanAddress.ToString()); }
        }

        /// <summary>
        /// There is no DBNull check here: Convert.ToInt32 throws InvalidCastException on DBNull, so
        /// every LAN row needs a cost. SetLinkCost fills the cost in right after it adds a row.
        /// </summary>
        public Dictionary<Address, int> LinkCosts
        {
            get
            {
                // create return list
                Dictionary<Address, int> allLinkCosts = new Dictionary<Address, int>();

                foreach (DataRow externalLanRow in ExternalLanData.Rows)
                {
                    Address address = Address.FromString(externalLanRow[typeof(Address).Name].ToString());
                    if (address != null)
                    {
                        // get the link cost from the row
                        int linkCost = Convert.ToInt32(externalLanRow[typeof(MstpProtocol.LinkCostProperty).Name]);

                        // add to the dictionary
                        allLinkCosts.Add(address, linkCost);
                    }
                }

                // return the created list
                return allLinkCosts;
            }
            // Unlike the node setters, this clears the table and rebuilds it from the dictionary,
            // so LANs missing from the dictionary are dropped.
            set
            {
                // get the DataTable
                DataTable externalLanList = ExternalLanData;

                // delete the contents of the table
                externalLanList.Clear();

                // go through the input dictionary
                foreach (KeyValuePair<Address, int> keyValuePair in value)
                {
                    // create new table row and write in the dictionary values
                    DataRow newExternalLanRow = externalLanList.NewRow();
                    newExternalLanRow[typeof(Address).Name] = keyValuePair.Key;
                    newExternalLanRow[typeof(MstpProtocol.LinkCostProperty).Name] = keyValuePair.Value;

                    // add the modified table row to the DataTable
                    externalLanList.Rows.Add(newExternalLanRow);
                }
            }
        }

        /// <summary>
        /// Returns -1 when the LAN has no row; otherwise the cell is unboxed directly as an int.
        /// </summary>
        public int GetLinkCost(Address extLanAddress)
        {
            int linkCost = -1;

            if (ExternalLanData.Rows.Contains(extLanAddress.ToString()))
            {
                linkCost = (int) ExternalLanData.Rows.Find(extLanAddress.ToString())[typeof(MstpProtocol.LinkCostProperty).Name];
            }

            return linkCost;
        }

        /// <summary>
        /// A new LAN gets an address-only row that is immediately given its cost, so the row does
        /// not stay without a cost.
        /// </summary>
        public void SetLinkCost(Address extLanAddress, int newCostValue)
        {
            if (!ExternalLanData.Rows.Contains(extLanAddress.ToString()))
            {
                DataRow newRow = ExternalLanData.NewRow();
                newRow[typeof(Address).Name] = extLanAddress.ToString();
                ExternalLanData.Rows.Add(newRow);
            }

            ExternalLanData.Rows.Find(extLanAddress.ToString())[typeof(MstpProtocol.LinkCostProperty).Name] = newCostValue;
        }

        /// <summary>
        /// Builds the list from the port table on each read, or returns null when there is no port
        /// table; the setters below persist changes by assigning a list back.
        /// </summary>
        public List<MSTPPort> PortDataList
        {
            get
            {
                List<MSTPPort> result = null;
                DataTable mstpPortList = WizardData.GetDataTable(AddressType.PortAddress.ToString());
                if (mstpPortList != null)
                {
                    result = mstpPortList.ToList<MSTPPort>();
                }
                return result;
            }
            // Replaces the whole port table. The list becomes a table named after
            // AddressType.PortAddress, keyed on its PortAddress column. The old table is removed
            // before the new one is added.
            set
            {
                // convert list objects to a table
                DataTable tblPortData = value.ToDataTable<MSTPPort>(AddressType.PortAddress.ToString());

                // assign a PrimaryKey column to the DataTable
                tblPortData.PrimaryKey = new DataColumn[] {tblPortData.Columns["PortAddress"]};

                // assign the new table to the wizard data
                WizardData.RemoveDataTable(AddressType.PortAddress.ToString());
                WizardData.AddDataTable(tblPortData);
            }
        }

        // port priorities

        public Dictionary<Address, int> PortPriorities
        {
            get
            {
                // get all the port data
                List<MSTPPort> ports = PortDataList;

                // create a dictionary to be returned
                Dictionary<Address, int> result = new Dictionary<Address, int>();

                // copy the values to the dictionary
                foreach (MSTPPort port in ports)
                {
                    // A priority of -1 means it was never set, so those ports are left out of the
                    // dictionary.
                    if (port.PortPriority != -1)
                    {
                        result.Add(port.PortAddress, port.PortPriority);
                    }
                }

                // return the result
                return result;
            }
        }

        /// <summary>
        /// Returns -1 both for an unknown port and for a port with an unset priority; the loop
        /// expects the port table to exist.
        /// </summary>
        public int GetPortPriority(Address lapAddress)
        {
            int result = -1;

            // get all the port data
            List<MSTPPort> ports = PortDataList;

            // search for the given port
            foreach (MSTPPort port in ports)
            {
                if (port.PortAddress.Equals(lapAddress))
                {
                    if (port.PortPriority == -1)
                    {
                        break;
                    }
                    result = port.PortPriority;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the port by address, or appends a new MSTPPort whose other settings stay -1
        /// (unset). It then sets the priority and writes the whole list back, which rebuilds the
        /// port table.
        /// </summary>
        public void SetPortPriority(Address lapAddress, int newPriorityValue)
        {
            // get all the port data
            List<MSTPPort> ports = PortDataList;

            MSTPPort mstpPort = null;

            // search for the given port
            foreach (MSTPPort port in ports)
            {
                if (port.PortAddress.Equals(lapAddress))
                {
                    mstpPort = port;
                    break;
                }
            }
            if (mstpPort == null)
            {
                mstpPort = new MSTPPort();
                mstpPort.PortAddress = lapAddress;
                ports.Add(mstpPort);
            }

            mstpPort.PortPriority = newPriorityValue;

            // set the new list back to the database
            PortDataList = ports;
        }

        public Dictionary<Address, bool> PortFastValues
        {
            get
            {
                // get all the port data
                List<MSTPPort> ports = PortDataList;

                // create a dictionary to be returned
                Dictionary<Address, bool> result = new Dictionary<Address, bool>();

                // copy the values to the dictionary
                foreach (MSTPPort port in ports)
                {
                    // Only ports whose port-fast was explicitly set are included, so a false entry
                    // means explicitly disabled.
                    if (port.HasPortFast())
                    {
                        result.Add(port.PortAddress, port.PortFast);
                    }
                }

                // return the result
                return result;
            }
        }

        /// <summary>
        /// Returns false for an unknown port and for a port whose port-fast was never set.
        /// </summary>
        public bool GetPortFast(Address lapAddress)
        {
            bool result = false;

            // get all the port data
            List<MSTPPort> ports = PortDataList;

            // search for the given port
            foreach (MSTPPort port in ports)
            {
                if (port.PortAddress.Equals(lapAddress))
                {
                    if (!port.HasPortFast())
                    {
                        break;
                    }
                    result = port.PortFast;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same find-or-append and write-back steps as SetPortPriority; only the port-fast
        /// flag of the matched or new port changes.
        /// </summary>
        public void SetPortFast(Address lapAddress, bool newPortFastValue)
        {
            // get all the port data
            List<MSTPPort> ports = PortDataList;

            MSTPPort mstpPort = null;

            // search for the given port
            foreach (MSTPPort port in ports)
            {
                if (port.PortAddress.Equals(lapAddress))
                {
                    mstpPort = port;
                    break;
                }
            }
            if( mstpPort == null )
            {
                mstpPort = new MSTPPort();
                mstpPort.PortAddress = lapAddress;
                ports.Add(mstpPort);
            }

            mstpPort.PortFast = newPortFastValue;

            // set the new list back to the database
            PortDataList = ports;
        }

        // port hello times

        public Dictionary<Address, int> PortHelloTimes
        {
            get
            {
                // get all the port data
                List<MSTPPort> ports = PortDataList;

                // create a dictionary to be returned
                Dictionary<Address, int> result = new Dictionary<Address, int>();

                // copy the values to the dictionary
                foreach (MSTPPort port in ports)
                {
                    // A hello time of -1 means unset, so those ports are omitted.
                    if (port.HelloTime != -1)
                    {
                        result.Add(port.PortAddress, port.HelloTime);
                    }
                }

                // return the result
                return result;
            }
        }

        /// <summary>
        /// Unlike the other port getters, this throws ArgumentException for an unknown port, while
        /// a known port with no hello time returns -1.
        /// </summary>
        public int GetPortHelloTime(Address lapAddress)
        {
            // get all the port data
            List<MSTPPort> ports = PortDataList;

            // search for the given port
            foreach (MSTPPort port in ports)
            {
                if (port.PortAddress.Equals(lapAddress))
                {
                    return port.HelloTime;
                }
            }

            throw new ArgumentException(string.Format("Port {0} cannot be found!", lapAddress), "lapAddress");
        }

        /// <summary>
        /// Uses the same find-or-append and write-back pattern as the other port setters, changing
        /// only the hello time.
        /// </summary>
        public void SetPortHelloTime(Address lapAddress, int helloTime)
        {
            // get all the port data
            List<MSTPPort> ports = PortDataList;

            MSTPPort mstpPort = null;

            // search for the given port
            foreach (MSTPPort port in ports)
            {
                if (port.PortAddress.Equals(lapAddress))
                {
                    mstpPort = port;
                    break;
                }
            }
            if (mstpPort == null)
            {
                mstpPort = new MSTPPort();
                mstpPort.PortAddress = lapAddress;
                ports.Add(mstpPort);
            }

            mstpPort.HelloTime = helloTime;

            // set the new list back to the database
            PortDataList = ports;
        }

        // port link types

        public Dictionary<Address, MStpLinkType> LinkTypes
        {
            get
            {
                // get all the port data
                List<MSTPPort> ports = PortDataList;

                // create a dictionary to be returned
                Dictionary<Address, MStpLinkType> result = new Dictionary<Address, MStpLinkType>();

                // copy the values to the dictionary
                foreach (MSTPPort port in ports)
                {
                    // HasLinkType separates an explicit Auto from an unset link type, which
                    // GetLinkType below can't do.
                    if (port.HasLinkType())
                    {
                        result.Add(port.PortAddress, port.LinkType);
                    }
                }

                // return the result
                return result;
            }
        }

        /// <summary>
        /// Returns Auto for an unknown port, for an unset link type and for an explicit Auto alike.
        /// </summary>
        public MStpLinkType GetLinkType(Address lapAddress)
        {
            MStpLinkType result = MStpLinkType.Auto;

            // get all the port data
            List<MSTPPort> ports = PortDataList;

            // search for the given port
            foreach (MSTPPort port in ports)
            {
                if (port.PortAddress.Equals(lapAddress))
                {
                    if (!port.HasLinkType())
                    {
                        break;
                    }
                    result = port.LinkType;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same find-or-append and write-back pattern, changing only the link type.
        /// </summary>
        public void SetLinkType(Address lapAddress, MStpLinkType newConfigurationValue)
        {
            // get all the port data
            List<MSTPPort> ports = PortDataList;

            MSTPPort mstpPort = null;

            // search for the given port
            foreach (MSTPPort port in ports)
            {
                if (port.PortAddress.Equals(lapAddress))
                {
                    mstpPort = port;
                    break;
                }
            }
            if (mstpPort == null)
            {
                mstpPort = new MSTPPort();
                mstpPort.PortAddress = lapAddress;
                ports.Add(mstpPort);
            }

            mstpPort.LinkType = newConfigurationValue;

            // set the new list back to the database
            PortDataList = ports;
        }
    }
}
