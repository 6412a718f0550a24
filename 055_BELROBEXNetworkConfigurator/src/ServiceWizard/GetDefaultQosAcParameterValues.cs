using System;
using System.Linq;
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
    internal class GetDefaultQosAcParameterValues<TPortType, TDatahandlerType, TServiceType>
        : ServiceWizardStep<TDatahandlerType, TServiceType>
        where TPortType : class, INCPort
        where TDatahandlerType : class, IServiceWizardDataHandler
        where TServiceType : class, IService
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="nc">The <see cref="NetworkConfigurator"/> being used.</param>
        public GetDefaultQosAcParameterValues(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Gets the default QoS values for the service based on the wizard handler for each Ac in the service
        /// </summary>
        /// <param name="wizardDataHandler"><see cref="IServiceWizardDataHandler"/> containing all data needed to create the service.</param>
        /// <param name="cookie">User credentials for checking integrity.</param>
        /// <param name="result">The result of this method</param>
        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Nothing happens unless CIR is above zero, and in that case the QoS settings are not
            // cleared.
            if(wizardDataHandler.ServiceNetworkBandwidthProfile.Cir > 0)
            {
                // The QoS settings are cleared first, so the defaults are worked out afresh
                // instead of from older values.
                wizardDataHandler.ClearAllQosSettings();
                CreatedService = this.ServiceWizard.DeserializeWizardData(wizardDataHandler, ServiceWizardStage.Reserve, ref result);
                if (CreatedService != null && result.Success)
                {
                    IService service = CreatedService;
                    // The burst size is raised to at least the service's minimum LSP burst size.
                    wizardDataHandler.ServiceNetworkBurstSize = Math.Max(service.MinLspBurstSize, wizardDataHandler.ServiceNetworkBurstSize);
                    service.CalculateDefaultQosValues(wizardDataHandler.ServiceNetworkBandwidthProfile);
                    RetrieveServiceAndCleanUp(wizardDataHandler, ServiceWizardStage.VerifyQos);
                }
            }
        }
    }
}
