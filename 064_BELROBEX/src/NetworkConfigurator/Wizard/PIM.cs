/*
 * Holds PIM monitoring results as four lists of nested record types plus one protocol address, and
 * exposes them through a handler that wraps a single data instance. Every handler property reads
 * and writes straight through to the Data object supplied by its base class, so the handler keeps
 * no copy of its own. The nested record classes carry DataContract attributes in the BELROBEX
 * namespace, with each property marked as a DataMember, so they can be serialized.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public class PIMMonitoringData : MonitoringData
    {
        /// <summary>
        /// Each list starts empty rather than null, so callers can add entries at once after
        /// construction, but any setter can still replace a list with null.
        /// </summary>
        public List<Neighbor> PIMNeighbors { get; set; } = new List<Neighbor>();
        public List<RvPoint> PIMRvPoints { get; set; } = new List<RvPoint>();
        public List<Bootstrap> PIMBootstraps { get; set; } = new List<Bootstrap>();
        public List<Multicast> PIMMulticasts { get; set; } = new List<Multicast>();

        /// <summary>
        /// Leaves the four lists at their empty initial values and ProtocolAddress null.
        /// </summary>
        public PIMMonitoringData() { }

        /// <summary>
        /// Has no initializer, unlike the lists, so it stays null until assigned.
        /// </summary>
        public Address ProtocolAddress { get; set; }

        /// <summary>
        /// The constructor stores all four values unchanged and checks none of them, so a null
        /// address or an empty IP string is kept as given.
        /// </summary>
        [System.Runtime.Serialization.DataContract(Namespace = "BELROBEX")]
        public class Neighbor
        {
            public Neighbor(Address vrfAddress, string ipAddress, Address interfaceAddress, string drIPAddress)
            {
                this.VRFAddress = vrfAddress;
                this.IPAddress = ipAddress;
                this.InterfaceAddress = interfaceAddress;
                this.DRIPAddress = drIPAddress;
            }

            [System.Runtime.Serialization.DataMember]
            public Address VRFAddress { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string IPAddress { get; set; }
            [System.Runtime.Serialization.DataMember]
            public Address InterfaceAddress { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string DRIPAddress { get; set; }
        }

        /// <summary>
        /// ActiveRvPoint is a plain bool, so an entry built without an explicit true is recorded as
        /// inactive.
        /// </summary>
        [System.Runtime.Serialization.DataContract(Namespace = "BELROBEX")]
        public class RvPoint
        {
            public RvPoint(Address virtualRouter, Address interfaceAddress, string interfaceIPAddress, bool activeRvPoint, string multicastGroup)
            {
                this.VirtualRouter = virtualRouter;
                this.InterfaceAddress = interfaceAddress;
                this.InterfaceIPAddress = interfaceIPAddress;
                this.ActiveRvPoint = activeRvPoint;
                this.MulticastGroup = multicastGroup;
            }

            [System.Runtime.Serialization.DataMember]
            public Address VirtualRouter { get; set; }
            [System.Runtime.Serialization.DataMember]
            public Address InterfaceAddress { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string InterfaceIPAddress { get; set; }
            [System.Runtime.Serialization.DataMember]
            public bool ActiveRvPoint { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string MulticastGroup { get; set; }
        }

        /// <summary>
        /// Same shape as RvPoint except that it has no multicast group, with ActiveBootstrap taking
        /// the place of the active flag.
        /// </summary>
        [System.Runtime.Serialization.DataContract(Namespace = "BELROBEX")]
        public class Bootstrap
        {
            public Bootstrap(Address virtualRouter, Address interfaceAddress, string interfaceIPAddress, bool activeBootstrap)
            {
                this.VirtualRouter = virtualRouter;
                this.InterfaceAddress = interfaceAddress;
                this.InterfaceIPAddress = interfaceIPAddress;
                this.ActiveBootstrap = activeBootstrap;
            }

            [System.Runtime.Serialization.DataMember]
            public Address VirtualRouter { get; set; }
            [System.Runtime.Serialization.DataMember]
            public Address InterfaceAddress { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string InterfaceIPAddress { get; set; }
            [System.Runtime.Serialization.DataMember]
            public bool ActiveBootstrap { get; set; }
        }

        /// <summary>
        /// Each entry carries its own ProtocolAddress, which is separate from the container-level
        /// ProtocolAddress on PIMMonitoringData.
        /// </summary>
        [System.Runtime.Serialization.DataContract(Namespace = "BELROBEX")]
        public class Multicast
        {
            public Multicast(Address interfaceAddress, string sourceIPAddress, string groupIPAddress, Address protocolAddress)
            {
                this.InterfaceAddress = interfaceAddress;
                this.SourceIPAddress = sourceIPAddress;
                this.GroupIPAddress = groupIPAddress;
                this.ProtocolAddress = protocolAddress;
            }

            [System.Runtime.Serialization.DataMember]
            public Address InterfaceAddress { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string SourceIPAddress { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string GroupIPAddress { get; set; }
            [System.Runtime.Serialization.DataMember]
            public Address ProtocolAddress { get; set; }
        }
    }

    public class PIMMonitoringDataHandler : MonitoringDataHandler<PIMMonitoringData>
    {
        /// <summary>
        /// Passes the data object to the base class, and every property below reaches it through
        /// this.Data.
        /// </summary>
        public PIMMonitoringDataHandler(PIMMonitoringData data) : base(data) { }

        /// <summary>
        /// The setter replaces the list on the data object, so code still holding the old list
        /// reference no longer sees what the data holds.
        /// </summary>
        public List<PIMMonitoringData.Neighbor> PIMNeighbors { get { return this.Data.PIMNeighbors; } set { this.Data.PIMNeighbors = value; } }
        public List<PIMMonitoringData.RvPoint> PIMRvPoints { get { return this.Data.PIMRvPoints; } set { this.Data.PIMRvPoints = value; } }
        /// <summary>
        /// PIMBoostraps reads and writes the data's PIMBootstraps list.
        /// </summary>
        public List<PIMMonitoringData.Bootstrap> PIMBoostraps { get { return this.Data.PIMBootstraps; } set { this.Data.PIMBootstraps = value; } }
        public List<PIMMonitoringData.Multicast> PIMMulticasts { get { return this.Data.PIMMulticasts; } set { this.Data.PIMMulticasts = value; } }
        public Address ProtocolAddress { get { return this.Data.ProtocolAddress; } set { this.Data.ProtocolAddress = value; } }

    }
}
