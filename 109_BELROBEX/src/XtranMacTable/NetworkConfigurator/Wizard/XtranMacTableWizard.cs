/*
 * Wizard entry point for MAC-table limits. It maps the requested step to a new step handler and
 * builds the data handler for the incoming wizard data. The constructor registers the
 * MaxMacTableEntries add-on type for ServiceNC with the owner's service factory. Each FindHandler
 * call creates a fresh step, so no Node or helper list carries over between steps.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.XtranMacTable.NetworkConfigurator.Service;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Wizard
{
    public class XtranMacTableWizard : BELROBEX.NetworkConfigurator.Wizard.NCWizard<IXtranMacTableWizardDataHandler, BELROBEX.NetworkConfigurator.Service.ServiceNC>
    {
        public XtranMacTableWizard(INetworkConfigurator owner) : base(owner)
        {
            owner.ServiceFactory.AddServiceAddonType(typeof(BELROBEX.NetworkConfigurator.Service.ServiceNC), typeof(MaxMacTableEntries));
        }

        public override BELROBEX.NetworkConfigurator.Wizard.WizardStepHandler<IXtranMacTableWizardDataHandler, BELROBEX.NetworkConfigurator.Service.ServiceNC> FindHandler(IXtranMacTableWizardDataHandler wizardDataHandler)
        {
            // Reset on every call so that only the ApplyMacTableLimits step turns commit on; a
            // read step that follows an apply step does not commit.
            CommitChanges = false;
            BELROBEX.NetworkConfigurator.Wizard.WizardStepHandler<IXtranMacTableWizardDataHandler, BELROBEX.NetworkConfigurator.Service.ServiceNC> ret = null;
            // A step value that matches no case falls through, and null is returned.
            switch (wizardDataHandler.WizardStep)
            {
                case XtranMacTableWizardStep.RetrieveMacTableLimitsForAllNodes:
                    ret = new RetrieveEnabledConfigForAllNodesStepHandler(Owner);
                    break;
                case XtranMacTableWizardStep.RetrieveMacTableLimits:
                    ret = new RetrieveMacTableLimitsWizardStep(Owner);
                    break;
                case XtranMacTableWizardStep.RetrieveCurrentMacTable:
                    ret = new RetrieveCurrentMeasuredMacTableWizardStep(Owner);
                    break;
                case XtranMacTableWizardStep.GetDefaultLimitValues:
                    ret = new RetrieveDefaultMacTableLimitsWizardStep(Owner);
                    break;
                case XtranMacTableWizardStep.ApplyMacTableLimits:
                    CommitChanges = true;
                    ret = new ApplyMacTableLimitsWizardStep(Owner);
                    break;
            }
            return ret;
        }

        public override IXtranMacTableWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            var handler = new XtranMacTableWizardDataHandler();
            // LoadWizardData throws if the data is null or not XtranMacTableWizardData.
            handler.LoadWizardData(wizardData);
            return handler;
        }

        /// <summary>
        /// The class name serves as the key under which RegisteredTypes registers this wizard.
        /// </summary>
        public static string WizardType
        {
            get { return typeof(XtranMacTableWizard).Name; }
        }
    }
}
