using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Common.Model;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Step 1 of the TDM wizard: narrows the free ports for RS530 to those whose paired serial port
    /// is free, and for CEP lists the free timeslots per port.
    /// </summary>
    public class FindAvailableTdmPortsWizardHandler : GetFreePortsWizardStep<ITdmServicePort, ITdmWizardDataHandler, CircuitEmulation>
    {
        /// <summary>
        /// A port counts as free when it cannot be found or carries no service.
        /// </summary>
        private bool CheckAvailableSerialPortsForOtherServices(Address address)
        {
            var port = FindElement<ITdmServicePort>(address);
            return ((port == null) || (port.Services.Count == 0));
        }

        public FindAvailableTdmPortsWizardHandler(INetworkConfigurator nc) : base(nc) { }

        private bool IsCheckValidOnAccompanyingSerialPorts(ITdmWizardDataHandler wizardDataHandler, Address portAddr)
        {
            bool result = true;
            bool checkSerialPorts = false;

            // if TDM RS530 was selected serial ports, which are accompanying fast serial port have to be free
            if (wizardDataHandler.TdmProtocol == TdmDefines.TdmProtocol.Serial)
            {
                // if TDM RS530 is used, FAST serial ports (2(P3), 4(P5), 6(P7)) have accompanying serial port P4(P6), P6(P8), P8(P10)
                // however, if RS530 full mode or asynchronus with 10MBit/s is used, only every second of these accompanying ports only has a TX or RX connector
                // therefore the free ports which are tested, depend of the used profile
                if (portAddr.Number == 2 || portAddr.Number == 4 || portAddr.Number == 6)
                {
                    if (wizardDataHandler.FullMode)
                    {
                        // to accompany FAST the slower port can have 2, 8, 16 or 34MBit/s because all use the same used clock mode
                        checkSerialPorts = true;
                    }
                    else if ((wizardDataHandler.SerialSyncInterface == TdmDefines.SerialSyncInterface.RS_530A) &&
                        (wizardDataHandler.SerialSyncType == TdmDefines.SerialSyncType.X21_V35))
                    {
                        checkSerialPorts = true;
                    }

                    // this are the ports which belong to the FASTSERIAl Port
                    if (checkSerialPorts)
                    {
                        // The partner is the next port on the same parent: Id + 1, name "P" + (Id
                        // + 1) and Number + 1, e.g. number 4 is paired with number 5.
                        result = CheckAvailableSerialPortsForOtherServices(Address.CreateAddress(portAddr.ParentAddress, portAddr.Id + 1,
                                "P" + (portAddr.Id + 1).ToString(), portAddr.Number + 1, portAddr.AddressType, portAddr.AddressSubtype));
                    }
                }
            }

            return result;
        }

        public override void HandleThisStep(ITdmWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            base.HandleThisStep(wizardDataHandler, cookie, ref result);

            // check here for RS530
            if (wizardDataHandler.TdmProtocol == TdmDefines.TdmProtocol.Serial)
            {
                // All ports on RS530 cards are normally free ->
                // only check, if out of an even accompanying serial port for a odd fastserial port is selected
                // if not remove the odd serial port and the nodes
                var tAvailPorts = new List<Address>();
                var tAvailNodes = new List<Address>();

                // AddIfNotInList keeps nodes unique even when several ports of one node pass.
                foreach (Address tAddressOfPortToCheck in wizardDataHandler.AvailablePorts)
                {
                    if (IsCheckValidOnAccompanyingSerialPorts(wizardDataHandler, tAddressOfPortToCheck))
                    {
                        tAvailPorts.AddIfNotInList(tAddressOfPortToCheck);
                        tAvailNodes.AddIfNotInList(tAddressOfPortToCheck.NodeAddress);
                    }
                }

                // Replaces both lists, so a node drops out once none of its ports pass.
                wizardDataHandler.AvailablePorts = tAvailPorts;
                wizardDataHandler.AvailableNodes = tAvailNodes;
            }

            if (wizardDataHandler.TdmType == TdmDefines.TdmType.CEP)
            {
                // CEP: find out which timeslots are available for each port
                var availableTimeSlotsPerPort = new Dictionary<Address, List<int>>();

                foreach (Address portAddress in wizardDataHandler.AvailablePorts)
                {
                    var port = FindElement<ITdmServicePort>(portAddress);
                    if (port != null)
                    {
                        // The address is built from the service type and name, so it is the same
                        // on every loop pass.
                        var serviceAddress = Address.CreateServiceAddress(wizardDataHandler.ServiceType, wizardDataHandler.ServiceName, AddressSubtypes.CHANNEL);
                        // Add throws if an address occurs twice in AvailablePorts; ports that
                        // cannot be found get no entry.
                        availableTimeSlotsPerPort.Add(portAddress, port.GetAvailableTimeslotsForService(serviceAddress, true));
                    }
                }

                wizardDataHandler.AvailableTimeslotsPerPort = availableTimeSlotsPerPort;
            }
        }
    }
}
