/*
 * Contract for one IGMP wizard step, which acts on the shared data handler and reports through
 * result.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.IGMP
{
    public interface IIgmpWizardStepHandler
    {
        void HandleThisStep(IIgmpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);
    }
}
