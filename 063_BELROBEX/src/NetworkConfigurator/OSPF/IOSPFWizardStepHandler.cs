namespace BELROBEX.NetworkConfigurator.OSPF
{
    using Common;
    using Wizard;

    /// <summary>
    /// Interface for the handler of the OSPF wizard steps.
    /// </summary>
    public interface IOSPFWizardStepHandler
    {
        /// <summary>
        /// Executes Handling routine for the current OSPF wizard step.
        /// </summary>
        /// <param name="wizardDataHandler">Wizard DataHandler.</param>
        /// <param name="cookie">Cookie.</param>
        /// <param name="result">The method result indicating if the step could be successfully executed.</param>
        void HandleThisStep(IOSPFDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);
    }
}
