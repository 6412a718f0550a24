/*
 * Connects the voice app default config wizard to the generic NCWizard framework. Constructing it
 * registers the VoiceAppDefaultConfig protocol type with the owner's protocol factory. After that,
 * GetWizardDataHandler wraps incoming wizard data of the matching type in a data handler.
 * FindHandler then maps that handler's numeric step to a new step object and sets CommitChanges to
 * say whether the step's changes are to be committed.
 */
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.VoiceAppDefaultConfig;
using BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard.WizardSteps;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard
{
    public class VoiceAppDefaultConfigWizard : NCWizard<IVoiceAppDefaultConfigWizardDataHandler, IVoiceAppDefaultConfig>
    {
        public VoiceAppDefaultConfigWizard(INetworkConfigurator owner)
            : base(owner)
        {
            // Registration happens once per wizard instance, as a side effect of construction,
            // before any step can be handled.
            owner.ProtocolFactory.RegisterProtocolType(VoiceAppDefaultConfig.VoiceAppDefaultConfig.ProtocolTypeName,
                        typeof(VoiceAppDefaultConfig.VoiceAppDefaultConfig), new VoiceAppDefaultConfigType(owner));
        }

        public override WizardStepHandler<IVoiceAppDefaultConfigWizardDataHandler, IVoiceAppDefaultConfig> FindHandler(IVoiceAppDefaultConfigWizardDataHandler wizardDataHandler)
        {
            // Reset on every call so that a flag left by an earlier set step does not carry over
            // to a get or retrieve step.
            CommitChanges = false;
            // Each call creates a new step object; only the two set steps mark changes for commit.
            switch ((VoiceAppDefaultConfigWizardStep)wizardDataHandler.WizardStep)
            {
                case VoiceAppDefaultConfigWizardStep.SetVoiceAppDefaultConfigProperty:
                    CommitChanges = true;
                    return new SetVoiceAppDefaultConfigPropertyWizardStep(Owner);
                case VoiceAppDefaultConfigWizardStep.SetAllVoiceAppDefaultConfigProperty:
                    CommitChanges = true;
                    return new SetAllVoiceAppDefaultConfigPropertyWizardStep(Owner);
                case VoiceAppDefaultConfigWizardStep.GetVoiceAppDefaultConfigProperty:
                    return new GetVoiceAppDefaultConfigPropertyWizardStep(Owner);
                case VoiceAppDefaultConfigWizardStep.GetAllAvailableProperties:
                    return new GetAllAvailablePropertiesVoiceAppDefaultConfigWizardStep(Owner);
                case VoiceAppDefaultConfigWizardStep.RetrieveVoiceAppDefaultConfig:
                    return new RetrieveVoiceAppDefaultConfigWizardStep(Owner);
                default:
                    // A step value with no case yields null, so callers must handle a missing step
                    // handler.
                    return null;
            }
        }
        public static string WizardType
        {
            get
            {
                // Gives the class name, the same text on every call.
                return typeof (VoiceAppDefaultConfigWizard).Name;
            }
        }
        public override IVoiceAppDefaultConfigWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // Any other wizard data type yields null rather than a handler.
            if (!(wizardData is VoiceAppDefaultConfigWizardData))
            {
                return null;
            }
            return new VoiceAppDefaultConfigWizardDataHandler(wizardData as VoiceAppDefaultConfigWizardData);
        }

    }
}
