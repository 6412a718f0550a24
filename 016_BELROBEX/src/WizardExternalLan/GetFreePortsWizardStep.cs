/*
 * Fills the wizard data's available-port list with every port, on all nodes in the model, that is
 * available and compatible with the chosen LAN type.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardExternalLan
{
	internal class GetFreePortsWizardStep : WizardStepHandler<IExternalLanWizardDataHandler, ExternalLan>
	{
		public GetFreePortsWizardStep(INetworkConfigurator nc) : base(nc)
		{
		}

		public override void HandleThisStep(IExternalLanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			List<Address> list = new List<Address>();
			foreach (INode node in AllNodesInModel)
			{
				Node node2 = (Node) node;
				foreach (INCPort incport in node2.PortList)
				{
					if (incport.IsAvailable && incport.IsCompatibleWith(wizardDataHandler.ExternallanType))
					{
						list.Add(incport.Address);
					}
				}
			}
			((IPortDependentWizardDataHandler) wizardDataHandler).AvailablePorts = list;
		}
	}
}
