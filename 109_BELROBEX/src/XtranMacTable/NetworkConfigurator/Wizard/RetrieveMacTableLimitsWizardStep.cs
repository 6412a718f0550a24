/*
 * Loads the node's current MAC limitation flag and each service's configured limit into the wizard
 * data. The base step resolves Node and MacTableHelpers; if that fails, the wizard data is left
 * unchanged.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Service;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Wizard
{
    public class RetrieveMacTableLimitsWizardStep : AbstractXtranMacTableWizardStep
    {
        public RetrieveMacTableLimitsWizardStep(INetworkConfigurator nc) : base(nc) { }

        #region overrides of WizardStepHandler

        public override void HandleThisStep(IXtranMacTableWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            base.HandleThisStep(wizardDataHandler, cookie, ref result);

            if (result.Success && MacTableHelpers != null && Node != null)
            {
                // Unlike the default-values step, this flag reflects the node's actual state, and
                // an empty helper list stores an empty map without an error.
                wizardDataHandler.MacLimitsEnabledForThisNode = Node.IsMacLimitationEnabled();
                var serviceMacLimit = new System.Collections.Generic.Dictionary<Address, int>();
                foreach (var helper in MacTableHelpers)
                {
                    // Add throws if two helpers share a service address.
                    serviceMacLimit.Add(helper.Service.Address, helper.GetMaxMacTableEntriesForVfi(Node));
                }
                wizardDataHandler.ServiceMacAddressLimits = serviceMacLimit;
            }
        }

        #endregion
    }
}
