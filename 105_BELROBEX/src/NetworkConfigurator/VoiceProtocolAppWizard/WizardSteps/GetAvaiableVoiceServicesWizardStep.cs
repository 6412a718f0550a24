/*
 * Fills the wizard's list of voice service addresses with every voice service that no voice
 * protocol app currently uses.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp;
using BELROBEX.NetworkConfigurator.VoiceService;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.WizardSteps
{
    public class GetAvaiableVoiceServicesWizardStep : AbstractVoiceProtocolAppWizardStep
    {
        public GetAvaiableVoiceServicesWizardStep(INetworkConfigurator nc) : base(nc)
        { }

        public override void HandleThisStep(IVoiceProtocolAppWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Cleared first so that running the step again replaces the list instead of appending
            // duplicates.
            wizardDataHandler.AvailableVoiceServiceAddresses.Clear();
            IEnumerable<IVoiceService> voiceServices = NetworkConfigurator.ServiceList.OfType<IVoiceService>();
            IEnumerable<IVoiceService> usedVoiceServices = NetworkConfigurator.ProtocolList.OfType<IVoiceProtocolApp>().Select(p => p.Service);
            // Except uses default equality and also returns distinct items; for example, services
            // A, B and C with A in use yield B and C.
            IEnumerable<IVoiceService> availableVoiceServices = voiceServices.Except<IVoiceService>(usedVoiceServices);
            wizardDataHandler.AvailableVoiceServiceAddresses.AddRange(availableVoiceServices.ToAddressList());
        }
    }
}
