/*
 * Drives TXCare scripting sessions against a network configurator service: it fetches element
 * scenarios and runs them to load configuration onto the network, saves nodes, and moves wizard
 * data through server-side steps until Finish. State lives in the shared Context. StartScript must
 * succeed and the session must be authenticated before any service call. Context.WizardData and
 * Context.DataHandler hold the open wizard: Create/GetDataHandlerOfType set it up, TakeWizardStep
 * advances it and Finish closes it. Public entry points turn exceptions into Context.ReportError
 * messages, and Report prints a one-line call and outcome summary to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ServiceModel;

using BELROBEX.NetworkConfigurator;

using BELROBEX;
using BELROBEX.Common;


using BELROBEX.IWCF;

using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.DHCPServer;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.IGMP;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using BELROBEX.NetworkConfigurator.LinkAggregation.Wizard;
using BELROBEX.NetworkConfigurator.LanWan;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.Ntp;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.SyncE;
using BELROBEX.NetworkConfigurator.VLANRouting;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.VRRP;
using BELROBEX.NetworkConfigurator.Wizard;

using BELROBEX.NetworkConfigurator.STP;

namespace TXCare_Script
{
    public static partial class PythonTXCare
    {
        #region LoadToNetwork
        /// <summary>
        /// Asks the configurator for element scenarios, passes the returned stream through a
        /// scratch file to parse it, and derives the overall result. The returned list holds every
        /// parsed scenario with its own result, and callers such as Load filter on those
        /// per-scenario results. An upgrade still in progress adds an error to result even when
        /// fetching itself went fine.
        /// </summary>
        public static List<KeyValuePair<Scenario, MethodResult>> LoadElements(bool saveSnmpAgent, Cookie cookie, out MethodResult result)
        {
            var scenariosList = new List<KeyValuePair<Scenario, MethodResult>>();

            // Relative path, resolved against the process working directory.
            var saveFile = @"ScriptingScenarios.scenarios";

            // The using block disposes the service stream once it has been written, before the
            // file is read back.
            using (var schenariosStream = NetworkConfigurator.LoadElements(saveSnmpAgent, cookie))
                schenariosStream.WriteToFile(saveFile);

            BELROBEX.IWCF.ScenarioExtensions.ReadFromFile(scenariosList, saveFile);
            // The file only carries data from the write to the read, so it is removed as soon as
            // the list is filled.
            File.Delete(saveFile);

            // A single entry whose scenario has no address carries the service's status rather
            // than a real scenario, so its result becomes the call result; that entry still stays
            // in the returned list.
            if (scenariosList.Count == 1 && scenariosList[0].Key.Address == null)
            {
                //Just a result
                result = scenariosList[0].Value;
            }
            else
            {
                // Otherwise the call itself counts as succeeded, and per-scenario failures remain
                // in each entry's value.
                result = new MethodResult();
            }

            GC.Collect();

            MethodResult methodResult = new MethodResult();
            // Any non-empty list of upgrade statuses marks an upgrade in progress, so one entry is
            // enough to add the upgradeInProgress error. The out methodResult from this check is
            // not merged into result.
            if (InventoryManager.CheckUpgradeStatus(cookie, out methodResult).Count > 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.upgradeInProgress));
            }

            return scenariosList;
        }

        /// <summary>
        /// Runs every given scenario regardless of its own result, keyed by address with its
        /// timestamp, and collects all errors into result. An empty input leaves result as OK and
        /// calls nothing.
        /// </summary>
        public static void LoadScenarios(List<KeyValuePair<Scenario, MethodResult>> loadScenarios, bool saveSnmpAgent, out MethodResult result)
        {
            result = MethodResult.OK;
            var scenarios = new List<Scenario>();
            foreach (var scenarioResult in loadScenarios)
            {
                scenarios.Add(scenarioResult.Key);
            }
            if (scenarios.Count > 0)
            {
                // ToDictionary throws if two scenarios share an address or an address is null;
                // nothing here catches that, so the exception reaches the caller.
                var dict = scenarios.ToDictionary(x => x.Address, x => x.TimeStamp);

                MethodResult loadSnmpResult;
                // A fresh Cookie is passed here, as in Load, instead of the session cookie.
                var loadResult = NetworkConfigurator.RunScenarios(dict, null, new Cookie(), out loadSnmpResult);
                result.AddErrorCodes(loadSnmpResult);
                // Errors from the whole run are added first, then those of each scenario in the
                // order the service returned them.
                foreach (var item in loadResult)
                {
                    result.AddErrorCodes(item.Value);
                }
            }
        }

        /// <summary>
        /// Script-facing entry: turns the optional text flag into a bool and runs an interactive
        /// load, printing results instead of returning them.
        /// </summary>
        public static void Load(string saveSnmpAgent = null)
        {
            // Convert.ToBoolean accepts only "true" or "false" in any case, so text such as "yes"
            // throws FormatException and lands in the catch below; null or empty skip the
            // conversion and give true.
            try
            {
                // default value = true
                var saveSnmp = string.IsNullOrEmpty(saveSnmpAgent) || Convert.ToBoolean(saveSnmpAgent);

                MethodResult result;
                PythonTXCare.Load(true, saveSnmp, out result);
            }
            catch (Exception ex)
            {
                PythonTXCare.Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Fetches scenarios, optionally asks the user to confirm each warning, runs the scenarios
        /// whose own result succeeded, and returns the addresses that ran successfully. It returns
        /// an empty list when the script cannot start, the session is not authenticated, the user
        /// declines, nothing is runnable or an exception occurs.
        /// </summary>
        public static List<Address> Load(bool interactive, bool saveSnmpAgent, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                // The out parameter replaces the OK assigned above.
                PythonTXCare.Context.StartScript(out result);
                if (!result.Success || !PythonTXCare.Context.IsAuthenticated)
                    return new List<Address>();

                // result is replaced again here by the fetch result, so start-up warnings do not
                // carry into the prompts.
                var scenarios = LoadElements(saveSnmpAgent, PythonTXCare.Context.Cookie, out result);
                bool doLoad = true;
                // Every warning gets a prompt even after an earlier refusal, and any answer other
                // than Y or y cancels the whole load. Non-interactive calls go ahead despite
                // warnings.
                if (interactive && result.HasWarnings)
                {
                    foreach (var warning in result.Warnings)
                    {
                        Console.Write(warning.ErrorText + " (Y)es or (N)o? ");
                        var val = Console.ReadLine();
                        if (val != "Y" && val != "y")
                            doLoad = false;
                    }
                }
                if (doLoad)
                {
                    var scenariosToRun = new List<Scenario>();
                    foreach (var scenario in scenarios)
                    { 
                        // Only scenarios that were fetched successfully are run. The rest are
                        // reported by address when they have one, and their errors are merged into
                        // result.
                        if (scenario.Value.Success)
                            scenariosToRun.Add(scenario.Key);
                        else
                        {
                            if (scenario.Key != null && scenario.Key.Address != null)
                                Report("Load", new[] { scenario.Key.Address.ToString() }, scenario.Value);

                            result.AddErrorCodes(scenario.Value);
                        }
                    }
                    if (scenariosToRun.Count > 0)
                    {
                        // Same dictionary shape as LoadScenarios, address to timestamp; a
                        // duplicate address throws and is reported by the catch.
                        var scenariosDictionary = scenariosToRun.ToDictionary(x => x.Address, x => x.TimeStamp);

                        MethodResult scenariosResult;
                        var scenariosResults = NetworkConfigurator.RunScenarios(scenariosDictionary, null, new Cookie(), out scenariosResult);
                        result.AddErrorCodes(scenariosResult);

                        foreach (var scenarioResult in scenariosResults) 
                        {
                            // Each run scenario is reported on its own line, e.g. Load("node1"):
                            // success.
                            Report("Load", new[] { scenarioResult.Key.ToString() }, scenarioResult.Value);
                            result.AddErrorCodes(scenarioResult.Value);
                        }
                        // Only addresses whose run succeeded are returned; failed ones appear only
                        // in the printed report and in result.
                        return scenariosResults.Where(kvp => kvp.Value.Success).Select(kvp => kvp.Key).ToList();
                    }
                    // Reached when the user accepted but no scenario was runnable, including when
                    // the fetch returned nothing.
                    Report("Load", new[] { "No scenarios to load." }, result);
                }
            }
            catch (Exception ex)
            {
                PythonTXCare.Context.ReportError(ex.Message);
            }
            // Reached on exceptions, on declined warnings and when nothing was run.
            return new List<Address>();
        }

        /// <summary>
        /// Saves one node given as a script address string; the report echoes the raw string, not
        /// the parsed address.
        /// </summary>
        public static void Save(string address)
        {
            try
            {
                MethodResult result;
                PythonTXCare.Context.StartScript(out result);
                if (result.Success && PythonTXCare.Context.IsAuthenticated)
                {
                    NetworkConfigurator.SaveNodes(new Address[] { GetAddress(address) }, null, PythonTXCare.Context.Cookie, out result);
                    Report("Save", new[] { address }, result);
                }
            }
            catch (Exception ex)
            {
                PythonTXCare.Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Parses the script strings and applies them only after a successful start on an
        /// authenticated session; otherwise nothing is set and no report is printed.
        /// </summary>
        internal static void SetLoadToNetwork(string value, string persistConfiguration, out MethodResult result)
        {
            PythonTXCare.Context.StartScript(out result);
            if (result.Success && PythonTXCare.Context.IsAuthenticated)
            {
                bool pc;
                // Any text bool.TryParse rejects, including null or empty, becomes null, so
                // persistence is passed on as unspecified rather than false.
                bool? persist = bool.TryParse(persistConfiguration, out pc) ? pc : null as bool?;
                // ToLower on a null value throws NullReferenceException, which the public overload
                // catches; Convert.ToBoolean then accepts only "true" or "false".
                PythonTXCare.SetLoadToNetwork(Convert.ToBoolean(value.ToLower()), persist, ref result);
            }
        }

        /// <summary>
        /// Sets both flags through a handler built over Context.WizardData and prints the outcome;
        /// result is only read for the report. A null persistConfiguration prints as an empty
        /// argument, e.g. SetLoadToNetwork("True", ""): success.
        /// </summary>
        internal static void SetLoadToNetwork(bool load, bool? persistConfiguration, ref MethodResult result)
        {
            var dataHandler = new WizardDataHandler(Context.WizardData);
            dataHandler.LoadToNetwork = load;
            dataHandler.PersistConfiguration = persistConfiguration;
            Report("SetLoadToNetwork", new[] { load.ToString(), string.Empty + persistConfiguration } ,result);
        }

        public static void SetLoadToNetwork(string value, string persistConfiguration)
        {
            try
            {
                MethodResult result;
                PythonTXCare.SetLoadToNetwork(value, persistConfiguration, out result);
            }
            catch (Exception ex)
            {
                PythonTXCare.Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Same as the string-returning Finish against the session's configurator client, with the
        /// returned address discarded.
        /// </summary>
        public static void Finish(out MethodResult result)
        {
            Finish(NetworkConfigurator, out result);
        }

        /// <summary>
        /// Completes the open wizard. It runs BeforeFinish's type-specific steps, asks nc to take
        /// the current wizard step, then prints either the finished report or a load outcome. It
        /// returns the resulting address from AfterFinish on the two success paths and an empty
        /// string otherwise. Only paths that do not return early reach CleanUpWizardData, so the
        /// wizard stays marked open after a finish that printed its report.
        /// </summary>
        internal static string Finish(IWCFNetworkConfigurator nc, out MethodResult result)
        {
            PythonTXCare.Context.StartScript(out result);

            if (result.Success && PythonTXCare.Context.IsAuthenticated)
            {
                // Both the wizard data and its handler must exist; this error return also skips
                // CleanUpWizardData.
                if (PythonTXCare.Context.WizardData == null || PythonTXCare.Context.DataHandler == null)
                {
                    PythonTXCare.Context.ReportError("Finish", "No wizard found to finish");
                    return String.Empty;
                }

                // BeforeFinish may add errors to result; if it fails, the finish step is not sent
                // and the failure report below is printed.
                PythonTXCare.BeforeFinish(ref result);
                if (result.Success)
                {
                    // The server's returned wizard data replaces the context copy, while
                    // DataHandler still refers to the handler that AfterFinish reads.
                    PythonTXCare.Context.WizardData = nc.TakeWizardStep(PythonTXCare.Context.WizardData, PythonTXCare.Context.Cookie, out result);
                }

                if (result.Success)
                {
                    var handler = PythonTXCare.Context.DataHandler;
                    var loadToNetwork = handler.LoadToNetwork;
                    var load = handler.LoadResult;

                    // Wizards in this list print their finished report whether or not a load
                    // happened, so the load flags are not checked for them.
                    if (PythonTXCare.WizardHasAfterFinishWithoutLoad(PythonTXCare.Context.WizardData.WizardType))
                    {
                        PythonTXCare.Report("Finish", new String[] { }, result, "");

                        // Mapping updates the DataHandler and we neeed to get the appropriate value out.
                        return PythonTXCare.AfterFinish();
                    }

                    // Other wizards print the finished report only when loading to the network was
                    // requested and the load succeeded. For example, loadToNetwork false prints
                    // Finish(): success, not loaded. and returns an empty string.
                    if (loadToNetwork && load.Success)
                    {
                        PythonTXCare.Report("Finish", new String[] { }, result, "loaded."); 

                        // Mapping updates the DataHandler and we neeed to get the appropriate value out.
                        return PythonTXCare.AfterFinish();
                    }

                    PythonTXCare.Report("Finish", new String[] { }, result, "not loaded.");
                }
                else
                {
                    PythonTXCare.Report("Finish", new String[] { }, result);
                }

                // A blank line separates the report from later script output; it is not reached on
                // the two AfterFinish returns.
                Console.WriteLine();
            }
            else
            {
                PythonTXCare.Report("Finish", new String[] { }, result);
            }

            // Clears only the open flag; WizardData and DataHandler remain in the context.
            CleanUpWizardData();
            return String.Empty;
        }

        static void CleanUpWizardData()
        {
            PythonTXCare.Context.IsWizardOpen = false;
        }

        /// <summary>
        /// Plain equality against seven wizard type strings; any other type, including an empty
        /// one, gives false.
        /// </summary>
        static bool WizardHasAfterFinishWithoutLoad(string wizardType)
        {
            return wizardType ==
                   RstpWizard.WizardType
                || wizardType ==
                   MstpWizard.WizardType
                || wizardType ==
                   LinkAggregationWizard.WizardType
                || wizardType ==
                   VLANRoutingWizard.WizardType
                || wizardType ==
                   IgmpSnoopingWizard.WizardType
                || wizardType ==
                   PortMirroringWizard.WizardType
                || wizardType ==
                   VRRPWizard.WizardType
                ;
        }


        /// <summary>
        /// Script-facing Finish: returns the resulting address as text, or an empty string on any
        /// failure or exception.
        /// </summary>
        public static string Finish()
        {
            try
            {
                MethodResult result;
                return PythonTXCare.Finish(NetworkConfigurator, out result);
            }
            catch (Exception ex)
            {
                PythonTXCare.Context.ReportError(ex.Message);
            }
            return String.Empty;
        }

        /// <summary>
        /// Runs preparation that certain wizard types need before the finish step: extra server
        /// steps or handler settings, chosen by Context.WizardData.WizardType. Each TakeWizardStep
        /// call restores the step number afterwards and merges its errors into result, and later
        /// calls still run after an earlier one fails. With no wizard data it does nothing.
        /// </summary>
        static void BeforeFinish(ref MethodResult result)
        {
            if (Context.WizardData == null)
            {
                return;
            }

            if (Context.WizardData.WizardType == ServiceWizardEthernetBase<BELROBEX.NetworkConfigurator.Service.INCPortServiceEthernet, IDatahandlerServiceWizardEthernet, BELROBEX.NetworkConfigurator.Service.Ethernet>.WizardType
                &&
                new DatahandlerServiceWizardEthernet(PythonTXCare.context.WizardData) != null)
            {
                // Runs server step 16 on a fresh Ethernet service handler over the current wizard
                // data, then puts the previous step back.
                PythonTXCare.TakeWizardStep(16, new DatahandlerServiceWizardEthernet(PythonTXCare.context.WizardData), ref result);
            }

            if (Context.WizardData.WizardType == VLANRoutingWizard.WizardType)
            {
                // Only sets the handler's step; no server call is made here.
                new VLANRoutingDataHandler(PythonTXCare.Context.WizardData).WizardStep = VLANRoutingDataHandler.VLANRoutingWizardStep.changeConfiguration;
            }

            if (Context.WizardData.WizardType == SyncEWizard.WizardType)
            {
                new SyncEWizardDataHandler(PythonTXCare.Context.WizardData).SetGenericSyncEProps();
            }

            if (Context.WizardData.WizardType == VRFWizard.WizardType)
            {
                // Three server steps run in the order 7, 9, 8, each with a new handler over the
                // context data as it stands after the previous step.
                TakeWizardStep(7, new VrfDataHandler(PythonTXCare.context.WizardData), ref result);
                TakeWizardStep(9, new VrfDataHandler(PythonTXCare.context.WizardData), ref result);
                TakeWizardStep(8, new VrfDataHandler(PythonTXCare.context.WizardData), ref result);
            }
            if (Context.WizardData.WizardType == BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.VoiceProtocolAppWizard.WizardType)
            {
                // Step 4 runs on a handler built from the wizard data cast to its voice-protocol
                // type.
                TakeWizardStep(4, new VoiceProtocolAppWizardDataHandler(
                    PythonTXCare.context.WizardData as VoiceProtocolAppWizardData), ref result);
            }
        }

        /// <summary>
        /// Prints the handler's finished report, and the load result only when one exists and
        /// failed, then returns the resulting address as text. Requires Context.DataHandler to be
        /// set, which Finish checks before calling.
        /// </summary>
        static string AfterFinish()
        {
            Console.WriteLine(Context.DataHandler.FinishedReport);
            if (Context.DataHandler.LoadResult != null && !Context.DataHandler.LoadResult.Success)
            {
                Console.WriteLine("Load Result: {0}", Context.DataHandler.LoadResult);
            }
            Console.WriteLine();
            return Context.DataHandler.ResultingAddress.ToString();
        }

        /// <summary>
        /// Opens a new wizard of the given type: marks a wizard open, creates fresh wizard data
        /// through a new handler, and makes both the context's current pair. DataHandler is cleared
        /// first so that a throw while creating or loading the data leaves no handler, rather than
        /// the previous wizard's handler.
        /// </summary>
        static T CreateDataHandlerOfType<T>(string wizardType) where T : WizardDataHandler, new()
        {
            PythonTXCare.Context.IsWizardOpen = true;

            T dataHandler = new T();
            PythonTXCare.Context.DataHandler = null;
            PythonTXCare.Context.WizardData = dataHandler.CreateWizardDataForType(wizardType);
            dataHandler.LoadWizardData(PythonTXCare.Context.WizardData);
            PythonTXCare.Context.DataHandler = dataHandler;
            return dataHandler;
        }

        /// <summary>
        /// Returns a handler of type T over Context.WizardData, reusing the current handler when it
        /// already is a T and reloading it from the data. Otherwise a new T is loaded and becomes
        /// the current handler, and the context data is replaced by the handler's own WizardData.
        /// Sets IsWizardOpen even when no wizard data exists.
        /// </summary>
        internal static T GetDataHandlerOfType<T>() where T : WizardDataHandler, new()
        {
            PythonTXCare.Context.IsWizardOpen = true;

            if (PythonTXCare.Context.DataHandler is T)
            {
                PythonTXCare.Context.DataHandler.LoadWizardData(PythonTXCare.Context.WizardData);
                return PythonTXCare.Context.DataHandler as T;
            }
            T dataHandler = new T();
            dataHandler.LoadWizardData(PythonTXCare.Context.WizardData);
            PythonTXCare.Context.DataHandler = dataHandler;
            PythonTXCare.Context.WizardData = dataHandler.WizardData;
            return dataHandler;
        }

        /// <summary>
        /// Same as the overload above, but first installs wizardData as the context's data so the
        /// handler is loaded from the given data.
        /// </summary>
        static T GetDataHandlerOfType<T>(WCFWizardData wizardData) where T : WizardDataHandler, new()
        {
            PythonTXCare.Context.IsWizardOpen = true;
            PythonTXCare.Context.WizardData = wizardData;

            if (PythonTXCare.Context.DataHandler is T)
            {
                PythonTXCare.Context.DataHandler.LoadWizardData(wizardData);
                return PythonTXCare.Context.DataHandler as T;
            }
            T dataHandler = new T();
            dataHandler.LoadWizardData(wizardData);
            PythonTXCare.Context.DataHandler = dataHandler;
            PythonTXCare.Context.WizardData = dataHandler.WizardData;
            return dataHandler;
        }

        /// <summary>
        /// Sends the context's wizard data to the server to run its current step and stores the
        /// returned data back into the context; errors are added to result rather than replacing
        /// it.
        /// </summary>
        static void TakeWizardStep(ref MethodResult result)
        {
            MethodResult methodResult;
            PythonTXCare.Context.WizardData = PythonTXCare.Context.WcfNetworkConfiguratorClient.TakeWizardStep(PythonTXCare.Context.WizardData, PythonTXCare.Context.Cookie, out methodResult);
            result.AddErrorCodes(methodResult);
        }

        /// <summary>
        /// Runs the current step and reloads handler from the returned data so its view matches the
        /// server's.
        /// </summary>
        static void TakeWizardStep(IWizardDataHandler handler, ref MethodResult result)
        {
            TakeWizardStep(ref result);
            handler.LoadWizardData(PythonTXCare.Context.WizardData);
        }

        /// <summary>
        /// Runs wizardStep with the context's current handler.
        /// </summary>
        static void TakeWizardStep(int wizardStep, ref MethodResult result)
        {
            TakeWizardStep(wizardStep, PythonTXCare.Context.DataHandler, ref result);
        }

        /// <summary>
        /// Runs one server step out of sequence: saves the handler's step, sets wizardStep, runs
        /// it, then writes the saved step back. E.g. with step 3 current, wizardStep 16 runs on the
        /// server and the data ends at step 3 again, so later steps continue from 3.
        /// </summary>
        static void TakeWizardStep(int wizardStep, IWizardDataHandler handler, ref MethodResult result)
        {
            int currentStep = handler.WizardData.WizardStep;
            handler.WizardData.WizardStep = wizardStep;
            TakeWizardStep(handler, ref result);
            handler.WizardData.WizardStep = currentStep;
        }

        /// <summary>
        /// True when the open wizard data has the expected type. Otherwise it reports which call to
        /// run first and returns false; e.g. wizardStartMethod "PortModeSettings()" gives "Please
        /// run PortModeSettings() wizard first.".
        /// </summary>
        static bool HasStartedWizard(string wizardType, string wizardStartMethod = null)
        {
            if (Context.WizardData == null || Context.WizardData.WizardType != wizardType)
            {
                if (String.IsNullOrEmpty(wizardStartMethod))
                {
                    Context.ReportError("Please start the " + wizardType + " wizard first.");
                }
                else
                {
                    Context.ReportError("Please run " + wizardStartMethod + " wizard first.");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Without an explicit name the caller's member name is used, and value is empty, so
        /// success prints as "success.".
        /// </summary>
        static void Report([System.Runtime.CompilerServices.CallerMemberName] string procedureName = null, string[] arguments = null, MethodResult result = null)
        {
            Report(procedureName, arguments, result, String.Empty);
        }

        /// <summary>
        /// Prints a call summary: the name, the quoted parameters separated by commas, then the
        /// outcome. E.g. ("Save", ["node1"], ok) prints Save("node1"): success. A failure prints
        /// "failed," followed by the error codes, one per line, and warnings print after success,
        /// indented by a tab. result must not be null.
        /// </summary>
        static void Report(string methodName, string[] parameters, MethodResult result, string value)
        {
            Console.Write("{0}(", methodName);
            if (parameters != null)
            {
                if (parameters.Length > 0)
                {
                    Console.Write("\"" + parameters[0] + "\"");
                }
                for (int i = 1; i < parameters.Length; i++)
                {
                    Console.Write(", \"" + parameters[i] + "\"");
                }
            }
            Console.Write("): ");
            if (result.Success)
            {
                if (!String.IsNullOrEmpty(value))
                {
                    Console.WriteLine("success, " + value);
                }
                else
                {
                    Console.WriteLine("success.");
                }
                if (result.HasWarnings)
                {
                    Console.WriteLine("\t{0}", result);
                }
            }
            else
            {
                Console.WriteLine(string.Format("failed, {0}", string.Join("\n", result.ErrorCodes)));
            }
        }

        /// <summary>
        /// Reports element configuration from NE.
        /// </summary>
        /// <param name="nodeAddress">The IP address of the NE</param>
        /// <param name="command">The CLI command which should be run on the NE</param>
        public static void GetNodeInfo(string nodeAddress, string command)
        {
            try
            {
                MethodResult result;
                Context.StartScript(out result);
                if (result.Success && Context.IsAuthenticated)
                {
                    // GetElementManager's out result is overwritten by GetCliOutput's, so only the
                    // CLI call's outcome is checked.
                    var lines =
                        GetElementManager(out result)
                            .GetCliOutput(GetAddress(nodeAddress), command, true, Context.Cookie, out result);
                    if (!result.Success)
                    {
                        // Only the first error's text is reported before returning.
                        Context.ReportError(result.Errors[0].ErrorText);
                        return;
                    }
                    foreach (var line in lines)
                    {
                        Console.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                PythonTXCare.Context.ReportError(ex.Message);
            }
        }




        /// <summary>
        /// &amp;&amp; binds tighter than ||, so node and port addresses qualify with any subtype,
        /// while card addresses qualify only when their subtype is not SIM; other address types
        /// give false.
        /// </summary>
        static bool IsHardwareElement(Address address)
        {
            return address.AddressType == AddressType.NodeAddress ||
                   address.AddressType == AddressType.PortAddress ||
                   address.AddressType == AddressType.CardAddress &&
                   address.AddressSubtype != AddressSubtypes.SIM;
        }

        /// <summary>
        /// Type of the open wizard, or an empty string when no wizard data exists or none is marked
        /// open, e.g. after Finish ran CleanUpWizardData.
        /// </summary>
        static string WizardType
        {
            get
            {
                if (PythonTXCare.Context.WizardData != null && PythonTXCare.Context.IsWizardOpen)
                    return PythonTXCare.Context.WizardData.WizardType;
                return string.Empty;
            }
        }

        #endregion

        #region Help methods

        /// <summary>
        /// Runs action after starting the script, with the standard error reporting.
        /// </summary>
        static void Try(Action<MethodResult> action)
        {
            Try(true, action);
        }

        /// <summary>
        /// Wraps a script command: optionally starts the script, reporting errors and stopping on
        /// failure, then runs action only on an authenticated session and reports the errors left
        /// in result. Exceptions become error messages, with a hint to start the wizard for null
        /// references. Errors that action adds to the passed object are seen here; reassigning the
        /// lambda's parameter is not.
        /// </summary>
        static void Try(bool startScript, Action<MethodResult> action)
        {
            try
            {
                MethodResult result = MethodResult.OK;
                if (startScript)
                {
                    Context.StartScript(out result);
                    if (!result.Success)
                    {
                        ReportErrors(result);
                        return;
                    }
                }
                // When not authenticated, the action is skipped without any message.
                if (Context.IsAuthenticated)
                {
                    action(result);
                }
                if (!result.Success)
                {
                    ReportErrors(result);
                }
            }
            catch (NullReferenceException)
            {
                Context.ReportError("NullreferenceException: Make sure you start the appropriate wizard.");
            }
            catch (Exception e)
            {
                Context.ReportError(e.Message);
            }
        }

        /// <summary>
        /// Reports each error as its own line, using only its text.
        /// </summary>
        static void ReportErrors(MethodResult result)
        {
            foreach (var error in result.Errors)
            {
                Context.ReportError(error.ErrorText);
            }
        }

        /// <summary>
        /// Case-insensitive parse; text that does not parse returns defaultValue, e.g. "lan" gives
        /// LanWanValue.Lan and "" gives the default. Numeric strings also parse, even to values
        /// that name no member.
        /// </summary>
        static T ToEnum<T>(this string value, T defaultValue = default(T))
            where T : struct /*just a little soft constraint*/
        {
            T enumValue;
            if (!Enum.TryParse(value, true, out enumValue))
            {
                return defaultValue;
            }
            return enumValue;
        }

        /// <summary>
        /// True for a value equal to a boxed 1 or whose text is "true" in any case; null gives
        /// false.
        /// </summary>
        static bool ToBool<T>(this T value) where T : class
        {
            return value != null && (value.Equals(1) || value.ToString().ToUpper() == "TRUE");
        }

        /// <summary>
        /// Convert.ToUInt64 throws on text that is not a number or is out of range, such as "-1".
        /// </summary>
        static ulong ToUlong<T>(this T value)
        {
            return Convert.ToUInt64(value);
        }

        /// <summary>
        /// Convert.ToDateTime parses text with the current culture and throws on text it cannot
        /// read.
        /// </summary>
        static DateTime ToDateTime<T>(this T value)
        {
            return Convert.ToDateTime(value);
        }

        #endregion

        #region Network configurator

        /// <summary>
        /// Each client property reads Context on every access, so a client replaced in the context
        /// is picked up by the next call.
        /// </summary>
        static IWCFNetworkConfigurator NetworkConfigurator
        {
            get { return PythonTXCare.Context.WcfNetworkConfiguratorClient; }
        }

        static IWCFGui Gui
        {
            get { return PythonTXCare.Context.WcfGuiClient; }
        }

        static IWCFAlarmServer AlarmServer
        {
            get { return PythonTXCare.Context.WcfAlarmServerClient; }
        }

        static IWCFInventoryManager InventoryManager
        {
            get { return PythonTXCare.Context.WcfInventoryManagerClient; }
        }

        static IWCFLogServer LogServer
        {
            get { return PythonTXCare.Context.WcfLogClient; }
        }

        static IWCFNetworkMonitor NetworkMonitor
        {
            get { return PythonTXCare.Context.WcfNetworkMonitorClient; }
        }

        static IWCFMasterBootDaemon MasterBootDaemon
        {
            get { return PythonTXCare.Context.WcfMasterBootDaemonClient; }
        }

        static IWCFUserManagement UserManager
        {
            get { return PythonTXCare.Context.WcfSecurityServiceClient; }
        }

        static IWCFDatabaseServer DatabaseServer
        {
            get { return PythonTXCare.Context.WcfDatabaseServerClient; }
        }

        static IWCFLicenseManager LicenseManager
        {
            get { return PythonTXCare.Context.WcfLicenseManagerClient; }
        }

        /// <summary>
        /// Starts the script into result, then, on an authenticated session, applies action to a
        /// handler of type T for the open wizard. A report is printed whenever methodName is given,
        /// even when start-up failed, and exceptions are reported as errors.
        /// </summary>
        static void SetProperty<T>(Action<T> action, ref MethodResult result, string methodName = null, params string[] args)
            where T : WizardDataHandler, new()
        {
            try
            {
                Context.StartScriptRef(ref result);
                if (result.Success && Context.IsAuthenticated)
                {
                    var handler = PythonTXCare.GetDataHandlerOfType<T>();
                    action(handler);
                }
                if (methodName != null)
                {
                    PythonTXCare.Report(methodName, args, result);
                }
            }
            catch (Exception ex)
            {
                PythonTXCare.Context.ReportError(ex.Message);
            }
        }

        static IWCFSNMPNorthbound SNMPNorthbound
        {
            get { return PythonTXCare.Context.WcfSNMPNorthboundClient; }
        }

        /// <summary>
        /// Same, starting from a fresh OK result the caller never sees.
        /// </summary>
        static void SetProperty<T>(Action<T> action, string methodName = null, params string[] args) where T : WizardDataHandler, new()
        {
            MethodResult result = MethodResult.OK;
            SetProperty(action, ref result, methodName, args);
        }

        #endregion
        #region LAN/WAN Mode settings

        /// <summary>
        /// Opens a new LAN/WAN wizard and runs server step 0 on it, leaving the data at the Finish
        /// step because TakeWizardStep restores the step set just before. SetAllPortsToLan and
        /// SetPortMode need this wizard open.
        /// </summary>
        public static void PortModeSettings()
        {
            try
            {
                MethodResult result = MethodResult.OK;
                Context.StartScriptRef(ref result);
                if (result.Success && Context.IsAuthenticated)
                {
                    var handler = CreateDataHandlerOfType<LanWanWizardDataHandler>(LanWanWizard.WizardType);
                    Context.WizardData.WizardStep = (int)LanWanWizardDataHandler.LanWanWizardStep.Finish;
                    TakeWizardStep(0, handler, ref result);
                }
                Report("PortModeSettings", new String[] { }, result);
            }
            catch (Exception ex)
            {
                PythonTXCare.Context.ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Runs server step 1 on the open LAN/WAN wizard, then leaves the step at Finish so that
        /// Finish sends it next.
        /// </summary>
        public static void SetAllPortsToLan()
        {
            Try(result =>
                {
                    if (!HasStartedWizard(LanWanWizard.WizardType, "PortModeSettings()"))
                        return;
                    var handler = GetDataHandlerOfType<LanWanWizardDataHandler>();
                    handler.WizardStep = LanWanWizardDataHandler.LanWanWizardStep.Finish;
                    TakeWizardStep(1, handler, ref result);

                    Report("SetAllPortsToLan", new String[] { }, result);
                });
        }

        public static void SetPortMode (string portAddress, string lanWanValue)
        {
            Try(result =>
            {
                if (!HasStartedWizard(LanWanWizard.WizardType, "PortModeSettings()")) return;
                var handler = GetDataHandlerOfType<LanWanWizardDataHandler>();
                // Unparsable lanWanValue text falls back to Lan.
                handler.SetLanWanValue(
                    GetAddress(portAddress),
                    ToEnum(lanWanValue, LanWanValue.Lan));
                Report("SetPortMode", new[] { portAddress, lanWanValue }, result);
            });
        }

        /// <summary>
        /// Same as SetPortMode but with typed arguments, so no parsing or fallback applies.
        /// </summary>
        public static void SetPortModeByAddress(Address portAddress, LanWanValue lanWanValue)
        {
            Try(result =>
            {
                if (!HasStartedWizard(LanWanWizard.WizardType, "PortModeSettings()")) return;
                var handler = GetDataHandlerOfType<LanWanWizardDataHandler>();
                handler.SetLanWanValue(portAddress, lanWanValue);
                Report("SetPortModeByAddress", new[] { portAddress.ToString(), lanWanValue.ToString() }, result);
            });
        }


        #endregion
        #region Time and Date

        /// <summary>
        /// Opens the NTP wizard and loads its properties inside Try.
        /// </summary>
        public static void TimeDateModeSettings()
        {
            Try(result =>
            {
                TimeDateModeSettings(ref result);
            });
        }

        /// <summary>
        /// Creates a fresh NTP wizard, runs the RetrieveProperties step on the server, then sets
        /// the step to Finish on a handler reloaded from the returned data.
        /// </summary>
        internal static void TimeDateModeSettings(ref MethodResult result)
        {
            var handler = CreateDataHandlerOfType<NtpWizardDataHandler>(NtpWizard.WizardType);
            handler.WizardStep = NtpWizardDataHandler.NtpWizardStep.RetrieveProperties;
            // result is replaced by this call's outcome rather than merged, unlike TakeWizardStep.
            Context.WizardData = Context.WcfNetworkConfiguratorClient.TakeWizardStep(Context.WizardData, Context.Cookie, out result);
            // The current handler is already an NtpWizardDataHandler, so it is reloaded from the
            // returned data and left at the Finish step for Finish.
            GetDataHandlerOfType<NtpWizardDataHandler>().WizardStep = NtpWizardDataHandler.NtpWizardStep.Finish;
            Report("TimeDateModeSettings", new string[] { }, result);
        }

        public static void SetTimeDateMode(string csmAddress, string ntpValue, string ntpServerIpAddress, string ntpServerIpAddress2)
        {
            Try(result =>
                {
                    SetTimeDateMode(
                        GetAddress(csmAddress),
                        GetEnum(ntpValue, NtpWizardDataHandler.NtpType.Manual),
                        ntpServerIpAddress,
                        ntpServerIpAddress2,
                        ref result);
                });
        }

        /// <summary>
        /// Sets one CSM's time source on the open NTP wizard. NTP server addresses are applied only
        /// for the NTP type, and only the non-empty ones, while any other type resets the manual
        /// time for that CSM.
        /// </summary>
        internal static void SetTimeDateMode(Address csmAddress, NtpWizardDataHandler.NtpType type, string ntpServerIpAddress, string ntpServerIpAddress2, ref MethodResult result)
        {
            var ntp = GetDataHandlerOfType<NtpWizardDataHandler>();

            var mappings = ntp.NtpTypeSettings;

            // Removing and then adding replaces an existing entry, so each CSM holds one type. The
            // map is assigned back so the handler stores the change. Assigning it clears the
            // reset flags, so the reset below comes after it.
            if (mappings.ContainsKey(csmAddress))
            {
                mappings.Remove(csmAddress);
            }
            mappings.Add(csmAddress, type);
            ntp.NtpTypeSettings = mappings;

            if (type == NtpWizardDataHandler.NtpType.NTP)
            {
                if (!String.IsNullOrEmpty(ntpServerIpAddress))
                {
                    ntp.SetNtpServerIpAddressProperty(csmAddress, ntpServerIpAddress);
                }
                if (!String.IsNullOrEmpty(ntpServerIpAddress2))
                {
                    ntp.SetNtpServerIpAddressProperty2(csmAddress, ntpServerIpAddress2);
                }
            }
            else
            {
                ntp.ResetNtpManualTime(csmAddress);
            }

            // Arguments are turned into text for the report, so a null address or server prints as
            // an empty quoted value.
            Report("SetTimeDateMode", new[] { "" + csmAddress, "" + type, ntpServerIpAddress, ntpServerIpAddress2 }, result);
        }

        #endregion
    }
}
