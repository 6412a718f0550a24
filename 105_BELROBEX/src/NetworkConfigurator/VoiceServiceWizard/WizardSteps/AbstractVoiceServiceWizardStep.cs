/*
 * Common base for the voice service wizard steps. It binds the generic step handler to the voice
 * data handler interface and the voice service type.
 */
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.VoiceService;

namespace BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps
{
	public abstract class AbstractVoiceServiceWizardStep : WizardStepHandler<IVoiceServiceWizardDataHandler, VoiceService.VoiceService>
	{
		public AbstractVoiceServiceWizardStep(INetworkConfigurator nc)
			: base(nc)
		{
		}
	}
}
