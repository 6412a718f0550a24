using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using IService = BELROBEX.NetworkConfigurator.Service.IService;

namespace BELROBEX.NetworkConfigurator.DomaineventInterfaces
{
  /// <summary>
  /// Notifier when a service needs to be recreated because of a modification
  /// </summary>
  public interface INeedToRecreateServiceDomainEvent: ISingleActionDomainEvent
  {
    #region Properties

    /// <summary>
    /// Service that is being checked
    /// </summary>
    IService Service { get; set; }
    /// <summary>
    /// The modification type these changes are done for
    /// </summary>
    ModificationType Modification { get; set; }

    /// <summary>
    /// If the modification type is port based determines the port that changes
    /// </summary>
    INCPort Port { get; set; }
    /// <summary>
    /// Does the service needs to be recreated?
    /// </summary>
    bool RecreateNeeded { get; set; }
    #endregion Properties
  }
}
