using System;
using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Service;


namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Interface for the CSM and its simulated cards
  /// </summary>
  public interface ICSM : IISSElement
  {
    /// <summary>
    /// Create a Virtual LAN
    /// </summary>
    /// <param name="configurationData">VlanConfigurationData</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario CreateVlan(VlanConfigurationData configurationData);

    /// <summary>
    /// Load the given port to the given vlan
    /// </summary>
    /// <param name="port">Port to be added to the VLAN</param>
    /// <param name="vid">VLAN ID</param>
    /// <param name="trunking">Trunking or not</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario LoadPortToVLan(INCPort port, int vid, bool trunking = true);

    /// <summary>
    /// Unload the given port from the given vlan
    /// </summary>
    /// <param name="port">Port to be removed from the VLAN</param>
    /// <param name="vid">VLAN ID</param>
    /// <param name="untagged">Identifies if this is the PVID</param>
    /// /// <returns>Scenario to be loaded</returns>
    Scenario RemovePortFromVlan(INCPort port, int vid, bool untagged = true);

    /// <summary>
    /// Load the given port modes to the given vlan
    /// </summary>
    /// <param name="port">Port to be added to the VLAN</param>
    /// <param name="vid">VLAN ID</param>
    /// <param name="ingressUntag">Untagging config</param>
    /// <param name="ingressPrioTag">Priority tagging config</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario LoadPortVlanTaggingUntaggingConfig(INCPort port, int vid, EthernetDefines.IngressConvertMode ingressUntag, EthernetDefines.IngressConvertMode ingressPrioTag);

    /// <summary>
    /// Create a LSP from A to B and vice-verse
    /// </summary>
    /// <param name="data">Contains source and destination labels and internal lsp index</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario CreateLsp(CreateLspData data);

    /// <summary>
    /// Update the source label on the forwarding LSP and the destiantion label
    /// on the reverse LSP
    /// </summary>
    /// <param name="data">Contains source and destination labels and internal lsp index</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario ModifyLspLabelsForwardLink(CreateLspData data);

    /// <summary>
    /// Update the destination label on the forwarding LSP and the source label
    /// on the reverse LSP
    /// </summary>
    /// <param name="data">Contains source and destination labels and internal lsp index</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario ModifyLspLabelsReverseLink(CreateLspData data);

    /// <summary>
    /// Remove an LSP configuration if the admin state of the tunnel is Down
    /// </summary>
    /// <param name="data">Contains tunnel indexes</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario RemoveLsp(RemoveLspData data);

    /// <summary>
    /// Remove source and destination priority maps
    /// </summary>
    /// <param name="data">Contains tunnel indexes</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario RemovePriorityMapsForLspForwardLink(BaseLspData data);

    /// <summary>
    /// Remove source and destination priority maps
    /// </summary>
    /// <param name="data">Contains tunnel indexes</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario RemovePriorityMapsForLspReverselink(BaseLspData data);

    /// <summary>
    /// Configure source and destination priority maps
    /// </summary>
    /// <param name="data">Contains tunnel indexes</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario ConfigurePriorityMapsForLspForwardLink(BaseLspData data);

    /// <summary>
    /// Configure source and destination priority maps
    /// </summary>
    /// <param name="data">Contains tunnel indexes</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario ConfigurePriorityMapsForLspReverseLink(BaseLspData data);

    /// <summary>
    /// Set the AdminStatus of an LSP tunnel to State_Down
    /// </summary>
    /// <param name="data">Contains data for the LSP</param>
    /// <returns></returns>
    Scenario SetLspAdminStateDown(RemoveLspData data);

    /// <summary>
    /// Configure a Pseudo Wire, from A to B and/or vice-verse
    /// </summary>
    /// <param name="data">Pseudowire configuration</param>
    /// <param name="enable">indication if the pseudowire shall become enabled</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario CreatePseudoWire(List<CreatePseudowireData> data, bool enable);

    /// <summary>
    /// Enable pseudowire and pseudowire interface
    /// </summary>
    /// <param name="pwData">Contains pseudowire data</param>
    /// <param name="setPwUp">If true sets the pwIF to up</param>
    /// <param name="enablePwEnet">If true sets the pw endpointto enabled</param>
    Scenario EnablePseudoWire(List<CreatePseudowireData> pwData, bool setPwUp, bool enablePwEnet);

    /// <summary>
    /// Remove a Pseudo Wire configuration, from A to B and/or vice-verse
    /// </summary>
    /// <param name="data">Pseudowire configuration</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario RemovePseudoWire(RemovePseudowireData data);

    /// <summary>
    /// Add a node-ID to the local list
    /// </summary>
    /// <param name="nodeId">nodeId of the node to be added</param>
    /// <returns></returns>
    Scenario AddLocalNode(uint nodeId);

    /// <summary>
    /// Remove a node-ID from the local list
    /// </summary>
    /// <param name="nodeId">nodeId of the node to be removed</param>
    /// <returns></returns>
    Scenario RemoveLocalNode(uint nodeId);

    /// <summary>
    /// Create CFM maintenance entity/endpoint and associate it with the
    /// given services
    /// </summary>
    /// <param name="datas">Configuration data for Connectivity Fault Protocol</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario CreateCfms(params CreateCfmData[] datas);

    /// <summary>
    /// Create Ethernet Ring Protection Switching (ERPS) configuration
    /// </summary>
    /// <param name="data">Configuration data for ERPS</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario CreateErps(ErpsConfigurationData data);

    /// <summary>
    /// Create Ethernet Ring Protection Switching (ERPS) configuration for L2CP rules
    /// </summary>
    /// <param name="data">Configuration data for ERPS</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario CreateErpsL2cpRules(ErpsConfigurationData data);

    /// <summary>
    /// Create Ethernet Ring Protection Switching (ERPS) interconnection configuration
    /// </summary>
    /// <param name="data">Configuration data for ERPS</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario CreateInterconnectionErps(ErpsConfigurationData data);

    /// <summary>
    /// Enables Cfm and Lacp at Node
    /// </summary>
    /// <returns>Scenario to be loaded</returns>
    Scenario EnableCfmProtocols();

    /// <summary>
    /// Load Erps services to be enabled
    /// </summary>
    /// <returns>Scenario to be loaded</returns>
    Scenario EnableVlan(int vlanId);

    /// <summary>
    /// Remove Pseudowire CFM configuration
    /// </summary>
    /// <param name="megId">MEG Index to be removed</param>
    Scenario RemovePseudowireCfm(int megId);

    /// <summary>
    /// Removes the Cfm Protocol when there are no services that are using it:
    /// Cfm protocol is shared by PseudoWire, Lsp and Lacp links.
    /// </summary>
    /// <returns>Scenario to be loaded</returns>
    Scenario DisableCfm();

    /// <summary>
    /// Associated new vlan with the core and backend ports
    /// </summary>
    /// <param name="vid">vlan Id</param>
    /// <param name="vlanIndex">vlan interface Index</param>
    /// <param name="mplsIndex">mpls interface Index</param>
    /// <param name="ipAddress">vlan Interface Ip Address settings, 
    /// if null default setting (DHCP) is ussed</param>
    /// <param name="subnetMask">vlanIpAddress settings, if null default 
    /// setting (DHCP) is ussed</param>
    /// <param name="destMacAddress">vlan interface destination MAC address</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario CreateVlan(int vid, int vlanIndex = 0, int mplsIndex = 0,
      string ipAddress = null, string subnetMask = null, string destMacAddress = null);

    /// <summary>
    /// Remove Ethernet Ring Protection Switching (ERPS) configuration
    /// </summary>
    /// <param name="ringId">ringId for ERPS</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario RemoveErps(int ringId);

    /// <summary>
    /// Remove Ethernet Ring Protection Switching (ERPS) configuration
    /// </summary>
    /// <param name="l2cpRows">Rows for Ring being removed</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario RemoveErpsL2cpRules(List<int> l2cpRows);

    /// <summary>
    /// Creates a VPN Vpls interface on a Node
    /// </summary>
    /// <param name="vpnVplsIndex">Vpn Vpls index</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario CreateVplsInterface(uint vpnVplsIndex);

    /// <summary>
    /// Removes a VPN Vpls interface on a Node
    /// </summary>
    /// <param name="vpnVplsIndex">Vpn Vpls index</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario RemoveVplsInterface(uint vpnVplsIndex);

    /// <summary>
    /// Auxiliary operation to set or remove the interfaces from a VLAN membership
    /// </summary>
    /// <param name="vid">Vlan Identifier</param>
    /// <param name="indices">Interface indices (backend ports) of the VLAN 
    /// memberships to be set or removed</param>
    /// <param name="mode">Accept Frame Types mode to remove untagged and priority tagged frames</param>
    /// <param name="vlanType">Vlan types (Port, MAC, Binding)</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario SetVlanInterfaces(int vid, Dictionary<int, InterfaceType> indices,
      PortMode mode, VlanType vlanType);

    /// <summary>
    /// Associates an ERPS with protecting PW (data1) , 
    /// PW(data2) or both simultaneously.
    /// </summary>
    /// <param name="ringId">Ring identifier to be associated with PW</param>
    /// <param name="pwData1IndexList">List of PW scenario data1 index</param>
    /// <param name="pwData2IndexList">List of PW scenario data2 index</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario DataPwOnErps(int ringId, List<int> pwData1IndexList, List<int> pwData2IndexList);

    /// <summary>
    /// Sets the node ID
    /// </summary>
    /// <param name="nodeId">Node Id</param>
    Scenario SetNodeId(uint nodeId);

    /// <summary>
    /// Remove erps context
    /// </summary>
    /// <param name="contextId">Erps context id</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario RemoveErpsContext(int contextId);

    /// <summary>
    /// Create erps context
    /// </summary>
    /// <param name="contextId">Erps context id</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario CreateErpsContext(int contextId);

    #region CFM Functions
    /// <summary>
    /// Builds a scenario that creates the CFM maintenance entity described by data, and returns it
    /// to be loaded like the other operations here. The CFM protocol is shared by pseudowire, LSP
    /// and LACP links, so creating an entity for one service must not assume it is the only user.
    /// </summary>
    Scenario CreateMaintenanceEntity(CreateCfmData data);
    /// <summary>
    /// Same input as CreateMaintenanceEntity, but the scenario also covers the maintenance group.
    /// Use this variant when the group does not exist yet on the element.
    /// </summary>
    Scenario CreateMaintenanceEntityAndGroup(CreateCfmData data);
    /// <summary>
    /// Builds a BFD session scenario from the same CFM data. The session id is the one later passed
    /// to RemoveBfdConfiguration, InactivateBfdConfiguration and ActivateBfdConfiguration, so it
    /// has to stay stable for the life of the session. On MPLS nodes these ids are drawn from
    /// IMPLSNode.BfdSessionIds.
    /// </summary>
    Scenario CreateBfdSession(CreateCfmData data);
    /// <summary>
    /// Builds a linear protection (ELPS) scenario. The same ElpsConfigurationData is used by
    /// SendProtectionCommand, so the group and context it names must exist before any command is
    /// sent to it.
    /// </summary>
    Scenario CreateElps(ElpsConfigurationData data);
    /// <summary>
    /// Counterpart of CreateErpsContext for linear protection. The context id given here is the one
    /// RemoveElps expects together with the protection group id.
    /// </summary>
    Scenario CreateElpsContext(int contextId);

    /// <summary>
    /// Removes the BFD session completely. Compare InactivateBfdConfiguration, which only stops the
    /// session so that ActivateBfdConfiguration can restart it under the same id.
    /// </summary>
    Scenario RemoveBfdConfiguration(int bfdSessionid);
    /// <summary>
    /// Stops the BFD session without removing it, so the id stays in use. Pair it with
    /// ActivateBfdConfiguration rather than CreateBfdSession.
    /// </summary>
    Scenario InactivateBfdConfiguration(int bfdSessionid);
    /// <summary>
    /// Reactivates a session that InactivateBfdConfiguration stopped. The session with this id must
    /// already exist.
    /// </summary>
    Scenario ActivateBfdConfiguration(int bfdSessionid);
    /// <summary>
    /// Removes the maintenance entity by MEG index, the same kind of key as RemovePseudowireCfm
    /// takes. The shared CFM protocol itself stays; DisableCfm handles that once no service uses
    /// it.
    /// </summary>
    Scenario RemoveMaintenanceEntity(int megId);
    /// <summary>
    /// Removing a linear protection group needs both the context id and the protection group id.
    /// The context was created separately through CreateElpsContext.
    /// </summary>
    Scenario RemoveElps(int contextId, int protectionGroupid);
    #endregion

    /// <summary>
    /// Gets the pseudowire index start minus one
    /// For SFR, the value of this property is 254, for other products it is 0.
    /// (PseudoWirea index is incremented by this value when loading the pseudowire to xtran element,
    /// and it is decremented by the same value when loading the pseudowire from xtran element)
    /// </summary>
    uint PseudowireIndexStartMinusOne { get; }

    /// <summary>
    /// Get the Database Version
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    string GetDatabaseVersion(ref MethodResult result);

    #region Protection command
    /// <summary>
    /// Send the required ELPS or Ring command to the Xtran
    /// </summary>
    /// <param name="elpsConfiguration">data for the protection group</param>
    /// <param name="command">command</param>
    /// <returns>scenario to send command</returns>
    Scenario SendProtectionCommand(ElpsConfigurationData elpsConfiguration, BELROBEX.NetworkConfigurator.ServiceWizard.ProtectionCommand command);

    /// <summary>
    /// Send SetRingClear command to the Xtran
    /// </summary>
    /// <param name="ringId">Ring Instance ID</param>
    /// <returns>Scenario to send command</returns>
    Scenario SendRingClearCommand(int ringId);

    /// <summary>
    /// Send SetRingCommand to the Xtran
    /// </summary>
    /// <param name="ringId">Ring Instance ID</param>
    /// <param name="command">Protection command</param>
    /// <param name="pwRapsId">PwRapsId for Data1 and Data2 PWs</param>
    /// <returns>Scenario to send command</returns>
    Scenario SendRingProtectionCommand(int ringId, BELROBEX.NetworkConfigurator.ServiceWizard.RingProtectionCommand command, int pwRapsId);
    #endregion

    #region QOS 
    /// <summary>
    /// Create host QoS mapping element
    /// </summary>
    /// <param name="uniqueId">unique id for the mapping element</param>
    /// <param name="label">label for the mapping element</param>
    /// <param name="queueSetId">queueSetId for the mapping element</param>
    /// <returns>Scenario for this action</returns>
    Scenario CreateHQosMapping(int uniqueId, uint label, uint queueSetId);

    /// <summary>
    /// Remove host QoS mapping element
    /// </summary>
    /// <param name="uniqueId">unique id for the mapping element</param>
    /// <returns>Scenario for this action</returns>
    Scenario RemoveHQosMapping(int uniqueId);

    /// <summary>
    /// Modify host QoS mapping element
    /// </summary>
    /// <param name="uniqueId">unique id for the mapping element</param>
    /// <param name="newQueueSetId">queueSetId for the mapping element</param>
    /// <returns>Scenario for this action</returns>
    Scenario ModifyHQosMapping(int uniqueId, uint newQueueSetId);

    /// <summary>
    /// Load QoS for service to X-tran
    /// </summary>
    /// <param name="qosData">Qos specific node data</param>
    /// <returns>Scenario</returns>
    Scenario AddQosForService(QosNodeData qosData);

    /// <summary>
    /// Remvoe QoS for service from X-tran
    /// </summary>
    /// <param name="qosData">Qos specific node data</param>
    /// <returns>Scenario</returns>
    Scenario RemoveQosForService(QosNodeData qosData);

    /// <summary>
    /// Configure Shaper Bandwidth Wan backend queue
    /// </summary>
    /// <param name="shaperConfiguration">Shaper configuration</param>
    /// <returns>Scenario</returns>
    Scenario ConfigureShaper(ShaperConfigurationData shaperConfiguration);

    /// <summary>
    /// Modify Shaper Bandwidth Wan backend queue
    /// </summary>
    /// <param name="shaperConfiguration">Shaper configuration</param>
    /// <returns>Scenario</returns>
    Scenario ModifyShaper(ShaperConfigurationData shaperConfiguration);

    /// <summary>
    /// Remove Shaper Bandwidth Wan backend queue
    /// </summary>
    /// <param name="shaperConfiguration">Shaper configuration</param>
    /// <returns>Scenario</returns>
    Scenario RemoveShaper(ShaperConfigurationData shaperConfiguration);

    /// <summary>
    /// Gets the wan policer index from the policer configuration
    /// </summary>
    /// <param name="policerConfiguration">policer configuration</param>
    int GetWanPolicerindex(WanPolicerConfigurationData policerConfiguration);

    /// <summary>
    /// Configure Wan policer Bandwidth Wan backend queue
    /// </summary>
    /// <param name="policerConfiguration">Wan policer configuration</param>
    /// <returns>Scenario</returns>
    Scenario ConfigureWanPolicer(WanPolicerConfigurationData policerConfiguration);

    /// <summary>
    /// Modify Wan policer Bandwidth Wan backend queue
    /// </summary>
    /// <param name="policerConfiguration">Wan policer configuration</param>
    /// <returns>Scenario</returns>
    Scenario ModifyWanPolicer(WanPolicerConfigurationData policerConfiguration);

    /// <summary>
    /// Remove Wan Policer Bandwidth Wan backend queue
    /// </summary>
    /// <param name="policerConfiguration">Wan policer configuration</param>
    /// <returns>Scenario</returns>
    Scenario RemoveWanPolicer(WanPolicerConfigurationData policerConfiguration);

    /// <summary>
    /// Get the reserved shaper bandwidth profiles from the xtran element.
    /// </summary>
    /// <param name="port">The port.</param>
    /// <param name="priority">The priority.</param>
    /// <param name="addDoubleUsedBandwidth">Add additional bandwidth of the shapers.</param>
    /// <returns> The bandwidth profile with the committed- and the peak information rates.</returns>
    BandwidthProfile GetReservedShaperBandwidthProfile(IFrontPort port, int priority, bool addDoubleUsedBandwidth);

    /// <summary>
    /// Get the reserved shaper bandwidth profiles from the xtran element.
    /// </summary>
    /// <param name="port">The port.</param>
    /// <param name="priority">The priority.</param>
    /// <param name="addDoubleUsedBandwidth">Add additional bandwidth of the shapers.</param>
    /// <param name="linkDcnBandwidthProfile">Linkwide DCN bandwidth profile, which is subject to subtraction from our models.</param>
    /// <returns> The bandwidth profile with the committed- and the peak information rates</returns>
    BandwidthProfile GetReservedShaperBandwidthProfile(IFrontPort port, int priority, bool addDoubleUsedBandwidth,
      LinkDcnBandwidthProfile linkDcnBandwidthProfile);
    #endregion

    #region Performance Monitoring
    /// <summary>
    /// Create meps for lm/dm performance monitoring on xtran
    /// </summary>
    /// <param name="lmDmData">The lm Dm data.</param>
    /// <returns> Scenario to create meps</returns>
    Scenario CreateLmDmMeps(LmDmData lmDmData);

    /// <summary>
    /// remove meps for lm/dm performance monitoring on xtran
    /// </summary>
    /// <param name="lmDmData">The lm Dm data.</param>
    /// <returns> Scenario to remove meps</returns>
    Scenario DeleteLmDmMeps(LmDmData lmDmData);

    /// <summary>
    /// Create meps for lsp-ping and traceroute performance monitoring on xtran
    /// </summary>
    /// <param name="lspPingAndTraceData">The lspPingAndTrace data.</param>
    /// <returns> Scenario to create meps</returns>
    Scenario CreateLspPingAndTraceMeps(LspPingAndTraceData lspPingAndTraceData);

    /// <summary>
    /// remove meps for lsp-ping and traceroute performance monitoring on xtran
    /// </summary>
    /// <param name="lspPingAndTraceData">The lspPingAndTrace data.</param>
    /// <returns> Scenario to remove meps</returns>
    Scenario DeleteLspPingAndTraceMeps(LspPingAndTraceData lspPingAndTraceData);

    /// <summary>
    /// call set command for loss measurement on device
    /// </summary>
    /// <param name="lmDmData">The lm Dm data.</param>
    /// <returns>Scenario to call set command for loss measurement</returns>
    Scenario StartLm(LmDmData lmDmData);

    /// <summary>
    /// call set command for delay measurement on device
    /// </summary>
    /// <param name="lmDmData">The lm Dm data.</param>
    /// <returns>Scenario to call set command for delay measurement</returns>
    Scenario StartDm(LmDmData lmDmData);

    /// <summary>
    /// call set command for lsp-ping on device
    /// </summary>
    /// <param name="lspPingAndTraceData">The lspPingAndTrace data.</param>
    /// <returns>Scenario to call set command for lsp-ping</returns>
    Scenario StartLspPing(LspPingAndTraceData lspPingAndTraceData);

    /// <summary>
    /// call set command for traceroute on device
    /// </summary>
    /// <param name="lspPingAndTraceData">The lspPingAndTrace data.</param>
    /// <returns>Scenario to call set command for traceroute</returns>
    Scenario StartLspTrace(LspPingAndTraceData lspPingAndTraceData);

    /// <summary>
    /// call get command for loss measurement on device
    /// </summary>
    /// <param name="node">node</param>
    /// <param name="lmDmData">The lm Dm data.</param>
    /// <param name="result">Method result</param> 
    /// <returns>Scenario to call get command for loss measurement</returns>
    void GetLmResults(INode node, LmDmData lmDmData, ref MethodResult result);

    /// <summary>
    /// call set command for delay measurement on device
    /// </summary>
    /// <param name="node">node</param>
    /// <param name="lmDmData">The lm Dm data.</param>
    /// <param name="result">Method result</param> 
    /// <returns>Scenario to call get command for delay measurement</returns>
    void GetDmResults(INode node, LmDmData lmDmData, ref MethodResult result);

    /// <summary>
    /// call set command for lsp-ping on device
    /// </summary>
    /// <param name="node">node</param>
    /// <param name="lspPingAndTraceData">The lspPingAndTrace data.</param>
    /// <param name="result">Method result</param> 
    /// <returns>Scenario to call get command for lsp-ping</returns>
    void GetLspPingResults(INode node, LspPingAndTraceData lspPingAndTraceData, ref MethodResult result);

    /// <summary>
    /// call set command for traceroute on device
    /// </summary>
    /// <param name="node">node</param>
    /// <param name="lspPingAndTraceData">The lspPingAndTrace data.</param>
    /// <param name="result">Method result</param> 
    /// <returns>Scenario to call get command for traceroute</returns>
    void GetLspTraceResults(INode node, LspPingAndTraceData lspPingAndTraceData, ref MethodResult result);
    #endregion

    /// <summary>
    /// Modifies the NetworkService QoS specific configurations
    /// </summary>
    /// <param name="newData">NetworkService updated QoS specific data</param>
    /// <param name="oldData">NetworkService old QoS specific data</param>
    /// <returns>Scenario</returns>
    Scenario ModifyQosForService(QosNodeData newData, QosNodeData oldData);

    /// <summary>
    /// Modifies an existing Pseudowire CSM Configuration
    /// </summary>
    /// <param name="pwData">Modified Pseudowire data</param>
    /// <param name="oldPwData">Pseudowire data prior to the modification</param>
    /// <param name="pwDataToEnable">List to by filled for which
    /// a pw enabling scenario needs to be loaded afterwards</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario ModifyPseudoWire(CreatePseudowireData pwData,
      CreatePseudowireData oldPwData, ref List<CreatePseudowireData> pwDataToEnable);

    /// <summary>
    /// Sets ports of a pseudowire to not in service
    /// </summary>
    Scenario SetPortsNotInService(RemovePseudowireData removePseudowireData);

    /// <summary>
    /// Unloads QoS configuration ports that are removed from service
    /// </summary>
    /// <param name="newData">NetworkService</param>
    /// <param name="oldData">NetworkService</param>
    /// <returns>Scenario</returns>
    Scenario UnloadQosForRemovedPortsForService(QosNodeData newData, QosNodeData oldData);

    /// <summary>
    /// Configure the CSM L2CP rules
    /// </summary>
    /// <param name="wanPorts">Wan ports to configure</param>
    /// <param name="rowsExist"> DoNotModify will be true if the L2CP rows exist,
    /// do load a setRow Scenario if they don't</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario ConfigureDefaultL2CpRules(List<INCPort> wanPorts, bool rowsExist);

    /// <summary>
    /// Configure the CSM L2CP rules for all ports
    /// </summary>
    /// <param name="ports"> List of ports </param>
    /// <param name="rowsExist"> DoNotModify will be true if the L2CP rows exist,
    /// do load a setRow Scenario if they don't</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario ConfigureDefaultL2CpRulesForAllPorts(List<INCPort> ports, bool rowsExist);

    /// <summary>
    /// Get the Bpdu Guard property values of all relevant ports measured configuration.
    /// </summary>
    /// <param name="measuredNode">The measured node</param>
    /// <param name="result">Method result</param>
    /// <returns>A list of bpdu guard properties of the measured ports</returns>
    List<Tuple<IBpduGuardEnabledPort, bool, bool>> GetBpduGuardPropertyValues(INode measuredNode, MethodResult result);

    /// <summary>
    /// Configure the CSM L2CP rules
    /// </summary>
    /// <param name="ports">Ports to be configured</param>
    /// <param name="rowsExist"> DoNotModify will be true if the L2CP rows exist,
    /// do load a setRow Scenario if they don't</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario ConfigureBpduGuardL2CpRules(List<IBpduGuardEnabledPort> ports, bool rowsExist);

    /// <summary>
    /// Updates the ConnectionName and ConnectionReference for the lsp model cache according to new information
    /// </summary>
    /// <param name="data">Contains information about the LSPs to be updated</param>
    /// <returns></returns>
    Scenario UpdateConnectionNameForLsp(CreateLspData data);

    /// <summary>
    /// Configure the interface that is used for the pseudowire, so that it receives the expected state.
    /// </summary>
    /// <param name="data">Pseudowire configuration</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario SetPwInterfaceDown(CreatePseudowireData data);

    /// <summary>
    /// Configures the discovery, management and other bandwidth on a node
    /// </summary>
    /// <param name="port">AB port on which the dcn bandwidths shall be configured</param>
    /// <param name="discoveryBw">Bandwidth for the ucast packets from the Protosome ib2ic aggregator</param>
    /// <param name="managementBw">Bandwidth for the management packets from the Protosome ib2ic aggregator</param>
    /// <param name="downloadBw">Bandwidth for the download packets from the Protosome ib2ic aggregator</param>
    /// <param name="otherDcnBw">Bandwidth for other DCN packets which are not management node</param>
    /// <returns></returns>
    Scenario ConfigureDcnBandwidths(INCPort port, int discoveryBw, int managementBw, int downloadBw, int otherDcnBw);

    /// <summary>
    /// Sets the Root and Leaf VlanIds on the network
    /// </summary>
    /// <param name="rootVlanId"></param>
    /// <param name="leafVlanId"></param>
    /// <returns></returns>
    Scenario SetEtreeVlanIds(int rootVlanId, int leafVlanId);

    /// <summary>
    /// Changes the priority of an existing ring, identified by the same ring id as RemoveErps and
    /// SendRingClearCommand. Returns a scenario to be loaded, so nothing changes on the element
    /// until that scenario is loaded.
    /// </summary>
    Scenario ModifyRingPriority(int ringId, int ringPriority);

    /// <summary>
    /// Gets the Root and Leaf VlanIds on the network
    /// </summary>
    /// <param name="rootVlanId"></param>
    /// <param name="leafVlanId"></param>
    /// <returns></returns>
    void GetEtreeVlanIds(out int rootVlanId, out int leafVlanId);
  }
}
