using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
	/// <summary>
	/// Lists, per card of the selected ports, the user-selectable physical backend ports not
	/// already used by other services.
	/// </summary>
	internal class GetAvailableBackendPorts<TPortType, TDatahandlerType, TServiceType> : ServiceWizardStep<TDatahandlerType, TServiceType>
		where TPortType : class, INCPort
		where TDatahandlerType : class, IServiceWizardDataHandler
		where TServiceType : class, IService
	{
		public GetAvailableBackendPorts(INetworkConfigurator nc) : base(nc) { }

		public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			IEnumerable<INCPort> backendPortsUsedInMixedVlanServices;
			// A new Ethernet handler wraps the same wizard data, and the result is published
			// through it.
			DatahandlerServiceWizardEthernet childServiceDataHandler = new DatahandlerServiceWizardEthernet(wizardDataHandler.WizardData);
			List<ICard> affectedCards = this.NetworkConfigurator.FindElements<INCPort>(childServiceDataHandler.SelectedPorts, ref result).Select(p => p.LoadOwner).Distinct().OfType<ICard>().ToList();
			IService existingService = this.NetworkConfigurator.FindElement<TServiceType>(wizardDataHandler.CreatedService);
			if (!childServiceDataHandler.VlanBased)
			{
				//Ethernet Transparent Case
				//============================
				//Filter that not the actual service is included
				//Collect all services -> convert to ports. Keep-only backendPorts
				//These can not be used.
				backendPortsUsedInMixedVlanServices = this.NetworkConfigurator.ServiceList.Where(s => s != existingService && !(s.IsChildService)).SelectMany(s => s.AllInvolvedPorts.Where(p => p.IsBackEndPort));
			}
			else
			{
				//Ethernet Vlan Port Based case
				//=============================
				//Filter all services that are not vlanbased
				//Filter that not the actual service is included
				//Collect all their ports -> keep only backendPorts
				//Exclude these ports from available backend ports
				backendPortsUsedInMixedVlanServices = this.NetworkConfigurator.ServiceList.Where(s => !s.IsVlanBased && s != existingService && !(s.IsChildService)).SelectMany(s => s.AllInvolvedPorts.Where(p => p.IsBackEndPort));
			}

			// Cards are keyed by address. A card with no free backend port still gets an empty
			// list.
			Dictionary<Address, List<Address>> availableBackendPortsCollection = new Dictionary<Address, List<Address>>();
			foreach (var card in affectedCards)
			{
				availableBackendPortsCollection[card.Address] = card.PortList.Where(p =>
						  p.IsBackEndPort && p.IsUserSelectable && !p.IsVirtualPort && !backendPortsUsedInMixedVlanServices.Contains(p)).ToAddressList();
			}
			childServiceDataHandler.AvailableBackendPortsPerCard = availableBackendPortsCollection;
		}
	}
}
