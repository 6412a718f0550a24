using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    /// <summary>
    ///     The different levels for configuration of IGMP Leave Config Level.
    ///     Each level defines the scope of the configuration properties like MaxResponseTime, incrQueryIntervalByPort, groupQueryIntervalByPort.
    /// </summary>
    [DataContract]
    public enum IGMPSnoopingLeaveConfigLevel : int
    {
        /// <summary>Enum value for leaveConfigLevelVlan.</summary>
        [EnumMember]
        VlanBased = 1,
        /// <summary>Enum value for leaveConfigLevelPort.</summary>
        [EnumMember]
        PortBased = 2,

    }

    /// <summary>
    ///     The different modes of the leave configurations.
    /// </summary>
    [DataContract]
    public enum IGMPSnoopingLeaveMode : int
    {
        /// <summary>Leave mode is normal</summary>
        [EnumMember]
        Normal = 3,
        /// <summary>Leave Mode is fast leave mode.</summary>
        [EnumMember]
        Fast = 2,
        /// <summary>Leave mode is host track</summary>
        [EnumMember]
        HostTrack = 1,
    }

    /// <summary>
    ///     The different IGMP Snooping protocol modes.
    /// </summary>
    [DataContract]
    public enum IGMPSnoopingMode : int
    {
        /// <summary>Passive Mode</summary>
        [EnumMember]
        Passive = 0,
        /// <summary>IGMP Proxy.</summary>
        [EnumMember]
        Proxy = 1,
        /// <summary>IGMP Proxy Reporting Without Querier. </summary>
        [EnumMember]
        ProxyReportingWithoutQuerier = 2,
        /// <summary>IGMP Proxy Reporting With Querier. </summary>
        [EnumMember]
        ProxyReportingWithQuerier = 3,
        /// <summary>IGMP Snooping Disabled</summary>
        [EnumMember]
        Disabled = 4,
        /// <summary>States a port shows but a script cannot set (the scripting API refuses them).</summary>
        [EnumMember]
        Calculation = 5,
        [EnumMember]
        NotApplicable = 6,
        [EnumMember]
        NotSupported = 7,
    }

    /// <summary>
    ///     The supported operation versions.
    /// </summary>
    [DataContract]
    public enum IGMPSnoopingOperationalVersion : int
    {
        /// <summary>Version 1</summary>
        [EnumMember]
        V1 = 1,
        /// <summary>Version 2</summary>
        [EnumMember]
        V2 = 2,
        /// <summary>Version 3</summary>
        [EnumMember]
        V3 = 3,

    }

    /// <summary>
    ///    Enables the switch to emit IGMP queries periodically,
    ///    even when no router port is detected.
    /// </summary>
    [DataContract]
    public enum IGMPSnoopingProxyReportingQuerier : int
    {
        /// <summary>Enables the operation.</summary>
        [EnumMember]
        Enable = 1,
        /// <summary>Disables the operation.</summary>
        [EnumMember]
        Disable = 2,
    }

    /// <summary>
    ///     Specifies whether the Query messages are also forwarded
    ///     to only non-router ports and not to router ports
    ///     located on the Local VLAN member.
    /// </summary>
    [DataContract]
    public enum IGMPSnoopingQueryFwdOnAllPorts : int
    {
        /// <summary>Forwards Query messages to only non-router ports.</summary>
        [EnumMember]
        NonRouterPorts = 2,
        /// <summary>Forwards to all ports — that is, both to non-router ports and to router ports on the Local Member but not to router ports in the Mesh VLANs.</summary>
        [EnumMember]
        AllPorts = 1,
    }

    /// <summary>
    ///     Specifies whether a Report for a multicast group are
    ///     also forwarded to only router ports and not to non-router ports
    ///     located on the Local or on Mesh VLANs.
    /// </summary>
    [DataContract]
    public enum IGMPSnoopingReportFwdOnAllPorts : int
    {
        /// <summary>Router port only.</summary>
        [EnumMember]
        RouterPorts = 2,
        /// <summary>Router and non router port.</summary>
        [EnumMember]
        AllPorts = 1,
         /// <summary>Router and edge ports.</summary>
        [EnumMember]
        NonEdgePorts = 3,
    }

    /// <summary>
    ///     Specifies whether the IGMP Switch considers any message received on
    ///     non-router ports to be reports or only considers reports received
    ///     on non-router ports to be reports.
    /// </summary>
    [DataContract]
    public enum IGMPSnoopingReportProcessConfigLevel : int
    {
        /// <summary>Only reports received on non-router ports are considered.</summary>
        [EnumMember]
        NonRouterPorts = 1,
        /// <summary>Any message received on non-router ports are considered.</summary>
        [EnumMember]
        AllPorts = 2,
    }
    /// <summary>
    /// Protocol sparse Mode
    /// </summary>
    [DataContract]
    public enum IGMPSnoopingSparseMode : int
    {
        /// <summary>Enable Sparse Mode.</summary>
        [EnumMember]
        Enable = 1,
        /// <summary>Disable Sparse Mode.</summary>
        [EnumMember]
        Disable = 2,
    }


    /// <summary>
    /// Represents all Properties used in the IGMP-Snooping wizard;
    /// Declared as VLAN-Wide Properties
    /// </summary>
    public enum IGMPSnoopingVlanWideProperties
    {
        /// <summary>
        /// These values select which field SetVLANWideProperty and GetVLANWideProperty address; the
        /// numbers are plain identifiers of the enum and are not sent to devices by the code shown.
        /// </summary>
        PortPurgeInterval = 0,
        ReportSuppressionInterval = 1,
        RouterPurgeInterval = 2,
        GroupQueryInterval = 3,
        RetryCount = 4,
        MaxResponseTime = 5,
        QueryInterval = 6,
        OperationalVersion = 7,
        MulticastForwardMode = 8
    }

    /// <summary>
    /// Represents the state of the IGMP-Snooping wizard.
    /// </summary>
    public enum IgmpSnoopingWizardStep
    {
        /// <summary>
        /// The members follow the wizard order: pick a VLAN, then cards and ports with their modes,
        /// then VLAN-wide timing values, then create; RetreiveIGMPSnooping is kept separate from
        /// that sequence.
        /// </summary>
        GetAvailableVLANsStep = 0,
        GetCardsAndPortsForSnoopingModeStep = 1,
        GetIGMPVlanwideProperties = 2,
        CreateIGMPSnooping = 3,
        RetreiveIGMPSnooping = 4
    }


    /// <summary>
    /// Represents the IGMP-Snooping wizards command handler.
    /// </summary>
    public interface IIgmpSnoopingWizardDataHandler : IWizardDataHandler
    {
        /// <summary>
        /// Sets the the IGMP-Snooping VLAN wide Property.
        /// </summary>
        /// <param name="vlanWideProperty">The wide property.</param>
        /// <param name="value">The new value of the property.</param>
        void SetVLANWideProperty(IGMPSnoopingVlanWideProperties vlanWideProperty, int value);

        /// <summary>
        /// Sets the the IGMP-Snooping VLAN wide Property.
        /// </summary>
        /// <param name="vlanWideProperty">The wide property.</param>
        /// <param name="value">The new value of the property.</param>
        void SetVLANWideProperty(IGMPSnoopingVlanWideProperties vlanWideProperty, string value);

        /// <summary>
        /// Gets the IGMP-Snooping VLAN wide Property.
        /// </summary>
        /// <typeparam name="T">The type of the property value.</typeparam>
        /// <param name="vlanWideProperty">The wide property.</param>
        /// <returns>The value of the property.</returns>
        T GetVLANWideProperty<T>(IGMPSnoopingVlanWideProperties vlanWideProperty);

        /// <summary>
        /// Gets or sets the port purge interval.
        /// </summary>
        /// <value>
        /// The port purge interval.
        /// </value>
        int PortPurgeInterval { get; set; }

        /// <summary>
        /// Gets or sets the multicast forward mode.
        /// </summary>
        /// <value>
        /// The multicast forward mode.
        /// </value>
        IGMPMulticastForwardModeProperty.Values MulticastForwardMode { get; set; }

         /// <summary>
        /// Gets or sets the report suppression interval.
        /// </summary>
        /// <value>
        /// The report suppression interval.
        /// </value>
        int ReportSuppressionInterval { get; set; }
        /// <summary>
        /// Gets or sets the router purge interval.
        /// </summary>
        /// <value>
        /// The router purge interval.
        /// </value>
        int RouterPurgeInterval { get; set; }
        /// <summary>
        /// Gets or sets the group-specific query time interval.
        /// </summary>
        /// <value>
        /// The group-specific query time interval.
        /// </value>
        int GroupQueryInterval { get; set; }

        /// <summary>
        /// Gets or sets the number of retransmit Query messages.
        /// </summary>
        /// <value>
        /// The number of times to send out a query command.
        /// </value>
        int RetryCount { get; set; }

        /// <summary>
        /// Gets or sets the query time interval.
        /// </summary>
        /// <value>
        /// The query time interval.
        /// </value>
        int QueryInterval { get; set; }

        /// <summary>
        /// Gets or sets the IGMP version of the operational state.
        /// </summary>
        /// <value>
        /// The operational version.
        /// </value>
        int OperationalVersion { get; set; }

        /// <summary>
        /// Gets or sets the maximum response time.
        /// </summary>
        /// <value>
        /// The maximum response time.
        /// </value>
        int MaxResponseTime { get; set; }

        /// <summary>
        /// Gets or sets the name of the IGMP Snooping protocol.
        /// </summary>
        /// <value>
        /// The name of the IGMP Snooping protocol.
        /// </value>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the state of the Wizard.
        /// </summary>
        /// <value>
        /// The state of the Wizard.
        /// </value>
        IgmpSnoopingWizardStep IgmpSnoopingWizardStep { get; set; }

        /// <summary>
        /// Gets or sets the selected VLAN.
        /// </summary>
        /// <value>
        /// The selected VLAN.
        /// </value>
        Address SelectedVLAN { get; set; }

        /// <summary>
        /// Gets or sets the available VLANs.
        /// </summary>
        /// <value>
        /// The available VLANs.
        /// </value>
        Dictionary<Address, AvailableVLan> AvailableVLans { get; set; }

        /// <summary>
        /// Gets or sets the igmp snooping cards.
        /// </summary>
        /// <value>
        /// The igmp snooping cards.
        /// </value>
        Dictionary<Address, IGMPSnoopingCardProperty> IGMPSnoopingCards { get; set; }

        /// <summary>
        /// Gets the IGMP enabled IGMP snooping cards.
        /// </summary>
        /// <value>
        /// The IGMP enabled IGMP snooping cards.
        /// </value>
        Dictionary<Address, IGMPSnoopingCardProperty> IGMPEnabledIGMPSnoopingCards { get; }

        /// <summary>
        /// Gets or sets the igmp snooping port properties.
        /// </summary>
        /// <value>
        /// The igmp snooping ports.
        /// </value>
        Dictionary<Address, IGMPSnoopingPortProperty> IGMPSnoopingPorts { get; set; }

        /// <summary>
        /// Gets or sets the list of vlanwide properties to show.
        /// </summary>
        /// <value>
        /// The list of vlanwide properties to show.
        /// </value>
        List<IGMPSnoopingVlanWideProperty> VlanWidePropertiesToShow { get; set; }

        /// <summary>
        /// Gets all card modes.
        /// </summary>
        /// <value>
        /// All card modes.
        /// </value>
        List<IGMPSnoopingMode> AllCardModes { get; }

        /// <summary>
        /// Gets or sets the created protocol address.
        /// </summary>
        /// <value>
        /// The created protocol address.
        /// </value>
        Address CreatedProtocol { get; set; }

        /// <summary>
        ///     Gets or sets the flag indiciating whether the wizard is 'Create' or 'Modify'
        /// </summary>
        bool ModifyMode { get; set; }

        /// <summary>
        /// Sets the port block multicast.
        /// </summary>
        /// <param name="portAddress">The port address.</param>
        /// <param name="blockMulticast">if set to <c>true</c> [block multicast].</param>
        /// <param name="result">The result.</param>
        void SetPortBlockMulticast(Address portAddress, bool blockMulticast, ref MethodResult result);

        /// <summary>
        /// Sets the port router port learning disabled.
        /// </summary>
        /// <param name="portAddress">The port address.</param>
        /// <param name="portLearningDisabled">if set to <c>true</c> [port learning disabled].</param>
        /// <param name="result">The result.</param>
        void SetPortRouterPortLearningDisabled(Address portAddress, bool portLearningDisabled, ref MethodResult result);

        /// <summary>
        /// Sets the port leave mode.
        /// </summary>
        /// <param name="portAddress">The port address.</param>
        /// <param name="leaveMode">The leave mode.</param>
        /// <param name="result">The result.</param>
        void SetPortLeaveMode(Address portAddress, IGMPSnoopingLeaveMode leaveMode, ref MethodResult result);

        /// <summary>
        /// Sets the port static router port.
        /// </summary>
        /// <param name="portAddress">The port address.</param>
        /// <param name="staticRouterPort">if set to <c>true</c> [static router port].</param>
        /// <param name="result">The result.</param>
        void SetPortStaticRouterPort(Address portAddress, bool staticRouterPort, ref MethodResult result);

        /// <summary>
        /// Sets the igmp snooping mode.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="snoopingMode">The snooping mode.</param>
        /// <param name="result">The result.</param>
        void SetIGMPSnoopingMode(Address address, IGMPSnoopingMode snoopingMode, ref MethodResult result);
    }

  /// <summary>
    ///     An IGMP-Snooping protocol.
    /// </summary>
    public interface IIgmpSnoopingProtocol : INCProtocol, ICanBeMeasuredModel
    {
        /// <summary>
        ///     This method can be used to add a Service and initialize it.
        /// </summary>
        /// <param name="service">The VLAN service to add.</param>
        /// <param name="result">Return MethodResult object.</param>
        void AddElementAndInitialize(IService service, ref MethodResult result);

        /// <summary>
        /// Gets the VLAN service object of the protocol.
        /// </summary>
        IVlanService Service { get; }

        /// <summary>
        /// Maximum response time used by the protocol; the wizard stores it in MaxResponseTime on
        /// the data handler.
        /// </summary>
        int MaximumResponseTime { get; set;}
        
        /// <summary>
        /// Query interval, copied unchanged into the data handler's QueryInterval.
        /// </summary>
        int QueryInterval { get; set; }
        
        /// <summary>
        /// Held as an int rather than IGMPSnoopingOperationalVersion, so values 1 to 3 match that
        /// enum but nothing here enforces the range.
        /// </summary>
        int OperationalVersion { get; set; }
        /// <summary>
        /// Gets and sets port snoop properties
        /// </summary>
        Dictionary<Address, IGMPSnoopingPortProperty> PortProperties { get; set; }
        /// <summary>
        /// Gets and sets card snoop properties
        /// </summary>
        Dictionary<Address, IGMPSnoopingCardProperty> CardProperties { get; set; }

    }

    /// <summary>
    /// A network element that can carry this feature: it supplies scenarios to load, modify and
    /// unload the configuration, scenarios for each VLAN-wide value, and identifiers for reading
    /// per-VLAN statistics.
    /// </summary>
    public interface IIGMPSnoopingEnabledElement : ILoadableElementNC, INetworkElementElementNc
    {
        //Load/ Unload Scenarios
        Scenario GetIgmpSnoopingLoadScenario(IgmpSnoopingLoadHelper loadHelper);
        /// <summary>
        /// Load, modify and unload all take the same helper, so one helper instance describes the
        /// feature for each of the three operations.
        /// </summary>
        Scenario GetIgmpSnoopingModifyScenario(IgmpSnoopingLoadHelper loadHelper);
        /// <summary>
        /// Unload is kept apart from modify, so removing the feature does not go through an update
        /// of the values.
        /// </summary>
        Scenario GetIgmpSnoopingUnloadScenario(IgmpSnoopingLoadHelper loadHelper);

        //VLAN Properties
        Scenario AddRetryCount(int value, bool addRow);
        
        /// <summary>
        /// Each Add call returns a Scenario rather than acting at once, so several values can be
        /// grouped into one device operation; addRow tells whether the row is to be created or an
        /// existing one changed.
        /// </summary>
        Scenario AddGroupQueryInterval(int interval, bool addRow);

        /// <summary>
        /// Router purge interval, following the same addRow rule as the other VLAN-wide values.
        /// </summary>
        Scenario AddRouterPurgeInterval(int interval, bool addRow);

        /// <summary>
        /// Report suppression interval, one of the VLAN-wide values listed in
        /// IGMPSnoopingVlanWideProperties.
        /// </summary>
        Scenario AddReportSuppresionInterval(int value, bool addRow);

        /// <summary>
        /// Port purge interval, following the same addRow rule.
        /// </summary>
        Scenario AddPortPurgeInterval(int portPurgeInterval, bool addRow);
               
        /// <summary>
        /// Takes the mode as an int, while the data handler keeps it as
        /// IGMPMulticastForwardModeProperty.Values, so callers convert the value before passing it.
        /// </summary>
        Scenario AddMulticastForwardMode(int mode, bool addRow);

        /// <summary>
        /// The monitoring getters return only property identifiers for the given VLAN id; values
        /// are read later through the monitoring model.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatRxGenQueryMonitoringProperty(int vlanId);
       
        /// <summary>
        /// Counter of received group-specific queries for the VLAN.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatRxGrpQueryMonitoringProperty(int vlanId);
        
        /// <summary>
        /// Counter of received group-and-source-specific queries.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatRxGrpAndSrcQueryMonitoringProperty(int vlanId);
        
        /// <summary>
        /// Rx getters cover received messages, split into ASM and SSM kinds.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatRxAsmReportsMonitoringProperty(int vlanId);

        /// <summary>
        /// Counter of received SSM reports.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatRxSsmReportMonitoringProperty(int vlanId);

        /// <summary>
        /// Counter of received SSM allow messages.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatRxSsmAllowMsgsMonitoringProperty(int vlanId);

        /// <summary>
        /// Counter of received SSM block messages.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatRxSsmBlockMsgsMonitoringProperty(int vlanId);
        
        /// <summary>
        /// Counter of received ASM leaves.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatRxAsmLeavesMonitoringProperty(int vlanId);
       
        /// <summary>
        /// Tx getters mirror the Rx ones for messages sent.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatTxGenQueryMonitoringProperty(int vlanId);
        
        /// <summary>
        /// Counter of sent group-specific queries.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatTxGrpQueryMonitoringProperty(int vlanId);
        
        /// <summary>
        /// Counter of sent group-and-source-specific queries.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatTxGrpAndSrcQueryMonitoringProperty(int vlanId);

        /// <summary>
        /// Counter of sent ASM reports.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatTxAsmReportMonitoringProperty(int vlanId);

        /// <summary>
        /// Counter of sent SSM reports.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatTxSsmReportsMonitoringProperty(int vlanId);
      
        /// <summary>
        /// Counter of sent ASM leaves.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatTxAsmLeavesMonitoringProperty(int vlanId);

        /// <summary>
        /// Counter of joins that did not succeed.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatUnsuccessfulJoinsMonitoringProperty(int vlanId);

        /// <summary>
        /// Counter of joins currently active.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatActiveJoinsMonitoringProperty(int vlanId);

        /// <summary>
        /// Counter of groups currently active.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatActiveGroupsMonitoringProperty(int vlanId);

        /// <summary>
        /// Counter of packets that were dropped.
        /// </summary>
        FullPropertyIdentifier GetSnoopStatDroppedPktsMonitoringProperty(int vlanId);

        /// <summary>
        /// Returns the port lists rather than counters: the router ports on the local member.
        /// </summary>
        FullPropertyIdentifier GetSnoopVlanRtrLocalPortListMonitoringProperty(int vlanId);

        /// <summary>
        /// Blocked router ports on the local member.
        /// </summary>
        FullPropertyIdentifier GetSnoopVlanBlkRtrLocalPortListMonitoringProperty(int vlanId);

        /// <summary>
        /// Unlike the other getters this reads entries directly and reports failure through result;
        /// the forward mode is needed because the forwarding table shape depends on it.
        /// </summary>
        List<IgmpSnoopingMonitoringMulticastData> GetAllIgmpSnoopingVlanMCastIpFwdEntries(int vlanId, IGMPMulticastForwardModeProperty.Values forwardMode, ref MethodResult result);


        /// <summary>
        /// Adds or removes one port as its own scenario, apart from the full modify scenario.
        /// </summary>
        Scenario AddSnoopingPort(INCPort port);

        /// <summary>
        /// Removes a single port using the same per-port scenario approach as AddSnoopingPort.
        /// </summary>
        Scenario RemoveSnoopingPort(INCPort port);

    }
}
