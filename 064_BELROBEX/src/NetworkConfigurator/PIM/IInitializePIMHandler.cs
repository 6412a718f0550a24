namespace BELROBEX.NetworkConfigurator.PIM
{
    using Common;
    using Wizard;

    /// <summary>
    /// This interface defines the InitializePIM CreateMethodHandler
    /// </summary>
    public interface IInitializePIMHandler
    {
        /// <summary>
        /// Method to handle this Method
        /// </summary>
        /// <param name="wizardDataHandler">An implementation of <see cref="IPIMDataHandler" />.</param>
        /// <param name="cookie">An allocated Cookie or null</param>
        /// <param name="result">An empty result object to store the status of this function call.</param>
        void HandleThisStep(IPIMDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);
    }
}
