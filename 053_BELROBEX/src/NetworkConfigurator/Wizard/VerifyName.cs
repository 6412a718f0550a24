
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.MRP;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Wizard step that only checks the protocol name; the helper adds any errors to the result.
    /// </summary>
    internal class VerifyName<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice>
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
        /// Initializes a new instance of the <see cref="VerifyName"/> class.
        /// </summary>
        /// <param name="nc">The network configurator.</param>
        /// <param name="helper">The helper class.</param>
        public VerifyName(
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
            // Verify the name
            Helper.CheckName (wizardDataHandler, ref result);
        }

        #endregion
    }
}
