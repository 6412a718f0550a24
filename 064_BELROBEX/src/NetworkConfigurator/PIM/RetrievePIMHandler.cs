namespace BELROBEX.NetworkConfigurator.PIM
{
    using Wizard;
    using Common;

    using BELROBEX.ConfigurationDatabaseAccess;
    using BELROBEX.NetworkConfigurator.Interface;

    /// <summary>
    /// Class provides RetrievePIMHandler functionality for PIM
    /// </summary>
    public class RetrievePIMHandler : PIMWizardStepHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RetrievePIMHandler" /> class.
        /// </summary>
        /// <param name="nc">NetworkConfigurator interface</param>
        public RetrievePIMHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Method to handle this step
        /// </summary>
        /// <param name="wizardDataHandler">An implementation of <see cref="IPIMDataHandler" />.</param>
        /// <param name="cookie">An allocated Cookie or null</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        public override void HandleThisStep(IPIMDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // A protocol already set on this handler is reused instead of being looked up again.
            if (this.Protocol == null)
            {
                this.Protocol = (IPIM)this.FindElement<PIM>(wizardDataHandler.CreatedProtocol);
            }

            if (this.Protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedProtocol));
                return;
            }

            // Drops any earlier error before the helper calls, which may add their own error codes
            // to this result.
            result = MethodResult.OK;

            // Must come first, because the helpers read SelectedInterfaces, which this fills from
            // the loaded instance.
            this.SerializeProtocolToDataHandler(wizardDataHandler);
            PIMWizardStepHandlerHelper.GetAvailableVRRPReadyVrfsAndNumberOfInterfacesPerVRF(wizardDataHandler, this.NetworkConfigurator);
            // The returned number is discarded and only AvailableComponentNumbers and any error
            // code are used, so ComponentNumber keeps the loaded value.
            PIMWizardStepHandlerHelper.GetNextFreeComponentNumber(wizardDataHandler, this.NetworkConfigurator, ref result);

            wizardDataHandler.CreatedProtocol = base.Protocol.Address;
        }
    }
}
