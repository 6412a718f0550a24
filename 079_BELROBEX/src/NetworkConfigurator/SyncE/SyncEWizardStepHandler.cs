/*
 * Abstract base for the SyncE wizard step handlers; it fixes the data handler type and passes the
 * network configurator on to the generic base.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.SyncE
{
    public abstract class SyncEWizardStepHandler :
        PropertyWizardStepHandler<SyncEWizardDataHandler>
    {
        protected SyncEWizardStepHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }
    }
}
