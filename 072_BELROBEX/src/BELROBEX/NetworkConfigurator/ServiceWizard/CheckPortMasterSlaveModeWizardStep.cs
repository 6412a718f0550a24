/*
 * Wizard step that checks the user's master/slave choice and copies it onto the ports. It resolves
 * each selected address to a port and counts masters and slaves among the ports that support
 * Serial Ethernet. It also collects the nodes those ports sit on. It then tests the counts against
 * the SerialEthernet limits and requires more than one node. The first rule that fails adds one
 * error code to result and ends the step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Wizard step that checks the master/slave mode of the selected ports
    /// </summary>
    class CheckPortMasterSlaveModeWizardStep : WizardStepHandler<ISerialEthernetWizardDataHandler, SerialEthernet>
    {
        public CheckPortMasterSlaveModeWizardStep(INetworkConfigurator nc)
            : base(nc)
        {

        }

        public override void HandleThisStep(ISerialEthernetWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            int numOfMasters = 0;
            int numOfSlaves = 0;
            List<Address> nodesInService = new List<Address>();
            // The handler builds this dictionary afresh from its stored port list on every read.
            Dictionary<Address, bool> selectedMode = wizardDataHandler.SelectedModePerPort;

            // A null or empty selection gets the same error as a selection that has masters but no
            // slave.
            if (selectedMode == null || selectedMode.Count == 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.serialEthernetAtLeastOneMasterAndOneSlavePortToBeDefined));
                return;
            }

            foreach (KeyValuePair<Address, bool> keyValuePair in selectedMode)
            {
                Address portAddress = keyValuePair.Key;
                // Addresses that do not resolve to a port, or whose port lacks Serial Ethernet
                // support, are skipped and not counted.
                INCPort port = FindElement<INCPort>(portAddress);
                if (port != null)
                {
                    var serEthPort = port as INCPortServiceSerialEthernet;

                    if (serEthPort != null)
                    {
                        // The node list feeds the final check that the ports span more than one
                        // node.
                        nodesInService.AddIfNotInList(port.NodeAddress);
                        // The flag is written here, before any count check, so ports keep the new
                        // value even if the step then reports an error.
                        serEthPort.IsMaster = keyValuePair.Value;
                        if (keyValuePair.Value == true)
                        {
                            numOfMasters++;
                        }
                        else
                        {
                            numOfSlaves++;
                        }
                    }
                }
            }

            // The order of the checks decides which error is reported. For example, zero masters
            // and zero slaves reports a missing master. Three masters over a limit of two reports
            // too many masters, and the slaves are not checked.
            if (numOfMasters == 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.serialEthernetAtLeastOneMasterPortToBeDefined));
                return;
            }
            else if (numOfMasters > SerialEthernet.MaximumNumberOfMasters)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.serialEthernetTooMuchMasterPortsDefined, SerialEthernet.MaximumNumberOfMasters));
                return;
            }
            else if (numOfSlaves == 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.serialEthernetAtLeastOneMasterAndOneSlavePortToBeDefined));
                return;
            }
            else if (numOfSlaves > SerialEthernet.MaximumNumberOfSlaves)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.serialEthernetTooMuchSlavePortsDefined, SerialEthernet.MaximumNumberOfSlaves));
                return;
            }
            // Example: one master and one slave on the same node pass every count check, but the
            // node list has one entry, so the step fails here.
            if (nodesInService.Count <= 1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.serialEthernetAtLeastTwoPortsFromDifferentNodesToBeDefined));
                return;
            }
        }
    }
}
