namespace BELROBEX.NetworkConfigurator.OSPF
{
    using Common;
    using Wizard;

    /// <summary>
    /// Interface for the Handler of the InitializeOSPF Step.
    /// </summary>
    public interface IInitializeOSPFHandler
    {
        /// <summary>
        /// Executes Handling routine for the InitializeOSPF Step.
        /// </summary>
        /// <param name="wizardDataHandler">Wizard DataHandler.</param>
        /// <param name="cookie">Cookie.</param>
        /// <param name="result">The method result indicating if the step could be successfully executed.</param>
        void HandleThisStep(IOSPFDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);
    }
}
