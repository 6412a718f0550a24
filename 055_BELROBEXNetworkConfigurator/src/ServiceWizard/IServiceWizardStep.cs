using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
  // A single step of a service wizard
  public interface IServiceWizardStep<TDatahandlerType, TServiceType>
    where TDatahandlerType : class, IServiceWizardDataHandler
    where TServiceType : class, IService
  {
    /// <summary>
    /// The service specific wizard this step is embedded in
    /// </summary>
    IGenericServiceWizard<TDatahandlerType, TServiceType> ServiceWizard { get; set; }
  }
}
