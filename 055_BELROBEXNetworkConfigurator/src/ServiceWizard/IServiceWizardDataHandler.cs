using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
 
  /// <summary>
  /// Serviceservice dates, providing getters and setters for all service wizards
  /// </summary>
  public interface IServiceWizardDataHandler : IPortDependentWizardDataHandler
  {
    #region Properties

    /// <summary>
    /// Name of service of this service wizard.
    /// </summary>
    string ServiceName { get; set; }

    /// <summary>
    /// Param indication of service is child.
    /// </summary>
    bool IsChildService { get; set; }
    
    /// <summary>
    /// Param indication of service is parent.
    /// </summary>
    bool IsParentService { get; set; }

    /// <summary>
    /// Param indication of service is local.
    /// </summary>
    bool IsLocalService { get; set; }

    /// <summary>
    /// Output of this finished wizard.
    /// </summary>
    Address CreatedService { get; set; }

    /// <summary>
    /// Operator Wizards.
    /// </summary>
    List<string> ServiceWizards { get; set; }

    /// <summary>
    /// Ports selected for this service.
    /// </summary>
    List<Address> SelectedPorts { get; set; }

    /// <summary>
    /// Subset of ports selected for this service, VRF enabled.
    /// </summary>
    List<Address> SelectedVrfPorts { get; set; }

    /// <summary>
    /// All switch ports in the network
    /// </summary>
    List<Address> AllSwitchPortsInTheNetwork { get; set; }

    /// <summary>
    /// All backend switch ports in the network
    /// </summary>
    List<Address> AllBackendSwitchPortsInTheNetwork { get; set; }

    /// <summary>
    /// All ports on extension cards in the network with the parent of that port
    /// </summary>
    Dictionary<Address, Address> ExtensionCardParents { get; set; }

    /// <summary>
    /// All virtual switch ports in the network
    /// </summary>
    List<Address> AllVirtualSwitchPortsInTheNetwork { get; set; }

    #endregion

    #region Methods
    
    /// <summary>
    /// Remove all ports from the selected ports list.
    /// </summary>
    void ClearSelectedPorts();

    /// <summary>
    /// Adds a single port; use ClearSelectedPorts first to start over.
    /// </summary>
    void AddSelectedPorts(Address address);

    void RemoveSelectedPorts(Address address);

    #endregion

    #region Network Nodes and Links

    /// <summary>
    /// Nodes that are available for selected service.
    /// </summary>
    List<Address> AvailableNodes { get; set; }

    #endregion


    /// <summary>
    /// Backend ports are used for intermediate/transit services (LSPs) that are used to transport the traffic.
    /// The AvailableConnections list contains all connections between AvailableNodes that have enough bandwidth
    /// for the service to be created. The user may select any number of them to constrain their route.
    /// </summary>
    Dictionary<Address, Dictionary<Address, BandwidthProfile>> BackEndPortsBandwidthPerService { get; set; }

    /// <summary>
    /// Per backend port: Item1 is the used bandwidth as a percentage and Item2 the bandwidth still
    /// available.
    /// </summary>
    Dictionary<Address, Tuple<double, int>> BackEndPortsUsedBandwidthPercentageAndAvailableBandwidth { get; set; }

    /// <summary>
    /// Do we need to find backend ports?
    /// Some service types, for example access ethernet, can be setup without backend ports at all. If this is the case,
    /// BackEndPortsBandwidths remains empty and this flag is set to false. All intergfaces and dependent code should
    /// check this flag prior to displaying/evaluating the backend ports
    /// </summary>
    bool NeedsBackEndPorts { get; set; }

    /// <summary>
    /// Subset of links that could be selected for transit route of service.
    /// </summary>
    List<Address> AvailableConnections { get; set; }

    /// <summary>
    /// Subset of links selected for transit route of the service.
    /// </summary>
    List<Address> SelectedConnections { get; set; }

    /// <summary>
    /// Secondary hitless switch part number that was used in the service calculation, or null if not applciable
    /// </summary>
    Address UsedConnectionForHitlessSwitching { get; set; }

    /// <summary>
    /// Keep SelectedConnections a subset of AvailableConnections.
    /// </summary>
    void AddSelectedConnection(Address connectionAddress);

    void RemoveSelectedConnection(Address connectionAddress);

    #region Service Types

    string ServiceType
    {
      get;
      set;
    }

    /// <summary>
    /// Settings related to Pseudowires.
    /// </summary>
    List<PseudowireLabels> PseudowireSettings { get; set; }
    /// <summary>
    /// Looks up the pseudowire labels of the LSP with the given ID.
    /// </summary>
    PseudowireLabels GetPseudowireSettings(int lspId);

    List<PseudowireInfo> PseudowireInfo { get; set; }


    bool PortBasedCalculation { get; set; }

    #endregion

    #region QOS settings

    /// <summary>
    /// Indicates if this wizard has non-default QOS Parameters
    /// </summary>
    bool HasDefaultQosParameters { get; set; }

    /// <summary>
    /// Indicates if the default QoS parameters can be calculated
    /// (services without default QoS parameters may be missing information to do so)
    /// </summary>
    bool CanCalculateDefaultQosParameters { get; set; }

    /// <summary>
    /// Priority of the service
    /// </summary>
    int ServicePriority { get; set; }

    /// <summary>
    /// Maximum service bandwidth for the service (all connections)/
    /// 
    /// NOTE: This value does not include any overhead, so it may not be usable directly for policers/shapers
    /// </summary>
    int ServiceNetworkBandwidth { get; set; }

    /// <summary>
    /// Maximum service burst size for the service (all connections)
    /// 
    /// NOTE: This value does not include any overhead, so it may not be usable directly for policers/shapers
    /// </summary>
    int ServiceNetworkBurstSize { get; set; }

    /// <summary>
    /// Maximum service bandwidth + maximum services burst size (without overhead!)
    /// </summary>

    BandwidthProfile ServiceNetworkBandwidthProfile { get; }

    /// <summary>
    /// All QOS port settings. May not contain settings for all ports.
    /// </summary>
    List<PortQosSettings> PortQosSettings { get; set; }

    /// <summary>
    /// Default ports bandwidths. Getting or setting may have side-effects depending on the referenced port!
    /// </summary>
    Dictionary<Address, BandwidthProfile> PortAcBandwidths { get; }

    /// <summary>
    /// All QOS lsp settings. May not contain settings for all lsps, invalid settings (i.e. lsp doesn't exist) are ignored.
    /// </summary>
    List<LspQosSettings> LspQosSettings { get; set; }

    /// <summary>
    /// Maximum service priority (lowest priority)
    /// </summary>
    int MaxServicePriority { get; set; }

    /// <summary>
    /// QoS monitoring information
    /// 
    /// NOTE: May not be set or otherwise be inconsistent if the service configuration changes
    /// </summary>
    List<QosMonitoringPortInformation> PortQosMonitoringInformation { get; set; }

    /// <summary>
    /// Sets the port acbandwidth for the given port. No side-effects.
    /// </summary>
    /// <param name="portAddress"></param>
    /// <param name="newBandwidth"></param>
    void SetPortAcBandwidth(Address portAddress, BandwidthProfile newBandwidth);

    /// <summary>
    /// Sets the policer Cir and Pir for the given protectionpath.
    /// 
    /// This function also sets the "policed" bandwidth for the source node A Queues.
    /// </summary>
    /// <param name="sourceNode"></param>
    /// <param name="destinationNode"></param>
    /// <param name="protectionPath"></param>
    /// <param name="bandwidth"></param>
    void SetLspPolicerBandwidthProfile(Address sourceNode, Address destinationNode, bool protectionPath, BandwidthProfile bandwidth);

    /// <summary>
    /// Returns the Lsp policer bandwidth profile (bandwidth+burstsize) for the given path.
    /// </summary>
    /// <param name="sourceNode"></param>
    /// <param name="destinationNode"></param>
    /// <param name="protectionPath"></param>
    /// <returns></returns>
    BandwidthProfile GetLspPolicerGrossBandwidthProfile(Address sourceNode, Address destinationNode, bool protectionPath);

    /// <summary>
    /// Sets the shaper Cir and Pir for the given protection path.
    /// 
    /// This function also sets the "shaped" bandwidth for the destination node Queues
    /// </summary>
    /// <param name="sourceNode"></param>
    /// <param name="destinationNode"></param>
    /// <param name="protectionPath"></param>
    /// <param name="bandwidth"></param>
    void SetLspShaperBandwidthProfile(Address sourceNode, Address destinationNode, bool protectionPath, BandwidthProfile bandwidth);

    /// <summary>
    /// Returns the LSp shaper bandwidth profile (Cir+Cbs,Pir+Pbs) for the given path
    /// </summary>
    /// <param name="sourceNode"></param>
    /// <param name="destinationNode"></param>
    /// <param name="protectionPath"></param>
    /// <returns></returns>
    BandwidthProfile GetLspShaperGrossBandwidthProfile(Address sourceNode, Address destinationNode, bool protectionPath);

    /// <summary>
    /// Returns the user bandwidth of the given path, with the condition that the signaled value does not get changed (best case)
    /// 
    /// Declared signaled sizes do not change on the LSP
    /// </summary>
    /// <param name="sourceNode"></param>
    /// <param name="destinationNode"></param>
    /// <param name="protectionPath"></param>
    /// <returns></returns>
    int GetLspUserBandwidthBestCase(Address sourceNode, Address destinationNode, bool protectionPath);

    /// <summary>
    /// Returns the user bandwidth of the given path, with the condition that the signaled value gets changed if needed (worst case than needed)
    /// </summary>
    /// <param name="sourceNode"></param>
    /// <param name="destinationNode"></param>
    /// <param name="protectionPath"></param>
    /// <returns></returns>
    int GetLspUserBandwidthWorstCase(Address sourceNode, Address destinationNode, bool protectionPath); 

    /// <summary>
    /// Packet size preset settings. Determines CustomPacketSize*. Getting *PacketSize returns the effective packet size of the service.
    /// </summary>
    PacketSizePreset PacketSize { get; set; }

    /// <summary>
    /// If PacketSize is set to custom, this property denotes the percentage of small packets [64bytes]
    /// </summary>
    int CustomPacketSizeSmallPacketsPercentage { get; set; }

    /// <summary>
    /// If PacketSize is set to custom, this property denotes the percentage of medium packets
    /// </summary>
    int CustomPacketSizeMediumPacketsPercentage { get; set; }

    /// <summary>
    /// If PacketSize is set to custom, this property denotes the percentage of large packets [1518 byte]
    /// </summary>
    int CustomPacketSizeLargePacketsPercentage { get; set; }

    /// <summary>
    /// If PacketSize is set to custom, this property denotes the size of medium packets
    /// </summary>
    int CustomPacketSizeMediumPacketsSize { get; set; }

    /// <summary>
    /// Average packet size, based on the explicit packet size settings
    /// </summary>
    int AveragePacketSize { get; }


    /// <summary>
    /// Maximum frame size of the service. This value represents the maximum Ethernet frame size, including all VLAN/BVLAN tags,
    /// and including the fcs (802.11 mac frame size - please see IEEE 802.1ah)
    /// </summary>
    int ServiceMaximumFrameSize { get; set; }

    /// <summary>
    /// Replaces the link usage that GetLinkUsageForLink, GetTotalUsedForwardBandwidth and
    /// GetDetailedBandwidthProfilePerService read from.
    /// </summary>
    void SetLinkUsage(IEnumerable<LinkUsage> usage);

    List<LinkAddress> GetAllKnownLinksWithUsage { get; }

    LinkUsage GetLinkUsageForLink(LinkAddress linkAddress);

    /// <summary>
    /// Returns the total used forward bandwidth for the given link, according to the LinkUsage
    /// </summary>
    /// <param name="linkAddress"></param>
    BandwidthProfile GetTotalUsedForwardBandwidth(Address linkAddress, bool forward);

    /// <summary>
    /// Returns detailed already used forward bandwidth information for the given link. The key of the dictionary is the service address of 
    /// another service, and the value contains bandwidth that is used by that service on the given link.
    /// </summary>
    /// <param name="linkAddress"></param>
    /// <param name="forward"></param>
    /// <returns></returns>
    Dictionary<Address, Dictionary<Address, BandwidthProfile>> GetDetailedBandwidthProfilePerService(Address linkAddress, bool forward);
    #endregion

    #region Qos monitoring

    /// <summary>
    /// Returns the monitoring data of one port taken from PortQosMonitoringInformation, which may
    /// be out of date after the configuration changes.
    /// </summary>
    QosMonitoringPortInformation GetQosMonitoringPortInformation(Address portAddress);

    #endregion

    /// <summary>
    /// Tells later steps that the connection selection changed, so bandwidth and QoS results based
    /// on the old route must be recalculated.
    /// </summary>
    bool ConnectionsChanged { get; set; }

    /// <summary>
    /// Returns the available policer bandwidth profile
    /// </summary>
    /// <param name="sourceNode"></param>
    /// <param name="destinationNode"></param>
    /// <param name="protectionPath"></param>
    /// <returns></returns>
    BandwidthProfile GetLspPolicerUsefulBandwidthProfile(Address sourceNode, Address destinationNode, bool protectionPath);
    
    /// <summary>
    /// Returns the available shaper bandwidth profile
    /// </summary>
    /// <param name="sourceNode"></param>
    /// <param name="destinationNode"></param>
    /// <param name="protectionPath"></param>
    /// <returns></returns>
    BandwidthProfile GetLspShaperUsefulBandwidthProfile(Address sourceNode, Address destinationNode, bool protectionPath);

    /// <summary>
    /// Returns all remarks about the service.
    /// </summary>
    List<ErrorCode> Remarks { get; }

    /// <summary>
    /// Returns/sets the maximum frame size of all ports
    /// </summary>
    Dictionary<Address, int> PortMaximumFrameSizes { get; }

    /// <summary>
    /// True if the modification of tunnels is allowed
    /// </summary>
    bool ModifyTunnelsAllowed { get; set; }

    /// <summary>
    /// True if the modification of the service priority is allowed
    /// </summary>
    bool ModifyPriorityAllowed { get; set; }

    /// <summary>
    /// Get/Set allowed use of hqos tunnels
    /// </summary>
    bool AllowUseOfHQosTunnels { get; set; }

    /// <summary>
    /// True if this service type supports E-Tree
    /// </summary>
    bool ETreeAvailable { get; set; }

    /// <summary>
    /// Service - related overhead. This needs to be set already.
    /// The value is used in the backend port bandwith calculation to acount for the available bandwidth.
    /// </summary>
    int ServiceRelatedOverhead { get; }

    /// <summary>
    /// Dictionary of port addresses to used bandwidth profiles. This is calculated only!
    /// If there are more than one ingress ports, setting this to a non-zero port will generate an error!
    /// </summary>
    Dictionary<Address, BandwidthProfile> PortBandWidthProfilesWithOverhead { get; set; }

    /// <summary>
    /// Set the max frame size of the given port. No side effects.
    /// </summary>
    /// <param name="portAddress"></param>
    /// <param name="newMaxFrameSize"></param>
    void SetPortMaximumFrameSize(Address portAddress, int newMaxFrameSize);

    /// <summary>
    /// Clears the Port/lsp qos settings. This must be done prior entering the backend port finder, since it should not
    /// use the old qos settings to calculate bandwidths
    /// </summary>
    void ClearAllQosSettings();

    /// <summary>
    /// Gets the qos settings of the given lsp.
    /// </summary>
    /// <param name="sourceNode"></param>
    /// <param name="destinationNode"></param>
    /// <param name="protectionPath"></param>
    /// <returns></returns>
    LspQosSettings GetLspQosSettings(Address sourceNode, Address destinationNode, bool protectionPath);

    /// <summary>
    /// List of regions (=list of mac addresses) that are causing conflicts.
    /// </summary>
    List<string> ConflictingMstpRegions { get; set; }

    /// <summary>
    /// List of planned MSTP modifications on nodes. Only set if the service is already created.
    /// </summary>
    List<MstpModificationInfo> MstpModifications { get; set; }
  }

}
