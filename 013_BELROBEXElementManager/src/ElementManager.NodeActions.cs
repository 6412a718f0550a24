/*
 * Implements the element manager's node operations (disconnecting, rolling back, saving, switching
 * over and flagging nodes) and its scenario handling (clearing, loading from a zip and running
 * scenarios). Most public operations share one frame: trace the call, start a stopwatch, create a
 * MethodResult, check rights, resolve the node or SNMP element, act, turn any exception into an
 * unknownException code and trace the result with the elapsed time. PrepareLoadScenario resets the
 * shared scenario list and progress counters, LoadScenario appends scenarios extracted from a zip,
 * and RunScenarios starts one RunScenarioThread per reachable element that has a scenario.
 * Operations that change an element lock its SNMP manager. A failed persisted scenario sets the
 * element's rollback flag, which makes the save operations and RunScenario refuse or skip it, and
 * RollbackNode acts only on elements carrying that flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.Serialization;

using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.IWCF;
using BELROBEX.SNMP;
using BELROBEX.UserFeedback;

using ICSharpCode.SharpZipLib.Zip;

namespace BELROBEX.ElementManager
{
    public partial class ElementManager : WCFElementManagerServer, IDisposable
    {
        #region IWcfElementManager Members

        // *************************************************************************
        /// <summary>
        /// disconnects all or a single node  
        /// </summary>
        /// <param name="addresses">Address of node or system</param>
        /// <param name="cookie">User rights</param>
        /// <param name="result">Result of method execution</param>
        public override void DisconnectNodes(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DisconnectNodes({0})", new[] { addresses.ToString() });
            var sw = Stopwatch.StartNew();

            result = new MethodResult();

            try
            {
                // Get all the nodes to disconnect.
                var networkElements = new Dictionary<int, INetworkElement>();
                // A single root address expands to every child of the root, so one call
                // disconnects the whole system; any other single address resolves to just one
                // node.
                if (addresses.Count == 1)
                {
                    if (addresses[0].AddressType == AddressType.RootAddress)
                    {
                        // GetChildren reports into the same result that gates every later step, so
                        // a failed lookup stops the method before rights are checked.
                        networkElements = root.GetChildren(ref result).ToDictionary(x => x.Key, x => x.Value);
                    }
                    else
                    {
                        var node = GetNode(addresses[0], ref result);
                        if (result.Success)
                        {
                            networkElements.Add(node.Id, node);
                        }
                    }
                }
                else
                {
                    // With several addresses, the first one that fails to resolve ends the loop,
                    // and nodes collected before it are not disconnected either, because
                    // everything below is gated on result.Success. A repeated address makes
                    // Dictionary.Add throw, which the outer catch reports as unknownException. An
                    // empty list collects nothing, so nothing is disconnected.
                    foreach (var address in addresses)
                    {
                        var node = GetNode(address, ref result);
                        if ((result.Success == false))
                        {
                            break;
                        }
                        networkElements.Add(node.Id, node);
                    }
                }

                if (result.Success)
                {
                    // User rights check
                    foreach (INode networkElement in networkElements.Values)
                    {
                        // Rights are checked for every node before any node is disconnected; the
                        // first refusal ends the loop and, through result, the whole operation.
                        if (CheckUserRights(networkElement.GetElementAddress(), cookie, ref result) == false)
                        {
                            break;
                        }
                    }

                    if (result.Success)
                    {
                        // Nodes whose recovery has already started are not disconnected
                        foreach (INode node in networkElements.Values)
                        {
                            // Each node not in the idle recovery state gets its own error code,
                            // but the remaining idle nodes are still disconnected below in the
                            // same call.
                            if (node.GetSNMPElement().GetRecoveryState() != RecoveryState.Values.idle)
                            {
                                result.AddErrorCode(new EMMethodResult(EMErrorCode.nodeIsBeingRecovered, node.GetElementAddress().ToString()));
                            }
                        }

                        // Disconnects run concurrently. The recovery state is read again here, so
                        // each node is judged by its state at the moment it would be disconnected.
                        // The as-cast skips any value that is not an INode.
                        Parallel.ForEach(networkElements.Values, networkElement =>
                            {
                                var node = networkElement as INode;
                                if (node != null && node.GetSNMPElement().GetRecoveryState() == RecoveryState.Values.idle)
                                {
                                    node.Disconnect();
                                    LogHelper.AddLogEvent(cookie, LogEventCode.NCDisconnectNode, node.GetElementAddress());
                                }
                            });

                        try
                        {
                            // The requested addresses are serialized to XML and written as a
                            // timestamped .wdxml trace file; any failure there is swallowed so it
                            // cannot change the result of the disconnect.
                            Log2File.Write2FileWithTimestamp("DisconnectNodes", Serialization.GetXMLSerializedValue(addresses, new NetDataContractSerializer()), XtranTracingPath, WizardStepsDirectory, ".wdxml");
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, e.ToString()));
            }

            sw.Stop();

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DisconnectNodes finished : result = {0} (time in method: {1})", new object[] { result, sw.ElapsedMilliseconds });
        }

        // *************************************************************************
        /// <summary>
        /// Setting a flag for the rollback node
        /// </summary>
        /// <param name="address">Address of node</param>
        /// <param name="cookie">User rights</param>
        /// <param name="result">Result of method execution</param>
        public override void RollbackNode(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "RollbackNode({0})", new[] { address.ToString() });
            var sw = Stopwatch.StartNew();

            result = new MethodResult();
            try
            {
                // Rights are checked before the node is resolved, so when rights are refused
                // GetNode is never reached and only the rights failure is reported.
                if (CheckUserRights(address, cookie, ref result))
                {
                    var node = GetNode(address, ref result);
                    if (result.Success)
                    {
                        // A rollback starts only when the element carries the rollback-required
                        // flag, is online and is reachable; each failed condition adds its own
                        // error code and a warning trace.
                        if (node.GetSNMPElement().GetRollbackRequired())
                        {
                            if (node.GetSNMPElement().GetLineState() == LineState.Values.Online)
                            {
                                if (node.GetSNMPElement().GetConnectionState() == ConnectionState.Values.Reachable)
                                {
                                    // Starten des Rollbacks
                                    node.GetSNMPElement().StopPollingThread();

                                    // The restore runs on a separate named thread. The outcome of
                                    // creating and starting that thread goes to methodResult,
                                    // which is never merged into result, so a successful call
                                    // means the rollback was started, not that it finished.
                                    var methodResult = new MethodResult();
                                    var threadName = "Rollback thread for node " + node.Name;
                                    ThreadManager.CreateThread(threadName, node.RestoreSNMPAgent, ref methodResult);
                                    ThreadManager.StartThread(threadName, ref methodResult, null);
                                }
                                else
                                {
                                    // do not persist a rollback, because the node is not yet in service
                                    result.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsNotReachable, address.ToString()));
                                    Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, "RollbackNode failed: Node {0} is not reachable", new[] { address.ToString() });
                                }
                            }
                            else
                            {
                                result.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsOffline, address.ToString()));
                                Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, "RollbackNode failed: Node {0} is offline", new[] { address.ToString() });
                            }
                        }
                        else
                        {
                            result.AddErrorCode(new EMMethodResult(EMErrorCode.noNodeRollbackRequired));
                            Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, "RollbackNode: This node {0} does not require a rollback.", new[] { address.ToString() });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, e.ToString()));
            }
            sw.Stop();

            if (result.Success)
            {
                // The EMRollbackNode event is logged only on success, which here means all checks
                // passed and the restore thread was requested.
                LogHelper.AddLogEvent(cookie, LogEventCode.EMRollbackNode, address);
            }

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "RollbackNode finished : result = {0} (time in method: {1})", new object[] { result, sw.ElapsedMilliseconds });
        }

        /// <summary>
        /// save the snmp agent of the element
        /// </summary> 
        public override void SaveSNMPAgent(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SaveSNMPAgent({0})", new[] { address.ToString() });
            var sw = Stopwatch.StartNew();
            result = new MethodResult();
            try
            {
                if (CheckUserRights(address, cookie, ref result))
                {
                    // GetElement resolves the address to its SNMP element and records any lookup
                    // failure in result.
                    var snmpElement = GetElement<ISNMPElement>(address, ref result);
                    if (result.Success)
                    {
                        // An element that is not online is refused with networkElementIsOffline
                        // before any lock is taken.
                        if (snmpElement.GetLineState() == LineState.Values.Online)
                        {
                            // Locking the SNMP manager serializes this save with SaveConfiguration
                            // and RunScenario on the same element. The rollback flag is read
                            // inside the lock, and RunScenario sets it while holding the same
                            // lock, so a failing scenario cannot set it between this check and the
                            // save.
                            lock (snmpElement.GetSnmpManager())
                            {
                                if (!snmpElement.GetRollbackRequired())
                                {
                                    snmpElement.SaveSNMPAgent(ref result);
                                }
                                else
                                {
                                    result.AddErrorCode(new EMMethodResult(EMErrorCode.nodeRollbackRequired, snmpElement.GetElementAddress().ToString()));
                                }
                            }
                        }
                        else
                        {
                            result.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsOffline, snmpElement.GetElementAddress().ToString()));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, e.ToString()));
            }
            sw.Stop();

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SaveSNMPAgent finished : result = {0} (time in method: {1})", new object[] { result, sw.ElapsedMilliseconds });
        }

        // *************************************************************************
        /// <summary>
        /// saves current NM configuration (PTP/XC/...)
        /// </summary>
        /// <param name="address">Element/System address</param>
        /// <param name="cookie">User rights</param>
        /// <param name="result">Result of the operation, success if command was executed with success</param> 
        public override void SaveConfiguration(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SaveConfiguration({0})", new[] { address.ToString() });

            var sw = Stopwatch.StartNew();

            result = new MethodResult();
            try
            {
                if (CheckUserRights(address, cookie, ref result))
                {
                    // Unlike SaveSNMPAgent, no line-state check is made here; only rights, the
                    // element lookup and the rollback flag gate the save.
                    var snmpElement = GetElement<ISNMPElement>(address, ref result);
                    if (result.Success)
                    {
                        // Same lock and same in-lock rollback check as SaveSNMPAgent, so the flag
                        // cannot change between the check and the save.
                        lock (snmpElement.GetSnmpManager())
                        {
                            if (!snmpElement.GetRollbackRequired())
                            {
                                snmpElement.SaveConfiguration(ref result);
                            }
                            else
                            {
                                result.AddErrorCode(new EMMethodResult(EMErrorCode.nodeRollbackRequired, snmpElement.GetElementAddress().ToString()));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, e.ToString()));
            }

            sw.Stop();

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SaveConfiguration finished : result = {0} (time in method: {1})", new object[] { result, sw.ElapsedMilliseconds });
        }

        // *************************************************************************
        /// <summary>
        /// sets the major groups as required
        /// </summary>
        public override void SwitchOver(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SwitchOver({0})", new[] { address.ToString() });

            var sw = Stopwatch.StartNew();
            result = new MethodResult();
            try
            {
                if (CheckUserRights(address, cookie, ref result))
                {
                    var node = GetNode(address, ref result);
                    if (result.Success)
                    {
                        // The switchover is attempted only on an online node; passing true is what
                        // separates this call from CanSwitchOver, which passes false to the same
                        // method.
                        if (node.GetSNMPElement().GetLineState() == LineState.Values.Online)
                        {
                            node.SwitchoverSNMPAgent(true, ref result);
                            if (result.Success)
                            {
                                // The EMSwitchedoverCSM event is logged only when the switchover
                                // call left result successful.
                                LogHelper.AddLogEvent(cookie, LogEventCode.EMSwitchedoverCSM, address);
                            }
                        }
                        else
                        {
                            result.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsOffline, node.GetElementAddress().ToString()));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, e.ToString()));
            }
            sw.Stop();

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SwitchOver finished : result = {0} (time in method: {1})", new object[] { result, sw.ElapsedMilliseconds });
        }

        // *************************************************************************
        /// <summary>
        /// can the major groups gives the control of each other 
        /// </summary>
        /// <param name="address"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override bool CanSwitchOver(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CanSwitchOver({0})", new[] { address.ToString() });

            var sw = Stopwatch.StartNew();
            result = new MethodResult();
            // Starts false, so an exception, a rights failure, a failed lookup or an offline node
            // all answer false.
            bool canSwitchOver = false;
            try
            {
                if (CheckUserRights(address, cookie, ref result))
                {
                    var node = GetNode(address, ref result);
                    if (result.Success)
                    {
                        if (node.GetSNMPElement().GetLineState() == LineState.Values.Online)
                        {
                            // The answer is simply whether SwitchoverSNMPAgent, called with false,
                            // left result successful; any error codes it recorded stay in result
                            // for the caller.
                            node.SwitchoverSNMPAgent(false, ref result);
                            canSwitchOver = result.Success;
                        }
                        else
                        {
                            result.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsOffline, node.GetElementAddress().ToString()));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, e.ToString()));
            }
            sw.Stop();

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CanSwitchOver finished : result = {0} (time in method: {1})", new object[] { result, sw.ElapsedMilliseconds });

            return canSwitchOver;
        }

        // *************************************************************************
        public override void SetSaveSnmpAgentRequired(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetSaveSnmpAgentRequired({0})", new object[] { address });

            var sw = Stopwatch.StartNew();
            result = new MethodResult();
            try
            {
                // Rights here come from the cookie's IsTrusted flag alone, not from
                // CheckUserRights, so address-specific rights play no part.
                if (cookie.IsTrusted)
                {
                    var node = GetNode(address, ref result);
                    if (result.Success)
                    {
                        // Only the flag on the SNMP element is set; nothing is saved in this call.
                        node.GetSNMPElement().SetSaveSnmpAgentRequired(true);
                    }
                    else
                    {
                        // illegalAddress is added on top of whatever GetNode already recorded in
                        // result.
                        result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalAddress));
                    }
                }
                else
                {
                    result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, e.ToString()));
            }
            sw.Stop();

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetSaveSnmpAgentRequired finished : result = {0} (time in method: {1})", new object[] { result, sw.ElapsedMilliseconds });
        }

        // *************************************************************************
        /// <summary>
        /// Executes a scenario
        /// </summary>
        public override void RunScenario(Scenario scenario, FeedbackData feedback, string fromSyncStep, string toSyncStep, Cookie cookie, out MethodResult result)
        {
            // The shared progress-counter dictionary is created lazily. The null check is repeated
            // under the lock through ??, so two first callers racing here still end up with a
            // single dictionary.
            if (ScenarioStepProgressCounters == null)
            {
                lock (typeof (ElementManager))
                {
                    ScenarioStepProgressCounters = ScenarioStepProgressCounters ?? new Dictionary<Address, int>();
                }
            }

            // A null scenario yields a null address, and that null is what the trace and the
            // rights check receive.
            var address = scenario?.Address;
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "RunScenario({0})", new object[] { address });

            var sw = Stopwatch.StartNew();
            result = new MethodResult();
            try
            {
                if (CheckUserRights(address, cookie, ref result))
                {
                    var snmpElement = GetElement<ISNMPElement>(address, ref result);
                    // When the element already needs a rollback, nothing is run and this method
                    // adds no error code.
                    if (result.Success && !snmpElement.GetRollbackRequired())
                    {
                        var snmpManager = snmpElement.GetSnmpManager();

                        lock (snmpManager)
                        {
                            if (result.Success)
                            {
                                // For a scenario that is not to be persisted,
                                // SuppressSaveSnmpAgentRequired is set on the element. This method
                                // never sets it back; RunScenarios resets it for the elements it
                                // processes.
                                if (!scenario.NeedsToBePersisted)
                                {
                                    snmpElement.SuppressSaveSnmpAgentRequired = true;
                                }

                                // run the scenario
                                int progressStep;
                                // Progress counters are keyed by scenario address and start at 0
                                // the first time an address is seen; the lock covers only the
                                // dictionary access, not the scenario run.
                                lock (ScenarioStepProgressCounters)
                                {
                                    if (!ScenarioStepProgressCounters.ContainsKey(scenario.Address))
                                    {
                                        ScenarioStepProgressCounters.Add(scenario.Address, 0);
                                    }
                                    progressStep = ScenarioStepProgressCounters[scenario.Address];
                                }

                                // Run receives the counter by reference and overwrites result. Its
                                // return value, errorStep, is the step number that the rollback
                                // trace below highlights as a warning.
                                int errorStep = scenario.Run(this, feedback, cookie, fromSyncStep, toSyncStep, ref progressStep, out result);

                                lock (ScenarioStepProgressCounters)
                                {
                                    // The counter as left by Run is stored back, so the next Run
                                    // for the same address starts from it, until
                                    // PrepareLoadScenario replaces the dictionary.
                                    ScenarioStepProgressCounters[scenario.Address] = progressStep;
                                }

                                // A failed run marks the element for rollback only if the element
                                // is still online, is not already flagged, the scenario is meant
                                // to be persisted, and the failure was not a rights refusal.
                                if ((snmpElement.GetLineState() == LineState.Values.Online)
                                    && !snmpElement.GetRollbackRequired()
                                    && !result.Success && scenario.NeedsToBePersisted
                                    && !result.Contains(ErrorCode.ErrorDomain.ElementManager, (int)EMErrorCode.insufficientRights)
                                    && !result.Contains(ErrorCode.ErrorDomain.ElementManager, (int)EMErrorCode.insufficientRights) 
                                    && !result.Contains(ErrorCode.ErrorDomain.ElementManager, (int)EMErrorCode.insufficientRights))
                                {
                                    // Every trace line of this rollback report is written under
                                    // the threadName key and flushed together by WriteBufferedLogs
                                    // below.
                                    var threadName = $"Rollback {scenario.Address}";

                                    // we need to write to file separately because to display the data in the right table (feedback only listens to scenario events from our tracer)
                                    Logging.Write(threadName, KnownTracer.ElementManager, TracingLevel.Warning, $"Rollback required for {scenario.Address}");

                                    Logging.Write(threadName, KnownTracer.LoadScenario, TracingLevel.Warning,
                                        "================================ Rollback required ================================");
                                    Logging.Write(threadName, KnownTracer.LoadScenario, TracingLevel.Warning, "RunScenario failed {0}", result, threadName);

                                    Logging.Write(threadName, KnownTracer.LoadScenario, TracingLevel.Warning, "Scenario {0}", scenario.ToString(), threadName);
                                    // Steps are numbered continuously across sub-scenarios. With
                                    // three steps in the first sub-scenario and two in the second,
                                    // the second one's steps are 4 and 5; if errorStep is 4, that
                                    // step is traced as a warning and all others as information.
                                    var stepCounter = 0;
                                    foreach (var subScenario in scenario.SubScenarios)
                                    {
                                        var sub = subScenario;

                                        // A stripped sub-scenario is reread from its file by Guid
                                        // and owner address; if that fails, the exception is
                                        // traced and the stripped copy's own steps are listed
                                        // instead.
                                        if (sub.IsStrippedScenario)
                                        {
                                            try
                                            {
                                                sub = ScenarioExtensions.ReadSubScenarioFromFile(subScenario.Guid, subScenario.LoadOwnerAddress);
                                            }
                                            catch (Exception ex)
                                            {
                                                Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, ex.ToString());
                                            }
                                        }
                                        foreach (var step in sub.Steps)
                                        {
                                            ++stepCounter;
                                            var traceLevel = errorStep == stepCounter ? TracingLevel.Warning : TracingLevel.Information;
                                            Logging.Write(threadName, KnownTracer.LoadScenario, traceLevel, "Step {0} : {1}", stepCounter, step.ToString());
                                        }
                                    }
                                    // Flushes every line buffered under threadName.
                                    Logging.WriteBufferedLogs(threadName);

                                    // set rollback required
                                    snmpElement.SetRollbackRequired(true);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, e.ToString()));
            }
            sw.Stop();

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "RunScenario({2}) finished : result = {0} (time in method: {1})", new object[] { result, sw.ElapsedMilliseconds, address });
        }

        /// <summary>
        /// Walk through the List of Addresses and run scenario for all elements in list (if elements in list are identical then just run it once)
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="fromSyncStep"></param>
        /// <param name="toSyncStep"></param>
        /// <param name="feedback"></param>
        /// <param name="cookie"></param>
        public override void RunScenarios(List<Address> elements, string fromSyncStep, string toSyncStep, FeedbackData feedback, Cookie cookie, Guid communicationId)
        {
            // Progress is reported through RunningWcfCallStateHelper under communicationId rather
            // than through an out result. The entry is cleared and marked running here, then
            // receives the per-element results and is marked finished at the end.
            RunningWcfCallStateHelper.ClearResultAndStateAndReturnValue(communicationId);
            RunningWcfCallStateHelper.SetRunningState(communicationId, LongRunningWcfState.running);
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "RunScenarios({0}, {1} -> {2})", new object[] { elements.Count, fromSyncStep, toSyncStep });

            var sw = Stopwatch.StartNew();
            var results = new List<MethodResult>();
            bool prevalidationFailed = false;
            var elementsToProcess = new List<ISNMPElement>();
            var nodes = new List<INode>();
            try
            {
                // Prevalidation resolves each address, and addresses that fail to resolve are
                // dropped without a result entry. Reachable elements are queued through
                // AddIfNotInList, so an element listed twice runs once. Unreachable ones get an
                // error and block the whole run. Offline ones get an error but do not block; they
                // are simply not run. Any other connection state is skipped without an entry.
                foreach (var address in elements)
                {
                    var localResult = new MethodResult();
                    var snmpElement = GetElement<ISNMPElement>(address, ref localResult);
                    if (localResult.Success)
                    {
                        switch (snmpElement.GetConnectionState())
                        {
                            case ConnectionState.Values.Reachable:
                                elementsToProcess.AddIfNotInList(snmpElement);
                                break;
                            case ConnectionState.Values.Unreachable:
                                localResult.AddErrorCode(new EMMethodResult(EMErrorCode.unreachableNode, snmpElement));
                                results.Add(localResult);
                                prevalidationFailed = true;
                                break;
                            case ConnectionState.Values.Offline:
                                localResult.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsOffline, snmpElement));
                                results.Add(localResult);
                                break;
                        }
                    }
                }

                // Polling is later stopped and restarted on every online child of the root, not
                // only on the elements being processed.
                var childrenResult = new MethodResult();
                var children = root.GetChildren<INode>(ref childrenResult);
                foreach (INode node in children)
                {
                    if (node.GetSNMPElement().GetLineState() == LineState.Values.Online)
                    {
                        nodes.Add(node);
                    }
                }

                // In testing mode, unless the debug node state is Offline, every resolvable
                // element is queued whatever its connection state, and earlier prevalidation
                // errors are discarded.
                if (ForTestingOnly.IsEnabled)
                {
                    if (ForTestingOnly.DebugNodeState != ForTestingOnly.NodesState.Offline)
                    {
                        foreach (var address in elements)
                        {
                            var localResult = new MethodResult();
                            var snmpElement = GetElement<ISNMPElement>(address, ref localResult);
                            if (localResult.Success)
                            {
                                elementsToProcess.AddIfNotInList(snmpElement);
                            }
                        }

                        prevalidationFailed = false;
                        results = new List<MethodResult>();
                    }
                }

                // When prevalidation failed, nothing runs and polling is left as it was; results
                // then holds only the prevalidation errors.
                if (!prevalidationFailed)
                {
                    // reset feedback
                    if (feedback != null)
                    {
                        // Feedback is reset before any scenario thread starts reporting to it.
                        feedback.InitClient();
                    }

                    // if we start running, stop all polling threads
                    if (fromSyncStep == "")
                    {
                        // An empty fromSyncStep marks the start of a run, so polling stops only
                        // then; an empty toSyncStep marks its end, where polling restarts. A run
                        // split over several calls therefore stops polling on its first call and
                        // restarts it on its last.
                        Parallel.ForEach(nodes, node => { node.GetSNMPElement().StopPollingThread(); });
                    }

                    foreach (var element in elementsToProcess)
                    {
                        // SingleOrDefault throws if two loaded scenarios share an address. The
                        // catch below turns that into one GENERAL_ERROR result, and no thread is
                        // started; the catch still clears the suppression and restarts polling.
                        var scenario = scenarios.SingleOrDefault(s => s.Address.Equals(element.GetElementAddress()));
                        // Elements with no loaded scenario for their address are skipped and add
                        // no result.
                        if (scenario != null)
                        {
                            // if the scenario steps contain SaveSnmpAgent we don't need to set the flag SaveSnmpAgentRequired here
                            if (scenario.Steps.Contains(new SaveSNMPAgentStep(scenario.Address)))
                            {
                                // This relies on step equality: a SaveSNMPAgentStep for the same
                                // address among the scenario's top-level Steps is enough to
                                // suppress the element's save-required marking during the run.
                                element.SuppressSaveSnmpAgentRequired = true;
                            }

                            // runScenarioThreads is a shared field; the finally block empties it
                            // so that the next call starts with no leftover threads.
                            runScenarioThreads.Add(new RunScenarioThread(this, scenario, fromSyncStep, toSyncStep, feedback, cookie));
                        }
                    }

                    foreach (var runScenarioThread in runScenarioThreads)
                    {
                        // All threads are started before any is joined, so the scenarios for
                        // different elements run at the same time.
                        runScenarioThread.Start();
                    }

                    foreach (var runScenarioThread in runScenarioThreads)
                    {
                        // Joining in list order means results follow the order in which the
                        // threads were created, not the order in which they finish; each thread is
                        // disposed once its result has been taken.
                        runScenarioThread.Join();
                        results.Add(runScenarioThread.Result);
                        runScenarioThread.Dispose();
                    }

                    foreach (var element in elementsToProcess)
                    {
                        // Suppression is lifted only after every thread has finished, so it covers
                        // the whole parallel run.
                        element.SuppressSaveSnmpAgentRequired = false;
                    }

                    // start all polling threads only at last scenario step
                    if (toSyncStep == "")
                    {
                        Parallel.ForEach(nodes, node => { node.GetSNMPElement().StartPollingThread(); });
                    }
                }
            }
            catch (Exception e)
            {
                // On any exception, one unknownException result is added, and suppression and
                // polling are restored as on the normal path, so elements are not left suppressed.
                var localResult = new MethodResult();
                localResult.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, e.ToString()));
                results.Add(localResult);

                foreach (var element in elementsToProcess)
                {
                    element.SuppressSaveSnmpAgentRequired = false;
                }

                // Polling restarts here for an empty toSyncStep even if the exception struck
                // before polling had been stopped.
                if (toSyncStep == "")
                {
                    Parallel.ForEach(nodes, node => { node.GetSNMPElement().StartPollingThread(); });
                }
            }
            finally
            {
                runScenarioThreads.Clear();
            }

            sw.Stop();

            // The summary trace passes an empty string as the result, because the per-element
            // results are handed over below instead.
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "RunScenarios({2} -> {3}) finished : result = {0} (time in method: {1})", new object[] { "", sw.ElapsedMilliseconds, fromSyncStep, toSyncStep });

            RunningWcfCallStateHelper.SetResults(communicationId, results);
            RunningWcfCallStateHelper.SetRunningState(communicationId, LongRunningWcfState.finished);
        }

        #endregion IWcfElementManager Members

        #region Members

        private string EmScenarioPath
        {
            // A relative path, so it resolves against the process's current working directory.
            get { return @".\TempScenariosEM"; }
        }

        private string EmSubScenarioPath
        {
            // Sub-scenario files live in a subfolder of the scenario folder; LoadScenario points
            // ScenarioExtensions at it.
            get { return Path.Combine(EmScenarioPath, "SubScenarios"); }
        }

        public IElementPoller ElementPoller { get; private set; }

        /// <summary>
        /// loads a scenario file which was saved on the file system
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="result"></param>
        public override void LoadScenario(Stream stream, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "LoadScenario(stream)");
            var sw = Stopwatch.StartNew();
            result = new MethodResult();
            try
            {
                // The lock on the scenario list keeps concurrent loads from interleaving their
                // writes to the shared folder and the list.
                lock (scenarios)
                {
                    // Setting the static SubScenariosPath lets later reads of stripped
                    // sub-scenarios, as in RunScenario's rollback report, find the files this load
                    // extracts.
                    ScenarioExtensions.SubScenariosPath = EmSubScenarioPath;

                    // CreateDirectory does nothing when a folder already exists, so both calls are
                    // harmless on repeated loads.
                    Directory.CreateDirectory(EmScenarioPath);
                    Directory.CreateDirectory(EmSubScenarioPath);

                    // create a temp path
                    var tempPath = Path.Combine(EmScenarioPath, "EMScenarios.zip");

                    // save to file
                    stream.WriteToFile(tempPath);

                    // extract to local directory
                    ExtractZipToDirectory(tempPath, EmScenarioPath);

                    // remove the temp zip file
                    File.Delete(tempPath);

                    // load the scenarios
                    foreach (var file in Directory.GetFiles(EmScenarioPath, @"*.scenario"))
                    {
                        // Only *.scenario files directly in the scenario folder are read; GetFiles
                        // without a search option does not descend into SubScenarios. Scenarios
                        // are appended to the existing list, which only PrepareLoadScenario
                        // empties, so repeated loads accumulate.
                        var scenario = ScenarioExtensions.ReadScenarioFromFile(file).Key;
                        scenarios.Add(scenario);
                    }
                }
            }
            catch (Exception e)
            {
                // If writing or extracting fails, the temporary zip can remain on disk, because
                // the delete is skipped.
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, e.ToString()));
            }
            finally
            {
                // The stream is disposed in every case, so the caller must not reuse it.
                stream.Dispose();
            }

            sw.Stop();

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "LoadScenario(stream) finished : result = {0} (time in method: {1})", new object[] { result, sw.ElapsedMilliseconds });
        }

        private static void ExtractZipToDirectory(string zipPath, string targetDirectory)
        {
            // The base is made absolute and ends in exactly one separator, so the prefix test
            // below cannot accept a sibling folder whose name merely begins the same, such as
            // TempScenariosEMOld next to TempScenariosEM.
            var baseDir = Path.GetFullPath(targetDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            using (var zipFile = new ZipFile(zipPath))
            {
                foreach (ZipEntry entry in zipFile)
                {
                    // Each entry name is resolved to a full path; names with .. segments or rooted
                    // paths can resolve outside the base.
                    var destination = Path.GetFullPath(Path.Combine(baseDir, entry.Name));
                    // An entry resolving outside the base aborts the whole extraction with
                    // InvalidDataException, and files already written for earlier entries stay on
                    // disk. The comparison ignores case.
                    if (!destination.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new InvalidDataException("Zip entry is outside of the target directory: " + entry.Name);
                    }

                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(destination);
                        continue;
                    }

                    // Entries that are neither directories nor files are skipped.
                    if (!entry.IsFile)
                    {
                        continue;
                    }

                    // The parent folder is created for each file because an archive need not
                    // contain separate directory entries.
                    Directory.CreateDirectory(Path.GetDirectoryName(destination));
                    using (var input = zipFile.GetInputStream(entry))
                    using (var output = File.Create(destination))
                    {
                        // File.Create overwrites an existing file of the same name, so a later
                        // load replaces files from an earlier extraction.
                        input.CopyTo(output);
                    }
                }
            }
        }

        /// <summary>
        /// clears the current scenario list
        /// </summary>
        /// <param name="result"></param>
        public override void PrepareLoadScenario(out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "PrepareLoadScenario()");
            var sw = Stopwatch.StartNew();
            result = new MethodResult();
            try
            {
                // The scenario list and the progress counters are replaced with new objects, so
                // previously loaded scenarios are dropped and every address's step counter starts
                // from zero again. This must come before LoadScenario when a fresh set is wanted.
                scenarios = new List<Scenario>();
                ScenarioStepProgressCounters = new Dictionary<Address, int>();

                // check if directory exists, delete if it does
                if (Directory.Exists(EmScenarioPath))
                {
                    // The scenario folder is removed with all its contents and then recreated
                    // empty, so no file from an earlier load is read again.
                    IoHelper.DeleteDirectory(EmScenarioPath);
                }

                // create directory
                Directory.CreateDirectory(EmScenarioPath);

                // check if directory exists, delete if it does
                if (Directory.Exists(EmSubScenarioPath))
                {
                    // The sub-scenario folder is checked separately and removed if it exists.
                    IoHelper.DeleteDirectory(EmSubScenarioPath);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, e.ToString()));
            }

            sw.Stop();

            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "PrepareLoadScenario finished : result = {0} (time in method: {1})", new object[] { result, sw.ElapsedMilliseconds });
        }

        #endregion
    }
}
