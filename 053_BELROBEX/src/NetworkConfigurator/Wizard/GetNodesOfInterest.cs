/*
 * Reads the ring-protection instance stored in the wizard data and records which nodes and L2
 * cards it touches, for use by later wizard steps. The protocol is deserialized through the shared
 * helper. Nodes come from its involved connections, or from its inserted ports when it has none,
 * and the card and node addresses are written back onto the data handler.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Connection;


namespace BELROBEX.NetworkConfigurator.Wizard
{
	class GetNodesOfInterest<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice> : RingProtectionBaseWizardStep<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice>
		where TRingProtectionDataHandler : class, IRingProtectionDataHandler
		where TRingProtectionBase : RingProtectionBase<TRingProtectionNode, TRingProtectionExternalDevice>
		where TRingProtectionNode : class, MSTP.IRingProtectionNode
		where TRingProtectionExternalDevice : class, IRingProtectionExternalDevice
	{
		public GetNodesOfInterest(INetworkConfigurator nc, RingProtectionWizardStepHelper<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice> helper) : base(nc, helper)
		{
		}

		public override void HandleThisStep(TRingProtectionDataHandler wizardDataHandler, Cookie cookie,
			ref MethodResult result)
		{
			// Look for MRP instance id used nodes of interest and ports of interest.
			Protocol = Helper.DeserializeFromWizardData(wizardDataHandler, ref result);

			List<INode> nodesOfInterest = new List<INode>();

			// With no stored instance both lists are set to empty rather than left as they were,
			// so later steps see no nodes or cards.
			if (Protocol == null) // This is a new configuration without MRP instance. Nothing to do here
			{
				wizardDataHandler.CardsOfInterest = new List<Address>();
				wizardDataHandler.NodesOfInterest = new List<Address>();
				return;
			}

			foreach (IXtranConnection connection in Protocol.InvolvedConnections)
			{
				ICollection<INode> newNodes = connection.ConnectedNodes;
				nodesOfInterest.AddRange(newNodes);
				// Deduplicating after each connection keeps a node reached by several connections
				// in the list only once.
				nodesOfInterest = nodesOfInterest.Distinct().ToList();
			}

			if(!Protocol.InvolvedConnections.Any())
			{
				// Without connections, a node is added only when all inserted ports sit on one
				// node: ports on A and A give a count of 1 and add A, ports on A and B add
				// nothing, and no ports give 0, so First() is never reached.
				if (Protocol.InsertedPorts.Select(p => p.Node).Distinct().Count() == 1)
				{
					nodesOfInterest.Add(Protocol.InsertedPorts.First().Node);
				}
			}

			wizardDataHandler.CardsOfInterest = Protocol.InsertedPorts
				.Select(p => p.LoadOwner)
				.Where(c => c is IL2Card)
				.Distinct()
				.Select(c => c.Address)
				.ToList();

			// Each card's parent address joins the node addresses, so a card's owning node counts
			// as a node of interest even when no connection reached it.
			wizardDataHandler.NodesOfInterest = nodesOfInterest
				.Select(n => n.Address)
				.Union(wizardDataHandler.CardsOfInterest.Select(c => c.ParentAddress))
				.Distinct()
				.ToList();
		}
	}
}
