/*
 * Fixes the generic step handler to the voice protocol app data handler and protocol types, giving
 * concrete voice wizard steps one shared base and constructor.
 */
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.WizardSteps
{
    public abstract class AbstractVoiceProtocolAppWizardStep : ProtocolWizardStepHandler<IVoiceProtocolAppWizardDataHandler, IVoiceProtocolApp>
    {
        public AbstractVoiceProtocolAppWizardStep(INetworkConfigurator nc) : base(nc)
        { }
    }
}
