using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.DomaineventInterfaces
{
  /// <summary>
  /// Notifier when a lag is modified and the aggregated port list might effect existing protocols
  /// </summary>
  public interface IIsLagAffectingExistingProtocols : IDomainEvent
  {
    #region Properties

    /// <summary>
    /// Lag that the changes are being done on
    /// </summary>
    Address Lag { get; set; }
    /// <summary>
    /// The ports added to the ports that need to be checked
    /// </summary>
    List<INCPort> AddedPorts { get; set; }
    /// <summary>
    /// The ports removed from the lag
    /// </summary>
    List<INCPort> RemovedPorts { get; set; } 
    /// <summary>
    /// The ports that could have not configured protocols
    /// </summary>
    List<string> AffectedProtocols { get; set; }
    /// <summary>
    /// Errors that went wrong in the evaluation
    /// </summary>
    List<NCMethodResult> RaisedErrors { get; set; }
    #endregion Properties
  }
}
