/*
 * Applies the active session to the device. It resolves the element that owns the selected
 * destination port and checks node and retrieval state. It then compares the active session with
 * the retrieved sessions to choose between modifying, disabling or enabling mirroring, and runs
 * the resulting scenario on the node's element manager. When anything after the early checks
 * fails, the local copy of the active session is replaced by the retrieved one, so the wizard's
 * edits fall back to the device state.
 */
using System;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Mirroring.NetworkConfigurator.Mirroring;
using BELROBEX.Mirroring.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Mirroring;
using BELROBEX.NetworkConfigurator.PropertyContainer;

// ReSharper disable once CheckNamespace
namespace BELROBEX.NetworkConfigurator.Wizard
{
    internal class ApplyConfigurationWizardStep : AbstractXtranMirroringWizardStep
    {
        public ApplyConfigurationWizardStep(INetworkConfigurator nc) : base(nc)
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
                // SelectedElement, which the checks and scenario calls below read, is the
                // destination port's load owner, or null if that owner is not an
                // IMirroringElement.
                SelectedElement = ((INetworkElementElementNc) destinationPort).LoadOwner as IMirroringElement;
            }

            CheckNode(ref result);

            // These early returns leave the session lists untouched, whereas a later failure
            // reaches the restore block at the end.
            if (!result.Success)
            {
                return;
            }

            CheckRetrieveDone(wizardDataHandler, ref result);

            if (!result.Success)
            {
                return;
            }

            if (wizardDataHandler.SessionElements.Contains(wizardDataHandler.ActiveSession))
            {
                // Only a session that exists locally is validated; a session found only in the
                // retrieved list is about to be disabled.
                CheckValidSession(wizardDataHandler, ref result);
            }

            if (result.Success)
            {
                MirroringLoadConfiguration loadOld;
                MirroringLoadConfiguration loadNew;
                BELROBEX.Scenario scenario;

                // Retrieved and local gives Modify, retrieved only gives Disable, and local only
                // gives Enable.
                if (wizardDataHandler.RetrievedSessionElements.Contains(wizardDataHandler.ActiveSession))
                {
                    if (wizardDataHandler.SessionElements.Contains(wizardDataHandler.ActiveSession))
                    {
                        loadOld = new MirroringLoadConfiguration(NetworkConfigurator,
                            wizardDataHandler.RetrievedSessionElements.GetSessionLike(wizardDataHandler
                                .ActiveSession));
                        loadNew = new MirroringLoadConfiguration(NetworkConfigurator,
                            wizardDataHandler.SessionElements.GetSessionLike(wizardDataHandler.ActiveSession));
                        scenario = SelectedElement.ModifyMirroring(loadOld, loadNew,
                            wizardDataHandler.ActiveSession.SessionId);
                        AddLogEvent(cookie, LogEventCode.NCModifyPortMirroring, loadNew.DestinationPort?.Address);
                    }
                    else
                    {
                        var rSession = wizardDataHandler.RetrievedSessionElements.GetSessionLike(wizardDataHandler
                            .ActiveSession);
                        // The empty session keeps only id, owner and destination, so its source
                        // port lists are whatever a new SessionObject starts with; disabling goes
                        // from the retrieved state to that state.
                        var omptySession = new SessionObject
                        {
                            SessionId = rSession.SessionId,
                            Owner = rSession.Owner,
                            DestinationPort = rSession.DestinationPort
                        };
                        loadOld = new MirroringLoadConfiguration(NetworkConfigurator, rSession);
                        loadNew = new MirroringLoadConfiguration(NetworkConfigurator, omptySession);
                        scenario = SelectedElement.DisableMirroring(loadOld, loadNew, omptySession.SessionId);
                        AddLogEvent(cookie, LogEventCode.NCDeletePortMirroring, loadOld.DestinationPort?.Address);
                    }
                }
                else
                {
                    var sSession = wizardDataHandler.SessionElements.GetSessionLike(wizardDataHandler.ActiveSession);
                    // For a new session, the old configuration carries only id, owner and
                    // destination, so Enable sees the change from nothing mirrored to the edited
                    // session.
                    var rSession = new SessionObject
                    {
                        SessionId = sSession.SessionId,
                        Owner = sSession.Owner,
                        DestinationPort = sSession.DestinationPort
                    };
                    loadOld = new MirroringLoadConfiguration(NetworkConfigurator, rSession);
                    loadNew = new MirroringLoadConfiguration(NetworkConfigurator, sSession);
                    scenario = SelectedElement.EnableMirroring(loadOld, loadNew, rSession.SessionId);
                    // Unlike the other two cases, this logs the destination address stored in the
                    // session rather than a loaded port's address.
                    AddLogEvent(cookie, LogEventCode.NCCreatePortMirroring, rSession.DestinationPort);
                }

                var destNode = SelectedElement.GetNode();
                // The run uses an admin, trusted cookie instead of the caller's, and its out
                // parameter replaces result, so the check below sees the scenario's outcome.
                destNode.ElementManager.RunScenario(scenario, null, "", "",
                    new Cookie {IsAdmin = true, IsTrusted = true}, out result);
            }

            if (!result.Success)
            {
                // On failure the local session is reset to the retrieved one, or to a new empty
                // SessionObject if the device had none; the local entry is removed first so the
                // list does not hold both.
                var session = wizardDataHandler.RetrievedSessionElements.FindSessionLike(
                    wizardDataHandler.ActiveSession) ?? new SessionObject();
                var loSession =
                    wizardDataHandler.SessionElements.FindSessionLike(wizardDataHandler.ActiveSession);
                if (loSession != null)
                {
                    wizardDataHandler.SessionElements.RemoveReference(loSession);
                }
                wizardDataHandler.SessionElements.Add(session);
            }
        }
    }
}
