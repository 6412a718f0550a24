/*
 * Fills the wizard data with each service's default MAC limit for the node and marks limits as
 * enabled, so the defaults can be shown before anything is applied. Node and helpers come from the
 * base step.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Wizard
{
    public class RetrieveDefaultMacTableLimitsWizardStep : AbstractXtranMacTableWizardStep
    {
        public RetrieveDefaultMacTableLimitsWizardStep(INetworkConfigurator nc) : base(nc) { }

        #region overrides of AbstractXtranMacTableWizardStep

        public override void HandleThisStep(IXtranMacTableWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            base.HandleThisStep(wizardDataHandler, cookie, ref result);

            if (result.Success && MacTableHelpers != null && Node != null)
            {
                // Set to true regardless of whether limitation is currently enabled on the node.
                wizardDataHandler.MacLimitsEnabledForThisNode = true;
                var serviceMacLimit = new System.Collections.Generic.Dictionary<Address, int>();
                // An empty helper list is reported as an error, but the empty limit map is still
                // stored below.
                if (MacTableHelpers.Count == 0)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotFound, Node.Address));
                }

                foreach (var helper in MacTableHelpers)
                {
                    // Add throws if two helpers share a service address.
                    serviceMacLimit.Add(helper.Service.Address, helper.GetDefaultMacLimitValue());
                }
                wizardDataHandler.ServiceMacAddressLimits = serviceMacLimit;
            }
        }

        #endregion
    }
}
