/*
 * Fills the VRRP wizard's data handler for its opening steps, choosing the work from WizardStep;
 * any other step value leaves the data handler untouched.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.VRRP
{
    public class InitializeVRRPHandler : WizardStepHandler<IVRRPDataHandler, IVRRP>
    {
        public InitializeVRRPHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IVRRPDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // The initial step loads both the VRF/interface data and the id list;
            // GetAvailableVRRPIds refreshes only the ids, whose result depends on the current
            // SelectedInterfaces.
            if (wizardDataHandler.WizardStep == VRRPWizardStep.InitializeVRRPStep)
            {
                VRRPDataHandlerHelper.LoadVRFAndConnectedInterfaceData(wizardDataHandler, this.NetworkConfigurator);
                VRRPDataHandlerHelper.LoadAvailableVRRPIds(wizardDataHandler, this.NetworkConfigurator);
            }
            else if (wizardDataHandler.WizardStep == VRRPWizardStep.GetAvailableVRRPIds)
            {
                VRRPDataHandlerHelper.LoadAvailableVRRPIds(wizardDataHandler, this.NetworkConfigurator);
            }
        }
    }
}
