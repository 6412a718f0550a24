namespace BELROBEX.NetworkConfigurator.MACACL
{
  using System.Runtime.Serialization;
  using Common;
  using Layer2;

  /// <summary>
  /// A MAC Acl Rule. 
  /// </summary>
  [DataContract]
  public class MACACLRule
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MACACLRule"/> class.
    /// Needed for serialization.
    /// </summary>
    public MACACLRule()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MACACLRule"/> class.
    /// Initialize the rule with the port and mac-address.
    /// </summary>
    /// <param name="port">The port.</param>
    /// <param name="macAddress">The MAC address.</param>
    /// <param name="ruleNumber">The rule number.</param>
    /// <param name="allow">if set to <c>true</c> tis is an allow rule.</param>
    public MACACLRule(INCPort port, string macAddress, int ruleNumber, bool allow = true)
    {
      Port = port;
      // Reading port.Address throws if port is null.
      PortAddress = port.Address;
      MacAddress = macAddress;
      RuleNumber = ruleNumber;
      Allow = allow;
    }

    /// <summary>
    ///  Initializes a new instance of the <see cref="MACACLRule"/> class.
    /// For serializing perpurpose
    /// </summary>
    /// <param name="portAddr">The port address.</param>
    /// <param name="macAddress">The mac address.</param>
    /// <param name="ruleNumber">The rule number.</param>
    /// <param name="allow">if set to <c>true</c> this instance is an allow rule.</param>
    public MACACLRule(Address portAddr, string macAddress, int ruleNumber, bool allow = true)
    {
      // Port stays null here. Code that needs the port resolves it from PortAddress, as
      // ToRealMacAddressRules does.
      PortAddress = portAddr;
      MacAddress = macAddress;
      RuleNumber = ruleNumber;
      Allow = allow;
    }

    [DataMember]
    public string MacAddress { get; set; }

    [DataMember]
    public Address PortAddress { get; set; }

    /// <summary>
    /// Not a data member, so a deserialized rule has only PortAddress.
    /// </summary>
    public INCPort Port { get; set; }

    [DataMember]
    public int RuleNumber { get; set; }

    [DataMember]
    public bool Allow { get; set; }

    /// <summary>
    /// Determines whether the specified <see cref="object" /> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
    /// <returns>
    /// <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
      MACACLRule other = obj as MACACLRule;

      // Equality ignores RuleNumber, Port and PortAddress. Two rules with the same MAC and allow
      // flag on different ports are equal and collide as dictionary keys. The MAC comparison is
      // case-sensitive, and a null MacAddress on this instance throws.
      return other != null && Allow.Equals(other.Allow) && MacAddress.Equals(other.MacAddress);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
    /// </returns>
    public override int GetHashCode()
    {
      // Built from the same two fields as Equals, so equal rules hash alike. It throws when
      // MacAddress is null.
      return Allow.GetHashCode() + MacAddress.GetHashCode();
    }
  }
}
