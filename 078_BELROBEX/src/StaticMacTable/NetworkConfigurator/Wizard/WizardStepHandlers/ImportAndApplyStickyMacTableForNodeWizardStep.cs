/*
 * Fetches the selected node's static MAC tables, keyed by hardware port and VFI, and applies each
 * one to the service and port it belongs to. HandleThisStep works out the node from the selected
 * node or port address and builds a port/VFI filter. It then asks the node's static-MAC CSM for
 * the tables. ApplyRetrievedMacTables maps each key to a service by VFI id and to an enabled port
 * by hardware number. For each match it runs the retrieve step, merges in the fetched entries,
 * then runs the apply step, and gathers every entry's errors into the caller's result.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.StaticMacTable.NetworkConfigurator.Service;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Wizard.WizardStepHandlers
{
    /// <summary>
    /// <para>Wizard steps to import sticky mac table of the selected node</para>
    /// </summary>
    public class ImportAndApplyStickyMacTableForNodeWizardStep : AbstractGartavikStaticMacWizardStep
    {
        public ImportAndApplyStickyMacTableForNodeWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// The step does nothing beyond the base handling when the base step failed or no port
        /// address is selected.
        /// </summary>
        public override void HandleThisStep(IStaticMacTableWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            base.HandleThisStep(wizardDataHandler, cookie, ref result);
            
            if (result.Success && wizardDataHandler.SelectedPortAddress != null)
            {
                Address nodeAddress = null;
                INCPort port = null;
                // A node address is used as is, while a port address must resolve to a known port
                // before its node is used; any other address type, or an unknown port, leaves
                // nodeAddress null.
                if (wizardDataHandler.SelectedPortAddress.AddressType == AddressType.NodeAddress)
                {
                    nodeAddress = wizardDataHandler.SelectedPortAddress;
                }
                else if (wizardDataHandler.SelectedPortAddress.AddressType == AddressType.PortAddress)
                {
                    port = NetworkConfigurator.FindPort(wizardDataHandler.SelectedPortAddress);
                    if (port != null)
                    {
                        nodeAddress = wizardDataHandler.SelectedPortAddress.NodeAddress;
                    }
                }

                // Both an unsupported address type and a port that cannot be found end here as
                // invalidAddress.
                if (nodeAddress == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.invalidAddress));
                    return;
                }

                var wfNode = NetworkConfigurator.FindNode(nodeAddress);
                if (wfNode == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotFound, nodeAddress));
                    return;
                }

                // A node whose CSM lacks static MAC table support is reported with the same
                // nodeNotFound code as a missing node.
                var nodeCsm = wfNode.CSM as Service.IStaticMacTableCsm;
                if (nodeCsm == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotFound, nodeAddress));
                    return;
                }
                
                // The port stays null when a whole node was selected, so the filter's port number
                // is 0 in that case.
                var filterKey = GetHardwarePortVfiCombinationFilter(wizardDataHandler, wfNode, port);

                var macTable = nodeCsm.RetrieveStaticMacTable(filterKey, ref result);

                // Tables are applied only when retrieval left the result successful.
                if (result.Success)
                {
                    ApplyRetrievedMacTables(macTable, wfNode, cookie, ref result);
                }
            }
        }

        /// <summary>
        /// <para>Builds the filter from the selected port's hardware number and optional service's VfiId</para>
        /// </summary>
        private HardwarePortVfiCombination GetHardwarePortVfiCombinationFilter(IStaticMacTableWizardDataHandler wizardDataHandler, INode node, INCPort port)
        {
            // The VFI id stays 0 unless a service is selected and its addon is found; then it is
            // that service's VFI id on this node.
            int vfiId = 0;
            if (wizardDataHandler.SelectedServiceAddress != null)
            {
                var addon = this.GetMyAddon(wizardDataHandler);
                if (addon != null)
                {
                    vfiId = addon.Service.FindVfiId(node);
                }
            }

            int hwPortNumber = 0;
            if (port != null)
                hwPortNumber = port.HardwarePortNumber;
            
            return new HardwarePortVfiCombination()
            {
                VfiId = vfiId,
                PortNumber = hwPortNumber
            };
        }

        /// <summary>
        /// For example, a key with VfiId 5 and PortNumber 3 is applied only if some supported
        /// service on the node has VFI id 5 and some enabled port on the node has hardware number
        /// 3.
        /// </summary>
        private void ApplyRetrievedMacTables(Dictionary<HardwarePortVfiCombination, List<StaticMacAddress>> table, INode node, Cookie cookie, ref MethodResult result)
        {
            // Only services with a static MAC addon that reports IsSupportedService take part in
            // the lookups below.
            var allSacs = node.Services.Select(s => s.GetServiceAddon<IStaticMacTableAddon>())
                .Where(addon=> (addon != null && addon.IsSupportedService))
                .ToList();

            var vfiIdToAddon = allSacs.ToDictionary(addon => addon.Service.FindVfiId(node),
                                                    addon => addon.Service.Address);

            //all STATIC MAC table enable ports of additional services
            var stickyPorts = allSacs.SelectMany(addon => addon.GetStaticMacTableEnabledPorts())
                                          .Where(p => p.Node == node)
                                          .GroupBy(p => p.HardwarePortNumber)
                                          .ToDictionary(g => g.Key, g => g.First().Address);

            // Entries whose VfiId or hardware port number has no matching service or enabled port
            // on this node are skipped.
            foreach (var sacData in table)
            {
                // Each entry gets a fresh data handler, so its retrieved table and selection don't
                // carry over to the next entry.
                var lWizardDataHandler = new StaticMacTableWizardDataHandler(new StaticMacTableWizardData(typeof(BELROBEX.NetworkConfigurator.Wizard.StaticMacTableWizard).Name));
                // When several enabled ports share a hardware number, the address used is the
                // first one met, going through the services in order.
                if (!vfiIdToAddon.TryGetValue(sacData.Key.VfiId, out var serviceAddress)
                    || !stickyPorts.TryGetValue(sacData.Key.PortNumber, out var portAddress))
                    continue;
                lWizardDataHandler.SelectedServiceAddress = serviceAddress;
                lWizardDataHandler.SelectedPortAddress = portAddress;

                // Each entry keeps its own result, so a failure on one entry doesn't stop the
                // others from being processed.
                MethodResult localResult = MethodResult.OK;
                // Retrieving first clears the handler's table and loads the port's current entries
                // for that service, so the merge below adds to what the port already holds.
                new RetrieveStaticMacConfigurationWizardStep(NetworkConfigurator).HandleThisStep(lWizardDataHandler,cookie, ref localResult);
                if (localResult.Success)
                {
                    lWizardDataHandler.StaticMacTable.Merge(sacData.Value);
                    new ApplyStaticMacConfigurationWizardStep(NetworkConfigurator).HandleThisStep(lWizardDataHandler, cookie, ref localResult);
                }
                // Errors from each entry, including a failed retrieve, are added to the caller's
                // result.
                result.AddErrorCodes(localResult);
            }
        }
    }
}
