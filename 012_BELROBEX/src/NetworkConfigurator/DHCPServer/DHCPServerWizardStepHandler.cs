using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.DHCPServer;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    /// <summary>
    /// NCWizardStepHandler that's handles common actions of DHCP Server wizard steps.
    /// </summary>
    public abstract class DHCPServerWizardStepHandler : WizardStepHandler<IDHCPServerDataHandler, IDHCPServer>, 
        IDHCPServerWizardStepHandler
    {        
        /// <summary>
        /// Constructor: Create a new instance
        /// </summary>        
        public DHCPServerWizardStepHandler(INetworkConfigurator nc) : base(nc)
        {
        }                

        /// <summary>
        /// This method is called by the NCWizard to have the step handler do what it must do.
        /// </summary>
        public abstract override void HandleThisStep(IDHCPServerDataHandler wizardDataHandler, 
            Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Initialize a DHCP server that is completed with creation data in a wizard token.
        /// </summary>		
        protected virtual IDHCPServer InitializeDHCPProtocol(IDHCPServerDataHandler dataHandler, 
            ref MethodResult result)
        {
	        // The load owner is found by address and must be an ILoadableElementNC.
	        ILoadableElementNC loadOwner = FindElement<ILoadableElementNC>(dataHandler.LoadOwner);

            if (loadOwner != null)
            {
                // The DHCPServer constructor may add its own errors to result.
                Protocol = new DHCPServer(NetworkConfigurator, dataHandler.Name, 
                    loadOwner, ref result);
            }
            else
            {
                // load owner not found
                result.AddErrorCode(new NCMethodResult(NCErrorCode.DHCPServerInvalidLoadOwner, dataHandler.LoadOwner));
            }
	    	// When the owner is not found, Protocol keeps its previous value and result carries
	    	// UnknownLoadOwner, so callers check result.Success first, as
	    	// CreateModifyDHCPServerHandler does.
	    	return Protocol;
        }

        /// <summary>
        /// After the steps are finished, use the serializable protocol to store the results in the wizard data.
        /// </summary>
        /// <param name="dataHandler">The data handler that's used for the wizard. Here the info must be stored.</param>        
        protected void SerializeProtocolToDataHandler(IDHCPServerDataHandler dataHandler)
        {
            // Nothing is copied when no protocol has been set.
            if (Protocol != null)
            {
                // These copies mirror the assignments in CreateModifyDHCPServerHandler, in the
                // other direction.
                dataHandler.DhcpPools = Protocol.DhcpPools;
                dataHandler.ServerPingPackets = Protocol.ServerPingPackets;
                dataHandler.OfferReuseTimeout = Protocol.OfferReuseTimeout;
                dataHandler.BootServer = Protocol.BootServer;
                dataHandler.BootFile = Protocol.BootFile;
                dataHandler.Name = Protocol.Name;

				// since there's only one loadowner in DHCP server, the first one is taken
				List<ILoadableElementNC> loadOwners = Protocol.GetAllInvolvedLoadOwners();
				// LoadOwner is set only when there is exactly one owner; with none or several it
				// keeps its previous value.
				if (loadOwners.Count == 1)
				{
					dataHandler.LoadOwner = loadOwners[0].Address;
				}
            }
        }

        /// <summary>
        /// This explicit implementation exposes the base class Protocol read-only to
        /// IDHCPServerWizardStepHandler callers.
        /// </summary>
        IDHCPServer IDHCPServerWizardStepHandler.Protocol
        {
            get 
            {
                return Protocol; 
            }
        }
    }
}
