using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Interface
{
  /// <summary>
  /// Interface for the network elements that have ports 
  /// </summary>
  public interface IAggregatableElement: INetworkElementElementNc
  {
    /// <summary>
    /// Finds the port.
    /// </summary>
    /// <param name="portName">Name of the port.</param>
    /// <returns></returns>
    INCPort FindPort(string portName);
  }
}
