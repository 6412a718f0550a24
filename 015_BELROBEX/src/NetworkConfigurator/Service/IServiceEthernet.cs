/*
 * Extends IVlanService with per-port ingress conversion queries and a map from port address to
 * tag/untag conversion settings, which ServiceEthernetScenarioCreatorBase reads when it loads and
 * resets port VLAN tagging.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Layer2;
using static BELROBEX.NetworkConfigurator.Service.EthernetDefines;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace BELROBEX.NetworkConfigurator.Service
{
    public interface IServiceEthernet : IVlanService
    {
        bool GetPortIngressConvertUntagged(INCPort port);

        bool GetIngressPortConvertPrioritytaggedToVlan(INCPort port);

        Dictionary<Address, VlanServiceTagUntagConversionConfig> VlanTagUntagConfigPerPortAddress { get; }

        /// <summary>
        /// The scenario creator calls this on a port's stored config just before that config's two
        /// ingress modes are loaded.
        /// </summary>
        void VlanTagUntagUpdateForDisabledOptions(INCPort port, VlanServiceTagUntagConversionConfig config);

    }
}
