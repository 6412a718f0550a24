/*
 * Passes measured DHCP pools to an element's unload scenario generation.
 */
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.DHCPServer
{

    public class DHCPServerCreateHelper 
    {
        public List<DHCPPool> MeasuredDHCPPools { get; set; }

    }

}
