/*
 * Rejects a relay name that another DHCP relay already uses, comparing case-insensitively.
 */
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.DHCPRelay
{
    public class ValidateDHCPRelayHandler : DHCPRelayWizardStepHandler
    {
        public ValidateDHCPRelayHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override sealed void HandleThisStep(IDHCPRelayDataHandler wizardDataHandler, Cookie cookie,
                                                   ref MethodResult result)
        {
            // Applies from ValidateName onward by enum order. The relay at CreatedProtocol is
            // skipped, so a modified relay does not clash with its own name; e.g. an existing
            // "Relay1" blocks a new "relay1". Result is only added to, never reset.
            if (wizardDataHandler.WizardStep >= DHCPRelayWizardStep.ValidateName &&
                NetworkConfigurator.ProtocolList.OfType<IDHCPRelay>().Where(
                    p => !p.Address.Equals(wizardDataHandler.CreatedProtocol)).Any(
                        p => p.Name.ToLowerInvariant().Equals(wizardDataHandler.Name.ToLowerInvariant())))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPRelayNameNotAvailable, wizardDataHandler.Name));
            }
        }
    }
}
