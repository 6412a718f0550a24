/*
 * Deserializes the wizard data into the service at the Init stage and then has that service
 * validate its back-end port combination, which reports its outcome through result.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    public class CheckValidBackEndPortsSelection<TPortType, TDatahandlerType, TServiceType> : ServiceWizardStep<TDatahandlerType, TServiceType>
         where TPortType : INCPort
        where TDatahandlerType : class, IServiceWizardDataHandler
        where TServiceType : class, IService
    {
        public CheckValidBackEndPortsSelection(INetworkConfigurator nc)
           : base(nc)
        {
        }

        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            CreatedService = ServiceWizard.DeserializeWizardData(wizardDataHandler, ServiceWizardStage.Init,
                ref result);

            // Runs whatever result holds after deserialization, so CreatedService must be non-null
            // here.
            CreatedService.ValidBackEndPortCombination(ref result);
        }
    }
}
