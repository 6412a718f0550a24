/*
 * Wizard data for VLAN routing: the current step, the created protocol's address, a configuration
 * table, per-node routing flags, and IP addresses kept as strings per node and virtual LAN pair.
 */
using System.Collections.Generic;
using System.Data;
using BELROBEX.Common;
using static BELROBEX.NetworkConfigurator.Wizard.VLANRoutingDataHandler;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public interface IVLANRoutingDataHandler : IWizardDataHandler
    {
        DataTable ConfigurationData { get; set; }
        /// <summary>
        /// Selects the wizard stage, such as retrieveCurrentConfiguration when reading a protocol's
        /// data.
        /// </summary>
        VLANRoutingWizardStep WizardStep { get; set; }

        Address CreatedProtocol { get; set; }

        List<Address> VirtualLanList { get; }
        List<Address> NodeList { get; }

        void SetRoutingEnabled(Address node, bool newValue);
        bool GetRoutingEnabled(Address node);

        void SetIPAddress(Address node, Address virtualLan, string newValue);
        string GetIPAddress(Address node, Address virtualLan);
    }
}
