/*
 * Models a link-aggregation (LAG) port that belongs to an aggregatable parent element, with its
 * member ports held as its children. The constructor takes the LAG name from the parent and links
 * the Description and Protocol properties to the node's element manager; the public properties
 * then read and write those properties by type name. Port behaviour such as up/down scenarios,
 * QoS, switch-port status, path cost and compatibility is derived from the members. Static helpers
 * choose a free LAG number and validate candidate port sets. Delete takes the LAG out of its
 * services, waits for replacement ports found by name, reinserts them, raises an MSTP update and
 * serializes the affected objects.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using static BELROBEX.NCDefinitions;
using BELROBEX.NetworkConfigurator.AclIpXtran;
using BELROBEX.NetworkConfigurator.DomainEvents;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.MSTP;
using BELROBEX.NetworkConfigurator.Mirroring;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using System.Diagnostics;
using BELROBEX.NetworkConfigurator.UserQos;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.IocContainer;

namespace BELROBEX.NetworkConfigurator.LinkAggregation
{
    public class LinkAggregation : NCPort,
        IGMPSnooping.IIGMPSnoopingPort,
        Layer2.INCPort,
        AclIpXtran.IIpAclPort,
        MACACL.IMACACLPort,
        Service.INCPortServiceEthernet,
        VRF.IVrfPort,
        Mirroring.IMirroringPort,
        Port.IFrontPort,
        MSTP.IMstpPort,
        ILinkAggregation,
        UserQos.IUserQosPort
    {
        /// <summary>
        /// Stored as an int in the Protocol property; Manual is 1, which is the value
        /// Protocol.GetDefaultValue returns.
        /// </summary>
        public enum LinkAggregationProtocol
        { 
            Manual=1, 
            LACP=2 
        }

        #region Properties
        /// <summary>
        /// These nested property types serve as keys: their type names ("Description", "Protocol")
        /// are the lookup names that PortDescription and LagProtocol use.
        /// </summary>
        public class Description:NCPropertyImplementation<string>{ }
        public class Protocol : NCPropertyImplementation<int>{ public override int GetDefaultValue() { return (int)LinkAggregationProtocol.Manual; } }
        #endregion Properties


        #region Constructors
        /// <summary>
        /// The name is set only when the parent implements IAggregatableElement. Both properties
        /// are linked to this.Node.ElementManager at the element data's address, so Node must
        /// already be available once the base constructor returns.
        /// </summary>
        public LinkAggregation(INetworkConfigurator nc, NetworkElementData networkElementData, INetworkElement parent)
            : base(nc, networkElementData, parent)
        {
            var aggregatableElement = this.Parent as IAggregatableElement;
            if (aggregatableElement != null)
            {
                MethodResult res = new MethodResult();
                // PortNumber, set up by the base constructor, is used to ask the parent for the
                // LAG name; the SetName outcome in res is not inspected.
                base.SetName(aggregatableElement.GetPortNameForLag(this.PortNumber), ref res);
            }

            // Handlers are resolved from the IoC container once per instance; PortDescription and
            // ChangeSubscriptionNC use them later.
            this.notificationHandlerProperties = IoContainer.Container.GetInstanceOf<INCElementNotificationHandlerPropertyChanges>();
            this.notificationHandler = IoContainer.Container.GetInstanceOf<INCElementNotificationHandlerCompositionChanges>();
            
            this.AddProperty(new GenericEMLinkedProperty<string>(this, new Description(), networkElementData.ElementAddress, this.Node.ElementManager));
            this.AddProperty(new GenericEMLinkedProperty<int>(this, new Protocol(), networkElementData.ElementAddress, this.Node.ElementManager));
        }

        #endregion Constructors

        #region constants
        /// <summary>
        /// Subtracted from the computed cost in GetDefaultPathCost; Delete also uses it as the
        /// pause, in milliseconds, between port lookups.
        /// </summary>
        private const int PATHCOST_OFFSET = 100;
        #endregion constants

        #region fields
        private readonly INCElementNotificationHandlerCompositionChanges notificationHandler;
        private readonly INCElementNotificationHandlerPropertyChanges notificationHandlerProperties;
        /// <summary>
        /// Maps a member's default path cost to a weight that GetDefaultPathCost sums over all
        /// members.
        /// </summary>
        protected readonly Dictionary<int, int> TablePortSpeeds = new Dictionary<int, int>
        {
            {20000,1},
            {2000,2}
        };
        #endregion fields


        #region Public Methods
        /// <summary>
        /// Builds a new LAG with this LAG's current address and parent, then copies each member
        /// through its own CopyPort and attaches the copy as a child. All copies share one result,
        /// and the loop does not check it, so a failing member does not stop the later copies. The
        /// protocol is set last, overriding the Manual default the new constructor installed.
        /// </summary>
        public override BELROBEX.NetworkConfigurator.Layer2.INCPort CopyPort(ref BELROBEX.Common.MethodResult result)
        {
            var copyData = new NetworkElementData(GetElementAddress(), this.PortType);
            var linkAggregation = new LinkAggregation(NC, copyData,this.Parent);
           
            foreach(var port in this.AggregatedPorts)
            {
                var copy = port.CopyPort(ref result);
                copy.Parent = linkAggregation;
                linkAggregation.AddToChildren(copy, ref result);
            }
            linkAggregation.LagProtocol = this.LagProtocol;
            
            return linkAggregation;
        }
        #endregion Public Methods

        #region Public Properties
        /// <summary>
        /// A notification carrying the configured value is sent only when SetPropertyValue returns
        /// true; Dirty is set in every case.
        /// </summary>
        public string PortDescription
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<string>(typeof (Description).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                if ((SetPropertyValue<string>(typeof(Description).Name, value, ref result)))
                {
                    IProperty property = GetProperty(typeof(Description).Name);
                    notificationHandlerProperties.ElementPropertyChanged(Address, property.GetPropertyData(Selection.Configured, ref result));
                }
                Dirty = true;
            }
        }

        /// <summary>
        /// The stored int is cast straight to the enum, so a stored value other than 1 or 2 gives
        /// an unnamed enum value. Setting sends no notification and does not touch Dirty, unlike
        /// PortDescription.
        /// </summary>
        public LinkAggregationProtocol LagProtocol
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return (LinkAggregationProtocol)GetPropertyValue<int>(typeof(Protocol).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                SetPropertyValue<int>(typeof(Protocol).Name, (int)value, ref result);
            }
        }

        public override Address Address
        {
            // Built from the aggregatable parent's address with subtype LAG; if the parent is not
            // an IAggregatableElement, AggregatableParentElement is null and reading this property
            // throws NullReferenceException.
            get { return Address.CreatePortAddress(AggregatableParentElement.Address, DatabaseId, ElementName, PortNumber, AddressSubtypes.LAG); }
        }

        public IAggregatableElement AggregatableParentElement { get { return Parent as IAggregatableElement; } }
        #endregion Public Properties

        #region Public Static Methods
        public override ICollection<int> GetPortNumbers()
        {
            return AggregatedPortNumbers;
        }
        /// <summary>
        /// Scans the parent's LAG numbers in their listed order and returns the first one not
        /// already used by a LinkAggregation among its ports. Example: available [1,2,3] and used
        /// [1,3] give 2. When every number is used, or none exist, it returns -1 and adds an error
        /// carrying the count of available numbers.
        /// </summary>
        internal static int GetFreeLagNumber(IAggregatableElement element, ref MethodResult result)
        {
            int resultLagNumber = -1;
            List<int> usedLAGNumbers = GetUsedLagNumbers(element);
            List<int> availableLAGNumbers = element.GetLagNumbers();
            int allLagCounts = availableLAGNumbers.Count;
            foreach (int lagIndex in availableLAGNumbers)
            {
                if (!usedLAGNumbers.Contains(lagIndex))
                {
                    resultLagNumber = lagIndex;
                    break;
                }
            }
            if(resultLagNumber == -1)
                result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationImpossibleNoFreeLAGNumbers, allLagCounts));
            return resultLagNumber;
        }
        /// <summary>
        /// Only ports that are LinkAggregation instances contribute their PortNumber; all other
        /// ports are skipped.
        /// </summary>
        private static List<int> GetUsedLagNumbers(IAggregatableElement element)
        {
            List<int> usedLAGNumbers = new List<int>();
            foreach (INCPort port in element.PortList)
            {
                LinkAggregation lag = port as LinkAggregation;
                if (lag != null)
                    usedLAGNumbers.Add(lag.PortNumber);
            }
            return usedLAGNumbers;
        }
        #endregion Public Static Methods

        #region Public Methods
        /// <summary>
        /// After the base call, CompositionChanges or AllChanges reaches the composition handler,
        /// and AllPropertyChanges, ConfiguredPropertyChanges or AllChanges reaches the property
        /// handler; AllChanges therefore reaches both.
        /// </summary>
        public override void ChangeSubscriptionNC(NotificationProfile profile, SubscriptionType subscriptionType, ref MethodResult result)
        {
            base.ChangeSubscriptionNC(profile, subscriptionType, ref result);

            if (profile == NotificationProfile.CompositionChanges || profile == NotificationProfile.AllChanges)
            {
                notificationHandler.ChangeSubscription(profile, subscriptionType);
            }

            if (profile == NotificationProfile.AllPropertyChanges ||
                profile == NotificationProfile.ConfiguredPropertyChanges ||
                profile == NotificationProfile.AllChanges)
            {
                notificationHandlerProperties.ChangeSubscription(profile, subscriptionType);
            }
        }

        public override Address GetElementAddress()
        {
            return this.Address;
        }

        /// <summary>
        /// Members are this element's INCPort children; the result from GetChildren is discarded.
        /// </summary>
        public override List<INCPort> AggregatedPorts
        {
            get
            {
                var ret = new MethodResult();
                return GetChildren<INCPort>(ref ret);
            }
        }

        /// <summary>
        /// Starts from the base lookup; for port addresses a matching member overrides it. The cast
        /// (T)port throws InvalidCastException if the member is not a T.
        /// </summary>
        public override T FindChild<T>(Address childAddress)
        {
            T result = base.FindChild<T>(childAddress);  
              
            if(childAddress.AddressType == AddressType.PortAddress)
            {
                foreach(var port in this.AggregatedPorts)
                {
                    if (port.Address.Equals(childAddress))
                    {
                        result = (T)port;
                        break;
                    }  
                }
            }

            return result;
        }
          
        #endregion Public Methods

        /// <summary>
        /// First asks the parent to bring the LAG itself up at its hardware port number, then
        /// merges each member's own up scenario into that scenario.
        /// </summary>
        public override Scenario SetPortUp()
        {
            Scenario scenario = AggregatableParentElement.SetLagPortUp(this.Address, this.HardwarePortNumber);

            foreach (var port in AggregatedPorts)
            {
                scenario.Combine(port.SetPortUp());              
            }
            return scenario;
        }

        /// <summary>
        /// Same order as SetPortUp: the LAG's own down scenario first, then each member's.
        /// </summary>
        public override Scenario SetPortDown()
        {
            Scenario scenario = AggregatableParentElement.SetLagPortDown(this.Address, this.HardwarePortNumber);

            foreach (var port in AggregatedPorts)
            {
                scenario.Combine(port.SetPortDown());
            }
            return scenario;
        }

        /// <summary>
        /// Returns the children's port numbers in child order; GetPortNumbers returns this list.
        /// </summary>
        public List<int> AggregatedPortNumbers
        {
            get
            {
                List<int> aggregatedPortNumbers = new List<int>();
                MethodResult getChildrenResult = new MethodResult();

                foreach (INCPort port in GetChildren<INCPort>(ref getChildrenResult))
                {
                    aggregatedPortNumbers.Add(port.PortNumber);
                }

                return aggregatedPortNumbers;
            }
        }

        #region Low level helper
        /// <summary>
        /// True only when the ports share exactly one LoadOwner; an empty list has zero distinct
        /// owners and therefore also fails with the illegal-combination error.
        /// </summary>
        public static bool InsertedPortsAreFromASingleLoadOwner(IEnumerable<INCPort> portList, ref MethodResult result)
        {
            if(portList.Select(p => p.LoadOwner).Distinct().Count() != 1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationImpossibleIllegalPortCombination));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces the incoming result with OK before checking. Only 2 to 8 ports are accepted;
        /// outside that range only aggregationTooManyPorts is recorded and no member is examined.
        /// Example: 9 ports yields that single error. Inside the range, the loop stops at the first
        /// port that fails.
        /// </summary>
        public bool IsLegalPortCombination(IEnumerable<INCPort> portList, ref MethodResult result)
        {
            result = MethodResult.OK;
            if(portList.Count() > 8 || portList.Count() < 2)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationTooManyPorts, this.Address));
            }
            else
            {
                foreach(var port in portList)
                {
                    // Checks run in this order: aggregatable, not a router port, unconnected, same
                    // node and load owner, then placement; only the first failing check adds an
                    // error for a port.
                    if(!(port is IAggregatablePort))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationImpossibleNotAggregatablePort, port.Address));
                    }
                    else if (port.IsRouterPort)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.routerPortCannotBeInsertedIntoLAG, port.Address));
                    }
                    else if (port.Connections.Count > 0)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationImpossiblePortInUse, port.Address));
                    }
                    else if (port.Node != this.Node || port.LoadOwner != this.LoadOwner)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationImpossibleIllegalPortCombination));
                    }
                    else if (this.Card == null && port.Parent != Node && port.Parent != this)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationMultipleLoadOwners, port.Address));
                    }
                    else if (this.Card != null && port.LoadOwner != this.Card && port.Parent != this)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationMultipleLoadOwners, port.Address));
                    }

                    if (!result.Success)
                        break;
                }
            }

            return result.Success;
        }

        /// <summary>
        /// Linear search of the members by address; returns null when none matches.
        /// </summary>
        public INCPort FindPort(Address portAddress)
        {
            INCPort result = null;
            foreach (INCPort lagPort in this.AggregatedPorts)
            {
                if(lagPort.Address.Equals(portAddress))
                {
                    result = lagPort;
                    break;
                }
            }
            return result;
        }
               
        #endregion

        #region INCPort implementation
        /// <summary>
        /// A LAG with no members counts as QoS-configurable; otherwise at least one member must be.
        /// </summary>
        public override bool QosConfigurable
        {
            get { return AggregatedPorts.Count == 0 ? true : AggregatedPorts.Any(p => p.QosConfigurable); }
        }

        /// <summary>
        /// A LAG with no members counts as a switch port; otherwise at least one member must be.
        /// </summary>
        public override bool IsSwitchPort
        {
            get { return AggregatedPorts.Count == 0 ? true : AggregatedPorts.Any(p => p.IsSwitchPort); }
        }

        /// <summary>
        /// Only members implementing IMstpPort contribute, and service and dataTable are passed to
        /// them unchanged.
        /// </summary>
        public int GetDefaultPathCost(IService service= null, System.Data.DataTable dataTable = null)
        {
            int speeds = 0;
            foreach (var port in AggregatedPorts)
            {
                if(port is IMstpPort)
                {
                    int speed = (port as IMstpPort).GetDefaultPathCost(service,dataTable);
                    // Maps each member's own default path cost to a weight through
                    // TablePortSpeeds; only the keys 20000 and 2000 are present, so a member with
                    // another path cost adds no weight.
                    int weight;
                    if (this.TablePortSpeeds.TryGetValue(speed, out weight))
                        speeds += weight;
                }
                    
            }
            // Worked example: two members reporting 20000 each map to 1+1=2, giving
            // 20000/2-100=9900. A LAG with no member weight (no MSTP members, or only members
            // whose path cost is not in TablePortSpeeds) keeps the MSTP default path cost.
            return speeds == 0 ? MSTP.MSTP.DEFAULT_PATH_COST : (int)20000 / speeds - PATHCOST_OFFSET;
        }

        /// <summary>
        /// Compatible only with another LinkAggregation that has the same number of members; the
        /// members themselves are not compared.
        /// </summary>
        public override bool IsCompatibleWith(INCPort cloudPort)
        {
            bool result = false;
            LinkAggregation linkAggregation = cloudPort as LinkAggregation;
            if (linkAggregation != null)
                result = linkAggregation.AggregatedPorts.Count == this.AggregatedPorts.Count;
            return result;
        }
        /// <summary>
        /// True only if every member accepts the connection type, so a LAG with no members accepts
        /// any type.
        /// </summary>
        public override bool IsCompatibleWith(ConnectionTypes externallanType)
        {
            bool result = true;

            foreach (var port in AggregatedPorts) 
            {
                if (!port.IsCompatibleWith(externallanType))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// The hardware port number is assigned by the parent element, not stored on the LAG.
        /// </summary>
        protected override int InternalGetHardwarePortNumber
        {
            get { return AggregatableParentElement.GetHardwarePortNumber(this); }
        }

        public override string PortType
        {
            get { return AggregatableParentElement.GetLagPortType(); }
        }

        /// <summary>
        /// Compares error counts before and after, so errors already in the result do not turn the
        /// answer false. A connected LAG reports its first connection, and each enabled protocol
        /// may add errors through CanBeAutoRemoved.
        /// </summary>
        public override bool CanBeDeleted(ref MethodResult result)
        {
            int errorsBefore = result.Errors.Count;

            if (this.Connections.Count > 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.aggregationImpossiblePortInUse, this.Address, this.Connections[0].Address));
            }

            foreach (INCProtocol protocol in this.GetAllEnabledProtocols())
            {
                protocol.CanBeAutoRemoved(this, ref result);
            }

            return result.Errors.Count == errorsBefore;
        }
        #endregion

        #region ISerializible Implementation
        /// <summary>
        /// arguments must hold exactly one List&lt;INCPort&gt;, otherwise Single throws. Services,
        /// enabled protocols and each Ethernet service's tag/untag config for this LAG are captured
        /// before RemovePort runs. The captured list of Ethernet services later provides the
        /// dictionary keys for restoring the VLAN config.
        /// </summary>
        public override void Delete(IConfigDbAccess database, int transactionId, ref MethodResult methodResult, params object[] arguments)
        {
            List<IService> services = Services;
            List<INCProtocol> protocols = new List<INCProtocol>(GetAllEnabledProtocols());
            Dictionary<Service.Ethernet, VlanServiceTagUntagConversionConfig> currentVlanTagsUntagsConfigs = services.OfType<Service.Ethernet>().ToDictionary(s => s, s => s.GetVlanServiceTagUntagConversionConfig(this));

            // Remove the port from all associated services before deleting it
            foreach (IService service in services)
            {
                service.RemovePort(this, true, ref methodResult);
            }

            // Errors from the removals are cleared, so only the reinsertion and later steps decide
            // whether the event and serialization run.
            methodResult.Clear();
            List<INCPort> deletedServicePorts = new List<INCPort>(arguments.OfType<List<INCPort>>().Single());

            List<INCPort> reappliedPorts = new List<INCPort>();
            foreach (IAggregatablePort port in deletedServicePorts.OfType<IAggregatablePort>())
            {
                Interface.IAggregatableElement lagParent = port.ParentCard;
                INCPort newServicePort;     // ports are matched by name for now, since we cannot know the DatabaseId anymore (port gets deleted)

                // Polls for up to about 2000 ms, pausing 100 ms between attempts and stopping as
                // soon as the parent returns a port for the name with trailing 'E' characters
                // trimmed.
                Stopwatch stopwatch = Stopwatch.StartNew();
                do
                {
                    newServicePort = lagParent.FindPort(port.Name.TrimEnd(new[] { 'E' }));
                    if (newServicePort != null)
                        break;
                    System.Threading.Thread.Sleep(PATHCOST_OFFSET);
                }
                while (stopwatch.ElapsedMilliseconds < 2000);
                
                stopwatch.Stop();
                // When no port is found in time, portNotFound is added and the remaining deleted
                // ports are not processed; the success checks below then skip the MSTP event and
                // serialization.
                if (newServicePort == null)
                {
                    methodResult.AddErrorCode(new NCMethodResult(NCErrorCode.portNotFound,
                        port.Address));
                    break;
                }
                reappliedPorts.Add(newServicePort);

                foreach (IService service in services)
                {
                    // The result is cleared before each insert, so only the last service's insert
                    // outcome reaches the success check below.
                    methodResult.Clear();
                    service.InsertPort(newServicePort, true, ref methodResult);

                    Service.Ethernet ethService = service as Service.Ethernet;
                    if (ethService != null)
                    {
                        // Reapply the definition of the old service port
                        ethService.SetVlanTagUntagConfig(newServicePort.Address, currentVlanTagsUntagsConfigs[ethService]);
                    }
                }
            }

            if(methodResult.Success)
            {
                // This LAG and the ports that were reapplied are passed to the MSTP update event;
                // errors from handling the event are merged into the result.
                UpdateAvailableMstpPortsDomainEvent mstpDomainEvent = new UpdateAvailableMstpPortsDomainEvent(new List<INCPort>{this}, reappliedPorts);
                BELROBEX.Common.DomainEvents.Raise(mstpDomainEvent);
                methodResult.AddErrorCodes(mstpDomainEvent.Result);
            }

            if(methodResult.Success)
            {
                // Services are serialized first, then the node, then each captured protocol. The
                // result is cleared before the node and before each protocol, so those steps run
                // regardless of earlier serialization errors.
                foreach(IService service in services)
                {
                    service.Serialize(database, transactionId, ref methodResult);
                }

                methodResult.Clear();
                Node.Serialize(database, transactionId, ref methodResult);

                foreach(INCProtocol protocol in protocols)
                {
                    methodResult.Clear();
                    protocol.Serialize(database, transactionId, ref methodResult);
                }

                // For each deleted port with a user-QoS protocol enabled, removes that port's
                // entry from the protocol's port map and writes the protocol back to the database.
                foreach(INCPort deletedPort in deletedServicePorts)
                {
                     if(deletedPort.GetAllEnabledProtocols().Any(p => p is IUserQosProtocol))
                            {
                                IUserQosProtocol protocol = deletedPort.GetAllEnabledProtocols().First(p => p is IUserQosProtocol) as IUserQosProtocol;
                                if (protocol != null)
                                {
                                    KeyValuePair<IUserQosPort, UserQosPortProperty> userQosPort = protocol.UserQosPorts.FirstOrDefault(p => p.Key.Equals(deletedPort));
                                    if (userQosPort.Key != null)
                                    {
                                        Dictionary<IUserQosPort, UserQosPortProperty> newPorts = protocol.UserQosPorts;
                                        newPorts.Remove(userQosPort.Key);
                                        protocol.UserQosPorts.Clear();
                                        protocol.UserQosPorts = newPorts;
                                        protocol.Serialize(database, transactionId, ref methodResult);
                                    }
                                }
                            }
                }

                methodResult.Clear();
                // Ends with Unserialize, which does nothing in this class.
                Unserialize(database, transactionId, ref methodResult);     
               
            }
        }

        public override void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            // Deliberate NOP - the LAG port gets serialized via the service - the ports aren't the actual physical ports they're derived from
        }
        #endregion

        #region IAggregatableService Implementation
        /// <summary>
        /// True when both LAGs have the same member count and every member address of this LAG
        /// appears among the other's aggregated addresses; member order does not matter.
        /// </summary>
        public bool HasSameAggregatedPortsAs(LinkAggregation lagToCompareWith)
        {
            if (AggregatedPorts.Count != lagToCompareWith.AggregatedPorts.Count)
            {
                return false;
            }

            foreach (INCPort port in AggregatedPorts)
            {
                if (!lagToCompareWith.AggregatedPortAddresses.Contains(port.Address))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region IPortFilteringInfo Implementation
        /// <summary>
        /// No limit on MAC addresses is applied to a LAG.
        /// </summary>
        public int GetMaxNumberOfMACAddresses()
        {
            return int.MaxValue;
        }

        public bool CanAddToMacAcl
        {
            get { return true; }
        }
        #endregion

        #region IVrfPort Implementation
        public ILink MyLink
        {
            get;
            set;
        }
        #endregion

        #region IMirroringPort Implementation
        /// <summary>
        /// A LAG is never offered as a mirroring destination; the property is virtual, so a derived
        /// type may return another value.
        /// </summary>
        public virtual bool CanBeUsedAsPortMirroringDestination
        {
            get { return false; }
        }

        public PortFamily PortFamily
        {
            get { return PortFamily.l2; }
        }

        #endregion

    }
}
