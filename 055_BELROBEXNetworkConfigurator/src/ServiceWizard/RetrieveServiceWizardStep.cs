using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using IService = BELROBEX.NetworkConfigurator.Service.IService;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Class for handling the creation of a the wizard service in parts of the wizard.To retrieve the service 
    /// based on the rest of the wizard data
    /// </summary>
    /// <typeparam name="TPortType">The type of port <see cref="INCPort"/>.</typeparam>
    /// <typeparam name="TDatahandlerType">The type of datahandler <see cref="IServiceWizardDataHandler"/>.</typeparam>
    /// <typeparam name="TServiceType">The type of service <see cref="IService"/>.</typeparam>
    internal class RetrieveServiceWizardStep<TPortType, TDatahandlerType, TServiceType> : WizardStepHandler<TDatahandlerType, TServiceType>
        where TPortType : class, INCPort
        where TDatahandlerType : IServiceWizardDataHandler
        where TServiceType : class, IService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RetrieveServiceWizardStep{TPortType, TDatahandlerType, TServiceType}"/> class.
        /// </summary>
        /// <param name="nc">The <see cref="NetworkConfigurator"/> being used.</param>
        public RetrieveServiceWizardStep(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Retrieves the service based on the wizard data
        /// </summary>
        /// <param name="wizardDataHandler"><see cref="IServiceWizardDataHandler"/> containing all data needed to retrieve the service.</param>
        /// <param name="cookie">User credentials for checking integrity.</param>
        /// <param name="result">The result of this method</param>
        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // A missing address gives ELEMENT_WITH_ADDRESSS_NOT_FOUND and the step stops there,
            // with the wizard data left unchanged.
            IService service = FindElement<IService>(wizardDataHandler.CreatedService);
            if(service == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedService));
                return;
            }

            // The found service writes its own settings back into the wizard data.
            service.RetrieveService(wizardDataHandler, true);
        }
    }
}
