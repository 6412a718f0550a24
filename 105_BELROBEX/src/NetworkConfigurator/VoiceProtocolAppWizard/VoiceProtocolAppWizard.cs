using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.WizardSteps;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard
{
    /// <summary>
    /// Represents the Voice Protocol App wizard.
    /// </summary>
    public class VoiceProtocolAppWizard : NCWizard<IVoiceProtocolAppWizardDataHandler, IVoiceProtocolApp>
    {
        /// <summary>
        /// Creates a new instance of <see cref="VoiceProtocolAppWizard"/>.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="INetworkConfigurator"/>.
        /// </param>
        public VoiceProtocolAppWizard(INetworkConfigurator owner) : base(owner)
        {
            // Registers the protocol type as the wizard is built, so the factory knows the type
            // before any wizard step runs.
            owner.ProtocolFactory.RegisterProtocolType(VoiceProtocolApp.VoiceProtocolApp.ProtocolTypeName,
                                                       typeof(VoiceProtocolApp.VoiceProtocolApp),
                                                       new VoiceProtocolAppType(owner));
        }

        /// <summary>
        /// Finds the wizard handler from the specified <see cref="IVoiceProtocolAppWizardDataHandler"/>.
        /// </summary>
        /// <param name="wizardDataHandler">
        /// The <see cref="IVoiceProtocolAppWizardDataHandler"/>.
        /// </param>
        /// <returns>
        /// The wizard step handler for the current wizard step, or null if there is none.
        /// </returns>
        public override WizardStepHandler<IVoiceProtocolAppWizardDataHandler, IVoiceProtocolApp> FindHandler(
            IVoiceProtocolAppWizardDataHandler wizardDataHandler)
        {
            // Reset on each lookup so only the apply step commits; earlier steps and unknown steps
            // leave changes uncommitted.
            CommitChanges = false;

            switch (wizardDataHandler.WizardStep)
            {
                case VoiceProtocolAppWizardStep.RetrieveVoiceProtocolApp:
                    return new RetrieveVoiceProtocolAppWizardStep(Owner);
                case VoiceProtocolAppWizardStep.GetAvailableVoiceServices:
                    return new GetAvaiableVoiceServicesWizardStep(Owner);
                case VoiceProtocolAppWizardStep.RetrieveVoiceServicePropertiesForService:
                    return new RetrieveVoiceServicesPropertiesForServiceWizardStep(Owner);
                case VoiceProtocolAppWizardStep.RetrieveFxsPortPropertiesForService:
                    return new RetrieveFxsPortPropertiesForServiceWizardStep(Owner);
                case VoiceProtocolAppWizardStep.VerifyFxsPortPropertiesForService:
                    return new VerifyFxsPortPropertiesForServiceWizardStep(Owner);
                case VoiceProtocolAppWizardStep.ApplyVoiceProtocolApp:
                    CommitChanges = true;
                    return new ApplyVoiceProtocolAppWizardStep(Owner);
            }

            // An unknown step returns null and leaves CommitChanges false.
            return null;
        }

        /// <summary>
        /// Gets the string constant identifying the Voice Protocol App wizard type
        /// </summary>
        public static string WizardType
        {
            // The class name serves as the wizard type key, so renaming the class changes the key
            // that stored wizard data refers to.
            get { return typeof(VoiceProtocolAppWizard).Name; }
        }

        /// <summary>
        /// Casts the specified <see cref="WCFWizardData"/> to a <see cref="VoiceProtocolAppWizardData"/> and creates a new instance of <see cref="VoiceProtocolAppWizardDataHandler"/> with the specified <see cref="WCFWizardData"/>.
        /// </summary>
        /// <param name="wizardData">
        /// The <see cref="WCFWizardData"/> to be casted.
        /// </param>
        /// <returns>
        /// An instance of <see cref="VoiceProtocolAppWizardDataHandler"/>.
        /// </returns>
        public override IVoiceProtocolAppWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // Data of any other type yields null instead of throwing.
            if (!(wizardData is VoiceProtocolAppWizardData))
            {
                return null;
            }
            return new VoiceProtocolAppWizardDataHandler(wizardData as VoiceProtocolAppWizardData);
        }
    }
}
