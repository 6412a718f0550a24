/*
 * Implements the element manager's service calls that decide whether network elements need loading
 * or saving, create and delete virtual loopback ports on cards, run node assurance checks, ping
 * connected servers and run traces. It also holds private helpers that look up elements and
 * properties in the element tree under root and change notification subscriptions. Most public
 * overrides log on entry, set the out MethodResult, turn any exception into an unknownException
 * error code and log the result with elapsed milliseconds. Port creation and deletion open a
 * database transaction first, commit it after the model change succeeds, then flush queued
 * model-synchronisation callbacks, and close the transaction in finally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.ElementManager
{
    public partial class ElementManager : WCFElementManagerServer, IDisposable
    {
        #region Inner Methods

        /// <summary>
        /// The top element must resolve to an ISNMPElement, otherwise false is returned with
        /// whatever errors the lookup added. Rollback is checked before offline state, so an
        /// element in both states reports only nodeRollbackRequired. When neither applies, the
        /// recursive check starts with LoadAllPropertiesToNetwork as the load-all flag and the
        /// element itself as the initiator for the whole subtree.
        /// </summary>
        public override bool NeedsToLoad(Address address, out int nbrOfPropertiesToLoad, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "NeedsToLoad({0})", address);
            Stopwatch timeMethod = Stopwatch.StartNew();

            result = MethodResult.OK;
            bool needsToLoad = false;
            nbrOfPropertiesToLoad = 0;

            try
            {
                ISNMPElement element = this.GetElement(address, ref result) as ISNMPElement;
                if (element != null)
                {
                    // needed for rollback of SNMP instances
                    if (element.GetRollbackRequired())
                    {
                        result.AddErrorCode(new EMMethodResult(EMErrorCode.nodeRollbackRequired, element.GetElementAddress()));
                    }
                    else
                    {
                        if (element.GetConnectionState() == ConnectionState.Values.Offline)
                        {
                            result.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsOffline, element.GetElementAddress()));
                        }
                        else
                        {
                            needsToLoad = InternalNeedsToLoad(address, LoadAllPropertiesToNetwork, ref nbrOfPropertiesToLoad, element, ref result);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // nbrOfPropertiesToLoad is not reset here, so it keeps any count built up by the
                // recursion before the throw.
                needsToLoad = false;
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exception.ToString()));
            }

            timeMethod.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "NeedsToLoad finished : result = {0} (time in method: {1})", result, timeMethod.ElapsedMilliseconds);
            return needsToLoad;
        }

        /// <summary>
        /// Recursive worker that returns true if this element or any descendant reached through
        /// children or the extension child has a property needing a load, or forces a full load.
        /// nbrOfPropertiesToLoad is shared by reference across the whole recursion, while
        /// needsToLoad is local to each call. The initiator is passed down unchanged and decides
        /// which properties may be checked.
        /// </summary>
        private bool InternalNeedsToLoad(Address address, bool loadAllProperties, ref int nbrOfPropertiesToLoad, IElement initiator, ref MethodResult result)
        {
            bool needsToLoad = false;
            IElement element = GetElement(address, ref result);
            if (element == null)
            {
                return false;
            }
            // If a module is offline, the IM can't read and write to it, so there is no need to load the module
            ISNMPElement sNMP = element as ISNMPElement;
            // Elements that are not SNMP elements skip this test. An SNMP element that is not
            // Reachable returns before its children are visited, so its whole subtree adds nothing
            // to the count.
            if (sNMP != null && sNMP.GetConnectionState() != ConnectionState.Values.Reachable)
            {
                return false;
            }

            List<IProperty> list = element.Properties;
            // Property table rows are appended to the scalar properties so both are checked in one
            // loop. Each table's own result is thrown away, so a table that fails to read does not
            // fail the check.
            foreach (var propertyTable in element.GetPropertyTables())
            {
                MethodResult propertyTableResult = MethodResult.OK;
                list.AddRange(propertyTable.GetProperties(ref propertyTableResult));
            }

            // A forced full load switches loadAllProperties on for this element and, because the
            // flag is passed on, for every descendant. It also reports a load as needed even when
            // no property value mismatches.
            if (!loadAllProperties
                && element.NeedsToForceLoadOfAllproperties()
               )
            {
                loadAllProperties = true;
                needsToLoad = true;
            }

            foreach (IProperty item in list)
            {
                IPropertyEM property = item as IPropertyEM;
                if (property != null)
                {
                    result.Clear();

                    // Alarm and mismatch checks write into this local result, which is discarded,
                    // so only the load decision and the count come out of a property.
                    MethodResult propertyTableResult = MethodResult.OK;
                    if (property.CanBeLoadedByInitiator(initiator))
                    {
                        property.CheckForAlarms(ref propertyTableResult);
                        if (property.NeedsToLoad(ref propertyTableResult))
                        {
                            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "NeedsToLoad: property {0} on module {1} has mismatching value", item.Name, address);
                            needsToLoad = true;
                        }
                    }

                    // Once needsToLoad is true for this element, every later property in the list
                    // is counted as well. Example with three Setting<int> properties A, B and C,
                    // loadAll false and no command properties: A has no mismatch and is skipped, B
                    // mismatches and is counted, C has no mismatch but is counted because
                    // needsToLoad is already true, so the count rises by 2.
                    if ((loadAllProperties || property.IsCommandProperty()) || needsToLoad)
                    {
                        // Only int, string and bool settings add to the count; other property
                        // kinds never do.
                        if (property is Setting<int> || property is Setting<string> || property is Setting<bool>)
                        {
                            nbrOfPropertiesToLoad++;
                        }
                    }
                }
            }

            // Children get the same loadAllProperties flag but start with their own needsToLoad as
            // false, so a mismatch in the parent does not make them count every property.
            var children = element.GetChildren(ref result);
            foreach (var child in children)
            {
                if (InternalNeedsToLoad(child.Value.GetElementAddress(), loadAllProperties, ref nbrOfPropertiesToLoad, initiator, ref result))
                {
                    needsToLoad = true;
                }
            }

            {
                // A separate result is used so that an element without an extension child reports
                // no error. The extension child is only recursed into when its lookup succeeded.
                MethodResult methodResult = new MethodResult();
                INetworkElement extensionElement = element.GetExtensionChild(ref methodResult);
                if (methodResult.Success && InternalNeedsToLoad(extensionElement.GetElementAddress(), loadAllProperties, ref nbrOfPropertiesToLoad, initiator, ref result))
                {
                    needsToLoad = true;
                }
            }

            return needsToLoad;
        }
        public override bool NeedsToSaveSnmpAgent(Address address, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "NeedsToSaveSnmpAgent({0})", address);
            Stopwatch timeMethod = Stopwatch.StartNew();

            result = MethodResult.OK;
            bool needsSave;
            try
            {
                needsSave = InternalNeedsToSaveSnmpAgent(address, ref result);
            }
            catch (Exception exception)
            {
                needsSave = false;
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exception.ToString()));
            }

            timeMethod.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "NeedsToSaveSnmpAgent finished : result = {0} (time in method: {1})", result, timeMethod.ElapsedMilliseconds);
            return needsSave;
        }

        /// <summary>
        /// The result is reset to OK before the lookup. False is returned when the address does not
        /// resolve to an INode. Otherwise the answer is the save-required flag of the node's SNMP
        /// element.
        /// </summary>
        private bool InternalNeedsToSaveSnmpAgent(Address address, ref MethodResult result)
        {
            result = MethodResult.OK;

            INode node = this.GetElement(address, ref result) as INode;
            return node != null && node.GetSNMPElement().GetSaveSnmpAgentRequired();
        }

        /// <summary>
        /// With loopbackNumber 0 the card picks a free virtual port number, and with any other
        /// value that exact index is reserved. The steps run in this order: open the transaction,
        /// get the index, get the port name and label, add the loopback port, commit the database,
        /// add the port to the card's children, then send callbacks and a log event. Null is
        /// returned if the transaction, the card lookup or the index step fails.
        /// </summary>
        public override Address CreateVirtualPort(Address address, Cookie cookie, out MethodResult result, int loopbackNumber = 0)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "CreateVirtualPort({0})", address);
            result = new MethodResult();

            Address virtualPortAddress = null;
            try
            {
                CreateDatabaseTransaction(ref result);
                if (result.Success == false)
                {
                    return null;
                }

                // When the address resolves to something other than a Card, nothing is created and
                // null is returned, with no error added here.
                Card node = GetElement(address, ref result) as Card;
                if (node != null)
                {
                    int index;
                    if (loopbackNumber == 0)
                    {
                        index = node.GetFreeVirtualPortNumber(ref result);
                    }
                    else
                    {
                        index = node.ReserveVirtualPortWithIndex(loopbackNumber, ref result);
                    }
                    if (result.Success == false)
                    {
                        return null;
                    }
                    int maxNumber;
                    string name;
                    string label;
                    // If the card cannot provide a name and label for the index, this is reported
                    // as cardMaxVirtualPorts.
                    node.GetPortTypeAndName(index, false, out maxNumber, out name, out label, ref result);
                    if (result.Success == true)
                    {
                        Port newPort = node.AddLoopbackPort(name, index, label, ref result);
                        if (result.Success == true)
                        {
                            // The address is taken before the commit, so a non-null return only
                            // means the port was built. Callers must also check result.
                            virtualPortAddress = newPort.GetElementAddress();
                            database.CommitTransactionContext(TransactionId, ref result);
                            node.AddToChildren(newPort, ref result);
                            if (result.Success == true)
                            {
                                // Model-synchronisation callbacks queued during the change are
                                // sent only once the commit and the children update have both
                                // succeeded.
                                NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks();
                                LogHelper.AddLogEvent(cookie, LogEventCode.EMCreateLoopback, virtualPortAddress);
                            }
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new EMMethodResult(EMErrorCode.cardMaxVirtualPorts));
                    }
                }
            }
            catch (Exception exception)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exception.ToString()));
            }
            finally
            {
                CloseDatabaseTransaction();
            }

            return virtualPortAddress;
        }

        /// <summary>
        /// Deletion needs an address with a parent and an admin cookie. It finds the card above the
        /// port, removes the matching port, frees its virtual port number, then commits and
        /// notifies. The transaction is closed in finally on every path, including the early
        /// returns.
        /// </summary>
        public override void DeleteVirtualPort(Address address, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "DeleteVirtualPort({0})", address);
            result = new MethodResult();

            try
            {
                CreateDatabaseTransaction(ref result);
                if (result.Success == false)
                {
                    return;
                }

                if (address.HasParentAddress == true)
                {
                    if (cookie.IsAdmin == false)
                    {
                        result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
                        return;
                    }

                    // Walks up from the port address to its card-level ancestor so the card can be
                    // loaded and its children searched.
                    Address cardAddress = address.GetParentAddress(AddressType.CardAddress);
                    if (cardAddress != null)
                    {
                        Card card = GetElement(cardAddress, ref result) as Card;
                        if (card != null)
                        {
                            IEnumerable<KeyValuePair<int, INetworkElement>> ports = card.GetChildren(ref result);
                            foreach (var child in ports)
                            {
                                Port port = child.Value as Port;
                                if (port != null && port.GetElementAddress().Equals(address))
                                {
                                    card.RemovePort(address, ref result);
                                    // The number is read from the port object just removed, so it
                                    // can be handed out again by GetFreeVirtualPortNumber. The
                                    // loop stops at the first port whose address matches.
                                    card.UnreserveVirtualPortNumber(port.Number, ref result);

                                    break;
                                }
                            }

                            if (result.Success == true)
                            {
                                database.CommitTransactionContext(TransactionId, ref result);
                                if (result.Success == true)
                                {
                                    NotificationHandler<IWCFModelSynchronisationCallback>.CommitCallbacks();
                                    LogHelper.AddLogEvent(cookie, LogEventCode.EMDeleteLoopback, address);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exception.ToString()));
            }
            finally
            {
                CloseDatabaseTransaction();
            }
        }

        /// <summary>
        /// Stores the SNMP version choice, community, user and both passwords in the DEFINES
        /// fields. The community and passwords are written to the log as "***", while the user name
        /// is logged in clear. Values are stored as given, without checks.
        /// </summary>
        public override void SetNetworkSecurityParameters(bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetNetworkSecurityParameters({0},{1},{2},{3},{4})", useSNMPv2, "***", snmpUser, "***", "***");
            Stopwatch timeMethod = Stopwatch.StartNew();

            result = MethodResult.OK;
            try
            {
                DEFINES.USE_SNMPv2_BUNKERHILL = useSNMPv2;
                DEFINES.SNMP_COMMUNITY_BUNKERHILL = snmpCommunity;
                DEFINES.SNMP_USER_BUNKERHILL = snmpUser;
                DEFINES.SNMP_AUTHPASSWORD_BUNKERHILL = snmpAuthPassword;
                DEFINES.SNMP_PRIVPASSWORD_BUNKERHILL = snmpPrivPassword;
            }
            catch (Exception exception)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exception.ToString()));
            }

            timeMethod.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetNetworkSecurityParameters finished : result = {0} (time in method: {1})", result, timeMethod.ElapsedMilliseconds);
        }

        /// <summary>
        /// Needs a trusted cookie. The checks run in this order, and only the first one that fails
        /// adds an error: line state Online, connection Reachable, no rollback required, then no
        /// alarm on the node's timestamp property. An empty result means every check passed.
        /// </summary>
        public override void AssuranceNodeChecks(Address nodeAddress, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "AssuranceNodeChecks({0})", nodeAddress.ToString());
            Stopwatch timeMethod = Stopwatch.StartNew();

            result = new MethodResult();
            try
            {
                if (cookie.IsTrusted)
                {
                    INode node = root.GetElement<INode>(nodeAddress, ref result);
                    if (result.Success)
                    {
                        if (node.GetSNMPElement().GetLineState() == LineState.Values.Online)
                        {
                            if (node.GetSNMPElement().GetConnectionState() == ConnectionState.Values.Reachable)
                            {
                                if (node.GetSNMPElement().GetRollbackRequired() == false)
                                {
                                    // The timestamp property name comes from the node. Any alarm
                                    // severity other than None on it is reported as
                                    // nodeNeedsToBeLoaded.
                                    IPropertyEM snmpTimestampProperty = node.GetProperty(node.GetTimestampPropertyName(), ref result) as IPropertyEM;
                                    if (result.Success == true)
                                    {
                                        AlarmState nodeTimestampAlarm = snmpTimestampProperty.GetAlarmState();
                                        if (nodeTimestampAlarm.Severity != AlarmSeverity.None)
                                        {
                                            result.AddErrorCode(
                                                new EMMethodResult(EMErrorCode.nodeNeedsToBeLoaded, nodeAddress.ToString()));
                                        }
                                    }
                                }
                                else
                                {
                                    result.AddErrorCode(new EMMethodResult(EMErrorCode.nodeRollbackRequired, nodeAddress));
                                }
                            }
                            else
                            {
                                result.AddErrorCode(
                                    new EMMethodResult(EMErrorCode.networkElementIsNotReachable, nodeAddress.ToString()));
                            }
                        }
                        else
                        {
                            result.AddErrorCode(
                                new EMMethodResult(EMErrorCode.networkElementIsOffline, nodeAddress.ToString()));
                        }
                    }
                }
                else
                {
                    result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
                }
            }
            catch (Exception exception)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exception.ToString()));
            }

            timeMethod.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "AssuranceNodeChecks finished : result = {0} (time in method: {1})", result, timeMethod.ElapsedMilliseconds);
        }

        /// <summary>
        /// This element manager reports false with an empty result.
        /// </summary>
        public override bool IsOmsProxy(out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "IsOmsProxy()");
            result = new MethodResult();

            return false;
        }

        public override List<Tuple<int, string, AddressType>> GetUnknownDatabaseElements(out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetUnknownDatabaseElements()");
            result = new MethodResult();
            // Returns the UnknownElements field with a fresh, empty result and no filtering.
            return UnknownElements;
        }

        /// <summary>
        /// Before start-up completes, the call only reports elementManagerNotFullyStarted. After
        /// that, the caller's callback channel is pinged back to prove the reverse path works. The
        /// channel is then registered under the given guid with both notification handlers, so it
        /// receives element manager and model-synchronisation notifications. If the callback
        /// throws, the client is not registered and callbackFailed is returned. If the caller has
        /// no callback channel, the ping succeeds without registering anything.
        /// </summary>
        public override void Ping(Guid guid, out MethodResult result)
        {
            result = new MethodResult();
            try
            {
                if (started == false)
                {
                    result.AddErrorCode(new EMMethodResult(EMErrorCode.elementManagerNotFullyStarted));
                }
                else
                {
                    var client = OperationContextWrapper.GetCurrentCallbackChannel<IWCFElementManagerCallback>();
                    if (client != null)
                    {
                        try
                        {
                            client.PingCallback();
                            NotificationHandler<IWCFElementManagerCallback>.AddStaticClient(client, guid);
                            NotificationHandler<IWCFModelSynchronisationCallback>.AddStaticClient(client, guid);
                        }
                        catch (Exception e)
                        {
                            Logging.Write(KnownTracer.WCF, TracingLevel.Warning, "PingCallback failed {0}", e.ToString());
                            result.AddErrorCode(new WCFMethodResult(WCFErrorCode.callbackFailed));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exception.ToString()));
            }
        }

        /// <summary>
        /// The log server, alarm server, user manager and IM are pinged in that order. Errors from
        /// every failed retry are gathered into the one result, so a single call can report several
        /// servers.
        /// </summary>
        public override void CheckWCFConnections(out MethodResult result)
        {
            result = new MethodResult();

            PingServer(logServer, "LogServer", ref result);
            PingServer(alarmServer, "AlarmServer", ref result);
            PingServer(umServer, "UserManager", ref result);
            PingServer(inventoryManager, "IM", ref result);
        }

        /// <summary>
        /// On a failed ping the log text says whether the callback failed or the outbound call
        /// failed, and the ping is retried once. A successful retry is only logged, but the WCF
        /// communication alarm is raised whenever the first attempt failed. Example: the first ping
        /// fails, the retry succeeds, the alarm is raised and no error is added to result.
        /// </summary>
        private void PingServer(IWCFPingable server, string serverName, ref MethodResult result)
        {
            MethodResult pingResult;
            server.Ping(guid, out pingResult);
            if (pingResult.Success == false)
            {
                if (pingResult.Contains(ErrorCode.ErrorDomain.Wcf, (int)WCFErrorCode.callbackFailed))
                {
                    Logging.Write(KnownTracer.WCF, TracingLevel.Warning, "Callback {0} => EM failed", serverName);
                }
                else
                {
                    Logging.Write(KnownTracer.WCF, TracingLevel.Warning, "Communication EM => {0} failed", serverName);
                }

                // try reach server again
                pingResult.Clear();
                server.Ping(guid, out pingResult);
                if (pingResult.Success == true)
                {
                    Logging.Write(KnownTracer.WCF, TracingLevel.Warning, "Restored communication EM => {0}", serverName);
                }
                else
                {
                    result.AddErrorCode(pingResult.ErrorCodes);
                }

                wcfCommunicationAlarmState.Raise();
            }
            else
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "Communication EM => {0} OK", serverName);
            }
        }

        /// <summary>
        /// Dispose is called outside any try/catch, so an exception from it leaves Stop without the
        /// closing log line.
        /// </summary>
        public override void Stop(out MethodResult result)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Disposing");
            result = MethodResult.OK;

            Dispose();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Disposed");
        }

        public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            result.AddErrorCode(new EMMethodResult(EMErrorCode.invalidElement, "This method has not been implemented yet."));
        }

        /// <summary>
        /// A new ConfigDbAccess is created for each call. The setting is looked up by this
        /// component's Id and key, and the null-conditional returns null when no setting record
        /// comes back.
        /// </summary>
        public override string GetComponentSetting(string settingKey, out MethodResult result)
        {
            ConfigDbAccess database = new ConfigDbAccess();
            result = MethodResult.OK;

            string res = database.GetBelrobexComponentSetting(-1, Id, settingKey, ref result)?.Comp_Setting_Value;
            return res;
        }

        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = new MethodResult();
            // not used at the moment
        }



        /// <summary>
        /// The parameter named tracer hides the field, so the field is reached through this.tracer.
        /// An exception is not rethrown; its text is returned as the trace message instead.
        /// </summary>
        public override string Trace(string tracer, string parameters)
        {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Trace({0}, {1})", tracer, parameters);

            Stopwatch timeMethod = Stopwatch.StartNew();
            string mesaage = "";
            try
            {
                mesaage = this.tracer.Trace(this, tracer, parameters);
            }
            catch (Exception exception)
            {
                mesaage = exception.ToString();
            }
            timeMethod.Stop();
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Trace() -> {0}. Time = {1}", mesaage, timeMethod.ElapsedMilliseconds);
            return mesaage;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Needs a trusted cookie and an element whose SNMP line state is Online. The element's
        /// SNMP manager is locked, so loads and commits sharing that manager run one at a time.
        /// Rollback is checked after the lock is taken, and the element is passed as its own
        /// initiator. The phase chooses between load and commit behaviour.
        /// </summary>
        private void LoadOrCommitNetworkElement(Address address, LoadPhase phase, Cookie cookie, out MethodResult result)
        {
            result = new MethodResult();
            try
            {
                if (cookie.IsTrusted)
                {
                    IElement element = GetElement(address, ref result);
                    if (result.Success)
                    {
                        if (element.GetSNMPElement().GetLineState() == LineState.Values.Online)
                        {
                            lock (element.GetSNMPElement().GetSnmpManager())
                            {
                                if (element.GetSNMPElement().GetRollbackRequired() == false)
                                {
                                    element.Load(phase, LoadAllPropertiesToNetwork, ref result, element);
                                }
                                else
                                {
                                    result.AddErrorCode(new EMMethodResult(EMErrorCode.nodeRollbackRequired, element.GetElementAddress().ToString()));
                                }
                            }
                        }
                        else
                        {
                            result.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsOffline, element.GetElementAddress().ToString()));
                        }
                    }
                }
                else
                {
                    result.AddErrorCode(new EMMethodResult(EMErrorCode.insufficientRights));
                }
            }
            catch (Exception exception)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, exception.ToString()));
            }
        }

        /// <summary>
        /// Thin typed lookup into the element tree under root, with errors reported through result.
        /// </summary>
        private T GetElement<T>(Address address, ref MethodResult result) where T : class, IElement
        {
            return root.GetElement<T>(address, ref result);
        }

        private IElement GetElement(Address address, ref MethodResult result)
        {
            return root.GetElement<IElement>(address, ref result);
        }

        /// <summary>
        /// A null address or one that is not a node address is rejected with illegalAddress,
        /// without any tree lookup.
        /// </summary>
        private INode GetNode(Address address, ref MethodResult result)
        {
            if (address != null && address.AddressType == AddressType.NodeAddress)
            {
                return root.GetElement<INode>(address, ref result);
            }
            result.AddErrorCode(new EMMethodResult(EMErrorCode.illegalAddress));
            return null;
        }

        /// <summary>
        /// An empty or null tableName picks a scalar property of the element, otherwise a row
        /// property of the named table, creating the row when createRowIfNotExists is set. Null is
        /// returned on a lookup failure or when the property is not an IPropertyEM.
        /// </summary>
        private IPropertyEM GetProperty(Address address, string tableName, string rowIndex, string name, bool createRowIfNotExists, ref MethodResult result)
        {
            IElement element = GetElement(address, ref result);
            if (result.Success)
            {
                if (String.IsNullOrEmpty(tableName))
                {
                    return element.GetProperty(name, ref result) as IPropertyEM;
                }
                else
                {
                    PropertyTable table = element.GetPropertyTable(tableName, ref result);
                    if (result.Success)
                    {
                        return table.GetProperty(rowIndex, name, createRowIfNotExists, ref result) as IPropertyEM;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// An empty propertyIds list reads every scalar property of the element at address;
        /// otherwise each identified property is read. A property that reads with errors still has
        /// its data added, but somePropertyValuesNotValid is then added to result.
        /// </summary>
        private List<PropertyData> InternalGetPropertyValues(Address address, List<PropertyIdentifier> propertyIds, Selection select, Cookie cookie, ref MethodResult result)
        {
            List<PropertyData> res = new List<PropertyData>();
            MethodResult tmpResult = new MethodResult();
            bool valuesAreValid = true;

            if (propertyIds.Count == 0)
            {
                // request all properties on a (SNMP) element

                tmpResult.Clear();
                IElement element = GetElement(address, ref tmpResult);
                if (tmpResult.Success)
                {
                    foreach (IPropertyEM property in element.Properties)
                    {
                        try
                        {
                            tmpResult.Clear();
                            PropertyData propertyData = property.GetPropertyData(select, ref tmpResult);
                            // Only in test mode, and only for forced reads while the debug node
                            // state is not Offline, a not-reachable error is treated as a
                            // successful read.
                            if (ForTestingOnly.IsEnabled == true)
                            {
                                if (select == Selection.ForcedRead &&
                                    tmpResult.Contains(ErrorCode.ErrorDomain.ElementManager, ((int)EMErrorCode.networkElementIsNotReachable)) == true &&
                                    ForTestingOnly.DebugNodeState != ForTestingOnly.NodesState.Offline)
                                {
                                    // clear node connection alarm for some modules as it's already tested with system integration test
                                    tmpResult.Clear();
                                }
                            }
                            if (tmpResult.Success)
                            {
                                res.Add(propertyData);
                            }
                            else
                            {
                                res.Add(propertyData);
                                valuesAreValid = false;
                                // An SNMP manager lock timeout stops the loop, so the remaining
                                // properties are left out of the returned list.
                                if (tmpResult.Contains(ErrorCode.ErrorDomain.InventoryManagement, ((int)IMErrorCode.snmpManagerLockTimeout)))
                                {
                                    break;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A property that throws is logged and left out of the list, and the
                            // loop goes on with the next one.
                            Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, "InternalGetPropertyValues exception : {0} ", e.ToString());
                        }
                    }
                }
            }
            else
            {
                foreach (PropertyIdentifier identifier in propertyIds)
                {
                    tmpResult.Clear();
                    // Passing true for createRowIfNotExists means a missing table row is created
                    // rather than reported.
                    IPropertyEM property = GetProperty(address, identifier.TableName, identifier.RowIndex, identifier.PropertyName, true, ref tmpResult);
                    if (tmpResult.Success)
                    {
                        tmpResult.Clear();
                        PropertyData propertyData = property.GetPropertyData(select, ref tmpResult);
                        if (ForTestingOnly.IsEnabled == true)
                        {
                            if (select == Selection.ForcedRead &&
                                        tmpResult.Contains(ErrorCode.ErrorDomain.ElementManager, ((int)EMErrorCode.networkElementIsNotReachable)) == true &&
                                        ForTestingOnly.DebugNodeState != ForTestingOnly.NodesState.Offline)
                            {
                                // clear node connection alarm for some modules as it's already tested with system integration test
                                tmpResult.Clear();
                            }
                        }
                        if (tmpResult.Success)
                        {
                            res.Add(propertyData);
                        }
                        else
                        {
                            res.Add(propertyData);
                            valuesAreValid = false;
                        }
                    }
                    else
                    {
                        // A property that cannot be found aborts the whole request. The caller's
                        // result is replaced by this lookup's errors, and the values read so far
                        // are dropped.
                        result = tmpResult;
                        return null;
                    }
                }
            }
            if (valuesAreValid == false)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.somePropertyValuesNotValid));
            }

            return res;
        }

        #endregion

        /// <summary>
        /// With the all-nodes address, the subscription is changed on root and on its state-change
        /// notification handler. Unless the profile is NoNotification, it is then also changed on
        /// each node, and the loop stops at the first node that fails. Any other address changes
        /// only the resolved element, which passes applyToChildren down itself.
        /// </summary>
        private void ChangeSubscription(Address address, NotificationProfile profile, bool applyToChildren, SubscriptionType type, ref MethodResult result)
        {
            if (address.AddressType == AddressType.AllNodesAddress)
            {
                // this case Root, need to change sub for PropertyHandlers on every node
                root.ChangeSubscription(profile, type, ref result);

                root.NotificationHandlerStateChanges.ChangeSubscription(profile, type);

                if (result.Success && profile != NotificationProfile.NoNotification)
                {
                    IEnumerable<KeyValuePair<int, INetworkElement>> nodes = root.GetChildren(ref result);
                    if (result.Success)
                    {
                        foreach (KeyValuePair<int, INetworkElement> node in nodes)
                        {
                            (node.Value as INode).ChangeSubscriptionEM(profile, applyToChildren, type, ref result);
                            if (!result.Success)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                IElement element = GetElement(address, ref result);
                if (result.Success)
                {
                    element.ChangeSubscriptionEM(profile, applyToChildren, type, ref result);
                }
            }
        }
        /// <summary>
        /// With the all-nodes address, this per-property variant changes only each node's
        /// subscription, stopping at the first failure. Root, its state-change handler and the
        /// NoNotification case get no special handling.
        /// </summary>
        private void ChangeSubscription(Address address, List<PropertyIdentifier> properties, NotificationProfile profile, bool applyToChildren, SubscriptionType type, ref MethodResult result)
        {
            if (address.AddressType == AddressType.AllNodesAddress)
            {
                // this case Root, need to change sub for PropertyHandlers on every node
                IEnumerable<KeyValuePair<int, INetworkElement>> nodes = root.GetChildren(ref result);
                if (result.Success)
                {
                    foreach (KeyValuePair<int, INetworkElement> node in nodes)
                    {
                        (node.Value as INode).ChangeSubscriptionEM(properties, profile, applyToChildren, type, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                IElement element = GetElement(address, ref result);
                if (result.Success)
                {
                    element.ChangeSubscriptionEM(properties, profile, applyToChildren, type, ref result);
                }
            }
        }

    }
}
