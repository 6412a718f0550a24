/*
 * Implements the hardware operations of the network configurator service: setting property values,
 * listing child addresses, deleting nodes, cards and ports, loading node configurations as
 * scenarios, and saving nodes. Each public operation logs its call and elapsed time and runs its
 * main work under lock(this), so these operations do not overlap on one instance. Errors collect
 * in a MethodResult, and each later step runs only while that result is still successful. Most
 * mutating operations open a database transaction, pass its notification id to element
 * serialization, and in finally close it with a commit flag and call EndNotifications. Element
 * manager calls receive a cookie from GetCookieForElementManager.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BELROBEX.IocContainer;
using Microsoft.Practices.Unity;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Property;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.UserFeedback;
using FrontPort = BELROBEX.NetworkConfigurator.Port.FrontPort;

namespace BELROBEX.NetworkConfigurator
{
    public partial class NetworkConfigurator : WCFNetworkConfiguratorServer, INetworkConfigurator
    {
        #region Protocol Functions
        /// <summary>
        /// Records the request to a timestamped .wdxml file, then applies the data under the
        /// instance lock. A node address takes the network-wide path. For any other address the
        /// steps run in a fixed order: find the element, check user rights, open a transaction,
        /// call SetPropertyData, then serialize to the database. Each step runs only if result is
        /// still successful, so the first failure skips all later steps.
        /// </summary>
        public void SetPropertyValue(Address address, List<PropertyData> data, Cookie cookie, bool castDataIfNeeded, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: SetPropertyValue({0}, {1}", address, data);

            var watch = Stopwatch.StartNew();
            // -1 is the id before any transaction exists. commit stays false unless every step
            // succeeds, so the finally block closes the transaction without committing after any
            // failure.
            var notificationId = -1;
            var commit = false;
            result = MethodResult.OK;

            // write wdxml file
            lock (Log2File.Locker)
            {
                try
                {
                    // Serialize the input into an XML file
                    var setPropertyValueSerializationData = new SetPropertyValueDto { Address = address, PropertyData = data };
                    // NetDataContractSerializer writes CLR type information with the data, so the
                    // .wdxml file holds the address and the property list together with their
                    // types.
                    var serialized = Serialization.GetXMLSerializedValue(setPropertyValueSerializationData, new System.Runtime.Serialization.NetDataContractSerializer());
                    Log2File.Write2FileWithTimestamp("NCSetPropertyValue", serialized, XtranTracingPath, WizardStepsDirectory, ".wdxml");
                }
                catch (Exception e)
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "SetPropertyValue exception writing wdxml file : {0}", e.ToString());
                }
            }

            lock (this)
            {
                try
                {
                    // On this path the method itself does no element lookup, rights check or
                    // transaction. commit stays false here, so the finally block closes and ends
                    // notifications without committing.
                    if(address.AddressType == AddressType.NodeAddress)
                    {
                        SetNetworkWideProperty(data);
                    }
                    else
                    {
                        var element = FindElement<IElementNc>(address);
                        if (element == null && address.AddressType != AddressType.NodeAddress)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                        }
                        else
                        {
                            result = MethodResult.OK;
                        }

                        if (result.Success)
                        {
                            // Rights are checked against the found element before a transaction is
                            // opened, so a rejected user leaves no transaction to roll back.
                            CheckUserRights(cookie, element, ref result);
                        }

                        if (result.Success)
                        {
                            // The returned notification id identifies the open transaction. It is
                            // passed to Serialize below and to the close call in finally.
                            notificationId = CreateDatabaseTransaction(ref result);
                        }

                        if (result.Success)
                        {
                            element.SetPropertyData(data, ref result);
                        }

                        // The cast throws InvalidCastException if the element does not implement
                        // ISerializable. The catch below turns that into an unknownException
                        // error, and the change is not committed.
                        if (result.Success)
                        {
                            ((ISerializable)element).Serialize(database, notificationId, ref result);
                        }

                        if (result.Success)
                        {
                            commit = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception becomes an unknownException error that carries the full
                    // exception text. commit is still false at that point.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
                finally
                {
                    // This runs on every path, including exceptions. The transaction is closed
                    // first, then notifications end with the same commit flag.
                    CloseDatabaseTransaction(notificationId, commit, ref result);
                    EndNotifications(commit);
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: SetPropertyValue({0}, {1}): result = {2} (time in method: {3} ms)", address, data, result, watch.ElapsedMilliseconds);
        }
        #endregion
        #region hardware functions
        /// <summary>
        /// Read-only lookup: no transaction is opened and no rights are checked. On any error the
        /// returned list is empty, and the problem is reported only through result.
        /// </summary>
        public override List<Address> GetChildren(Address parentAddress, ICollection<AddressType> childTypes, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: GetChildren({0}, {1})", parentAddress, childTypes.ToCommaSeparatedString());

            var watch = Stopwatch.StartNew();
            var retval = new List<Address>();
            lock (this)
            {
                try
                {
                    var networkElement = FindElement<IElementNc>(parentAddress);
                    if (networkElement == null)
                    {
                        // The root address is not found as an element, so its children are the
                        // configured nodes, converted to addresses. Any other unknown address
                        // gives elementNotFound and an empty list.
                        if (parentAddress.Equals(Address.CreateAddress(AddressType.RootAddress)))
                        {
                            retval = NodeList.ToAddressList();
                        }
                        else
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, parentAddress.ToString()));
                        }
                    }
                    else
                    {
                        result = MethodResult.OK;
                        // childTypes is passed straight to the element, which decides which of its
                        // child addresses to return.
                        retval = networkElement.GetChildren<Address>(childTypes);
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetChildren({0}, {1}): result = {2} (time in method: {3} ms)", parentAddress, childTypes.ToCommaSeparatedString(), result, watch.ElapsedMilliseconds);
            return retval;
        }

        /// <summary>
        /// Deletes a node in a fixed order: database transaction, element manager, then the
        /// in-memory model. The database change is committed before the element manager is called,
        /// so a failure there leaves the committed deletion in place, and node.Delete is not run.
        /// </summary>
        public override void DeleteNode(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: DeleteNode({0})", address);
            var watch = Stopwatch.StartNew();
            var notificationId = -1;
            var commit = false;
            result = MethodResult.OK;

            lock (this)
            {
                try
                {
                    // The transaction is opened before the node lookup. Even on the nodeNotFound
                    // path, finally closes it without committing.
                    notificationId = CreateDatabaseTransaction(ref result);

                    if (result.Success)
                    {
                        var node = FindElement<Node>(address);
                        Address nodeAddress = null;

                        if (node == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotFound, address));
                        }
                        if (result.Success)
                        {
                            CheckUserRights(cookie, node, ref result);
                        }
                        // If node is null, result is already failed, so && short-circuits and
                        // CanBeDeleted is never called on null. CanBeDeleted can add errors of its
                        // own and return false.
                        if (result.Success && node.CanBeDeleted(ref result))
                        {
                            nodeAddress = node.Address;
                            // Unserialize runs against the open transaction first.
                            // PrepareForDeletion then returns the elements whose state changes
                            // because of the deletion, and each one is serialized back under the
                            // same notification id.
                            node.Unserialize(Database, notificationId, ref result);

                            //we need to serialize back changed elements
                            foreach (var element in node.PrepareForDeletion(ref result))
                            {
                                ((ISerializable)element).Serialize(Database, notificationId, ref result);
                            }
                        }

                        // The commit happens here, before the element manager call. Resetting
                        // notificationId to -1 means the close in finally gets -1 instead of the
                        // id of the transaction that is already closed.
                        if (result.Success)
                        {
                            commit = true;
                            CloseDatabaseTransaction(notificationId, true, ref result);
                            notificationId = -1;
                        }

                        if (result.Success)
                        {
                            var elementManager = node.ElementManager;
                            // The out parameter replaces the result gathered so far with the
                            // element manager's result.
                            elementManager.DeleteNode(nodeAddress, GetCookieForElementManager(cookie, elementManager), out result);
                        }

                        if (result.Success)
                        {
                            // The node is removed from the in-memory model only after the element
                            // manager reports success.
                            node.Delete();
                        }
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
                finally
                {
                    CloseDatabaseTransaction(notificationId, commit, ref result);
                    EndNotifications(commit);
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: DeleteNode({0}): result = {1} (time in method: {2})", address, result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Opens no database transaction and calls no EndNotifications. The method checks the card,
        /// updates the switch port lists, then asks the node's element manager to delete the card.
        /// </summary>
        public override void DeleteCard(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: DeleteCard({0})", address);
            var watch = Stopwatch.StartNew();
            result = MethodResult.OK;

            lock (this)
            {
                try
                {
                    // Get node
                    if (result.Success)
                    {
                        // The card's node comes from the node part of the card address. User
                        // rights are checked on that node, not on the card.
                        var node = FindElement<INode>(address.GetParentAddress(AddressType.NodeAddress));

                        if (node == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotFound, address));
                        }

                        if (result.Success)
                        {
                            CheckUserRights(cookie, (IElementNc)node, ref result);
                        }

                        // Check that the card can be deleted
                        if (result.Success)
                        {
                            // GetElement reports through result if the card cannot be found under
                            // the node. The later checks run only when it is found.
                            var card = ((INetworkElement)node).GetElement<Card>(address, ref result);
                            if (result.Success)
                            {
                                // No check stops the loop. Each violation adds its own error, so
                                // result can hold one entry for the protocols plus one for each
                                // offending port.
                                if (card.GetAllEnabledProtocols().Count > 0)
                                {
                                    result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, address));
                                }

                                foreach (INCPort port in ((NetworkElement)card).GetAllChildrenOfType<INCPort>(true))
                                {
                                    // The as cast gives null for ports that are not FrontPort, so
                                    // the link check applies only to front ports. A port that is
                                    // unavailable or has services is reported under the protocols
                                    // error, and its link is not checked.
                                    IFrontPort phyPort = port as FrontPort;
                                    if (!port.IsAvailable || ((IElementNc)port).Services.Count > 0)
                                    {
                                        result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, address));
                                    }
                                    else if (phyPort != null && phyPort.MyLink != null)
                                    {
                                        result.AddErrorCode(new NCMethodResult(NCErrorCode.deleteFailedLinkedToOtherNodes, address));
                                    }
                                }
                            }

                            // Remove all switch ports from switch ports list of network element
                            if (result.Success)
                            {
                                // Switch ports of the card are removed from allSwitchPorts, and
                                // back-end switch ports also from allBackendSwitchPorts. This
                                // happens before the element manager deletion is requested.
                                foreach (var port in card.PortList)
                                {
                                    if (port.IsSwitchPort)
                                    {
                                        allSwitchPorts.Remove(port);

                                        if (port.IsBackEndPort)
                                        {
                                            allBackendSwitchPorts.Remove(port);
                                        }
                                    }
                                }
                            }
                        }

                        // Delete card in element manager
                        if (result.Success)
                        {
                            var elementManager = node.ElementManager;
                            // The out parameter replaces the accumulated result with the element
                            // manager's result.
                            elementManager.DeleteCard(address, GetCookieForElementManager(cookie, elementManager), out result);
                        }
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: DeleteCard({0}): result = {1} (time in method: {2})", address, result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Returns the address of the port's node as the only modified node, together with the
        /// names of the protocols that handlers of a domain event report as affected. A port with
        /// aggregated ports is handled as a LAG. The element manager changes run before the
        /// database transaction is opened.
        /// </summary>
        public override List<Address> DeletePort(Address address, Cookie cookie, out List<string> affectedProtocols, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: DeleteNetworkElement({0})", address);

            var watch = Stopwatch.StartNew();
            var notificationId = -1;
            var commit = false;
            result = MethodResult.OK;
            var aggregatedPorts = new List<INCPort>();
            var modifiedNodes = new List<Address>();
            affectedProtocols = new List<string>();

            lock (this)
            {
                try
                {
                    var port = FindElement<INCPort>(address);
                    if (port == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.portNotFound, address));
                    }

                    // isLag is null-safe, so it is false when the port was not found. Example: a
                    // port with two aggregated ports gives isLag true.
                    var isLag = port != null && port.AggregatedPorts.Count > 0;

                    if (result.Success)
                    {
                        CheckUserRights(cookie, (IElementNc)port, ref result);
                        // CanBeDeleted runs even when the rights check has just failed, so both
                        // sets of errors can appear in result.
                        port.CanBeDeleted(ref result);
                    }

                    if (result.Success)
                    {
                        if (isLag)
                        {
                            // The member list is copied before the element manager changes
                            // anything. The same copy is later passed to port.Delete.
                            aggregatedPorts = port.AggregatedPorts.ToList();
                        }

                        if (result.Success)
                        {
                            var elementManager = port.Node.ElementManager;

                            var cookieEM = GetCookieForElementManager(cookie, elementManager);
                            // For a LAG, the members are removed first and then the LAG is
                            // deleted. The callback data from each call is queued at the front of
                            // the node's notification handler composition, and only when that call
                            // succeeded.
                            if (isLag)
                            {
                                List<CallbackDataNC> callbackDataList;
                                elementManager.RemovePortsFromLag(((IAddressable)port).Address, aggregatedPorts.ToAddressList(), out callbackDataList, cookieEM, out result);
                                if (result.Success)
                                {
                                    ((IElementNc)port.Node).NotificationHandlerComposition.EnqueueFirst(callbackDataList);
                                    elementManager.DeleteLag(((IAddressable)port).Address, out callbackDataList, cookieEM, out result);
                                    if (result.Success)
                                    {
                                        ((IElementNc)port.Node).NotificationHandlerComposition.EnqueueFirst(callbackDataList);
                                    }
                                }
                            }
                            else
                            {
                                // A port without aggregated ports is deleted through the element
                                // manager as a virtual port.
                                elementManager.DeleteVirtualPort(((IAddressable)port).Address, cookieEM, out result);
                            }

                        }
                        if (result.Success)
                        {
                            // The database transaction is opened only after the element manager
                            // has accepted the deletion.
                            notificationId = CreateDatabaseTransaction(ref result);
                        }

                        if (result.Success)
                        {
                            // The enabled protocols are captured before port.Delete, so they can
                            // still be serialized after the port is gone.
                            List<Protocol.INCProtocol> protocolTerminations = new List<Protocol.INCProtocol>(((IElementNc)port).GetAllEnabledProtocols());
                            // Handlers of the raised domain event receive the port address and its
                            // aggregated ports and add protocol names to AffectedProtocols. That
                            // list becomes the affectedProtocols out value.
                            DomaineventInterfaces.IDoesPortDeleteAffectExistingProtocols getAffectedProtocols = new DoesPortDeleteAffectExistingProtocols();
                            getAffectedProtocols.AggregatedPorts = port.AggregatedPorts;
                            getAffectedProtocols.Port = ((IAddressable)port).Address;
                            getAffectedProtocols.AffectedProtocols = new List<string>();
                            BELROBEX.Common.DomainEvents.Raise<DomaineventInterfaces.IDoesPortDeleteAffectExistingProtocols>(getAffectedProtocols);
                            affectedProtocols = getAffectedProtocols.AffectedProtocols;
                            port.Delete(Database, notificationId, ref result, aggregatedPorts);

                            if (result.Success)
                            {
                                foreach (var protocol in protocolTerminations)
                                {
                                    result.Clear();
                                    ((ISerializable)protocol).Serialize(Database, notificationId, ref result);
                                }
                            }

                            // The node address is added whenever this block is reached, whether or
                            // not the deletion succeeded.
                            modifiedNodes.Add(((IAddressable)port.Node).Address); //tell UI changed elements
                            commit = result.Success;
                        }

                        if (commit)
                        {
                            result.Clear();
                        }
                        // The transaction is closed here, and the id is reset to -1 so the close
                        // in finally does not get this id again.
                        CloseDatabaseTransaction(notificationId, commit, ref result);
                        notificationId = -1;
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
                finally
                {
                    EndNotifications(commit);
                    CloseDatabaseTransaction(notificationId, commit, ref result);
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: DeleteNetworkElement({0}): result = {1} (time in method: {2})", address, result, watch.ElapsedMilliseconds);
            LogHelper.AddLogEvent(cookie, LogEventCode.NCDeleteLinkAggregation, address);

            return modifiedNodes;
        }

        /// <summary>
        /// Loads every node except generic devices into scenarios and writes them with protobuf-net
        /// to scenarios.xml in the current directory. It returns a read stream over that file. On
        /// failure the file holds a single entry carrying the error result.
        /// </summary>
        public override System.IO.Stream LoadElements(bool saveSnmpAgent, Cookie cookie)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: LoadElements({0})", saveSnmpAgent);
            var watch = Stopwatch.StartNew();
            var notificationId = -1;
            var commit = false;

            // The label cache is cleared before any other check, even when the call is then
            // refused because scenarios are running.
            XtranConnection.ClearTempLabelCache();

            var results = new List<KeyValuePair<Scenario, MethodResult>>();

            var result = MethodResult.OK;
            // While scenarios are running, no node is loaded. The method goes straight to writing
            // a file with the single error entry.
            if (ScenariosAreRunning)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.scenariosAreRunning, ""));
            }

            if (result.Success)
            {
                CleanupOldFiles();
                lock (this)
                {
                    try
                    {
                        // Nothing in this method sets commit, so this transaction is always closed
                        // with commit false.
                        notificationId = CreateDatabaseTransaction(ref result);

                        var children = RootNetworkElement.GetChildren<Node>(ref result).Where(n => n.GetElementFamilyType() != ElementFamilyType.GenericDevice);
                        if (result.Success)
                        {
                            lastLoadElementResult = new Dictionary<Address, MethodResult>();
                            var fullScenarios = new List<KeyValuePair<Scenario, MethodResult>>();
                            // Nodes load in parallel. fullScenarios is a plain List, so each Add
                            // is done under a lock on it.
                            Parallel.ForEach(children, node =>
                               {
                                   var scenarios = node.LoadNode(saveSnmpAgent, cookie);
                                   foreach (var scenario in scenarios)
                                   {
                                       // Progress steps are the scenario's own steps plus its load
                                       // steps. For example, StepsCount 5 and LoadNodeStepsCount 3
                                       // give 8.
                                       scenario.Key.NumberOfProgressSteps = scenario.Key.StepsCount + scenario.Key.LoadNodeStepsCount;
                                       lock (fullScenarios)
                                       {
                                           fullScenarios.Add(scenario);
                                       }
                                   }
                                   GC.Collect();
                               });

                            foreach (var ncResult in fullScenarios)
                            {
                                // Dictionary.Add throws on a duplicate address. The catch then
                                // replaces lastLoadElementResult with an empty dictionary and
                                // reports unknownException.
                                lastLoadElementResult.Add(ncResult.Key.Address, ncResult.Value);

                                if (ncResult.Value.Success)
                                {
                                    // A successful scenario is written to files with its
                                    // sub-scenarios and returned in stripped form. Successful
                                    // scenarios with zero steps are recorded in
                                    // lastLoadElementResult but left out of the returned list.
                                    var strippedScenario = IWCF.ScenarioExtensions.WriteScenariosAndSubScenariosToFilesAndCreateStrippedScenario(ncResult);

                                    if (ncResult.Key.StepsCount > 0 || !ncResult.Value.Success)
                                    {
                                        results.Add(new KeyValuePair<Scenario, MethodResult>(strippedScenario, ncResult.Value));
                                    }
                                }
                                else
                                {
                                    // A failed scenario is returned in full, with its failing
                                    // result.
                                    results.Add(new KeyValuePair<Scenario, MethodResult>(ncResult.Key, ncResult.Value));
                                }
                            }
                            GC.Collect();
                            fullScenarios.Clear();
                            GC.Collect();
                        }

                    }
                    catch (Exception e)
                    {
                        lastLoadElementResult = new Dictionary<Address, MethodResult>();
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                    }
                    finally
                    {
                        CloseDatabaseTransaction(notificationId, commit, ref result);
                        EndNotifications(commit);
                    }
                }
            }

            var filename = "scenarios.xml";
            // On failure, any partial results are discarded and replaced by one entry: a new
            // Scenario(null, true) paired with the error result.
            if (!result.Success)
            {
                results = new List<KeyValuePair<Scenario, MethodResult>>();
                results.Add(new KeyValuePair<Scenario, MethodResult>(new Scenario(null, true), result));
            }
            // File.Create overwrites any scenarios.xml left in the working directory by an earlier
            // call.
            using (var file = File.Create(filename))
            {
                ProtoBuf.Serializer.Serialize(file, results);
            }

            // The caller owns this stream and must dispose it. File.OpenRead shares the file for
            // reading only, so a later File.Create of the same file fails while the stream is
            // open.
            var stream = File.OpenRead(filename);

            var addresses = new List<Address>();
            // The addresses are collected only for the log line below.
            foreach (var items in results)
            {
                addresses.Add(items.Key.Address);
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: LoadElements({0}): result = {1} (time in method: {2})", addresses.ToCommaSeparatedString(), result.ToString(), watch.ElapsedMilliseconds);
            GC.Collect();
            return stream;
        }

        /// <summary>
        /// Runs before each load. It removes old scenario files and every .zip file in the current
        /// directory.
        /// </summary>
        private void CleanupOldFiles()
        {
            IWCF.ScenarioExtensions.CleanupOldFiles();
            IWCF.ScenarioExtensions.DeleteAllFilesWithExtension("zip",".");
        }

        /// <summary>
        ///  Sets or removes the persist step of the given scenarios and writes each scenario back to the scenario file of its node.
        /// </summary>
        public override List<KeyValuePair<Scenario, MethodResult>> SetPersistStateForScenarios(
            List<KeyValuePair<Scenario, MethodResult>> loadScenarios, bool persistConfig, out MethodResult result)
        {
            // A fresh MethodResult is returned, and no errors are added to it here. The scenarios
            // are changed in place, and the same list instance is returned.
            result = new MethodResult();
            foreach (var scenarioKeyValuePair in loadScenarios)
            {
                if (persistConfig)
                {
                    scenarioKeyValuePair.Key.AddPeristStep();
                }
                else
                {
                    scenarioKeyValuePair.Key.RemovePeristStep();
                }
                // The target file name comes from the scenario's address, so each scenario
                // overwrites its node's scenario file.
                scenarioKeyValuePair.WriteToFile(GetNCScenarioFileNameForNode(scenarioKeyValuePair.Key.Address));
            }
            return loadScenarios;
        }

        private static string GetNCScenarioFileNameForNode(Address nodeAddress)
        {
            return IWCF.ScenarioExtensions.GetScenarioFilenameFromElement(nodeAddress);
        }

        /// <summary>
        /// Saves in stages: resolve the nodes, check rights, save and serialize locally through
        /// SaveHandler, add the serialized elements, commit the database, then ask each node's
        /// element manager to persist. Progress is reported through three feedback work items.
        /// </summary>
        public override ICollection<Address> SaveNodes(ICollection<Address> nodeAddresses, FeedbackData feedback, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: SaveNodes({0} nodes)", nodeAddresses.Count);
            var watch = Stopwatch.StartNew();
            var changedNodes = new List<Address>();
            var notificationId = -1;
            var commit = false;
            WorkItem localSaveNodesWorkItem = null;
            WorkItem localSaveCombineWorkItem = null;
            WorkItem elementManagerSaveWorkItem = null;

            result = MethodResult.OK;

            lock (this)
            {
                try
                {
                    var feedbackWorkPackage = new WorkPackage(feedback);

                    notificationId = CreateDatabaseTransaction(ref result);
                    var nodes = new List<INode>();
                    if (result.Success)
                    {
                        // A node-level address anywhere in the input means all nodes. For example,
                        // [elementA, nodeAddress] makes nodes equal to NodeList, and elementA is
                        // dropped. The first unknown address stops the loop with nodeNotFound.
                        foreach (Address nodeAddress in nodeAddresses)
                        {
                            if (nodeAddress.AddressType == AddressType.NodeAddress)
                            {
                                nodes = NodeList;
                                break;
                            }

                            var node = FindElement<Node>(nodeAddress);
                            if (node == null)
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeNotFound, nodeAddress.ToString()));
                                break;
                            }

                            nodes.Add(node);
                        }
                    }

                    if (result.Success)
                    {

                        // Rights are checked for all selected nodes in one call, so one rejected
                        // node blocks the whole save.
                        CheckUserRights(cookie, (ICollection<IElementNc>)nodes.ToArray(), ref result);
                   }

                    if (result.Success)
                    {
                        // All three work items are sized to the node count. The two local items
                        // are advanced by SaveHandler.Save, and the element manager item is
                        // advanced in the loop below.
                        localSaveNodesWorkItem = new WorkItem("Local Save: Nodes", nodes.Count);
                        localSaveCombineWorkItem = new WorkItem("Local Save: Combine", nodes.Count);
                        elementManagerSaveWorkItem = new WorkItem("Element Manager Save", nodes.Count);
                        feedbackWorkPackage.AddWorkItem(localSaveNodesWorkItem);
                        feedbackWorkPackage.AddWorkItem(localSaveCombineWorkItem);
                        feedbackWorkPackage.AddWorkItem(elementManagerSaveWorkItem);

                        var saveHandler = new SaveHandler(this, nodes);
                        saveHandler.Save(this, localSaveNodesWorkItem, localSaveCombineWorkItem, out result);

                        if (result.Success)
                        {
                            // Serialize writes under the open transaction and returns the elements
                            // that were saved. Each one is then added back through AddElement.
                            List<IElementNc> elementsToSave = saveHandler.Serialize(this, database, notificationId, out result);

                            if (result.Success)
                            {
                                foreach (var element in elementsToSave)
                                {
                                    // Adding stops at the first failure. changedNodes holds only
                                    // the addresses added before that failure.
                                    AddElement(element, ref result);
                                    if (!result.Success)
                                    {
                                        break;
                                    }
                                    changedNodes.Add(((IAddressable)element).Address);
                                }
                            }
                        }
                    }

                    // Commit database transaction
                    if (result.Success)
                    {
                        // The database commit happens before any element manager save, so failures
                        // in those saves do not roll it back.
                        commit = true;
                        CloseDatabaseTransaction(notificationId, true, ref result);
                        notificationId = -1;
                    }

                    if (result.Success && elementManagerSaveWorkItem != null)
                    {
                        // Every node is attempted, and progress advances even for a failure. A
                        // failed node replaces result, so the last failure is the one reported. A
                        // node that is not a Node makes the cast throw, which is caught as
                        // unknownException.
                        foreach (Node node in nodes)
                        {
                            var elementManager = node.ElementManager;
                            // Make configuration persistent in element manager
                            MethodResult nodeResult;
                            elementManager.SaveNetworkElement(node.Address, GetCookieForElementManager(cookie, elementManager), out nodeResult);
                            if (!nodeResult.Success)
                            {
                                result = nodeResult;
                            }
                            elementManagerSaveWorkItem.Progress++;
                        }
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
                finally
                {
                    CloseDatabaseTransaction(notificationId, commit, ref result);
                    EndNotifications(commit);
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: SaveNodes(): result = {0} (time in method: {1})", result.ToString(), watch.ElapsedMilliseconds);
            // The log event records the final result, including failures.
            LogHelper.AddLogEvent(cookie, LogEventCode.NCSaveNodes, null, result);
            return changedNodes;
        }

        #endregion
    }
}
