/*
 * Holds the wizard state shared by the MRP and RGERP ring protection wizards. It is serialized as
 * a data contract with both subclasses declared as known types, so either one can be sent where
 * the base type is expected. A new instance starts with empty collections, a copy starts from
 * another instance's values, and ClearAllData returns to the new-instance state.
 */
using System;
using System.Runtime.Serialization;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.Common;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.Wizard
{
  [DataContract (Namespace = "BELROBEX")]
  [KnownType(typeof (MRPWizardData))]
  [KnownType(typeof (RGERPWizardData))]
  public abstract class RingProtectionBaseWizardData : ProtocolWizardData
  {
    public RingProtectionBaseWizardData(string wizardType)
      : base(wizardType)
    {
      this.InitLists();
    }

    /// <summary>
    /// Copies the settings, but the lists and dictionaries come from the source by reference, so
    /// changing one instance's collections changes the other's. This constructor does not set
    /// InvolvedMonitoredLinks or AffectedLocalServices.
    /// </summary>
    public RingProtectionBaseWizardData(RingProtectionBaseWizardData sourceData)
      : base(sourceData)
    {
      this.InitLists(sourceData);
      this.VlanId = sourceData.VlanId;
      this.SelectedServiceAddress = sourceData.SelectedServiceAddress;
      this.SelectedPortCombination = sourceData.SelectedPortCombination;
      this.IsPortBased = sourceData.IsPortBased;
    }

    /// <summary>
    /// With no argument it creates fresh empty collections; with a source it takes over the
    /// source's collection references. InvolvedMonitoredLinks and AffectedLocalServices are never
    /// set here, so on a new instance they stay null.
    /// </summary>
    private void InitLists(RingProtectionBaseWizardData data = null)
    {
      this.InvolvedExternalDevices = data != null ? data.InvolvedExternalDevices : new List<Address>();
      this.AvailableServices = data != null ? data.AvailableServices : new Dictionary<Address, int>();
      this.DataServices = data != null ? data.DataServices : new Dictionary<Address, int>();
      this.InvolvedConnections = data != null ? data.InvolvedConnections : new List<Address>();
      this.NodesOfInterest = data != null ? data.NodesOfInterest : new List<Address>();
      this.CardsOfInterest = data != null ? data.CardsOfInterest : new List<Address>();
      this.AvailablePortCombinations = data != null ? data.AvailablePortCombinations : new List<Tuple<Address, Address>>();
      this.AffectedDataServices = data != null ? data.AffectedDataServices : new Dictionary<Address, int>();
    }

    /// <summary>
    /// Resets to a new instance's state: fresh empty collections, VlanId 0 and no selected service
    /// or port combination. IsPortBased keeps its current value.
    /// </summary>
    public override void ClearAllData()
    {
      base.ClearAllData();
      this.InitLists();
      this.VlanId = 0;
      this.SelectedServiceAddress = null;
      this.SelectedPortCombination = null;
    }

    [DataMember]
    public int VlanId
    {
      get;
      set;
    }

    [DataMember]
    public List<Address> InvolvedExternalDevices
    {
      get;
      set;
    }

    [DataMember]
    public List<LinkAddress> InvolvedMonitoredLinks
    {
      get;
      set;
    }

    [DataMember]
    public Dictionary<Address, int> AvailableServices
    {
      get;
      set;
    }

    [DataMember]
    public Dictionary<Address, int> AffectedLocalServices
    {
      get;
      set;
    }

    [DataMember]
    public Dictionary<Address, int> AffectedDataServices
    {
      get;
      set;
    }

    [DataMember]
    public Address SelectedServiceAddress
    {
      get;
      set;
    }

    [DataMember]
    public Dictionary<Address, int> DataServices
    {
      get;
      set;
    }

    [DataMember]
    public List<Address> InvolvedConnections
    {
      get;
      set;
    }

    [DataMember]
    public List<Tuple<Address, Address>> AvailablePortCombinations
    {
      get;
      set;
    }

    [DataMember]
    public Tuple<Address, Address> SelectedPortCombination
    {
      get;
      set;
    }

    [DataMember]
    public List<Address> NodesOfInterest
    {
      get;
      set;
    }
    [DataMember]
    public List<Address> CardsOfInterest
    {
      get;
      set;
    }
    [DataMember]
    public bool IsPortBased
    {
      get;
      set;
    }
  }
}
