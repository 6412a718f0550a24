using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
  /// <summary>
  /// Interface for TypedServiceWizard, shortly discribed list of GenericServiceWizard<TData, WData>
  /// </summary>
  /// <typeparam name="TDatahandlerType"></typeparam>
  /// <typeparam name="TServiceType"></typeparam>
  public interface IGenericServiceWizard<TDatahandlerType, TServiceType> : IServiceWizard, IWizardBase
    where TDatahandlerType : class, IServiceWizardDataHandler
    where TServiceType : class, IService
  {
    /// <summary>
    /// Creates a typed DataHandler
    /// </summary>
    /// <param name="wizardData"></param>
    /// <returns></returns>
    TDatahandlerType GetWizardDataHandler(WCFWizardData wizardData);

    /// <summary>
    /// Trgggers deserialization of DataHandler based on a typed interface of DataHandlers and a typed interface of services
    /// </summary>
    /// <param name="wizardDataHandler"></param>
    /// <param name="stage"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    TServiceType DeserializeWizardData(TDatahandlerType wizardDataHandler, ServiceWizardStage stage, ref MethodResult result);
  }

}
