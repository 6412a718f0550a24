/*
 * Describes the state a static routing wizard carries across its steps, from choosing a VRF
 * through picking destinations and vias to editing the rule list. It also offers lookups of
 * candidate vias by VRF or by destination, and rule add or remove calls that report failures
 * through a MethodResult.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Wizard.DAO;

namespace BELROBEX.NetworkConfigurator.Wizard
{
	public interface IStaticRoutingDataHandler : IWizardDataHandler
	{

		StaticRoutingDataHandler.StaticRoutingWizardStep WizardStep { get; set; }

		Address CreatedProtocol { get; set; }

		List<Address>  AvailableVRFs { get; set; }

		Address SelectedVrfInstance { get; set; }

		Dictionary<string, Address> KnownNetworkAddresses { get; set; } 

		List<StaticRoutingAddress> AvailableDestinations { get; set; }

		Dictionary<Address, string> GetViasForVrf(Address vrfAddress);

		List<StaticRoutingAddress> GetViasForDestination(Address destination);

		List<StaticRoutingAddress> KnownViaList { get; set; }

	    List<StaticRoutingRule> RoutingRules { get; set; }

		void AddRoutingRule(StaticRoutingRule newRule, ref MethodResult result);

		void RemoveRoutingRule(StaticRoutingRule rule, ref MethodResult result);

		List<Address> AvailableVrfVias { get; }

		int MaxAllowedRules { get; set; }
	}
}
