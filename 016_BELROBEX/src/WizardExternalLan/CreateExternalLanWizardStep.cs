/*
 * Server-side step that creates the external LAN from the wizard data. The inserted port addresses
 * are resolved to ports, and a cloud with the chosen name, type and trunking mode is created over
 * them. Its address is then written back, marked as changed and logged. After the base database
 * processing, the address is written again into the returned wizard data.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardExternalLan
{
	internal class CreateExternalLanWizardStep : WizardStepHandler<IExternalLanWizardDataHandler, ExternalLan>
	{
		public CreateExternalLanWizardStep(INetworkConfigurator ncOwner) : base(ncOwner)
		{
		}

		public override void HandleThisStep(IExternalLanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			// A failed lookup leaves result unsuccessful, so no cloud is created.
			List<INCPort> ports = FindElements<INCPort>(((IPortDependentWizardDataHandler) wizardDataHandler).InsertedPorts, ref result);
			if (result.Success)
			{
				createdExtLan = ExternalLan.CreateCloud(NetworkConfigurator, wizardDataHandler.ExternalLanName, wizardDataHandler.ExternallanType, ports, wizardDataHandler.AcceptableFrameTypes, out result, 1);
			}
			if (result.Success)
			{
				wizardDataHandler.CreatedExternalLan = createdExtLan.Address;
				AddChangedElement(createdExtLan);
				AddLogEvent(cookie, LogEventCode.NCCreateExternalLan, createdExtLan.Address, new object[0]);
			}
			else if (createdExtLan != null)
			{
				createdExtLan.Dispose();
				createdExtLan = null;
			}
		}

		public override WCFWizardData DoPostDatabaseProcessing(WCFWizardData wizardData, ref MethodResult result)
		{
			wizardData = base.DoPostDatabaseProcessing(wizardData, ref result);
			ExternalLanWizardDataHandler externalLanWizardDataHandler = new ExternalLanWizardDataHandler(wizardData);
			externalLanWizardDataHandler.CreatedExternalLan = createdExtLan.Address;
			return wizardData;
		}

		private IConnection createdExtLan;
	}
}
