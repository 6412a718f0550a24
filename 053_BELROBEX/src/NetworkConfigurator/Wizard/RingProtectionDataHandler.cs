namespace BELROBEX.NetworkConfigurator.Wizard
{
  using System;
  using System.Collections.Generic;
  using Common;
  using IWCF;
  using Protocol;
  using Service;

  /// <summary>
  /// Typed view over the shared wizard data, so every step reads and writes ring protection fields
  /// through one handler.
  /// </summary>
  public class RingProtectionDataHandler<TRingProtectionWizardData> : ProtocolWizardDataHandler, IRingProtectionDataHandler
      where TRingProtectionWizardData : RingProtectionBaseWizardData
  {
    /// <summary>
    /// Returns null when the stored wizard data is not a TRingProtectionWizardData, so every
    /// forwarding property below then throws a NullReferenceException.
    /// </summary>
    protected virtual TRingProtectionWizardData TheWizardData
    {
      get => this.WizardData as TRingProtectionWizardData;
      set => this.WizardData = value;
    }

    public RingProtectionDataHandler()
    {
    }

    public RingProtectionDataHandler(WCFWizardData data = null)
      : base(data)
    {
    }

    public RingProtectionDataHandler(string wizardType)
      : base(wizardType)
    {
    }

    public RingProtectionWizardStep WizardStep
    {
      // The enum is carried as an int so the step survives serialization; the enum and the stored
      // numbers must stay in the same order.
      get => (RingProtectionWizardStep)this.TheWizardData.WizardStep;
      set => this.TheWizardData.WizardStep = (int)value;
    }

    public Address CreatedProtocol
    {
      // Stored as an involved element rather than in the wizard data; it stays null until a
      // protocol has been created or retrieved.
      get => this.GetSingleInvolvedElement<Address>("CreatedProtocol");
      set => this.SetSingleInvolvedElement("CreatedProtocol", value);
    }

    /// <summary>
    /// The wizard's result is the created protocol, so it is null before the create step has run.
    /// </summary>
    public override Address ResultingAddress => this.CreatedProtocol;

    public string Name
    {
      // An unset name reads as an empty string, never null.
      get => this.TheWizardData.GetProperty<string>("Name", string.Empty);
      set => this.TheWizardData.SetProperty<string>("Name", value);
    }

    public int VlanId
    {
      get => this.TheWizardData.VlanId;
      set => this.TheWizardData.VlanId = value;
    }

    public List<Address> InvolvedExternalDevices
    {
      get => this.TheWizardData.InvolvedExternalDevices;
      set => this.TheWizardData.InvolvedExternalDevices = value;
    }
    public List<LinkAddress> InvolvedMonitoredLinks
    {
      get => this.TheWizardData.InvolvedMonitoredLinks;
      set => this.TheWizardData.InvolvedMonitoredLinks = value;
    }

    public Dictionary<Address, int> AvailableServices
    {
      get => this.TheWizardData.AvailableServices;
      set => this.TheWizardData.AvailableServices = value;
    }
    public Dictionary<Address, int> AffectedLocalServices
    {
      get => this.TheWizardData.AffectedLocalServices;
      set => this.TheWizardData.AffectedLocalServices = value;
    }
    public Dictionary<Address, int> AffectedDataServices
    {
      get => this.TheWizardData.AffectedDataServices;
      set => this.TheWizardData.AffectedDataServices = value;
    }
    public Address SelectedServiceAddress
    {
      get => this.TheWizardData.SelectedServiceAddress;
      set => this.TheWizardData.SelectedServiceAddress = value;
    }
    public Dictionary<Address, int> DataServices
    {
      get => this.TheWizardData.DataServices;
      set => this.TheWizardData.DataServices = value;
    }

    public List<Address> InvolvedConnections
    {
      get => this.TheWizardData.InvolvedConnections;
      set => this.TheWizardData.InvolvedConnections = value;
    }

    public List<Tuple<Address, Address>> AvailablePortCombinations
    {
      get => this.TheWizardData.AvailablePortCombinations;
      set => this.TheWizardData.AvailablePortCombinations = value;
    }

    public List<Address> NodesOfInterest
    {
      get => this.TheWizardData.NodesOfInterest;
      set => this.TheWizardData.NodesOfInterest = value;
    }

    public List<Address> CardsOfInterest
    {
      get => this.TheWizardData.CardsOfInterest;
      set => this.TheWizardData.CardsOfInterest = value;
    }

    /// <summary>
    /// True when the ring runs without a VLAN service; the modify step checks VlanId only in that
    /// case.
    /// </summary>
    public bool IsPortBased
    {
      get => this.TheWizardData.IsPortBased;
      set => this.TheWizardData.IsPortBased = value;
    }
  }
}
