using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.DomainEvents;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// Base of every node of the network configurator: its ports (directly or on its cards), the
    /// VLANs reserved on it, the links and connections at its ports, its load helpers (which build
    /// and check the node's configuration scenarios against its measured model) and the element
    /// manager it is managed by. Device nodes add their hardware and protocol handling.
    /// </summary>
    public abstract class Node : NetworkElementNC, INode
    {
        private readonly List<VLan> vlans = new List<VLan>();
        private readonly List<ILoadHelper> loadHelpers = new List<ILoadHelper>();
        private readonly Dictionary<IElementNc, List<ILoadHelper>> elementLoadHelpers = new Dictionary<IElementNc, List<ILoadHelper>>();

        /// <summary>
        /// The configuration (its timestamp) last given to the device, kept with the node.
        /// </summary>
        public class ConfiguredTimestampProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return Guid.Empty.ToString();
            }
        }

        protected Node(INetworkConfigurator owner, NetworkElementData networkElementData, INetworkElement parent)
            : base(owner, networkElementData, parent)
        {
            AddProperty(new GenericNCProperty<string>(this, new ConfiguredTimestampProperty()));
        }

        /// <summary>
        /// The family of devices the node belongs to; XTran nodes unless a device says otherwise.
        /// </summary>
        public virtual ElementFamilyType GetElementFamilyType()
        {
            return ElementFamilyType.XTran;
        }

        /// <summary>
        /// A node can be deleted while none of its ports is used (by a service or an external LAN).
        /// </summary>
        public new bool CanBeDeleted(ref MethodResult result)
        {
            bool free = true;
            foreach (INCPort port in PortList)
            {
                free &= port.CanBeDeleted(ref result);
            }
            return free;
        }

        /// <summary>
        /// Takes the node out of the network model (after it was removed from the database and its
        /// element manager).
        /// </summary>
        public void Delete()
        {
            MethodResult result = MethodResult.OK;
            (Parent as NetworkElement)?.RemoveFromChildren(this, ref result);
            Dispose();
        }

        #region Identity and management

        /// <summary>The node number.</summary>
        public int NodeId
        {
            get { return Number; }
        }

        public string NodeType
        {
            get { return Type; }
        }

        public bool IsMeasured { get; set; }

        public IWCFElementManager ElementManager { get; set; }

        public IWCFInventoryManager InventoryManager
        {
            get { return NC.InventoryManager; }
        }

        /// <summary>The node's line state in its element manager; unknown without one.</summary>
        public BELROBEX.ElementManager.LineState.Values LineState
        {
            get { return GetMeasuredValue("LineState", BELROBEX.ElementManager.LineState.Values.Unknown); }
        }

        /// <summary>The node's connection state in its element manager; offline without one.</summary>
        public BELROBEX.ElementManager.ConnectionState.Values ConnectionState
        {
            get { return GetMeasuredValue("ConnectionState", BELROBEX.ElementManager.ConnectionState.Values.Offline); }
        }

        private T GetMeasuredValue<T>(string propertyName, T unknown)
        {
            if (ElementManager == null)
            {
                return unknown;
            }
            MethodResult result;
            List<PropertyData> values = ElementManager.GetPropertyValues(Address, new List<PropertyIdentifier> { new PropertyIdentifier(propertyName) }, Selection.Measured, new Cookie(), out result);
            return result.Success && values != null && values.Count > 0 ? (T)values[0].GetValue() : unknown;
        }

        /// <summary>
        /// The size of the node's queue in bytes, that the LSPs and pseudowires through the node
        /// share; set by the device.
        /// </summary>
        public int QueueSize { get; set; }

        /// <summary>
        /// Whether a loop-preventing protocol runs on the node: asked of (and set through) the
        /// protocols that handle the loop awareness events; false when none answers.
        /// </summary>
        public bool LoopAware
        {
            get
            {
                var question = new GetNodeLoopAwareness(this);
                Common.DomainEvents.Raise<IGetNodeLoopAwareness>(question);
                return question.LoopAware;
            }
            set
            {
                Common.DomainEvents.Raise<ISetNodeLoopAwareness>(new SetNodeLoopAwareness(this, value));
            }
        }

        /// <summary>
        /// The property to give the element manager so that it saves the node again; none for a
        /// node without such a property.
        /// </summary>
        public virtual PropertyData GetSaveRequiredPropertyData(bool saveRequired)
        {
            return null;
        }

        /// <summary>
        /// Marks the node's configuration as not matching the device; nodes that report it to
        /// their element manager override this.
        /// </summary>
        public virtual void RaiseConfigurationMismatch()
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Configuration mismatch on node {0}", this);
        }

        #endregion

        #region Loading (ILoadableElementNC)

        /// <summary>Whether services on the node may use a VLAN id that another service uses.</summary>
        public virtual bool SupportsReuseOfVlanIds
        {
            get { return false; }
        }

        /// <summary>The ring protection protocols the device runs; none here.</summary>
        public virtual List<RingProtectionProtocolType> SupportedRingProtectionTypes
        {
            get { return new List<RingProtectionProtocolType>(); }
        }

        /// <summary>How many services the node takes; no limit here.</summary>
        public virtual int MaxNumberServicesPerLoadOwner
        {
            get { return int.MaxValue; }
        }

        /// <summary>
        /// The node's property in its element manager holding the timestamp of the configuration
        /// the device runs.
        /// </summary>
        public virtual PropertyIdentifier GetTimeStampPropertyIdentifier()
        {
            return new PropertyIdentifier("Timestamp");
        }

        public GenericPropertyData<string> GetConfiguredTimestamp(ref MethodResult result)
        {
            return new GenericPropertyData<string>
            {
                PropertyName = typeof(ConfiguredTimestampProperty).Name,
                Value = GetPropertyValue<string>(typeof(ConfiguredTimestampProperty).Name, ref result)
            };
        }

        public void SetConfiguredTimestamp(string guid)
        {
            MethodResult result = MethodResult.OK;
            SetPropertyValue(typeof(ConfiguredTimestampProperty).Name, guid, ref result);
        }

        public void NotifyConfiguredTimestampChanged()
        {
            MethodResult result = MethodResult.OK;
            NotificationHandlerProperties?.ElementPropertyChanged(Address, GetConfiguredTimestamp(ref result));
        }

        /// <summary>
        /// Whether the device runs another configuration than the one last given to it.
        /// </summary>
        public bool HasTimestampMismatch
        {
            get
            {
                MethodResult result = MethodResult.OK;
                ILoadHelper helper = LoadHelpers[0];
                Guid measured = helper.GetMeasuredTimestamp(ref result);
                return result.Success && measured != helper.GetExpectedTimestamp(ref result);
            }
        }

        public void UpdateConfiguredTimestampToMeasuredTimestamp()
        {
            MethodResult result = MethodResult.OK;
            Guid measured = LoadHelpers[0].GetMeasuredTimestamp(ref result);
            if (result.Success)
            {
                SetConfiguredTimestamp(measured.ToString());
            }
        }

        /// <summary>
        /// The steps that record on the device which database (and version) loaded it; none for a
        /// device that keeps no such record.
        /// </summary>
        public virtual Scenario LoadDatabaseinfo(string currentDateTime, string dbName, string txcareversion)
        {
            return new Scenario(Address);
        }

        #endregion

        #region Licences

        private readonly List<KeyValuePair<LicenseType, INCProtocol>> licenseConsumers = new List<KeyValuePair<LicenseType, INCProtocol>>();

        /// <summary>
        /// Takes a licence of the given type from the licence manager for the protocol, for this
        /// node, and records the protocol as its consumer; without performConsume the licence
        /// manager's override behaviour applies (it keeps the licence with a warning).
        /// </summary>
        public void ConsumeLicense(LicenseType licenseType, INCProtocol protocol, out MethodResult result, bool performConsume = true)
        {
            result = MethodResult.OK;
            if (licenseConsumers.Any(c => c.Key == licenseType && c.Value == protocol))
            {
                return;
            }
            IWCFLicenseManager licenseManager = NC.LicenseManager;
            if (licenseManager != null)
            {
                licenseManager.ConsumeLicense(licenseType, Address, !performConsume, new Cookie(), out result);
            }
            if (result.Success)
            {
                licenseConsumers.Add(new KeyValuePair<LicenseType, INCProtocol>(licenseType, protocol));
            }
        }

        public void ReleaseLicense(LicenseType licenseType, INCProtocol protocol)
        {
            if (licenseConsumers.RemoveAll(c => c.Key == licenseType && c.Value == protocol) > 0 && NC.LicenseManager != null)
            {
                MethodResult result;
                NC.LicenseManager.ReleaseLicense(licenseType, Address, new Cookie(), out result);
            }
        }

        public List<T> GetLicenseConsumers<T>(LicenseType licenseType, string protocolType) where T : class, INCProtocol
        {
            return licenseConsumers.Where(c => c.Key == licenseType && c.Value is T && (protocolType == null || c.Value.ProtocolType == protocolType))
                .Select(c => (T)c.Value).ToList();
        }

        #endregion

        #region Ports

        /// <summary>
        /// The ports of the node and of its cards.
        /// </summary>
        public ICollection<INCPort> PortList
        {
            get { return GetAllChildrenOfType<INCPort>(false); }
        }

        /// <summary>
        /// A port already at the same address is replaced; a port of another parent is refused.
        /// </summary>
        public void AddPort(INCPort port, ref MethodResult result)
        {
            INCPort existingPort = PortList.FirstOrDefault(p => p.Address.Equals(port.Address));
            if (existingPort != null)
            {
                RemovePort(existingPort);
            }
            if (port.Parent != null && port.Parent != this)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.portAlreadyInserted, new object[] { port }));
            }
            if (result.Success)
            {
                NotifyChildAdded(port);
                AddToChildren(port, ref result);
            }
        }

        public void RemovePort(INCPort port)
        {
            MethodResult result = MethodResult.OK;
            RemoveFromChildren(port, ref result);
            NotifyChildRemoved(port);
        }

        /// <summary>
        /// The port at the address, or the child of a port (a LAG member) at it; null if none.
        /// </summary>
        public INCPort FindPort(Address portAddress)
        {
            foreach (INCPort port in PortList)
            {
                if (port.Address.Equals(portAddress))
                {
                    return port;
                }
                if (portAddress.ParentAddress != null && portAddress.ParentAddress.Equals(port.Address))
                {
                    return port.FindChild<INCPort>(portAddress);
                }
            }
            return null;
        }

        public NCPort FindPort(int portNumber, bool searchGrandChildren = false)
        {
            MethodResult result = MethodResult.OK;
            IEnumerable<NCPort> ports = searchGrandChildren ? GetAllChildrenOfType<NCPort>(false) : GetChildren<NCPort>(ref result);
            return ports.FirstOrDefault(p => p.PortNumber == portNumber);
        }

        public INCPort FindPort(string portName)
        {
            return PortList.FirstOrDefault(p => p.Name == portName);
        }

        /// <summary>
        /// The port a device node builds for a port number it did not report; none here.
        /// </summary>
        public virtual INCPort CreateDefaultPort(int portNumber)
        {
            return null;
        }

        /// <summary>
        /// The backend port of the node that serves the given port; null on a node without
        /// backend ports.
        /// </summary>
        public virtual IBackendPort GetCorrespondingBackendPortOnNode(INCPort port)
        {
            return null;
        }

        /// <summary>
        /// The backend port of a card that matches the given backend port of the node; null on a
        /// node without cards with backend ports.
        /// </summary>
        public virtual IBackendPort GetCorrespondingBackendPortOnCard(IBackendPort port)
        {
            return null;
        }

        /// <summary>The switch module (CSM) card of the node, null if it has none.</summary>
        public ICSM CSM
        {
            get { return GetAllChildrenOfType<ICSM>(false).FirstOrDefault(); }
        }

        #endregion

        #region Links and connections

        public List<ILink> ConnectedLinks
        {
            get
            {
                return PortList.OfType<IFrontPort>().Where(p => p.MyLink != null).Select(p => p.MyLink).Distinct().ToList();
            }
        }

        public List<IWanLink> ConnectedWanLinks
        {
            get { return ConnectedLinks.OfType<IWanLink>().ToList(); }
        }

        public List<T> GetConnections<T>() where T : class, IConnection
        {
            return PortList.SelectMany(p => p.Connections).OfType<T>().Distinct().ToList();
        }

        #endregion

        #region VLANs

        public List<VLan> VLans
        {
            get { return vlans; }
        }

        public VLan FindVLanByVID(int vid)
        {
            return vlans.FirstOrDefault(v => v.VID == vid);
        }

        public VLan FindVLanByDatabaseID(int databaseId)
        {
            return vlans.FirstOrDefault(v => v.DatabaseId == databaseId);
        }

        /// <summary>
        /// The node's properties, then its VLANs from their rows (VLan.Serialize writes them), so the
        /// services deserialized after the nodes find them by their database ids.
        /// </summary>
        public override void Deserialize(ConfigurationDatabaseAccess.IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            base.Deserialize(database, ref result, deserializationInfo);
            if (result.Success && DatabaseId != -1)
            {
                foreach (var row in database.GetVlansByNode(-1, DatabaseId, ref result) ?? new List<ConfigurationDatabaseAccess.Belrobex_Vlan>())
                {
                    vlans.Add(new VLan(this, row.Vlan_Vid, row.Vlan_Iftable_Row, row.Vlan_IfMPLStable_Row) { DatabaseId = row.Vlan_Id });
                }
            }
        }

        public bool IsFreeVid(int vid)
        {
            return FindVLanByVID(vid) == null;
        }

        /// <summary>The lowest VID from 2 up that no VLAN of the node uses; -1 with noVidAvailable when none is left.</summary>
        public int FindFreeVid(ref MethodResult result)
        {
            int vid = Enumerable.Range(2, VLan.MAXVID - 1).FirstOrDefault(IsFreeVid);
            if (vid == 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.noVidAvailable, Address));
                return -1;
            }
            return vid;
        }

        /// <summary>The valid VIDs from 2 up that no VLAN of the node uses.</summary>
        public List<int> AvailableVlanIDs
        {
            get { return Enumerable.Range(2, VLan.MAXVID - 1).Where(IsFreeVid).ToList(); }
        }

        /// <summary>
        /// Reserves the VID on the node in the next free row of its interface table (and of its
        /// MPLS interface table when asked); a VID in use is refused.
        /// </summary>
        public VLan AddVlan(int vlanId, ref MethodResult result, bool createMplsIf = false)
        {
            if (!IsFreeVid(vlanId))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.vidNotAvailable, new object[] { vlanId, Address }));
                return null;
            }
            int ifTableIndex = vlans.Count == 0 ? 1 : vlans.Max(v => v.IFTableIndex) + 1;
            int ifMplsTableIndex = !createMplsIf ? -1 : Math.Max(0, vlans.Count == 0 ? 0 : vlans.Max(v => v.IFMplsTableIndex)) + 1;
            var vlan = new VLan(this, vlanId, ifTableIndex, ifMplsTableIndex);
            vlans.Add(vlan);
            return vlan;
        }

        public void RemoveVLan(VLan vlan)
        {
            vlans.Remove(vlan);
        }

        /// <summary>
        /// Whether no VLAN service uses the VID as its automatic VLAN on this node; otherwise the
        /// service that does.
        /// </summary>
        public bool IsFreeAutoVlanId(int vlanId, out IVlanService serviceThatUsesTheVlanId)
        {
            serviceThatUsesTheVlanId = NC.ServiceList.OfType<IVlanService>()
                .FirstOrDefault(s => s.AllInvolvedNodes.Contains(this) && s.GetVlanIdForElement(this) == vlanId);
            return serviceThatUsesTheVlanId == null;
        }

        /// <summary>
        /// The steps that create the node's VLANs on the device; for a node that supports VLANs.
        /// </summary>
        public Scenario CreateVLANs()
        {
            var scenario = new Scenario(Address);
            var vlanNode = this as IVLanEnabledNode;
            if (vlanNode != null)
            {
                foreach (VLan vlan in vlans)
                {
                    scenario.Combine(vlanNode.CreateVLAN(vlan));
                }
            }
            return scenario;
        }

        #endregion

        #region Load helpers and measured models

        /// <summary>
        /// The node's load helpers; a node gets the DDMIB load helper ("ddmib") the first time.
        /// </summary>
        public List<ILoadHelper> LoadHelpers
        {
            get
            {
                lock (loadHelpers)
                {
                    if (loadHelpers.Count == 0)
                    {
                        loadHelpers.Add(IoContainer.Container.GetInstanceOfTypeByName<ILoadHelper>("ddmib",
                            new Dictionary<string, object> { { "networkElement", this }, { "factory", NC.DDMibFactory }, { "nc", NC } }));
                    }
                    return loadHelpers;
                }
            }
        }

        public void RegisterLoadHelper(NetworkElementNC element, ILoadHelper loadHelper)
        {
            if (element == this)
            {
                lock (loadHelpers)
                {
                    loadHelpers.Add(loadHelper);
                }
                return;
            }
            List<ILoadHelper> helpers;
            if (!elementLoadHelpers.TryGetValue(element, out helpers))
            {
                elementLoadHelpers[element] = helpers = new List<ILoadHelper>();
            }
            helpers.Add(loadHelper);
        }

        /// <summary>
        /// The load helpers registered for the element, else those of the node.
        /// </summary>
        public List<ILoadHelper> GetLoadHelpersForElement(IElementNc element)
        {
            List<ILoadHelper> helpers;
            return element != null && elementLoadHelpers.TryGetValue(element, out helpers) ? helpers : LoadHelpers;
        }

        /// <summary>
        /// The scenarios that bring the device to the node's configuration, each with its result.
        /// </summary>
        public List<KeyValuePair<Scenario, MethodResult>> Validate(bool saveSnmpAgent, bool traceScenario)
        {
            return LoadHelpers.SelectMany(h => h.ValidateNode(saveSnmpAgent, traceScenario)).ToList();
        }

        public List<KeyValuePair<Scenario, MethodResult>> LoadNode(bool saveSnmpAgent, Cookie cookie)
        {
            return LoadHelpers.SelectMany(h => h.ValidateNode(saveSnmpAgent, false, cookie)).ToList();
        }

        /// <summary>Reads the node's measured models from the database.</summary>
        public void DeserializeMeasuredModels()
        {
            foreach (ILoadHelper helper in LoadHelpers)
            {
                MethodResult result = MethodResult.OK;
                helper.GetMeasuredModel(ref result);
            }
        }

        private IEnumerable<IMeasuredModel> MeasuredModels
        {
            get { return LoadHelpers.Select(h => h.MeasuredModel).Where(m => m != null); }
        }

        private IEnumerable<IMeasuredModel> MeasuredPersistedModels
        {
            get { return LoadHelpers.Select(h => h.MeasuredModelPersisted).Where(m => m != null); }
        }

        public IEnumerable<IService> MeasuredServiceList
        {
            get { return MeasuredModels.SelectMany(m => m.ServiceList); }
        }

        public IEnumerable<IService> MeasuredPersistedServiceList
        {
            get { return MeasuredPersistedModels.SelectMany(m => m.ServiceList); }
        }

        public IEnumerable<IConnection> MeasuredConnectionList
        {
            get { return MeasuredModels.SelectMany(m => m.ConnectionList); }
        }

        public IEnumerable<IConnection> MeasuredPersistedConnectionList
        {
            get { return MeasuredPersistedModels.SelectMany(m => m.ConnectionList); }
        }

        public List<INCProtocol> MeasuredProtocolList
        {
            get { return MeasuredModels.SelectMany(m => m.ProtocolList).ToList(); }
        }

        public List<INCProtocol> MeasuredPersistedProtocolList
        {
            get { return MeasuredPersistedModels.SelectMany(m => m.ProtocolList).ToList(); }
        }

        public T GetMeasuredService<T>(Guid guid) where T : ServiceNC
        {
            return MeasuredServiceList.OfType<T>().FirstOrDefault(s => s.Guid == guid);
        }

        #endregion

        #region NetworkElementNC

        public override List<INode> GetInvolvedNodesToLoad()
        {
            return new List<INode> { this };
        }

        public override List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes)
        {
            var list = new List<T>();
            MethodResult result = MethodResult.OK;
            foreach (INetworkElement child in GetChildren<INetworkElement>(ref result))
            {
                var address = ((IAddressable)child).Address as T;
                if (address != null && addressTypes.Contains(address.AddressType))
                {
                    list.Add(address);
                }
            }
            return list;
        }

        public override List<Address> GetUserManagementComponents()
        {
            return new List<Address> { Address };
        }

        public override bool IsRelatedToNode(Address nodeAddress)
        {
            return nodeAddress.NodeAddress.Equals(Address);
        }

        #endregion

        public override string ToString()
        {
            return string.Format("{0} {1}", Type, Address);
        }
    }
}
