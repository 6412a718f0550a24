/*
 * Declares a node contract for changing a port's VLAN id, returning a Scenario.
 */
namespace BELROBEX.NetworkConfigurator.Layer2
{
  public interface IELanEnabledNode
  {
    Scenario UpdatePortVid (INCPort port, int oldVid, bool upDatePortsInOldVlan);
  }
}
