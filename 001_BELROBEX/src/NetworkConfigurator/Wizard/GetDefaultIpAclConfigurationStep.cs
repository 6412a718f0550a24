/*
 * Prepares the wizard data for a new IP ACL. It clears CreatedProtocol, makes sure
 * PortConfiguration is a list, then builds the settings from the wizard data. The result is
 * written back only if that build succeeded.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    #region Using Directives

    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.AclIpXtran;
    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Service;
    using BELROBEX.NetworkConfigurator.Wizard.DAO;
    using System.Collections.Generic;

    #endregion Using Directives

    internal class GetDefaultIpAclConfigurationStep : IpAclXtranWizardStep
    {
        #region Public Constructors

        public GetDefaultIpAclConfigurationStep(INetworkConfigurator owner)
            : base(owner)
        {
        }
        #endregion Public Constructors

        #region Public Methods

        public override void HandleThisStep(IpAclDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            wizardDataHandler.CreatedProtocol = null;
            // A null list is replaced with an empty one. An existing list keeps the ports already
            // configured in it.
            wizardDataHandler.PortConfiguration = wizardDataHandler.PortConfiguration ?? new List<IpAclPort>();

            this.DeserializeFromWizardData(wizardDataHandler, false, ref result);

            if (result.Success)
            {
                this.SerializeToWizardData(wizardDataHandler);
            }
        }
        #endregion Public Methods
    }
}
