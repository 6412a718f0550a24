namespace BELROBEX.NetworkConfigurator.VRFWizard
{
    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;

    /// <summary>
    /// Implements a step in the wizard
    /// Retrieve protocols of service for comparison later.
    /// </summary>
    internal class GetProtocolIPAddressesForServiceWizardStep : VrfInstanceStepHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetProtocolIPAddressesForServiceWizardStep"/> class.
        /// </summary>
        /// <param name="nc">Network configurator.</param>
        public GetProtocolIPAddressesForServiceWizardStep(INetworkConfigurator nc)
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
            // Handlers fill DependentProtocols during Raise, so it is read only afterwards.
            IGetProtocolIPAddressesForService evt = new GetProtocolIPAddressesForService();
            evt.ServiceAddress = wizardDataHandler.SelectedService;
            DomainEvents.Raise(evt);

            // Stored so a later step can compare the service's protocol addresses against this
            // one.
            wizardDataHandler.DependentProtocolsForService = evt.DependentProtocols;
        }
    }
}
