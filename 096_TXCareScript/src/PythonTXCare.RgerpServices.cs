/*
 * Drives the network configurator's ring-protection (MRP and RGERP) and service wizards from
 * script commands, through shared Context state: Context.WizardData, Context.Cookie and the
 * per-wizard data handlers. Most commands come in pairs: a public method that takes strings,
 * converts them and sends any exception to Context.ReportError, and an overload that calls
 * Context.StartScript, goes on only when that succeeded and the context is authenticated, changes
 * the handler and calls Report. The create and modify commands set Context.WizardData so that
 * later setters act on that wizard. Several commands briefly switch the wizard step to query the
 * server, then put the previous step back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.LanWan;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using BELROBEX.NetworkConfigurator.Wizard;
using MethodResult = BELROBEX.Common.MethodResult;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        #region MRP
        /// <summary>
        /// Replaces the MRP handler's port list with exactly these two ports and asks the server
        /// which port combinations are available for them.
        /// </summary>
        internal static void InsertPortCombinationMRP(Address firstPortAddress, Address secondPortAddress, ref MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                MRPDataHandler dataHandler = GetDataHandlerOfType<MRPDataHandler>();
                dataHandler.InsertedPorts = new List<Address> { firstPortAddress, secondPortAddress };
                // The current step is saved because GetAvailablePortCombinations is only a query.
                // Restoring it afterwards means the wizard's next real step resumes where the user
                // left off instead of repeating the query.
                RingProtectionWizardStep oldStep = dataHandler.WizardStep;
                dataHandler.WizardStep = RingProtectionWizardStep.GetAvailablePortCombinations;
                // The step's outcome overwrites result, and the reply is loaded into the handler
                // whether or not the step succeeded, so Report below shows the server's verdict on
                // the ports.
                Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                dataHandler.LoadWizardData(Context.WizardData);
                dataHandler.WizardStep = oldStep;
                Report(nameof(InsertPortCombinationMRP), new[] { firstPortAddress.ToString(), secondPortAddress.ToString() }, result);
            }
        }

        public static void SetVlanIdMRP(string vlanId)
        {
            try
            {
                MethodResult result = MethodResult.OK;
                // Conversion with ToInt happens inside the try, so any exception from converting
                // or from the overload ends up in ReportError. The MethodResult is not returned to
                // the caller.
                SetVlanIdMRP(vlanId.ToInt(), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetVlanIdMRP(int vlanId, ref MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                MRPDataHandler dataHandler = GetDataHandlerOfType<MRPDataHandler>();
                // Only stores the VLAN on the handler; nothing is sent to the server until a later
                // wizard step.
                dataHandler.VlanId = vlanId;
                Report(nameof(SetVlanIdMRP), new[] { vlanId.ToString() }, result);
            }
        }

        public static void SetServiceMRP(string serviceAddress)
        {
            try
            {
                MethodResult result = MethodResult.OK;
                SetServiceMRP(serviceAddress, ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetServiceMRP(string serviceAddress, ref MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                MRPDataHandler dataHandler = GetDataHandlerOfType<MRPDataHandler>();
                // The service string is turned into an Address with GetAddress before it is
                // stored, so a malformed address fails here, inside the public wrapper's try.
                dataHandler.SelectedServiceAddress = GetAddress(serviceAddress);
                Report(nameof(SetServiceMRP), new[] { serviceAddress }, result);
            }
        }

        #endregion

        #region RGERP

        /// <summary>
        /// Creates a new handler bound to the RGERP wizard type on every call, unlike the setters,
        /// which use GetDataHandlerOfType.
        /// </summary>
        private static RGERPDataHandler GetRGERPDataHandler()
        {
            return CreateDataHandlerOfType<RGERPDataHandler>(RGERPWizard.WizardType);
        }

        /// <summary>
        /// Start the RGERP creation wizard with the selected protocol
        /// </summary>
        /// <param name="protocol">Protocol Name</param>
        public static void CreateRGERP(string protocol)
        {
            try
            {
                MethodResult result = MethodResult.OK;
                // The public parameter is named protocol, but it is passed on as the wizard's
                // Name.
                CreateRGERP(protocol, ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Start the RGERP creation wizard with the selected protocol
        /// </summary>
        /// <param name="name">Protocol Name</param>
        internal static void CreateRGERP(string name, ref MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                RGERPDataHandler dataHandler = GetRGERPDataHandler();
                // No server call is made here. The handler is only put at the VerifyName step with
                // the name set, and its WizardData becomes Context.WizardData, so later RGERP
                // setters and wizard steps work on this new wizard.
                dataHandler.WizardStep = RingProtectionWizardStep.VerifyName;
                dataHandler.Name = name;
                Context.WizardData = dataHandler.WizardData;
                Report(nameof(CreateRGERP), new[] { name }, result);
            }
        }

        /// <summary>
        /// Retrieve the RGERP WCF-data based on the Protocol Address
        /// </summary>
        /// <param name="address">Protocol Address</param>
        /// <param name="result">MethodResult</param>
        /// <returns>The RGERP protocol datahandler</returns>
        public static RGERPDataHandler RetrieveRGERPInstance(Address address, ref MethodResult result)
        {
            // Runs two server steps on a fresh handler: RetrieveRingProtection fetches the
            // protocol at address, and VerifyRingProtection runs only if that succeeded. Each
            // reply is loaded into the handler. It does not call StartScript itself, and it
            // returns the handler even when a step fails, so callers must check result.
            RGERPDataHandler dataHandler = GetRGERPDataHandler();
            dataHandler.WizardStep = RingProtectionWizardStep.RetrieveRingProtection;
            dataHandler.CreatedProtocol = address;
            // The request sent is Context.WizardData, not the local handler's data. The reply
            // replaces Context.WizardData, which is why PrintRGERP reads its output from the
            // context.
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            if (result.Success)
            {
                dataHandler.LoadWizardData(Context.WizardData);
                dataHandler.WizardStep = RingProtectionWizardStep.VerifyRingProtection;
                Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                dataHandler.LoadWizardData(Context.WizardData);
            }
            return dataHandler;
        }

        /// <summary>
        /// Print all RGERP settings
        /// </summary>
        /// <param name="address">Protocol Address</param>
        public static void PrintRGERP(string address)
        {
            // Uses the shared Try helper instead of an explicit try/catch with a local
            // MethodResult.
            Try(result => PrintRGERP(address, ref result));
        }

        internal static void PrintRGERP(string protocolAddress, ref MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                try
                {
                    // The returned handler is discarded. ReportRGERPInstance rebuilds one from
                    // Context.WizardData, which the retrieve and verify steps left holding the
                    // server's reply.
                    RetrieveRGERPInstance(GetAddress(protocolAddress), ref result);
                    // Report runs before the settings are printed and on failure too. The settings
                    // block is printed only when both retrieve steps succeeded.
                    Report(nameof(PrintRGERP), new[] { protocolAddress }, result);
                    if (result.Success)
                    {
                        ReportRGERPInstance(Context.WizardData);
                    }
                }
                catch (Exception ex)
                {
                    Context.ReportError(ex.Message);
                }
            }
        }

        private static void ReportRGERPInstance(WCFWizardData wizardData)
        {
            // Builds a handler over the given wizard data, so the printout reflects the server's
            // reply rather than any locally edited handler.
            RGERPDataHandler dataHandler = GetDataHandlerOfType<RGERPDataHandler>(wizardData);
            Console.WriteLine("Name: " + dataHandler.Name);
            // Expects InsertedPorts to hold at least two entries; only the first two are printed.
            Console.WriteLine("Selected PortCombination: " + dataHandler.InsertedPorts[0] + ", " + dataHandler.InsertedPorts[1]);
            Console.WriteLine("Selected Service: " + dataHandler.SelectedServiceAddress);
            Console.WriteLine("Ring ID: " + dataHandler.RingId);
            // Data services are listed only for a ring that is not port based.
            if (!dataHandler.IsPortBased)
            {
                Console.WriteLine("Data Services: " + dataHandler.DataServices.ToCommaSeparatedString());
            }

            Console.WriteLine("Involved Nodes: " + dataHandler.NodesOfInterest.ToCommaSeparatedString());
            Console.WriteLine("Involved Cards: " + dataHandler.CardsOfInterest.ToCommaSeparatedString());
            Console.WriteLine();
        }

        /// <summary>
        /// Modify the selected RGERP protocol
        /// </summary>
        /// <param name="protocolAddress">Protocol Address</param>
        public static void ModifyRGERP(string protocolAddress)
        {
            try
            {
                MethodResult result;
                ModifyRGERP(NetworkConfigurator, GetAddress(protocolAddress), out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// The configurator is passed in rather than taken from NetworkConfigurator; the public
        /// wrapper passes NetworkConfigurator. The out result is set by StartScript and then
        /// overwritten by the retrieve step.
        /// </summary>
        internal static void ModifyRGERP(IWCFNetworkConfigurator nc, Address protocolAddress, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                try
                {
                    RGERPDataHandler dataHandler = GetRGERPDataHandler();
                    dataHandler.WizardStep = RingProtectionWizardStep.RetrieveRingProtection;
                    dataHandler.CreatedProtocol = protocolAddress;
                    // The retrieved protocol is loaded into the handler even if the step failed,
                    // and the failure reaches Report through result.
                    Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                    dataHandler.LoadWizardData(Context.WizardData);
                    // The switch to ModifyRingProtection is local only. Publishing the handler's
                    // WizardData to Context.WizardData puts the wizard in modify mode for the
                    // setters that follow, with no further server call here.
                    dataHandler.WizardStep = RingProtectionWizardStep.ModifyRingProtection;
                    Context.WizardData = dataHandler.WizardData;
                    Report(nameof(ModifyRGERP), new[] { protocolAddress.ToString() }, result);
                }
                catch (Exception ex)
                {
                    Context.ReportError(ex.Message);
                }
            }
        }

        public static void DeleteRGERP(string protocolAddress)
        {
            try
            {
                MethodResult result = MethodResult.OK;
                DeleteRGERP(GetAddress(protocolAddress), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void DeleteRGERP(Address protocolAddress, ref MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // Deletion goes straight to the configurator by address and does not use any
                // wizard handler or Context.WizardData.
                NetworkConfigurator.DeleteProtocol(protocolAddress, Context.Cookie, out result);
                Report(nameof(DeleteRGERP), new[] { protocolAddress.ToString() }, result);
            }
        }

        public static void SetNameRGERP(string protocolName)
        {
            try
            {
                MethodResult result;
                SetNameRGERP(protocolName, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetNameRGERP(string protocolName, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // Sets only the name on the existing RGERP handler; it is checked on the server at
                // a later wizard step.
                RGERPDataHandler dataHandler = GetDataHandlerOfType<RGERPDataHandler>();
                dataHandler.Name = protocolName;
                Report(nameof(SetNameRGERP), new[] { protocolName }, result);
            }
        }

        /// <summary>
        /// Insert a port combination for a RGERP ring-protection
        /// </summary>
        /// <param name="firstPortAddress">First port</param>
        /// <param name="secondPortAddress">Second port</param>
        public static void InsertPortCombinationRGERP(string firstPortAddress, string secondPortAddress)
        {
            try
            {
                MethodResult result = MethodResult.OK;
                InsertPortCombinationRGERP(GetAddress(firstPortAddress), GetAddress(secondPortAddress), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void InsertPortCombinationRGERP(Address firstPortAddress, Address secondPortAddress, ref MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                RGERPDataHandler dataHandler = GetDataHandlerOfType<RGERPDataHandler>();
                // Same query-and-restore sequence as InsertPortCombinationMRP, using the RGERP
                // handler. Any earlier port pair is replaced, not added to.
                dataHandler.InsertedPorts = new List<Address> { firstPortAddress, secondPortAddress };
                RingProtectionWizardStep oldStep = dataHandler.WizardStep;
                dataHandler.WizardStep = RingProtectionWizardStep.GetAvailablePortCombinations;
                Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                dataHandler.LoadWizardData(Context.WizardData);
                dataHandler.WizardStep = oldStep;
                Report(nameof(InsertPortCombinationRGERP), new[] { firstPortAddress.ToString(), secondPortAddress.ToString() }, result);
            }
        }

        public static void SetVlanIdRGERP(string vlanId)
        {
            try
            {
                MethodResult result = MethodResult.OK;
                SetVlanIdRGERP(vlanId.ToInt(), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetVlanIdRGERP(int vlanId, ref MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                RGERPDataHandler dataHandler = GetDataHandlerOfType<RGERPDataHandler>();
                // Stored locally on the handler; no range check happens here.
                dataHandler.VlanId = vlanId;
                Report(nameof(SetVlanIdRGERP), new[] { vlanId.ToString() }, result);
            }
        }

        public static void SetRingIdRGERP(string ringId)
        {
            try
            {
                MethodResult result = MethodResult.OK;
                SetRingIdRGERP(ringId.ToInt(), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetRingIdRGERP(int ringId, ref MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                RGERPDataHandler dataHandler = GetDataHandlerOfType<RGERPDataHandler>();
                // Stored locally; the ring ID is later printed by ReportRGERPInstance.
                dataHandler.RingId = ringId;
                Report(nameof(SetRingIdRGERP), new[] { ringId.ToString() }, result);
            }
        }

        public static void SetServiceRGERP(string serviceAddress)
        {
            try
            {
                MethodResult result = MethodResult.OK;
                SetServiceRGERP(serviceAddress, ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetServiceRGERP(string serviceAddress, ref MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                RGERPDataHandler dataHandler = GetDataHandlerOfType<RGERPDataHandler>();
                // As in the MRP version, the string is turned into an Address before it is stored.
                dataHandler.SelectedServiceAddress = GetAddress(serviceAddress);
                Report(nameof(SetServiceRGERP), new[] { serviceAddress }, result);
            }
        }

        #endregion

        #region Service

        /// <summary>
        /// Create a new service.
        /// 
        /// The following services are possible:
        ///  Ethernet service
        ///  TDM service
        ///  Serial Ethernet service
        ///  Optical low speed serial service 
        ///  Voice service
        ///  
        /// Supported VID only for Ethernet and Voice service
        /// </summary>
        /// <param name="name">Service name</param>
        /// <param name="serviceType">Service Type</param>
        /// <param name="vid">VID</param>
        public static void CreateService(string name, string serviceType, string vid)
        {
            // The Service region's public commands all go through Try, which supplies the
            // MethodResult for the overload.
            Try(result => CreateService(name, serviceType, vid, ref result));
        }

        /// <summary>
        /// Modify a service  
        /// </summary>
        /// <param name="serviceAddress">Service Address</param>
        public static void ModifyService(string serviceAddress)
        {
            Try(result => ModifyService(serviceAddress, ref result));
        }

        /// <summary>
        /// Modify service name
        /// </summary>
        /// <param name="name">Service Name</param>
        public static void SetName(string name)
        {
            Try(result => SetName(name, ref result));
        }

        /// <summary>
        /// Add a tunnel to a service
        /// </summary>
        /// <param name="tunnelAddress">Tunnel Address</param>
        public static void AddTunnel(string tunnelAddress)
        {
            Try(result => AddTunnel(GetAddress(tunnelAddress), ref result));
        }

        /// <summary>
        /// Remove a tunnel from a service
        /// </summary>
        /// <param name="tunnelAddress">Tunnel Address</param>
        public static void RemoveTunnel(string tunnelAddress)
        {
            Try(result => RemoveTunnel(GetAddress(tunnelAddress), ref result));
        }

        public static void DeleteService(string address)
        {
            Try(result => DeleteService(GetAddress(address), ref result));
        }

        public static void PrintService(string address)
        {
            Try(result => PrintService(address, ref result));
        }

        public static void CreateService(string name, string serviceType, string vid, ref MethodResult result)
        {
            ServiceWizardDataHandler datahandler = null;

            // Normalises the type name. For example, "Serial Ethernet Service" becomes "SERIAL
            // ETHERNET SERVICE", then "SERIALETHERNETSERVICE", then "SERIALETHERNET". Every
            // "SERVICE" substring is removed, so "Ethernet" and "EthernetService" both match
            // ETHERNET.
            string type = serviceType.ToUpper().Replace(" ", "").Replace("SERVICE", "");
            switch (type)
            {
                case "ETHERNET":
                        var vlan = vid.ToInt();
                        // Rejects VLAN 0, VLAN 1 and anything above 4000 by adding invalidVlanId
                        // with the value and returning before any handler exists. For example, vid
                        // "1" is rejected, while "100" gives 100 and goes on.
                        if (vlan == 0 || vlan == 1 || vlan > 4000)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.invalidVlanId, vlan));
                            return;
                        }
                        // The Ethernet handler takes vid as its DefaultVlan and priority 0; the
                        // TDM, serial Ethernet and optical low speed serial types get priority 4.
                        datahandler = CreateDataHandlerOfType<DatahandlerServiceWizardEthernet>(ServiceWizardEthernetBase<INCPortServiceEthernet, IDatahandlerServiceWizardEthernet, Ethernet>.WizardType);
                        (datahandler as DatahandlerServiceWizardEthernet).DefaultVlan = vid.ToInt();
                        datahandler.ServicePriority = 0;
                        break;
                    // CircuitEmulation, E1 and TDM all open the same TDM wizard.
                    case "CIRCUITEMULATION":
                case "E1":
                case "TDM":

                    datahandler = CreateDataHandlerOfType<TdmWizardDataHandler>(TdmServiceWizard.WizardType);
                    datahandler.ServicePriority = 4;
                    break;
                case "SERIALETHERNET":
                    datahandler = CreateDataHandlerOfType<SerialEthernetWizardDataHandler>(ServiceWizardSerialEthernet.WizardType);
                    datahandler.ServicePriority = 4;
                    break;
                case "OPTICALLOWSPEEDSERIAL":
                    datahandler = CreateDataHandlerOfType<OpticalLowSpeedSerialWizardDataHandler>(ServiceWizardOpticalLowSpeedSerial.WizardType);
                    datahandler.ServicePriority = 4;
                    break;
                case "VOICE":
                    // The voice wizard, like Ethernet, takes its default VLAN from vid and
                    // priority 0.
                    datahandler = CreateDataHandlerOfType<VoiceServiceWizardDataHandler>(BELROBEX.NetworkConfigurator.VoiceServiceWizard.VoiceServiceWizard.WizardType);
                    (datahandler as DatahandlerServiceWizardEthernet).DefaultVlan = vid.ToInt();
                    datahandler.ServicePriority = 0;
                    break;
            }

            // A type that matches no case leaves datahandler null. The error goes to ReportError
            // only, so result keeps no error code for it.
            if (datahandler == null)
            {
                Context.ReportError("Unknown service type {0}", serviceType);
                return;
            }
            datahandler.ServiceName = name;
            // The wizard starts at FindServiceWizards before the two steps below run.
            datahandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.FindServiceWizards;

            MethodResult calcResult = MethodResult.OK;

            // Runs wizard step 11 before Finish so the service is calculated first; calcResult,
            // not result, collects both steps, and its errors are passed on to result below.
            TakeWizardStep(11, datahandler, ref calcResult);
            TakeWizardStep((int)ServiceWizardDataHandler.ServiceWizardStep.createService, datahandler, ref calcResult);

            // In this case the context's DataHandler and WizardData are cleared, so later setters
            // have no open wizard. Only the first error of calcResult is copied into result.
            if (calcResult.Contains(ErrorCode.ErrorDomain.NetworkConfiguration, 312))
            {
                Context.DataHandler = null;
                Context.WizardData = null;
                Context.ReportError("A service with this name already exists, aborting the wizard.");
                result.AddErrorCode(calcResult.ErrorCodes.First());
                return;
            }

            // Otherwise every error from both steps is added to result, and Report shows the
            // combined outcome.
            result.AddErrorCodes(calcResult);
            Report(nameof(CreateService), new[] { name, serviceType, vid }, result);
        }

        internal static void ModifyService(string address, ref MethodResult result)
        {
            // The address string is parsed with Address.FromString twice, once to find the
            // service's handler and once to set CreatedService. It does not go through GetAddress
            // as the other commands do.
            IServiceWizardDataHandler datahandler = GetServiceDatahandler(Address.FromString(address));
            datahandler.CreatedService = Address.FromString(address);
            // The step is set to modifyService, and then TakeWizardStep is called with 4. The
            // server's reply decides whether result reports success.
            datahandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.modifyService;
            TakeWizardStep(4, datahandler, ref result);
            Report(nameof(ModifyService), new[] { address }, result);
        }

        private static void SetName(string name, ref MethodResult result)
        {
            // SetProperty receives the name setter as a lambda together with the command name it
            // reports under.
            SetProperty<ServiceWizardDataHandler>((handler) => { handler.ServiceName = name; }, ref result, nameof(SetName));
        }

        public static void AddTunnel(Address tunnelAddress, ref MethodResult result)
        {
            // The selection change is made on a handler built over Context.WizardData, so it is
            // kept in the wizard data carried by the context.
            new ServiceWizardDataHandler(Context.WizardData).AddSelectedConnection(tunnelAddress);

            MethodResult calcResult = MethodResult.OK;

            // The step is switched to checkValidConnectionSelection only for this validation call
            // and then restored. The reply from the server is not stored back into
            // Context.WizardData, so the check leaves the wizard as it was.
            int oldStep = Context.DataHandler.WizardData.WizardStep;
            Context.DataHandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.checkValidConnectionSelection;
            Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie, out calcResult);
            Context.DataHandler.WizardData.WizardStep = oldStep;

            // Report uses result, which the validation never touches, so the tunnel add is
            // reported with that result whatever the check says.
            Report(nameof(AddTunnel), new[] { tunnelAddress.ToString() }, result);

            // A failed check only prints a warning with the first error's text, because the
            // selection stays in place and only the wizard's finishing step will refuse it.
            if (!calcResult.Success)
            {
                Console.WriteLine("WARNING: a misconfiguration is detected on the service. If you don't fix this, the Finish() will fail.");
                Console.WriteLine(calcResult.ErrorCodes.First().ErrorText);
            }
        }

        public static void RemoveTunnel(Address tunnelAddress, ref MethodResult result)
        {
            // Same validate-and-restore sequence as AddTunnel, after removing the connection from
            // the selection.
            new ServiceWizardDataHandler(Context.WizardData).RemoveSelectedConnection(tunnelAddress);

            MethodResult calcResult = MethodResult.OK;

            int oldStep = Context.DataHandler.WizardData.WizardStep;
            Context.DataHandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.checkValidConnectionSelection;
            Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie, out calcResult);
            Context.DataHandler.WizardData.WizardStep = oldStep;

            Report(nameof(RemoveTunnel), new[] { tunnelAddress.ToString() }, result);

            if (!calcResult.Success)
            {
                Console.WriteLine("WARNING: a misconfiguration is detected on the service. If you don't fix this, the Finish() will fail.");
                Console.WriteLine(calcResult.ErrorCodes.First().ErrorText);
            }
        }

        public static void DeleteService(Address address, ref MethodResult result)
        {
            MethodResult calcResult;
            // The deletion's errors are gathered in calcResult and then added to result, so any
            // errors already in result are kept.
            NetworkConfigurator.DeleteService(address, Context.Cookie, out calcResult);
            result.AddErrorCodes(calcResult);
            Report(nameof(DeleteService), new[] { address.ToString() }, result);
        }
        #endregion
    }

}
