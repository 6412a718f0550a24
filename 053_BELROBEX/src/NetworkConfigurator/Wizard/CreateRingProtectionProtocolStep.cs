
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.DomainEvents;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Wizard step that validates the wizard data and, only if that passes, builds the ring
    /// protection protocol, records it as changed and lets the spanning-tree handling take over its
    /// ports.
    /// </summary>
    internal class CreateRingProtectionProtocolStep<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice>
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
        /// Initializes a new instance of the <see cref="CreateRingProtectionProtocolStep"/> class.
        /// </summary>
        /// <param name="nc">The network configurator.</param>
        /// <param name="helper">The helper class.</param>
        public CreateRingProtectionProtocolStep (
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
            // Validity check
            Helper.VerifyRingProtection (wizardDataHandler, ref result);

            // Create a new protocol
            if (result.Success)
            {
                // Cleared before building so that a failed build leaves no stale protocol address
                // from an earlier run.
                wizardDataHandler.CreatedProtocol = null;
                // Runs only when validation succeeded; a failure here can leave Protocol null,
                // which the next block checks.
                Protocol = Helper.DeserializeFromWizardData (wizardDataHandler, ref result);
            }

            // Post create actions
            if (result.Success && Protocol != null)
            {
                // Writes the built protocol back to the wizard data, so later steps see the
                // addresses it was given.
                Helper.SerializeToWizardData (wizardDataHandler, Protocol);
                // Recorded as changed before the post-creation actions, so those actions operate
                // on an element already marked for update.
                AddChangedElement (Protocol);
                // This may add errors to result, but the domain event below is raised regardless
                // of the outcome.
                Protocol.DoPostCreationActions(cookie, ref result);

                // Map ports to protocol if protocol is MSTP ring protect protocol to avoid string multiple ring protect protocols.
                BELROBEX.Common.DomainEvents.Raise (new MSTPHandlePortsUsedByOtherRingProtectionProtocolsDomainEvent (Protocol.InsertedPorts, Protocol.Service, Protocol));
            }
        }

        #endregion
    }
}
