/*
 * Checks the wizard's selected service, selected port and edited static MAC table. If every check
 * passes, it writes the table to the port through the selected service's addon and marks that
 * service as changed. Each check returns at once when result has already failed, so the first
 * failure stops the rest of the chain. Some checks run other wizard steps on the same data
 * handler, so this step also refreshes AvailableServices, AvailablePorts, ProbePortsServiceAddress
 * and the count fields. The edited table is normalized before the limit and duplicate checks run.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.StaticMacTable.NetworkConfigurator.Service;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Wizard.WizardStepHandlers
{
    public class ApplyStaticMacConfigurationWizardStep : AbstractGartavikStaticMacWizardStep
    {
        public ApplyStaticMacConfigurationWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IStaticMacTableWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            base.HandleThisStep(wizardDataHandler, cookie, ref result);

            ValidateDataHandler(wizardDataHandler, ref result);

            // Any validation error means nothing is written to the port.
            if (result.Success)
            {
                // ValidateSelectedPort has set ProbePortsServiceAddress to the selected service,
                // so the addon found here belongs to that service.
                var helper = GetMyAddon(wizardDataHandler);
                // Without a matching addon the step writes nothing, yet result stays successful.
                if (helper != null)
                {
                    var port = NetworkConfigurator.FindPort(wizardDataHandler.SelectedPortAddress);
                    helper.SetStaticMacTableForPort(port, wizardDataHandler.StaticMacTable);
                    AddChangedElement(helper.Service);
                }
            }
        }

        /// <summary>
        /// The order matters. The port check reuses the selected service, and the limit and
        /// duplicate checks work on the table that the address check has normalized.
        /// </summary>
        private void ValidateDataHandler(IStaticMacTableWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            if (!result.Success)
                return;

            ValidateSelectedService(wizardDataHandler, ref result);
            ValidateSelectedPort(wizardDataHandler, ref result);
            ValidateStaticMacTableValidateMyAddresses(wizardDataHandler, ref result);
            ValidateStaticMacTableLimits(wizardDataHandler, ref result);
            ValidateStaticMacTableCheckForDuplicates(wizardDataHandler, ref result);
        }

        private void ValidateSelectedService(IStaticMacTableWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            if (!result.Success)
                return;

            if (wizardDataHandler.SelectedServiceAddress == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.StaticMacTableNoServiceSelected));
                return;
            }

            if (wizardDataHandler.SelectedServiceAddress.AddressType != AddressType.ServiceAddress)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.StaticMacTableNotAServiceSelected,
                    wizardDataHandler.SelectedServiceAddress));
                return;
            }

            // Refreshes AvailableServices from the currently supported addons, so that the
            // membership test below reflects the live configuration.
            var currentServices = new RetrieveStaticMacTableEnabledServicesWizardStep(NetworkConfigurator);
            currentServices.HandleThisStep(wizardDataHandler, Cookie, ref result);
            if (!result.Success)
                return;

            if (!wizardDataHandler.AvailableServices.Contains(wizardDataHandler.SelectedServiceAddress))
            {
                result.AddErrorCode(new NCMethodResult(
                    NCErrorCode.StaticMacTableServiceNotValid,
                    wizardDataHandler.SelectedServiceAddress));
            }
        }

        private void ValidateSelectedPort(IStaticMacTableWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            if (!result.Success)
                return;

            if (wizardDataHandler.SelectedPortAddress == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.StaticMacTableNoPortSelected));
                return;
            }

            if (wizardDataHandler.SelectedPortAddress.AddressType != AddressType.PortAddress)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.StaticMacTableNotAPortSelected,
                            wizardDataHandler.SelectedPortAddress));
                return;
            }
            // Points the port-retrieval step at the selected service. That step does nothing when
            // this address is null.
            wizardDataHandler.ProbePortsServiceAddress = wizardDataHandler.SelectedServiceAddress;
            var currentPorts = new RetrieveAvailablePortsForProbedServiceWizardStep(NetworkConfigurator);
            currentPorts.HandleThisStep(wizardDataHandler, Cookie, ref result);
            if (!result.Success)
                return;

            // AvailablePorts now holds only the static-MAC-enabled ports of the selected service.
            if (!wizardDataHandler.AvailablePorts.Contains(wizardDataHandler.SelectedPortAddress))
            {
                result.AddErrorCode(new NCMethodResult(
                    NCErrorCode.StaticMacTablePortNotValid,
                            wizardDataHandler.SelectedPortAddress, wizardDataHandler.SelectedServiceAddress));
            }
        }

        private void ValidateStaticMacTableValidateMyAddresses(IStaticMacTableWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            if (!result.Success)
                return;

            // Each entry is cleaned, then duplicates are removed by MAC value through the
            // comparer, and the result goes through GetNonEmpty.
            var equalityComparer = new IStaticMacAddressEqualityComparer();
            var mergedData = wizardDataHandler.StaticMacTable
                                              .Select(m => CleanUpMacAddress(m))
                                              .Distinct(equalityComparer)
                                              .GetNonEmpty();

            // The normalized table replaces the handler's table, so the caller sees it even if a
            // later check fails.
            wizardDataHandler.StaticMacTable = mergedData.ToStaticMacAddressList();
            foreach (var macAddress in wizardDataHandler.StaticMacTable)
            {
                // Only the first invalid MAC is reported.
                if (!IsValidMacAddress(macAddress))
                {
                    result.AddErrorCode(new NCMethodResult(
                                    NCErrorCode.StaticMacTableMacNotValid, macAddress.MacData));
                    return;
                }
            }
        }

        /// <summary>
        /// Removes every non-hex character and requires exactly 12 hex digits; any other length
        /// becomes an empty string. A null MacData is treated as empty. For example,
        /// "00-1a-2B-3c-4D-5e" becomes "001a2B3c4D5e" and then "00:1a:2B:3c:4D:5e", with letter
        /// case kept. The source type is copied over unchanged.
        /// </summary>
        private StaticMacAddress CleanUpMacAddress(StaticMacAddress staticMac)
        {
            var macData = staticMac.MacData ?? "";
            macData = Regex.Replace(macData, @"[^a-fA-F0-9]", "");
            if (macData.Length != 12)
            {
                macData = "";
            }
            else
            {
                // Every pair of characters gets a colon after it, and TrimEnd drops the final one.
                macData = Regex.Replace(macData, ".{2}", "$0:").TrimEnd(':');
            }

            return new StaticMacAddress(macData, staticMac.SourceType);
        }

        /// <summary>
        /// Only the first octet is parsed as hex and tested on its low (group) bit. For example,
        /// "01:00:5E:00:00:01" gives 0x01 and is rejected, while "00:1a:..." gives 0 and is
        /// accepted.
        /// </summary>
        private bool IsValidMacAddress(StaticMacAddress mac)
        {
            if (string.IsNullOrEmpty(mac.MacData))
                return false;

            var value = int.Parse(mac.MacData.Split(':').First(), NumberStyles.HexNumber);

            if ((value & 0x1) != 0)
                return false; // Multicast bit must not set

            return true;
        }

        /// <summary>
        /// Counts the entries that GetNonDeleted keeps and applies two caps of 2000: one for the
        /// port's own table and one for that table plus OtherMacsOnNode.
        /// </summary>
        private void ValidateStaticMacTableLimits(IStaticMacTableWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            if (!result.Success)
                return;

            var macTableSize = wizardDataHandler.StaticMacTable.GetNonDeleted().Count;
            // No return follows this error, so the node check below still runs.
            if (macTableSize > 2000)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.StaticMacTableMacTooManyStaticMacsOnVfiPort,
                    2000, wizardDataHandler.SelectedServiceAddress, wizardDataHandler.SelectedPortAddress));
            }

            // A count of 0 leads to running the retrieve step to fill OtherMacsOnNode, so a real 0
            // triggers the retrieval on every call. The edited table is copied and restored around
            // that call, so whatever the step writes to StaticMacTable does not replace it.
            if (wizardDataHandler.OtherMacsOnNode == 0)
            {
                var savedData = wizardDataHandler.StaticMacTable.ToList();
                var retrieveStaticMacWizardStep = new RetrieveStaticMacConfigurationWizardStep(NetworkConfigurator);
                retrieveStaticMacWizardStep.HandleThisStep(wizardDataHandler, Cookie, ref result);
                wizardDataHandler.StaticMacTable = savedData;
            }
            // This uses the size of the edited table measured before the retrieval. For example,
            // 1500 entries plus 600 other MACs gives 2100, which is over 2000 and reports the node
            // error.
            if ((macTableSize + wizardDataHandler.OtherMacsOnNode) > 2000)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.StaticMacTableMacTooManyStaticMacsOnNode,
                2000, wizardDataHandler.SelectedPortAddress.NodeAddress, wizardDataHandler.SelectedServiceAddress, wizardDataHandler.SelectedPortAddress));
            }
        }

        /// <summary>
        /// Compares the edited table with the stored tables of the selected service's other enabled
        /// ports on the same node. The first MAC found on both is reported together with both ports
        /// and the node.
        /// </summary>
        private void ValidateStaticMacTableCheckForDuplicates(IStaticMacTableWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            if (!result.Success)
                return;

            var selectedPort = NetworkConfigurator.FindPort(wizardDataHandler.SelectedPortAddress);
            var nodeAddress = wizardDataHandler.SelectedPortAddress.NodeAddress;
            // Single throws when the port does not carry exactly one service with the selected
            // address.
            var tableData = selectedPort.Services.Single(s => s.Address.Equals(wizardDataHandler.SelectedServiceAddress))
                .GetServiceAddon<IStaticMacTableAddon>();

            var otherPorts = tableData.GetStaticMacTableEnabledPorts().Where(p => p.NodeAddress.Equals(nodeAddress))
                .Except(new[] { selectedPort });
            var equalityComparer = new IStaticMacAddressEqualityComparer();
            foreach (var port in otherPorts)
            {
                var otherData = tableData.GetStaticMacTableForPort(port);
                // Ports with no stored table are skipped.
                if (otherData != null)
                {
                    var duplicate = otherData.Intersect(wizardDataHandler.StaticMacTable, equalityComparer).FirstOrDefault();
                    if (duplicate != null)
                    {
                        result.AddErrorCode(new NCMethodResult(
                                    NCErrorCode.StaticMacTableDuplicateMacOnNodeInDifferentPorts, 
                                    duplicate.MacData, selectedPort, port, nodeAddress));
                        return;
                    }
                }
            }
        }
    }
}
