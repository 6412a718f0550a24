/*
 * Adds one default back-end port for each card that has none yet, once the wizard data has been
 * deserialized into the service being built. For each card in AvailableBackendPortsPerCard that
 * has no port in InsertedPorts, it selects the card's port whose bandwidth entry has the smallest
 * second tuple value. GetBackEndPortsBandwidthWizardStep fills that value with available
 * bandwidth, so that step must run first.
 */
using System.Linq;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    public class AddDefaultBackEndPortsWizardStep<TPortType, TDatahandlerType, TServiceType> : ServiceWizardStep<TDatahandlerType, TServiceType>
        where TPortType : INCPort
        where TDatahandlerType : class, IServiceWizardDataHandler
        where TServiceType : class, IService
    {
        public AddDefaultBackEndPortsWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            CreatedService = ServiceWizard.DeserializeWizardData(wizardDataHandler, ServiceWizardStage.Init,
                ref result);
            // Stops when deserialization gave no service, result already holds an error, or the
            // data handler says no back-end ports are needed.
            if (CreatedService == null || !result.Success || !wizardDataHandler.NeedsBackEndPorts)
                return;

            foreach (var card in ((wizardDataHandler as DatahandlerServiceWizardEthernet).AvailableBackendPortsPerCard))
            {

                // Cards that already have any inserted port are skipped, so running the step again
                // adds no second port.
                if (!card.Value.Intersect(wizardDataHandler.InsertedPorts).Any())
                {
                    // Requires at least one of the card's ports to have a bandwidth entry; First
                    // throws otherwise.
                    var freePort = wizardDataHandler.BackEndPortsUsedBandwidthPercentageAndAvailableBandwidth.Where
               (k => card.Value.Contains(k.Key))
               .OrderBy(k => k.Value.Item2)
               .First().Key;
                    wizardDataHandler.AddSelectedPorts(freePort);


                }

            }

        }
    }
}
