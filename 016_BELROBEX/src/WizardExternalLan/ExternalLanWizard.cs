/*
 * Server-side wizard that picks a step handler from the step stored in the wizard data. Each call
 * first resets CommitChanges. Only the create and modify steps set it again, so the free-ports and
 * read-configuration steps leave it false. A step value outside the four cases yields null. The
 * wizard is named after its own type, the same name that RegisteredTypes and the GUI wizard use.
 */
using System.Runtime.CompilerServices;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardExternalLan
{
	public class ExternalLanWizard : NCWizard<IExternalLanWizardDataHandler, ExternalLan>
	{
		public static string WizardType
		{
			get { return typeof (ExternalLanWizard).Name; }
		}

		public ExternalLanWizard(INetworkConfigurator owner) : base(owner)
		{
		}

		public override WizardStepHandler<IExternalLanWizardDataHandler, ExternalLan> FindHandler(IExternalLanWizardDataHandler wizardDataHandler)
		{
			// Reset on every call, so a commit set for an earlier step does not carry over to a
			// read step.
			CommitChanges = false;
			WizardStepHandler<IExternalLanWizardDataHandler, ExternalLan> result = null;
			if (wizardDataHandler.ExternalLanWizardStepSelection == ExternalLanWizardDataHandler.ExternalLanWizardStep.findFreePorts)
			{
				result = new GetFreePortsWizardStep(Owner);
			}
			else if (wizardDataHandler.ExternalLanWizardStepSelection == ExternalLanWizardDataHandler.ExternalLanWizardStep.getExternalLanConfiguration)
			{
				result = new GetExternalLanConfigurationWizardStep(Owner);
			}
			else if (wizardDataHandler.ExternalLanWizardStepSelection == ExternalLanWizardDataHandler.ExternalLanWizardStep.createExternalLanStep)
			{
				CommitChanges = true;
				result = new CreateExternalLanWizardStep(Owner);
			}
			else if (wizardDataHandler.ExternalLanWizardStepSelection == ExternalLanWizardDataHandler.ExternalLanWizardStep.modifyExternalLanConfiguration)
			{
				CommitChanges = true;
				result = new ModifyExternalLanWizardStep(Owner);
			}
			return result;
		}

		public override IExternalLanWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
		{
			return new ExternalLanWizardDataHandler(wizardData);
		}

		public override string WizardName
		{
			get { return WizardType; }
		}
	}
}
