using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
  /// <summary>
  /// Ethernet-specific wizard data on top of the common service data handler: VLAN choice, E-Tree
  /// roles, tag/untag setup per port and mixed-VLAN child services.
  /// </summary>
  public interface IDatahandlerServiceWizardEthernet : IServiceWizardDataHandler
  {
    #region Public Properties

    #region Service wizard steps

    /// <summary>
    /// Contains current SpecificWizardStep
    /// </summary>
    ServiceEthernetWizardStep? SpecificWizardStep { get; set; }

    #endregion

    /// <summary>
    /// true if this service is VLAN based
    /// </summary>
    bool VlanBased { get; set; }

    /// <summary>
    /// Default VLAN ID to use in service
    /// </summary>
    int DefaultVlan { get; set; }

    /// <summary>
    /// true when the wizard reconfigures a service that was created from a port; its ports keep
    /// their tag/untag setup instead of the VLAN-based defaults
    /// </summary>
    bool IsReconfigurationCreatedFromPort { get; set; }

    /// <summary>
    /// Is a E-Tree service?
    /// </summary>
    bool ETreeEnabled { get; set; }

    /// <summary>
    /// Per port root/leaf states
    /// </summary>
    Dictionary<Address, PortETreeMode> PortsETreeModes { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// The result maps each port address to the VLAN IDs it carries.
    /// </summary>
    Dictionary<Address, List<int>> GetPortVlanIdList();

    List<int> AvailableVids { get; set; }

    /// <summary>
    /// Holds one VLAN ID per node; SetNodeVlan and GetNodeVlan work on the same data.
    /// </summary>
    Dictionary<Address, int> VlanPerNode { get; set; }
    void SetNodeVlan(Address nodeAddress, int nodeVlan);
    int GetNodeVlan(Address nodeAddress);

    bool DoubleTaggingSupported { get; set; }

    Dictionary<Address, EthernetPortVlanTagUntagConfig> VlanTagUntagConfigPerPort { get; set; }

    /// <summary>
    /// Keyed first by switch port and then by VLAN ID, because in a mixed service one port carries
    /// several VLANs, each with its own tag/untag setup.
    /// </summary>
    Dictionary<Address, Dictionary<int, EthernetPortVlanTagUntagConfig>> VlanTagUntagConfigPerSwitchPortForMixedService { get; set; }

    Address ParentService { get; set; }

    /// <summary>
    /// Problems are reported through result rather than thrown, so callers must check result after
    /// the call.
    /// </summary>
    void SetVlanTagUntagConfig(Address portAddress, EthernetPortVlanTagUntagConfig config, ref MethodResult result);
    void SetVlanTagUntagConfigWithDisabledOptions(Address portAddress, EthernetPortVlanTagUntagConfig config);

    /// <summary>
    /// Changing the default VLAN means the tag/untag setup of the ports has to be redone; call this
    /// instead of only setting DefaultVlan.
    /// </summary>
    void ReconfigureVlanTagUntagWithNewDefaultVlan(int newVlanid);

    bool ContainsMixedVlanServices { get; }

    void VerifyMixedVlanServiceData(ref MethodResult result);

    Dictionary<int, string> SelectedMixedVlanIDsAndNames { get; set; }

    /// <summary>
    /// Maps a mixed VLAN ID to the address of the child service created for it.
    /// </summary>
    Dictionary<int, Address> CreatedChildServices { get; set; }

    Dictionary<Address, List<int>> AvailableMixedVlanIds { get; }

    Dictionary<Address, Dictionary<int, string>> UsedMixedVlanIds { get; }

    void SetMixedVlanName(int id, string name);

    void AddMixedVlan(int vlanId, string name);

    /// <summary>
    /// Replaces the VLAN selection of one port; problems are reported through result.
    /// </summary>
    void SetVlanIdsForPort(Address portAddress, List<int> selectedVlanIds, ref MethodResult result);
    void AddPortToVlan(Address address, int vlanId, ref MethodResult result);

    #endregion
  }
}
