/*
 * Runs the verifier's card IP assignment check only when earlier steps have left the shared result
 * successful. Once errors are recorded, no further card checks are added.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers;

namespace BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps
{
	
	internal class VerifyCardIpAddressAssignmentWizardStep : AbstractVoiceServiceWizardStep
	{
		
		public VerifyCardIpAddressAssignmentWizardStep(INetworkConfigurator nc)
			: base(nc) { }
		
		public override void HandleThisStep(IVoiceServiceWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			var wizardVerifier = new VoiceServiceWizardVerifier(NetworkConfigurator);
			if(result.Success)
			{
				wizardVerifier.VerifyCardIpAssignment(wizardDataHandler, ref result);
			}
		}
	}
}
