/*
 * Creates an IP ACL from the wizard data, but only after rule limits pass on every affected
 * device. CheckLimitsStep writes into the same result, so any limit error stops the step before
 * DeserializeFromWizardData runs. On success the new protocol is written back into the wizard
 * data, recorded as a changed element, and given its post-creation actions.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    #region Using Directives

    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;

    #endregion Using Directives

    internal class CreateAclProtocolStep : IpAclXtranWizardStep
    {
        #region Public Constructors

        public CreateAclProtocolStep(INetworkConfigurator owner)
            : base(owner)
        {
        }
        #endregion Public Constructors
        public override void HandleThisStep(
            IpAclDataHandler wizardDataHandler,
            Cookie cookie,
            ref MethodResult result)
        {
            CheckLimitsStep step = new CheckLimitsStep(this.NetworkConfigurator);

            // Limits are checked after CreatedProtocol is cleared, so a list it still names, which
            // stays on the device, is counted.
            var previousProtocol = wizardDataHandler.CreatedProtocol;
            wizardDataHandler.CreatedProtocol = null;
            step.HandleThisStep(wizardDataHandler, new Cookie(), ref result);
            if (!result.Success)
            {
                // The saved address is put back on failure, so the wizard data still names the
                // list it named before this step.
                wizardDataHandler.CreatedProtocol = previousProtocol;
                return;
            }

            wizardDataHandler.CreatedProtocol = null;

            this.DeserializeFromWizardData(wizardDataHandler, true, ref result);

            if (result.Success 
                && (this.Protocol != null))
            {
                this.SerializeToWizardData(wizardDataHandler);

                this.AddChangedElement(this.Protocol);
                this.Protocol.DoPostCreationActions(cookie, ref result);
            }
        }
    }
}
