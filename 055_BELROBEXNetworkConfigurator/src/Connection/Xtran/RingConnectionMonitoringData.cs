/*
 * Extends the connection monitoring snapshot with a list of ERPS ring entries.
 * RingConnectionMonitoringData adds the Rings list and can be built from any
 * ConnectionMonitoringData, copying rings only when the source is itself a ring snapshot.
 * RingConnectionMonitoringDataRing reads a ring's property identifiers from an element once, keyed
 * by ring id. RingConnectionMonitoringDataHandler adds ring access and AddRing on top of the
 * inherited tunnel, pseudowire, BFD, ELPS and translation methods.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    [DataContract(Namespace = "BELROBEX")]
    public class RingConnectionMonitoringData : ConnectionMonitoringData
    {
        /// <summary>
        /// Runs the base constructor first, so all six lists start empty.
        /// </summary>
        public RingConnectionMonitoringData()
        {
            Rings = new List<RingConnectionMonitoringDataRing>();
        }

        /// <summary>
        /// Conversion constructor: this() creates empty lists, then Import replaces them. A plain
        /// ConnectionMonitoringData passes through base.Import and leaves Rings empty; a ring
        /// snapshot goes through the overload below, which copies its rings as well.
        /// </summary>
        public RingConnectionMonitoringData(ConnectionMonitoringData data)
            : this()
        {
            if (data is RingConnectionMonitoringData)
            {
                Import(data as RingConnectionMonitoringData);
            }
            else
            {
                base.Import(data);
            }
        }

        /// <summary>
        /// Copies the base lists first and then the rings into a new list; the ring objects stay
        /// shared with the source.
        /// </summary>
        protected void Import(RingConnectionMonitoringData connectionMonitoringData)
        {
            base.Import(connectionMonitoringData);
            Rings = connectionMonitoringData.Rings.ToList();
        }

        [DataMember]
        public List<RingConnectionMonitoringDataRing> Rings { get; set; }
    }

    [DataContract(Namespace = "BELROBEX")]
    public class RingConnectionMonitoringDataRing
    {
        /// <summary>
        /// Not a DataMember, so the element reference is not part of the serialized contract.
        /// </summary>
        private IRingConnectionCapableElement ErpsElement { get; set; }

        [DataMember]
        public string RingId { get; set; }

        [DataMember]
        public Address NodeAddress { get; set; }

        [DataMember]
        public FullPropertyIdentifier Port2Status { get; set; }

        [DataMember]
        public FullPropertyIdentifier Port2Name { get; set; }

        [DataMember]
        public FullPropertyIdentifier Port1Status { get; set; }

        [DataMember]
        public FullPropertyIdentifier Port1Name { get; set; }

        [DataMember]
        public FullPropertyIdentifier NeighbourPort { get; set; }

        [DataMember]
        public FullPropertyIdentifier NodeRole { get; set; }

        [DataMember]
        public FullPropertyIdentifier WtrTimer { get; set; }

        [DataMember]
        public FullPropertyIdentifier Status { get; set; }

        [DataMember]
        public FullPropertyIdentifier State { get; set; }

        [DataMember]
        public FullPropertyIdentifier OperatingMode { get; set; }

        [DataMember]
        public FullPropertyIdentifier VlanId { get; set; }

        [DataMember]
        public FullPropertyIdentifier Name { get; set; }

        /// <summary>
        /// Every property is fetched once from the element with ringId as the key; NodeAddress is
        /// stored as given.
        /// </summary>
        public RingConnectionMonitoringDataRing(IRingConnectionCapableElement erpsElement, string ringId, Address nodeAddress)
        {
            ErpsElement = erpsElement;
            RingId = ringId;
            NodeAddress = nodeAddress;

            Name = erpsElement.GetErpsRingName(ringId);
            VlanId = erpsElement.GetErpsRingVlanId(ringId);
            OperatingMode = erpsElement.GetErpsRingOperatingMode(ringId);
            State = erpsElement.GetErpsRingRingState(ringId);
            Status = erpsElement.GetErpsRingStatus(ringId);
            WtrTimer = erpsElement.GetErpsRingWtrTimer(ringId);
            NodeRole = erpsElement.GetErpsRingNodeRole(ringId);
            NeighbourPort = erpsElement.GetErpsRingPort1Name(ringId);
            Port1Name = erpsElement.GetErpsRingPort1Name(ringId);
            Port1Status = erpsElement.GetErpsRingPort1Status(ringId);
            Port2Name = erpsElement.GetErpsRingPort2Name(ringId);
            Port2Status = erpsElement.GetErpsRingPort2Status(ringId);
        }
    }

    public class RingConnectionMonitoringDataHandler : ConnectionMonitoringDataHandler
    {
        /// <summary>
        /// Takes RingConnectionMonitoringData rather than the base type, which is what the cast in
        /// Rings relies on.
        /// </summary>
        public RingConnectionMonitoringDataHandler(RingConnectionMonitoringData data) : base(data)
        {
        }

        public List<RingConnectionMonitoringDataRing> Rings
        {
            get { return ((RingConnectionMonitoringData)Data).Rings; }
        }

        /// <summary>
        /// Appends without checking for an existing entry with the same ring id and node.
        /// </summary>
        public void AddRing(IRingConnectionCapableElement erpsElement, string ringId, Address nodeAddress)
        {
            Rings.Add(new RingConnectionMonitoringDataRing(erpsElement, ringId, nodeAddress));
        }
    }
}
