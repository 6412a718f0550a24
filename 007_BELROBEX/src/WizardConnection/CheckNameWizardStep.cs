/*
 * Reuses the connection the wizard already points at, or creates a new one from the wizard's name
 * and topology, then checks that no other connection already holds the tunnel address built from
 * that name. The only output is an error code added to the shared result; the wizard data is not
 * changed.
 */
namespace BELROBEX.WizardConnection
{
    using Common;
    using NetworkConfigurator;
    using NetworkConfigurator.Connection.Xtran;
    using NetworkConfigurator.Interface;
    using NetworkConfigurator.ServiceWizard;

    /// <summary>
    /// Checks the name of the connection
    /// </summary>
    internal class CheckNameWizardStep : ConnectionWizardStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckNameWizardStep" /> class.
        /// </summary>
        /// <param name="nc">The nc.</param>
        public CheckNameWizardStep(INetworkConfigurator nc)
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
            // SelectedTopology is stored as an integer and cast to the enum here; it is only used
            // if a new connection has to be created below.
            NCDefinitions.TopologyTypes topologyType = (NCDefinitions.TopologyTypes)wizardDataHandler.SelectedTopology;
            IXtranConnection xtranConnection = null;

            // The lookup is only tried when the wizard already holds an address; with no address,
            // or one that does not resolve, the code falls through to creating a connection.
            if (wizardDataHandler.XTRANConnection != null)
            {
                xtranConnection = this.FindElement<IXtranConnection>(wizardDataHandler.XTRANConnection);
            }

            if (xtranConnection == null)
            {
                xtranConnection = XtranConnection.CreateConnection(this.NetworkConfigurator, wizardDataHandler.ConnectionName, topologyType, ref result);
            }

            // CreateConnection reports failure through result, so the name check is skipped once
            // anything earlier has failed.
            if (result.Success && xtranConnection != null)
            {
                var address = Address.CreateExternalLanAddress(AddressSubtypes.TUNNEL, wizardDataHandler.ConnectionName);
                var sameName = this.FindElement<IXtranConnection>(address);
                // A connection found under the same address counts as a clash only if it is a
                // different object, so re-running the step on the connection being edited does not
                // report its own name as taken.
                if (sameName != null && !ReferenceEquals(sameName, xtranConnection))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.connectionAlreadyExists, address));
                }
            }
        }
    }
}
