/*
 * Handles the choice of a destination port. It sets SelectedElement to the port's load owner,
 * fills missing node and destination lists by running those steps, and checks the port's node and
 * the port itself against them. A session that already uses the port as destination, retrieved or
 * local, becomes active; otherwise a new session with the lowest free id is added to the local
 * list. Finally, the source port list is computed if it is still empty.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Mirroring.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Mirroring;

// ReSharper disable once CheckNamespace

namespace BELROBEX.NetworkConfigurator.Wizard
{
    internal class SelectedDestinationPort : AbstractXtranMirroringWizardStep
    {
        public SelectedDestinationPort(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(
            IPortMirroringDataHandler wizardDataHandler,
            Cookie cookie,
            ref MethodResult result)
        {
            var destinationPort = FindElement<IMirroringPort>(wizardDataHandler.SelectedDestinationPort);

            if (destinationPort == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound,
                    wizardDataHandler.SelectedDestinationPort));
            }
            else
            {
                SelectedElement = ((INetworkElementElementNc) destinationPort).LoadOwner as IMirroringElement;
            }
            var found = false;

            // Failures here are recorded but do not stop the step; the later parts check
            // result.Success.
            CheckNode(ref result);
            CheckRetrieveDone(wizardDataHandler, ref result);

            // Lists are filled only when empty, so lists from earlier calls are reused as they
            // are.
            if (wizardDataHandler.AvailableNodes.Count == 0)
            {
                new RetrieveAvaliableNodesStep(NetworkConfigurator).HandleThisStep(wizardDataHandler, cookie,
                    ref result);
            }

            if (!wizardDataHandler.AvailableNodes.Contains(wizardDataHandler.SelectedDestinationPort.NodeAddress))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalMirroringDestinationPort));
            }

            if (wizardDataHandler.AvailableDestinationPorts.Count == 0)
            {
                new RetrieveAvailableDestinationPorts(NetworkConfigurator).HandleThisStep(wizardDataHandler, cookie,
                    ref result);
            }

            if (result.Success && wizardDataHandler.GetAvailableDestinationPorts() != null)
            {
                // Retrieved sessions come first, so a retrieved session wins over a local one with
                // the same destination.
                var sessions = wizardDataHandler.RetrievedSessionElements
                    .Concat(wizardDataHandler.SessionElements).ToList();
                foreach (var session in sessions)
                {
                    // A retrieved or already created session that uses this port as destination
                    // becomes the active one and no new session is made.
                    if (object.Equals(session.DestinationPort, destinationPort.Address))
                    {
                        wizardDataHandler.ActiveSession = session;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    if (!wizardDataHandler.AvailableDestinationPorts.Contains(wizardDataHandler
                        .SelectedDestinationPort))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalMirroringDestinationPort));
                    }
                    int newSessionID;

                    // With no sessions at all the id is 1, set directly without consulting
                    // MaxSessionId. Otherwise only ids of sessions owned by SelectedElement count;
                    // for example, owned ids {1, 3} give 2.
                    if (sessions.Count == 0)
                    {
                        newSessionID = 1;
                    }
                    else
                    {
                        newSessionID = SelectedElement.GetLowestAvailableSessionId(sessions, ref result);
                    }
                    // This is also false when the port was not in the available list or no id was
                    // free, so no session is created in those cases.
                    if (result.Success)
                    {
                        var session = new SessionObject {SessionId = newSessionID, Owner = SelectedElement.Address
                            , DestinationPort = destinationPort.Address};
                        wizardDataHandler.SessionElements.Add(session);
                        wizardDataHandler.ActiveSession = session;
                    }
                }
            }

            // A non-empty source list from an earlier call is kept; the list is computed here only
            // when it is empty.
            if (!result.Success || wizardDataHandler.AvailableSourcePorts.Count != 0)
            {
                return;
            }

            new RetrieveAvailableSourcePorts(NetworkConfigurator).HandleThisStep(wizardDataHandler, cookie,
                ref result);
        }
    }
}
