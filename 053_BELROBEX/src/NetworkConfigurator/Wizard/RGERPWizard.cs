/*
 * Wizard for the RGERP ring protection protocol. The constructor registers the protocol type with
 * the owner's factory, and FindHandler maps each wizard step named in the data handler to an
 * RGERP-specific step handler. GetWizardDataHandler wraps incoming wizard data in an
 * RGERPDataHandler. The CommitChanges flag is reset on every lookup and raised only for the create
 * and modify steps.
 */
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public class RGERPWizard : NCWizard<RGERPDataHandler, RGERP>
    {
        #region Constructors

        public RGERPWizard(INetworkConfigurator owner)
            : base(owner)
        {
            // Registration happens once per wizard instance under the key "RGERP", the same type
            // name that CheckRingId uses to build protocol addresses.
            owner.ProtocolFactory.RegisterProtocolType("RGERP", typeof(RGERP), new RGERPType(owner));
        }

        #endregion

        #region Properties
        public static string WizardType
        {
            get { return "RGERPWizard"; }
        }

        #endregion

        #region INCWizard members

        public override WizardStepHandler<RGERPDataHandler, RGERP> FindHandler(RGERPDataHandler wizardDataHandler)
        {
            // Reset first so that a commit flag left by an earlier create or modify step does not
            // carry over to a read-only step.
            CommitChanges = false;
            WizardStepHandler<RGERPDataHandler, RGERP> handler = null;
            switch (wizardDataHandler.WizardStep)
            {
                case RingProtectionWizardStep.GetAvailableServices:
                    handler = new GetAvailableRingProtectionServicesRGERP(Owner);
                    break;
                case RingProtectionWizardStep.VerifyRingProtection:
                    handler = new VerifyRingProtectionProtocolStepRGERP(Owner);
                    break;
                case RingProtectionWizardStep.GetAvailablePortCombinations:
                    handler = new GetAvailablePortCombinationsProtocolStepRGERP(Owner);
                    break;
                case RingProtectionWizardStep.CreateRingProtection:
                    CommitChanges = true;
                    handler = new CreateRingProtectionProtocolStepRGERP(Owner);
                    break;
                case RingProtectionWizardStep.RetrieveRingProtection:
                    handler = new RetrieveRingProtectionProtocolStepRGERP(Owner);
                    break;
                case RingProtectionWizardStep.ModifyRingProtection:
                    CommitChanges = true;
                    handler = new ModifyRGERPProtocolStep(Owner);
                    break;
                case RingProtectionWizardStep.VerifyName:
                    handler = new VerifyNameRGERP(Owner);
                    break;
                case RingProtectionWizardStep.VerifyServices:
                    handler = new VerifyServicesRGERP(Owner);
                    break;
                case RingProtectionWizardStep.GetNodesOfInterest:
                    handler = new GetNodesOfInterestRGERP(Owner);
                    break;
                case RingProtectionWizardStep.VerifyProtocolsOnPort:
                    handler = new VerifyProtocolsOnPortRGERP(Owner);
                    break;
                case RingProtectionWizardStep.VerifyVlanId:
                    handler = new VerifyVlanIdRGERP(Owner);
                    break;
                case RingProtectionWizardStep.VerifyRingId:
                    // Unlike the other handlers, this class has no RGERP suffix; it runs only the
                    // ring ID check.
                    handler = new VerifyRingId(Owner);
                    break;
            }
            // Steps not listed in the switch yield null, and CommitChanges stays false for them.
            return handler;
        }

        public override RGERPDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // The as-cast turns wizard data of any other type into null, and that null is what the
            // RGERPDataHandler constructor receives.
            return new RGERPDataHandler((wizardData as RGERPWizardData));
        }

        #endregion
    }
}
