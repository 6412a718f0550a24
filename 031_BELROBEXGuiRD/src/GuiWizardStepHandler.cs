/*
 * Base for one wizard step: a subclass takes the wizard data, returns updated data and reports the
 * outcome through the out MethodResult.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

namespace BELROBEX.GuiRD
{
    public abstract class GuiWizardStepHandler
    {
        public abstract WCFWizardData HandleThisStep(WCFWizardData wizardData, out MethodResult result);

        public GuiWizardStepHandler()
        {
        }
    }
}
