/*
 * Maintains CPU QoS settings for switch cards as a single configurator protocol, storing each
 * card's rate limits, queue mappings and MAC-move limits as properties of a protocol dependent
 * element (PDE) keyed by card. The CpuQosCards property converts between those stored properties
 * and per-card CpuQosCardProperty objects, parsing stored text back into enums and integer pairs.
 * When changes are planned for a CPU QoS enabled element, GetPDEModificationScenarios compares
 * this expected protocol with its measured counterpart, looked up in the measured model by this
 * protocol's Guid, and emits steps only for differing settings before loading newly added cards.
 * Unloading restores the CPU defaults from the measured card settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IWCF;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.NetworkConfigurator.Interface;
using static BELROBEX.NetworkConfigurator.MeasuredModel;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.CpuQos
{
    public class CpuQos : NCProtocol, ICpuQosProtocol
    {
        public static string DefaultName { get; } = "DefaultCpuQos";
        public static Address ProtocolAddress => Address.FromString("PROTOCOL://" + ProtocolTypeName + "/" + DefaultName);

        /// <summary>
        /// Second half of each egress-mapping key; the CpuQosCards getter turns the letters of the
        /// stored key text back into a member.
        /// </summary>
        [DataContract]
        public enum PriorityType
        {
            [EnumMember]
            None,
            [EnumMember]
            VlanPri,
            [EnumMember]
            IpDscp
        }

        /// <summary>
        /// First half of the ingress and egress mapping keys; the CpuQosCards getter converts
        /// stored key text back into these members.
        /// </summary>
        [DataContract]
        public enum Protocols
        {
            [EnumMember]
            Others = 0,
            [EnumMember]
            Stp = 1,
            [EnumMember]
            La = 4,
            [EnumMember]
            Erps = 8,
            [EnumMember]
            Lldp = 14,
            [EnumMember]
            Igmp = 15,
            [EnumMember]
            DhcpClient = 17,
            [EnumMember]
            Rip = 18,
            [EnumMember]
            Ospf = 19,
            [EnumMember]
            Ets = 23,
            [EnumMember]
            Pim = 29,
            [EnumMember]
            Vrrp = 32,
            [EnumMember]
            DhcpSrvrly = 49,
            [EnumMember]
            UnknownMcData = 54,
            [EnumMember]
            ArpUcast = 56,
            [EnumMember]
            ArpBcast = 57,
            [EnumMember]
            UnknownUcData = 58,
            [EnumMember]
            Mrp = 60,
        }

        /// <summary>
        /// Defaults handed out by the property implementations near the end of the class; 0 for the
        /// priority type is PriorityType.None, the enum's first member.
        /// </summary>
        private static readonly int DEFAULT_PRIORITY_TYPE = 0;
        private static readonly int DEFAULT_MAXRATE = 1000;
        private static readonly int DEFAULT_MAXBURST = 0;
        private static readonly int DEFAULT_MACMOVEQUEUE = 2;
        private static readonly int DEFAULT_MACMOVEMAXRATE = 200;
        private static readonly int DEFAULT_MACMOVEMAXBURST = 100;

        /// <summary>
        /// Only card-address elements join the protocol; any other address type leaves the protocol
        /// unchanged and records cannotAddElementToProtocol in result. The card path returns
        /// without touching result, so error codes already in it remain.
        /// </summary>
        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            if (element.AddressType == AddressType.CardAddress)
            {
                AddCard(element as ICpuQosCard);
                return;
            }

            result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotAddElementToProtocol, element));
        }
        /// <summary>
        /// The CpuQosCards setter uses the PDE returned here to write the card's properties.
        /// </summary>
        private IProtocolDependentElement AddCard(ICpuQosCard card)
        {
            return AddProtocolDependentElement(card);
        }

        /// <summary>
        /// Properties exist only when exactly one element is passed and it is a card; any other
        /// list, including an empty one, gets none. The CpuQosCards getter and setter address these
        /// properties by the nameof of each implementation class.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            var properties = new List<IProperty>();

            if (elementList.Count == 1 && elementList[0].AddressType == AddressType.CardAddress)
            {
                properties.Add(new GenericNCProperty<int>(this, new MaxRateValue(), setDefaultValue: false));
                properties.Add(new GenericNCProperty<int>(null, new MaxBurstValue(), setDefaultValue: false));
                properties.Add(new GenericNCProperty<int>(null, new PriorityTypeProp(), setDefaultValue: false));
                properties.Add(new GenericNCSequentialListProperty<string>(null, new RateLimit2QueueMapping()));
                properties.Add(new GenericNCSequentialListProperty<string>(null, new ProtocolIngressQueueMapping()));
                properties.Add(new GenericNCSequentialListProperty<string>(null, new ProtocolEgressQueueMapping()));
                properties.Add(new GenericNCProperty<int>(null, new MacMoveQueueValue(), setDefaultValue: false));
                properties.Add(new GenericNCProperty<int>(null, new MacMoveMaxRateValue(), setDefaultValue: false));
                properties.Add(new GenericNCProperty<int>(null, new MacMoveMaxBurstValue(), setDefaultValue: false));
            }

            return properties;
        }

        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element) => 1; // only one instance - the protocol is a management details only

        /// <summary>
        /// result is set to OK up front, so this never reports an error. Only a node address is
        /// acted on: its PDE is deleted first and then the protocol is disabled on the node; card
        /// elements passed here are left alone.
        /// </summary>
        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            result = MethodResult.OK;

            if (element.AddressType == AddressType.NodeAddress)
            {
                DeleteProtocolDependentElement(element);
                element.DisableProtocol(this);
            }
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            // the protocol is a management details only
            return new List<string>();
        }

        public override T GetDefaultDDMibPropertyValue<T>(IProtocolDependentElement pde, string propertyName, int ddmibVersion)
        {
            // the protocol is a management details only
            return default(T);
        }

        /// <summary>
        /// Removal is never blocked here and result is left unchanged; DeleteAllowed below behaves
        /// the same way.
        /// </summary>
        public override bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result)
        {
            return true;
        }

        public override bool DeleteAllowed(ref MethodResult result)
        {
            return true;
        }

        /// <summary>
        /// Returns a scenario for the element's address with no steps added.
        /// </summary>
        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            return new Scenario(element.Address);
        }

        /// <summary>
        /// Only a CPU QoS enabled element gets steps: every card PDE of this protocol goes to
        /// UnloadPdes, which restores CPU defaults from the measured card settings. Any other
        /// element gets a scenario with no steps.
        /// </summary>
        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            var scenario = new Scenario(element.Address);

            if (element is ICpuQosEnabledElement switchElement)
            {
                var cpuProtocolDependentElements = DependentElements.Where(pde => pde.NcElement is ICpuQosCard).ToList();
                scenario.Combine(UnloadPdes(switchElement, cpuProtocolDependentElements, measuredModel));
            }
            return scenario;
        }

        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            // NC element does not support any properties that should be instantly loaded to switch
            return new Scenario(element.Address);
        }

        /// <summary>
        /// Modifications are combined before loads, and pdesToUnload is not used. Elements that are
        /// not CPU QoS enabled get no steps.
        /// </summary>
        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element,
                                                            ICollection<IProtocolDependentElement> pdesToLoad,
                                                            ICollection<IProtocolDependentElement> pdesToUnload,
                                                            ICollection<PDEModificationInfo> pdesToModify,
                                                            IMeasuredModel measuredModel)
        {
            var scenario = new Scenario(element.Address);

            if (element is ICpuQosEnabledElement switchElement)
            {
                scenario.Combine(ModifyPdes(switchElement, pdesToModify, measuredModel));
                scenario.Combine(LoadPdes(switchElement, pdesToLoad));
            }
            return scenario;
        }

        /// <summary>
        /// A PDE adds no step when it is not a card or when the measured model holds no protocol
        /// with this Guid. A card absent from the measured protocol's CpuQosCards makes the
        /// dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private Scenario UnloadPdes(ICpuQosEnabledElement element, ICollection<IProtocolDependentElement> pdesToUnload, IMeasuredModel measuredModel)
        {
            var scenario = new Scenario(element.Address);

            foreach (var pdeToUnload in pdesToUnload)
            {
                if (pdeToUnload.NcElement is ICpuQosCard card 
                    && measuredModel.FindNetworkElement<ICpuQosProtocol>(Guid) is ICpuQosProtocol protocol)
                {
                    var cpuQosCardProperty = protocol.CpuQosCards[card];

                    scenario.Combine(element.LoadCpuDefaults(cpuQosCardProperty));                    
                }
            }
            return scenario;
        }

        /// <summary>
        /// Sends the full expected settings of each newly added card, read from this protocol's
        /// CpuQosCards. Each CpuQosCards[card] access rebuilds the whole dictionary from all PDEs.
        /// </summary>
        private Scenario LoadPdes(ICpuQosEnabledElement element, ICollection<IProtocolDependentElement> pdesToLoad)
        {
            var scenario = new Scenario(element.Address);
            foreach (var pdeToLoad in pdesToLoad)
            {
                if (pdeToLoad.NcElement is ICpuQosCard card)
                {
                    scenario.AddComment($"LOAD: CpuQos for card {card}");

                    // The total rate limit is sent only when MaxRate has a value; MaxBurst is
                    // passed as stored.
                    if (CpuQosCards[card].MaxRate is int maxRate)
                    {
                        scenario.Combine(element.LoadCpuQosTotalRateLimit(maxRate, CpuQosCards[card].MaxBurst));
                    }
                    // The queue rate limit and both protocol mappings are always sent, even when
                    // their dictionaries are empty.
                    scenario.Combine(element.LoadCpuQosQueueRateLimit(CpuQosCards[card].RateLimit2QueueMapping));
                    scenario.Combine(element.LoadCpuQosProtocolIngressQueueMapping(CpuQosCards[card].ProtocolIngressQueueMapping));
                    // ModifyPdes passes the measured egress mapping in this second position; a
                    // fresh load passes an empty array.
                    scenario.Combine(element.LoadCpuQosProtocolEgressQueueMapping(CpuQosCards[card].ProtocolEgressQueueMapping,
                        new KeyValuePair<Tuple<Protocols, PriorityType>, Tuple<int, int>>[0]));

                    if (CpuQosCards[card].MacMoveQueue is int macMoveQueue)
                    {
                        scenario.Combine(element.LoadMacMoveQueue(macMoveQueue));
                    }

                    // The MAC-move rate limit needs both rate and burst; with either unset,
                    // nothing is sent.
                    if(CpuQosCards[card].MacMoveMaxRate is int macMoveMaxRate)
                    {
                        if (CpuQosCards[card].MacMoveMaxBurst is int macMoveMaxBurst)
                        {
                            scenario.Combine(element.LoadMacMoveRateLimit(macMoveMaxRate, macMoveMaxBurst));
                        }
                    }
                }
            }
            return scenario;
        }

        /// <summary>
        /// For each PDE pair, expected settings come from this protocol and measured ones from the
        /// measured protocol with the same Guid, and a step is added only for settings that differ.
        /// Pairs where either side is not a card, or where no measured protocol is found, are
        /// skipped.
        /// </summary>
        private Scenario ModifyPdes(ICpuQosEnabledElement element, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            var scenario = new Scenario(element.Address);

            foreach (var pdeToModify in pdesToModify)
            {
                if (pdeToModify.ExpectedPDE.NcElement is ICpuQosCard card &&
                    pdeToModify.MeasuredPDE.NcElement is ICpuQosCard measuredCard &&
                    measuredModel.FindNetworkElement<ICpuQosProtocol>(Guid) is ICpuQosProtocol protocol)
                {
                    var measureCpuQos = protocol.CpuQosCards[measuredCard];
                    var expectedCpuQos = CpuQosCards[card];

                    // Sent when MaxRate is set and the rate or the burst differs. Example:
                    // expected 1000/0 against measured 1000/50 differs in burst, so
                    // LoadCpuQosTotalRateLimit(1000, 0) is added.
                    if (expectedCpuQos.MaxRate != null && 
                        ((expectedCpuQos.MaxRate != measureCpuQos.MaxRate) || (expectedCpuQos.MaxBurst != measureCpuQos.MaxBurst)))
                    {
                        scenario.Combine(element.LoadCpuQosTotalRateLimit(expectedCpuQos.MaxRate.Value, expectedCpuQos.MaxBurst));
                    }

                    // Only Item1, the new or changed entries, is sent for this and the two
                    // protocol mappings below; Item2 removals are not turned into any step here.
                    Tuple<KeyValuePair<byte, Tuple<int, int>>[], byte[], KeyValuePair<byte, Tuple<int, int>>[]>
                        queueRateLimitAddRemove = GetAddRemoves(expectedCpuQos.RateLimit2QueueMapping, measureCpuQos.RateLimit2QueueMapping, removeModifies: false, addModifies: true);

                    if (queueRateLimitAddRemove.Item1.Any())
                    {
                        scenario.Combine(element.LoadCpuQosQueueRateLimit(queueRateLimitAddRemove.Item1));
                    }

                    Tuple<KeyValuePair<Protocols, int>[], Protocols[], KeyValuePair<Protocols, int>[]>
                        protocolIngressQueueMapping = GetAddRemoves(
                                                                    expectedCpuQos.ProtocolIngressQueueMapping,
                                                                    measureCpuQos.ProtocolIngressQueueMapping,
                                                                    removeModifies: false, addModifies: true
                                                                   );

                    if (protocolIngressQueueMapping.Item1.Any())
                    {
                        scenario.Combine(element.LoadCpuQosProtocolIngressQueueMapping(protocolIngressQueueMapping.Item1));
                    }

                    Tuple<KeyValuePair<Tuple<Protocols, PriorityType>, Tuple<int, int>>[],
                    Tuple<Protocols, PriorityType>[],
                    KeyValuePair<Tuple<Protocols, PriorityType>, Tuple<int, int>>[]> protocolEgressQueueMapping =
                        GetAddRemoves(expectedCpuQos.ProtocolEgressQueueMapping, 
                                      measureCpuQos.ProtocolEgressQueueMapping, 
                                      removeModifies: false, addModifies: true);

                    // Unlike the other two mappings, the measured egress mapping is passed along
                    // with the changed entries.
                    if (protocolEgressQueueMapping.Item1.Any())
                    {
                        scenario.Combine(element.LoadCpuQosProtocolEgressQueueMapping(
                            protocolEgressQueueMapping.Item1,
                            measureCpuQos.ProtocolEgressQueueMapping));
                    }

                    // Lifted nullable comparison: an unset measured queue counts as different, so
                    // an expected 2 against a null measured value sends 2.
                    if (expectedCpuQos.MacMoveQueue != null &&
                        expectedCpuQos.MacMoveQueue != measureCpuQos.MacMoveQueue)
                    {
                        scenario.Combine(element.LoadMacMoveQueue(expectedCpuQos.MacMoveQueue.Value));
                    }

                    // Both expected values must be set; then a change in either resends the pair,
                    // e.g. expected 200/100 against measured 200/80 sends (200, 100).
                    if (expectedCpuQos.MacMoveMaxRate != null &&
                        expectedCpuQos.MacMoveMaxBurst != null &&
                        (expectedCpuQos.MacMoveMaxRate != measureCpuQos.MacMoveMaxRate ||
                        expectedCpuQos.MacMoveMaxBurst != measureCpuQos.MacMoveMaxBurst))
                    {
                        scenario.Combine(element.LoadMacMoveRateLimit(expectedCpuQos.MacMoveMaxRate.Value,
                                                                    expectedCpuQos.MacMoveMaxBurst.Value));
                    }
                }
            }
            return scenario;
        }

        /// <summary>
        /// Compares two dictionaries as sets of key/value pairs, and KeyValuePair equality checks
        /// both key and value. A key whose value changed therefore counts as a new pair: with old
        /// {1:(10,20)} and new {1:(10,30), 2:(5,5)}, added holds both new pairs and removed holds
        /// the old one. Item1 is added (preceded by modified when addModifies), Item2 is built from
        /// removed (plus modified when removeModifies), Item3 is modified.
        /// </summary>
        private Tuple<KeyValuePair<TKey,TValue>[], TKey[], KeyValuePair<TKey,TValue>[]> GetAddRemoves<TKey, TValue>(
            Dictionary<TKey, TValue> newDict,
            Dictionary<TKey, TValue> oldDict,
            bool removeModifies,
            bool addModifies)
        {
            var removed = oldDict.Except(newDict);
            var added = newDict.Except(oldDict);
            var modified = newDict.Intersect(oldDict).Where(k => !Equals(oldDict[k.Key], newDict[k.Key])).ToArray();

            var addedWithModifies = addModifies ? modified.Concat(added) : added;
            var removedWithModifies = removeModifies ? removed.Concat(modified) : removed;
            return new Tuple<KeyValuePair<TKey, TValue>[], TKey[], KeyValuePair<TKey, TValue>[]>(addedWithModifies.ToArray(), removedWithModifies.Keys().ToArray(), modified);
        }

        /// <summary>
        /// Returns a new monitoring object and leaves result unchanged.
        /// </summary>
        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            return new CpuQosMonitoringData();
        }

        /// <summary>
        /// Each property implementation below supplies only the default for its property; the three
        /// mapping lists default to an empty string.
        /// </summary>
        public class MaxRateValue : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() => DEFAULT_MAXRATE;
        }

        public class MaxBurstValue : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() => DEFAULT_MAXBURST;
        }

        public class PriorityTypeProp : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() => DEFAULT_PRIORITY_TYPE;
        }

        public class RateLimit2QueueMapping : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue() => "";
        }

        public class ProtocolIngressQueueMapping : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue() => "";
        }

        public class ProtocolEgressQueueMapping : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue() => "";
        }

        public class MacMoveQueueValue : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() => DEFAULT_MACMOVEQUEUE;
        }

        public class MacMoveMaxRateValue : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() => DEFAULT_MACMOVEMAXRATE;
        }

        public class MacMoveMaxBurstValue : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue() => DEFAULT_MACMOVEMAXBURST;
        }

        /// <summary>
        /// Creates a new protocol under DefaultName; the other two constructors also set
        /// ConfiguringState to Unknown, while this one leaves it to the base constructor.
        /// </summary>
        public CpuQos(INetworkElementContainer nc, ref MethodResult result) : base(nc, DefaultName, ProtocolTypeName, ref result)
        {
        }

        public CpuQos(INetworkElementContainer nc, int databaseId) : base(nc, databaseId)
        {
            ConfiguringState = Protocol.ConfiguringState.Unknown;
        }

        public CpuQos(INetworkElementContainer nc, string name, Guid guid) : base(nc, name, ProtocolTypeName, guid)
        {
            ConfiguringState = Protocol.ConfiguringState.Unknown;
        }

        public static string ProtocolTypeName { get; } = "CpuQos";

        /// <summary>
        /// Built fresh on every get from the card PDEs, so editing the returned dictionary or its
        /// values changes nothing stored; assign a dictionary back through the setter to persist
        /// it.
        /// </summary>
        public Dictionary<ICpuQosCard, CpuQosCardProperty> CpuQosCards
        {
            get
            {
                var cpuQosCards = new Dictionary<ICpuQosCard, CpuQosCardProperty>();
                MethodResult result = MethodResult.OK;

                    foreach (var pde in GetDependentElements(AddressType.CardAddress))
                    {
                        var cpuQosCompoundProperty = new CpuQosCardProperty(pde.NcElement.Address);

                        var maxRate = pde.GetPropertyValue<int>(nameof(MaxRateValue), ref result);
                        cpuQosCompoundProperty.MaxRate = maxRate;

                        var maxBurst = pde.GetPropertyValue<int>(nameof(MaxBurstValue), ref result);
                        cpuQosCompoundProperty.MaxBurst = maxBurst;

                        // Each stored queue value is text parsed by GetTupleFromString into two
                        // integers.
                        var rateLimit2QueueMapping = pde.GetPropertyDictionary<byte, string>(nameof(RateLimit2QueueMapping), ref result)
                                                        .ToDictionary(k => k.Key, k => GetTupleFromString(k.Value));
                        cpuQosCompoundProperty.RateLimit2QueueMapping = rateLimit2QueueMapping;

                        var protocolIngressQueueMapping = pde.GetPropertyDictionary<string, int>(nameof(ProtocolIngressQueueMapping), ref result)
                                                            .ToDictionary(k => k.Key.GetProtocolEnum(), k => k.Value);
                        cpuQosCompoundProperty.ProtocolIngressQueueMapping = protocolIngressQueueMapping;

                        // Egress keys hold two comma-separated parts and only the letters of each
                        // are kept, so a key such as "(Stp, VlanPri)" yields "Stp" and "VlanPri"
                        // before GetProtocolEnum and GetPriorityTypeEnum convert them. A key
                        // without a comma has no second part, and indexing [1] throws
                        // IndexOutOfRangeException.
                        var protocolEgressQueueMapping = pde.GetPropertyDictionary<string, string>(nameof(ProtocolEgressQueueMapping), ref result)
                                                                    .ToDictionary(k => 
                                                                    new Tuple<Protocols, PriorityType>(
                                                                        new string(k.Key.Split(',')[0].Where(char.IsLetter).ToArray()).GetProtocolEnum(),
                                                                        new string(k.Key.Split(',')[1].Where(char.IsLetter).ToArray()).GetPriorityTypeEnum()),
                                                                            k => GetTupleFromString(k.Value));
                        cpuQosCompoundProperty.ProtocolEgressQueueMapping = protocolEgressQueueMapping;

                        var macMoveQueue = pde.GetPropertyValue<int>(nameof(MacMoveQueueValue), ref result);
                        cpuQosCompoundProperty.MacMoveQueue = macMoveQueue;

                        var macMoveMaxRate = pde.GetPropertyValue<int>(nameof(MacMoveMaxRateValue), ref result);
                        cpuQosCompoundProperty.MacMoveMaxRate = macMoveMaxRate;

                        var macMoveMaxBurst = pde.GetPropertyValue<int>(nameof(MacMoveMaxBurstValue), ref result);
                        cpuQosCompoundProperty.MacMoveMaxBurst = macMoveMaxBurst;

                        cpuQosCards.Add(pde.NcElement as ICpuQosCard, cpuQosCompoundProperty);
                    }
                return cpuQosCards;                
            }
            // Cards missing from value lose their PDE first; each card in value is then added
            // through AddCard and its properties written. MaxRate and the three MAC-move values
            // are written only when set, while MaxBurst and the three mappings are always written.
            set
            {                

                // Compares against the getter's freshly built dictionary, so deleting PDEs inside
                // the loop does not alter the sequence being enumerated.
                var cardsToDelete = CpuQosCards.Keys.Except(value.Keys);
                foreach (var card in cardsToDelete)
                {
                    DeleteProtocolDependentElement(card);
                }

                foreach (var cpuQosCard in value)
                {
                    MethodResult result = MethodResult.OK;
                    var pde = AddCard(cpuQosCard.Key);

                    if (cpuQosCard.Value.MaxRate is int maxRate)
                    {
                        pde.SetPropertyValue(nameof(MaxRateValue), cpuQosCard.Value.MaxRate.Value, ref result);
                    }
                    pde.SetPropertyValue(nameof(MaxBurstValue), cpuQosCard.Value.MaxBurst, ref result);

                    pde.SetPropertyDictionary(nameof(RateLimit2QueueMapping), cpuQosCard.Value.RateLimit2QueueMapping, ref result);
                    pde.SetPropertyDictionary(nameof(ProtocolIngressQueueMapping), cpuQosCard.Value.ProtocolIngressQueueMapping, ref result);
                    pde.SetPropertyDictionary(nameof(ProtocolEgressQueueMapping), cpuQosCard.Value.ProtocolEgressQueueMapping, ref result);

		            if (cpuQosCard.Value.MacMoveQueue is int value1)
                    {
                        pde.SetPropertyValue(nameof(MacMoveQueueValue), cpuQosCard.Value.MacMoveQueue.Value, ref result);
                    }
                    if (cpuQosCard.Value.MacMoveMaxRate is int value2)
                    {
                        pde.SetPropertyValue(nameof(MacMoveMaxRateValue), cpuQosCard.Value.MacMoveMaxRate.Value, ref result);
                    }
                    
                    if (cpuQosCard.Value.MacMoveMaxBurst is int value3)
                    {
                        pde.SetPropertyValue(nameof(MacMoveMaxBurstValue), cpuQosCard.Value.MacMoveMaxBurst.Value, ref result);
                    }

                }                
            }
        }

        /// <summary>
        /// Keeps only the digits of the first two comma-separated parts, so "(3, 500)" gives (3,
        /// 500); minus signs and any parts after the second are dropped. Text with no comma has no
        /// second part, and indexing [1] throws IndexOutOfRangeException.
        /// </summary>
        private Tuple<int,int> GetTupleFromString(string tupleString)
        {            
            var keyValElements = tupleString.Split(new string [] {","}, StringSplitOptions.None);
            var key = new string(keyValElements[0].Where(char.IsDigit).ToArray());
            var val = new string(keyValElements[1].Where(char.IsDigit).ToArray());
            return new Tuple<int, int> (key.ToInt(), val.ToInt());
        }
    }
}
