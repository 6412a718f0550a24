/*
 * Verifies a connection in the wizard. It fills in the BFD interval and default labels, builds and
 * checks the Xtran connection without committing an existing connection's LSP list, and on success
 * copies the connection back into the wizard data.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.WizardConnection
{
    internal class VerifyXTRANConnectionWizardStep : ConnectionWizardStep
    {
        public VerifyXTRANConnectionWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(IConnectionWizardDataHandler wizardDataHandler,
            Cookie cookie, ref MethodResult result)
        {
            AssignDefaultLabelsIfNeeded(wizardDataHandler, cookie, ref result);
            DeserializeDataHandler(wizardDataHandler, false, ref result);
            if (result.Success)
            {
                SerializeToDatahandler(wizardDataHandler);
            }
        }
    }
}
