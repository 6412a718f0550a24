/*
 * Applies the wizard data to an existing IP ACL. The protocol is first obtained through
 * DeserializeFromWizardData. Rule limits are then checked while CreatedProtocol is still set, so
 * the edited list is counted only through its new port rules. Any error stops the step before
 * anything is written back, marked as changed, or given post-modification actions.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    #region Using Directives

    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;

    #endregion Using Directives

    public class ModifyAclProtocolStep : IpAclXtranWizardStep
    {
        #region Public Constructors

        public ModifyAclProtocolStep(INetworkConfigurator owner)
            : base(owner)
        {
        }
        #endregion Public Constructors
        #region Methods
        public override void HandleThisStep(IpAclDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            this.DeserializeFromWizardData(wizardDataHandler, true, ref result);

            if ((result.Success) && (this.Protocol != null))
            {
                CheckLimitsStep step = new CheckLimitsStep(this.NetworkConfigurator);

                step.HandleThisStep(wizardDataHandler, new Cookie(), ref result);
                if (!result.Success)
                {
                    return;
                }

                this.SerializeToWizardData(wizardDataHandler);
                this.AddChangedElement(this.Protocol);
                this.Protocol.DoPostModificationActions(cookie, ref result);
            }
        }
        #endregion Methods
    }
}
