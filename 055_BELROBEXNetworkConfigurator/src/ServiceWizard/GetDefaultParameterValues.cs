using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using IService = BELROBEX.NetworkConfigurator.Service.IService;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Class for handling the creation of a the wizard service in parts of the wizard.
    /// </summary>
    /// <typeparam name="TPortType">The type of port <see cref="INCPort"/>.</typeparam>
    /// <typeparam name="TDatahandlerType">The type of datahandler <see cref="IServiceWizardDataHandler"/>.</typeparam>
    /// <typeparam name="TServiceType">The type of service <see cref="IService"/>.</typeparam>
    internal class GetDefaultParameterValues<TPortType, TDatahandlerType, TServiceType>
        : ServiceWizardStep<TDatahandlerType, TServiceType>
        where TPortType : class, INCPort
        where TDatahandlerType : class, IServiceWizardDataHandler
        where TServiceType : class, IService
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="nc">The <see cref="NetworkConfigurator"/> being used.</param>
        public GetDefaultParameterValues(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Gets the default parameter values for the service based on the wizard handler
        /// </summary>
        /// <param name="wizardDataHandler"><see cref="IServiceWizardDataHandler"/> containing all data needed to create the service.</param>
        /// <param name="cookie">User credentials for checking integrity.</param>
        /// <param name="result">The result of this method</param>
        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // The names are checked before the data is applied, so invalid names fail before any
            // service is built.
            string serviceTypeName = ServiceWizard.ServiceTypeName;
            BELROBEX.NetworkConfigurator.Service.ServiceNC.CheckServiceValidNames(NetworkConfigurator, wizardDataHandler, serviceTypeName, ref result);

            if (!result.Success)
            {
                return;
            }

            // The data is applied up to GetDefaultTdmParameters, but it is read back at VerifyQos.
            CreatedService = ServiceWizard.DeserializeWizardData(wizardDataHandler, ServiceWizardStage.GetDefaultTdmParameters, ref result);
            if (CreatedService != null && result.Success)
            {
                RetrieveServiceAndCleanUp(wizardDataHandler, ServiceWizardStage.VerifyQos);
            }
        }
    }
}
