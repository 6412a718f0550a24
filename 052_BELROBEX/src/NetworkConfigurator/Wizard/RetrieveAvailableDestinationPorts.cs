/*
 * Fills the wizard's list of possible destination ports for the selected node. It walks the node's
 * mirroring ports and keeps those that may be a destination, are not a source in any retrieved
 * session, have no services, are available front-end ports, are not WAN ports with a link, and do
 * not sit on a card with conflicting detected types. Without a selected node, or when the node is
 * not found, an empty list is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Mirroring.NetworkConfigurator.Mirroring;
using BELROBEX.Mirroring.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Mirroring;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;

// ReSharper disable once CheckNamespace
namespace BELROBEX.NetworkConfigurator.Wizard
{
    internal class RetrieveAvailableDestinationPorts : AbstractXtranMirroringWizardStep
    {
        public RetrieveAvailableDestinationPorts(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(
            IPortMirroringDataHandler wizardDataHandler,
            Cookie cookie,
            ref MethodResult result)
        {
            var destinations = new List<Address>();
            if (wizardDataHandler.SelectedNode != null)
            {
                var destNode = FindElement<IMirroringElement>(wizardDataHandler.SelectedNode);

                if (destNode == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound,
                        wizardDataHandler.SelectedNode.ToString()));
                }

                if (result.Success)
                {
                    foreach (var port in destNode.GetMirroringPorts())
                    {
                        if (!port.CanBeUsedAsPortMirroringDestination)
                            continue;
                        var skip = false;
                        // Only retrieved sessions are checked, so source ports of sessions not yet
                        // applied do not exclude a port. Ports already used as a destination stay
                        // in the list, and SelectedDestinationPort later reuses their session.
                        foreach (var session in wizardDataHandler.RetrievedSessionElements)
                        {
                            if (!session.EgressPorts.Contains(port.Address) && !session.IngressPorts.Contains(port.Address)) continue;
                            skip = true;
                            break;
                        }

                        var cardTypeNotConflicting = true;

                        // The type test is on LoadOwner, but the conflict check runs on the port's
                        // Parent cast to ICard.
                        if (port.LoadOwner is ICard)
                        {
                            var card = ((INetworkElementElementNc) port).Parent as ICard;
                            if (card != null && card.HasConflictingDetectedCardTypes())
                            {
                                cardTypeNotConflicting = false;
                            }
                        }

                        // True for a WAN port that has a link; such a port is excluded below.
                        var isFree = ((INCPort)port).IsWanPort && ((IFrontPort)port).MyLink != null;
                        if (cardTypeNotConflicting && !skip && port.Services.Count == 0 && ((INCPort) port).IsAvailable
                            && !isFree && ((INCPort)port).IsFrontEndPort)
                        {
                            destinations.Add(port.Address);
                        }
                    }
                }
            }

            wizardDataHandler.SetAvailableDestinationPorts(destinations);
        }
    }
}
