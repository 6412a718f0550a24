/*
 * Service operations for wizard steps, service data reads, scenario runs, protocol listing,
 * configuration and deletion, monitoring properties and configured links. Most operations run
 * under lock(this). Operations that change the configuration open a database transaction with
 * CreateDatabaseTransaction and close it with CloseDatabaseTransaction, passing a flag that says
 * whether to commit. The shared field deleteTransactionId carries the open transaction from a
 * public entry point into the wizard handler or the internal DeleteProtocol, and it is reset to -1
 * afterwards. Failures are gathered in a MethodResult, and caught exceptions become
 * unknownException codes. RunScenarios stores its outcome under a communicationId, and
 * GetRunScenariosResult later reads it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.UserFeedback;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using System.Diagnostics;
using Quavanex.Linq;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.Links;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Common.Util;
using System.Data;
using BELROBEX.IocContainer;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// The network configurator.
    /// </summary>
    public partial class NetworkConfigurator : WCFNetworkConfiguratorServer, INetworkConfigurator
    {
        /// <summary>
        /// Runs one wizard step in two phases. The first phase, under the lock and in one
        /// transaction, finds the wizard for the input and lets it handle the data. It commits only
        /// when the step succeeded and the wizard sets CommitChanges. The second phase, outside the
        /// lock and in a new transaction, runs any scenarios the wizard handed back. If the step
        /// produced warnings, the first one replaces result before it is returned.
        /// </summary>
        public override WCFWizardData TakeWizardStep(WCFWizardData wizardInput, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: TakeWizardStep({0})", wizardInput);
            Stopwatch stopwatch = Stopwatch.StartNew();

            bool isWizardSuccessfulCommit = false;

            // Input of type "ServiceWizard" is rewrapped as ServiceWizardEthernetWizardData before
            // the lookup, so FindWizard and the handler both receive that type.
            if (wizardInput.WizardType == "ServiceWizard")
            {
                wizardInput = new ServiceWizardEthernetWizardData(wizardInput);
            }

            // retval starts as the input itself, so the input comes back unchanged when no wizard
            // is found or handling fails before retval is reassigned.
            WCFWizardData retval = wizardInput;

            result = MethodResult.OK;

            Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> scenariosBySource = null;

            BELROBEX.NetworkConfigurator.Wizard.WizardBase wizard = null;

            WizardDataHandler wizardDataHandler;

            lock (this)
            {
                try
                {
                    // The transaction id is kept in the shared field and also passed to the
                    // wizard, so code called during the step can write into the same transaction.
                    deleteTransactionId = CreateDatabaseTransaction(ref result);

                    if (result.Success)
                    {
                        wizard = FindWizard(wizardInput);

                        if (wizard == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.noWizardFoundForWizardData));
                        }
                    }

                    if (result.Success && wizard != null)
                    {
                        string wizardInputSerialized = "";

                        try
                        {
                            // The input is serialized before HandleWizardData runs, so the trace
                            // holds the data as it was received. If serialization fails, the
                            // string stays empty and the step continues.
                            wizardInputSerialized = Serialization.GetXMLSerializedValue(wizardInput, new System.Runtime.Serialization.NetDataContractSerializer());
                        }
                        catch { }

                        // scenariosBySource is filled through the wizard's out parameter and stays
                        // null when there are no scenarios to run.
                        retval = wizard.HandleWizardData(wizardInput, database, deleteTransactionId, cookie, ref result, out scenariosBySource);

                        try
                        {
                            if (result.Success && wizard.CommitChanges)
                            {
                                // Only successful steps that commit are traced, as a timestamped
                                // .wdxml file under XtranTracingPath and WizardStepsDirectory.
                                // Errors from writing the trace are ignored and do not affect
                                // result.
                                Log2File.Write2FileWithTimestamp(wizard.GetType().Name, wizardInputSerialized, XtranTracingPath, WizardStepsDirectory, ".wdxml");
                            }
                        }
                        catch { }
                    }

                    // isWizardSuccessfulCommit is the commit flag passed to
                    // CloseDatabaseTransaction in the finally block. The cache is disabled only
                    // after a step that succeeded and commits.
                    if (result.Success && wizard.CommitChanges)
                    {
                        isWizardSuccessfulCommit = true;
                        CacheManager.DisableCache();
                    }
                }
                catch (Exception exception)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, exception.ToString()));
                }
                finally
                {
                    try
                    {
                        // The transaction is committed only when isWizardSuccessfulCommit was set.
                        // A failed step, or one that does not commit, closes with false.
                        CloseDatabaseTransaction(deleteTransactionId, isWizardSuccessfulCommit, ref result);

                        // Notifications are prepared and sent when no wizard was found, or when
                        // the wizard asks for them for this input.
                        bool prepareAndSendNotifications = wizard == null || wizard.ShouldSendNotifications(wizardInput);
                        EndNotifications(prepareAndSendNotifications);
                    }
                    finally
                    {
                        // This inner finally resets the shared field even if closing the
                        // transaction or ending notifications throws.
                        deleteTransactionId = -1;
                    }
                }
            }

            // The handler wraps retval, which may still be the unchanged input, and supplies the
            // warnings checked below.
            wizardDataHandler = new WizardDataHandler(retval);

            // Scenarios run after the lock is released, in their own transaction that is always
            // closed with commit true. Their outcome goes into loadResult and then into
            // wizardDataHandler.LoadResult, so it never changes result. An error while creating
            // the transaction, however, is recorded in result.
            if (scenariosBySource != null)
            {
                int transactionId = -1;
                MethodResult loadResult = MethodResult.OK;

                try
                {
                    transactionId = CreateDatabaseTransaction(ref result);
                    RunScenarios(scenariosBySource, null, cookie, ref loadResult);
                    wizardDataHandler.LoadResult = loadResult;
                }
                finally
                {
                    CloseDatabaseTransaction(transactionId, true, ref loadResult);
                }
            }

            // The first warning overwrites result even when the step itself was OK.
            if (wizardDataHandler.Warnings.Count > 0)
            {
                result = wizardDataHandler.Warnings[0];
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: TakeWizardStep({0}): result = {1} (time in method: {2})", wizardInput, result, stopwatch.ElapsedMilliseconds);
            return retval;
        }

        /// <summary>
        /// Collects wizard data, at full detail, for each requested address that matches a known
        /// service. The services are read in parallel and without lock(this). The returned
        /// dictionary is rebuilt in ascending address Id order.
        /// </summary>
        public override Dictionary<Address, WCFWizardData> GetServicesData(List<Address> serviceAddresses, Cookie cookie, out MethodResult result)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = new MethodResult();

            var retval = new Dictionary<Address, WCFWizardData>();

            try
            {
                // Services are read in parallel, so writes to retval from several threads are
                // taken under a lock. Addresses that are not in serviceList are skipped silently and do not
                // count as errors.
                Parallel.ForEach<IService>(serviceList.Where(s => serviceAddresses.Contains(s.Value.Address)).Select(s => s.Value), (service) =>
                {
                    WCFWizardData data = service.GetWizardData(ServiceRetrievalDetail.All);
                    lock (retval)
                    {
                        // AddIfNotExists keeps the entry that was added first if two services
                        // report the same address.
                        retval.AddIfNotExists(service.Address, data);
                    }
                });
            }
            catch (Exception exception)
            {
                // An exception thrown in any parallel iteration is recorded here. Entries that
                // were already added are still returned.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, exception.ToString()));
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: end GetServicesData; (time in method: {0} ms)", stopwatch.ElapsedMilliseconds);

            // The entries are inserted into a new dictionary in ascending Key.Id order.
            return retval.OrderBy(x => x.Key.Id).ToDictionary(x => x.Key, x => x.Value);
        }

        /// <summary>
        /// Base directory passed to Log2File for wizard-step and protocol-deletion traces. Only
        /// this class can set it.
        /// </summary>
        public string XtranTracingPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads the scenario results that RunScenarios stored under communicationId and clears
        /// them. A transaction is opened around the read and always closed with commit true. On an
        /// exception, an empty dictionary is returned.
        /// </summary>
        public override Dictionary<Address, MethodResult> GetRunScenariosResult(Guid communicationId, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            int transactionId = -1;

            try
            {
                transactionId = CreateDatabaseTransaction(ref result);
                // The finally block still closes the transaction after this return.
                return RunningWcfCallStateHelper.GetReturnValueAndClear<Dictionary<Address, MethodResult>>(communicationId);
            }

            catch (Exception exception)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, exception.ToString()));
            }
            finally
            {
                CloseDatabaseTransaction(transactionId, true, ref result);
            }

            return new Dictionary<Address, MethodResult>();
        }

        /// <summary>
        /// Returns nothing directly. The return value, the results and the finished state are all
        /// stored in RunningWcfCallStateHelper under communicationId, so the caller has to follow
        /// up with GetRunScenariosResult. Only one run may be active at a time, which is enforced
        /// through ScenariosAreRunning.
        /// </summary>
        public override void RunScenarios(IDictionary<Address, Guid> elementsToLoad, FeedbackData feedback, Cookie cookie, Guid communicationId)
        {
            MethodResult result = MethodResult.OK;

            // When a run is already active, an empty return value, a scenariosAreRunning error and
            // the finished state are recorded at once, so the waiting caller still sees a
            // completed call.
            if (ScenariosAreRunning)
            {
                RunningWcfCallStateHelper.SetReturnValue(communicationId, new Dictionary<Address, MethodResult>());
                result.AddErrorCode(new NCMethodResult(NCErrorCode.scenariosAreRunning, ""));
                RunningWcfCallStateHelper.SetResults(communicationId, new List<MethodResult> { result });
                RunningWcfCallStateHelper.SetRunningState(communicationId, LongRunningWcfState.finished);

                return;
            }

            try
            {
                // The running flag is set before any state is cleared. The outer finally clears it
                // again, so it is reset even if logging or the state helper throws.
                SetScenariosAreRunning(true, cookie);
                RunningWcfCallStateHelper.ClearResultAndStateAndReturnValue(communicationId);
                RunningWcfCallStateHelper.SetRunningState(communicationId, LongRunningWcfState.running);

                string elementAddressString = elementsToLoad.Keys.ToCommaSeparatedString();

                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: RunScenarios({0})", elementAddressString);
                Stopwatch stopwatch = Stopwatch.StartNew();

                Dictionary<Address, MethodResult> retval = new Dictionary<Address, MethodResult>();
                int transactionId = -1;

                lock (this)
                {
                    try
                    {
                        result = MethodResult.OK;

                        transactionId = CreateDatabaseTransaction(ref result);

                        Dictionary<IElementNc, Guid> elementsToLoadWithLoadResultMessageGuid = new Dictionary<IElementNc, Guid>();

                        // Each address is resolved to an element. The first unknown address adds
                        // elementNotFound and stops the loop, and then no scenarios run at all.
                        // For example, with A, B and C where B is unknown, C is never looked up
                        // and nothing is loaded.
                        foreach (KeyValuePair<Address, Guid> pair in elementsToLoad)
                        {
                            IElementNc element = FindElement<IElementNc>(pair.Key);

                            if (element != null)
                            {
                                elementsToLoadWithLoadResultMessageGuid.Add(element, pair.Value);
                            }
                            else
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, pair.Key));
                                break;
                            }
                        }

                        if (result.Success)
                        {
                            // The element-keyed overload runs the scenarios, returns per-address
                            // results and adds its errors to result.
                            retval = RunScenarios(elementsToLoadWithLoadResultMessageGuid, feedback, cookie, ref result);
                        }
                    }
                    catch (Exception exception)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, exception.ToString()));
                    }
                    finally
                    {
                        // The transaction is closed with commit true even when the run failed.
                        CloseDatabaseTransaction(transactionId, true, ref result);

                        // The return value and results are stored before the state is set to
                        // finished, so they are already present once the state reads finished.
                        RunningWcfCallStateHelper.SetReturnValue(communicationId, retval);
                        RunningWcfCallStateHelper.SetResults(communicationId, new List<MethodResult> { result });
                        RunningWcfCallStateHelper.SetRunningState(communicationId, LongRunningWcfState.finished);

                        // The flag is cleared before WaitForClientToGetResults with 5000, so a new
                        // run is not rejected during that wait. The lock on this is still held
                        // throughout the wait.
                        SetScenariosAreRunning(false, cookie);
                        RunningWcfCallStateHelper.WaitForClientToGetResults(communicationId, 5000);
                    }
                }

                stopwatch.Stop();
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: RunScenarios({0}): result = {1} (time in method: {2} ms)", elementAddressString, result, stopwatch.ElapsedMilliseconds);
            }
            finally
            {
                SetScenariosAreRunning(false, cookie);
            }
        }

        /// <summary>
        /// Maps each registered protocol type's address to the addresses of its protocol children.
        /// If the same type address appears twice, Dictionary.Add throws, and the map built up to
        /// that point is returned along with an unknownException error.
        /// </summary>
        public override Dictionary<Address, List<Address>> GetAllProtocols(Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: GetAllProtocols()");
            Stopwatch stopWatch = Stopwatch.StartNew();

            Dictionary<Address, List<Address>> retval = new Dictionary<Address, List<Address>>();

            result = MethodResult.OK;

            lock (this)
            {
                try
                {
                    foreach (ProtocolType protocolType in ProtocolFactory.RegisteredProtocolTypes)
                    {
                        retval.Add(protocolType.Address, protocolType.GetChildren<Address>(AddressType.ProtocolAddress));
                    }

                    result = MethodResult.OK;
                }
                catch (Exception exception)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, exception.ToString()));
                }
            }

            stopWatch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetAllProtocols(): result = {0} (time in method: {1} ms)", result, stopWatch.ElapsedMilliseconds);

            return retval;
        }

        /// <summary>
        /// Finds the protocol at the given address, picks the handler registered for its
        /// ProtocolType and returns that handler's wizard data. The return value is null when the
        /// protocol is missing, the type is not registered or an exception occurs.
        /// </summary>
        public override WCFWizardData GetProtocolConfiguration(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: GetProtocolConfiguration({0})", address);
            Stopwatch stopWatch = Stopwatch.StartNew();

            WCFWizardData retval = null;

            result = MethodResult.OK;

            lock (this)
            {
                try
                {
                    NCProtocol protocol = FindElement<NCProtocol>(address);

                    if (protocol == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                    }
                    else
                    {
                        result = MethodResult.OK;
                    }

                    if (result.Success)
                    {
                        // The handler is looked up by the protocol's type value. A null handler is
                        // reported as protocolTypeNotRegistered along with that type.
                        ProtocolType protocolType = ProtocolFactory.GetProtocolTypeHandler(protocol.ProtocolType);

                        if (protocolType != null)
                        {
                            retval = protocolType.GetProtocolData(protocol, cookie, ref result);
                        }
                        else
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.protocolTypeNotRegistered, protocol.ProtocolType));
                        }
                    }
                }
                catch (Exception exception)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, exception.ToString()));
                }
            }

            stopWatch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetProtocolConfiguration({0}): result = {1} (time in method: {2} ms)", address, result, stopWatch.ElapsedMilliseconds);

            return retval;
        }

        /// <summary>
        /// Performs the deletion of one protocol. It relies on the caller to hold the lock and to
        /// have opened the transaction stored in deleteTransactionId, and it does not check user
        /// rights. Both public delete operations call it. Once result has failed, for example for
        /// an earlier protocol in a batch, later protocols are only unregistered from
        /// post-serialization actions.
        /// </summary>
        public void DeleteProtocol(NCProtocol protocol, ref MethodResult result)
        {
            // Unregistering happens first and regardless of the state of result.
            UnregisterElementForPostSerializationActions(protocol);

            bool unlockAllowed = false;

            if (result.Success)
            {
                // DeleteAllowed is consulted only while result is still successful, and it may add
                // its own errors.
                unlockAllowed = protocol.DeleteAllowed(ref result);
            }

            if (true == unlockAllowed && result.Success)
            {
                // A field value of 0 is replaced with lastTransactionId before any serialization
                // uses it.
                if (deleteTransactionId == 0)
                {
                    deleteTransactionId = lastTransactionId;
                }

                //first set protocol name in node-protocol-associations
                foreach (var node in NodeList)
                {
                    //first look into measured running proto list
                    var singleObject = node.MeasuredProtocolList.Where(prtcl => prtcl.Guid == protocol.Guid);
                    // Only the first entry with a matching Guid is renamed in each list, and every
                    // node is checked.
                    if (singleObject.Any())
                    {
                        singleObject.First().SetName(protocol.Name, ref result);
                    }

                    //then look into measured persisted proto list
                    singleObject = node.MeasuredPersistedProtocolList.Where(prtcl => prtcl.Guid == protocol.Guid);
                    if (singleObject.Any())
                    {
                        singleObject.First().SetName(protocol.Name, ref result);
                    }
                }

                //serialize all changes elements to prepare their deletion
                foreach (IElementNc element in protocol.PrepareForDeletion(ref result))
                {
                    // Each element returned by PrepareForDeletion is serialized into the same
                    // transaction before the protocol itself is unserialized.
                    element.Serialize(Database, deleteTransactionId, ref result);
                }

                protocol.Unserialize(Database, deleteTransactionId, ref result);
            }

            if (result.Success)
            {
                // After removal, the protocol is disabled, elements still pending serialization
                // are written in the same transaction, and the protocol address is traced to a
                // .wdxml file.
                RemoveProtocol(protocol, ref result);
                protocol.DisableProtocol();

                FixElementsThatNeedSerialization(deleteTransactionId, ref result);

                // This trace write is not wrapped in its own try. An exception here reaches the
                // caller's catch, and the caller then closes the transaction with commit false.
                Log2File.Write2FileWithTimestamp("DeleteProtocol", Serialization.GetXMLSerializedValue(protocol.Address, new System.Runtime.Serialization.NetDataContractSerializer()), XtranTracingPath, WizardStepsDirectory, ".wdxml");
            }
        }
        
        /// <summary>
        /// Deletes one protocol. The lookup and the rights check run before the lock is taken. The
        /// deletion itself runs under the lock in its own transaction. Returns the addresses of the
        /// nodes the protocol involves, or an empty list on failure.
        /// </summary>
        public override List<Address> DeleteProtocol(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: DeleteProtocol({0})", address);
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;
            NCProtocol protocol = null;
            List<INode> nodes = null;
            List<Address> retval = new List<Address>();

            protocol = FindElement<NCProtocol>(address);

            if (protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
            }

            if (result.Success)
            {
                CheckUserRights(cookie, protocol, ref result);
            }

            if (result.Success)
            {
                bool prepareAndSendNotifications = false;

                lock (this)
                {
                    try
                    {
                        deleteTransactionId = CreateDatabaseTransaction(ref result);

                        DeleteProtocol(protocol, ref result);

                        if (result.Success)
                        {
                            prepareAndSendNotifications = true;
                        }
                    }
                    catch (Exception exception)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, exception.ToString()));
                    }
                    finally
                    {
                        // The same flag decides both whether to commit and whether notifications
                        // are sent. It is true only when DeleteProtocol succeeded without an
                        // exception.
                        CloseDatabaseTransaction(deleteTransactionId, prepareAndSendNotifications, ref result);
                        EndNotifications(prepareAndSendNotifications);

                        deleteTransactionId = -1;
                    }
                }
            }

            if (result.Success)
            {
                // The involved nodes are queried on the protocol object after it has been deleted.
                nodes = protocol.GetAllInvolvedNodes();
                retval.AddRange(nodes.ToAddressList());
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: DeleteProtocol({0}): result = {1} (time in method: {2})", address, result, stopwatch.ElapsedMilliseconds);

            if (result.Success)
            {
                // The audit log event is written only for a successful deletion.
                LogHelper.AddLogEvent(cookie, LogEventCode.NCDeleteProtocol, address, result);
            }

            return retval;
        }
        
        /// <summary>
        /// Deletes several protocols in one transaction. Any failure leaves the commit flag false
        /// for the whole batch, so no partial commit is requested. Returns the distinct addresses
        /// of all involved nodes.
        /// </summary>
        public override List<Address> DeleteProtocols(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: DeleteProtocols({0})", addresses.ToCommaSeparatedString());
            Stopwatch stopwatch = Stopwatch.StartNew();

            result = MethodResult.OK;
            List<NCProtocol> protocols = null;
            List<INode> nodes = null;
            List<Address> retval = new List<Address>();

            // FindElements resolves all addresses and reports any it cannot find in result, which
            // stops the operation before rights are checked.
            protocols = FindElements<NCProtocol>(addresses, ref result);

            if (result.Success)
            {
                CheckUserRights(cookie, protocols.OfType<IElementNc>().ToList(), ref result);
            }

            if (result.Success)
            {
                bool prepareAndSendNotifications = false;

                lock (this)
                {
                    try
                    {
                        deleteTransactionId = CreateDatabaseTransaction(ref result);

                        foreach (NCProtocol ncp in protocols)
                        {
                            DeleteProtocol(ncp, ref result);
                        }

                        if (result.Success)
                        {
                            prepareAndSendNotifications = true;
                        }
                    }
                    catch (Exception exception)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, exception.ToString()));
                    }
                    finally
                    {
                        CloseDatabaseTransaction(deleteTransactionId, prepareAndSendNotifications, ref result);
                        EndNotifications(prepareAndSendNotifications);

                        deleteTransactionId = -1;
                    }
                }
            }

            if (result.Success)
            {
                // Distinct ensures a node shared by two deleted protocols appears only once in the
                // returned list.
                nodes = protocols.SelectMany(p => p.GetAllInvolvedNodes()).Distinct().ToList();
                retval.AddRange(nodes.ToAddressList());
            }

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: DeleteProtocols({0}): result = {1} (time in method: {2})", addresses.ToCommaSeparatedString(), result, stopwatch.ElapsedMilliseconds);

            if (result.Success)
            {
                // One audit event is written for each requested address, all carrying the same
                // overall result.
                foreach (Address position in addresses)
                {
                    LogHelper.AddLogEvent(cookie, LogEventCode.NCDeleteProtocol, position, result);
                }
            }

            return retval;
        }

        /// <summary>
        /// Finds the element at the address and returns its monitoring properties. The return value
        /// is null when the element is missing or an exception occurs.
        /// </summary>
        public override MonitoringData GetMonitoringProperties(Address elementAddress, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: GetMonitoringProperties({0})", elementAddress);
            Stopwatch stopWatch = Stopwatch.StartNew();

            MonitoringData retval = null;

            result = MethodResult.OK;

            lock (this)
            {
                try
                {
                    IElementNc element = FindElement<IElementNc>(elementAddress);

                    if (element == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, elementAddress));
                    }
                    else
                    {
                        retval = element.GetMonitoringProperties(ref result);
                    }
                }
                catch (Exception exception)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, exception.ToString()));
                }
            }

            stopWatch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetMonitoringProperties({0}): result = {1} (time in method: {2} ms)", elementAddress, result, stopWatch.ElapsedMilliseconds);

            return retval;
        }

        /// <summary>
        /// Gets all configured links.
        /// Real time information should be queried outside
        /// </summary>
        /// <param name="cookie">validation token</param>
        /// <param name="result">method result</param>
        /// <returns>list of LinkData</returns>
        public override List<LinkData> GetAllConfiguredLinks(Cookie cookie, out MethodResult result)
        {
            // Gathers the links from every network monitor, then overlays the configured name and
            // type wherever a matching configured link exists.
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: GetAllConfiguredLinks()");
            Stopwatch stopWatch = Stopwatch.StartNew();

            result = MethodResult.OK;

            List<LinkData> retval = new List<LinkData>();

            lock (this)
            {
                try
                {
                    foreach (IWCFNetworkMonitor networkMonitor in NetworkMonitors)
                    {
                        // Each monitor is queried with TrustedCookie rather than the caller's
                        // cookie, and its out parameter overwrites result. The first failing
                        // monitor stops the loop and its links are not added. Links from earlier
                        // monitors are kept and still enriched below.
                        List<LinkData> networkMonitorLinks = networkMonitor.GetAllLinks(TrustedCookie, out result);

                        if (!result.Success)
                        {
                            break;
                        }

                        retval.AddRange(networkMonitorLinks);
                    }

                    //resolve additional link configured data here
                    foreach (LinkData ld in retval)
                    {
                        // A link that is not found among the configured links keeps the name and
                        // type the monitor reported.
                        ILink link = FindLink(ld.LinkAddress);

                        if (link != null)
                        {
                            ld.LinkName = link.LinkName;
                            ld.LinkType = link.LinkType;
                        }
                    }
                }
                catch (Exception exception)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, exception.ToString()));
                }
            }

            stopWatch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetAllConfiguredLinks(): result = {0} (time in method: {1})", result, stopWatch.ElapsedMilliseconds);

            return retval;
        }

    }
}
