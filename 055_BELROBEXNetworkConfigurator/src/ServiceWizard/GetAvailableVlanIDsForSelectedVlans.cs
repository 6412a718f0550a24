/*
 * Works out, for each card reached by the selected ports, which of the chosen VLAN IDs are still
 * free and which IDs are already in use. The service being created and its child services are left
 * out, so they do not count as users. The step wraps the wizard data in
 * DatahandlerServiceWizardEthernet and resolves the selected ports to their owning cards. It then
 * gets the "VLANId" hierarchical ID manager from the IoC container and writes both maps back
 * through the wrapper. A card's extension child card gets the same entries as its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Wizard step is used to find the available and used VLAN IDs on the cards selected for the ethernet service.
    /// </summary>
    internal class GetAvailableVlanIDsForSelectedVlans<TPortType, TDatahandlerType, TServiceType>
        : ServiceWizardStep<TDatahandlerType, TServiceType>
        where TPortType : class, INCPort
        where TDatahandlerType : class, IServiceWizardDataHandler
        where TServiceType : class, IService
    {
        public GetAvailableVlanIDsForSelectedVlans(INetworkConfigurator nc)
       : base(nc)
        {
        }

        /// <summary>
        /// Gets the available and used VLAN IDs for the selected cards.
        /// </summary>
        /// <param name="wizardDataHandler">datahandler</param>
        /// <param name="cookie">cookie</param>
        /// <param name="result">methodresult for errohandling.</param>
        public override void HandleThisStep(TDatahandlerType wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            DatahandlerServiceWizardEthernet ethernetWizardDataHandler = new DatahandlerServiceWizardEthernet(wizardDataHandler.WizardData);

            var selectedMixedVlanIDsAndNames = ethernetWizardDataHandler.SelectedMixedVlanIDsAndNames;

            var selectedVlanIds = selectedMixedVlanIDsAndNames.Keys.ToList();

            //get selected cards
            var selectedCards =
                ((INetworkElementContainer)NetworkConfigurator).FindElements<INCPort>(ethernetWizardDataHandler.SelectedPorts, ref result)
                .Select(p => p.LoadOwner).OfType<ICard>().Distinct().ToList();

            // Excludes the created service and every child whose parent is it, so editing a
            // service does not block its own VLAN IDs.
            var services = ((INetworkElementContainer)NetworkConfigurator).ServiceList.Where(s => s.Address.Equals(wizardDataHandler.CreatedService) || (s.IsChildService && s.ParentService.Address.Equals(wizardDataHandler.CreatedService))).ToList();
            var hierarchicalVlanIdManager = IoContainer.Container.GetInstanceOfTypeByName<IHierarchicalIdManager<ICard, IService>>("VLANId");


            ethernetWizardDataHandler.AvailableMixedVlanIds = GetAvailableMixedVlanIds(selectedCards, services, selectedVlanIds, hierarchicalVlanIdManager);
            ethernetWizardDataHandler.UsedMixedVlanIds = GetUsedMixedVlanIds(selectedCards, services,  hierarchicalVlanIdManager);
        }


        /// <summary>
        /// For example, with selected IDs 10, 20 and 30 and a card whose used IDs include 20, the
        /// card maps to 10 and 30.
        /// </summary>
        internal static Dictionary<Address, List<int>> GetAvailableMixedVlanIds(List<ICard> selectedCards, List<IService> servicesToExclude, List<int> selectedVlanIds, IHierarchicalIdManager<ICard, IService> hierarchicalVlanIdManager)
        {
            var availableMixedVlanIds = new Dictionary<Address, List<int>>();

            foreach (var card in selectedCards)
            {
                var usedVlansOnCard = hierarchicalVlanIdManager.GetUsedIdsForElement(card, servicesToExclude).Keys.ToList();
                availableMixedVlanIds[card.Address] = new List<int>();

                // Except also removes duplicate IDs from the selection, because it uses set
                // semantics.
                var availableVlans = selectedVlanIds.Except(usedVlansOnCard).ToList();
                availableMixedVlanIds[card.Address] = availableVlans;

                var childCard = card.GetExtensionChildCard();

                // The child card gets the same list instance as its parent card, not a copy.
                if (childCard != null)
                {
                    // The entry is overwritten if the child card is also in selectedCards or is the
                    // child of two cards, since its address would be set twice.
                    availableMixedVlanIds[childCard.Address] = availableVlans;
                }
            }
            return availableMixedVlanIds;
        }

        /// <summary>
        /// Maps each card address to the manager's used-ID dictionary for that card, with the same
        /// services excluded as in GetAvailableMixedVlanIds.
        /// </summary>
        internal static Dictionary<Address, Dictionary<int, string>> GetUsedMixedVlanIds(List<ICard> selectedCards, List<IService> servicesToExclude, IHierarchicalIdManager<ICard, IService> hierarchicalVlanIdManager)
        {
            Dictionary<Address, Dictionary<int, string>> usedMixedVlanIds = new Dictionary<Address, Dictionary<int, string>>();

            foreach (var card in selectedCards)
            {
                var usedVlansOnCard = hierarchicalVlanIdManager.GetUsedIdsForElement(card, servicesToExclude);
                usedMixedVlanIds[card.Address] = usedVlansOnCard;

                var childCard = card.GetExtensionChildCard();

                if (childCard != null)
                {
                    // The child shares the parent's dictionary instance, and a later card with the
                    // same child overwrites this entry.
                    usedMixedVlanIds[childCard.Address] = usedVlansOnCard;
                }
            }
            return usedMixedVlanIds;
        }

    }
}
