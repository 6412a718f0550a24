/*
 * Runs a two-step wizard that picks its step handler from the step number stored in the data
 * handler. One step checks a connection, a source and a destination node, and an LSP that links
 * them. The other step lists every LSP on the connection that reaches the destination from the
 * source. Each handler reads addresses from the data handler and resolves them with FindElement.
 * It stops at the first failed check by adding one error code to result, and writes what it finds
 * back into the data handler.
 */
using System.Linq;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.LspPingAndTraceWizard
{
    public class LspPingAndTraceWizard :  PropertyWizard<LspPingAndTraceDataHandler>
    {
        public LspPingAndTraceWizard(INetworkConfigurator owner) : base(owner)
        {
        }

        public override bool ShowAsPropertyWizardInGui
        {
            get { return false; }
        }

        /// <summary>
        /// The class name is also the key that RegisteredTypes uses when it registers this wizard.
        /// </summary>
        public static string WizardType
        {
            get { return typeof(LspPingAndTraceWizard).Name; }
        }

        public override PropertyWizardStepHandler<LspPingAndTraceDataHandler> FindHandler(
            LspPingAndTraceDataHandler wizardDataHandler)
        {
            // Any step value other than the two enum members leaves this null.
            PropertyWizardStepHandler<LspPingAndTraceDataHandler> stepData = null;
            if (wizardDataHandler.WizardStep == LspPingAndTraceDataHandler.LspPingAndTraceWizardStep.CheckNodeSelection)
            {
                stepData = new CheckNodeSelection(Owner);
            }
            else if (wizardDataHandler.WizardStep == LspPingAndTraceDataHandler.LspPingAndTraceWizardStep.GetPossibleLsps)
            {
                stepData = new GetPossibleLsps(Owner);
            }
            return stepData;
        }

        public override LspPingAndTraceDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            return new LspPingAndTraceDataHandler(wizardData);
        }
    }

    public abstract class LspPingAndTraceStepHandlerBase :
        PropertyWizardStepHandler<LspPingAndTraceDataHandler>
    {
        public LspPingAndTraceStepHandlerBase(INetworkConfigurator nc) : base(nc)
        {
        }
    }

    public class CheckNodeSelection : LspPingAndTraceStepHandlerBase
    {
        public CheckNodeSelection(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// The checks run in order: connection, source, destination, distinct nodes, source at the
        /// connection edge, then a linking LSP. The first failure adds its error and returns, and
        /// if every check passes, result is left untouched.
        /// </summary>
        public override void HandleThisStep(LspPingAndTraceDataHandler wizardDataHandler, Cookie cookie,
            ref MethodResult result)
        {
            XtranConnection connection = FindElement<XtranConnection>(wizardDataHandler.Connection);
            if (connection == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionNotFound, wizardDataHandler.Connection));
                return;
            }

            INode sourceNode = FindElement<INode>(wizardDataHandler.SourceNode);
            if (sourceNode == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotFound, wizardDataHandler.SourceNode));
                return;
            }

            INode destinationNode = FindElement<INode>(wizardDataHandler.DestinationNode);
            if (destinationNode == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotFound, wizardDataHandler.DestinationNode));
                return;
            }

            if (destinationNode.Equals(sourceNode))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotLinkNodeToItself, wizardDataHandler.SourceNode, wizardDataHandler.DestinationNode, wizardDataHandler.Connection ));
                return;
            }

            if (!SourceNodeLERcheck(connection, sourceNode))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.sourceNodeIsNotAnLSR, wizardDataHandler.SourceNode, wizardDataHandler.Connection));
                return;
            }

            // A missing LSP is reported with the same error code as identical nodes, so the code
            // alone does not tell the two cases apart.
            if (!CheckLspBetweenNodes(wizardDataHandler, connection, wizardDataHandler.LspId, sourceNode, destinationNode))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotLinkNodeToItself, wizardDataHandler.SourceNode, wizardDataHandler.DestinationNode, wizardDataHandler.Connection));
                return;
            }
        }

        /// <summary>
        /// An LSP matches when the source is one of its edge nodes and the destination is an edge
        /// or switch node. With lspId -1, the first match returns true and writes nothing back.
        /// Otherwise only the LSP with that id matches, and its id, tunnel index and MEG id are
        /// copied into the handler. Example: for LSP 7 with edge nodes A and B, source A,
        /// destination B and lspId 7, the call returns true and stores 7.
        /// </summary>
        private bool CheckLspBetweenNodes(LspPingAndTraceDataHandler wizardDataHandler, XtranConnection connection,  int lspId, INode sourceNode, INode destinationNode)
        {
            // The connection must be an NCConnection, because the cast is needed to reach
            // ConnectionInfo.
            foreach (var lspInfo in ((NCConnection)connection).ConnectionInfo.LSPs)
            {
                if (lspInfo.EdgeNodes.Contains(sourceNode.GetElementAddress()))
                {
                    bool foundSpecifiedLsp = false;
                    if (lspInfo.EdgeNodes.Contains(destinationNode.GetElementAddress()))
                    {
                        foundSpecifiedLsp = true;
                    }
                    else if (lspInfo.SwitchNodes.Contains(destinationNode.GetElementAddress()))
                    {
                        foundSpecifiedLsp = true;
                    }

                    if (foundSpecifiedLsp)
                    {
                        if (lspId == -1) //user has not specified a specific LSP, so any is good
                        {
                            return true;
                        }
                        else //user has specified a specific LSP. If this is that LSP we have a match
                        {
                            if (lspInfo.LspId == lspId)
                            {
                                wizardDataHandler.LspId = lspInfo.LspId;
                                wizardDataHandler.TunnelIndex = lspInfo.TunnelIndex;
                                wizardDataHandler.FullTunnelIdentifier = lspInfo.MegId;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The source passes when its address is among the connection's edge nodes.
        /// </summary>
        private bool SourceNodeLERcheck(XtranConnection connection, INode sourceNode)
        {
            if (((NCConnection)connection).ConnectionInfo.ConnEdgeNodes.Contains(sourceNode.GetElementAddress()))
            {
                return true;
            }
            return false;
        }
    }

    public class GetPossibleLsps : LspPingAndTraceStepHandlerBase
    {
        public GetPossibleLsps(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Resolves the same three elements as the check step but skips the distinct-node, edge and
        /// id checks. It collects every LSP that links source to destination.
        /// </summary>
        public override void HandleThisStep(LspPingAndTraceDataHandler wizardDataHandler, Cookie cookie,
            ref MethodResult result)
        {
            XtranConnection connection = FindElement<XtranConnection>(wizardDataHandler.Connection);
            if (connection == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionNotFound, wizardDataHandler.Connection));
                return;
            }

            INode sourceNode = FindElement<INode>(wizardDataHandler.SourceNode);
            if (sourceNode == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotFound, wizardDataHandler.SourceNode));
                return;
            }

            INode destinationNode = FindElement<INode>(wizardDataHandler.DestinationNode);
            if (destinationNode == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotFound, wizardDataHandler.DestinationNode));
                return;
            }

            List<PossibleLsps> result_possibleLsps = new List<PossibleLsps>();
  
            foreach (var lspInfo in ((NCConnection)connection).ConnectionInfo.LSPs)
            {
                bool foundSpecifiedLsp = false;

                // This step matches on the node's Address, while the check step matches on
                // GetElementAddress().
                if (lspInfo.EdgeNodes.Contains(sourceNode.Address))
                {
                    if (lspInfo.EdgeNodes.Contains(destinationNode.Address))
                    {
                        foundSpecifiedLsp = true;
                    }
                    else if (lspInfo.SwitchNodes.Contains(destinationNode.Address))
                    {
                        foundSpecifiedLsp = true;
                    }
                }

                if (foundSpecifiedLsp)
                {
                    PossibleLsps pLsp = new PossibleLsps();
                    pLsp.LspId = lspInfo.LspId;
                    // Each entry takes its source and destination from the LSP's first two edge
                    // nodes, whatever the selected nodes were, so a matching LSP needs at least
                    // two edge nodes.
                    pLsp.SourceNode = lspInfo.EdgeNodes[0];
                    pLsp.DestinationNode = lspInfo.EdgeNodes[1];
                    result_possibleLsps.Add(pLsp);
                }
            }

            // The stored list is replaced on every run, and becomes empty when no LSP matches.
            wizardDataHandler.PossibleLsps = result_possibleLsps;
        }
    }
}
