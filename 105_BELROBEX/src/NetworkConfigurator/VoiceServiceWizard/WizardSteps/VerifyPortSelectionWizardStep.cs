/*
 * Hands the data handler to a new verifier built on the network configurator, which checks the
 * port selection and records any errors in the shared result.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers;

namespace BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps
{
	
	internal class VerifyPortSelectionWizardStep : AbstractVoiceServiceWizardStep
	{
		
		public VerifyPortSelectionWizardStep(INetworkConfigurator nc)
			: base(nc) { }
		
		public override void HandleThisStep(IVoiceServiceWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			var wizardVerifier = new VoiceServiceWizardVerifier(NetworkConfigurator);
			// Unlike the card IP step, this runs even when the result already carries errors.
			wizardVerifier.VerifyPortSelection(wizardDataHandler, ref result);
		}
	}
}
