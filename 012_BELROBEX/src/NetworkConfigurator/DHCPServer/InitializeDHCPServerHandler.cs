using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.DHCPServer;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.DHCPServer
{
    /// <summary>
    /// Initialize the DHCP server wizard by determining the load owners that can be chosen
    /// </summary>
    public class InitializeDHCPServerHandler : DHCPServerWizardStepHandler
    {
        #region Construction
        /// <summary>
        /// Create a new instance of the InitializeDHCPServerHandler
        /// </summary>
        public InitializeDHCPServerHandler(INetworkConfigurator nc) : base(nc)
        {
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Build the info that is needed to collect from the user
        /// </summary>
        public override void HandleThisStep(IDHCPServerDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Determine a list of all the available load owners that don't have a DHCP server yet
            IEnumerable<IDHCPServerEnabledElement> elementsWithoutDhcpServer = NetworkConfigurator.GetElements<IDHCPServerEnabledElement>().Where(e => !e.GetAllEnabledProtocols().OfType<IDHCPServer>().Any());
            // Any element that already has a DHCP server is left out, so through this wizard an
            // element holds at most one server. The list is rebuilt on every run.
            wizardDataHandler.AvailableLoadOwners = elementsWithoutDhcpServer.ToAddressList();

            // When modifying, the current load owner already has this DHCP server, so it is added to the list.
            if (wizardDataHandler.IsModifying)
            {
                // The current owner was dropped by the filter above because it carries this
                // server. Adding it back lets IsValid accept an unchanged owner.
                wizardDataHandler.AvailableLoadOwners.Add(wizardDataHandler.LoadOwner);
            }
        }
        #endregion
    }
}
