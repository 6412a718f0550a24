/*
 * Defines the serializable payload for monitoring an MRP ring: a list of per-node records and one
 * protocol record. All of them are data contracts in the BELROBEX namespace, so they can go
 * through a DataContract serializer. Each MRPNode holds eleven property identifiers, which its
 * constructor fills from a positional list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Wizard
{
  [DataContract(Namespace = "BELROBEX")]
  public class MRPMonitoringData : ServiceMonitoringData
  {
    /// <summary>
    /// Starts with an empty node list so nodes can be appended straight away. Protocol stays null
    /// until a handler sets it.
    /// </summary>
    public MRPMonitoringData()
    {
      this.Nodes = new List<MRPNode>();
      this.Protocol = null;
    }

    [DataMember]
    public List<MRPNode> Nodes
    {
      get;set;
    }

    [DataMember]
    public MRPProtocolData Protocol
    {
      get; set;
    }
  }

  [DataContract (Namespace = "BELROBEX")]
  public class MRPProtocolData : RingProtectionProtocolData
  {
    public MRPProtocolData(Address address) : base(address)
    {
    }
  }

  [DataContract (Namespace = "BELROBEX")]
  public class MRPNode : RingProtectionNode
  {
    [DataMember]
    public FullPropertyIdentifier Ringport1IfIndex { get; set; }

    [DataMember]
    public FullPropertyIdentifier Ringport2IfIndex { get; set; }

    [DataMember]
    public FullPropertyIdentifier Ringport1OperState { get; set; }

    [DataMember]
    public FullPropertyIdentifier Ringport2OperState { get; set; }

    [DataMember]
    public FullPropertyIdentifier VlanID { get; set; }

    [DataMember]
    public FullPropertyIdentifier ExpectedRole { get; set; }

    [DataMember]
    public FullPropertyIdentifier MRMRealRoleState { get; set; }

    [DataMember]
    public FullPropertyIdentifier MRMRealRingState { get; set; }

    [DataMember]
    public FullPropertyIdentifier RedOperState { get; set; }

    [DataMember]
    public FullPropertyIdentifier ConfigOperState { get; set; }

    [DataMember]
    public FullPropertyIdentifier MRMRecoveryDelay { get; set; }

    /// <summary>
    /// Maps the list by position, from index 0 for Ringport1IfIndex to index 10 for
    /// MRMRecoveryDelay. A shorter list leaves the trailing properties null; for example, a list of
    /// 5 fills only up to VlanID. A null list leaves all of them null, and entries past index 10
    /// are ignored, so callers must keep exactly this order.
    /// </summary>
    public MRPNode(Address address, List<FullPropertyIdentifier> properties) : base (address)
    {
      if (properties != null)
      {
        this.Ringport1IfIndex = properties.Count > 0 ? properties[0] : null;
        this.Ringport2IfIndex = properties.Count > 1 ? properties[1] : null;
        this.Ringport1OperState = properties.Count > 2 ? properties[2] : null;
        this.Ringport2OperState = properties.Count > 3 ? properties[3] : null;
        this.VlanID = properties.Count > 4 ? properties[4] : null;
        this.ExpectedRole = properties.Count > 5 ? properties[5] : null;
        this.MRMRealRoleState = properties.Count > 6 ? properties[6] : null;
        this.MRMRealRingState = properties.Count > 7 ? properties[7] : null;
        this.RedOperState = properties.Count > 8 ? properties[8] : null;
        this.ConfigOperState = properties.Count > 9 ? properties[9] : null;
        this.MRMRecoveryDelay = properties.Count > 10 ? properties[10] : null;
      }
    }
  }
}
