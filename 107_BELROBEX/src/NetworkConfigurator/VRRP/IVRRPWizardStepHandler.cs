using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.VRRP
{
    /// <summary>
    /// Handler for a wizard step
    /// </summary>
    public interface IVRRPWizardStepHandler
    {
        /// <summary>
        /// Gets the protocol being created
        /// </summary>
        IVRRP Protocol
        {
            // The protocol that was created or loaded by the last call to HandleThisStep. It can
            // be null if the lookup failed.
            get;
        }

        /// <summary>
        /// Handles the wizard step: change internal state and generate scenarios if necessary
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler</param>
        /// <param name="cookie">The cookie for any possile callbacks</param>
        /// <param name="result">The method result</param>
        void HandleThisStep(
            IVRRPDataHandler wizardDataHandler,
            Cookie cookie,
            ref MethodResult result);
    }
}
