using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.MACACL;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.Wizard
{
  /// <summary>
  /// Data object for MAC ACL Wizard
  /// </summary>
  [DataContract(Namespace = "BELROBEX")]
  public class MacAclWizardData : WCFWizardData
  {

    // ------------------------------------------------------------------
    /// <summary>
    /// Default constructor must provide the wizard name
    /// </summary>
    public MacAclWizardData() : base(typeof(MACACLWizard).Name)
    {
      // Needed because every collection property starts null until InitLists runs.
      InitLists();
    }

    // ------------------------------------------------------------------

    private void InitLists(MacAclWizardData data = null)
    {
      // With a source, each collection reference is taken as is, not copied, so both objects share
      // the same collections. A null collection in the source stays null here. Without a source,
      // every collection is new and empty.
      this.MacAclNodes = (data != null ? data.MacAclNodes : new List<MACACLNode>());
      this.MacAclRules = (data != null ? data.MacAclRules : new Dictionary<String, MACACLRule>());
      this.CombinedRules = (data != null ? data.CombinedRules : new Dictionary<Address, Dictionary<MACACLRule, List<Address>>>());
      this.MacAclPorts = (data != null ? data.MacAclPorts : new Dictionary<Address, MACACLPortDetailedProperty>());
      this.VirtualLanAddresses = (data != null ? data.VirtualLanAddresses : new Dictionary<Address, AvailableVLan>());
      this.CSMPorts = (data != null ? data.CSMPorts : new List<Address>());
      this.SwitchPorts = (data != null ? data.SwitchPorts : new List<Address>());
    }

    /// <summary>
    /// Clear all current data in case of a restart
    /// </summary>  
    public override void ClearAllData()
    {
      // Runs the base reset first, then swaps in fresh empty collections; code still holding the
      // old collections keeps their old contents.
      base.ClearAllData();
      InitLists();
    }


    // ------------------------------------------------------------------

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="sourceData">Data to copy from</param>
    public MacAclWizardData(MacAclWizardData sourceData) : base(sourceData)
    {
      // Shallow copy: later changes to the source's collections also show up in this object.
      InitLists(sourceData);
    }


    // ------------------------------------------------------------------

    /// <summary>
    /// List of MAC ACL Nodes
    /// </summary>
    [DataMember]
    public List<MACACLNode> MacAclNodes { get; set; }

    /// <summary>
    /// Dictionary of ACL rules, key (string) is the Name, Value (MACACLRule) the rule 
    /// </summary>
    [DataMember]
    public Dictionary<String, MACACLRule> MacAclRules { get; set; }

    /// <summary>
    /// Combined cached rules
    /// </summary>
    [DataMember]
    public Dictionary<Address, Dictionary<MACACLRule, List<Address>>> CombinedRules { get; set; }

    /// <summary>
    /// Dictionary of MAC ACL Ports/Detailed Info, key (Address) is the Port
    /// </summary>
    [DataMember]
    public Dictionary<Address, MACACLPortDetailedProperty> MacAclPorts { get; set; }

    /// <summary>
    /// Dictionary of Virtual LAN addresses/Detailed Info, key (Address) is the VLAN, AvailableVLan
    /// </summary>
    [DataMember]
    public Dictionary<Address, AvailableVLan> VirtualLanAddresses { get; set; }

    /// <summary>
    /// List of CSM port addresses
    /// </summary>
    [DataMember]
    public List<Address> CSMPorts { get; set; }


    /// <summary>
    /// List of switch port addresses
    /// </summary>
    [DataMember]
    public List<Address> SwitchPorts { get; set; }



    // ------------------------------------------------------------------
  }
}
