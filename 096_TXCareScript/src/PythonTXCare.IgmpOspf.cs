/*
 * Script commands that drive the network configurator's IGMP and OSPF wizards one step at a time,
 * plus retrieval helpers for IGMP, OSPF and IGMP snooping. Each public string entry point parses
 * its text arguments and calls an internal overload, and any exception thrown along the way
 * becomes a Context.ReportError message. The internal overloads call Context.StartScript first and
 * act only when it succeeds and the session is authenticated; they then pass the outcome to
 * Report. The Create and Modify commands send the preparatory wizard steps and leave the shared
 * Context.WizardData parked on the create step. The setters then change the current data handler,
 * fetched with GetDataHandlerOfType.
 */
using System;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        #region IGMP

        /// <summary>
        /// Runs the IGMP wizard up to its create step for the given VLAN. InitializeIgmp and then
        /// RetrieveAvailableVrfs go to nc in that order. Each call sends the current
        /// Context.WizardData with Context.Cookie and stores the returned data back in
        /// Context.WizardData. The final CreateIgmp step is only recorded, not sent, so the setters
        /// below can still edit the handler afterwards.
        /// </summary>
        internal static void CreateIGMP(Address vlanAddress, IWCFNetworkConfigurator nc, ref MethodResult result)
        {

            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var data = CreateDataHandlerOfType<IgmpDataHandler>(IGMPWizard.WizardType);

                data.WizardStep = IgmpWizardStep.InitializeIgmp;
                Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

                data.Name = vlanAddress.Name;
                data.SelectedVLAN = (vlanAddress);

                // The VLAN must appear in data.AvailableVlans. Otherwise a virtualLanNotFound
                // error carrying the address is added and reported, and the method returns before
                // the VRF step is sent.
                if (!data.AvailableVlans.Contains(vlanAddress))
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.virtualLanNotFound, new object[] { vlanAddress }));
                    Report(result: result);
                    return;
                }

                data.WizardStep = IgmpWizardStep.RetrieveAvailableVrfs;
                // This call overwrites result, so the result reported at the end is the one from
                // the VRF step.
                Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

                // Loads the data returned by the VRF step into the handler before the handler's
                // data is written back below.
                data.LoadWizardData(Context.WizardData);

                // The handler's data becomes Context.WizardData without a TakeWizardStep call, so
                // the CreateIgmp step stays pending for a later call.
                data.WizardStep = IgmpWizardStep.CreateIgmp;
                Context.WizardData = data.WizardData;

                Report(arguments: new string[] { ((vlanAddress)).ToString() }, result: result);
            }
        }

        /// <summary>
        /// Same as the internal overload, using the shared NetworkConfigurator.
        /// </summary>
        public static void CreateIGMP(Address vlanAddress, ref MethodResult result)
        {
            CreateIGMP(vlanAddress, NetworkConfigurator, ref result);
        }

        /// <summary>
        /// GetAddress turns the text into an Address. Any exception from that or from the wizard
        /// calls is caught and its message is reported. The local result only fills the ref
        /// parameter, because reporting happens inside the call.
        /// </summary>
        public static void CreateIGMP(string vlanAddress)
        {

            try
            {
                var result = MethodResult.OK;
                CreateIGMP(GetAddress(vlanAddress), NetworkConfigurator, ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the protocol at the address with a single DeleteProtocol call on
        /// NetworkConfigurator, without any wizard step, and reports the address with the result.
        /// </summary>
        internal static void DeleteIGMP(Address address, ref MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                NetworkConfigurator.DeleteProtocol(address, Context.Cookie, out result);
                Report(arguments: new string[] { ((address)).ToString() }, result: result);
            }
        }

        public static void DeleteIGMP(string address)
        {
            try
            {
                var result = MethodResult.OK;
                DeleteIGMP(GetAddress(address), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Loads an existing IGMP configuration into the wizard for editing. RetreiveIgmp is sent
        /// with CreatedProtocol set to the address. Only when that succeeds are the VRFs fetched,
        /// ModifyMode set and the wizard parked on CreateIgmp, as in CreateIGMP. Unlike CreateIGMP,
        /// the report carries no arguments.
        /// </summary>
        internal static void ModifyIGMP(Address address, IWCFNetworkConfigurator nc, ref MethodResult result)
        {

            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {

                var data = CreateDataHandlerOfType<IgmpDataHandler>(IGMPWizard.WizardType);

                data.WizardStep = IgmpWizardStep.RetreiveIgmp;
                data.CreatedProtocol = address;
                Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

                // If the retrieval fails, nothing further is sent and the failing result is what
                // gets reported.
                if (result.Success)
                {
                    data.WizardStep = IgmpWizardStep.RetrieveAvailableVrfs;
                    Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                    data.LoadWizardData(Context.WizardData);

                    data.ModifyMode = true;
                    data.WizardStep = IgmpWizardStep.CreateIgmp;
                    Context.WizardData = data.WizardData;
                }

                Report(result: result);
            }
        }

        public static void ModifyIGMP(Address address, ref MethodResult result)
        {
            ModifyIGMP(address, NetworkConfigurator, ref result);
        }

        public static void ModifyIGMP(string address)
        {

            try
            {
                var result = MethodResult.OK;
                ModifyIGMP(GetAddress(address), NetworkConfigurator, ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Adds a VRF to the selection held by the current IGMP handler from GetDataHandlerOfType.
        /// No wizard step is sent, so the change waits in the handler until the pending step is
        /// taken elsewhere.
        /// </summary>
        internal static void AddVirtualRouter(Address vrfAddress, ref MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var dataHandler = GetDataHandlerOfType<IgmpDataHandler>();
                dataHandler.AddSelectedVRF(vrfAddress);

                Report(arguments: new string[] { ((vrfAddress)).ToString() }, result: result);
            }
        }

        public static void AddVirtualRouter(string vrfAddress)
        {
            try
            {
                var result = MethodResult.OK;
                AddVirtualRouter(GetAddress(vrfAddress), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Shared by the IGMP and OSPF wizards: the type of Context.WizardData picks the handler.
        /// IGMP calls RemoveSelectedVRF and OSPF calls RemoveVRF. For any other wizard type nothing
        /// is removed and nothing is reported.
        /// </summary>
        internal static void RemoveVirtualRouter(Address vrfAddress, ref MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                if (Context.WizardData.WizardType == IGMPWizard.WizardType)
                {
                    var dataHandler = GetDataHandlerOfType<IgmpDataHandler>();
                    dataHandler.RemoveSelectedVRF(vrfAddress);

                    Report(arguments: new string[] { ((vrfAddress)).ToString() }, result: result);
                }
                else if (Context.WizardData.WizardType == OSPFWizard.WizardType)
                {

                    var dataHandler = GetDataHandlerOfType<OSPFDataHandler>();

                    dataHandler.RemoveVRF(vrfAddress);

                    Report(arguments: new string[] { ((vrfAddress)).ToString() }, result: result);
                }
            }
        }

        public static void RemoveVirtualRouter(string vrfAddress)
        {

            try
            {
                var result = MethodResult.OK;
                RemoveVirtualRouter(GetAddress(vrfAddress), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Prints a stored IGMP configuration without StartScript or the authentication check. The
        /// RetreiveIgmp step replaces Context.WizardData, so any wizard data prepared earlier by
        /// CreateIGMP or ModifyIGMP is no longer the current data afterwards.
        /// </summary>
        public static void PrintIGMP(string address)
        {

            try
            {
                var dataHandler = CreateDataHandlerOfType<IgmpDataHandler>(IGMPWizard.WizardType);

                dataHandler.WizardStep = IgmpWizardStep.RetreiveIgmp;
                dataHandler.CreatedProtocol = GetAddress(address);
                MethodResult result;
                Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                dataHandler.LoadWizardData(Context.WizardData);

                // The report comes first. The details are printed after it even when result holds
                // a failure.
                Report(arguments: new string[] { address }, result: result);
                ReportIGMP(dataHandler);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }

        }

        /// <summary>
        /// Writes each IGMP field with its label through WriteLineToConsole, one tab-indented line
        /// per selected VRF, and ends with a blank line.
        /// </summary>
        private static void ReportIGMP(IgmpDataHandler wizardData)
        {
            wizardData.CreatedProtocol.ToString().WriteLineToConsole("Igmp Address");

            (wizardData.SelectedVLAN).ToString().WriteLineToConsole("VLAN:");
            Console.WriteLine("Virtual Routers:");
            foreach (var vrfAddress in wizardData.SelectedVRFs)
            {
                ((vrfAddress)).ToString().WriteLineToConsole("\tVRF: ");
            }
            wizardData.ImmediateLeave.ToString().WriteLineToConsole("Immediate leave");
            wizardData.LastMemberQueryInterval.ToString().WriteLineToConsole("Last member query interval");
            wizardData.QueryInterval.ToString().WriteLineToConsole("Query interval");
            wizardData.QueryMaxResponseTime.ToString().WriteLineToConsole("Query max. response time");
            wizardData.Robustness.ToString().WriteLineToConsole("Robustness");
            wizardData.Version.ToString().WriteLineToConsole("Version");
            Console.WriteLine();
        }

        /// <summary>
        /// Stores the flag on the current IGMP handler only; nothing is sent to the configurator
        /// here.
        /// </summary>
        internal static void SetImmediateLeave(bool value, ref MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var igmpData = GetDataHandlerOfType<IgmpDataHandler>();

                igmpData.ImmediateLeave = value;

                Report(arguments: new string[] { value.ToString() }, result: result);
            }
        }

        /// <summary>
        /// bool.Parse accepts "true" or "false" in any letter case, with surrounding white space
        /// allowed. Any other text throws, the message is reported and the handler stays unchanged.
        /// </summary>
        public static void SetImmediateLeave(string value)
        {

            try
            {
                var result = MethodResult.OK;
                SetImmediateLeave(bool.Parse(value), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Writes LastMemberQueryInterval and passes SetLastMemberQueryInterval to Report as the
        /// procedure name. No range check is made here.
        /// </summary>
        internal static void SetGroupSpecificQueryInterval(int value, ref MethodResult result)
        {

            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var igmpData = GetDataHandlerOfType<IgmpDataHandler>();

                igmpData.LastMemberQueryInterval = value;

                Report(procedureName: "SetLastMemberQueryInterval", arguments: new string[] { value.ToString() }, result: result);
            }
        }

        /// <summary>
        /// int.Parse throws on text such as "abc" and on values outside Int32 such as "3000000000".
        /// Both cases end in Context.ReportError with the handler unchanged.
        /// </summary>
        public static void SetGroupSpecificQueryInterval(string value)
        {

            try
            {
                var result = MethodResult.OK;
                SetGroupSpecificQueryInterval(int.Parse(value), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets QueryMaxResponseTime on the current IGMP handler without a range check; the value
        /// is only echoed in the report.
        /// </summary>
        internal static void SetMaxResponseTime(int value, ref MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var igmpData = GetDataHandlerOfType<IgmpDataHandler>();

                igmpData.QueryMaxResponseTime = value;

                Report(arguments: new string[] { value.ToString() }, result: result);
            }
        }

        public static void SetMaxResponseTime(string value)
        {

            try
            {
                var result = MethodResult.OK;
                SetMaxResponseTime(int.Parse(value), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets Robustness on the current IGMP handler; any int is stored as given.
        /// </summary>
        internal static void SetRobustness(int value, ref MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var igmpData = GetDataHandlerOfType<IgmpDataHandler>();

                igmpData.Robustness = value;

                Report(arguments: new string[] { value.ToString() }, result: result);
            }
        }

        public static void SetRobustness(string value)
        {

            try
            {
                var result = MethodResult.OK;
                SetRobustness(int.Parse(value), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets Version on the current IGMP handler as given; no check against known versions is
        /// made here.
        /// </summary>
        internal static void SetVersion(int value, ref MethodResult result)
        {

            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var igmpData = GetDataHandlerOfType<IgmpDataHandler>();

                igmpData.Version = value;

                Report(arguments: new string[] { value.ToString() }, result: result);
            }
        }

        public static void SetVersion(string value)
        {

            try
            {

                var result = MethodResult.OK;
                SetVersion(int.Parse(value), ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sends RetreiveIgmp for the address through NetworkConfigurator and returns the newly
        /// created handler. There is no StartScript, authentication check, Report or LoadWizardData
        /// call here. The configurator's outcome reaches the caller only through result.
        /// </summary>
        public static IgmpDataHandler RetrieveIGMP(Address address, ref MethodResult result)
        {
            var data = GetIGMPDataHandler();

            data.WizardStep = IgmpWizardStep.RetreiveIgmp;
            data.CreatedProtocol = address;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            return data;
        }

        private static IgmpDataHandler GetIGMPDataHandler()
        {
            return CreateDataHandlerOfType<IgmpDataHandler>(IGMPWizard.WizardType);
        }
        #endregion
        #region OSPF

        private static bool AllowedToSetVrfAsbrProperty(OSPFDataHandler dataHandler)
        {
            if (dataHandler.AreaNo == "0.0.0.0")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts every handler.
        /// </summary>
        private static bool AllowedToSetVrfAbrProperty(OSPFDataHandler dataHandler)
        {
            return true;
        }

        /// <summary>
        /// Same pattern as RetrieveIGMP for OSPF: it sends RetreiveOSPF with CreatedProtocol set
        /// and returns the handler through its interface, without StartScript, authentication check
        /// or Report.
        /// </summary>
        public static IOSPFDataHandler RetrieveOSPF(Address address, ref MethodResult result)
        {
            var dataHandler = GetOSPFDataHandler();
            dataHandler.WizardStep = OSPFWizardStep.RetreiveOSPF;
            dataHandler.CreatedProtocol = address;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

            return dataHandler;
        }

        private static IOSPFDataHandler GetOSPFDataHandler()
        {
            return CreateDataHandlerOfType<OSPFDataHandler>(OSPFWizard.WizardType);
        }
        #endregion
        #region IGMPSnooping

        /// <summary>
        /// Sends the CreateIGMPSnooping step with CreatedProtocol set to the address and returns
        /// the handler. As with the other Retrieve helpers, there is no StartScript, authentication
        /// check or Report.
        /// </summary>
        public static IgmpSnoopingWizardDataHandler RetrieveIGMPSnooping(Address address, ref MethodResult result)
        {
            var dataHandler = GetIGMPSnoopingDataHandler();
            dataHandler.IgmpSnoopingWizardStep = IgmpSnoopingWizardStep.CreateIGMPSnooping;
            dataHandler.CreatedProtocol = address;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

            return dataHandler;
        }

        private static IgmpSnoopingWizardDataHandler GetIGMPSnoopingDataHandler()
        {
            return CreateDataHandlerOfType<IgmpSnoopingWizardDataHandler>(IgmpSnoopingWizard.WizardType);
        }

        #endregion

        /// <summary>
        /// Runs the OSPF wizard to its create step. InitializeOSPF is sent first; the name,
        /// autonomous system and area number are then set on the handler, and
        /// GetAvailableVRFAndInterfaces follows. CreateOSPF is then recorded but not sent. Unlike
        /// CreateIGMP, the second step's output is not passed to LoadWizardData. The reported
        /// result is that of the second step.
        /// </summary>
        internal static void CreateOSPF(string name, string areaNo, string autonomousSystem, IWCFNetworkConfigurator nc, out MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var data = CreateDataHandlerOfType<OSPFDataHandler>(OSPFWizard.WizardType);

                data.WizardStep = OSPFWizardStep.InitializeOSPF;
                Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

                data.Name = name;
                data.AutonomousSystem = autonomousSystem;
                // The area number decides later whether the ASBR setters are accepted and how
                // ReportOSPF prints the area type.
                data.AreaNo = areaNo;

                data.WizardStep = OSPFWizardStep.GetAvailableVRFAndInterfaces;
                Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);


                data.WizardStep = OSPFWizardStep.CreateOSPF;
                Context.WizardData = data.WizardData;

                Report(arguments: new string[] { name, areaNo, autonomousSystem }, result: result);
            }
        }

        /// <summary>
        /// Same sequence as the overload above, but both steps go to
        /// Context.WcfNetworkConfiguratorClient instead of a passed-in configurator.
        /// </summary>
        internal static void CreateOSPF(string name, string areaNo, string autonomousSystem, out MethodResult result)
        {

            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var data = CreateDataHandlerOfType<OSPFDataHandler>(OSPFWizard.WizardType);

                data.WizardStep = OSPFWizardStep.InitializeOSPF;
                Context.WizardData = Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

                data.Name = name;
                data.AutonomousSystem = autonomousSystem;
                data.AreaNo = areaNo;

                data.WizardStep = OSPFWizardStep.GetAvailableVRFAndInterfaces;
                Context.WizardData = Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie, out result);


                data.WizardStep = OSPFWizardStep.CreateOSPF;
                Context.WizardData = data.WizardData;

                Report(arguments: new string[] { name, areaNo, autonomousSystem }, result: result);
            }
        }

        /// <summary>
        /// Calls the overload with the shared NetworkConfigurator; the three strings are passed on
        /// as text, without parsing here.
        /// </summary>
        public static void CreateOSPF(string name, string areaNo, string autonomousSystem)
        {
            try
            {
                MethodResult result;
                CreateOSPF(name, areaNo, autonomousSystem, NetworkConfigurator, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Retrieves the OSPF configuration at the address, sets IsModifying and parks the wizard
        /// on the CreateOSPF step. Unlike ModifyIGMP, the later steps do not depend on
        /// result.Success, so a failed retrieval shows only in the reported result.
        /// </summary>
        internal static void ModifyOSPF(Address address, IWCFNetworkConfigurator nc, out MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var data = CreateDataHandlerOfType<OSPFDataHandler>(OSPFWizard.WizardType);

                data.WizardStep = OSPFWizardStep.RetreiveOSPF;
                data.CreatedProtocol = address;
                Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

                data.IsModifying = true;

                data.WizardStep = OSPFWizardStep.CreateOSPF;
                Context.WizardData = data.WizardData;

                Report(result: result);
            }
        }

        public static void ModifyOSPF(string address)
        {
            try
            {
                MethodResult result;
                ModifyOSPF(GetAddress(address), NetworkConfigurator, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the OSPF protocol through the given configurator's DeleteProtocol, with no
        /// wizard step, and reports the address.
        /// </summary>
        internal static void DeleteOSPF(Address address, IWCFNetworkConfigurator nc, out MethodResult result)
        {

            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                nc.DeleteProtocol(address, Context.Cookie, out result);
                Report(arguments: new string[] { ((address)).ToString() }, result: result);
            }
        }

        public static void DeleteOSPF(string address)
        {

            try
            {
                MethodResult result;
                DeleteOSPF(GetAddress(address), NetworkConfigurator, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Fetches the OSPF configuration at the address and prints it. Unlike PrintIGMP, it goes
        /// through StartScript and the authentication check. It makes no Report call, does not call
        /// LoadWizardData, and prints without checking result after the retrieval.
        /// </summary>
        internal static void PrintOSPF(IWCFNetworkConfigurator nc, Address address, out MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var data = CreateDataHandlerOfType<OSPFDataHandler>(OSPFWizard.WizardType);

                data.WizardStep = OSPFWizardStep.RetreiveOSPF;
                data.CreatedProtocol = address;
                Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

                ReportOSPF(data);
            }
        }

        /// <summary>
        /// Prints the OSPF handler section by section: area, virtual routers, then interfaces. A
        /// null handler prints nothing.
        /// </summary>
        private static void ReportOSPF(OSPFDataHandler wizardData)
        {
            var ospfDataHandler = wizardData;
            if (ospfDataHandler != null)
            {
                ospfDataHandler.CreatedProtocol.ToString().WriteLineToConsole("Area name");
                ospfDataHandler.AreaNo.WriteLineToConsole("Area Number");
                ospfDataHandler.AutonomousSystem.WriteLineToConsole("Autonomous system");

                if (ospfDataHandler.AreaNo.Equals("0.0.0.0"))
                {
                    Console.WriteLine("Area type: Backbone");
                }
                else
                {
                    if (ospfDataHandler.AreaSummarize)
                    {
                        Console.WriteLine("Area type: Stub");
                    }
                    else
                    {
                        Console.WriteLine("Area type: Totally Stub");
                    }
                }

                Console.WriteLine("TFC1583 compatible: " + ospfDataHandler.RFC1583Compatible);
                Console.WriteLine("Virtual Routers");

                // Virtual routers are numbered from 1 in the order SelectedVRFs.Values yields
                // them.
                var counter = 0;


                foreach (var vrfDetail in ospfDataHandler.SelectedVRFs.Values)
                {
                    counter++;
                    Console.WriteLine("\tVirtual Router " + counter + ":");
                    vrfDetail.VrfAddress.ToString().WriteLineToConsole("\t\tVirtual Router");
                    vrfDetail.RouterID.WriteLineToConsole("\t\tRouter ID");
                    vrfDetail.ASBRRouter.ToString().WriteLineToConsole("\t\tASBR Router");
                    vrfDetail.RedistributeConnected.ToString().WriteLineToConsole("\t\tRedistribute Connected");
                    vrfDetail.RedistributeStatic.ToString().WriteLineToConsole("\t\tRedistribute Static");
                    vrfDetail.DefaultInformationOriginateAlways.ToString().WriteLineToConsole("\t\tDefault Information Originate Always");
                    var temp = vrfDetail.DefaultInformationOriginateAlwaysCost;
                    temp.ToString().WriteLineToConsole("\t\tDefault Information Originate Always Cost");

                    Console.WriteLine("\t\tSummary External Routes:");
                    // SummaryAddress entries are listed as external summary routes, and the Range
                    // entries further down as inter-area ones, one indented line each.
                    foreach (string s in vrfDetail.SummaryAddress)
                    {
                        Console.WriteLine("\t\t\t" + s);
                    }
                    vrfDetail.ABRRouter.ToString().WriteLineToConsole("\t\tABR Router");
                    vrfDetail.ABRType.ToString().WriteLineToConsole("\t\tABR Type");
                    temp = vrfDetail.DefaultRouteCost;
                    temp.ToString().WriteLineToConsole("\t\tDefault Route Cost");

                    Console.WriteLine("\t\tSummary Inter-area Routes:");
                    foreach (string s in vrfDetail.Range)
                    {
                        Console.WriteLine("\t\t\t" + s);
                    }
                }
                // Restarted so the interfaces are numbered from 1 as well.
                counter = 0;

                foreach (var vOSPFInterfaceDetail in ospfDataHandler.SelectedInterfaces.Values)
                {
                    counter++;
                    Console.WriteLine("\tInterface " + counter + ":");
                    vOSPFInterfaceDetail.VrfAddress.ToString().WriteLineToConsole("\t\tInterface");
                    var temp = vOSPFInterfaceDetail.RetransmitInterval;
                    temp.ToString().WriteLineToConsole("\t\tRetransmit interval (sec)");
                    temp = vOSPFInterfaceDetail.TransmitDelay;
                    temp.ToString().WriteLineToConsole("\t\tTransmit Delay (sec)");
                    temp = vOSPFInterfaceDetail.HelloInterval;
                    temp.ToString().WriteLineToConsole("\t\tHello Interval (sec)");
                    temp = vOSPFInterfaceDetail.DeadInterval;
                    temp.ToString().WriteLineToConsole("\t\tDead Interval (sec)");
                    temp = vOSPFInterfaceDetail.Priority;
                    temp.ToString().WriteLineToConsole("\t\tPriority");
                    temp = vOSPFInterfaceDetail.Cost;
                    temp.ToString().WriteLineToConsole("\t\tCost");
                    // Each key is tested on its own, so both authentication lines, one of them, or
                    // neither may be printed for an interface.
                    if (vOSPFInterfaceDetail.AuthenticationKey != "")
                    {
                        Console.WriteLine("\t\tAuthentication Type: Auth Text");
                    }

                    if (vOSPFInterfaceDetail.MessageDigestKey != "")
                    {
                        Console.WriteLine("\t\tAuthentication Type: Message Digest");
                    }

                    vOSPFInterfaceDetail.Passive.ToString().WriteLineToConsole("\t\tPassive");

                }
            }
        }


        public static void PrintOSPF(string address)
        {

            try
            {
                MethodResult result;
                PrintOSPF(NetworkConfigurator, GetAddress(address), out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetAreaSummarize(bool value, out MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var ospfData = GetDataHandlerOfType<OSPFDataHandler>();

                ospfData.AreaSummarize = value;

                Report(arguments: new string[] { value.ToString() }, result: result);
            }
        }

        public static void SetAreaSummarize(string value)
        {

            try
            {
                MethodResult result;
                SetAreaSummarize(bool.Parse(value), out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Passes the VRF address and router ID text to the current OSPF handler. No format check
        /// is made here.
        /// </summary>
        internal static void SetVirtualRouterID(Address vrfAddress, string value, out MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var ospfData = GetDataHandlerOfType<OSPFDataHandler>();

                ospfData.SetVirtualRouterID(vrfAddress, value);

                Report(arguments: new string[] { ((vrfAddress)).ToString(), value }, result: result);
            }
        }

        public static void SetVirtualRouterID(string address, string value)
        {

            try
            {
                MethodResult result;
                SetVirtualRouterID(GetAddress(address), value, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetVirtualRouterDefaultInformationOriginateAlways(Address vrfAddress, bool value, out MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var ospfData = GetDataHandlerOfType<OSPFDataHandler>();

                if (AllowedToSetVrfAsbrProperty(ospfData))
                {
                    ospfData.SetVirtualRouterDefaultInformationOriginateAlways(vrfAddress, value);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, "Default Information Originate Always"));
                }

                Report(arguments: new string[] { ((vrfAddress)).ToString(), value.ToString() }, result: result);
            }
        }

        public static void SetVirtualRouterDefaultInformationOriginateAlways(string address, string value)
        {

            try
            {
                MethodResult result;
                // The address and the bool are both parsed before the call, so bad text in either
                // one is reported and nothing is changed.
                SetVirtualRouterDefaultInformationOriginateAlways(GetAddress(address), bool.Parse(value), out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        internal static void SetVirtualRouterDefaultInformationOriginateAlwaysCost(Address vrfAddress, int value, out MethodResult result)
        {
            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var ospfData = GetDataHandlerOfType<OSPFDataHandler>();

                if (AllowedToSetVrfAsbrProperty(ospfData))
                {
                    ospfData.SetVirtualRouterDefaultInformationOriginateAlwaysCost(vrfAddress, value);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.illegalProtocolPropertyValue, "Default Information Originate Always cost"));
                }

                Report(arguments: new string[] { ((vrfAddress)).ToString(), value.ToString() }, result: result);
            }
        }

        public static void SetVirtualRouterDefaultInformationOriginateAlwaysCost(string address, string value)
        {

            try
            {
                MethodResult result;
                SetVirtualRouterDefaultInformationOriginateAlwaysCost(GetAddress(address), int.Parse(value), out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Unlike the two ASBR setters above, this has no area check, so the cost is stored for any
        /// area.
        /// </summary>
        internal static void SetVirtualRouterDefaultRouteCost(Address vrfAddress, int value, out MethodResult result)
        {

            Context.StartScript(out result);

            if (result.Success && (Context.IsAuthenticated))
            {
                var ospfData = GetDataHandlerOfType<OSPFDataHandler>();

                ospfData.SetVirtualRouterDefaultRouteCost(vrfAddress, value);

                Report(arguments: new string[] { ((vrfAddress)).ToString(), value.ToString() }, result: result);
            }
        }

        public static void SetVirtualRouterDefaultRouteCost(string address, string value)
        {

            try
            {
                MethodResult result;
                // int.Parse rejects non-numeric or out-of-range text before the handler is
                // touched; the exception message is reported.
                SetVirtualRouterDefaultRouteCost(GetAddress(address), int.Parse(value), out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

    }
}
