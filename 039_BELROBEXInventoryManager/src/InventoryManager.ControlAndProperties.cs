/*
 * Serves the Inventory Manager's remote operations. Pings register a caller's callback channel for
 * notifications, and a connection check pings the alarm server, the user manager and the started
 * element managers. Other operations switch an element manager's endpoint, write property values,
 * read and push SNMP security parameters, handle node front-port IP settings, and load entry
 * points from the configuration database. Most operations follow one pattern: log the call, start
 * a stopwatch, resolve a target through entryPoints or elementManagersById, and turn any exception
 * into an unknownException error code on the MethodResult. Each then logs the result and the
 * elapsed milliseconds. The started flag and pendingElementManagers decide when pings succeed, and
 * Deserialize fills entryPoints and the remote-GUI route and node maps that the other operations
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.SNMP;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Inventory Manager
    /// </summary>
    public partial class InventoryManager : WCFInventoryManagerServer, IInventoryManager
    {
        /// <summary>
        /// Server reply to the ping or callback request.
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="result"></param>
        public override void PingExtended(Guid guid, out MethodResult result)
        {
            // Unlike Ping, this reply also reports not-fully-started while any element manager is
            // still pending, so a caller gets success only once startup finished and
            // pendingElementManagers is empty.
            result = MethodResult.OK;
            try
            {
                if (started)
                {
                    if (pendingElementManagers.Count > 0)
                    {
                        result.AddErrorCode(new IMMethodResult(IMErrorCode.inventoryManagerNotFullyStarted));
                    }
                    else
                    {
                        // Callback channel of the current WCF call; when it is null the ping still
                        // succeeds but no client is registered for notifications.
                        IWCFInventoryManagerCallback ce = OperationContextWrapper.GetCurrentCallbackChannel<IWCFInventoryManagerCallback>();
                        if (ce != null)
                        {
                            try
                            {
                                // The callback is exercised before registration, so a client whose
                                // callback throws is never added to the notification handlers and
                                // receives callbackFailed instead.
                                ce.PingCallback();

                                // The same channel is registered under both callback contracts
                                // with the caller's guid, so one client receives both inventory
                                // and model synchronisation notifications.
                                NotificationHandler<IWCFInventoryManagerCallback>.AddStaticClient(ce, guid);
                                NotificationHandler<IWCFModelSynchronisationCallback>.AddStaticClient(ce, guid);
                            }
                            catch (Exception ex)
                            {
                                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "PingCallback failed {0}", ex.ToString());
                                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.callbackFailed));
                            }
                        }
                    }
                }
                else
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.inventoryManagerNotFullyStarted));
                }
            }
            catch (Exception ex)
            {
                // Anything thrown outside the callback block, for example by the channel lookup,
                // is returned as unknownException with the exception text.
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
        }

        /// <summary>
        /// Server logic for ping.
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="result"></param>
        public override void Ping(Guid guid, out MethodResult result)
        {
            // Same flow as PingExtended, except that pending element managers do not block
            // success; only the started flag is checked.
            result = new MethodResult();
            try
            {
                if (!started)
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.inventoryManagerNotFullyStarted));
                }
                else
                {                    
                    IWCFInventoryManagerCallback ce = OperationContextWrapper.GetCurrentCallbackChannel<IWCFInventoryManagerCallback>();
                    if (ce != null)
                    {
                        try
                        {
                            // Registration happens only after the callback round trip succeeded,
                            // as in PingExtended.
                            ce.PingCallback();
                            NotificationHandler<IWCFInventoryManagerCallback>.AddStaticClient(ce, guid);
                            NotificationHandler<IWCFModelSynchronisationCallback>.AddStaticClient(ce, guid);
                        }
                        catch (Exception ex)
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "PingCallback failed {0}", ex.ToString());
                            result.AddErrorCode(new WCFMethodResult(WCFErrorCode.callbackFailed));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
        }

        /// <summary>
        /// First method of stopping.
        /// </summary>
        /// <param name="result"></param>
        public override void Stop(out MethodResult result)
        {
            // Dispose is called directly with no try/catch, so an exception thrown during disposal
            // reaches the caller and the second log line is not written.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Disposing");
            result = MethodResult.OK;
            Dispose();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Disposed");
        }

        public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, "This method has not been implemented yet."));
        }

        public override string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, "This method has not been implemented yet."));
            return string.Empty;
        }

        /// <summary>
        /// Changes the endpoint address to a ElementManager. Used for switching a ElementManager to its backup server.
        /// </summary>
        /// <param name="componentId">Id of the EM</param>
        /// <param name="ipAddress">IP-address where to connect to.</param>
        /// <param name="port">Port where to connect to.</param>
        /// <param name="result">MethodResult with the result of the action.</param>
        public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "SwitchServer({0}, {1}, {2})", componentId, ipAddress, port);
            Stopwatch w = Stopwatch.StartNew();
            result = new MethodResult();
            try
            {
                // Only element managers registered in elementManagersById can be switched. The
                // entry is cast with as to WCFElementManagerClient, and ChangeEndpointAddress adds
                // its own errors to result by ref. An entry of another type gives null and ends in
                // the catch as unknownException.
                if (elementManagersById.ContainsKey(componentId))
                {
                    (elementManagersById[componentId] as WCFElementManagerClient).ChangeEndpointAddress(ipAddress, port, ref result);
                }
                else
                {
                    result.AddErrorCode(new IMMethodResult(IMErrorCode.elementManagerNotFound, componentId));
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            w.Stop();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "SwitchServer finished : result = {0} (time in method: {1})", result, w.ElapsedMilliseconds);
        }

        /// <summary>
        /// Used by the GUI to check if all WCF-connections are still alive.
        /// </summary>
        /// <param name="result"></param>
        public override void CheckWCFConnections(out MethodResult result)
        {
            // Errors from every server checked below accumulate in this one result, so the caller
            // sees all failed connections together rather than only the first.
            result = new MethodResult();
            PingServer(AlarmServer, "AlarmServer", ref result);
            PingServer(umServer, "UserManager", ref result);

            // Element managers still listed as pending are skipped, so only managers that finished
            // starting are pinged; each is named "EM" plus its id in the logs.
            foreach (int i in elementManagersById.Keys)
            {
                if (!pendingElementManagers.Contains(elementManagersById[i]))
                {
                    PingServer(elementManagersById[i], "EM " + i, ref result);
                }
            }
        }

        /// <summary>
        /// Pings once and, on failure, logs whether the callback direction or the outgoing call
        /// failed, then retries once. Only a failed retry adds error codes to the caller's result,
        /// but the WCF communication alarm is raised after any first failure. Example: a first ping
        /// returning callbackFailed and a second succeeding logs both warnings, raises the alarm
        /// and leaves result unchanged.
        /// </summary>
        private void PingServer(IWCFPingable server, string serverName, ref MethodResult result)
        {
            MethodResult methodResult;
            server.Ping(guid, out methodResult);
            if (!methodResult.Success)
            {
                // callbackFailed means the server was reached but its call back to this manager
                // failed; any other error is logged as a failure of the outgoing direction.
                if (methodResult.Contains(ErrorCode.ErrorDomain.Wcf, (int)WCFErrorCode.callbackFailed))
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "Callback {0} => IM failed", serverName);
                }
                else
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "Communication IM => {0} failed", serverName);
                }

                methodResult.Clear();
                server.Ping(guid, out methodResult);
                if (methodResult.Success)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "Restored communication IM => {0}", serverName);
                }
                else
                {
                    result.AddErrorCode(methodResult.ErrorCodes);
                }

                // Raised whether or not the retry restored communication, so a transient failure
                // is still recorded as an alarm.
                wcfCommunicationAlarmState.Raise();
                return;
            }
            // Reached only when the first ping succeeded, so no alarm is raised and result is not
            // touched.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "Communication IM => {0} OK", serverName);
        }
    
        /// <summary>
        /// Used for testing (by Remote Gui).
        /// </summary>
        /// <param name="tracer">Type of tracer.</param>
        /// <param name="parameters">Parameters of the tracer.</param>
        /// <returns>Name of the tracer on failure or the output the tracer generated on success.</returns>
        public override string Trace(string tracer, string parameters)
        {
            // The parameter named tracer hides the field, so the call below uses this.tracer and
            // passes this manager as the traced object.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Trace({0}, {1})", tracer, parameters);
            Stopwatch w = Stopwatch.StartNew();
            string trace = "";
            try
            {
                trace = this.tracer.Trace(this, tracer, parameters);            
            }
            catch (Exception e)
            {
                // A failing tracer does not throw to the caller; the exception text is returned as
                // the trace output instead.
                trace = e.ToString();
            }
            w.Stop();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Trace() -> {0}. Time = {1}", trace, w.ElapsedMilliseconds);
            return trace;
        }

        #region Force a SetMethod on a property

        /// <summary>
        /// Executes Set methods on properties
        /// </summary>
        /// <param name="address">the Network Element </param>
        /// <param name="data">The list of PropertyData and SetTo</param>
        /// <param name="cookie">cookie</param>
        /// <param name="result">Methodresult</param>
        public override void SetPropertyValues(Address address, Dictionary<BELROBEX.Common.PropertyData, SetTo> data, Cookie cookie, out List<MethodResult> result)
        {
            // The target element is resolved first. A named network address is looked up directly
            // in entryPoints by name, and any other address is offered to each entry point until
            // one finds it. The property writes then go to that element.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "SetPropertyValues({0},#{1})", address.ToString(), data.Count);
            Stopwatch w = Stopwatch.StartNew();
            MethodResult tempResult = new MethodResult();
            result = new List<MethodResult>();
            INetworkElement n = null;
            try
            {
                if (address.AddressType == AddressType.NetworkAddress && !string.IsNullOrEmpty(address.Name))
                {
                    // The dictionary indexer throws when no entry point has this name, which lands
                    // in the catch and fills result with unknownException entries.
                    n = entryPoints[address.Name];
                }
                else
                {
                    foreach (EntryPoint ep in entryPoints.Values)
                    {
                        // Cleared on every try, so after the loop tempResult holds only the
                        // outcome of the last entry point asked; with no entry points it stays a
                        // fresh MethodResult.
                        tempResult.Clear();
                        n = ep.GetElement<NetworkElement>(address, ref tempResult);
                        if (tempResult.Success)
                        {
                            break;
                        }
                    }
                }
                if (tempResult.Success)
                {
                    // Each property is first checked with GetProperty. A property the element does
                    // not have adds no entry, so the list holds one result per property found and
                    // set, in key order.
                    foreach (PropertyData pd in data.Keys)
                    {
                        // A new MethodResult per property, so each list entry is a separate object
                        // and errors of one write do not carry into the next.
                        tempResult = new MethodResult();
                        n.GetProperty(pd.PropertyName, ref tempResult);
                        if (tempResult.Success)
                        {
                            n.SetPropertyValue(pd, data[pd], ref tempResult);
                            result.Add(tempResult);
                        }
                    }
                }
                else
                {
                    //return the MethodResult from the last try (if EP is not found)
                    for (int i = 0; i < data.Count + 1; i++)
                    {
                        result.Add(tempResult);
                    }
                }

            }
            catch (Exception ex)
            {
                // On an exception every added entry is its own MethodResult carrying the same
                // exception text.
                for (int i = 0; i < data.Count + 1; i++)
                {
                    MethodResult res = new MethodResult();
                    res.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
                    result.Add(res);
                }
            }
            w.Stop();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "SetPropertyValues finished : result = {0} (time in method: {1})", result.ToCommaSeparatedString(), w.ElapsedMilliseconds);

        }
        #endregion

        public void RegisterNodeIpTranslation(string nodeIp, Address nodeAddr, INodeMeasuredModel node)
        {
            // The node's own IP is put first and Distinct keeps the first occurrence of each
            // value, so ipAddresses[0] is always nodeIp. Example: nodeIp a with other IPs b and a
            // gives the list a, b.
            List<string> ipAddresses = new[] { nodeIp }.Concat(node.GetOtherIps()).Distinct().ToList();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "ip-address change, {0} : {1} ({2})", ipAddresses[0], nodeAddr, ipAddresses.Skip(1).ToCommaSeparatedString());

            // The notification server and the IP address notification handler receive the same
            // list, keeping trap source translation and IP change notifications in step.
            notificationServer.UpdateNodeIpTranslation(nodeAddr, ipAddresses);
            this.NotificationHandlerIpAddresses.IpAddressChange(ipAddresses[0], nodeAddr, ipAddresses);
        }

        public void RegisterNodeTraps(INodeMeasuredModel node)
        {
            notificationServer.RegisterTrapProperties(node);
        }

        public void SetNetworkSecurityParameters(bool useSNMPv2, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword)
        {
            // Pushes the parameters to every element manager using TrustedCookie. Each call's
            // result is local to the loop and is not returned, so one manager's failure does not
            // stop the others.
            foreach (var element in elementManagersById.Values)
            {
                MethodResult result;
                element.SetNetworkSecurityParameters(useSNMPv2, snmpCommunity, snmpUser, snmpAuthPassword, snmpPrivPassword, TrustedCookie, out result);
            }
        }


        #region Get network security

        public override void GetNetworkSecurityParameters(out bool useSNMPv2, out string snmpCommunity, out string snmpUser, out string snmpAuthPassword, out string snmpPrivPassword, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "GetNetworkSecurityParameters()");
            Stopwatch w = Stopwatch.StartNew();
            result = new MethodResult();
            // Outputs start with the DEFINES defaults so they have values when no entry point
            // qualifies or an exception occurs. An exception part way through can leave some
            // outputs from the entry point and the rest at defaults.
            useSNMPv2 = DEFINES.USE_SNMPv2_BUNKERHILL;
            snmpCommunity = DEFINES.SNMP_COMMUNITY_BUNKERHILL;
            snmpUser = DEFINES.SNMP_USER_BUNKERHILL;
            snmpAuthPassword = DEFINES.SNMP_AUTHPASSWORD_BUNKERHILL;
            snmpPrivPassword = DEFINES.SNMP_PRIVPASSWORD_BUNKERHILL;
            try
            {
                foreach (EntryPoint ep in entryPoints.Values)
                {
                    // The first entry point, in dictionary order, whose poll state is not Standby
                    // supplies all values; the break stops at that one.
                    if (ep.MyPollState != PollState.Values.Standby)
                    {
                        useSNMPv2 = ep.GetPropertyValue<UseSNMPv2Network, bool>(Selection.Configured);
                        snmpCommunity = ep.GetPropertyValue<SNMPCommunityNetwork, string>(Selection.Configured);
                        snmpUser = ep.GetPropertyValue<SNMPUserNetwork, string>(Selection.Configured);
                        // The passwords come from the entry point's own getters, while the other
                        // three values are read as configured property values.
                        snmpAuthPassword = ep.GetAuthPassword();
                        snmpPrivPassword = ep.GetPrivPassword();

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            w.Stop();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "GetNetworkSecurityParameters finished : result = {0} (time in method: {1})", result, w.ElapsedMilliseconds);
        }

        #endregion
        /// <summary>
        /// Reads property data from one element. An empty propertyIds means all of the element's
        /// properties. Any identifier the element lacks aborts the call with null, and result is
        /// replaced by the lookup error.
        /// </summary>
        private List<PropertyData> InternalGetPropertyValues(INetworkElement element, List<PropertyIdentifier> propertyIds, Selection select, ref MethodResult result)
        {
            List<PropertyData> list = new List<PropertyData>();
            MethodResult internalResult = new MethodResult();

            bool methodResultOk = true;

            List<IProperty> propertyList = new List<IProperty>();
            if (propertyIds.Count == 0)
            {
                propertyList = element.Properties;
            }
            else
            {
                foreach (PropertyIdentifier pi in propertyIds)
                {
                    internalResult.Clear();
                    IProperty p = element.GetProperty(pi, ref internalResult);
                    if (internalResult.Success)
                    {
                        propertyList.Add(p);
                    }
                    else
                    {
                        // result is replaced rather than appended to, so errors the caller
                        // collected earlier are lost on this path.
                        result = internalResult;
                        return null;
                    }
                }

            }
            
            foreach (IProperty p in propertyList)
            {
                internalResult.Clear();
                PropertyData pd = p.GetPropertyData(select, ref internalResult);                
                if (!internalResult.Success)
                {
                    // illegalSetOnProperty aborts the whole read with null. Any other failure only
                    // marks the overall result, and that property's data is still handled below.
                    if (internalResult.Contains(ErrorCode.ErrorDomain.Common, (int)CommonErrorCode.illegalSetOnProperty))
                    {
                        result = internalResult;
                        return null;
                    }
                    methodResultOk = false;
                }
                // Properties flagged GetValueViaNotifyPropertyChanged are left out of the returned
                // list and deliver their value by notification. Example: three requested
                // properties with one flagged give a list of two plus one notification.
                if (p.GetValueViaNotifyPropertyChanged)
                {
                    p.NotifyPropertyChanged(select);
                }
                else
                {
                    list.Add(pd);
                }
            }

            if (!methodResultOk)
            {
                // One summary error code is added no matter how many properties failed; the list
                // is still returned.
                result.AddErrorCode(new IMMethodResult(IMErrorCode.somePropertyValuesNotValid));
            }

            return list;
        }

        /// <summary>
        /// Asks each entry point in turn and returns the first element found, cast with as to
        /// NetworkElementIM. A found element of another type gives null without an error code.
        /// Lookup errors stay in internalResult, and only elementNotFound is added to the caller's
        /// result when no entry point knows the address.
        /// </summary>
        private INetworkElementIM GetMeasuredElement(Address address, ref MethodResult result)
        {
            MethodResult internalResult = new MethodResult();
            foreach (EntryPoint ep in entryPoints.Values)
            {
                internalResult.Clear();
                NetworkElement n = ep.GetElement<NetworkElement>(address, ref internalResult);
                if (internalResult.Success)
                {
                    return n as NetworkElementIM;
                }
            }
            result.AddErrorCode(new IMMethodResult(IMErrorCode.elementNotFound, address.ToString()));
            return null;
        }

        private void ChangeSubscription(Address address, NotificationProfile profile, bool applyToChildren, SubscriptionType type, ref MethodResult result)
        {
            // AllNodesAddress applies the change to the link and entry point handler, to every
            // entry point and to each entry point's state-change handler. The IM-level change is
            // skipped for the AllChanges profile, and also once result holds an error. Only a
            // failing IM-level change stops the loop, leaving later entry points unchanged.
            if (address.AddressType == AddressType.AllNodesAddress)
            {
                notificationHandlerLinksAndEntrypoints.ChangeSubscription(profile, type);
                foreach (EntryPoint ep in entryPoints.Values)
                {
                    ep.ChangeSubscription(profile, type, ref result);
                    ep.NotificationHandlerStateChanges.ChangeSubscription(profile, type);
                    if (result.Success && profile != NotificationProfile.AllChanges)
                    {
                        ep.ChangeSubscriptionIM(profile, applyToChildren, type, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                // For a single address a failed lookup leaves elementNotFound in result and
                // changes no subscription.
                INetworkElementIM n = GetMeasuredElement(address, ref result);
                if (result.Success)
                {
                    n.ChangeSubscriptionIM(profile, applyToChildren, type, ref result);
                }
            }
        }

        /// <summary>
        /// Property-specific overload: it only changes IM-level subscriptions, applies them for
        /// every profile, and stops at the first entry point that fails.
        /// </summary>
        private void ChangeSubscription(Address address, List<PropertyIdentifier> properties, NotificationProfile profile, bool applyToChildren, SubscriptionType type, ref MethodResult result)
        {
            if (address.AddressType == AddressType.AllNodesAddress)
            {
                foreach (IEntryPoint entry in entryPoints.Values)
                {
                    ((EntryPoint)entry).ChangeSubscriptionIM(properties, profile, applyToChildren, type, ref result);
                    if (!result.Success)
                    {
                        break;
                    }
                }
            }
            else
            {
                INetworkElementIM n = GetMeasuredElement(address, ref result);
                if (result.Success)
                {
                    n.ChangeSubscriptionIM(properties, profile, applyToChildren, type, ref result);
                }
            }
        }

        /// <summary>
        /// Two results are used: deserializeIMresult holds each step's outcome, and its errors are
        /// copied into result and cleared so the next step starts clean. Loading first reads the
        /// remote-GUI settings, then builds one EntryPoint per child of the root network model.
        /// </summary>
        private void Deserialize(IConfigDbAccess database)
        {
            MethodResult result = new MethodResult();
            MethodResult deserializeIMresult = new MethodResult();
            //Get database settings for logging
            String server = "";
            String dataBase = "";
            // Called before the try, so an exception from the database info lookup is not caught
            // here and reaches the caller.
            database.GetDatabaseinfo(ref server, ref dataBase, ref deserializeIMresult);
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Deserialize() : server={0} database={1}", server, dataBase);
            Stopwatch w = Stopwatch.StartNew();
            try
            {
                foreach (var setting in Database.GetAllComponentSettings(-1, Id, ref result))
                {
                    // Keys are matched with Contains, but Remove strips as many leading characters
                    // as the constant is long before parsing. Example: the constant followed by 12
                    // gives the id 12. A non-numeric remainder throws and ends the whole load in
                    // the catch.
                    if (setting.Comp_Setting_Key.Contains(NodeForRemoteGui))
                    {
                        nodesForRemoteGui.Add(Convert.ToInt32(setting.Comp_Setting_Key.Remove(0, NodeForRemoteGui.Count())), setting.Comp_Setting_Value);
                    }
                    else if (setting.Comp_Setting_Key.Contains(RemovedRouteForRemoteGui))
                    {
                        removedRoutesForRemoteGui.Add(Convert.ToInt32(setting.Comp_Setting_Key.Remove(0, RemovedRouteForRemoteGui.Count())), setting.Comp_Setting_Value);
                    }
                }

                // The root model's direct children become entry points; a missing root or failed
                // read only adds the read errors to result.
                NetworkElement ne = database.GetModelFromNetworkTable(-1, id, ref deserializeIMresult);
                if (deserializeIMresult.Success && ne != null)
                {
                    List<NetworkElement> elementsInList = ne.GetChildren<NetworkElement>(ref deserializeIMresult);
                    if (deserializeIMresult.Success)
                    {
                        foreach (NetworkElement networkElement in elementsInList)
                        {
                            EntryPoint ep = new EntryPoint(new EntryPoint.StartupParameters());
                            if (deserializeIMresult.Success)
                            {
                                ep.DatabaseId = networkElement.DatabaseId;
                                // A failed deserialization is recorded, but the entry point is
                                // still added below, so partially loaded entry points stay in
                                // entryPoints.
                                ep.Deserialize(database, ref deserializeIMresult, networkElement);
                                if (!deserializeIMresult.Success)
                                {
                                    result.AddErrorCode(deserializeIMresult.Errors);
                                    deserializeIMresult.Clear();
                                }
                                // Entry points are keyed by EntryPointName. With a duplicate name
                                // the first one loaded is kept and entryPointAlreadyExists is
                                // reported for the later one.
                                if (!entryPoints.ContainsKey(ep.EntryPointName))
                                {
                                    // Every entry point gets the manager's downloadSettings
                                    // object.
                                    ep.DownloadSettings = downloadSettings;
                                    entryPoints.Add(ep.EntryPointName, ep);
                                }
                                else
                                {
                                    result.AddErrorCode(new IMMethodResult(IMErrorCode.entryPointAlreadyExists, ep.EntryPointName));
                                }
                            }
                            else
                            {
                                result.AddErrorCode(deserializeIMresult.Errors);
                                deserializeIMresult.Clear();
                            }
                        }
                    }
                    else
                    {
                        result.AddErrorCode(deserializeIMresult.Errors);
                        deserializeIMresult.Clear();
                    }

                }
                else
                {
                    result.AddErrorCode(deserializeIMresult.Errors);
                    deserializeIMresult.Clear();
                }
            }
            catch (Exception e)
            {
                // Any exception becomes a single deserializeFailed code, with details only in the
                // log. Entry points and settings added before the exception remain.
                result.AddErrorCode(new IMMethodResult(IMErrorCode.deserializeFailed));
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Warning, "Exception while deserializing IM from database: {0}", e.ToString());
            }
            w.Stop();
            // The accumulated result is only logged; it is neither returned nor thrown, so callers
            // cannot see load errors except in the log.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "Deserialize finished : result = {0} (time in method: {1})", result, w.ElapsedMilliseconds);
        }

        // CSM Memory Card SNMP
        public override bool MemoryCardPresentOnCsm(Address address, Cookie cookie, out MethodResult result)
        {
            // Returns false when the address is not found or is not a CSMMeasuredModel. Only a
            // failed lookup adds elementNotFound; an element of another type adds no error.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "MemoryCardPresentOnCsm() : address={0}", address);
            Stopwatch w = Stopwatch.StartNew();
            result = MethodResult.OK;

            bool ret = false;
            try
            {
                CSMMeasuredModel csm = GetMeasuredElement(address, ref result) as CSMMeasuredModel;
                if (csm != null)
                {
                    bool thisCardIsActiveCsm = csm.ThisCardIsActive();
                    PropertyIM<Int32> status = csm.CsmMemoryCardStatusProperty;
                    if (status != null)
                    {
                        // The status property is pointed at the active or standby SNMP source
                        // according to whether this card is active, before the measured value is
                        // read.
                        status.SwitchActiveAndStandbySnmp(thisCardIsActiveCsm);
                        var data = status.GetValue(Selection.Measured);
                        // True only when the measured value equals 1; a null value compares as
                        // false.
                        ret = (((int?)data.Value) == 1);
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            w.Stop();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "MemoryCardPresentOnCsm finished : result = {0} (time in method: {1})", result, w.ElapsedMilliseconds);
            return ret;
        }


        /// <summary>
        /// Addresses that are not found or are not NodeMeasuredModel are left out of the
        /// dictionary, and each lookup miss adds elementNotFound to the shared result. A duplicate
        /// input address makes Add throw, ending in unknownException with the entries added so far
        /// kept.
        /// </summary>
        public override Dictionary<Address, string> GetIpAddressForNodes(List<Address> addresses, Cookie cookie, out MethodResult result)
        {
            StringBuilder addrsStr = new StringBuilder();
            foreach (Address addr in addresses)
            {
                addrsStr.Append(addr).Append(",");
            }

            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "GetIpAddressForNodes() : addresses={0}", addrsStr.ToString());
            Stopwatch w = Stopwatch.StartNew();
            result = MethodResult.OK;
            //Node IPAddress | GetIpAddressForNode
            var res = new Dictionary<Address, string>();
            try
            {
                foreach (var addr in addresses)
                {
                    NodeMeasuredModel node = GetMeasuredElement(addr, ref result) as NodeMeasuredModel;
                    if (node != null)
                    {
                        res.Add(addr, node.IpAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            w.Stop();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "GetIpAddressForNode finished : result = {0} (time in method: {1})", result, w.ElapsedMilliseconds);
            return res;
        }

        #region FPC-4333, MG-1033, MG-1032, MG-791

        public override void ClearNodeFrontPortIpAddressSettings(string ipAddress, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "ClearNodeFrontPortIpAddressSettings({0})", ipAddress);
            Stopwatch w = Stopwatch.StartNew();
            result = MethodResult.OK;
            try
            {
                // The helper runs only when the node was found; otherwise result already holds the
                // lookup error.
                var node = GetNodeByIpAddress(ipAddress, ref result);
                if (result.Success)
                    FrontPortIpSettingHelper.ClearCurrentSettings(node, ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            w.Stop();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "ClearNodeFrontPortIpAddressSettings finished : result = {0} (time in method: {1})", result, w.ElapsedMilliseconds);

        }

        /// <summary>
        /// Returns noEntrypointConfigured when there are no entry points. Otherwise it searches the
        /// node models under every entry point and returns the first whose IpAddress equals
        /// ipAddress by string Equals. Only IpAddress is compared, not a node's other IPs.
        /// </summary>
        private INodeMeasuredModel GetNodeByIpAddress(string ipAddress, ref MethodResult result)
        {
            if (!entryPoints.Any())
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.noEntrypointConfigured, ipAddress));
                return null;
            }
            var node = entryPoints.SelectMany(e => e.Value.GetAllChildrenOfType<INodeMeasuredModel>(false)).FirstOrDefault(n => n.IpAddress.Equals(ipAddress));
            // A miss adds elementNotFoundByIpAddress and returns null, so callers test
            // result.Success before using the node.
            if (node == null)
                result.AddErrorCode(new IMMethodResult(IMErrorCode.elementNotFoundByIpAddress, ipAddress));

            return node;
        }

        public override PortIpSettings PingNodeFrontPortIpAddressSettings(string ipAddress, Cookie cookie, out MethodResult result)
        {
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "PingNodeFrontPortIpAddressSettings({0})", ipAddress);
            Stopwatch w = Stopwatch.StartNew();
            result = MethodResult.OK;
            // Stays null when the node lookup fails or an exception occurs, so callers must check
            // result before using the settings.
            PortIpSettings ret = null;
            try
            {
                var node = GetNodeByIpAddress(ipAddress, ref result);
                if (result.Success)
                    ret = FrontPortIpSettingHelper.RetrieveCurrentSettings(node, ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            w.Stop();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "PingNodeFrontPortIpAddressSettings finished : result = {0} (time in method: {1})", result, w.ElapsedMilliseconds);
            return ret;
        }

        public override void SetNodeFrontPortIpAddressSettings(string ipAddress, PortIpSettings newSettings, Cookie cookie, out MethodResult result)
        {
            // newSettings is read for logging before the try, so a null newSettings throws to the
            // caller instead of becoming an error code.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "SetNodeFrontPortIpAddressSettings({0}, {1}, {2}, {3}, {4}, {5}, {6})", 
                ipAddress, newSettings.FrontPortIpAddress, newSettings.FrontPortNetworkMask, newSettings.GatewayIpAddress,
                newSettings.RedFrontPortIpAddress, newSettings.RedFrontPortNetworkMask, newSettings.RedGatewayIpAddress);
            Stopwatch w = Stopwatch.StartNew();
            result = MethodResult.OK;
            try
            {
                var node = GetNodeByIpAddress(ipAddress, ref result);
                // The new settings are applied only when the node was found by its IP address.
                if (result.Success)
                    FrontPortIpSettingHelper.ConfigureNewSettings(node, newSettings, ref result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
            }
            w.Stop();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "SetNodeFrontPortIpAddressSettings finished : result = {0} (time in method: {1})", result, w.ElapsedMilliseconds);
        }
        #endregion
    }

}
