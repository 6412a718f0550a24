using System;
using System.Collections.Generic;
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
    internal class GetDefaultQosLspParameterValues<TPortType, TDatahandlerType, TServiceType>
        : ServiceWizardStep<TDatahandlerType, TServiceType>
        where TPortType : class, INCPort
        where TDatahandlerType : class, IServiceWizardDataHandler
        where TServiceType : class, IService
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="nc">The <see cref="NetworkConfigurator"/> being used.</param>
        public GetDefaultQosLspParameterValues(Interface.INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Gets the default QoS values for the service based on the wizard handler
        /// </summary>
        /// <param name="wizardDataHandler"><see cref="IServiceWizardDataHandler"/> containing all data needed to create the service.</param>
        /// <param name="cookie">User credentials for checking integrity.</param>
        /// <param name="result">The result of this method</param>
        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // The LSP settings are rebuilt from scratch every time, so values from earlier runs do
            // not carry over.
            wizardDataHandler.LspQosSettings = new List<BELROBEX.NetworkConfigurator.ServiceWizard.DAO.LspQosSettings>();
            foreach (var qosSettings in wizardDataHandler.PortQosSettings)
            {
                var acProfile = qosSettings.GetAcBandwidth();
                // Only ports with a committed burst size above zero are changed. For example,
                // frame size 9000, burst 4000 and minimum 2000 gives 9000.
                if (acProfile.Cbs > 0)
                {
                    // A burst is never smaller than the service frame size and never smaller than
                    // MIN_AC_BURSTSIZE.
                    acProfile.Cbs = Math.Max(wizardDataHandler.ServiceMaximumFrameSize, qosSettings.AcBurstSize);
                    acProfile.Pbs = Math.Max(wizardDataHandler.ServiceMaximumFrameSize, qosSettings.AcPeekBurstSize);
                    acProfile.Cbs = Math.Max(ServiceNC.MIN_AC_BURSTSIZE, acProfile.Cbs);
                    acProfile.Pbs = Math.Max(ServiceNC.MIN_AC_BURSTSIZE, acProfile.Pbs);
                    wizardDataHandler.SetPortAcBandwidth(qosSettings.PortAddress, acProfile);
                    wizardDataHandler.SetPortMaximumFrameSize(qosSettings.PortAddress, wizardDataHandler.ServiceMaximumFrameSize);
                }
            }

            // The burst values are written back before the data is applied, so the LSP defaults
            // are worked out from them.
            CreatedService = ServiceWizard.DeserializeWizardData(wizardDataHandler, ServiceWizardStage.Reserve, ref result);
            if (CreatedService != null && result.Success)
            {
                CreatedService.CalculateDefaultLspQosValues();
                RetrieveServiceAndCleanUp(wizardDataHandler, ServiceWizardStage.VerifyQos);
            }
        }
    }
}
