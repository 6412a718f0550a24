/*
 * Entry point of the LM/DM wizard: wraps incoming wizard data in an LmDmDataHandler and chooses
 * the step handler for the requested step.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.LmDmWizard
{
    public class LmDmWizard : PropertyWizard<LmDmDataHandler>
    {
        public LmDmWizard(INetworkConfigurator owner) : base(owner)
        {
        }

        /// <summary>
        /// Returning false keeps this wizard out of the property-wizard list in the GUI.
        /// </summary>
        public override bool ShowAsPropertyWizardInGui
        {
            get { return false; }
        }

        /// <summary>
        /// Evaluates to the class name, LmDmWizard.
        /// </summary>
        public static string WizardType
        {
            get { return typeof (LmDmWizard).Name; }
        }


        /// <summary>
        /// Builds a new handler on each call, each given the same Owner. A step value outside the
        /// four enum members matches no branch and leaves handler null.
        /// </summary>
        public override PropertyWizardStepHandler<LmDmDataHandler> FindHandler(LmDmDataHandler wizardDataHandler)
        {
            PropertyWizardStepHandler<LmDmDataHandler> handler = null;
            if (wizardDataHandler.WizardStep == LmDmDataHandler.LmDmWizardStep.Start)
            {
                handler = new StartStepHandler(Owner);
            }
            else if (wizardDataHandler.WizardStep == LmDmDataHandler.LmDmWizardStep.Stop)
            {
                handler = new StopStepHandler(Owner);
            }
            else if (wizardDataHandler.WizardStep == LmDmDataHandler.LmDmWizardStep.GetStatus)
            {
                handler = new GetStatusHandler(Owner);
            }
            else if (wizardDataHandler.WizardStep == LmDmDataHandler.LmDmWizardStep.GetAllPathsBetweenNodes)
            {
                handler = new GetRouteBetweenNodesStep(Owner);
            }
            return handler;
        }

        public override LmDmDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            return new LmDmDataHandler(wizardData);
        }
    }
}
