using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Base interface for all revisions of the CSM. 
  /// </summary>
  public interface IISSElement : ICard
  {   
    /// <summary>
    /// Sets the port admit-all property.
    /// </summary>
    /// <param name="port">port</param>
    /// <returns>Scenario</returns>
    Scenario SetPortAdmitAll(INCPort port);
    /// <summary>
    /// Removes the service from the VLAN database.
    /// </summary>
    /// <param name="vid">VLAN number</param>
    /// <param name="vlanIndex">If the network contains more than two MELREMEX, an index is used to make the entries in the database unique.</param>
    /// <returns>Scenario</returns>
    Scenario RemoveVlan(int vid, int vlanIndex = 0);
    /// <summary>
    /// Returns the network address of the element in a scenario
    /// </summary>
    /// <returns>Network address</returns>
    Address GetScenarioAddress();
  }
}
