using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;


namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    /// <summary>
    /// NCWizardStepHandler that's handles retrieving a IDhcpServer in the DHCP Server wizard.
    /// </summary>
    public class RetrieveDHCPServerHandler : DHCPServerWizardStepHandler
    {
        /// <summary>
        /// Create a new instance of the RetrieveDHCPServerHandler
        /// </summary>
        public RetrieveDHCPServerHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Retrieve an existing IDhcpServer and serialize it, so gui can fill up the tabpages.
        /// </summary>
        /// <remarks>
        /// This handler is executed in the validation phase like any other step handler,
        /// but the result is not used to commit any changes to the config file, because no changes
        /// are detected, but also because this handler will never be executed in the apply phase.
        /// </remarks>
        /// <param name="wizardDataHandler">The wizard data handler with the important data.</param>
        /// <param name="cookie">The cookie of the client</param>
        /// <param name="result">Contains errorcodes if something went wrong.</param>
        public override void HandleThisStep(IDHCPServerDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // A handler from FindHandler is newly created, so the server is looked up by the
            // address stored in CreatedProtocol.
            if (Protocol == null)
            {
                // The lookup asks for the concrete DHCPServer type.
                Protocol = FindElement<DHCPServer>(wizardDataHandler.CreatedProtocol);
            }

            if (Protocol == null)
            {
                // The missing address is reported, and nothing is copied into the data handler.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidLoadOwner, wizardDataHandler.CreatedProtocol));
                return;
            }

            // Also Serialize to WizardDataHandler, because Gui uses this also to fill up the tabpages
            SerializeProtocolToDataHandler(wizardDataHandler);
        }
    }
}
