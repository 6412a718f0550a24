/*
 * Loads the IP ACL named by CreatedProtocol and writes its settings into the wizard data. When no
 * such element exists, an elementNotFound error carrying that address is added, and the wizard
 * data is left as it was.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    #region Using Directives

    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.Interface;

    #endregion Using Directives

    internal class RetrieveAclProtocolStep : IpAclXtranWizardStep
    {
        #region Public Constructors

        public RetrieveAclProtocolStep(INetworkConfigurator owner)
            : base(owner)
        {
        }
        #endregion Public Constructors

            #region Methods
        public override void HandleThisStep(
            IpAclDataHandler wizardDataHandler,
            Cookie cookie,
            ref MethodResult result)
        {
            this.Protocol = this.FindElement<BELROBEX.NetworkConfigurator.AclIpXtran.IPACL>(
                wizardDataHandler.CreatedProtocol);
            if (this.Protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedProtocol));
                return;
            }

            SerializeToWizardData(wizardDataHandler);
        }
        #endregion Methods
    }
}
