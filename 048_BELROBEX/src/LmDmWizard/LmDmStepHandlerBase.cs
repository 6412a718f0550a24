/*
 * Shared logic of the LM/DM step handlers. CreateLmDmDataFromWizardData resolves the wizard
 * addresses to elements and picks the pseudowire. CheckNodeState appends errors to the caller's
 * result. Stop removes the MEPs from the source node, then from the destination node, and clears
 * the global running-measurement marker on success. StartStepHandler calls Stop on a previous
 * measurement before starting a new one.
 */
using System;
using BELROBEX.Common;
using BELROBEX.ElementManager;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.UserFeedback;
using INode = BELROBEX.NetworkConfigurator.INode;

namespace BELROBEX.LmDmWizard
{
    public abstract class LmDmStepHandlerBase : PropertyWizardStepHandler<LmDmDataHandler>
    {
        #region Constructor

        public LmDmStepHandlerBase(INetworkConfigurator nc)
            : base(nc)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The source node gives MEP 1 and the destination node MEP 2, both from their node IDs.
        /// One pseudowire ID fills both ends. FindPseudowire must find a pseudowire, since its
        /// PseudowireID is read directly.
        /// </summary>
        public LmDmData CreateLmDmDataFromWizardData(LmDmDataHandler wizardDataHandler)
        {
            var service = FindElement<IService>(wizardDataHandler.Service);
            var sourceNode = FindElement<INode>(wizardDataHandler.SourceNode);
            var destinationNode = FindElement<INode>(wizardDataHandler.DestinationNode);
            var pseudowire = FindPseudowire(service, wizardDataHandler.LspId);
            var lmdmdata = new LmDmData
                               {
                                   MepId1 = (uint)sourceNode.NodeId,
                                   MepId2 = (uint)destinationNode.NodeId,
                                   SourceNodePseudowireId = pseudowire.PseudowireID,
                                   DestinationNodePseudowireId = pseudowire.PseudowireID,
                                   Priority = wizardDataHandler.VlanPriority,
                                   Interval = wizardDataHandler.Interval,
                                   MaximumTime = (uint)wizardDataHandler.MaximumTime,
                                   NumberOfMessages = wizardDataHandler.NumberOfMessages,
                               };
            return lmdmdata;
        }

        /// <summary>
        /// Adds at most one error, checking in order: offline gives NodeLocked, not reachable gives
        /// nodeNeedsToBeLoaded, and only a reachable, online node has its timestamps compared.
        /// Callers decide which codes are fatal.
        /// </summary>
        public void CheckNodeState(INode node, ref MethodResult result)
        {
            if (node.LineState == LineState.Values.Offline)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.NodeLocked, node.Address));
                return;
            }
            if (node.ConnectionState != ConnectionState.Values.Reachable)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNeedsToBeLoaded, node.Address));
                return;
            }
            // A separate result keeps the timestamp lookup errors out of the caller's result; any
            // failure there is reported as a timestamp mismatch instead.
            var temp = new MethodResult();
            var expectedTimeStamp = node.LoadHelpers[0].GetExpectedTimestamp(ref temp);
            var measuredTimeStamp = node.LoadHelpers[0].GetMeasuredTimestamp(ref temp);
            // Example: expected and measured both Guid.Empty are equal, but this still counts as a
            // mismatch, because an empty measured timestamp is rejected on its own.
            if (!temp.Success || !measuredTimeStamp.Equals(expectedTimeStamp) || measuredTimeStamp.Equals(Guid.Empty))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.timestampMismatchClearNodeFirst, node.Address));
            }
        }

        public void Stop(LmDmDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {

            //Find Data
            var sourceNode = FindElement<INode>(wizardDataHandler.SourceNode);
            var destinationNode = FindElement<INode>(wizardDataHandler.DestinationNode);

            //Node state checks
            CheckNodeState(sourceNode, ref result);
            CheckNodeState(destinationNode, ref result);
            // Only NodeLocked ends the stop; other state errors are cleared, so MEP deletion is
            // still attempted.
            if (result.Contains(ErrorCode.ErrorDomain.NetworkConfiguration, (int)NCErrorCode.NodeLocked))
            {
                return;
            }
            result.Clear();

            //Prepare Lmdmdata
            var lmdmdata = CreateLmDmDataFromWizardData(wizardDataHandler);
            var feedbackData = new FeedbackData();
            cookie.IsTrusted = true;

            //delete source node meps
            lmdmdata.MepId1IsSource = true;
            var scenario = DeleteMepsForNode(lmdmdata, sourceNode);
            // Each run has its own result, so a failed source deletion doesn't stop the
            // destination deletion, and a source failure is still reported afterwards.
            MethodResult sourceResult;
            sourceNode.ElementManager.RunScenario(scenario, feedbackData, "", "", cookie, out sourceResult);

            //delete destination node meps
            lmdmdata.MepId1IsSource = false;
            scenario = DeleteMepsForNode(lmdmdata, destinationNode);
            destinationNode.ElementManager.RunScenario(scenario, feedbackData, "", "", cookie, out result);
            if (result.Success && !sourceResult.Success)
            {
                result = sourceResult;
            }

            //Accept stopping measurement
            if (result.Success)
            {
                // Clearing the marker lets the next start skip stopping this measurement. After a
                // failed stop the marker stays set, so the next start tries to stop it again.
                BELROBEX.NetworkConfigurator.NetworkConfigurator.LmDmRunning = null;
            }
        }

        private Scenario DeleteMepsForNode(LmDmData lmdmData, INode node)
        {
            var scenario = new Scenario(node.GetElementAddress(), false);
            var csm = node.CSM;
            if (csm != null)
            {
                // The flag is written into the shared lmdmData before each node's delete scenario
                // is built, so it reflects the node being processed.
                lmdmData.ErpsPresent = NodeHasConfiguredRapsService(node);
                scenario.Combine(csm.DeleteLmDmMeps(lmdmData));
            }
            return scenario;
        }

        private bool NodeHasConfiguredRapsService(INode node)
        {
            bool found = false;
            // Stops at the first RAPS service that lists this node among the nodes it loads.
            foreach (var service in NetworkConfigurator.GetElements<ServiceRaps>())
            {
                if (service.GetInvolvedNodesToLoad().Contains(node))
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Scans every LSP of every Xtran connection without stopping at a match, so if several
        /// LSPs share the ID the last one wins; returns null when none matches.
        /// </summary>
        private IPseudoWire FindPseudowire(IService service, int lspId)
        {
            IPseudoWire pseudowire = null;
            foreach (var connection in service.ConnectionList)
            {
                var xtranConnection = connection as IXtranConnection;
                if (xtranConnection != null)
                {
                    foreach (var ilsp in xtranConnection.LSPs)
                    {
                        if (ilsp.DatabaseId == lspId)
                        {
                            pseudowire = ilsp.FindPseudowireForService(service);
                        }
                    }
                }
            }
            return pseudowire;
        }

        #endregion
    }
}
