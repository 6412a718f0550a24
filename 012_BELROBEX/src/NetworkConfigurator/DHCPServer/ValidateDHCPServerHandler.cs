using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using System.Linq;


namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    /// <summary>
    /// Validate a DHCP Server according configuration state in which wizard is
    /// </summary>
    public class ValidateDHCPServerHandler : DHCPServerWizardStepHandler
    {
        /// <summary>
        /// Create a new instance of the ValidateDHCPServerHandler
        /// </summary>
        public ValidateDHCPServerHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Validate the DHCP Server.
        /// </summary>       
        public override void HandleThisStep(IDHCPServerDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Check that no other DHCP server has the same name. The protocol that was created earlier (CreatedProtocol)
            // is excluded, so a server whose name was changed in a previous step is not compared with itself.
            
            if (wizardDataHandler.WizardStep >= DHCPServerWizardStep.ValidateName)
            {
                // Names are compared case-insensitively, so "Dhcp1" collides with "dhcp1". When
                // CreatedProtocol is null, no server is left out of the comparison. Name must not
                // be null.
                if (NetworkConfigurator.ProtocolList.OfType<IDHCPServer>().Where(p => !p.Address.Equals(wizardDataHandler.CreatedProtocol)).Any(p => p.Name.ToLowerInvariant().Equals(wizardDataHandler.Name.ToLowerInvariant())))
                {
                    // Only an error is added; the step does not stop the wizard itself.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerNameNotAvailable, wizardDataHandler.Name));
                }
            }
        }
    }
}
