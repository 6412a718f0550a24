namespace BELROBEX.NetworkConfigurator.PIM
{
    using Common;

    using Interface;

    using Wizard;

    /// <summary>
    /// Class provides PIMWizardStepHandler functionality
    /// </summary>
    public abstract class PIMWizardStepHandler : WizardStepHandler<IPIMDataHandler, IPIM>, IPIMWizardStepHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PIMWizardStepHandler" />
        /// </summary>
        /// <param name="nc">NetworkConfigurator interface</param>
        public PIMWizardStepHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Method to handle this step
        /// </summary>
        /// <param name="wizardDataHandler">An implementation of <see cref="IPIMDataHandler" />.</param>
        /// <param name="cookie">An allocated Cookie or null</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        public abstract override void HandleThisStep(IPIMDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Initializes the PIM instance but does not store it in the database
        /// </summary>
        /// <param name="dataHandler">An implementation of <see cref="IPIMDataHandler" />.</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        /// <returns>Returns the initialized PIM instance.</returns>
        protected virtual IPIM InitializePIM(IPIMDataHandler dataHandler, ref MethodResult result)
        {
            // Replaces any Protocol held by this handler. The constructor reports its outcome
            // through result.
            this.Protocol = new PIM(this.NetworkConfigurator, dataHandler.Name, ref result);

            return this.Protocol;
        }

        /// <summary>
        /// Fills the data in the wizard datahandler from an existing <see cref="IPIM" />.
        /// </summary>
        /// <param name="dataHandler">An implementation of <see cref="IPIMDataHandler" />.</param>
        protected void SerializeProtocolToDataHandler(IPIMDataHandler dataHandler)
        {
            // With no Protocol, the data handler is left untouched.
            if (this.Protocol != null)
            {
                dataHandler.Name = this.Protocol.Name;
                dataHandler.ComponentNumber = this.Protocol.ComponentNumber;
                dataHandler.HoldTime = this.Protocol.HoldTime;
                dataHandler.SelectedInterfaces = this.Protocol.SelectedInterfaces;
                dataHandler.SelectedRvPoints = this.Protocol.SelectedRvPoints;
                dataHandler.SelectedBootstraps = this.Protocol.SelectedBootstraps;
                dataHandler.SelectedVrfs = this.Protocol.SelectedVrfs;

                var loadOwners = this.Protocol.GetAllInvolvedLoadOwners();

                // LoadOwner is set only when the instance spans exactly one load owner. With none
                // or several, it keeps its previous value.
                if (loadOwners.Count == 1)
                {
                    // With exactly one load owner, the first array element is its address.
                    dataHandler.LoadOwner = loadOwners.ToAddressList().ToArray()[0];
                }
            }
        }
    }
}
