/*
 * Extension helpers that filter a sequence of ports by their voice port interfaces and derive
 * cards from ports. GetFxsCards chains them: it takes a service's inserted ports, keeps the FXS
 * ports and returns their distinct cards of the FXS card type.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.VoiceService;

namespace BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers
{
	public static class FxsExtensions
	{
		
		public static IEnumerable<INCVoiceServiceEthernetPort> GetEthernetPorts(this IEnumerable<INCPort> ports)
		{
			return ports.OfType<INCVoiceServiceEthernetPort>();
		}

		
		public static IEnumerable<INCVoiceServiceFxsPort> GetFxsPorts(this IEnumerable<INCPort> ports)
		{
			return ports.OfType<INCVoiceServiceFxsPort>();
		}

		
		public static IEnumerable<T> GetCards<T>(this IEnumerable<INCPort> ports)
		{
			// Distinct runs before OfType, so each card appears once. Ports whose card is not a T
			// are dropped.
			return ports.Select(p => p.Card).Distinct().OfType<T>();
		}

		
		public static IEnumerable<IVoiceServiceFxsCard> GetFxsCards(this IVoiceService service)
		{
			return service.InsertedPorts.GetFxsPorts().GetCards<IVoiceServiceFxsCard>();
		}
	}
}
