/*
 * Rejects a PIM name already used by another PIM in the configurator's protocol list, once the
 * wizard has reached the name validation step.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.PIM
{
    /// <summary>
    ///     This handler checks for Step 2 the given Values.
    /// </summary>
    public class ValidatePIMHandler : PIMWizardStepHandler
    {
        public ValidatePIMHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(IPIMDataHandler wizardDataHandler, Cookie cookie,
            ref MethodResult result)
        {
            if (wizardDataHandler.WizardStep >= PIMWizardStep.ValidateName)
            {
                foreach (IPIM pim in NetworkConfigurator.ProtocolList.OfType<IPIM>())
                {
                    // Names are compared case-insensitively. The PIM at ResultingAddress is
                    // skipped, so keeping its own name passes. Each clashing PIM adds its own
                    // error, so two matches give two error codes.
                    if (!pim.Address.Equals(wizardDataHandler.ResultingAddress) && pim.Name.ToLower().Equals(wizardDataHandler.Name.ToLower()))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.PIMNameNotAvailable,
                            wizardDataHandler.Name));
                    }
                }
            }
        }
    }
}
