/*
 * Holds the inputs for creating MAC ACL rules on one element, each rule keyed to its port list.
 * The constructor starts Rules and EnabledPorts empty; Service stays null and VlanID zero until
 * set.
 */
namespace BELROBEX.NetworkConfigurator.MACACL
{
  using System.Collections.Generic;
  using Common;
  using Layer2;

  public class ACLCreateHelperWithPortBitmap
  {
    public ACLCreateHelperWithPortBitmap(Address elementAddress)
    {
      ElementAddress = elementAddress;
      EnabledPorts = new List<INCPort>();
      Rules = new Dictionary<MACACLRule, List<INCPort>>();
    }

    public Service.IService Service { get; set; }

    public Address ElementAddress { get; set; }

    public int VlanID { get; set; }

    public Dictionary<MACACLRule, List<INCPort>> Rules { get; set; }

    public List<INCPort> EnabledPorts { get; set; }
  }
}
