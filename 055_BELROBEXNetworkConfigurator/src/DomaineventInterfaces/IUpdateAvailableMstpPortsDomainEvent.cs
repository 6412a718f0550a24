using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.DomaineventInterfaces
{
  /// <summary>
  /// Notifier when a protocol needs to update the available ports .
  /// </summary>
  public interface IUpdateAvailableMstpPortsDomainEvent : IDomainEvent
  {
    #region Properties

    /// <summary>
    /// List of ports that can be used to reserve
    /// </summary>
    List<INCPort> AvailablePorts { get; set; }

      /// <summary>
      /// Ports excluded from mstp; the mstp protocol uses this list to decide whether a port that
      /// has already been used in a mstp protocol can be made available
      /// </summary>
      List<INCPort> ExcludedPorts { get; set; }

    /// <summary>
    /// Outcome of the update
    /// </summary>
    MethodResult Result { get; set; }
    #endregion Properties
    /// <summary>
    /// Excludes the port from mstp.
    /// </summary>
    /// <param name="port">The port.</param>
    void ExcludePortFromMstp(INCPort port);

    /// <summary>
    /// Makes the port available for mstp.
    /// </summary>
    /// <param name="port">The port.</param>
    void MakePortAvailableForMstp(INCPort port);
  }
}
