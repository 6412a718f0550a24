/*
 * Handles the Stop step by passing straight to the shared Stop of LmDmStepHandlerBase, which
 * removes the MEPs on both nodes and clears the running-measurement marker.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.UserFeedback;

namespace BELROBEX.LmDmWizard
{
    public class StopStepHandler : LmDmStepHandlerBase
    {
        public StopStepHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(LmDmDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            Stop(wizardDataHandler, cookie, ref result);
        }
    }
}
