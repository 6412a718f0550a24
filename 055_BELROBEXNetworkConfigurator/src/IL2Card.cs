using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Interface for Layer 2 capable cards
  /// </summary>
  public interface IL2Card : IVlanEnabledMELREMEXElement, IIFMLoadableElementNC
  {

    /// <summary>
    /// RetrieveLoadedLagInstances calculates the instance numbers of this card by searching the loaded connections 
    /// and checking against the card's agIfStart and agIfEnd device values.
    /// </summary>
    /// <returns>List Of LagInstances</returns>
    System.Collections.Generic.List<int> RetrieveLoadedLagInstances();

    ///<summary>
    /// sets the loopback scenario to be loaded
    /// </summary>
    /// <param name="loopbackId">LoopbackId</param>
    /// <param name="loopbackName">Loopback name</param>
    /// <returns></returns>
    Scenario LoadLoopbackScenario(int loopbackId, string loopbackName);

    /// <summary>
    /// Unloads the loopback configuration.
    /// </summary>
    /// <param name="loopbackId">Loopback Id</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario UnloadLoopbackScenario(int loopbackId);

    /// <summary>
    /// Configures the L2CP rules for LLDP on a port
    /// </summary>
    /// <param name="ports">Ports to be modified to configure the LLDP rows</param>
    /// <param name="rowsExist">Indicates if the l2cp rule rows exist on the port</param>
    /// <returns>Scenario to be loaded</returns>
    Scenario ConfigureDefaultL2CpRulesForLldp(System.Collections.Generic.List<INCPort> ports, bool rowsExist);
  }
}
