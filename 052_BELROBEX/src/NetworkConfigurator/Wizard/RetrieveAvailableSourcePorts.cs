/*
 * Computes which ports may be added as sources to the active session. It needs both a selected
 * destination port and an active session; without them nothing is stored and the previous list
 * stays. The candidates are the mirroring ports of the destination port's node, filtered against
 * the retrieved sessions and the rules listed in the loop, and the result is stored as addresses.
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
    internal class RetrieveAvailableSourcePorts : AbstractXtranMirroringWizardStep
    {
        public RetrieveAvailableSourcePorts(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(
            IPortMirroringDataHandler wizardDataHandler,
            Cookie cookie,
            ref MethodResult result)
        {
            var sources = new List<IMirroringPort>();

            if (wizardDataHandler.SelectedDestinationPort != null && wizardDataHandler.ActiveSession != null)
            {
                var destPort = FindElement<IMirroringPort>(wizardDataHandler.SelectedDestinationPort);
                var srcNode = FindElement<IMirroringElement>(((INCPort)destPort).NodeAddress);

                if (srcNode == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, 
                        ((INCPort)destPort).NodeAddress.ToString()));
                }

                if (result.Success)
                {
                    foreach (var port in srcNode.GetMirroringPorts())
                    {
                        var export = false;
                        // Only retrieved sessions are consulted, so ports used in sessions that
                        // exist only locally are not excluded.
                        foreach (var session in wizardDataHandler.RetrievedSessionElements)
                        {
                            // The destination test comes before the active session is skipped, so
                            // a port that is the destination of any retrieved session, the active
                            // one included, is excluded.
                            if (object.Equals(session.DestinationPort, port.Address))
                            {
                                export = true;
                                break;
                            }

                            if (wizardDataHandler.ActiveSession.Equals(session)) continue;
                            // For every other retrieved session, a port in its ingress or egress
                            // list is excluded.
                            if (!session.IngressPorts.Union(session.EgressPorts).Contains(port.Address)) continue;
                            export = true;
                            break;
                        }

                        // (1) Generally do not mirror to themselves.
                        // (2) Ports that are already set as mirrored source to another session cannot be selected.
                        // (3) Only ports of the destination port's module can be selected.
                        // (4) Aggregated ports cannot be selected; LAG ports only if their instance is loaded.
                        if (!ReferenceEquals(port, destPort) && !export && ReferenceEquals(((INetworkElementElementNc)destPort).LoadOwner, 
                            ((INetworkElementElementNc)port).LoadOwner) && !((INCPort)port).IsAggregatedPort)
                        {
                            // A LAG port is added only when its Parent is an IL2Card whose loaded
                            // LAG instances include the port number; otherwise it is dropped.
                            if (((INCPort) port).IsLag)
                            {
                                if (((INetworkElementElementNc) port).Parent is IL2Card card
                                    && card.RetrieveLoadedLagInstances().Contains(((INCPort)port).PortNumber))
                                {
                                    sources.Add(port);
                                }
                            }
                            else
                            {
                                sources.Add(port);
                            }
                        }
                    }

                    // The list is set only when no error was recorded; a failed lookup keeps the
                    // previous list.
                    wizardDataHandler.AvailableSourcePorts = sources.ToAddressList();
                }
            }
        }
    }
}
