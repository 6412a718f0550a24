/*
 * Defines two service report shapes, circuit emulation and Ethernet, that share the pseudowire,
 * port QoS and LSP row types. Each service object creates all of its lists, nested objects and
 * TXCareInfo in its constructor, so one database-server call happens per service built. The
 * circuit emulation service puts its two end ports in a separate settings object. The Ethernet
 * service adds frame-size and per-endpoint VLAN rows instead.
 */
using System.Collections.Generic;

namespace BELROBEX.ReportServer
{
    /// <summary>
    /// One circuit emulation service: its end-port settings, the pseudowires carrying it, port QoS
    /// entries and per-LSP bandwidth.
    /// </summary>
    public class ServiceConfigurationReportCircuitEmulationObject
    {
        public ServiceConfigurationReportCircuitEmulationObject()
        {
            PseudoWires = new List<ServiceConfigurationReportPWObject>();
            PortQos = new List<ServiceConfigurationReportPortQosObject>();
            LSPs = new List<ServiceConfigurationReportLSPQosObject>();
            setting = new ServiceConfigurationReportCircuitEmulationSettingObject();
            TXCareInfo = new TXCareBasicDataObject();
        }

        public string ServiceName { get; set; }

        public string ServiceType { get; set; }

        public int Priority { get; set; }

        public string Status { get; set; }

        public ServiceConfigurationReportCircuitEmulationSettingObject setting { get; set; }

        public List<ServiceConfigurationReportPWObject> PseudoWires { get; set; }

        public List<ServiceConfigurationReportPortQosObject> PortQos { get; set; }

        public List<ServiceConfigurationReportLSPQosObject> LSPs { get; set; }

        public TXCareBasicDataObject TXCareInfo { get; set; }
    }

    /// <summary>
    /// Describes both end ports side by side: Port1 and Port2 each have an address, node ID, node
    /// name, port type, short-haul flag and used timeslot list.
    /// </summary>
    public class ServiceConfigurationReportCircuitEmulationSettingObject
    {
        public ServiceConfigurationReportCircuitEmulationSettingObject()
        {
            Port1UsedTimeslot = new List<int>();
            Port2UsedTimeslot = new List<int>();
        }

        public string Port1Address { get; set; }

        public int Port1NodeID { get; set; }

        public string Port1NodeName { get; set; }

        public string Port1PortType { get; set; }

        public string Port2Address { get; set; }

        public int Port2NodeID { get; set; }

        public string Port2NodeName { get; set; }

        public string Port2PortType { get; set; }

        public string Protocol { get; set; }

        public string Usage { get; set; }

        public bool DifferentialClocking { get; set; }

        public bool HitlessSwitching { get; set; }

        public bool Port1ShortHaul { get; set; }

        public bool Port2ShortHaul { get; set; }

        public int TDMFramesPerPacket { get; set; }

        public int JitterBufferSize { get; set; }

        /// <summary>
        /// These are the timeslot numbers in use on port 1; an empty list means none are recorded,
        /// and nothing here checks range or duplicates.
        /// </summary>
        public List<int> Port1UsedTimeslot { get; set; }

        public List<int> Port2UsedTimeslot { get; set; }
    }

    /// <summary>
    /// Compared with the circuit emulation service, the Ethernet service adds usage, an optional
    /// VLAN ID, sticky MAC, frame-size and VLAN rows, and has no settings block.
    /// </summary>
    public class ServiceConfigurationReportEthernetObject
    {
        public ServiceConfigurationReportEthernetObject()
        {
            PseudoWires = new List<ServiceConfigurationReportPWObject>();
            FramSize = new List<ServiceConfigurationReportFrameSizeObject>();
            VLANInfo = new List<ServiceConfigurationReportVLANObject>();
            PortQos = new List<ServiceConfigurationReportPortQosObject>();
            LSPs = new List<ServiceConfigurationReportLSPQosObject>();
            TXCareInfo = new TXCareBasicDataObject();
        }

        public string ServiceName { get; set; }

        public string ServiceType { get; set; }

        public string Usage { get; set; }

        /// <summary>
        /// Null means no VLAN ID was given, which a reader must keep apart from 0.
        /// </summary>
        public int? VlanID { get; set; }

        public int Priority { get; set; }

        public string StickyMac { get; set; }

        public string Status { get; set; }

        public List<ServiceConfigurationReportPWObject> PseudoWires { get; set; }

        public List<ServiceConfigurationReportFrameSizeObject> FramSize { get; set; }

        public List<ServiceConfigurationReportVLANObject> VLANInfo { get; set; }

        public List<ServiceConfigurationReportPortQosObject> PortQos { get; set; }

        public List<ServiceConfigurationReportLSPQosObject> LSPs { get; set; }

        public TXCareBasicDataObject TXCareInfo { get; set; }
    }

    /// <summary>
    /// This pseudowire row type is shared by both service kinds.
    /// </summary>
    public class ServiceConfigurationReportPWObject
    {
        public int PWID { get; set; }

        public string PWName { get; set; }

        public string TunnelName { get; set; }

        public string SourceDevice { get; set; }

        public string DestinationDevice { get; set; }

        public int ForwardLable { get; set; }

        public int ReverseLable { get; set; }

        public int Priority { get; set; }

        /// <summary>
        /// The indices are nullable so that a missing index is not confused with index 0; the
        /// ForwardLable and ReverseLable values are not nullable and read 0 when unset.
        /// </summary>
        public int? SourcePWIndex { get; set; }

        public int? DestinationPWIndex { get; set; }
    }

    /// <summary>
    /// This is one entry in a frame-size mix, for example Percentage 30 with FrameSize 64; nothing
    /// here keeps a list's percentages summing to 100.
    /// </summary>
    public class ServiceConfigurationReportFrameSizeObject
    {
        public string FrameSizeMode { get; set; }

        public int Percentage { get; set; }

        public int FrameSize { get; set; }
    }

    /// <summary>
    /// Describes VLAN handling at one endpoint; the ingress and egress VLAN IDs stay null for an
    /// endpoint without one.
    /// </summary>
    public class ServiceConfigurationReportVLANObject
    {
        public string EndPoint { get; set; }

        public string PortType { get; set; }

        public int NodeID { get; set; }

        public string NodeName { get; set; }

        public int? IngressVLANID { get; set; }

        public string IngressUntagged { get; set; }

        public string IngressPriorityTagged { get; set; }

        public int? EgressVLANID { get; set; }

        public string EgressMode { get; set; }
    }

    public class ServiceConfigurationReportPortQosObject
    {
        public string PortAddress { get; set; }

        public int UserfulBandwidth_Input { get; set; }

        public int BurstSize_Input { get; set; }

        public int MaxFrameSize { get; set; }

        public string Type { get; set; }
    }

    /// <summary>
    /// FromNode and ToNode are built in the constructor, so each LSP row always starts with both
    /// end detail objects present.
    /// </summary>
    public class ServiceConfigurationReportLSPQosObject
    {
        public ServiceConfigurationReportLSPQosObject()
        {
            FromNode = new ServiceConfigurationReportLSPDetailQosObject();
            ToNode = new ServiceConfigurationReportLSPDetailQosObject();
        }

        public string LSPName { get; set; }

        public ServiceConfigurationReportLSPDetailQosObject FromNode { get; set; }

        public ServiceConfigurationReportLSPDetailQosObject ToNode { get; set; }
    }

    /// <summary>
    /// Holds one end's Userful, Gross and BurstSize figures as ints, split into input and output
    /// with a Direction label.
    /// </summary>
    public class ServiceConfigurationReportLSPDetailQosObject
    {
        public string Direction { get; set; }

        public int UserfulBandwidth_Input { get; set; }

        public int GrossBandwidth_Input { get; set; }

        public int BurstSize_Input { get; set; }

        public int UserfulBandwidth_Output { get; set; }

        public int GrossBandwidth_Output { get; set; }

        public int BurstSize_Output { get; set; }
    }
}
