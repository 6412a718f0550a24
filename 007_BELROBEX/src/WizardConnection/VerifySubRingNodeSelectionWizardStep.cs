namespace BELROBEX.WizardConnection
{
    using Common;
    using NetworkConfigurator;
    using NetworkConfigurator.Connection.Xtran;
    using NetworkConfigurator.Interface;
    using NetworkConfigurator.ServiceWizard;
    using NetworkConfigurator.ServiceWizard.DAO;
    using System.Collections.Generic;

    /// <summary>
    /// Verifies that the nodes selected for a new sub-ring will not make this sub-ring responsible to establish LSPs trough a node
    /// that is used in a another sub-ring of the logical ring. 
    /// </summary>
    internal class VerifySubRingNodeSelectionWizardStep : ConnectionWizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VerifySubRingNodeSelectionWizardStep" /> class.
        /// </summary>
        /// <param name="nc">The nc.</param>
        public VerifySubRingNodeSelectionWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <inheritdoc />
        /// <summary>
        /// Handles this step.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result.</param>
        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Unresolved node addresses are reported through the result by the lookup.
            List<INode> nodes = FindElements<INode>(wizardDataHandler.SelectedNodes, ref result);

            var verifier = new SubRingConnectionVerifier();
            // Looked up as the concrete RingXtranConnection type, so a master ring of another
            // implementation is not found here.
            IRingXtranConnection logicalRing = this.NetworkConfigurator.FindElement<RingXtranConnection>(wizardDataHandler.MasterRing);
            verifier.VerifyNodeSelection(nodes, logicalRing, ref result);
        }
    }
}
