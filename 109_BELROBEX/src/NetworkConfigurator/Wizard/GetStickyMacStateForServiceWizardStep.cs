/*
 * Reports whether sticky MAC is enabled for the one service named in the wizard data. The base
 * step runs first and fills StickyMacHelpers. This step then resets ServiceStickyMacState to false
 * and overwrites it only when a helper's service address matches ServiceAddress.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.XtranMacTable.NetworkConfigurator.Service;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public class GetStickyMacStateForServiceWizardStep : AbstractXtranStickyMacWizardStep
    {
        public GetStickyMacStateForServiceWizardStep(INetworkConfigurator nc) : base(nc) { }

        #region overrides of XtranStickyMacWizardStep

        public override void HandleThisStep(IXtranStickyMacWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            base.HandleThisStep(wizardDataHandler, cookie, ref result);

            // Reset first so that a failed base step, a null helper list or an unmatched address
            // all leave the state false rather than a stale value from an earlier call.
            wizardDataHandler.ServiceStickyMacState = false;
            if (result.Success && StickyMacHelpers != null)
            {
                var foundAddon = StickyMacHelpers.Where(m => m.Service.Address.Equals(wizardDataHandler.ServiceAddress));
                if (foundAddon.Any())
                {
                    // If several helpers match the address, only the first one decides the state.
                    var state = foundAddon.First().GetStickyMacEnabledForEntireService();
                    wizardDataHandler.ServiceStickyMacState = state;
                }
            }
        }

        #endregion
    }
}
