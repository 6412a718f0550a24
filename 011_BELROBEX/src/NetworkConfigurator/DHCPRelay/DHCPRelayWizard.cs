/*
 * Sends each DHCP relay wizard request to a step handler chosen by the data handler's WizardStep.
 * Only the create/modify step is marked as one whose changes are committed. Building the wizard
 * also registers the DHCP relay protocol type with the owner's protocol factory.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    /// <summary>
    /// DHCPRelayWizard
    /// </summary>
    public class DHCPRelayWizard : NCWizard<IDHCPRelayDataHandler, IDHCPRelay>
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DHCPRelayWizard(INetworkConfigurator owner)
            : base(owner)
        {
            owner.ProtocolFactory.RegisterProtocolType(DHCPRelay.ProtocolTypeName, typeof (DHCPRelay),
                                                       new DHCPRelayType(owner));
        }

        #endregion

        public static string WizardType
        {
            // Yields the class's own name, "DHCPRelayWizard", which also serves as WizardName and
            // as the default wizard type of DHCPRelayWizardData.
            get { return typeof (DHCPRelayWizard).Name; }
        }

        public override WizardStepHandler<IDHCPRelayDataHandler, IDHCPRelay> FindHandler(
                                                              IDHCPRelayDataHandler wizardDataHandler)
        {
            // Reset on every lookup, so a flag set by an earlier create/modify request does not
            // carry over to other steps.
            CommitChanges = false;

            switch (wizardDataHandler.WizardStep)
            {
                // Both initialization steps share one handler, which branches on WizardStep
                // itself.
                case DHCPRelayWizardStep.InitializeDHCPRelay:
                    return new InitializeDHCPRelayHandler(Owner);
                case DHCPRelayWizardStep.InitializeVirtualRouter:
                    return new InitializeDHCPRelayHandler(Owner);
                case DHCPRelayWizardStep.ValidateName:
                    return new ValidateDHCPRelayHandler(Owner);
                case DHCPRelayWizardStep.CreateModifyDHCPRelay:
                    CommitChanges = true;
                    return new CreateModifyDHCPRelayHandler(Owner);
                case DHCPRelayWizardStep.RetrieveDHCPRelay:
                    return new RetrieveDHCPRelayHandler(Owner);
                default:
                    break;
            }

            // Steps not matched above get no handler.
            return null;
        }

        public override IDHCPRelayDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            return new DHCPRelayDataHandler(wizardData);
        }

        public override string WizardName
        {
            get { return WizardType; }
        }
    }
}
