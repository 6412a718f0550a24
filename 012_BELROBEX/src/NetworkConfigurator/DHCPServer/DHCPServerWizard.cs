using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Wizard;


namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    /// <summary>
    /// Class used to configure a DHCP Server
    /// </summary>
    public class DHCPServerWizard : NCWizard<IDHCPServerDataHandler, IDHCPServer>
    {
        /// <summary>
        /// Create a new instance of the DHCP Server Wizard
        /// </summary>
        public DHCPServerWizard(INetworkConfigurator owner)
            : base(owner)
        {
            // Registering here makes the DHCPServer protocol type known to the factory as soon as
            // the wizard exists, before any step creates a server.
            owner.ProtocolFactory.RegisterProtocolType(DHCPServer.ProtocolTypeName, 
                typeof(DHCPServer),
                new DHCPServerType(owner));
        }

        /// <summary>
        /// Get the type name of the wizard.
        /// </summary>
        public static string WizardType { get { return typeof(DHCPServerWizard).Name; } }

        /// <summary>
        /// Get the correct handler for a given DHCPServerWizardDataHandler
        /// </summary>
        public override WizardStepHandler<IDHCPServerDataHandler, IDHCPServer> FindHandler(IDHCPServerDataHandler wizardDataHandler)
        {
            // Only the create/modify step commits changes
            CommitChanges = false; 
            // A step value outside the enum reaches the default branch, and no handler is
            // returned.
            switch (wizardDataHandler.WizardStep)
            {
                case DHCPServerWizardStep.InitializeDHCPServer:
                    return new InitializeDHCPServerHandler(Owner);
                case DHCPServerWizardStep.ValidateName:
                    return new ValidateDHCPServerHandler(Owner);
                case DHCPServerWizardStep.CreateModifyDHCPServer:
                    CommitChanges = true;
                    return new CreateModifyDHCPServerHandler(Owner);
                case DHCPServerWizardStep.RetrieveDHCPServer:                    
                    return new RetrieveDHCPServerHandler(Owner);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Factory method to return a DHCPServerDataHandler for the given wizard data
        /// </summary>
        public override IDHCPServerDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // DHCPServerDataHandler expects this data to be a DHCPServerWizardData; with any other
            // type its DHCP properties fail.
            return new DHCPServerDataHandler(wizardData);
        }

        /// <summary>
        /// Gets the name of the wizard
        /// </summary>
        public override string WizardName { get { return WizardType; } }
    }
}
