using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Helper class for creating wizard data handlers for parent and child services.
    /// </summary>
    static class MixedVlanDataHandlerHelper
    {
        /// <summary>
        /// Creates a wizard datahandler to create the parent vlan service.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data used to create the parent service.</param>
        /// <returns>Copy of the WizardDataHandler treated as a parent service.</returns>
        public static DatahandlerServiceWizardEthernet CreateDataHandlerForParentService(DatahandlerServiceWizardEthernet wizardDataHandler)
        {
            DatahandlerServiceWizardEthernet parentWizardData = new DatahandlerServiceWizardEthernet((WCFWizardData)WCFWizardData.Clone(wizardDataHandler.WizardData as ServiceWizardEthernetWizardData));
            var swPortTaggedVlans = new Dictionary<Address, EthernetPortVlanTagUntagConfig>();
            var swPortVlans = parentWizardData.GetPortVlanIdList();
            // Only ports with no VLAN list, or an empty one, keep their tag/untag setup in the
            // parent; ports that belong to VLANs are set up by the child services.
            foreach (var tagConf in parentWizardData.VlanTagUntagConfigPerPort)
            {
                List<int> vlanList;
                if (!(swPortVlans.TryGetValue(tagConf.Key, out vlanList) && vlanList.Any()))
                {
                    swPortTaggedVlans.Add(tagConf.Key, tagConf.Value);
                }
            }

            // Empties the per-port VLAN lists of the cloned data so the parent carries no VLAN
            // membership; this assumes GetPortVlanIdList hands back lists that the data handler
            // keeps.
            foreach (var swPortAndList in swPortVlans)
            {
                swPortAndList.Value.Clear();
            }

            parentWizardData.IsParentService = true;
            parentWizardData.VlanTagUntagConfigPerPort = swPortTaggedVlans;

            return parentWizardData;
        }
        /// <summary>
        /// Creates a wizard datahandler to create the child vlan service for a specific vlan.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data used to create the child service.</param>
        /// <param name="vlanId">The vlan id for which the child shall be created.</param>
        /// <param name="childParent">Child parent card mapping.</param>
        /// <returns><see cref="DatahandlerServiceWizardEthernet"/> treated as child service for the specific vlan id.</returns>
        public static DatahandlerServiceWizardEthernet CreateChildServiceDataHandlerForVlan(DatahandlerServiceWizardEthernet wizardDataHandler, int vlanId, Dictionary<Address, Address> childParent)
        {
            DatahandlerServiceWizardEthernet childWizardData = new DatahandlerServiceWizardEthernet((WCFWizardData)(wizardDataHandler.WizardData.Clone() as ServiceWizardEthernetWizardData));

            // The indexer throws if vlanId is not among the selected mixed VLANs; a null or empty
            // name is replaced further down.
            string vlanName = childWizardData.SelectedMixedVlanIDsAndNames[vlanId];
            // The flag is set before ports are removed so that the selection may be changed.
            childWizardData.IsModifying = true; //To be able to change ports.

            RemoveAllNonSwitchPortsAndAllPortsNotUsedInVlan(vlanId, childWizardData, childParent);
            var newSelectedPorts = new Dictionary<Address, EthernetPortVlanTagUntagConfig>();

            Address createdService;
            foreach (var swPort in childWizardData.SelectedPorts)
            {
                Dictionary<int, EthernetPortVlanTagUntagConfig> configDict;

                if (!childWizardData.VlanTagUntagConfigPerSwitchPortForMixedService.TryGetValue(swPort, out configDict))
                {
                    // A selected port with no mixed-service setup gets a default setup for this
                    // child's VLAN.
                    EthernetPortVlanTagUntagConfig portVlanTagUntagConfig = new EthernetPortVlanTagUntagConfig(swPort, vlanId);
                    newSelectedPorts.Add(swPort, portVlanTagUntagConfig);
                }
                else
                {
                    EthernetPortVlanTagUntagConfig config;

                    if (!configDict.TryGetValue(vlanId, out config))
                    {
                        // The port is set up for the mixed service but not for this VLAN, so it
                        // gets VLAN -1 and untagged traffic is dropped instead of landing in this
                        // child.
                        config = new EthernetPortVlanTagUntagConfig(swPort, -1); // -1 to drop untagged traffic
                    }

                    newSelectedPorts.Add(swPort, config);
                }
            }
            childWizardData.VlanTagUntagConfigPerPort = newSelectedPorts;
            // The child's default VLAN is the VLAN it was made for.
            childWizardData.DefaultVlan = vlanId;
            if (string.IsNullOrEmpty(vlanName))
            {
                // Example: service "Office" and VLAN 20 give "Office (20)".
                vlanName = string.Format("{0} ({1})", childWizardData.ServiceName, vlanId);
            }
            childWizardData.ServiceName = vlanName;
            childWizardData.IsChildService = true;
            // Cleared first so a clone never keeps the parent's created service; it is set only if
            // a child for this VLAN already exists.
            childWizardData.CreatedService = null;
            if (childWizardData.CreatedChildServices != null && childWizardData.CreatedChildServices.TryGetValue(vlanId, out createdService))
            {
                childWizardData.CreatedService = createdService;
            }
            return childWizardData;
        }

        /// <summary>
        /// Removes all ports for a child service wizard data datahandler that are not switch ports and not used in a specific vlan.
        /// </summary>
        /// <param name="vlan">The vlan for which the wizard datahandler is created.</param>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="parentChild">The parent child cards relations.</param>
        private static void RemoveAllNonSwitchPortsAndAllPortsNotUsedInVlan(int vlan, DatahandlerServiceWizardEthernet wizardDataHandler, Dictionary<Address, Address> parentChild)
        {
            var portVlanIdList = wizardDataHandler.GetPortVlanIdList();

            foreach (var kvp in portVlanIdList)
            {
                // Iterates backwards so RemoveAt does not shift entries that have not been checked
                // yet; afterwards each list holds only entries equal to vlan, or is empty.
                for (int lstIndex = kvp.Value.Count - 1; lstIndex >= 0; lstIndex--)
                {
                    var vlanId = kvp.Value[lstIndex];
                    if (!vlanId.Equals(vlan))
                    {
                        kvp.Value.RemoveAt(lstIndex);
                    }
                }
            }

            // Cards that still have a port in this VLAN after filtering; extension cards mapped in
            // parentChild are added below, so their backend switch ports are kept as well.
            var involvedCards = portVlanIdList.Where(c => c.Value.Any()).Select(s => s.Key.ParentAddress).Distinct().ToList();

            // Loops over a copy because involvedCards grows inside the loop.
            foreach (var involvedCard in new List<Address>(involvedCards))
            {
                if (parentChild.ContainsKey(involvedCard))
                {
                    involvedCards.Add(parentChild[involvedCard]);
                }
            }

            // Backend switch ports on involved cards are never removed, even when their VLAN list
            // is empty.
            var addToRemove = wizardDataHandler.AllBackendSwitchPortsInTheNetwork.Where(p => involvedCards.Contains(p.ParentAddress)).ToList();
            // Ports whose VLAN list is now empty are not in this VLAN and are dropped unless they
            // are kept backend ports.
            var portsToRemove = portVlanIdList.Where(c => c.Value.Count == 0).Select(s => s.Key).Except(addToRemove).ToList();
            // Selected ports with no VLAN entry are dropped too, except kept backend ports and VRF
            // ports.
            portsToRemove.AddRange(wizardDataHandler.SelectedPorts.Where(p => !portVlanIdList.ContainsKey(p)).Except(addToRemove).Except(wizardDataHandler.SelectedVrfPorts).ToList());

            foreach (var port in portsToRemove)
            {
                wizardDataHandler.RemoveSelectedPorts(port);
            }
        }

        /// <summary>
        /// Checks if the wizard data contains mixed vlan services.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <returns>True if the wizard data contains mixed vlan services, otherwise false.</returns>
        public static bool WizardDataContainsMixedVlanServices(IServiceWizardDataHandler wizardDataHandler)
        {
            var wizardDataEthernet = wizardDataHandler as DatahandlerServiceWizardEthernet;
            return wizardDataEthernet != null && wizardDataEthernet.ContainsMixedVlanServices;
        }
       
        /// <summary>
        /// Checks if a wizard data is containing valid mixed vlan tagging untagging data.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data handler.</param>
        /// <param name="result">The result.</param>
        /// <returns>True if the wizard data is contaning valid data, otherwise false.</returns>
        public static bool DataContainsValidMixedVlanTaggingUntaggingData(DatahandlerServiceWizardEthernet wizardDataHandler, ref MethodResult result)
        {
            // Ingress convert mode of untagged to tagged shall only be allowed for one vlan per switch port in case of mixed services
            if (wizardDataHandler.VlanTagUntagConfigPerSwitchPortForMixedService.Where(kvp => kvp.Value.Count(v => v.Value.IngressConvertUntagged == EthernetDefines.IngressConvertMode.Tag) > 1).Select(kvp => kvp.Key).ToList().Any())
            {                
               result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotSetIngressTaggingMoreThanOnce));
               return false;
            }
            // Egress convert mode of tagged to untagged shall only be allowed for one vlan per switch port in case of mixed services
            if (wizardDataHandler.VlanTagUntagConfigPerSwitchPortForMixedService.Where(kvp => kvp.Value.Count(v => v.Value.EgressConvertMode == EthernetDefines.VlanTagConversionMode.Untag) > 1).Select(kvp => kvp.Key).ToList().Any())
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotSetEgressUnTaggingMoreThanOnce));
                return false;
            }
            
            return true;
        }
       
        /// <summary>
        /// Maps each extension card that has a selected front port to its extension parent card.
        /// Backend ports are skipped, and each card is added only once.
        /// </summary>
        public static Dictionary<Address, Address> GetExtensionChildParentRelations(DatahandlerServiceWizardEthernet wizardDataHandler, INetworkConfigurator owner, ref MethodResult result)
        {
            Dictionary<Address, Address> extensionCards = new Dictionary<Address, Address>();
            // Makes a new handler over the same wizard data instead of a clone, so no copy is made
            // just to read the selected ports.
            DatahandlerServiceWizardEthernet helper = new DatahandlerServiceWizardEthernet(wizardDataHandler.WizardData);
            var foundPorts = owner.FindElements<INCPort>(helper.SelectedPorts, ref result);
            foreach (INCPort port in foundPorts)
            {
                if (!port.IsBackEndPort)
                {
                    ICard parentCard = port.Card.GetExtensionParentCard();
                    // Cards with no extension parent are left out; the ContainsKey check stops Add
                    // from throwing when several ports sit on one card.
                    if (parentCard != null && !extensionCards.ContainsKey(port.Card.Address))
                    {
                        extensionCards.Add(port.Card.Address, parentCard.Address);
                    }
                }
            }

            return extensionCards;
        }

    }

}
