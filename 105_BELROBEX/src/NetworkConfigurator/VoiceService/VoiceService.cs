/*
 * Models a voice service on top of the Ethernet service. It accepts FXS and Ethernet voice ports,
 * checks their combination against the selected mode, gives each FXS card a free service instance
 * from 1 to 4 on reservation, and derives default QoS bandwidth profiles from per-port settings.
 * Mode, DHCP, routing, gateway, mask and frame size are stored as service properties. Card IP
 * address, card service instance and Ethernet port QoS values are stored as properties on the
 * individual card or port, created in CreatePropertiesForNetworkElement. RetrieveService copies
 * this state into a wizard data handler, and CalculateDefaultQosValues reads it back to set
 * access-port and LSP QoS.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BELROBEX.Common;
using BELROBEX.InventoryManager;
using BELROBEX.IocContainer;
using static BELROBEX.NCDefinitions;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers;
using BELROBEX.VoiceService.NetworkMonitor;
using BELROBEX.XtranMacTable.NetworkConfigurator.Service;

#endregion

namespace BELROBEX.NetworkConfigurator.VoiceService
{
    /// <summary>
    /// Ethernet service specialised for voice: insertion, validation and QoS derivation are
    /// overridden to treat FXS ports per card and to fold voice channels into Ethernet port
    /// bandwidth.
    /// </summary>
    public class VoiceService : Ethernet, IVoiceService, IMacLimitEnabledService
    {
        /// <summary>
        /// Upper bound on FXS ports, checked in ValidPortCombination only when SelectedMode is
        /// ServerLess; a 41st port adds an error.
        /// </summary>
        public const int MAX_FXS_PORTS_SERVERLESSMODE = 40;

        public const int VOICE_SERVICE_MIN_VLAN_ID = 3;

        /// <summary>
        /// Candidate service instances per FXS card, 1 through 4. ReserveService assigns the lowest
        /// one not held by another voice service on the card and adds an error when all four are
        /// taken.
        /// </summary>
        private readonly List<int> possibleServiceInstancesList = Enumerable.Range(1, 4).ToList();

        /// <summary>
        /// The SIP server-mode figures are twice the serverless ones (200 against 100, 428 against
        /// 214) and are chosen by GetFxsPortBandwidth and GetFxsPortPacketSize. Ethernet voice
        /// channels always use the 100 and 214 values.
        /// </summary>
        private const int BANDWIDTH_PER_FXS_PORT = 100;
        private const int BANDWIDTH_PER_FXS_PORT_SIP_SERVERMODE = 200;
        /// <summary>
        /// Average FXS frame size, weighted against the Ethernet user frame size in
        /// GetCombinedAverageFrameSize.
        /// </summary>
        private const int AVG_PACKET_SIZE_FXS_PORT = 74;
        private const int MAX_PACKET_SIZE_FXS_PORT = 214;
        private const int MAX_PACKET_SIZE_FXS_PORT_SIP_SERVERMODE = 428;

        /// <summary>
        /// Applied in InitProperties through SetServicePriority.
        /// </summary>
        private const int DEFAULT_VOICE_SERVICE_PRIORITY = 3;

        public VoiceService(INetworkElementContainer nc, string serviceName)
            : base(nc, serviceName)
        {
            Init();
        }

        public VoiceService(INetworkElementContainer nc, int databaseId)
            : base(nc, databaseId)
        {
            Init();
        }

        /// <summary>
        /// Called from both constructors after the base constructor has run, so the expected port
        /// count is set whether the service is created by name or loaded by database id.
        /// </summary>
        private void Init()
        {
            SetExpectedNumberOfPorts(2, -1);
        }

        /// <summary>
        /// FXS ports are never shared with other services; other port types follow the Ethernet
        /// rules.
        /// </summary>
        public override bool AllowsPortSharing(INCPort port)
        {
            if (port is INCVoiceServiceFxsPort)
                return false;
            return base.AllowsPortSharing(port);
        }

        protected override bool NeedsServiceRecreateForInsertPort(INCPort port)
        {
            // Adding an FXS port to a card that already carries FXS ports of this service does not
            // force a recreate; the first FXS port on a new card falls through to the base rule.
            if (port is INCVoiceServiceFxsPort && this.GetFxsCards().Contains(port.Card))
                return false;
            return base.NeedsServiceRecreateForInsertPort(port);
        }

        protected override bool NeedsServiceRecreateForRemovePort(INCPort port)
        {
            // The count includes the port being removed while it is still inserted. A card with
            // two FXS ports in the service therefore avoids a recreate, while removing the last
            // one on the card defers to the base rule.
            if (port is INCVoiceServiceFxsPort && InsertedPorts.Count(p => p.Card == port.Card) > 1)
                return false;
            return base.NeedsServiceRecreateForRemovePort(port);
        }

        public override void InsertPort(INCPort port, bool reserve, ref MethodResult result)
        {
            // Only ports passing the voice-specific checks reach the base insert, and Dirty is set
            // only when the base insert reported success.
            if (IsAllowedPortToInsert<INCVoiceServicePort>(port, ref result)) 
            {
                base.InsertPort(port, reserve, ref result);
                if (result.Success)
                {
                    Dirty = true;
                }
            }
        }

        public override void RemovePort(INCPort port, bool reserve, ref MethodResult result)
        {
            // Same pattern as InsertPort: the service is flagged Dirty only when the base removal
            // succeeded.
            base.RemovePort(port, reserve, ref result);
            if (result.Success)
            {
                Dirty = true;
            }
        }

        public override string ServiceType
        {
            // The class name is used as the service type string.
            get { return typeof(VoiceService).Name; }
        }

        public override void ReserveService(ICollection<INode> nodeList, ref MethodResult result)
        {
            // Instances are assigned only after the base reservation succeeds. Each FXS card whose
            // instance is still -1, the ServiceInstanceProperty default, gets the lowest free
            // instance; cards that already have one keep it.
            base.ReserveService(nodeList, ref result);

            if (result.Success)
            {
                foreach (var fxsCard in this.GetFxsCards())
                {
                    // reserve a Service instance for Sip
                    if (GetServiceInstanceForCard(fxsCard, ref result) == -1)
                    {
                        // Collects the instances of every voice service on the card. If this
                        // service is among them, its own value is -1 at this point and lies
                        // outside 1–4, so it excludes nothing. Example: other services hold 1 and
                        // 3, so 2 and 4 are available and 2 is assigned.
                        var usedOnCard = GetOtherServiceInstancesForCard(ref result, fxsCard);
                        var availableOnCard = possibleServiceInstancesList.Except(usedOnCard).ToList();
                        if (availableOnCard.Any())
                        {
                            SetServiceInstanceForCard(fxsCard, availableOnCard.First(), ref result);

                        }
                        else
                        {
                            // With all four instances used on the card, an error naming the card
                            // and this service's address is added, and the loop goes on with the
                            // next card.
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceNoFreeServiceInstanceForCard, fxsCard.Address, Address));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns all Sip Service instances that are in use by other services on the same card
        /// </summary>
        private IEnumerable<int> GetOtherServiceInstancesForCard(ref MethodResult result, IVoiceServiceFxsCard card)
        {
            // Every IVoiceService on the card contributes one entry, including -1 for services
            // with no instance yet; duplicates are kept.
            var services = card.Services.OfType<IVoiceService>();
            var list = new List<int>();
            foreach (var service in services)
            {
                list.Add(service.GetServiceInstanceForCard(card, ref result));
            }
            return list;
        }

        public override IServiceScenarioCreator GetScenarioCreator()
        {
            // The scenario creator is resolved from the IoC container, with this service passed
            // under the "service" key.
            return IoContainer.Container.GetInstanceOf<IVoiceServiceScenarioCreator>(new Dictionary<string, object>
            {
                {"service", this}
            });
        }

        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            // Wraps the base monitoring data and adds one row per FXS card.
            var data = new VoiceServiceMonitoringData((ServiceMonitoringData)base.GetMonitoringProperties(ref result));
            var handler = new VoiceServiceMonitoringDataHandler(data);

            AddVoiceCardIpMonitoringProperties(handler, ref result);

            return data;
        }

        private void AddVoiceCardIpMonitoringProperties(VoiceServiceMonitoringDataHandler dataHandler, ref MethodResult result)
        {
            foreach (var fxsCard in this.GetFxsCards())
            {
                // The card's service instance selects which of the card's per-instance properties
                // (VLAN, IP, gateway, in-service) are read. A card with no instance passes -1.
                var serviceInstance = GetServiceInstanceForCard(fxsCard, ref result);
                var vlanIdProperty = fxsCard.GetVlanIdMonitoringProperty(serviceInstance);
                var ipAddressProperty = fxsCard.GetIpAddressMonitoringProperty(serviceInstance);
                var gatewayIpAddressProperty = fxsCard.GetGatwayIpAddressMonitoringProperty(serviceInstance);
                var isInServiceProperty = fxsCard.GetInServiceMonitoringProperty(serviceInstance);

                dataHandler.AddCardRow(fxsCard.Address, vlanIdProperty, ipAddressProperty, gatewayIpAddressProperty, isInServiceProperty);
            }
        }

        public override bool IsAllowedConnectionToInsert(IConnection connection, ref MethodResult result)
        {
            var xtranConnection = connection as IXtranConnection;
            // Xtran connections with no topology type are rejected without adding an error code.
            // Every other connection is judged by the base check, and the outcome is read from
            // result.Success.
            if (xtranConnection != null && xtranConnection.TopologyType == TopologyTypes.None)
                return false;
            base.IsAllowedConnectionToInsert(connection, ref result);
            return result.Success;
        }

        public override bool IsAllowedPortToInsert<TPortType>(INCPort port, ref MethodResult result)
        {
            // The base check runs first; its answer is returned at the end unless one of the voice
            // rules below rejects the port.
            var isSuperClassAllowed = base.IsAllowedPortToInsert<INCVoiceServicePort>(port, ref result);

            // Serverless mode takes no Ethernet ports, the same rule that ValidPortCombination
            // applies to the whole port set.
            if (isSuperClassAllowed && SelectedMode == Mode.ServerLess && port is INCVoiceServiceEthernetPort)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceTooManyEthPortsSelectedServeslessMode));
                return false;
            }

            var fxsPort = port as INCVoiceServiceFxsPort;

            // paired ports requirement   
            if(fxsPort != null)
            {
                // The paired FXS port is looked up by address in the owning container. The new
                // port is rejected if its pair belongs to any service other than this one and the
                // services already holding the new port.
                var pairedPortAddress = VoiceServiceWizardVerifier.GetPairedPortAddress(fxsPort);
                var pairedPort = Owner.FindElement<INCVoiceServiceFxsPort>(pairedPortAddress);
                // Example: port A is in no service and its pair B is in service S. S remains after
                // the Except, so A cannot join this service, and the error names A, B and S.
                var existingSipCfgsOfPairedPort = pairedPort.Services.Except(fxsPort.Services.Concat(new[] { this })).ToList();

                if (existingSipCfgsOfPairedPort.Any())
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceVoicePortPairsShouldBeInTheSameService,
                                                           fxsPort, fxsPort.Services.FirstOrDefault(),
                                                           pairedPort, existingSipCfgsOfPairedPort.First()));                     
                    return false;
                }
            }

            // An FXS port that passes the pairing rule still returns false when the base check
            // failed.
            return isSuperClassAllowed;
        }

        protected override ServiceWizardDataHandler CreateServiceDatahandler()
        {
            // Supplies the voice-specific wizard data handler to the base.
            return new VoiceServiceWizardDataHandler();
        }

        public override void RetrieveService(IServiceWizardDataHandler dataHandler, bool retrieveQos = true)
        {
            // Built over the incoming handler's wizard data cast to VoiceServiceWizardData. The
            // voice-level settings are copied before the base fills in the common data.
            var vsDataHandler = new VoiceServiceWizardDataHandler(dataHandler.WizardData as VoiceServiceWizardData);
            vsDataHandler.SelectedMode = SelectedMode;
            vsDataHandler.UseDhcpIpConfiguration = UseDhcpIpConfiguration;
            vsDataHandler.IsRoutableService = IsRoutableService;
            vsDataHandler.GatewayIpAddress = GatewayIpAddress;
            vsDataHandler.AdditionalUserBandwidthAverageFrameSize = EthernetPortQoSAvgFrameSize;

            base.RetrieveService(dataHandler, retrieveQos);

            // Errors from the per-card and per-port property reads below collect in this local
            // result, which is not returned.
            var result = MethodResult.OK;
            var fxsCards = this.GetFxsCards().ToList();

            // retrieve ip configuration
            if (!vsDataHandler.UseDhcpIpConfiguration)
            {
                // Fixed IP settings are retrieved only when DHCP is off; with DHCP the mask, range
                // start and card IP dictionary are left untouched.
                vsDataHandler.IpAssignmentRangeNetworkMask = IpAssignmentRangeNetworkMask;

                // card ip addresses
                var cardIpAssignmentRangeStartAddr = CardIpAssignmentRange?.Address;
                // The range start comes from the first FXS card's IP. An existing range start in
                // the handler is kept only when no card range is available and its value is not
                // null after DefaultToNull.
                if (cardIpAssignmentRangeStartAddr != null || vsDataHandler.IpRangeStart.DefaultToNull() == null)
                {
                    vsDataHandler.IpRangeStart = cardIpAssignmentRangeStartAddr;
                }

                // Cleared before refilling, so only cards currently in the service appear, keyed
                // by card address.
                vsDataHandler.CardIpAddressAssignmentDictionary.Clear();
                vsDataHandler.CardIpAddressAssignmentDictionary.AddRange(
                    fxsCards.ToDictionary(c => c.Address, c => GetIpAddressForCard(c, ref result)));
            }

            // retrieve qos parameter
            var ethPorts = InsertedPorts.GetEthernetPorts();
            // Holds one QoS settings entry per inserted Ethernet port, keyed by port address, and
            // replaces any earlier content.
            vsDataHandler.EthernetPortQoSSettingsDictionary.Clear();
            vsDataHandler.EthernetPortQoSSettingsDictionary.AddRange(
                ethPorts.ToDictionary(p => p.Address, p => GetEthernetPortQosSettings(p, ref result)));

            // retrieve service instance assignment
            vsDataHandler.CardServiceInstanceDictionary.Clear();
            // Cards without an assigned instance appear with -1.
            vsDataHandler.CardServiceInstanceDictionary.AddRange(
                fxsCards.ToDictionary(c => c.Address, c => GetServiceInstanceForCard(c, ref result)));
        }

        public override int MinLspBurstSize
        {
            // The LSP burst must hold at least one maximum-size frame.
            get { return Math.Max(MIN_LSP_BURSTSIZE, MaximumFrameSize); }
        }

        public override bool EnableCrmiCheck
        {
            get { return false; }
        }

        public override bool ForceCheckForPriority
        {
            get { return true; }
        }

        public override bool CalculateDefaultQosValues()
        {
            // The base defaults are computed first and then overridden for the voice ports below.
            base.CalculateDefaultQosValues();

            var vsDataHandler = new VoiceServiceWizardDataHandler();
            RetrieveService(vsDataHandler, false);

            var result = MethodResult.OK;
            // Custom packet sizing combines the FXS bandwidth with an average frame size weighted
            // by FXS and Ethernet bandwidth (see GetCombinedAverageFrameSize).
            PresetPacketSize = PacketSizePreset.CustomPackets;
            ConfigureCustomPacketSize(0, BANDWIDTH_PER_FXS_PORT, 0, GetCombinedAverageFrameSize(ref result), 1522, ref result);

            var fxsPorts = InsertedPorts.GetFxsPorts().ToList();

            var ethPorts = InsertedPorts.GetEthernetPorts().ToList();
            foreach (var ethPort in ethPorts)
            {
                // Each Ethernet port gets its own profile: user bandwidth plus voice channel
                // bandwidth, with a burst of at least MinAcBurstSize. A port whose QoS read left
                // result unsuccessful is skipped.
                var epqos = GetEthernetPortQosSettings(ethPort, ref result);
                if (result.Success)
                {
                    var minAcBurst = MinAcBurstSize;
                    var bw = GetEthernetPortBandwidth(epqos);
                    var burst = Math.Max(minAcBurst, GetEthernetPortBurst(epqos));

                    SetPortAcBandwidthProfile(ethPort, new BandwidthProfile(bw, burst), MaximumFrameSize, ServicePriority, ref result);
                }
            }

            // Maps each card to its inserted back-end port that is QoS configurable and needs a
            // back-end port on the node. ToDictionary throws if one card has two such ports.
            var card2ItsBePortDict = InsertedPorts.Where(p => p.QosConfigurable && p.IsBackEndPort && p.NeedsBackendPortOnNode).ToDictionary(p => p.Card, p => p); // create an dictionary that allows getting the corresponding port to a given card
            // Ethernet ports without their own QoS are grouped by the back-end port the node
            // reports for their card. Several front ports sharing one back-end port are thus
            // summed into a single profile.
            var bePorts = ethPorts.Where(p => !p.QosConfigurable).GroupBy(p => p.Node.GetCorrespondingBackendPortOnNode(card2ItsBePortDict.GetOrDefault(p.Card))).ToList();
                                                                                            // ^ for every card of the port, find the corresponding port 

            // in voice service we may have multiple ports sharing the same backend port, thus we must calculate cumulated QoS values in this case
            if (bePorts.All(g => g.Key != null))
            {
                foreach (var bePortAndEthPortPairs in bePorts)
                {
                    // Example: two ports with bandwidths 1200 and 500 and bursts 3856 and 2000
                    // give bandwidth 1700 and burst max(MinAcBurstSize, 5856).
                    var acBandwidth = GetCombinedBandwidthProfile(bePortAndEthPortPairs, MinAcBurstSize, result);

                    if (result.Success)
                        SetPortAcBandwidthProfile(bePortAndEthPortPairs.Key, acBandwidth, MaximumFrameSize, ServicePriority, ref result);
                }
            }

            if (fxsPorts.Any())
            {
                // The burst covers two maximum FXS packets: 428 in serverless mode, 856 in SIP
                // server mode, raised to MinAcBurstSize if that is larger. Every FXS port gets the
                // same profile.
                var minAcBurst = Math.Max(MinAcBurstSize, 2 * GetFxsPortPacketSize()); // fxs online port

                var fxsAcBandwidth = new BandwidthProfile(GetFxsPortBandwidth(), minAcBurst);
                foreach (var port in fxsPorts)
                    SetPortAcBandwidthProfile(port, fxsAcBandwidth, MaximumFrameSize, ServicePriority, ref result);
            }

            // LSP QoS defaults are computed after the access-port profiles. The method returns
            // true regardless of errors collected in result.
            CalculateDefaultLspQosValues();
            return true;
        }

        private BandwidthProfile GetCombinedBandwidthProfile(IEnumerable<INCVoiceServiceEthernetPort> ports, int minBurstSize, MethodResult result)
        {
            // An empty group gives bandwidth 0 and burst minBurstSize. Ports whose QoS read left
            // result unsuccessful add nothing.
            var bandwidth = 0;
            var burstSize = 0;

            foreach (var port in ports)
            {
                var epqos = GetEthernetPortQosSettings(port, ref result);
                if (result.Success)
                {
                    bandwidth += GetEthernetPortBandwidth(epqos);
                    burstSize += GetEthernetPortBurst(epqos);
                }
            }

            return new BandwidthProfile(bandwidth, Math.Max(minBurstSize, burstSize));
        }

        public override int MaxServicePriority
        {
            get
            {
                // Starts from the Ethernet limit and is lowered to the non-worst-case limit when
                // worst-case QoS settings are not in force.
                var maxServicePrio = MAX_SERVICE_PRIO_ETHERNET;
                if (!HasWorstCaseQosSettings)
                {
                    maxServicePrio = Math.Min(maxServicePrio, MAX_SERVICE_PRIO_ETHERNET_NON_WORSTCASE_QOS);
                }
                return maxServicePrio;
            }
        }

        private int GetCombinedAverageFrameSize(ref MethodResult result)
        {
            // non-worst case needs relevant classifier (ethernet only)
            if (ServicePriority > 1)
                return 64;

            // calculate bandwidth from fxs ports
            var fxsBandwidth = InsertedPorts.GetFxsPorts().ToList().Count * GetFxsPortBandwidth();

            // calculate bandwidth from ethernet ports
            var ethernetPorts = InsertedPorts.GetEthernetPorts();
            var ethernetBandwidth = GetEthBandwidth(ethernetPorts, ref result);

            // Bandwidth-weighted average of the FXS frame size and the Ethernet user frame size.
            // Example: serverless, 4 FXS ports give 400, Ethernet ports give 600, user frame size
            // 500: 74*0.4 + 500*0.6 = 329.6, truncated to 329.
            return (int)(AVG_PACKET_SIZE_FXS_PORT * ((double)fxsBandwidth / (fxsBandwidth + ethernetBandwidth)) +
                   EthernetPortQoSAvgFrameSize * ((double)ethernetBandwidth / (fxsBandwidth + ethernetBandwidth)));
        }

        private int GetEthBandwidth(IEnumerable<INCVoiceServiceEthernetPort> eths, ref MethodResult result)
        {
            var ethernetBandwidth = 0;
            foreach (var port in eths)
            {
                // Read errors go into result, and the port still adds whatever values were read.
                ethernetBandwidth += GetEthernetPortBandwidth(GetEthernetPortQosSettings(port, ref result));;
            }
            return ethernetBandwidth;
        }

        private int GetFxsPortBandwidth()
        {
            // Serverless mode uses 100 per FXS port; any other mode uses 200.
            return SelectedMode == Mode.ServerLess ? BANDWIDTH_PER_FXS_PORT : BANDWIDTH_PER_FXS_PORT_SIP_SERVERMODE;
        }

        private int GetFxsPortPacketSize()
        {
            return SelectedMode == Mode.ServerLess ? MAX_PACKET_SIZE_FXS_PORT : MAX_PACKET_SIZE_FXS_PORT_SIP_SERVERMODE;
        }

        private int GetEthernetPortBandwidth(EthernetPortQosSettings qos)
        {
            // Voice channels always count at 100 each, whatever SelectedMode is. Example: user
            // bandwidth 1000 with 2 voice channels gives 1200.
            return qos.AdditionalUserBandwidth + qos.VoiceChannels * BANDWIDTH_PER_FXS_PORT; // 100 kbit per fxs port
        }

        private int GetEthernetPortBurst(EthernetPortQosSettings qos)
        {
            // Example: user burst 3000 with 2 voice channels gives 3000 + 2*2*214 = 3856.
            return qos.AdditionalUserBurstSizeBandwidth + 2 * qos.VoiceChannels * MAX_PACKET_SIZE_FXS_PORT; // 2 max packets per port
        }

        public override string VlanInfoString
        {
            // Voice services report no VLAN info string.
            get { return string.Empty; }
        }

        public override QosNodeData GetQosDataForNode(INode node, bool withOverhead)
        {
            // When a node has more than one access-port entry, Ethernet entries are kept and FXS
            // entries are merged into one per card. Entries of any other port type are dropped.
            var qosNodeData = base.GetQosDataForNode(node, withOverhead);

            if (qosNodeData.AccessPortData.Count > 1)
            {
                var ethData = qosNodeData.AccessPortData.Where(q => q.Port is INCVoiceServiceEthernetPort);
                var fxsData = qosNodeData.AccessPortData.Where(q => q.Port is INCVoiceServiceFxsPort).GroupBy(q => q.Port.Card);

                qosNodeData.AccessPortData = ethData.Concat(fxsData.Select(card => CombineQosAccessPortBandwidths(card.ToList()))).ToList();
            }

            return qosNodeData;
        }

        private QosAccessPortData CombineQosAccessPortBandwidths(ICollection<QosAccessPortData> data)
        {
            // The first entry is copied and the other entries' AC bandwidths are added to it, so
            // the merged entry keeps the first port's other fields. The input is never empty,
            // because GroupBy yields no empty groups.
            var ret = new QosAccessPortData(data.First());
            foreach (var qosAccessPortData in data.Skip(1))
            {
                ret.AcBandwidth = ret.AcBandwidth.Add(qosAccessPortData.AcBandwidth);
            }
            return ret;
        }

        public override bool ValidPortCombination(ref MethodResult result)
        {
            // An empty service is invalid without any error code. The base check runs before the
            // voice rules.
            if (InsertedPorts.Count == 0) return false;
            if (!base.ValidPortCombination(ref result)) return false;

            var ethernetPorts = InsertedPorts.GetEthernetPorts().ToList();
            var fxsPorts = InsertedPorts.GetFxsPorts().ToList();

            // service must only contain one or more ethernet and fxs ports
            if (!ethernetPorts.Any() && SelectedMode != Mode.ServerLess)
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceNoEthernetPortsSelected));
            if (!fxsPorts.Any())
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceNoFxsPortsSelected));

            // Serverless mode allows at most 40 FXS ports and no Ethernet ports.
            if (SelectedMode == Mode.ServerLess)
            {
                // for serverless mode: max 40 ports allowed
                if (fxsPorts.Count > MAX_FXS_PORTS_SERVERLESSMODE)
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceTooManyFxsPortsSelected, MAX_FXS_PORTS_SERVERLESSMODE));

                if (ethernetPorts.Any())
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServiceTooManyEthPortsSelectedServeslessMode));
            }

            // paired ports requirement
            foreach (var port in fxsPorts)
            {
                var pairedPortAddress = VoiceServiceWizardVerifier.GetPairedPortAddress(port);
                if (!fxsPorts.ToAddressList().Contains(pairedPortAddress))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceServicePortShouldBeSelectedInPairs, port, pairedPortAddress));
                }
            }
            
            return result.Success;
        }

        protected override void InitProperties()
        {
            base.InitProperties();

            // Service-level voice settings; their defaults come from the nested property classes
            // below.
            AddProperty(new GenericNCProperty<int>(this, new SelectedModeProperty(), false));
            AddProperty(new GenericNCProperty<bool>(this, new UseDhcpIpConfigurationProperty(), false));
            AddProperty(new GenericNCProperty<bool>(this, new IsRoutableServiceProperty(), false));
            AddProperty(new GenericNCProperty<string>(this, new GatewayIpAddressProperty(), false));
            AddProperty(new GenericNCProperty<string>(this, new IpAssignmentRangeNetworkMaskProperty(), false));
            AddProperty(new GenericNCProperty<int>(this, new EthernetPortQoSAvgFrameSizeProperty(), false));
            
            MethodResult result = MethodResult.OK;
            // New services start at priority 3; the result of setting it is discarded.
            SetServicePriority(DEFAULT_VOICE_SERVICE_PRIORITY, false, ref result);
        }

        /// <summary>
        /// Returns or sets the selected voice mode
        /// </summary>
        public Mode SelectedMode
        {
            get
            {
                // Stored as an int property and cast back to Mode on read.
                return (Mode)GetPropertyValue<SelectedModeProperty, int>();
            } 
            set 
            { 
                // Protocol apps are notified only when SetPropertyValue returns true.
                if (SetPropertyValue<SelectedModeProperty, int>((int)value))
                    NotifyProtocolServiceChanged();
            }
        }
        
        /// <summary>
        /// Gets or sets the info whether its a DHCP or fixed configuration
        /// </summary>
        public bool UseDhcpIpConfiguration
        {
            get
            {
                return GetPropertyValue<UseDhcpIpConfigurationProperty, bool>();
            }
            set
            {
                SetPropertyValue<UseDhcpIpConfigurationProperty, bool>(value);
            }
        }

        /// <summary>
        /// Gets or sets the info whether its a routable service or not
        /// </summary>
        public bool IsRoutableService
        {
            get
            {
                return GetPropertyValue<IsRoutableServiceProperty, bool>();
            }
            set
            {
                SetPropertyValue<IsRoutableServiceProperty, bool>(value);
            }
        }

        /// <summary>
        /// Gets or sets the average frame size of additional user Bandwidth 
        /// </summary>
        public int EthernetPortQoSAvgFrameSize
        {
            get
            {
                return GetPropertyValue<EthernetPortQoSAvgFrameSizeProperty, int>();
            }
            set
            {
                SetPropertyValue<EthernetPortQoSAvgFrameSizeProperty, int>(value);
            }
        }
        

        /// <summary>
        /// Returns of sets the gateway ip address
        /// </summary>
        public IPAddress GatewayIpAddress
        {
            get
            {
                // The stored string is parsed back into an address. The setter ignores null, so
                // the stored value cannot be cleared through it.
                return GetPropertyValue<GatewayIpAddressProperty, string>().ToValidIpAddress().DefaultToNull();
            }
            set
            {
                if (value != null)
                    SetPropertyValue<GatewayIpAddressProperty, string>(value.ToString());
            }
        }


        /// <summary>
        /// Returns or sets the network mask for the Start-IP-Address of Ip Assignment Range
        /// </summary>
        public IPAddress IpAssignmentRangeNetworkMask
        {
            get
            {
                // Same storage as GatewayIpAddress: a string property, with null writes ignored.
                return GetPropertyValue<IpAssignmentRangeNetworkMaskProperty, string>().ToValidIpAddress().DefaultToNull();
            }
            set
            {
                if (value != null)
                    SetPropertyValue<IpAssignmentRangeNetworkMaskProperty, string>(value.ToString());
            }
        }

        public override List<IProperty> CreatePropertiesForNetworkElement(ServiceNetworkElementProperties propertyContainer, IElementNc networkElement)
        {
            var properties = base.CreatePropertiesForNetworkElement(propertyContainer, networkElement);

            // FXS cards get IP address and service instance properties, and voice Ethernet ports
            // get the three QoS properties. The per-card and per-port accessors below read and
            // write these properties by type name.
            if (networkElement.AddressType == AddressType.CardAddress)
            {
                if (networkElement is IVoiceServiceFxsCard)
                {
                    properties.Add(new GenericNCProperty<string>(propertyContainer, new CardIpAddressProperty(), false));
                    properties.Add(new GenericNCProperty<int>(propertyContainer, new ServiceInstanceProperty(), false));
                }
            }
            else if (networkElement.AddressType == AddressType.PortAddress && networkElement is INCVoiceServiceEthernetPort)
            {
                properties.Add(new GenericNCProperty<int>(propertyContainer, new EthernetPortQoSVoiceChannelsProperty(), false));
                properties.Add(new GenericNCProperty<int>(propertyContainer, new EthernetPortQoSUserBandwidthProperty(), false));
                properties.Add(new GenericNCProperty<int>(propertyContainer, new EthernetPortQoSUserBurstSizeProperty(), false));
            }

            return properties;
        }

        /// <summary>
        /// Return the Ip address of the specified card
        /// </summary>
        public IPAddress GetIpAddressForCard(IVoiceServiceFxsCard card, ref MethodResult result)
        {
            // Read from the card's CardIpAddressProperty by type name; a failed read is reported
            // through result.
            return GetPropertyValue<string>(card, typeof(CardIpAddressProperty).Name, ref result).ToValidIpAddress().DefaultToNull();
        }

        /// <summary>
        ///  Sets the Ip address of the FxsCard 
        /// </summary>
        public void SetIpAddressForCard(IVoiceServiceFxsCard card, IPAddress ip, ref MethodResult result)
        {
            // Null addresses are ignored. Protocol apps are notified only when SetPropertyValue
            // returns true.
            if (ip != null && SetPropertyValue(card, typeof(CardIpAddressProperty).Name, ip.ToString(), ref result))
                NotifyProtocolServiceChanged();
        }

        /// <summary>
        /// Returns the service instance for the specified card
        /// </summary>
        public int GetServiceInstanceForCard(IVoiceServiceFxsCard card, ref MethodResult result)
        {
            // Gives -1, the property default, while no instance has been assigned.
            return GetPropertyValue<int>(card, typeof(ServiceInstanceProperty).Name, ref result);
        }

        /// <summary>
        /// Set the service instance for the specified card
        /// </summary>
        public void SetServiceInstanceForCard(IVoiceServiceFxsCard card, int instance, ref MethodResult result)
        {
            // Negative instances are ignored, so -1 cannot be written back through this setter.
            if (instance >= 0)
                SetPropertyValue(card, typeof(ServiceInstanceProperty).Name, instance, ref result);
        }

        /// <summary>
        /// Returns the qos parameters of the Ethernet port for this service
        /// </summary>
        public EthernetPortQosSettings GetEthernetPortQosSettings(INCVoiceServiceEthernetPort port, ref MethodResult result)
        {
            // Each of the three values is read separately; unset ones give 0, the property
            // defaults.
            return new EthernetPortQosSettings()
            {
                VoiceChannels = GetPropertyValue<int>(port, typeof (EthernetPortQoSVoiceChannelsProperty).Name, ref result),
                AdditionalUserBandwidth = GetPropertyValue<int>(port, typeof (EthernetPortQoSUserBandwidthProperty).Name, ref result),
                AdditionalUserBurstSizeBandwidth = GetPropertyValue<int>(port, typeof (EthernetPortQoSUserBurstSizeProperty).Name, ref result)
            };
        }

        /// <summary>
        /// Sets the qos parameters for the Ethernet port for this service
        /// </summary>
        public void SetEthernetPortQosSettings(INCVoiceServiceEthernetPort port, EthernetPortQosSettings qos, ref MethodResult result)
        {
            // A null settings object writes nothing. Otherwise all three properties are written,
            // each able to add its own error to result.
            if (qos != null)
            {
                SetPropertyValue(port, typeof(EthernetPortQoSVoiceChannelsProperty).Name, qos.VoiceChannels, ref result);
                SetPropertyValue(port, typeof(EthernetPortQoSUserBandwidthProperty).Name, qos.AdditionalUserBandwidth, ref result);
                SetPropertyValue(port, typeof(EthernetPortQoSUserBurstSizeProperty).Name, qos.AdditionalUserBurstSizeBandwidth, ref result);
            }
        }    

        private void NotifyProtocolServiceChanged()
        {
            // Every enabled IVoiceProtocolApp is notified, but only while
            // ForwardModificationToProtocols is set.
            if (ForwardModificationToProtocols)
            {
                foreach (var protocol in GetEnabledProtocols<IVoiceProtocolApp>())
                {
                    protocol.NotifyServiceChanged();
                }
            }
        }

        /// <summary>
        /// Returns the operator assigned card ip range
        /// </summary>
        public MaskedIpAddress CardIpAssignmentRange
        {
            get
            {
                // Null in DHCP mode or when there are no FXS cards. Otherwise it is built from the
                // first FXS card's IP and the network mask, and RetrieveService uses it as the
                // range start.
                if (!UseDhcpIpConfiguration)
                {
                    var card = this.GetFxsCards().FirstOrDefault();
                    if (card != null)
                    {
                        var result = MethodResult.OK;
                        return new MaskedIpAddress(GetIpAddressForCard(card, ref result), IpAssignmentRangeNetworkMask);
                    }
                }
                return null;
            }
        }
        
        public int GetDefaultMacLimitValue()
        {
            return 256;
        }

        private class SelectedModeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }

        private class UseDhcpIpConfigurationProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return false;
            }
        }

        private class IsRoutableServiceProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return false;
            }
        }

        private class GatewayIpAddressProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "0.0.0.0";
            }
        }

        private class IpAssignmentRangeNetworkMaskProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "0.0.0.0";
            }
        }

        private class EthernetPortQoSAvgFrameSizeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }

        private class CardIpAddressProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "0.0.0.0";
            }
        }

        private class ServiceInstanceProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                // -1 marks a card with no instance: ReserveService looks for this value, and
                // SetServiceInstanceForCard refuses to write it.
                return -1;
            }
        }

        private class EthernetPortQoSVoiceChannelsProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }

        private class EthernetPortQoSUserBandwidthProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }

        private class EthernetPortQoSUserBurstSizeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 0;
            }
        }

    }
}
