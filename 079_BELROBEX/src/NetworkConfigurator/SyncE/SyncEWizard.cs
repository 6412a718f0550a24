/*
 * Property wizard for SyncE settings: it wraps raw wizard data in a SyncEWizardDataHandler and
 * picks the step handler for the data's current step. A RetrieveProperties step gets a handler
 * that reads the settings and a Finish step gets one that applies them. Any other step gets null.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.SyncE
{


    public class SyncEWizard : PropertyWizard<SyncEWizardDataHandler>
    {

        public SyncEWizard(INetworkConfigurator owner)
            : base(owner)
        {
            // Registers each new instance with the shared domain event registry when it is
            // constructed.
            BELROBEX.Common.DomainEvents.Register(this);
        }

        public static string WizardType
        {
            // Returns the class name, SyncEWizard, as the wizard's type string.
            get { return typeof(SyncEWizard).Name; }
        }

        public override PropertyWizardStepHandler<SyncEWizardDataHandler> FindHandler(SyncEWizardDataHandler wizardDataHandler)
        {
            PropertyWizardStepHandler<SyncEWizardDataHandler> handler = null;


            if (wizardDataHandler.WizardStep == SyncEWizardDataHandler.SyncEWizardStep.RetrieveProperties)
            {
                // No Database command from GUI needed, time to retrieve Sync Ethernet properties.
                handler = new RetrieveSyncESettingsStepHandler(Owner);
            }
            else if (wizardDataHandler.WizardStep == SyncEWizardDataHandler.SyncEWizardStep.Finish)
            {
                handler = new ApplySyncESettingsStepHandler(Owner);
            }

            return handler;
        }
        
        public override SyncEWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            return new SyncEWizardDataHandler(wizardData);
        }

    }
}
