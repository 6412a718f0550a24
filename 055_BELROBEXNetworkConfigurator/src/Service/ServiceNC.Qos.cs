using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// The QoS of a service: its priority and packet size, the access (AC) bandwidth of each of
    /// its ports, the bandwidths its pseudowires take on the WAN ports, and its pseudowires.
    /// </summary>
    public abstract partial class ServiceNC
    {
        public const int MIN_AC_BURSTSIZE = 0;
        public const int MIN_LSP_BURSTSIZE = 0;

        #region Properties of a port

        public class AcCirProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return 0; } }
        public class AcCbsProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return MIN_AC_BURSTSIZE; } }
        public class AcPirProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return 0; } }
        public class AcPbsProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return 0; } }
        public class MaxFrameSizeProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return BandwidthProfile.MAX_PACKET_SIZE; } }
        public class RelativeQosIndexProperty : NCPropertyImplementation<int> { public override int GetDefaultValue() { return -1; } }

        private static List<IProperty> CreateQosPropertiesForPort(ServiceNetworkElementProperties container)
        {
            return new List<IProperty>
            {
                new GenericNCProperty<int>(container, new AcCirProperty()),
                new GenericNCProperty<int>(container, new AcCbsProperty()),
                new GenericNCProperty<int>(container, new AcPirProperty()),
                new GenericNCProperty<int>(container, new AcPbsProperty()),
                new GenericNCProperty<int>(container, new MaxFrameSizeProperty()),
                new GenericNCProperty<int>(container, new RelativeQosIndexProperty())
            };
        }

        #endregion

        private int customSmallPercentage = 100;
        private int customMediumPercentage;
        private int customLargePercentage;
        private int customMediumSize = BandwidthProfile.MIN_PACKET_SIZE;
        private int customLargeSize = BandwidthProfile.MAX_PACKET_SIZE;

        #region Priority and packet size

        public virtual bool NeedsQoS
        {
            get { return true; }
        }

        public virtual bool NeedsBackendPorts
        {
            get { return false; }
        }

        public virtual bool AllowUseOfHQosTunnels
        {
            get { return false; }
        }

        /// <summary>Whether the service runs over hierarchical QoS tunnels (one of its connections).</summary>
        public bool UseHQos
        {
            get { return AllowUseOfHQosTunnels && connections.OfType<IRingXtranConnection>().Any(); }
        }

        public virtual bool ForceCheckForPriority
        {
            get { return false; }
        }

        public virtual int ServicePriority
        {
            get { return Get<int>(typeof(QosPriorityProperty).Name); }
        }

        /// <summary>The highest priority the service may take.</summary>
        public virtual int MaxServicePriority
        {
            get { return MAXIMUM_SERVICE_PRIORITY; }
        }

        /// <summary>
        /// Sets the priority; with the check, a priority above MaxServicePriority is refused.
        /// </summary>
        public virtual void SetServicePriority(int newValue, bool checkValidPriority, ref MethodResult result)
        {
            if (checkValidPriority && (newValue < 0 || newValue > MaxServicePriority))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.qosIllegalServicePriorityForThisConfiguration, newValue, MaxServicePriority));
                return;
            }
            Set(typeof(QosPriorityProperty).Name, newValue);
        }

        /// <summary>Whether the QoS is set for the worst case: the smallest packets (largest overhead).</summary>
        public bool HasWorstCaseQosSettings
        {
            get { return AveragePacketSize <= BandwidthProfile.MIN_PACKET_SIZE; }
        }

        public PacketSizePreset PresetPacketSize
        {
            get { return (PacketSizePreset)Get<int>(typeof(PacketSizePresetProperty).Name); }
            set { Set(typeof(PacketSizePresetProperty).Name, (int)value); }
        }

        public int AveragePacketSize
        {
            get { return CalculatePacketSize(PresetPacketSize, customSmallPercentage, customMediumPercentage, customLargePercentage, customMediumSize, customLargeSize); }
        }

        /// <summary>
        /// The average packet size: the smallest or largest frame for those presets, else the
        /// mix of small, medium (of the given size) and large (the service's largest) frames by their percentages.
        /// </summary>
        public static int CalculatePacketSize(PacketSizePreset preset, int smallPercentage, int mediumPercentage, int largePercentage, int mediumSize, int serviceMaxFrameSize)
        {
            switch (preset)
            {
                case PacketSizePreset.SmallPackets:
                    return BandwidthProfile.MIN_PACKET_SIZE;
                case PacketSizePreset.LargePackets:
                    return serviceMaxFrameSize;
                default:
                    return (smallPercentage * BandwidthProfile.MIN_PACKET_SIZE + mediumPercentage * mediumSize
                        + largePercentage * serviceMaxFrameSize) / 100;
            }
        }

        /// <summary>
        /// The custom packet mix: the percentages must add up to 100, the medium size lie between
        /// the smallest frame and the service's largest one.
        /// </summary>
        public void ConfigureCustomPacketSize(int smallPercentage, int mediumPercentage, int largePercentage, int mediumSize, int serviceMaxFrameSize, ref MethodResult result)
        {
            if (smallPercentage < 0 || mediumPercentage < 0 || largePercentage < 0 || smallPercentage + mediumPercentage + largePercentage != 100)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.qosIllegalPercentagesForCustomPacketSize, smallPercentage, mediumPercentage, largePercentage));
                return;
            }
            if (mediumSize < BandwidthProfile.MIN_PACKET_SIZE || mediumSize > serviceMaxFrameSize)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.qosIllegalMediumPacketSize, mediumSize, BandwidthProfile.MIN_PACKET_SIZE, serviceMaxFrameSize));
                return;
            }
            customSmallPercentage = smallPercentage;
            customMediumPercentage = mediumPercentage;
            customLargePercentage = largePercentage;
            customMediumSize = mediumSize;
            customLargeSize = serviceMaxFrameSize;
        }

        /// <summary>Bytes the service adds to each frame; none here.</summary>
        public virtual int ServiceRelatedOverhead
        {
            get { return 0; }
        }

        public virtual int MinLspBurstSize
        {
            get { return MIN_LSP_BURSTSIZE; }
        }

        public virtual int MinAcBurstSize
        {
            get { return MIN_AC_BURSTSIZE; }
        }

        /// <summary>The largest frame of the service, which its burst sizes allow for.</summary>
        public int MaximumFrameSize { get; set; } = BandwidthProfile.MAX_PACKET_SIZE;

        #endregion

        #region Bandwidth of the ports

        /// <summary>The access bandwidth of each inserted port.</summary>
        public Dictionary<INCPort, BandwidthProfile> PortAcBandwidths
        {
            get { return insertedPorts.ToDictionary(p => p, GetPortBandwidthProfile); }
        }

        /// <summary>
        /// The access bandwidths with what the network adds to the service's frames (MPLS and the
        /// service's own overhead) at its average packet size.
        /// </summary>
        public Dictionary<INCPort, BandwidthProfile> PortAcBandwidthsWithOverhead
        {
            get
            {
                double factor = (double)(AveragePacketSize + BandwidthProfile.MPLS_OVERHEAD + ServiceRelatedOverhead) / AveragePacketSize;
                return PortAcBandwidths.ToDictionary(p => p.Key, p => new BandwidthProfile(
                    (int)Math.Ceiling(p.Value.Cir * factor), p.Value.Cbs, (int)Math.Ceiling(p.Value.Pir * factor), p.Value.Pbs));
            }
        }

        public BandwidthProfile GetPortBandwidthProfile(INCPort port)
        {
            return new BandwidthProfile(
                GetPropertyValue<AcCirProperty, int>(port), GetPropertyValue<AcCbsProperty, int>(port),
                GetPropertyValue<AcPirProperty, int>(port), GetPropertyValue<AcPbsProperty, int>(port));
        }

        /// <summary>
        /// Sets the access bandwidth, largest frame and priority of a port of the service; a
        /// profile that is not valid (see BandwidthProfile.CheckValidProfile) is refused.
        /// </summary>
        public void SetPortAcBandwidthProfile(INCPort port, BandwidthProfile acBandwidthProfile, int maximumFrameSize, int servicePriority, ref MethodResult result)
        {
            if (!acBandwidthProfile.CheckValidProfile(ref result))
            {
                return;
            }
            SetPropertyValue<AcCirProperty, int>(port, acBandwidthProfile.Cir, ref result);
            SetPropertyValue<AcCbsProperty, int>(port, acBandwidthProfile.Cbs, ref result);
            SetPropertyValue<AcPirProperty, int>(port, acBandwidthProfile.Pir, ref result);
            SetPropertyValue<AcPbsProperty, int>(port, acBandwidthProfile.Pbs, ref result);
            SetPropertyValue<MaxFrameSizeProperty, int>(port, maximumFrameSize, ref result);
            SetServicePriority(servicePriority, false, ref result);
        }

        public int GetMaximumFrameSize(INCPort port)
        {
            return GetPropertyValue<MaxFrameSizeProperty, int>(port);
        }

        /// <summary>
        /// The port's place among the service's ports of its node (its QoS index there), from 0.
        /// </summary>
        public int GetRelativeQosIndexForPort(INCPort port)
        {
            int stored = GetPropertyValue<RelativeQosIndexProperty, int>(port);
            return stored >= 0 ? stored : GetInsertedPorts(port.Node).IndexOf(port);
        }

        /// <summary>
        /// The port's QoS index for the traffic of the hitless switching connection: after the
        /// indexes of the service's ports of its node.
        /// </summary>
        public int GetRelativeQosHitlessIndexForPort(INCPort port)
        {
            return GetInsertedPorts(port.Node).Count + GetRelativeQosIndexForPort(port);
        }

        /// <summary>The port whose QoS carries the given port's traffic: the port itself.</summary>
        public virtual INCPort GetQosPortToUse(INCPort port)
        {
            return port;
        }

        /// <summary>Gives every port the network bandwidth as its access bandwidth.</summary>
        public void CalculateDefaultQosValues(BandwidthProfile networkBandwidth)
        {
            MethodResult result = MethodResult.OK;
            foreach (INCPort port in insertedPorts)
            {
                SetPortAcBandwidthProfile(port, new BandwidthProfile(networkBandwidth), GetMaximumFrameSize(port), ServicePriority, ref result);
            }
            foreach (IConnection connection in connections)
            {
                connection.SetQosDefaultsForNetworkBandwidth(this, networkBandwidth);
            }
        }

        /// <summary>
        /// Gives the ports without an access bandwidth the largest one set on a port of the
        /// service; false when no port has one.
        /// </summary>
        public virtual bool CalculateDefaultQosValues()
        {
            BandwidthProfile largest = PortAcBandwidths.Values.Where(b => !b.IsEmpty).OrderByDescending(b => b.Cir).FirstOrDefault();
            if (largest == null)
            {
                return false;
            }
            MethodResult result = MethodResult.OK;
            foreach (var port in PortAcBandwidths.Where(p => p.Value.IsEmpty).Select(p => p.Key))
            {
                SetPortAcBandwidthProfile(port, new BandwidthProfile(largest), GetMaximumFrameSize(port), ServicePriority, ref result);
            }
            return true;
        }

        /// <summary>Lets each connection give its LSPs their defaults for the service.</summary>
        public void CalculateDefaultLspQosValues()
        {
            foreach (IConnection connection in connections)
            {
                connection.AddQosLspDefaultsForService(this, AveragePacketSize);
            }
        }

        /// <summary>
        /// What the service sends into the LSP at the WAN port: the access bandwidth of its ports
        /// on the port's node.
        /// </summary>
        public BandwidthProfile GetShaperBandwidthForWanPort(IFrontPort wanPort, ILSP lsp)
        {
            return SumOfPorts(wanPort.Node);
        }

        /// <summary>
        /// What the service receives from the LSP at the WAN port: the access bandwidth of its
        /// ports at the other end of the LSP.
        /// </summary>
        public BandwidthProfile GetPolicerBandwidthForWanPort(IFrontPort wanPort, ILSP lsp)
        {
            INode otherEnd = lsp.SourceNode == wanPort.Node ? lsp.DestinationNode : lsp.SourceNode;
            return SumOfPorts(otherEnd);
        }

        private BandwidthProfile SumOfPorts(INode node)
        {
            var sum = new BandwidthProfile();
            foreach (INCPort port in GetInsertedPorts(node))
            {
                BandwidthProfile profile = GetPortBandwidthProfile(port);
                sum.Cir += profile.Cir;
                sum.Cbs += profile.Cbs;
                sum.Pir += profile.Pir;
                sum.Pbs += profile.Pbs;
            }
            return sum;
        }

        /// <summary>
        /// The QoS of the service on the node: its VLAN and, per port, its access bandwidth (with
        /// the network's overhead if asked) and QoS index.
        /// </summary>
        public virtual QosNodeData GetQosDataForNode(INode node, bool withOverhead)
        {
            Dictionary<INCPort, BandwidthProfile> bandwidths = withOverhead ? PortAcBandwidthsWithOverhead : PortAcBandwidths;
            return new QosNodeData
            {
                VlanId = GetVlanIdForElement(node),
                AccessPortData = GetInsertedPorts(node).Select(port => new QosAccessPortData
                {
                    Port = port,
                    AccessPortRelativeQosId = GetRelativeQosIndexForPort(port),
                    AcBandwidth = bandwidths[port],
                    EtreeEnabled = ETreeEnabled,
                    EtreeMode = PortETreeModes.ContainsKey(port) ? PortETreeModes[port] : default(PortETreeMode)
                }).ToList()
            };
        }

        /// <summary>The QoS on the node of the hitless switching connection; none without it.</summary>
        public virtual QosNodeData GetHitlessSwitchingQosDataForNode(INode node)
        {
            return GetHitlessConnection() != null ? GetQosDataForNode(node, true) : null;
        }

        public virtual bool IsProtectionLsp(ILSP lsp)
        {
            return lsp.IsProtectionLsp;
        }

        private void RetrieveQos(IServiceWizardDataHandler dataHandler)
        {
            dataHandler.ServicePriority = ServicePriority;
            dataHandler.MaxServicePriority = MaxServicePriority;
            dataHandler.PacketSize = PresetPacketSize;
            dataHandler.CustomPacketSizeSmallPacketsPercentage = customSmallPercentage;
            dataHandler.CustomPacketSizeMediumPacketsPercentage = customMediumPercentage;
            dataHandler.CustomPacketSizeLargePacketsPercentage = customLargePercentage;
            dataHandler.CustomPacketSizeMediumPacketsSize = customMediumSize;
            dataHandler.AllowUseOfHQosTunnels = AllowUseOfHQosTunnels;
            foreach (INCPort port in insertedPorts)
            {
                dataHandler.SetPortAcBandwidth(port.Address, GetPortBandwidthProfile(port));
                dataHandler.SetPortMaximumFrameSize(port.Address, GetMaximumFrameSize(port));
            }
        }

        #endregion

        #region E-Tree

        /// <summary>A service without E-Tree (the base) keeps it off; the Ethernet service stores it.</summary>
        public virtual bool ETreeEnabled
        {
            get { return false; }
            set { }
        }

        public virtual Dictionary<INCPort, PortETreeMode> PortETreeModes
        {
            get { return new Dictionary<INCPort, PortETreeMode>(); }
        }

        public bool ETreeAvailable
        {
            get { return AllInvolvedNodes.All(n => n is IETreeEnabledNode); }
        }

        #endregion

        #region Pseudowires

        /// <summary>
        /// Reserves the local and remote labels of the service's pseudowires in the MPLS label
        /// manager, under the service's Guid.
        /// </summary>
        protected void ReserveAllMplsLabels(ref MethodResult result)
        {
            IReservationManager labelManager = Owner.GetReservationManager(ReservationManagerTypes.MplsLabelManager);
            if (labelManager != null)
            {
                foreach (IPseudoWire pseudowire in Pseudowires)
                {
                    labelManager.ReserveLabels(Guid, pseudowire.SourceNode, pseudowire.DestinationNode, new[] { pseudowire.LocalLabel, pseudowire.RemoteLabel }, ref result);
                }
            }
        }

        /// <summary>Releases the labels reserved under the service's Guid.</summary>
        protected void UnreserveAllMplsLabels()
        {
            IReservationManager labelManager = Owner.GetReservationManager(ReservationManagerTypes.MplsLabelManager);
            if (labelManager != null)
            {
                labelManager.UnreserveLabels(Guid);
            }
        }

        /// <summary>The pseudowires of the service on the LSPs of its connections.</summary>
        protected List<IPseudoWire> Pseudowires
        {
            get
            {
                return connections.OfType<IXtranConnection>().SelectMany(c => c.LSPs).Distinct()
                    .SelectMany(l => l.PseudoWires).Where(pw => pw.Service == this).Distinct().ToList();
            }
        }

        public List<IPseudoWire> GetPseudoWiresForNode(INode node)
        {
            return Pseudowires.Where(pw => pw.SourceNode == node || pw.DestinationNode == node).ToList();
        }

        public List<IPseudoWire> GetPseudoWiresForPort(INCPort port)
        {
            return Pseudowires.Where(pw => pw.PortList.Contains(port)).ToList();
        }

        /// <summary>
        /// Adds the service's own settings to the data that creates its pseudowire on a node: its
        /// ports there (the VC ports) and their E-Tree roles.
        /// </summary>
        public virtual void LoadPseudowire(IPseudoWire pseudowire, CreatePseudowireData pwData)
        {
            pwData.VcPorts = GetInsertedPorts(pwData.SourceNode);
            Dictionary<INCPort, PortETreeMode> modes = PortETreeModes;
            pwData.PortETreeModes = pwData.VcPorts.Where(modes.ContainsKey).ToDictionary(p => p, p => modes[p]);
        }

        /// <summary>
        /// The MPLS labels in use at the node: two for each LSP link at it and two for each
        /// pseudowire ending at it.
        /// </summary>
        public static int GetLabelCount(INode node)
        {
            var lsps = node.ConnectedWanLinks.SelectMany(l => l.LSPs).Distinct().ToList();
            int links = lsps.Sum(lsp => lsp.Links.Count(l => l.FromNode == node || l.ToNode == node));
            int pseudowires = lsps.SelectMany(lsp => lsp.PseudoWires).Distinct().Count(pw => pw.SourceNode == node || pw.DestinationNode == node);
            return 2 * (links + pseudowires);
        }

        #endregion
    }
}
