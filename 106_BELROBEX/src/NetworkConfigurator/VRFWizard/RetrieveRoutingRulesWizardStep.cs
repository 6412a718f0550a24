namespace BELROBEX.NetworkConfigurator.VRFWizard
{
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.VRF;

    /// <summary>
    /// Implements a step in the wizard
    /// Retrieves the routing table of the VRF instance from its load owner.
    /// </summary>
    internal class RetrieveRoutingRulesWizardStep : VrfInstanceStepHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RetrieveRoutingRulesWizardStep"/> class.
        /// </summary>
        /// <param name="nc">Network configurator.</param>
        public RetrieveRoutingRulesWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Handle the wizard step.
        /// </summary>
        /// <param name="wizardDataHandler">Handles all data relevant to an VRF instance</param>
        /// <param name="cookie">Use the cookie for events.</param>
        /// <param name="result">Contains information about the check.</param>
        public override void HandleThisStep(IVrfDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Retrieve the instance
            IVirtualRouter instance = this.FindElement<IVirtualRouter>(wizardDataHandler.CreatedVRFInstance);

            // Null when no virtual router exists at the created-instance address.
            if (instance == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound));
                return;
            }

            IVRFEnabledElement loadOwner = instance.LoadOwner;

            // retrieve the routing table
            if (loadOwner != null)
            {
                // Reads from the card that loads the instance, using its VRF id; errors are added
                // to result, and whatever the call returns is stored even when it fails.
                var routingRules = loadOwner.RetrieveRoutingTable(instance.VRFId, ref result);
                wizardDataHandler.RetrievedRoutingRules = routingRules;
            }
            else
            {
                // An instance without a load owner reports the same error as a missing instance.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound));
            }
        }
    }
}
