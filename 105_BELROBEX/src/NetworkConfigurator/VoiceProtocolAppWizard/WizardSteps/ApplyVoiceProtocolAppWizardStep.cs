/*
 * Binds the generic apply step to the voice protocol app types. All behaviour comes from the base
 * class; only the configurator is passed through.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.WizardSteps
{
    public class ApplyVoiceProtocolAppWizardStep : AbstractApplyProtocolWizardStep<IVoiceProtocolAppWizardDataHandler, IVoiceProtocolApp>
    {
        public ApplyVoiceProtocolAppWizardStep(INetworkConfigurator nc) : base(nc)
        { }
    }
}
