using System;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
  /// <summary>
  /// This is the interface description for a service wizard list/dictionary item
  /// </summary>
  public interface IServiceWizard : IWizardBase
  {
    /// <summary>
    /// Returns the DataHandler type, this service wizard uses by its nature
    /// </summary>
    Type ServiceTypeHandler { get; }
    /// <summary>
    /// Returns the generic type of service
    /// </summary>
    Type ServiceType { get; }
    /// <summary>
    /// Returns the name of service type
    /// </summary>
    String ServiceTypeName { get; }
  }
}
