/*
 * Reads the device's current static MAC table for the selected port and service from the node's
 * CSM. It keeps the raw entries in RetrievedMacTable and the result of StaticMacTable.Merge with
 * them in NewRetrievedMacTable. Both lists are cleared first, so a failed or skipped read leaves
 * them empty.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.StaticMacTable.NetworkConfigurator.Service;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Wizard.WizardStepHandlers
{
    public class ImportStickyMacTableForServicePortCombinationWizardStep : AbstractGartavikStaticMacWizardStep
    {
        public ImportStickyMacTableForServicePortCombinationWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IStaticMacTableWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            base.HandleThisStep(wizardDataHandler, cookie, ref result);

            wizardDataHandler.RetrievedMacTable.Clear();
            wizardDataHandler.NewRetrievedMacTable.Clear();

            if (result.Success)
            {
                var helper = GetMyAddon(wizardDataHandler);
                // SelectedPortAddress must not be null here; its NodeAddress is used to find the
                // node.
                var node = NetworkConfigurator.FindNode(wizardDataHandler.SelectedPortAddress.NodeAddress);
                if (helper != null && node != null)
                {
                    // Only nodes whose CSM implements IStaticMacTableCsm can be read; any other
                    // node is skipped without an error.
                    var staticMacCsm = node.CSM as IStaticMacTableCsm;
                    var port = NetworkConfigurator.FindPort(wizardDataHandler.SelectedPortAddress);
                    if (staticMacCsm != null && port != null)
                    {
                        // The device table is addressed by the service's VFI id on this node
                        // together with the port's hardware number.
                        var combination = new HardwarePortVfiCombination
                        {
                            VfiId = helper.Service.FindVfiId(node),
                            PortNumber = port.HardwarePortNumber,
                        };
                        var tableData = staticMacCsm.RetrieveStaticMacTable(combination, ref result);
                        // A read that fails through result adds nothing to either list.
                        if (result.Success)
                        {
                            var retrievedTable = tableData.GetDictList(combination);
                            var newTable = wizardDataHandler.StaticMacTable.Merge(retrievedTable);

                            wizardDataHandler.NewRetrievedMacTable.AddRange(newTable);
                            wizardDataHandler.RetrievedMacTable.AddRange(retrievedTable);
                        }
                    }
                }
            }
        }
    }
}
