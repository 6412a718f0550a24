namespace BELROBEX.NetworkConfigurator.PIM
{
    using Common;
    using BELROBEX.NetworkConfigurator.Wizard;

    /// <summary>
    /// Interface for PIM Wizard Step Handler
    /// </summary>
    public interface IPIMWizardStepHandler
    {
        /// <summary>
        /// Method to handle this step
        /// </summary>
        /// <param name="wizardDataHandler">An implementation of <see cref="IPIMDataHandler" />.</param>
        /// <param name="cookie">An allocated Cookie or null</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        void HandleThisStep(IPIMDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);
    }
}
