using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.VRF;

namespace BELROBEX.NetworkConfigurator.Routing
{
    /// <summary>
    /// Interface for the nc protocol "StaticRouting".
    /// </summary>
    public interface IStaticRouting : BELROBEX.NetworkConfigurator.Protocol.INCProtocol
    {
		 /// <summary>
		 /// Null unless exactly one virtual router is attached.
		 /// </summary>
		 IVirtualRouter VirtualRouter { get; }
		 /// <summary>
		 /// Unparsable stored rules are left out when read; setting the list replaces all stored
		 /// rules.
		 /// </summary>
		 List<StaticRoutingRule> Rules { get; set; }
		int MaxAllowedRules { get; set; }
    }
}
