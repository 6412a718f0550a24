/*
 * Loads an existing external LAN into the wizard data for editing. The LAN at the stored address
 * supplies its name, type and trunking mode, and its ports replace the inserted-port list. A
 * missing LAN adds an externalLanNotFound error, and then nothing is copied.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardExternalLan
{
	internal class GetExternalLanConfigurationWizardStep : WizardStepHandler<IExternalLanWizardDataHandler, ExternalLan>
	{
		public GetExternalLanConfigurationWizardStep(INetworkConfigurator nc) : base(nc)
		{
		}

		public override void HandleThisStep(IExternalLanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			ExternalLan externalLan = FindElement<ExternalLan>(wizardDataHandler.CreatedExternalLan);
			if (externalLan == null)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.externalLanNotFound, new object[]
				{
					wizardDataHandler.CreatedExternalLan
				}));
			}
			if (result.Success)
			{
				wizardDataHandler.ExternalLanName = externalLan.ConnectionName;
				wizardDataHandler.ExternallanType = externalLan.ConnectionType;
				wizardDataHandler.AcceptableFrameTypes = externalLan.AcceptableFrameTypes;
				((IPortDependentWizardDataHandler) wizardDataHandler).ClearInsertedPorts();
				foreach (INCPort incport in externalLan.PortList)
				{
					((IPortDependentWizardDataHandler) wizardDataHandler).InsertPort(incport.Address);
				}
			}
		}
	}
}
