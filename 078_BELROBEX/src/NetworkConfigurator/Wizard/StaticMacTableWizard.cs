/*
 * Runs the server side of the static MAC table wizard. When built, it registers its service addon.
 * For each step, it turns the step number in the wizard data into a freshly created step handler.
 * GetWizardDataHandler wraps the raw data for FindHandler, which also sets CommitChanges for the
 * two steps that write configuration.
 */
using System;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.StaticMacTable.NetworkConfigurator.Service;
using BELROBEX.StaticMacTable.NetworkConfigurator.Wizard;
using BELROBEX.StaticMacTable.NetworkConfigurator.Wizard.WizardStepHandlers;

namespace BELROBEX.NetworkConfigurator.Wizard
{

    public class StaticMacTableWizard : NCWizard<IStaticMacTableWizardDataHandler, ServiceNC>
    {
        public StaticMacTableWizard(INetworkConfigurator owner) : base(owner)
        {
            // Registers StaticMacTableAddon as an addon type for ServiceNC on the owner's service
            // factory, once for each wizard instance built.
            owner.ServiceFactory.AddServiceAddonType(typeof(ServiceNC), typeof(StaticMacTableAddon));
        }

        public static string WizardType
        {
            // Evaluates to the class name, StaticMacTableWizard, which RegisteredTypes uses as the
            // key for this wizard.
            get { return typeof (StaticMacTableWizard).Name; }
        }

        public override WizardStepHandler<IStaticMacTableWizardDataHandler, ServiceNC> FindHandler(
            IStaticMacTableWizardDataHandler wizardDataHandler)
        {
            // Reset on every lookup, so only the apply step and the node import step that also
            // applies commit. All other steps leave CommitChanges false.
            this.CommitChanges = false;
            // Every static mac table wizard step implementation shall be added to this switch 
            switch (wizardDataHandler.WizardStep)
            {
                case StaticMacTableWizardStep.RetrieveStaticMacTableEnabledServices:
                    return new RetrieveStaticMacTableEnabledServicesWizardStep(this.Owner);
                // The node count step is served by the per-node configuration handler.
                case StaticMacTableWizardStep.RetrieveStaticMacTableEnabledNodeCount:
                    return new RetrieveStaticMacConfigurationPerNodeWizardStep(this.Owner);
                case StaticMacTableWizardStep.RetrieveAvailablePortsForProbedService:
                    return new RetrieveAvailablePortsForProbedServiceWizardStep(this.Owner);
                case StaticMacTableWizardStep.ImportStickyMacTableForServicePortCombination:
                    return new ImportStickyMacTableForServicePortCombinationWizardStep(this.Owner);
                case StaticMacTableWizardStep.ImportStickyMacTableForNode:
                    this.CommitChanges = true;
                    return new ImportAndApplyStickyMacTableForNodeWizardStep(this.Owner);
                case StaticMacTableWizardStep.RetrieveStaticMacTableConfig:
                    return new RetrieveStaticMacConfigurationWizardStep(this.Owner);
                case StaticMacTableWizardStep.ApplyStaticMacTableConfig:
                    this.CommitChanges = true;
                    return new ApplyStaticMacConfigurationWizardStep(this.Owner);
                // Throws for any step value with no case here, such as an int in the data that
                // matches no enum member.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        public override IStaticMacTableWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // The handler's constructor throws if the data is null or is not
            // StaticMacTableWizardData.
            return new StaticMacTableWizardDataHandler(wizardData);
        }
    }
}
