
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.MRP;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Wizard step that looks up an already created protocol by the address kept in the wizard data
    /// and copies it back into the wizard data.
    /// </summary>
    internal class RetrieveRingProtectionProtocolStep<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice>
        : RingProtectionBaseWizardStep
            <TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice>
        where TRingProtectionDataHandler : class, IRingProtectionDataHandler
        where TRingProtectionBase : RingProtectionBase
            <TRingProtectionNode, TRingProtectionExternalDevice>
        where TRingProtectionNode : class, MSTP.IRingProtectionNode
        where TRingProtectionExternalDevice : class, IRingProtectionExternalDevice
    {
        #region Public methods

        /// <summary>
        /// Initializes a new instance of the <see cref="RetrieveRingProtectionProtocolStep"/> class.
        /// </summary>
        /// <param name="nc">The network configurator.</param>
        /// <param name="helper">The helper class.</param>
        public RetrieveRingProtectionProtocolStep (
            INetworkConfigurator nc, 
            RingProtectionWizardStepHelper<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice> helper)
            : base (nc, helper)
        {
        }

        /// <summary>
        /// Handles this wizard step.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="cookie">A cookie.</param>
        /// <param name="result">The result of executing the wizard step.</param>
        public override void HandleThisStep(
            TRingProtectionDataHandler wizardDataHandler, 
            Cookie cookie, 
            ref MethodResult result)
        {
            // Try to find the created protocol in the list of ring protection protocols.
            Protocol = Helper.FindProtocol (wizardDataHandler.CreatedProtocol);

            // If this was unsuccessful, then add an error and return.
            if (Protocol == null)
            {
                // The error carries the address that was searched for, so the message can name it.
                result.AddErrorCode (new NCMethodResult (
                    NCErrorCode.elementNotFound,
                    wizardDataHandler.CreatedProtocol));
                // Returning here leaves the wizard data untouched when the protocol is missing.
                return;
            }

            // Serialize the protocol to the wizard data
            Helper.SerializeToWizardData (wizardDataHandler, Protocol);
        }

        #endregion
    }
}
