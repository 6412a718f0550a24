using System;
using System.Collections.Generic;
using BELROBEX;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Common;
using System.Runtime.Serialization;
using BELROBEX.Common.Extensions;

/// <summary>
/// Data converted between wizards (this class handles all data conversion after the wizard type has been specified)
/// </summary>
[DataContract(Namespace = "BELROBEX")]
public class ServiceWizardData : WCFWizardData
{
    /// <summary>
    /// This constructor should be used when creating a new WizardData object
    /// </summary>
    /// <param name="wizardType">WizardType enum as a string e.g. "XCAT"</param>
    public ServiceWizardData(string wizardType)
        : base(wizardType)
    {
        // Every list and dictionary starts empty rather than null, so callers can add to them
        // without null checks until data is imported over them.
        InitLists();
    }

    /// <summary>
    /// This cosntructor is used when copying wizard data
    /// </summary>
    /// <param name="sourceData">Data to copy</param>
    public ServiceWizardData(WCFWizardData sourceData)
        : base(sourceData)
    {
        // Lists are created before the import so that a source that is not a ServiceWizardData
        // still leaves this object with empty collections instead of nulls.
        InitLists();
        // Only the base wizard fields are copied when the source is some other WCFWizardData type;
        // the service specific members keep their empty defaults.
        var source = sourceData as ServiceWizardData;
        if (source != null)
        {
            ImportData(source);
        }
    }

    /// <summary>
    /// This method converts the object data into a specific WizardDataInfo type that is 
    /// specifed by the WizardType member
    /// </summary>
    public override void ImportData(WCFWizardData source)
    {
        // The base fields are imported first, and this class's own members are layered on
        // afterwards.
        base.ImportData(source);
        var serviceWizardData = source as ServiceWizardData;

        // A source of another wizard data type is accepted, but none of the members below are
        // touched and they keep whatever values they already had.
        if (serviceWizardData != null)
        {
            // Each collection is copied rather than shared, so later edits to one wizard's lists
            // do not show up in the other. A null source list stays null here instead of becoming
            // empty.
            SelectedPorts = serviceWizardData.SelectedPorts?.CopyToList();
            AllSwitchPortsInTheNetwork = serviceWizardData.AllSwitchPortsInTheNetwork?.CopyToList();
            AllBackendSwitchPortsInTheNetwork = serviceWizardData.AllBackendSwitchPortsInTheNetwork?.CopyToList();
            AllVirtualSwitchPortsInTheNetwork = serviceWizardData.AllVirtualSwitchPortsInTheNetwork?.CopyToList();
            AvailableNodes = serviceWizardData.AvailableNodes?.CopyToList();
            AvailableConnections = serviceWizardData.AvailableConnections?.CopyToList();
            SelectedConnections = serviceWizardData.SelectedConnections?.CopyToList();
            SelectedConnectionNodesAndLinks = serviceWizardData.SelectedConnectionNodesAndLinks?.CopyToList();
            PseudowireSettings = serviceWizardData.PseudowireSettings?.CopyToList();
            PseudowireInfo = serviceWizardData.PseudowireInfo?.CopyToList();
            PortQosSettings = serviceWizardData.PortQosSettings?.CopyToList();
            PortQosMonitoringInformation = serviceWizardData.PortQosMonitoringInformation?.CopyToList();
            LspQosSettings = serviceWizardData.LspQosSettings?.CopyToList();
            LinkUsages = serviceWizardData.LinkUsages?.CopyToList();
            // This Address is assigned by reference, not copied, so both objects point at the same
            // connection address.
            UsedConnectionForHitlessSwitching = serviceWizardData.UsedConnectionForHitlessSwitching;
            PortBandWidthProfilesWithOverhead = serviceWizardData.PortBandWidthProfilesWithOverhead?.CopyToDictionary();
            // Unlike its neighbours this call has no null-conditional, so the nested dictionary is
            // handed to the extension even when it is null.
            BackEndPortsBandwidth = serviceWizardData.BackEndPortsBandwidth.CopyDictionaryOfDictionary();
            BackEndPortsUsedBandwidthPercentage = serviceWizardData.BackEndPortsUsedBandwidthPercentage?.CopyToDictionary();
            SelectedVrfPorts = serviceWizardData.SelectedVrfPorts?.CopyToList();
            MstpModifications = serviceWizardData.MstpModifications?.CopyToList();
            ExtensionCardParents = serviceWizardData.ExtensionCardParents?.CopyToDictionary();
            NeedsBackEndPorts = serviceWizardData.NeedsBackEndPorts;
            ConflictingMstpRegions = serviceWizardData.ConflictingMstpRegions?.CopyToList();
        }
    }

    /// <summary>
    /// Clears all data converted so far
    /// </summary>
    public override void ClearAllData()
    {
        base.ClearAllData();
        // The base is cleared first, then every collection is reset to empty and the hitless
        // switching connection to null.
        InitLists();
    }

    /// <summary>
    /// This initializes all of the list member variables
    /// </summary>
    private void InitLists()
    {
        SelectedPorts = new List<Address>();
        AllSwitchPortsInTheNetwork = new List<Address>();
        AllBackendSwitchPortsInTheNetwork = new List<Address>();
        AllVirtualSwitchPortsInTheNetwork = new List<Address>();
        AvailableNodes = new List<Address>();
        AvailableConnections = new List<Address>();
        SelectedConnections = new List<Address>();
        SelectedConnectionNodesAndLinks = new List<Address>();
        PseudowireSettings = new List<PseudowireLabels>();
        PseudowireInfo = new List<PseudowireInfo>();
        PortQosSettings = new List<PortQosSettings>();
        PortQosMonitoringInformation = new List<QosMonitoringPortInformation>();
        LspQosSettings = new List<LspQosSettings>();
        LinkUsages = new List<LinkUsageDAO>();
        // This is the only non-collection member reset here. ExtensionCardParents is never
        // initialised, so it stays null until it is assigned.
        UsedConnectionForHitlessSwitching = null;
        PortBandWidthProfilesWithOverhead = new Dictionary<Address, BandwidthProfile>();
        BackEndPortsBandwidth = new Dictionary<Address, Dictionary<Address, BandwidthProfile>>();
        BackEndPortsUsedBandwidthPercentage = new Dictionary<Address, Tuple<double, int>>();
        SelectedVrfPorts = new List<Address>();
        MstpModifications = new List<MstpModificationInfo>();
        ConflictingMstpRegions = new List<string>();
    }

    /// <summary>
    /// Create a copy of this object
    /// </summary>
    public override WCFWizardData Clone()
    {
        // The clone is built from the wizard type and then filled through ImportData, so the clone
        // gets exactly what ImportData copies and nothing more.
        var newData = new ServiceWizardData(WizardType);
        newData.ImportData(this);
        return newData;
    }

#region Members
    /// <summary>
    /// This member stores the list of all of the ports that are selected on the diagram
    /// </summary>
    [DataMember]
    public List<Address> SelectedPorts { get; set; }

    /// <summary>
    /// This member stores the list of all of the ports that are selected on the diagram, used by VRF
    /// </summary>
    [DataMember]
    public List<Address> SelectedVrfPorts { get; set; }

    /// <summary>
    /// This member stores a list of all switch ports in the network
    /// </summary>
    [DataMember]
    public List<Address> AllSwitchPortsInTheNetwork { get; set; }

    /// <summary>
    /// This member stores a list of all back end switch ports in the network
    /// </summary>
    [DataMember]
    public List<Address> AllBackendSwitchPortsInTheNetwork { get; set; }

    /// <summary>
    /// This member stores how the cards are displayed in the diagram.
    /// Some electric ports on SFP ports are displayed
    /// on line card but is really on NCMXO or NCuEMSD
    /// </summary>
    [DataMember]
    public Dictionary<Address, Address> ExtensionCardParents { get; set; }

    /// <summary>
    /// This member stores a list of all virtual switch ports in the network
    /// </summary>
    [DataMember]
    public List<Address> AllVirtualSwitchPortsInTheNetwork { get; set; }

    /// <summary>
    /// This member stores a flag that used to indicate back end ports are needed
    /// </summary>
    [DataMember]
    public bool NeedsBackEndPorts { get; set; }

    /// <summary>
    /// This dictionary stores the unchanged bandwidth constraints of back end ports after applying physical ports manipulation. 
    /// </summary>
    [DataMember]
    public Dictionary<Address, Dictionary<Address, BandwidthProfile>> BackEndPortsBandwidth { get; set; }

    /// <summary>
    /// This member stores a list of all nodes that are available
    /// </summary>
    [DataMember]
    public List<Address> AvailableNodes { get; set; }

    /// <summary>
    /// This member stores a list of all of the connections that are available
    /// </summary>
    [DataMember]
    public List<Address> AvailableConnections { get; set; }

    /// <summary>
    /// This member stores the list of all of the connections that are selected on the diagram
    /// </summary>
    [DataMember]
    public List<Address> SelectedConnections { get; set; }

    /// <summary>
    /// This member contains the used connection address for service hitless switching
    /// </summary>
    [DataMember]
    public Address UsedConnectionForHitlessSwitching { get; set; }

    /// <summary>
    /// This member stores the list of all of the connection, nodes and ports that are selected on the diagram
    /// </summary>
    [DataMember]
    public List<Address> SelectedConnectionNodesAndLinks { get; set; }

    /// <summary>
    /// This member keeps track of all the pseudowire settings for multi wire services
    /// </summary>
    [DataMember]
    public List<PseudowireLabels> PseudowireSettings { get; set; }

    /// <summary>
    /// This member keeps track of all the pseudowire central nodes for multi wire services
    /// </summary>
    [DataMember]
    public List<PseudowireInfo> PseudowireInfo { get; set; }

    /// <summary>
    /// This member stores the list of all of the ports and the QoS settings for the port
    /// </summary>
    [DataMember]
    public List<PortQosSettings> PortQosSettings { get; set; }

    /// <summary>
    /// This member stores the list of all Ports and the related QoS monitoring information for each
    /// </summary>
    [DataMember]
    public List<QosMonitoringPortInformation> PortQosMonitoringInformation { get; set; }

    /// <summary>
    /// This member stores the list of all of the LSPs and the QoS settings for the port
    /// </summary>
    [DataMember]
    public List<LspQosSettings> LspQosSettings { get; set; }

    /// <summary>
    /// This member stores the list of all of the LinkUsages for the ethernet services
    /// </summary>
    [DataMember]
    public List<LinkUsageDAO> LinkUsages { get; set; }

    /// <summary>
    /// This dictionary stores the bandwidth profile used for configure back end port bandwidth per each ports
    /// </summary>
    [DataMember]
    public Dictionary<Address, BandwidthProfile> PortBandWidthProfilesWithOverhead { get; set; }

    /// <summary>
    /// This dictionary stores the used bandwidth percentage of back end ports
    /// </summary>
    [DataMember]
    public Dictionary<Address, Tuple<double/*Kbps*/, int/*used percentage*/>> BackEndPortsUsedBandwidthPercentage { get; set; }

    /// <summary>
    /// List of MST modification info
    /// </summary>
    [DataMember]
    public List<MstpModificationInfo> MstpModifications { get; set; }

    /// <summary>
    /// Keep track of conflicted MST regions 
    /// </summary>
    [DataMember]
    public List<string> ConflictingMstpRegions { get; set; }
#endregion
}
