using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;

namespace BELROBEX.WizardVirtualLan
{
	/// <summary>
	/// Shared base for the create and modify steps. While a node is being made loop aware, it is
	/// registered for IAddProtocolToSave so the affected protocol is recorded as changed.
	/// </summary>
	internal abstract class VirtualLanWizardStepHandler : WizardStepHandler<IVirtualLanWizardDataHandler, IVirtualLan>, IDomainEventHandler<IAddProtocolToSave>
	{
		public VirtualLanWizardStepHandler(INetworkConfigurator nc)
			: base(nc)
		{
		}

		/// <summary>
		/// Analyzes the wizard data and returns a temporary virtual lan object with all necessary settings.
		/// </summary>
		/// <param name="dataHandler">wizard data handler containing all necessary information</param>
		/// <param name="result">The result.</param>
		/// <returns>temporary VirtualLan object with all necessary settings</returns>
		protected IVirtualLan DeserializeWizardData(IVirtualLanWizardDataHandler dataHandler, ref MethodResult result)
		{
			// The temporary VLAN is returned even when a later step fails, so callers must check
			// result before using it.
			IVirtualLan temporaryVirtualLan = new VirtualLan(NetworkConfigurator, dataHandler.VirtualLanName)
			{
				UsedVID = dataHandler.UsedVLanID
			};

			List<IVLanConnectedPort> insertedPorts = FindElements<IVLanConnectedPort>(dataHandler.InsertedPorts, ref result);
			// Stays null unless the port lookup succeeded; the loop below runs only on success, so
			// it never iterates null.
			List<ExternalLan> insertedExternalLans = null;

			// Eingefügte externe LANs ermitteln
			if (result.Success)
				insertedExternalLans = FindElements<ExternalLan>(dataHandler.InsertedExternalLans, ref result);

			if (result.Success)
			{
				// Ports einfügen
				foreach (IVLanConnectedPort port in insertedPorts)
				{
					temporaryVirtualLan.InsertPort(port, false, ref result);
					if (!result.Success)
						break;
				}
			}

			if (result.Success)
			{
				foreach (ExternalLan externalLan in insertedExternalLans)
				{
					// Tagging rule: a LAN marked for tagging that still has the default VID 1
					// takes this VLAN's ID. An unmarked LAN carrying this VLAN's ID falls back to
					// 1. Any other VID is left as it is. This changes the ExternalLan objects
					// before they are inserted.
					if (dataHandler.InsertedExternalLansForTagging.Contains(externalLan.Address) && externalLan.Vid == 1)
					{
						externalLan.Vid = temporaryVirtualLan.UsedVID;
					}
					else if (externalLan.Vid == temporaryVirtualLan.UsedVID && !dataHandler.InsertedExternalLansForTagging.Contains(externalLan.Address))
					{
						externalLan.Vid = 1;
					}

					temporaryVirtualLan.InsertConnection(externalLan, ref result);
					if (!result.Success)
						break;
				}
			}

			return temporaryVirtualLan;
		}

		protected void SetNodesLoopAwareIfLoopIsDetected(IVirtualLan virtualLan, IVirtualLanWizardDataHandler wizardDataHandler)
		{
			if (wizardDataHandler.HasLoops)
			{
				foreach (INode node in virtualLan.AllInvolvedNodes)
				{
					// Nodes that are already loop aware are skipped, so no protocol event is
					// raised for them.
					if (node.LoopAware != true)
					{
						// Registration brackets only the setter, so only protocol saves caused by
						// this change reach Handle.
						BELROBEX.Common.DomainEvents.Register(this);
						node.LoopAware = true;
						BELROBEX.Common.DomainEvents.Unregister(this);
					}
				}
			}
		}

		//protocol might have been changed in case of loop detection activation, adding it to the list of changed elements
		public bool Handle(IAddProtocolToSave domainEvent)
		{
			AddChangedElement(FindElement<INCProtocol>(domainEvent.ProtocolAddress));
			return true;
		}
	}
}
