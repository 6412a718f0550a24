using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.DomaineventInterfaces
{
  /// <summary>
  /// Notifier when a port is deleted and the aggregated port list might effect existing protocols
  /// </summary>
  public interface IDoesPortDeleteAffectExistingProtocols : IDomainEvent
  {
    #region Properties

    /// <summary>
    /// The port that is being deleted
    /// </summary>
    Address Port { get; set; }
    /// <summary>
    /// The ports of the lag
    /// </summary>
    List<INCPort> AggregatedPorts{ get; set; }
    /// <summary>
    /// The affected protocols
    /// </summary>
    List<string> AffectedProtocols { get; set; }
    #endregion Properties
  }
}
