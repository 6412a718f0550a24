/*
 * Script commands that read and change a network configuration for virtual routers, static
 * routing, per-port user QoS and MST instances, and print the outcome to the console or to a file.
 * Most public commands follow one path: Context.StartScript, a check that it succeeded and that
 * the session is authenticated, a wizard data handler created or fetched for the matching wizard
 * type, a WizardStep set on it, and a NetworkConfigurator.TakeWizardStep call whose reply replaces
 * Context.WizardData. Context.WizardData is the state shared between calls. Commands such as
 * CreateStaticRouting, ModifyStaticRouting, ModifyUserQosSettings and ModifyMSTInstance leave a
 * handler set to a later step, and the rule, CoS and instance ID setters then pick it up with the
 * parameterless GetDataHandlerOfType. Most wrappers without a result parameter catch exceptions
 * and pass only the message to Context.ReportError. The private Report methods print a handler
 * read back from wizard data they are given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Routing;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.UserQos;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.STP;
using System.IO;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        #region Private methods
        #region Virtual_Routing
        /// <summary>
        /// Create a VrfData handler based on its layer.
        /// </summary>
        /// <returns></returns>       
        private static IVrfDataHandler GetVrfDataHandler()
        {
            // Returns the handler through IVrfDataHandler, so callers see only the interface
            // members. RetrieveRoutingRules and ModifyServiceIPAddresses use it, while
            // PrintVirtualRouter calls CreateDataHandlerOfType directly.
            return CreateDataHandlerOfType<VrfDataHandler>(VRFWizard.WizardType);
        }

        /// <summary>
        /// Reports the virtual router.
        /// </summary>
        /// <param name="wizardData">The wizard data.</param>
        private static void ReportVirtualRouter(WCFWizardData wizardData)
        {
            // Reads the VRF handler out of the wizard data passed in. PrintVirtualRouter supplies
            // the reply to its retrieveCurrentConfiguration step, so the printed values come from
            // that reply.
            VrfDataHandler dataHandler = GetDataHandlerOfType<VrfDataHandler>(wizardData);
            WriteToConsoleExtensions.WriteLineToConsole(dataHandler.CreatedVRFInstance.ToString(), "Virtual Router Address");
            WriteToConsoleExtensions.WriteLineToConsole(dataHandler.SelectedOwner.ToString(), "Selected Module");
            Console.WriteLine("Router Ports:");
            // Each router port and routed service prints as an indented "key: value" line; an
            // empty collection leaves only its heading.
            foreach (var rp in dataHandler.RouterPortSettings)
            {
                Console.WriteLine(string.Format("  - {0}: {1}", rp.Key, rp.Value));
            }
            Console.WriteLine("Routed Services:");
            foreach (var rs in dataHandler.VirtualLanSettings)
            {
                Console.WriteLine(string.Format("  - {0}: {1}", rs.Key, rs.Value));
            }
            Console.WriteLine();
        }
        #endregion Virtual_Routing
        #region StaticRouting
        /// <summary>
        /// create a static routing data handler.
        /// </summary>
        /// <returns></returns>
        private static IStaticRoutingDataHandler GetStaticRoutingDataHandler()
        {
            // Exposed through IStaticRoutingDataHandler; RetrieveStaticRouting is its caller in
            // this file.
            return CreateDataHandlerOfType<StaticRoutingDataHandler>(RoutingWizard.WizardType);
        }

        /// <summary>
        /// Reports the static routing.
        /// </summary>
        /// <param name="wizardData">The wizard data.</param>
        private static void ReportStaticRouting(WCFWizardData wizardData)
        {
            // Called by PrintStaticRouting with the wizard data returned by the
            // retrieveCurrentConfiguration step.
            StaticRoutingDataHandler dataHandler = GetDataHandlerOfType<StaticRoutingDataHandler>(wizardData);
            WriteToConsoleExtensions.WriteLineToConsole(dataHandler.CreatedProtocol.ToString(), "Static Routing Protocol Address");
            WriteToConsoleExtensions.WriteLineToConsole(dataHandler.SelectedVrfInstance.ToString(), "Virtual Router");
            Console.WriteLine("Static Routing rules:");
            // Each rule prints through its own ToString after a "  - " prefix; with no rules only
            // the heading line is written.
            foreach (var rr in dataHandler.RoutingRules)
            {
                Console.WriteLine(string.Format("  - {0}", rr.ToString()));
            }
            Console.WriteLine();
        }
        #endregion StaticRouting
        #region UserQos
        /// <summary>
        /// Create a user qos data handler.
        /// </summary>
        /// <returns></returns>
        private static UserQosWizardDataHandler GetUserQosDataHandler()
        {
            // Returns the concrete handler type, on which RetrieveUserQos calls LoadWizardData and
            // sets UserQosWizardStep without the IWizardDataHandler cast used for the VRF handler.
            return CreateDataHandlerOfType<UserQosWizardDataHandler>(UserQosWizard.WizardType);
        }
        #endregion UserQos

        #region MSTI

        /// <summary>
        /// Reports the MSTI.
        /// </summary>
        /// <param name="data">The data.</param>
        private static void ReportMSTI(WCFWizardData data)
        {
            // Prints the instance ID and name, then one GetSummary block per collection, each
            // headed by the single title in its string array. The generic arguments give Address
            // as the key type and the value type of each map, or Address alone for the VLAN list.
            var rstpWizardDataHandler = GetDataHandlerOfType<RstpWizardDataHandler>(data);
            WriteToConsoleExtensions.WriteLineToConsole(rstpWizardDataHandler.MstpInstanceId.ToString(), "InstanceID");
            WriteToConsoleExtensions.WriteLineToConsole(rstpWizardDataHandler.Name, "Name");
            WriteToConsoleExtensions.WriteToConsole(WriteToConsoleExtensions.GetSummary<Address>(rstpWizardDataHandler.VirtualLanList, new string[] { "VLANS" }, 0));
            WriteToConsoleExtensions.WriteToConsole(WriteToConsoleExtensions.GetSummary<Address, int>(rstpWizardDataHandler.BridgeIds, new string[] { "BridgeIDs" }, 0));
            WriteToConsoleExtensions.WriteToConsole(WriteToConsoleExtensions.GetSummary<Address, int>(rstpWizardDataHandler.LinkCosts, new string[] { "LinkCosts" }, 0));
            WriteToConsoleExtensions.WriteToConsole(WriteToConsoleExtensions.GetSummary<Address, MStpLinkType>(rstpWizardDataHandler.LinkTypes, new string[] { "LinkTypes" }, 0));
            WriteToConsoleExtensions.WriteToConsole(WriteToConsoleExtensions.GetSummary<Address, bool>(rstpWizardDataHandler.PortFastValues, new string[] { "PortFastValues" }, 0));
            WriteToConsoleExtensions.WriteToConsole(WriteToConsoleExtensions.GetSummary<Address, int>(rstpWizardDataHandler.PortPriorities, new string[] { "PortPriorities" }, 0));
        }
        #endregion

        #endregion

        #region public methods

        #region VirtualRouting

        /// <summary>
        /// Prints the virtual router.
        /// </summary>
        /// <param name="address">The address.</param>
        public static void PrintVirtualRouter(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // The handler is configured before TakeWizardStep is called with
                    // Context.WizardData; the reply replaces Context.WizardData and is what
                    // ReportVirtualRouter prints.
                    var dataHandler = CreateDataHandlerOfType<VrfDataHandler>(VRFWizard.WizardType);
                    dataHandler.CreatedVRFInstance = GetAddress(address);
                    dataHandler.WizardStep = VrfDataHandler.VrfWizardStep.retrieveCurrentConfiguration;
                    Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                    // The step's result goes to Report, with no arguments, before the router
                    // details are printed.
                    Report("PrintVirtualRouter", null, result);
                    ReportVirtualRouter(Context.WizardData);

                }
            }
            catch (Exception ex)
            {
                // Only the exception message reaches ReportError, and the method then returns
                // normally to the script.
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Retrieve routing rules for a virtual router
        /// </summary>
        /// <param name="address"></param>
        public static void RetrieveRoutingRules(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Address.FromString parses the text here, where the Print commands use
                    // GetAddress.
                    var dataHandler = GetVrfDataHandler();
                    dataHandler.CreatedVRFInstance = Address.FromString(address);
                    dataHandler.WizardStep = VrfDataHandler.VrfWizardStep.RetrieveRoutingRules;
                    // After this step the reply is loaded back into the same handler, so
                    // RetrievedRoutingRules is read from the reply rather than from the request
                    // that was sent.
                    Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                    ((IWizardDataHandler)dataHandler).LoadWizardData(Context.WizardData);

                    // Logged under the name PrintRoutingRules, with the address text as its one
                    // argument.
                    Report("PrintRoutingRules", new string[] { address }, result);

                    // Rules print as "Rule n: ...", where n comes from IndexOf and counts from 0;
                    // for example, the third rule in the list prints as Rule 2.
                    foreach (var rule in dataHandler.RetrievedRoutingRules)
                    {
                        System.Console.WriteLine("Rule {0}: Destination = {1} Via = {2} Type = {3}", dataHandler.RetrievedRoutingRules.IndexOf(rule),
                                                    rule.DestinationAddress, rule.ViaAddress, rule.RuleType);
                    }
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        /// <summary>
        /// Takes two wizard steps on one handler. retrieveCurrentConfiguration reads the VRF's
        /// current state, and then ModifyServiceIP is taken with the chosen service and its
        /// dependent protocols. Both calls send the handler's own WizardData rather than
        /// Context.WizardData. There is no try/catch, so exceptions reach the caller, and result
        /// ends with the outcome of the last call made.
        /// </summary>
        public static void ModifyServiceIPAddresses(BELROBEX.Common.Address  vrfAddress, BELROBEX.Common.Address  service, Dictionary<BELROBEX.Common.Address, string> dependentProtocols, out MethodResult result)
        {
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                var dataHandler = GetVrfDataHandler();
                dataHandler.CreatedVRFInstance = vrfAddress;
                dataHandler.WizardStep = VrfDataHandler.VrfWizardStep.retrieveCurrentConfiguration;
                Context.WizardData = NetworkConfigurator.TakeWizardStep(((IWizardDataHandler)dataHandler).WizardData, Context.Cookie, out result);
                ((IWizardDataHandler)dataHandler).LoadWizardData(Context.WizardData);
                // The service and its dependent protocols are set after LoadWizardData, so the
                // reply from the first step cannot overwrite them before the ModifyServiceIP step
                // is taken.
                dataHandler.SelectedService = service;
                dataHandler.DependentProtocolsForService = dependentProtocols;
                dataHandler.WizardStep = VrfDataHandler.VrfWizardStep.ModifyServiceIP;
                Context.WizardData=NetworkConfigurator.TakeWizardStep(((IWizardDataHandler)dataHandler).WizardData, Context.Cookie,out result);
            }
        }
        #endregion VirtualRouting
        #region StaticRouting
        /// <summary>
        /// Prints the name of the static routing.
        /// </summary>
        /// <param name="address">The address.</param>
        public static void PrintStaticRouting(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // CreatedProtocol names the static routing protocol to read. The reply
                    // replaces Context.WizardData, and ReportStaticRouting prints from it.
                    var dataHandler = CreateDataHandlerOfType<StaticRoutingDataHandler>(RoutingWizard.WizardType);
                    dataHandler.CreatedProtocol = GetAddress(address);
                    dataHandler.WizardStep = StaticRoutingDataHandler.StaticRoutingWizardStep.retrieveCurrentConfiguration;
                    Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                    Report("PrintStaticRouting", null, result);
                    ReportStaticRouting(Context.WizardData);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Creates the static routing.
        /// </summary>
        /// <param name="vrfAddress">The VRF address.</param>
        internal static void CreateStaticRouting(string vrfAddress, out MethodResult result)
        {
            // Assigning result before the try keeps it definitely assigned, as C# requires for an
            // out parameter, when StartScript throws and the catch returns.
            result = MethodResult.OK;
            try
            {
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    var dataHandler = CreateDataHandlerOfType<StaticRoutingDataHandler>(RoutingWizard.WizardType);
                    // The VRF is chosen and the retrieveAvailableVRFs step is taken with it first.
                    dataHandler.WizardStep = StaticRoutingDataHandler.StaticRoutingWizardStep.retrieveAvailableVRFs;
                    dataHandler.SelectedVrfInstance = GetAddress(vrfAddress);
                    Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

                    // No TakeWizardStep follows this assignment. The handler stays at
                    // createStaticRoutingProtocol for AddStaticRoutingRule and
                    // RemoveStaticRoutingRule, which fetch it with the parameterless
                    // GetDataHandlerOfType.
                    dataHandler.WizardStep = StaticRoutingDataHandler.StaticRoutingWizardStep.createStaticRoutingProtocol;
                    Report("CreateStaticRouting", null, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Creates the static routing.
        /// </summary>
        /// <param name="vrfAddress">The VRF address.</param>
        public static void CreateStaticRouting(string vrfAddress)
        {
            // Script-facing overload. The result is dropped because the internal overload already
            // passes it to Report and catches its own exceptions.
            try
            {
                MethodResult result;
                CreateStaticRouting(vrfAddress, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Modifies the static routing.
        /// </summary>
        /// <param name="address">The address.</param>
        public static void ModifyStaticRouting(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Reads the protocol's current configuration and loads the reply into this
                    // handler. The handler is then set to changeConfiguration with no further
                    // wizard call, so it holds the loaded configuration for the rule commands that
                    // follow.
                    var dataHandler = CreateDataHandlerOfType<StaticRoutingDataHandler>(RoutingWizard.WizardType);
                    dataHandler.WizardStep = StaticRoutingDataHandler.StaticRoutingWizardStep.retrieveCurrentConfiguration;
                    dataHandler.CreatedProtocol = GetAddress(address);
                    Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                    dataHandler.LoadWizardData(Context.WizardData);
                    dataHandler.WizardStep = StaticRoutingDataHandler.StaticRoutingWizardStep.changeConfiguration;


                    Report("ModifyStaticRouting", new string[] { address }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }

        }

        /// <summary>
        /// Deletes the static routing.
        /// </summary>
        /// <param name="address">The address.</param>
        public static void DeleteStaticRouting(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Deletion goes straight through NetworkConfigurator.DeleteProtocol with the
                    // session cookie. It uses no wizard handler and does not touch
                    // Context.WizardData.
                    NetworkConfigurator.DeleteProtocol(GetAddress(address), Context.Cookie, out result);
                    Report("DeleteStaticRouting", new string[] { address }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }


        /// <summary>
        /// Adds the static routing rule.
        /// </summary>
        /// <param name="rule">The rule.</param>
        internal static void AddStaticRoutingRule(string rule, out MethodResult result)
        {
            // result is assigned before the try for the same definite-assignment reason as in
            // CreateStaticRouting.
            result = MethodResult.OK;
            try
            {
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Expects a static routing handler already present in the wizard data, left by
                    // CreateStaticRouting or ModifyStaticRouting. The rule text is parsed into the
                    // same result, so a parse failure skips AddRoutingRule but is still reported.
                    var dataHandler = GetDataHandlerOfType<StaticRoutingDataHandler>();
                    var r = StaticRoutingRule.FromString(rule, ref result);
                    if (result.Success)
                    {
                        dataHandler.AddRoutingRule(r, ref result);
                    }
                    // Report receives the parsed rule's ToString text rather than the raw
                    // argument.
                    Report("AddStaticRoutingRule", new string[] { r.ToString() }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Adds the static routing rule.
        /// </summary>
        /// <param name="rule">The rule.</param>
        public static void AddStaticRoutingRule(string rule)
        {
            try
            {
                MethodResult result;
                AddStaticRoutingRule(rule, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }

        }

        /// <summary>
        /// Removes the static routing rule.
        /// </summary>
        /// <param name="rule">The rule.</param>
        public static void RemoveStaticRoutingRule(string rule, out MethodResult result)
        {
            // Public with an out result, and assigned first for definite assignment, as in
            // AddStaticRoutingRule.
            result = MethodResult.OK;
            try
            {
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Mirrors AddStaticRoutingRule: the handler must already be in the wizard
                    // data, and RemoveRoutingRule runs only while FromString leaves result
                    // successful.
                    var dataHandler = GetDataHandlerOfType<StaticRoutingDataHandler>();
                    var r = StaticRoutingRule.FromString(rule, ref result);
                    if (result.Success)
                    {
                        dataHandler.RemoveRoutingRule(r, ref result);
                    }
                    Report("RemoveStaticRoutingRule", new string[] { r.ToString() }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Removes the static routing rule.
        /// </summary>
        /// <param name="rule">The rule.</param>
        public static void RemoveStaticRoutingRule(string rule)
        {
            try
            {
                MethodResult result;
                RemoveStaticRoutingRule(rule, out result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Retrieves the static routing.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static IStaticRoutingDataHandler RetrieveStaticRouting(Address address, ref MethodResult result)
        {
            // Unlike the Print and Modify commands, this neither calls StartScript nor catches
            // exceptions; both are left to the caller. The incoming result value is ignored
            // because TakeWizardStep writes it through out. The reply replaces Context.WizardData,
            // and the handler returned is the one that set up the request, without LoadWizardData
            // being called on it here.
            var staticRoutingDataHandler = GetStaticRoutingDataHandler();
            staticRoutingDataHandler.WizardStep = StaticRoutingDataHandler.StaticRoutingWizardStep.retrieveCurrentConfiguration;
            staticRoutingDataHandler.CreatedProtocol = address;
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            return staticRoutingDataHandler;
        }


        #endregion StaticRouting

        #region UserQos
        /// <summary>
        /// Modifies the user qos settings.
        /// </summary>
        public static void ModifyUserQosSettings()
        {
            try
            {
                // result starts as OK because a ref argument must be assigned; the callee resets
                // it.
                MethodResult result = MethodResult.OK;
                ModifyUserQosSettings(ref result);
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        /// <summary>
        /// Prints the user qos settings.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public static void PrintUserQosSettings(string fileName)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // RetrieveUserQos runs only after StartScript has succeeded and the session is
                    // authenticated, because it does neither itself. Report gets one empty-string
                    // argument, and an empty fileName sends the table to the console.
                    IUserQosWizardDataHandler dataHandler = RetrieveUserQos(ref result);
                    Report("PrintUserQosSettings", new string[] { string.Empty }, result);
                    ReportUserQosSettings(dataHandler, fileName);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Reports the user qos settings.
        /// </summary>
        /// <param name="dataHandler">The data handler.</param>
        private static void ReportUserQosSettings(IUserQosWizardDataHandler dataHandler, string fileName)
        {
            // A null or empty file name selects the tab-aligned console table; any other name
            // produces comma-separated lines written to that file.
            if (!string.IsNullOrEmpty(fileName))
            {
                List<string> lines = new List<string>();

                // Header row for the file. Its leading blank column sits above the port address,
                // which appears only in the first row of each port.
                lines.Add(" , DefaultCos, Cos2IntPrioMapping, Dscp2IntPrioMapping, VlanId2IntPrioMapping, IntPrio2QueueMapping, PreferredPriorityMapping, QueueSchedulerAlgorithm, QueueWeight");

                foreach (var port in dataHandler.UserQosPorts)
                {
                    // Each port spans several rows, because every map column lists one "key -
                    // value" pair per row. list holds each column's row count, 1 for the
                    // single-value columns and Count for the maps, and max is the largest of them.
                    // Example: 8 CoS entries, 64 DSCP entries, 4 queue weights and the other maps
                    // empty give 64 rows. The port and DefaultCoS appear on row 1, CoS pairs on
                    // rows 1-8, queue weights on rows 1-4, and blanks elsewhere. With every map
                    // empty, max is still 1, so the port gets one row.
                    int i = 0;
                    List<int> list = new List<int>() { 1, 1, port.Value.Cos2IntPrioMapping.Count, port.Value.Dscp2IntPrioMapping.Count, port.Value.VlanId2IntPrioMapping.Count, port.Value.IntPrio2QueueMapping.Count, 1, 1, port.Value.QueueWeight.Count };
                    int max = list.Max();

                    while (i < max)
                    {
                        // i is incremented first, so it runs from 1 to max inside the body. A
                        // column with count c is filled while c >= i, and its entry is taken at
                        // index i - 1 of that map's Keys and Values lists.
                        i++;

                        // Positions in list match the format slots: 0 port, 1 DefaultCoS, 2 to 5
                        // the four priority maps, 6 preferred priority mapping, 7 scheduler
                        // algorithm, 8 queue weights. Adding or moving a column means editing both
                        // lists together.
                        string res = string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8} ",
                                list[0] >= i ? port.Key.ToString() : "",
                                list[1] >= i ? port.Value.DefaultCoS.ToString() : "",
                                list[2] >= i ? port.Value.Cos2IntPrioMapping.Keys.ToList()[i - 1].ToString() + " - " + port.Value.Cos2IntPrioMapping.Values.ToList()[i - 1].ToString() : "",
                                list[3] >= i ? port.Value.Dscp2IntPrioMapping.Keys.ToList()[i - 1].ToString() + " - " + port.Value.Dscp2IntPrioMapping.Values.ToList()[i - 1].ToString() : "",
                                list[4] >= i ? port.Value.VlanId2IntPrioMapping.Keys.ToList()[i - 1].ToString() + " - " + port.Value.VlanId2IntPrioMapping.Values.ToList()[i - 1].ToString() : "",
                                list[5] >= i ? port.Value.IntPrio2QueueMapping.Keys.ToList()[i - 1].ToString() + " - " + port.Value.IntPrio2QueueMapping.Values.ToList()[i - 1].ToString() : "",
                                list[6] >= i ? port.Value.PreferedPriorityMapping.ToString() : "",
                                list[7] >= i ? port.Value.QueueSchedulerAlgorithm.ToString() : "",
                                list[8] >= i ? port.Value.QueueWeight.Keys.ToList()[i - 1].ToString() + " - " + port.Value.QueueWeight.Values.ToList()[i - 1].ToString() : "");
                        lines.Add(res);

                    }
                }


                // The write has its own try, so a failure is reported with the file name and the
                // collected lines are printed to the console instead.
                try
                {
                    var dir = Path.GetDirectoryName(fileName);
                    // GetDirectoryName returns null for a root path and an empty string for a bare
                    // file name, which is written to the working directory.
                    if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    {
                        // Missing parent directories are created first because File.WriteAllLines
                        // does not create them; an existing file at fileName is overwritten.
                        Directory.CreateDirectory(dir);
                    }
                    File.WriteAllLines(fileName, lines);

                    Console.WriteLine("Wrote user qos settings to " + fileName);
                }
                catch(Exception ex)
                {
                    Context.ReportError("Failed to write to file " + fileName + ": " + ex.Message);

                    foreach (var line in lines)
                    {
                        Console.WriteLine(line);
                    }
                }

            }
            else
            {
                // The header is indented with tabs to sit over the data columns printed below.
                Console.WriteLine(string.Format("\t\t\t\t\t\t DefaultCos\t Cos2IntPrioMapping\t Dscp2IntPrioMapping\t VlanId2IntPrioMapping\t IntPrio2QueueMapping\t PreferredPriorityMapping\t QueueSchedulerAlgorithm\t QueueWeight", ""));
                // A format string that is empty, with an unused argument, prints a blank line.
                Console.WriteLine(string.Format("", ""));

                foreach (var port in dataHandler.UserQosPorts)
                {
                    // Same row expansion as the file branch, but empty cells get runs of tabs
                    // instead of empty strings so later columns keep their tab alignment.
                    int i = 0;
                    List<int> list = new List<int>() { 1, 1, port.Value.Cos2IntPrioMapping.Count, port.Value.Dscp2IntPrioMapping.Count, port.Value.VlanId2IntPrioMapping.Count, port.Value.IntPrio2QueueMapping.Count, 1, 1, port.Value.QueueWeight.Count };
                    int max = list.Max();

                    while (i < max)
                    {
                        i++;
                        Console.WriteLine(string.Format("{0}\t\t\t {1}\t\t\t\t {2}\t\t\t\t {3}\t\t\t\t\t {4}\t\t\t\t {5}\t\t\t\t\t\t {6}\t\t\t\t {7}\t\t\t {8}\t ",
                                list[0] >= i ? port.Key.ToString() : "\t\t\t\t",
                                list[1] >= i ? port.Value.DefaultCoS.ToString() : " ",
                                list[2] >= i ? port.Value.Cos2IntPrioMapping.Keys.ToList()[i - 1].ToString() + " - " + port.Value.Cos2IntPrioMapping.Values.ToList()[i - 1].ToString() : "\t",
                                list[3] >= i ? port.Value.Dscp2IntPrioMapping.Keys.ToList()[i - 1].ToString() + " - " + port.Value.Dscp2IntPrioMapping.Values.ToList()[i - 1].ToString() : "\t",
                                list[4] >= i ? port.Value.VlanId2IntPrioMapping.Keys.ToList()[i - 1].ToString() + " - " + port.Value.VlanId2IntPrioMapping.Values.ToList()[i - 1].ToString() : "\t",
                                list[5] >= i ? port.Value.IntPrio2QueueMapping.Keys.ToList()[i - 1].ToString() + " - " + port.Value.IntPrio2QueueMapping.Values.ToList()[i - 1].ToString() : "\t",
                                list[6] >= i ? port.Value.PreferedPriorityMapping.ToString() : "\t",
                                list[7] >= i ? port.Value.QueueSchedulerAlgorithm.ToString() : "\t\t\t\t",
                                list[8] >= i ? port.Value.QueueWeight.Keys.ToList()[i - 1].ToString() + " - " + port.Value.QueueWeight.Values.ToList()[i - 1].ToString() : "\t"));
                    }
                    // A blank line separates one port's rows from the next.
                    Console.WriteLine(string.Format("", ""));
                }
            }
        }

        /// <summary>
        /// Retrieves the user qos settings.
        /// </summary>
        /// <param name="result">The result.</param>
        public static IUserQosWizardDataHandler RetrieveUserQos(ref MethodResult result)
        {
            // Has no StartScript call and no try/catch. PrintUserQosSettings calls it after its
            // own StartScript check, and exceptions go to the caller.
            UserQosWizardDataHandler data = GetUserQosDataHandler();
            data.UserQosWizardStep = UserQosWizardStep.RetreiveUserQos;
            // The reply goes to Context.WizardData and is loaded into the handler that set up the
            // request, so the returned handler holds the stored settings.
            Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            data.LoadWizardData(Context.WizardData);
            return (IUserQosWizardDataHandler)data;
        }
        /// <summary>
        /// Modifies the user qos settings.
        /// </summary>
        /// <param name="result">The result.</param>
        public static void ModifyUserQosSettings(ref MethodResult result)
        {
            // Uses the class's NetworkConfigurator; the overload below takes any
            // IWCFNetworkConfigurator for its wizard call.
            ModifyUserQosSettings(NetworkConfigurator, ref result);
        }
        public static void ModifyUserQosSettings(BELROBEX.IWCFNetworkConfigurator nc, ref MethodResult result)
        {
            try
            {
                // The OK assignment is replaced at once by StartScript's out value, so result
                // reports the last call made.
                result = MethodResult.OK;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Retrieves the stored settings through nc and loads them into the handler,
                    // then switches it to CreateUserQos without taking that step. SetDefaultCoS
                    // and ClearPortSettings then work on these loaded settings.
                    var dataHandler = CreateDataHandlerOfType<UserQosWizardDataHandler>(UserQosWizard.WizardType);
                    dataHandler.UserQosWizardStep = UserQosWizardStep.RetreiveUserQos;
                    Context.WizardData = nc.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
                    dataHandler.LoadWizardData(Context.WizardData);
                    dataHandler.UserQosWizardStep = UserQosWizardStep.CreateUserQos;
                    // Stores the handler's data, now set to the CreateUserQos step, as the shared
                    // wizard state that the per-port setters fetch.
                    Context.WizardData = dataHandler.WizardData;

                    Report("ModifyUserQosSettings", null, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the default cos.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="value">The value.</param>
        public static void SetDefaultCoS(string address, string value)
        {
            // short.Parse accepts only whole numbers from -32768 to 32767; "40000", for example,
            // throws OverflowException, and text that is not a number throws FormatException. This
            // overload has no try/catch, so such errors reach the caller. The parsed value is
            // widened to int, and result is not read afterwards.
            MethodResult result = new MethodResult();
            SetDefaultCoS(GetAddress(address), (int)short.Parse(value), ref result);
        }

        /// <summary>
        /// Sets the default cos.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="value">The value.</param>
        /// <param name="result">The result.</param>
        public static void SetDefaultCoS(Address address, int value, ref MethodResult result)
        {
            try
            {
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Edits the user QoS handler already in the wizard data, the one left by
                    // ModifyUserQosSettings. The handler's WizardData is then written back so the
                    // change is kept in Context.WizardData.
                    IUserQosWizardDataHandler data = GetDataHandlerOfType<UserQosWizardDataHandler>();
                    data.SetDefaultCos(address, value, ref result);
                    Context.WizardData = ((IWizardDataHandler)data).WizardData;
                    Report("SetDefaultCoS", new string[] { address.ToString(), value.ToString() }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Clears the port settings.
        /// </summary>
        /// <param name="address">The address.</param>
        public static void ClearPortSettings(string address)
        {
            // Same shape as the string SetDefaultCoS overload: result is created here and not read
            // afterwards, and no exceptions are caught at this level.
            MethodResult result = new MethodResult();
            ClearPortSettings(GetAddress(address), ref result);
        }

        /// <summary>
        /// Clears the port settings.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="result">The result.</param>
        public static void ClearPortSettings(Address address, ref MethodResult result)
        {
            try
            {
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Like SetDefaultCoS, this works on the existing handler and stores its
                    // WizardData back into the session state.
                    IUserQosWizardDataHandler data = GetDataHandlerOfType<UserQosWizardDataHandler>();
                    data.ClearPortSettings(address, ref result);
                    Context.WizardData = ((IWizardDataHandler)data).WizardData;
                    Report("ClearPortSettings", new string[] { address.ToString() }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        #endregion UserQos

        #region MSTI
        /// <summary>
        /// Creates the MST instance.
        /// </summary>
        /// <param name="name">The name.</param>
        public static void CreateMSTInstance(string name)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Only configures a new RSTP handler, sets its name and the
                    // getAvailableVirtualLans step; no wizard step is taken, so the reported
                    // result is StartScript's outcome.
                    var dataHandler = CreateDataHandlerOfType<RstpWizardDataHandler>("RstpWizard");
                    dataHandler.RstpWizardStep = RstpWizardStep.getAvailableVirtualLans;
                    dataHandler.Name = name;
                    Report("CreateMSTInstance", new string[] { name }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Modifies the MST instance.
        /// </summary>
        /// <param name="address">The address.</param>
        public static void ModifyMSTInstance(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Reads the instance's current configuration, then sets changeConfiguration on
                    // the handler without another wizard call.
                    var dataHandler = CreateDataHandlerOfType<RstpWizardDataHandler>("RstpWizard");
                    dataHandler.RstpWizardStep = RstpWizardStep.retrieveCurrentConfiguration;
                    dataHandler.CreatedProtocol = GetAddress(address);

                    Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);


                    dataHandler.RstpWizardStep = RstpWizardStep.changeConfiguration;
                    Report("ModifyMSTInstance", new string[] { address }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Sets the MST instance ID.
        /// </summary>
        /// <param name="id">The id.</param>
        public static void SetMSTInstanceID(string id)
        {
            // No try/catch here. Convert.ToInt32 throws FormatException for text such as "abc" and
            // OverflowException for values outside the int range, and these reach the caller; a
            // null id converts to 0.
            MethodResult result;
            Context.StartScript(out result);
            if (result.Success && Context.IsAuthenticated)
            {
                // The ID is set only when the current wizard is the RSTP wizard. Report runs
                // either way, with the StartScript result.
                if (Context.WizardData.WizardType == RstpWizard.WizardType)
                {
                    var data = GetDataHandlerOfType<RstpWizardDataHandler>();
                    data.MstpInstanceId = Convert.ToInt32(id);
                }
                Report("SetMSTInstanceID", new string[] { id }, result);
            }
        }

        /// <summary>
        /// Sets the ID.
        /// </summary>
        /// <param name="value">The value.</param>
        public static void SetInstanceID(string value)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Same as SetMSTInstanceID without the wizard type check; conversion errors
                    // are caught here and reported by message.
                    var data = GetDataHandlerOfType<RstpWizardDataHandler>();
                    data.MstpInstanceId = Convert.ToInt32(value);
                    Report("SetInstanceID", new string[] { value }, result);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Prints the MSTI.
        /// </summary>
        /// <param name="address">The address.</param>
        public static void PrintMSTI(string address)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // Retrieves the instance's configuration, then ReportMSTI prints it from the
                    // reply stored in Context.WizardData.
                    var dataHandler = CreateDataHandlerOfType<RstpWizardDataHandler>("RstpWizard");
                    dataHandler.CreatedProtocol = GetAddress(address);
                    dataHandler.RstpWizardStep = RstpWizardStep.retrieveCurrentConfiguration;

                    Context.WizardData = NetworkConfigurator.TakeWizardStep(Context.WizardData, Context.Cookie, out result);

                    Report("PrintMSTI", null, result);
                    ReportMSTI(Context.WizardData);
                }
            }
            catch (Exception ex)
            {
                Context.ReportError(ex.Message);
            }
        }
        #endregion MSTI
        #endregion public methods

    }
}
