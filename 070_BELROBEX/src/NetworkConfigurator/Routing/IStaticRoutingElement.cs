/*
 * Declares the call through which an element turns a static routing load request into a loading
 * scenario.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkConfigurator.Routing
{
	public interface IStaticRoutingElement : IElementNc
	{
		Scenario LoadStaticRouting(StaticRoutingLoadInformation loadInfo); 
	}
}
