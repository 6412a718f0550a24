/*
 * Runs the IP ACL wizard. Constructing it registers the IPACL protocol type with the owner's
 * protocol factory. Each FindHandler call creates a new step handler, chosen by the step stored in
 * the wizard data. CommitChanges is reset to false on every lookup and set to true only when the
 * create or modify step is chosen.
 */
namespace BELROBEX.NetworkConfigurator.Wizard
{
    #region Using Directives

    using BELROBEX.Common;
    using BELROBEX.NetworkConfigurator.AclIpXtran;
    using BELROBEX.NetworkConfigurator.Interface;

    #endregion Using Directives

    public class IpAclWizard : NCWizard<IpAclDataHandler, IPACL>
    {
        #region Public Constructors

        public IpAclWizard(INetworkConfigurator owner) : base(owner)
        {
            // This runs in every constructor call, so each new wizard registers the type again
            // with a new IpAclType.
            owner.ProtocolFactory.RegisterProtocolType(IPACL.ProtocolTypeName, typeof(IPACL), new IpAclType(owner));
        }
        #endregion Public Constructors

        #region Public Properties

        public static string WizardType
        {
            get
            {
                // The class name serves as the wizard type. IpAclDataHandler's parameterless
                // constructor uses it when creating its wizard data.
                return typeof(IpAclWizard).Name;
            }
        }

        #endregion Public Properties
        #region Public Methods

        public override WizardStepHandler<IpAclDataHandler, IPACL> FindHandler(IpAclDataHandler wizardDataHandler)
        {
            this.CommitChanges = false;
            WizardStepHandler<IpAclDataHandler, IPACL> handler = null;

            // Handlers are created fresh on each call and share only the data handler passed in.
            // CreateIpAcl and ModifyIpAcl are the only cases that set CommitChanges.
            switch (wizardDataHandler.WizardStep)
            {
                case IpAclDataHandler.IpAclWizardStep.GetAvailableVlans:
                    handler = new GetAvailableIpAclServices(this.Owner);
                    break;                
                case IpAclDataHandler.IpAclWizardStep.GetDefaultSettings:
                    handler = new GetDefaultIpAclConfigurationStep(this.Owner);
                    break;               
                case IpAclDataHandler.IpAclWizardStep.CreateIpAcl:
                    this.CommitChanges = true;
                    handler = new CreateAclProtocolStep(this.Owner);
                    break;
                case IpAclDataHandler.IpAclWizardStep.ModifyIpAcl:
                    this.CommitChanges = true;
                    handler = new ModifyAclProtocolStep(this.Owner);
                    break;
                case IpAclDataHandler.IpAclWizardStep.RetrieveIpAcl:
                    handler = new RetrieveAclProtocolStep(this.Owner);
                    break;
                case IpAclDataHandler.IpAclWizardStep.CheckLimits:
                    handler = new CheckLimitsStep(this.Owner);
                    break;
            }

            // A step value outside the enum matches no case and leaves handler null.
            return handler;
        }

        public override IpAclDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            return new IpAclDataHandler(wizardData);
        }
        #endregion Public Methods
    }

}
