using BELROBEX.DomainEvents;
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Mirroring.NetworkConfigurator.Mirroring
{
	/// <summary>
	/// Protocol type for port mirroring that also answers the aggregated-ports domain event, so
	/// link aggregation can be refused on ports that mirroring already uses.
	/// </summary>
	public class MirroringType : ProtocolType, IDomainEventHandler<MirroringOnAggregatedPortsDomainEvent>
	{
		public MirroringType(INetworkElementContainer nc)
			: base(nc, "PortMirroring")
		{
			// Registration for the domain event happens only when IsMeasured() is false.
			if (!this.IsMeasured())
				BELROBEX.Common.DomainEvents.Register(this);
		}

		/// <summary>
		/// Mirroring is configured on the elements themselves: no element gets a mirroring
		/// protocol by default.
		/// </summary>
		public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
		{
			return new List<INCProtocol>();
		}

		/// <summary>
		/// Mirroring has no protocol element, so there is no protocol data.
		/// </summary>
		public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
		{
			return null;
		}

		public override Scenario LoadElement(ILoadableElementNC node)
		{
			return new Scenario(node.Address, true);
		}

		public override List<string> GetSpecificDDMibPropertyNames()
		{
			return new List<string>();
		}

		/// <summary>
		/// Adds lagCreationFailedCannotUseMirroringDestinationOrSourcePort to the event result once
		/// for each aggregated port that is a destination, ingress or egress port of any session on
		/// the card's node, or the errors of a failed session read. Always returns true.
		/// </summary>
		public bool Handle(MirroringOnAggregatedPortsDomainEvent domainEvent)
		{
			var result = MethodResult.OK;
			var nc = NetworkConfigurator as INetworkConfigurator;
			// When the owner is not an INetworkConfigurator, no check is made and no error code is
			// added.
			if (nc == null) return true;

			var dh = new PortMirroringDataHandler
			{
				SelectedNode = domainEvent.Card.Node.Address
			};

			// Reads the node's sessions into a fresh data handler; the wizard's own data is not
			// touched. When the read fails, the ports cannot be confirmed free of mirroring, so the
			// read's errors are passed on and no further check is made.
			new RetrieveConfigStepHandler(nc).HandleThisStep(dh, new Cookie(), ref result);
			if (!result.Success)
			{
				domainEvent.Result.AddErrorCodes(result);
				return true;
			}
			var allConnectedPorts = dh.RetrievedSessionElements.SelectMany(
				s =>
				{
					return s.EgressPorts.Union(s.IngressPorts);
				}).ToList();
			// Destination ports are added after the union, so the combined list may hold
			// duplicates; that is harmless because it is only used with Contains.
			var EDconnectedPorts = dh.RetrievedSessionElements.Select(s => s.DestinationPort).ToList();
			allConnectedPorts.AddRange(EDconnectedPorts);
			foreach (var port in domainEvent.AggregatedPorts)
			{
				if (allConnectedPorts.Contains(port.Address))
					domainEvent.Result.AddErrorCode(new NCMethodResult(NCErrorCode.lagCreationFailedCannotUseMirroringDestinationOrSourcePort));
			}

			return true;
		}
	}
}
