using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
  /// <summary>
  /// Type of the interface
  /// </summary>
  public enum InterfaceType
  {
    /// <summary>
    /// Port interface
    /// </summary>
    Port = 0,
    /// <summary>
    /// Pseudo wire interface
    /// </summary>
    PseudoWire = 1,
  }

  /// <summary>
  /// Tagging mode of a port
  /// </summary>
  public enum PortMode
  {
    /// <summary>
    /// Tagged frames
    /// </summary>
    Tagged = 0,
    /// <summary>
    /// Untagged frames
    /// </summary>
    Untagged = 1,
    /// <summary>
    /// Tagged and untagged frames
    /// </summary>
    TaggedAndUntagged = 2,
  }

  /// <summary>
  /// Mode of a pseudo wire
  /// </summary>
  public enum PseudoWireMode
  {
    /// <summary>
    /// Virtual private wire service
    /// </summary>
    Vpws = 1,
    /// <summary>
    /// Virtual private lan service
    /// </summary>
    Vpls = 2,
    /// <summary>
    /// IP-only lan service
    /// </summary>
    Ipls = 3,
    /// <summary>
    /// E-Tree
    /// </summary>
    ETree = 4,
  }

  /// <summary>
  /// Type of the vlan
  /// </summary>
  public enum VlanType
  {
    /// <summary>
    /// Plain vlan
    /// </summary>
    Vlan = 0,
    /// <summary>
    /// Virtual forwarding instance for vpws
    /// </summary>
    VfiVpws = 1,
    /// <summary>
    /// Virtual forwarding instance for vpls
    /// </summary>
    VfiVpls = 2,
  }
}
