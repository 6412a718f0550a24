namespace BELROBEX.WizardConnection
{
    using System.Collections.Generic;
    using Common;
    using NetworkConfigurator.Connection.Xtran;
    using NetworkConfigurator;
    using NetworkConfigurator.Interface;
    using NetworkConfigurator.ServiceWizard;
    using NetworkConfigurator.ServiceWizard.DAO;

    /// <summary>
    /// Get the possible neighbor nodes that you can establish a pseudowire with from a specific node
    /// </summary>
    internal class GetPossibleNeigborNodesWizardStep : ConnectionWizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetPossibleNeigborNodesWizardStep" /> class.
        /// </summary>
        /// <param name="nc">The nc.</param>
        public GetPossibleNeigborNodesWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <inheritdoc/>
        /// <summary>
        /// Handles this step.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Labels and the connection are set up first, as the neighbours are read from the LSPs
            // of the created connection.
            AssignDefaultLabelsIfNeeded(wizardDataHandler, cookie, ref result);
            DeserializeDataHandler(wizardDataHandler, true, ref result);

            // Without a protect node the possible neighbours stay unchanged.
            if (result.Success && wizardDataHandler.ProtectNode != null)
            {
                List<INode> otherNodes = new List<INode>();
                INode node = FindElement<INode>(wizardDataHandler.ProtectNode);
                if (node != null)
                {
                    // Each LSP ending at the node contributes its other end, so a neighbour
                    // reached by several LSPs appears more than once.
                    foreach (ILSP lsp in CreatedXtranConnection.LSPs)
                    {
                        if (lsp.SourceNode == node)
                        {
                            otherNodes.Add(lsp.DestinationNode);
                        }
                        else if (lsp.DestinationNode == node)
                        {
                            otherNodes.Add(lsp.SourceNode);
                        }
                    }
                }

                // An unknown protect node yields an empty list, not an error.
                wizardDataHandler.PossibleNeigborNodes = otherNodes.ToAddressList();
            }
        }
    }
}
