/*
 * Looks up configured and measured GUI elements by address and runs the background loops that
 * drain the model's event queues. ModelGetConfiguredElement and ModelGetMeasuredElement branch on
 * the address type, and each kind of address is looked up in its own store. Their polling variants
 * retry them every 50 ms until an element appears or a time limit passes. StartEventTimers reads
 * one delay per queue from the app config and starts one task per queue through StartCallbackTask.
 * Each task repeatedly calls a CheckForAndHandleEvents method, which reads its queue until it is
 * empty and routes each event to a model handler. All nine loops share the cts token, so
 * StopTimers ends them together.
 */
namespace BELROBEX.GUIModel
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using BELROBEX.Common;
    using BELROBEX.Common.Util;
    using BELROBEX.GuiRD;

    public partial class Model : IModel
    {
        #region Model Element methods

        /// <summary>
        /// Returns all configured information for an specified adress of an element.
        /// </summary>
        /// <param name="elementaddress"></param>
        /// <returns>The element for the given address (or null) of type T.</returns>
        public T ModelGetConfiguredElementWithPolling<T>(Address elementaddress, TimeSpan? maxPollTime = null) where T : class, IElement
        {
            // A null limit is replaced by DefaultMaxPollTime here, so the .Value read in the loop
            // condition never meets a null.
            maxPollTime = maxPollTime ?? DefaultMaxPollTime;

            // Held as IElement rather than T, so the loop stops at the first element of any type.
            // A found element that is not a T becomes null in the final cast instead of being
            // polled again. The measured variant below polls for T itself.
            IElement returnElement = null;

            var sw = new Stopwatch();
            sw.Start();

            // The time check comes before each attempt. With a 1 s limit there are roughly 20
            // attempts 50 ms apart, plus lookup time. A negative limit makes no attempt at all and
            // returns null.
            while (sw.Elapsed <= maxPollTime.Value)
            {
                returnElement = this.ModelGetConfiguredElement<IElement>(elementaddress);
                if (returnElement != null)
                {
                    break;
                }
                
                // Thread.Sleep blocks the calling thread, so this call can hold its caller for the
                // whole limit plus one lookup.
                Thread.Sleep(50);
            }
            
            sw.Stop();

            return returnElement as T;
        }

        /// <summary>
        /// Returns all configured information for an specified adress of an element.
        /// </summary>
        /// <param name="elementaddress"></param>
        /// <returns>The element for the given address (or null) of type T.</returns>
        public T ModelGetConfiguredElement<T>(Address elementaddress) where T : class, IElement
        {
            var result = MethodResult.OK;
            // A null address returns null without any log entry. An address of an unhandled type,
            // by contrast, logs an error.
            if (elementaddress != null)
            {
                switch (elementaddress.AddressType)
                {
                    // The root address needs no search: it maps straight to the configured tree's
                    // root, cast to T.
                    case AddressType.RootAddress:
                        return this.ConfiguredRoot as T;
                    // Node, card, port and generic addresses are all resolved by walking the
                    // configured tree. A failed lookup returns null without a log entry.
                    case AddressType.NodeAddress:
                    case AddressType.CardAddress:
                    case AddressType.PortAddress:
                    case AddressType.GenericAddress:
                        result = MethodResult.OK;
                        // GetElement reports its outcome through the ref result. Only
                        // result.Success decides whether the element is returned; the element
                        // value itself is not tested for null.
                        var element = this.ConfiguredRoot.GetElement<NetworkElementGui>(elementaddress, ref result);
                        if (result.Success)
                        {
                            return element as T;
                        }
                        return default(T);
                    // Links are resolved by GetConfiguredLink rather than by the tree. An address
                    // typed as a link that is not a LinkAddress reaches it as null through the as
                    // cast.
                    case AddressType.LinkAddress:
                        result = MethodResult.OK;
                        return GetConfiguredLink(elementaddress as LinkAddress) as T;
                    // External LAN, measurement and group lookups are linear scans that compare
                    // each stored value's ElementAddress with Equals. The first match wins, and a
                    // miss writes an error log before returning null.
                    case AddressType.ExternalLanAddress:
                        foreach (var con in Connections)
                        {
                            if (con.Value.ElementAddress.Equals(elementaddress))
                            {
                                return con.Value as T;
                            }
                        }

                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ModelGetConfiguredElement, element not found : {0}", elementaddress.ToString());

                        return default(T);
                    case AddressType.MeasurementAddress:
                        foreach (var val in Measurements)
                        {
                            if (val.Value.ElementAddress.Equals(elementaddress))
                            {
                                return val.Value as T;
                            }
                        }

                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ModelGetConfiguredElement, element not found : {0}", elementaddress.ToString());

                        return default(T);
                    // A result is found in two steps. First comes the measurement whose address
                    // equals the result's ParentAddress; then that measurement's contained
                    // elements are matched by their key address, not by the value's own address.
                    // Example: for a result under measurement M, only M's contents are searched.
                    case AddressType.ResultAddress:
                        foreach (var val in Measurements)
                        {
                            if (val.Value.ElementAddress.Equals(elementaddress.ParentAddress))
                            {
                                foreach (var val1 in val.Value.GetContainingElements())
                                {
                                    if (val1.Key.Equals(elementaddress))
                                    {
                                        return val1.Value as T;
                                    }
                                }
                            }   
                        }

                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ModelGetConfiguredElement, element not found : {0}", elementaddress.ToString());

                        return default(T);
                    // Service lookup can consult up to two stores. With subtype Unknown, the
                    // Services collection is scanned first. If that misses, or for any other
                    // subtype, IsServiceTypeAddress chooses between the ServiceTypes collection
                    // and the children of the service types.
                    case AddressType.ServiceAddress:
                        if (elementaddress.AddressSubtype == AddressSubtypes.Unknown)
                        {
                            // Services is consulted only for the Unknown subtype, and a match
                            // there returns before the type or child search runs.
                            foreach (var serv in Services)
                            {
                                if (serv.Value.ElementAddress.Equals(elementaddress))
                                {
                                    return serv.Value as T;
                                }
                            }
                        }

                        if (elementaddress.IsServiceTypeAddress)
                        {
                            foreach (var servtype in ServiceTypes)
                            {
                                if (servtype.Value.ElementAddress.Equals(elementaddress))
                                {
                                    return servtype.Value as T;
                                }
                            }
                        }
                        else
                        {
                            // search in children
                            foreach (var servtype in ServiceTypes.Values)
                            {
                                // Children are selected by parent name only. Every service type
                                // whose Name equals the requested address's parent Name has its
                                // children scanned, in collection order. This path reads
                                // ParentAddress.Name, so it expects the address to have a parent.
                                if (servtype.ElementAddress.Name == elementaddress.ParentAddress.Name)
                                {
                                    // The status that GetChildren reports through result is not
                                    // checked here. The children dictionary's values are copied to
                                    // a list and compared by full address.
                                    foreach (var child in servtype.GetChildren(ref result).Values.ToList())
                                    {
                                        if (child.ElementAddress.Equals(elementaddress))
                                        {
                                            return child as T;
                                        }
                                    }
                                }
                            }
                        }
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ModelGetConfiguredElement, element not found : {0}", elementaddress.ToString());

                        return default(T);
                    // Protocol lookup mirrors the service type path. A protocol type address is
                    // matched directly against ProtocolTypes. Any other protocol address is
                    // searched among the children of every protocol type with the same
                    // ProtocolType value.
                    case AddressType.ProtocolAddress:

                        if (elementaddress.IsProtocolTypeAddress)
                        {
                            foreach (var protoType in ProtocolTypes)
                            {
                                if (protoType.Value.ElementAddress.Equals(elementaddress))
                                {
                                    return protoType.Value as T;
                                }
                            }
                        }
                        else
                        {
                            // search in children
                            foreach (var protoType in ProtocolTypes)
                            {
                                if (protoType.Value.ElementAddress.ProtocolType == elementaddress.ProtocolType)
                                {
                                    foreach (var child in protoType.Value.GetChildren(ref result).Values.ToList())
                                    {
                                        if (child.ElementAddress.Equals(elementaddress))
                                        {
                                            return child as T;
                                        }
                                    }
                                }
                            }
                        }
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ModelGetConfiguredElement, element not found : {0}", elementaddress.ToString());

                        return default(T);
                    // Groups are matched by full address equality, the same way connections and
                    // measurements are.
                    case AddressType.GroupAddress:
                        foreach (var val in Groups)
                        {
                            if (val.Value.ElementAddress.Equals(elementaddress))
                            {
                                return val.Value as T;
                            }
                        }
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ModelGetConfiguredElement, element not found : {0}", elementaddress.ToString());

                        return default(T);
                    // Any other address type, including NetworkAddress, which the measured lookup
                    // does handle, is logged as not found here.
                    default:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ModelGetConfiguredElement, element not found : {0}", elementaddress.ToString());

                        return default(T);
                }
            }

            return default(T);
        }

        /// <summary>
        /// Retries ModelGetMeasuredElement every 50 ms until it returns a T or maxPollTime has
        /// passed (DefaultMaxPollTime when null), and returns null on timeout. Each attempt asks
        /// for T, so an element that exists with another type keeps the loop running to the full
        /// limit.
        /// </summary>
        public T ModelGetMeasuredElementWithPolling<T>(Address elementaddress, TimeSpan? maxPollTime = null) where T : class, IElement
        {
            maxPollTime = maxPollTime ?? DefaultMaxPollTime;

            var returnElement = default(T);

            var sw = new Stopwatch();
            sw.Start();

            while (sw.Elapsed <= maxPollTime.Value)
            {
                returnElement = this.ModelGetMeasuredElement<T>(elementaddress);
                if (returnElement != null)
                {
                    break;
                }

                Thread.Sleep(50);
            }

            sw.Stop();

            return returnElement;
        }

        /// <summary>
        /// Return all the measured information for a entryPoint
        /// </summary>
        /// <param name="elementaddress"></param>
        /// <returns></returns>
        public T ModelGetMeasuredElement<T>(Address elementaddress) where T : class, IElement
        {
            var result = MethodResult.OK;

            if (elementaddress != null)
            {
                switch (elementaddress.AddressType)
                {
                    // Only links, tree elements and network or root entry points have measured
                    // lookups here; every other type falls through to the logged default.
                    case AddressType.LinkAddress:
                        result = MethodResult.OK;
                        return GetMeasuredLink(elementaddress as LinkAddress) as T;

                    case AddressType.NodeAddress:
                    case AddressType.CardAddress:
                    case AddressType.PortAddress:
                    case AddressType.GenericAddress:
                        result = MethodResult.OK;
                        // Tree addresses resolve against MeasuredRoot, with the outcome reported
                        // through result. On failure the same lookup is repeated once with a reset
                        // status before null is returned.
                        var element = this.MeasuredRoot.GetElement<NetworkElementGui>(elementaddress, ref result);
                        if (result.Success)
                        {
                            return element as T;
                        }

                        result = MethodResult.OK;
                        element = this.MeasuredRoot.GetElement<NetworkElementGui>(elementaddress, ref result);
                        if (result.Success)
                        {
                            return element as T;
                        }
                        return default(T);

                    // Network and root addresses select a DCN entry point. A named address needs
                    // an exact key in dcnEntryPoints and gives null when that key is absent. An
                    // empty or null name takes the first entry the collection enumerates, or null
                    // when there is none. Example: an empty name with two entry points returns
                    // whichever one enumerates first.
                    case AddressType.NetworkAddress:
                    case AddressType.RootAddress:
                        result = MethodResult.OK;
                        if (!string.IsNullOrEmpty(elementaddress.Name))
                        {
                            if (dcnEntryPoints.ContainsKey(elementaddress.Name))
                            {
                                return dcnEntryPoints[elementaddress.Name] as T;
                            }
                        }
                        else if (dcnEntryPoints.Count >= 1)
                        {
                            return dcnEntryPoints.First().Value as T;
                        }

                        return default(T);
                    default:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ModelGetElement, element not found : {0}", elementaddress.ToString());

                        return default(T);
                }
            }

            return default(T);
        }
        #endregion

        #region Model Update methods

        /// <summary>
        /// Loads the app config and sets PropertyReadValueDirtyTime from the PropReadValueDirtyTime
        /// setting. A value that converts to 0 falls back to 900. A negative value is kept as is,
        /// and text that is not a number makes Convert.ToInt32 throw.
        /// </summary>
        public void SetPropertyReadDirtyTime()
        {
            var appConfig = AppConfig.Load();
            PropertyReadValueDirtyTime = Convert.ToInt32(appConfig.GetAppSetting("PropReadValueDirtyTime"));
            if (PropertyReadValueDirtyTime == 0)
            {
                PropertyReadValueDirtyTime = 900;
            }
        }

        /// <summary>
        /// Each queue's delay comes from its own setting and is passed to Thread.Sleep, so it is in
        /// milliseconds. A delay is used only when positive; zero or a negative number takes the
        /// default on the same line below. Example: an EM_QueueTimer of 0 gives 50 ms, and 250
        /// gives 250 ms.
        /// </summary>
        public void StartEventTimers()
        {
            var appConfig = AppConfig.Load();
            var dbsTimer = Convert.ToInt32(appConfig.GetAppSetting("DBS_QueueTimer"));
            var emTimer = Convert.ToInt32(appConfig.GetAppSetting("EM_QueueTimer"));
            var imTimer = Convert.ToInt32(appConfig.GetAppSetting("IM_QueueTimer"));
            var lmTimer = Convert.ToInt32(appConfig.GetAppSetting("LM_QueueTimer"));
            var logServerTimer = Convert.ToInt32(appConfig.GetAppSetting("LOGSERVER_QueueTimer"));
            var ncTimer = Convert.ToInt32(appConfig.GetAppSetting("NC_QueueTimer"));
            var nmTimer = Convert.ToInt32(appConfig.GetAppSetting("NM_QueueTimer"));
            var schTimer = Convert.ToInt32(appConfig.GetAppSetting("SCH_QueueTimer"));
            var snTimer = Convert.ToInt32(appConfig.GetAppSetting("SN_QueueTimer"));

            // One loop is started per queue, and the loops run independently. Events from
            // different queues have no fixed order relative to each other, while each queue is
            // still drained in its own read order.
            StartCallbackTask(CheckForAndHandleEvents_DBS, dbsTimer > 0 ? dbsTimer : 500);
            StartCallbackTask(CheckForAndHandleEvents_EM, emTimer > 0 ? emTimer : 50);
            StartCallbackTask(CheckForAndHandleEvents_IM, imTimer > 0 ? imTimer : 100);
            StartCallbackTask(CheckForAndHandleEvents_LM, lmTimer > 0 ? lmTimer : 100);
            StartCallbackTask(CheckForAndHandleEvents_LogServer, logServerTimer > 0 ? logServerTimer : 200);
            StartCallbackTask(CheckForAndHandleEvents_NC, ncTimer > 0 ? ncTimer : 100);
            StartCallbackTask(CheckForAndHandleEvents_NM, nmTimer > 0 ? nmTimer : 50);
            StartCallbackTask(CheckForAndHandleEvents_SCH, schTimer > 0 ? schTimer : 200);
            StartCallbackTask(CheckForAndHandleEvents_SN, snTimer > 0 ? snTimer : 200);
        }

        /// <summary>
        /// Starts a task that calls the given drain method and then sleeps waitTime ms, round after
        /// round, until cts is cancelled. The token is checked only between rounds, so after
        /// StopTimers a loop can still finish its current drain and sleep. Passing the token to
        /// StartNew also keeps the task from starting if cancellation came first.
        /// </summary>
        private void StartCallbackTask(Action checkForCallbackEventsAction, int waitTime)
        {
            Task.Factory.StartNew(
                () =>
                {
                    // The loop polls IsCancellationRequested instead of throwing on the token, so
                    // a cancelled loop ends normally rather than faulting its task.
                    while (!cts.Token.IsCancellationRequested)
                    {
                        // An event that throws is already dequeued; it is logged and the loop
                        // polls on, so one bad event does not end the queue's handling.
                        try
                        {
                            checkForCallbackEventsAction.Invoke();
                        }
                        catch (Exception ex)
                        {
                            // The delegate's Method.Name goes into the log, which identifies the
                            // queue whose handler failed.
                            Logging.Write(
                                BELROBEX.Common.KnownTracer.GUI,
                                TracingLevel.Error,
                                "Exception in Task that handles {0} Callback Events!" + Environment.NewLine + "Message: {1}" + Environment.NewLine + "StackTrace: {2}",
                                checkForCallbackEventsAction.Method.Name,
                                ex.Message,
                                ex.StackTrace);
                        }
                        // The sleep follows every round, including one that ended in an exception.
                        // A failing queue is therefore retried at its normal rate rather than in a
                        // tight loop.
                        Thread.Sleep(waitTime);
                    }
                },
                cts.Token);
        }

        /// <summary>
        /// Cancels the token that every callback loop checks. The loops stop after their current
        /// round, not at once, and events still queued are no longer read by them.
        /// </summary>
        public void StopTimers()
        {
            cts.Cancel();
        }

        /**
         * Checks for existing events.
         * */

        #region Event Handling

        private void CheckForAndHandleEvents_DBS()
        {
            // Each drain method reads until its queue read returns null, so one round handles
            // every event queued at that moment and any added while it runs. Event types without a
            // case are read and dropped. If a handler throws, the rest of that queue is read on
            // the next round.
            var dbsw = ReadFromDbsEventQueue();
            while (dbsw != null)
            {
                switch (dbsw.Eventtype)
                {
                    // A changed default graph sets that graph's default layout by name. A changed
                    // layout is built from the event's GUI view data and saved under the same
                    // graph name.
                    case DbsEventType.DefaultGraphChanged:
                        Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Information, @"DBS Event: DefaultGraphChanged for {0}", dbsw.GraphName);
                        Statics.ItsIModel.GraphsLayoutService.SetDefaultLayout(dbsw.GraphName, false);
                        break;
                    case DbsEventType.GraphLayoutChanged:
                        Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Information, @"DBS Event: GraphLayoutChanged for {0}", dbsw.GraphName);
                        Statics.ItsIModel.GraphsLayoutService.SaveLayout(dbsw.GraphName, GraphLayoutInfo.FromGuiViewData(dbsw.GuiViewData), false);
                        break;
                }

                dbsw = ReadFromDbsEventQueue();
            }
        }

        private void CheckForAndHandleEvents_EM()
        {
            var emw = ReadFromEmEventQueue();
            while (emw != null)
            {
                switch (emw.Eventtype)
                {
                    // Configured and measured changes use one handler and differ only in the
                    // ChangedPropertyType passed, with eEm as origin. Both go through
                    // Statics.ItsIModel rather than through this.
                    case EmEventType.ConfiguredPropertyChange:
                        Logging.Write(KnownTracer.NetworkMonitor,TracingLevel.Information,@"EM Event: ConfiguredPropertyChange for {0}: {1}, Value: {2}", emw.CallbackAddress.ToString(), emw.CallbackData.PropertyName, emw.CallbackData.GetValue());
                        Statics.ItsIModel.PropertyChanged(emw.CallbackAddress, emw.CallbackData, ChangedPropertyType.eConfiguredProperty, EnumPropertyChangeOrigin.eEm);
                        break;
                    case EmEventType.MeasuredPropertyChange:
                        Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Information, @"EM Event: MeasuredPropertyChange for {0}: {1}, Value: {2}", emw.CallbackAddress.ToString(), emw.CallbackData.PropertyName, emw.CallbackData.GetValue());
                        Statics.ItsIModel.PropertyChanged(emw.CallbackAddress, emw.CallbackData, ChangedPropertyType.eMeasuredProperty, EnumPropertyChangeOrigin.eEm);
                        break;
                }

                emw = ReadFromEmEventQueue();
            }
        }

        public void CheckForAndHandleEvents_NM()
        {
            var nmw = ReadFromNmEventQueue();
            while (nmw != null)
            {
                switch (nmw.Eventtype)
                {
                    // Alarm severity has its own handler. Connection state and alarm state changes
                    // are both forwarded as configured property changes with eNm origin.
                    case NmEventType.MonitorAlarmSeverityChanged:
                        Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM Event: AlarmSeverityChanged for {0}: Severity: {1}", nmw.CallbackAddress.ToString(), nmw.AlarmSeverity);
                        NMAlarmSeverityChanged(nmw.CallbackAddress, nmw.AlarmSeverity);
                        break;
                    case NmEventType.ConnectionStateChange:
                        Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM Event: ConnectionStateChange for {0}: Property name: {1}", nmw.CallbackAddress.ToString(), nmw.PropData.PropertyName);
                        Statics.ItsIModel.PropertyChanged(nmw.CallbackAddress, nmw.PropData, ChangedPropertyType.eConfiguredProperty, EnumPropertyChangeOrigin.eNm);
                        break;
                    case NmEventType.AlarmStateChange:
                        Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "NM Event: AlarmStateChange for {0}: Property name: {1}", nmw.CallbackAddress.ToString(), nmw.PropData.PropertyName);
                        Statics.ItsIModel.PropertyChanged(nmw.CallbackAddress, nmw.PropData, ChangedPropertyType.eConfiguredProperty, EnumPropertyChangeOrigin.eNm);
                        break;
                    case NmEventType.MeasurementAdded:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NM Dequeue Event: MeasurementAdded: {0}", nmw.CallbackAddress.ToString());
                        NMMeasurementAdded(nmw.CallbackAddress, nmw.MeasurementSummary);
                        break;
                    // Measurement, result and group deletions all go to NMelementDeleted with only
                    // the callback address, so that address is the only thing that tells the three
                    // apart.
                    case NmEventType.MeasurementDeleted:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NM Dequeue Event: MeasurementDeleted: {0}", nmw.CallbackAddress.ToString());
                        NMelementDeleted(nmw.CallbackAddress);
                        break;
                    case NmEventType.MeasurementSummaryChanged:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NM Dequeue Event: MeasurementSummaryChanged: {0}", nmw.CallbackAddress.ToString());
                        NMMeasurementSummaryChanged(nmw.CallbackAddress, nmw.MeasurementSummary);
                        break;
                    case NmEventType.ResultAdded:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NM Dequeue Event: ResultAdded: {0}", nmw.CallbackAddress.ToString());
                        NMResultAdded(nmw.CallbackAddress, nmw.ResultSummary);
                        break;
                    case NmEventType.ResultDeleted:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NM Dequeue Event: ResultDeleted: {0}", nmw.CallbackAddress.ToString());
                        NMelementDeleted(nmw.CallbackAddress);
                        break;
                    case NmEventType.ResultSummaryChanged:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NM Dequeue Event: ResultSummaryChanged: {0}", nmw.CallbackAddress.ToString());
                        NMResultSummaryChanged(nmw.CallbackAddress, nmw.ResultSummary);
                        break;
                    case NmEventType.ResultDetailsChanged:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NM Dequeue Event: ResultDetailsChanged: {0}", nmw.CallbackAddress.ToString());
                        NMResultDetailsChanged(nmw.CallbackAddress, nmw.ResultDetails);
                        break;
                    case NmEventType.GroupAdded:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NM Dequeue Event: GroupAdded: {0}", nmw.CallbackAddress.ToString());
                        NMGroupAdded(nmw.GroupData);
                        break;
                    case NmEventType.GroupRenamed:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NM Dequeue Event: GroupAdded: {0}", nmw.CallbackAddress.ToString());
                        // A rename passes the old address and then the new callback address to the
                        // handler.
                        NMGroupRenamed(nmw.OldAddress, nmw.CallbackAddress);
                        break;
                    case NmEventType.GroupDeleted:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NM Dequeue Event: GroupDeleted: {0}", nmw.CallbackAddress.ToString());
                        NMelementDeleted(nmw.CallbackAddress);
                        break;
                    // Child additions and removals each carry a list of child addresses under one
                    // parent address and are handled in a single call.
                    case NmEventType.ChildsAdded:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NM Dequeue Event: ChildsAdded: {0}", nmw.CallbackAddress.ToString());
                        NMelementChildsAdded(nmw.CallbackAddress, nmw.ChildAddresses);
                        break;
                    case NmEventType.ChildsRemoved:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NM Dequeue Event: ChildsRemoved: {0}", nmw.CallbackAddress.ToString());
                        NMelementChildsDeleted(nmw.CallbackAddress, nmw.ChildAddresses);
                        break;
                    // Link events arrive on the NM queue but are handed to the NC link handlers.
                    // LinkAdded passes the full LinkData. LinkDeleted passes the callback address
                    // cast to LinkAddress, which is null for any other address type.
                    case NmEventType.LinkAdded:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC Dequeue Event: LinkAdded: LinkData: {0}", nmw.LinkData.LinkAddress);
                        NCLinkAdded(nmw.LinkData);
                        break;
                    case NmEventType.LinkDeleted:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC Dequeue Event: LinkDeleted: LinkData: {0}", nmw.CallbackAddress);
                        NCLinkDeleted(nmw.CallbackAddress as LinkAddress);
                        break;
                }
                nmw = ReadFromNmEventQueue();
            }
        }

        /// <summary>
        /// Drains the NC queue the same way as the others. Structural changes to elements, children
        /// and addresses go to their own NC handlers, as do protocol, service and connection
        /// updates. Element property changes go to the shared PropertyChanged as configured changes
        /// with eNc origin.
        /// </summary>
        public void CheckForAndHandleEvents_NC()
        {
            var ncw = ReadFromNcEventQueue();
            while (ncw != null)
            {
                switch (ncw.Eventtype)
                {
                    case NcEventType.ProtocolUpdated:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC Dequeue Event: ProtocolUpdated: {0}", ncw.ElementAddress.ToString());
                        NCProtocolUpdated(ncw.ElementAddress);
                        break;
                    case NcEventType.RunScenariosStarted:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC Dequeue Event: RunScenariosStarted: {0}");
                        // Scenario start and finish pass only the event's cookie to their
                        // handlers.
                        NCRunScenariosStarted(ncw.Cookie);
                        break;
                    case NcEventType.RunScenariosFinished:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC Dequeue Event: RunScenariosFinished: {0}");
                        NCRunScenariosFinished(ncw.Cookie);
                        break;
                    case NcEventType.ElementAdded:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC Dequeue Event: ElementAdded: {0}", ncw.ElementAddress.ToString());
                        NCelementAdded(ncw.ElementAddress);
                        break;
                    case NcEventType.ElementDeleted:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC Dequeue Event: ElementDeleted: {0}", ncw.ElementAddress.ToString());
                        NCelementDeleted(ncw.ElementAddress);
                        break;
                    case NcEventType.ElementPropertyChanged:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC Dequeue Event: ElementPropertyChanged: {0} ({1}.{2}={3})", ncw.ElementAddress.ToString(), ncw.PropData.PropertyName, ncw.PropData.RowIndex, ncw.PropData.GetValue());
                        Statics.ItsIModel.PropertyChanged(ncw.ElementAddress, ncw.PropData, ChangedPropertyType.eConfiguredProperty, EnumPropertyChangeOrigin.eNc);
                        break;
                    case NcEventType.ElementChildAdded:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC Dequeue Event: ElementChildAdded: Parent: {0} Child: {1}", ncw.ElementAddress.ToString(), ncw.ChildAddress.ToString());
                        NCelementChildAdded(ncw.ElementAddress, ncw.ChildAddress);
                        break;
                    case NcEventType.ElementChildDeleted:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC Dequeue Event: ElementChildDeleted: Parent: {0} Child: {1}", ncw.ElementAddress.ToString(), ncw.ChildAddress.ToString());
                        NCelementChildDeleted(ncw.ElementAddress, ncw.ChildAddress);
                        break;
                    // Here the handler runs before the log line, so if it throws, the event leaves
                    // no debug entry.
                    case NcEventType.ElementAdressChanged:
                        NCelementAdressChanged(ncw.ElementAddress);
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC Dequeue Event: ElementAdressChanged: Address: {0}", ncw.ElementAddress.ToString());
                        break;
                    case NcEventType.ServiceUpdated:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC Dequeue Event: ServiceUpdated: Address: {0}", ncw.ElementAddress);
                        NCServiceUpdated(ncw.ElementAddress);
                        break;
                    case NcEventType.ConnectionUpdated:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NC Dequeue Event: ConnectionUpdated: Address: {0}", ncw.ElementAddress);
                        NCConnectionUpdated(ncw.ElementAddress);
                        break;
                }
                ncw = ReadFromNcEventQueue();
            }
        }

        /// <summary>
        /// IM events add or delete entry points from their EntryPointData and route property
        /// changes with eIm origin. Measured and configured changes go to this instance's
        /// PropertyChanged, while entry point changes go through Statics.ItsIModel.
        /// </summary>
        private void CheckForAndHandleEvents_IM()
        {
            var imw = ReadFromImEventQueue();
            while (imw != null)
            {
                switch (imw.Eventtype)
                {
                    case ImEventType.EntryPointAdded:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "IM Dequeue Event: AddingEntryPoint: {0} {1}", imw.EntryPointData.Name, imw.EntryPointData.IpAddress);
                        IMEntryPointAdded(imw.EntryPointData);
                        break;
                    case ImEventType.EntryPointDeleted:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "IM Dequeue Event: DeletingEntryPoint: {0} {1}", imw.EntryPointData.Name, imw.EntryPointData.IpAddress);
                        IMEntryPointDeleted(imw.EntryPointData);
                        break;
                    case ImEventType.MeasuredPropertyChangeEvent:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "IM Event: MeasuredPropertyChange: {0} ({1}.{2}={3})", imw.Address.ToString(), imw.PropertyData.PropertyName, imw.PropertyData.RowIndex, imw.PropertyData.GetValue());
                        PropertyChanged(imw.Address, imw.PropertyData, ChangedPropertyType.eMeasuredProperty, EnumPropertyChangeOrigin.eIm);
                        break;
                    case ImEventType.ConfiguredPropertyChangeEvent:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "IM Event: ConfiguredPropertyChange: {0} ({1}.{2}={3})", imw.Address.ToString(), imw.PropertyData.PropertyName, imw.PropertyData.RowIndex, imw.PropertyData.GetValue());
                        PropertyChanged(imw.Address, imw.PropertyData, ChangedPropertyType.eConfiguredProperty, EnumPropertyChangeOrigin.eIm);
                        break;
                    // The handler again runs before logging, so a throwing handler leaves no log
                    // entry for this event.
                    case ImEventType.EntryPointPropertyChange:
                        Statics.ItsIModel.PropertyChanged(imw.Address, imw.PropertyData, ChangedPropertyType.eConfiguredProperty, EnumPropertyChangeOrigin.eIm);
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "IM Event: EntryPointPropertyChange: {0} ({1}.{2}={3})", imw.Address, imw.PropertyData.PropertyName, imw.PropertyData.RowIndex, imw.PropertyData.GetValue());
                        break;
                }
                imw = ReadFromImEventQueue();
            }
        }

        /// <summary>
        /// Only license usage changes are handled, and their license info is passed on unchanged;
        /// other LM event types are read and dropped.
        /// </summary>
        private void CheckForAndHandleEvents_LM()
        {
            var lmw = ReadFromLmEventQueue();
            while (lmw != null)
            {
                switch (lmw.Eventtype)
                {
                    case LmEventType.LicenseUsageChange:
                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "LM Event: LicenseUsageChange");
                        LMLicenseUsageChange(lmw.LicenseInfo);
                        break;
                }
                lmw = ReadFromLmEventQueue();
            }
        }

        /// <summary>
        /// Log queue entries carry no event type. Each one read is appended to the log window in
        /// read order until the queue is empty.
        /// </summary>
        private  void CheckForAndHandleEvents_LogServer()
        {
            var logWCFEvent = this.ReadFromLogQueue();
            while (logWCFEvent != null)
            {
                Statics.ItsIModel.AddToLogWindow(logWCFEvent);
                logWCFEvent = this.ReadFromLogQueue();
            }
        }
        #endregion

        #endregion
    }
}
