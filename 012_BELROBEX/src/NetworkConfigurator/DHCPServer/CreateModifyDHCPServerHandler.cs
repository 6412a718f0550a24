using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.DHCPServer;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;


namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    /// <summary>
    /// Create/Modify a DHCP server, based on the parameters in the wizarddatahandler.
    /// </summary>
    public class CreateModifyDHCPServerHandler : DHCPServerWizardStepHandler
    {
        /// <summary>
        /// Create a new instance of the CreateModifyDHCPServerHandler
        /// </summary>
        public CreateModifyDHCPServerHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Modify or create a DHCP server according the values in the DHCP server wizard data handler.       
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler with the data that has to be taken into account for the creation/modification of the protocol.</param>
        /// <param name="cookie">The cookie of the client.</param>
        /// <param name="result">Result of the operation. This result should contain the NCErrorCodes that reflects why creating/modification failed.</param>
        public override void HandleThisStep(IDHCPServerDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Nothing is created or changed unless every wizard parameter passes, and IsValid's
            // errors stay in result.
            if (!wizardDataHandler.IsValid(ref result))
            {
                return;
            }

            // Result is replaced with OK, so only errors raised from here on are reported.
            result = MethodResult.OK;

            if (!wizardDataHandler.IsModifying)
            {
                Protocol = InitializeDHCPProtocol(wizardDataHandler, ref result);
            }
            else
            {
                // When modifying, the server is found by the address stored at creation, not by
                // name, so a rename still finds it.
                Protocol = FindElement<IDHCPServer>(wizardDataHandler.CreatedProtocol);
            }

            if (result.Success)
            {
                // CreationMode is set before the properties are assigned, marking whether they
                // belong to a new server.
                Protocol.CreationMode = !wizardDataHandler.IsModifying;

                // Update network element
                Protocol.SetName(wizardDataHandler.Name, ref result);
                Protocol.DhcpPools = wizardDataHandler.DhcpPools;
                Protocol.ServerPingPackets = wizardDataHandler.ServerPingPackets;
                Protocol.OfferReuseTimeout = wizardDataHandler.OfferReuseTimeout;
                Protocol.BootServer = wizardDataHandler.BootServer;
                Protocol.BootFile = wizardDataHandler.BootFile;

                // The address is recorded so a repeated step, or RetrieveDHCPServer, finds this
                // same server.
                wizardDataHandler.CreatedProtocol = Protocol.Address;
                AddChangedElement((IElementNc)Protocol);

                // Modification and creation run different follow-up actions on the server.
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
