/*
 * Rebuilds the wizard's list of external LANs the user may attach to the virtual LAN, and the
 * subset offered for tagging, by scanning the configurator's whole connection list. The branch
 * taken depends on whether any ports are already inserted. The helper adds a LAN as available and
 * also inserts it for tagging when it accepts all frame types.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;

namespace BELROBEX.WizardVirtualLan
{
	internal class FindConnectableExternalLansWizardStep : WizardStepHandler<IVirtualLanWizardDataHandler, IVirtualLan>
	{

		public FindConnectableExternalLansWizardStep(INetworkConfigurator nc)
			: base(nc)
		{
		}

		/// <summary>
		/// WizardStep to find all connectable external lans and save them in the wizarddatahandler.
		/// </summary>
		/// <param name="wizardDataHandler">The WizardDataHandler.</param>
		/// <param name="cookie">The Cookie.</param>
		/// <param name="result">The MethodResult.</param>
		public override void HandleThisStep(IVirtualLanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			if (wizardDataHandler.InsertedPorts.Count != 0)
			{
				List<INode> affectedNodes = new List<INode>();
				foreach (Address portAddress in wizardDataHandler.InsertedPorts)
				{
					INCPort port = FindElement<INCPort>(portAddress);

					if (!affectedNodes.Contains(port.Node))
						affectedNodes.Add(port.Node);
				}

				foreach (Address externalLanAddress in wizardDataHandler.InsertedExternalLans)
				{
					ExternalLan externalLan = FindElement<ExternalLan>(externalLanAddress);

					foreach (Node node in externalLan.ConnectedNodes)
					{
						if (!affectedNodes.Contains(node))
							affectedNodes.Add(node);
					}
				}

				wizardDataHandler.ClearAvailableExternalLans();

				foreach (ExternalLan externalLan in NetworkConfigurator.ConnectionList)
				{
					Address externalLanAddress = externalLan.Address;

					// A LAN qualifies if it is free and has no router ports, already serves this
					// virtual LAN, or was already chosen by the user. The last case keeps chosen
					// LANs selectable even when they are no longer free.
					if ((externalLan.IsAvailable && !externalLan.HasRouterPorts) ||
						externalLan.IsUsedForService(wizardDataHandler.CreatedVirtualLan) ||
						wizardDataHandler.InsertedExternalLans.Contains(externalLan.Address))
					{
						AddAvailableExternalLanToDatahandler(wizardDataHandler, externalLan);
					}

					// This test runs for every LAN, not only those added above. A tagged-mode LAN
					// whose Vid is 1 (the value the modify step resets to) or equals UsedVLanID is
					// offered for tagging. For example, with UsedVLanID 5, a LAN with Vid 5
					// qualifies and one with Vid 7 does not.
					if (externalLan.AcceptableFrameTypes == ExternalLan.TrunkingMode.Tagged)
					{
						if (externalLan.Vid == 1 || externalLan.Vid == wizardDataHandler.UsedVLanID)
						{
							wizardDataHandler.AddAvailableExternalLanForTagging(externalLanAddress);
						}
					}
				}
			}
			else
			{
				wizardDataHandler.ClearAvailableExternalLans();
				foreach (ExternalLan externalLan in NetworkConfigurator.ConnectionList)
				{
					// Without inserted ports, already chosen LANs are not re-admitted, and tagging
					// is offered only to LANs that pass this test.
					if ((externalLan.IsAvailable && !externalLan.HasRouterPorts)
						|| externalLan.IsUsedForService(wizardDataHandler.CreatedVirtualLan))
					{
						AddAvailableExternalLanToDatahandler(wizardDataHandler, externalLan);

						if (externalLan.AcceptableFrameTypes == ExternalLan.TrunkingMode.Tagged)
						{
							if (externalLan.Vid == 1 || externalLan.Vid == wizardDataHandler.UsedVLanID)
							{
								wizardDataHandler.AddAvailableExternalLanForTagging(externalLan.Address);
							}
						}
					}
				}
			}
		}

		private static void AddAvailableExternalLanToDatahandler(IVirtualLanWizardDataHandler wizardDataHandler, ExternalLan extLan)
		{
			wizardDataHandler.AddAvailableExternalLan(extLan.Address);
			// A LAN accepting all frame types goes straight into the tagging selection rather than
			// only being offered.
			if (extLan.AcceptableFrameTypes == ExternalLan.TrunkingMode.All)
				wizardDataHandler.InsertConnectionForTagging(extLan.Address);
		}
	}
}
