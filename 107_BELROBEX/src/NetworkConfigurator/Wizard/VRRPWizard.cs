using BELROBEX.NetworkConfigurator.VRRP;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Interface;
namespace BELROBEX.NetworkConfigurator.Wizard {
    /// <summary>
    /// Create VRRP Wizard
    /// </summary>
    public class VRRPWizard : NCWizard<IVRRPDataHandler, IVRRP> {

        /// <summary>
        /// The VRRP protocol type is registered with the owner's factory each time a wizard is
        /// constructed.
        /// </summary>
        public VRRPWizard(INetworkConfigurator owner) : base(owner) {
            owner.ProtocolFactory.RegisterProtocolType(BELROBEX.NetworkConfigurator.VRRP.VRRP.ProtocolTypeName, typeof(BELROBEX.NetworkConfigurator.VRRP.VRRP), new VRRPType(owner));
        }

        /// <summary>
        /// Gets the name of the wizard.
        /// </summary>
        /// <value>The name of the wizard.</value>
        public static string WizardType { get { return typeof(VRRPWizard).Name; } }
        /// <summary>
        /// Virtual method to find the correct wizard step handler for this wizard.
        /// </summary>
        /// <returns>The find handler.</returns>
        /// <param name="wizardDataHandler">Wizard data handler.</param>
        public override WizardStepHandler<IVRRPDataHandler, IVRRP> FindHandler(
                                                            IVRRPDataHandler wizardDataHandler) {
            // Reset on every lookup, so only the CreateModifyVRRP step leaves CommitChanges true;
            // every other step, and an unknown step, leaves it false.
            this.CommitChanges = false;
            
            // The step number is cast to VRRPWizardStep; a value with no case below returns null
            // instead of a handler.
            switch((VRRPWizardStep)wizardDataHandler.WizardStep) {

                case VRRPWizardStep.InitializeVRRPStep:
                    return new InitializeVRRPHandler(this.Owner);
                // Uses the same handler type as the initialization step.
                case VRRPWizardStep.GetAvailableVRRPIds:
                    return new InitializeVRRPHandler(this.Owner);
                case VRRPWizardStep.CreateModifyVRRP:
                    this.CommitChanges = true;
                    return new CreateModifyVRRPHandler(this.Owner);
                case VRRPWizardStep.RetrieveVRRP:
                    return new RetrieveVRRPHandler(this.Owner);
                case VRRPWizardStep.RetrieveVRRPWithTableIndexes:
                    return new RetrieveVRRPWithTableIndexesHandler(this.Owner);
                case VRRPWizardStep.GetVRRPDetailsList:
                    return new GetVRRPDetailsListHandler(this.Owner);
                case VRRPWizardStep.CheckVRRPName:
                    return new CheckVRRPNameHandler(this.Owner);
                case VRRPWizardStep.CheckValidSetUp:
                    return new CheckValidSetUpHandler(this.Owner);
                case VRRPWizardStep.CheckLimitsForGUI:
                    return new CheckLimitsForGUI(this.Owner);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Instantiates and returns a DataHandler to get and mount wizard data.
        /// </summary>
        /// <param name="wizardData">The wizard data.</param>
        /// <returns>VRRPDataHandler.</returns>
        public override IVRRPDataHandler GetWizardDataHandler(WCFWizardData wizardData) {
            // The handler wraps a new VRRPWizardData built from this data rather than the passed
            // object itself.
            return new VRRPDataHandler(wizardData);
        }

        /// <summary>
        /// Gets the name of the wizard.
        /// </summary>
        /// <value>The name of the wizard.</value>
        public override string WizardName { get { return VRRPWizard.WizardType; } }
    }
}
