/*
 * Plain data objects for the MAC ACL wizard. There is a node with its MAC address ceiling, a
 * port's ACL enabled state, a detailed port view that adds availability and a per-port limit, and
 * a VLAN choice with a selectable flag and a remark.
 */
namespace BELROBEX.NetworkConfigurator.MACACL
{
  using Common;

  public class MACACLNode
  {
    public MACACLNode()
    {
    }

    public MACACLNode(Address nodeAddress)
    {
      Address = nodeAddress;
    }

    public Address Address { get; set; }

    /// <summary>
    /// UpdateMaxNbrMACAddressesToUse fills this in per node for the selected VLAN.
    /// </summary>
    public int MaxNumberMACAddressesToUSe { get; set; }
  }

  public class MACACLPortDetailedProperty : MACACLPortEnabledProperty
  {
    public MACACLPortDetailedProperty()
    {
    }

    /// <summary>
    /// By default the port is marked available and enabled, with a limit of 0.
    /// </summary>
    public MACACLPortDetailedProperty(Address address, Address nodeAddress)
      : this(address, nodeAddress, true, true, 0)
    {
    }

    public MACACLPortDetailedProperty(
      Address address,
      Address nodeAddress,
      bool aclAvailable,
      bool enableAcl,
      int maxNumRules)
      : base(address, nodeAddress, enableAcl)
    {
      // The base constructor has already set Address, NodeAddress and MACACLEnabled, and these
      // lines assign the same values again.
      Address = address;
      MACACLEnabled = enableAcl;
      MACACLAvailable = aclAvailable;
      NodeAddress = nodeAddress;
      MaxNumberMACAddressesToUse = maxNumRules;
    }

    public bool MACACLAvailable { get; set; }

    public int MaxNumberMACAddressesToUse { get; set; }
  }

  public class MACACLPortEnabledProperty
  {
    public MACACLPortEnabledProperty(Address address, Address nodeAddress, bool aclEnabled)
    {
      Address = address;
      NodeAddress = nodeAddress;
      MACACLEnabled = aclEnabled;
    }

    /// <summary>
    /// Being protected, this constructor can be reached only through derived classes, such as the
    /// parameterless constructor of MACACLPortDetailedProperty.
    /// </summary>
    protected MACACLPortEnabledProperty()
    {
    }

    public bool MACACLEnabled { get; set; }

    public Address Address { get; set; }

    public Address NodeAddress { get; set; }
  }

  public class AvailableVLan
  {
    public AvailableVLan()
    {
    }

    public AvailableVLan(Address address, bool selectable, string remark)
    {
      Address = address;
      Selectable = selectable;
      Remark = remark;
    }

    public Address Address { get; set; }

    public bool Selectable { get; set; }

    public string Remark { get; set; }
  }
}
