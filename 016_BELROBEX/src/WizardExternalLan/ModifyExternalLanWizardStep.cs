/*
 * Server-side step that applies edits to an existing external LAN. Checks run in order, each only
 * while result is still successful. The LAN must exist, the new name must not belong to another
 * LAN, and the trunking mode may change only while no services use the LAN. Then the port list is
 * replaced and the name and trunking mode are set. Finally the address and mode are written back,
 * and the LAN is marked as changed and logged.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardExternalLan
{
	internal class ModifyExternalLanWizardStep : WizardStepHandler<IExternalLanWizardDataHandler, ExternalLan>
	{
		public ModifyExternalLanWizardStep(INetworkConfigurator nc) : base(nc)
		{
		}

		public override void HandleThisStep(IExternalLanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			this.extLan = FindElement<ExternalLan>(wizardDataHandler.CreatedExternalLan);
			// The address a LAN with the new name would have, used for the name-clash test.
			Address tagetAddress = Address.CreateExternalLanAddress(wizardDataHandler.ExternalLanName);
			if (this.extLan == null)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.externalLanNotFound, new object[]
				{
					wizardDataHandler.CreatedExternalLan
				}));
			}
			if (result.Success)
			{
				ExternalLan externalLan = FindElement<ExternalLan>(tagetAddress);
				// Finding this same LAN means the name is unchanged, which is allowed.
				if (externalLan != null && externalLan != this.extLan)
				{
					result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionAlreadyExists, new object[]
					{
						wizardDataHandler.ExternalLanName
					}));
				}
			}
			if (result.Success && wizardDataHandler.AcceptableFrameTypes != this.extLan.AcceptableFrameTypes && this.extLan.ConnectedServices.Count > 0)
			{
				result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotChangeTrunkingValueForUsedExternalLan));
			}
			if (result.Success)
			{
				// Ports are resolved and set before the name changes, so a failing port list
				// leaves the name and mode untouched.
				List<INCPort> ports = FindElements<INCPort>(((IPortDependentWizardDataHandler) wizardDataHandler).InsertedPorts, ref result);
				if (result.Success)
				{
					this.oldConnectedNodes.AddRange(this.extLan.ConnectedNodes);
					this.extLan.SetPortList(ports, ref result);
				}
			}
			if (result.Success)
			{
				this.extLan.ConnectionName = wizardDataHandler.ExternalLanName;
				this.extLan.AcceptableFrameTypes = wizardDataHandler.AcceptableFrameTypes;
			}
			if (result.Success)
			{
				// Writes back the address and mode as the LAN now holds them.
				wizardDataHandler.CreatedExternalLan = this.extLan.Address;
				wizardDataHandler.AcceptableFrameTypes = this.extLan.AcceptableFrameTypes;
			}
			if (result.Success)
			{
				AddChangedElement(this.extLan);
				AddLogEvent(cookie, LogEventCode.NCModifyExternalLan, wizardDataHandler.CreatedExternalLan, new object[0]);
			}
		}

		public override WCFWizardData DoPostDatabaseProcessing(WCFWizardData wizardData, ref MethodResult result)
		{
			WCFWizardData result2 = base.DoPostDatabaseProcessing(wizardData, ref result);
			new ExternalLanWizardDataHandler(wizardData);
			return result2;
		}

		private ExternalLan extLan;

		private List<INode> oldConnectedNodes = new List<INode>();
	}
}
