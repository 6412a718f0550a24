/*
 * Runs the create-or-modify step of the VRRP wizard. It first runs CheckValidSetUpHandler, then
 * either builds a new VRRP or looks up the existing one at CreatedProtocol and renames it. It then
 * normalizes the entered IPv4 strings and copies the id, creation flag and details onto the
 * protocol. Finally it writes the protocol's address back, registers the protocol as changed and
 * runs the matching post actions with the cookie.
 */
using System.Net;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.VRRP
{
    /// <summary>
    /// Handler for Create VRRP step
    /// </summary>
    public class CreateModifyVRRPHandler : VRRPWizardStepHandler
    {
        /// <summary>
        /// Initializes a new instance of the CreateModifyVRRPHandler class.
        /// </summary>
        /// <param name="nc">Instance of a NetworkConfigurator</param>
        public CreateModifyVRRPHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <inheritDoc/>
        public override void HandleThisStep(
            IVRRPDataHandler wizardDataHandler,
            Common.Cookie cookie,
            ref MethodResult result)
        {
            // First check 
            new CheckValidSetUpHandler(NetworkConfigurator).HandleThisStep(wizardDataHandler, cookie, ref result);

            // Validation errors are already in result; returning here keeps a failed setup from
            // creating or changing any protocol.
            if (!result.Success)
            {
                return;
            }

            if (!wizardDataHandler.IsModifying)
            {
                // Then initialize the VRRP protocol
                Protocol = InitializeVRRPProtocol(wizardDataHandler, ref result);
            }
            else
            {
                // When the address resolves to nothing, Protocol stays null and every later block
                // is skipped.
                Protocol = FindElement<IVRRP>(wizardDataHandler.CreatedProtocol);

                if (Protocol != null)
                {
                    Protocol.SetName(wizardDataHandler.Name, ref result);
                }
            }

            if (result.Success && Protocol != null)
            {
                // Apply possible changes in IP address
                foreach (VRRPDetail detail in wizardDataHandler.VRRPDetails)
                {
                    // Passes each non-empty IPv4 string through IPAddress so it holds the text
                    // form ToString produces; this runs before VRRPDetails is handed to the
                    // protocol, which therefore receives the normalized strings.
                    if (!string.IsNullOrEmpty(detail.IPv4))
                    {
                        IPAddress address;
                        IPAddress.TryParse(detail.IPv4, out address);
                        detail.IPv4 = address.ToString();
                    }
                }
            }

            if (result.Success && Protocol != null)
            {
                Protocol.VRRPId = wizardDataHandler.VRRPId;
                Protocol.CreationMode = !wizardDataHandler.IsModifying;
                Protocol.VRRPDetails = wizardDataHandler.VRRPDetails;

                // Ensure that the address stays the same
                wizardDataHandler.CreatedProtocol = Protocol.Address;

                AddChangedElement(Protocol);
            }

            // If everything succeeded, apply the post actions
            if (result.Success && Protocol != null)
            {
                // The same IsModifying flag that chose between creating and looking up the
                // protocol above selects which post actions run here.
                if (wizardDataHandler.IsModifying)
                {
                    Protocol.DoPostModificationActions(cookie, ref result);
                }
                else
                {
                    Protocol.DoPostCreationActions(cookie, ref result);
                }
            }
        }
    }
}
