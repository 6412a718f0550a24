/*
 * Prepares the PIM data handler before a protocol is created. It first gathers the available VRFs
 * and their interface counts into the data handler, then assigns the next free component number,
 * which CreatePIMHandler later copies onto the protocol; any failure is reported through result.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.PIM
{
    /// <summary>
    /// Implements a handler for the "Initialize" wizard step.
    /// </summary>
    public class InitializePIMHandler : WizardStepHandler<IPIMDataHandler, IPIM>, IInitializePIMHandler
    {
        public InitializePIMHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(IPIMDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            PIMWizardStepHandlerHelper.GetAvailableVRRPReadyVrfsAndNumberOfInterfacesPerVRF(wizardDataHandler,
            NetworkConfigurator);

            wizardDataHandler.ComponentNumber =
                PIMWizardStepHandlerHelper.GetNextFreeComponentNumber(wizardDataHandler,
                    NetworkConfigurator, ref result);
        }
    }
}
