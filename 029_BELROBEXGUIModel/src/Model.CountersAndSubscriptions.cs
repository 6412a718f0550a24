/*
 * Keeps the GUI model in step with server notifications and user actions. Group tree changes from
 * the network monitor update GroupNode objects and are announced through nmElementsNotifier, while
 * scheduler measurement events are passed on to the scheduler client. The shared
 * countersAddedToSnmpNorthbound list tracks counters exported northbound, and static events report
 * each change to it. Log history is loaded and formatted before the log subscription starts,
 * edited properties and counter reads are sent to servers through background workers run
 * asynchronously, and view-model subscriptions are routed to the matching notifier. The IWCF_EMs
 * and IWCF_NMs keys decide which servers state-change subscriptions are sent to.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.GuiRD;
using Logging = BELROBEX.Common.Logging;

namespace BELROBEX.GUIModel
{
    public partial class Model : IModel
    {
        #region Public Methods

        /// <summary>
        /// Add new group in the model tree
        /// </summary>
        /// <param name="groupData"></param>
        public void AddGroup(GroupData groupData)
        {
            // Only group addresses are handled; for any other address type the call does nothing
            // and no notification is sent.
            if (groupData.GroupAddress.AddressType == AddressType.GroupAddress)
            {
                GroupNode groupnode = ModelLoadGroupElement(groupData.GroupAddress);
                // When no group node comes back for the address, nothing is updated or announced.
                if (groupnode != null)
                {
                    // Both states are set before ElementAdded, so subscribers notified on the next
                    // line get the node with its current connection and alarm state.
                    groupnode.UpdateElementProperty(groupData.ConnectionState);
                    groupnode.UpdateElementProperty(groupData.AlarmState);
                    // A null parent is passed, so the node is announced without a parent element.
                    nmElementsNotifier.ElementAdded(null, groupnode);
                }
            }
        }

        /// <summary>
        /// Rename a group
        /// </summary>
        /// <param name="oldGroup"></param>
        /// <param name="newGroup"></param>
        private void NMGroupRenamed(Address oldGroup, Address newGroup)
        {
            // Both the old and the new address must be group addresses, or the rename is ignored.
            if (oldGroup.AddressType == AddressType.GroupAddress && newGroup.AddressType == AddressType.GroupAddress)
            {
                // The node is looked up by its old address, which is why this must run before
                // SetElementAddress moves it to the new one.
                GroupNode groupnode = ModelLoadGroupElement(oldGroup);
                if (groupnode != null)
                {
                    groupnode.SetElementAddress(newGroup);
                    MethodResult result = MethodResult.OK;
                    // The name is taken from the new address; the outcome written into result is
                    // not examined here.
                    groupnode.SetName(newGroup.Name, ref result);
                }
            }
        }

        /// <summary>
        /// Attaches listed children to a parent group, retrying because a child may not be in the
        /// model yet. Each pass tries every pending child, first as a GroupNode, then as a
        /// ConfiguredNode. Found children are attached and leave the pending list. Between passes
        /// it sleeps 50 ms, for at most about 10 s in total. Example: with children A, B, C, if A
        /// and B resolve at once and C appears after 120 ms, C is attached on the third or fourth
        /// pass. One ElementsAdded notification then reports all attached children, and any child
        /// still missing is logged.
        /// </summary>
        private void NMelementChildsAdded(Address parentElementAddress, List<Address> childs)
        {
            GroupNode parentGroup = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(parentElementAddress);
            if (parentGroup != null)
            {
                // Works on a copy, so RemoveAll below never changes the caller's list.
                List<Address> childsList = new List<Address>(childs);
                List<IElement> childsAdded = new List<IElement>();
                // Upper bound for the whole retry loop. Elapsed time is checked only between
                // passes, so the last pass may begin just under the limit.
                TimeSpan maxWait = TimeSpan.FromSeconds(10);
                Stopwatch watch = new Stopwatch();
                watch.Start();
                // The loop ends when every child is attached or the 10 s limit has passed,
                // whichever comes first.
                while (childsList.Count > 0 && watch.Elapsed <= maxWait)
                {
                    // The predicate returns true for a child it attached, so RemoveAll drops it.
                    // It returns false for a child not found, which keeps it for the next pass.
                    childsList.RemoveAll(child =>
                                         {
                        // The group lookup runs first, so an address that resolves as a group is
                        // never also attached as a node.
                        GroupNode groupNode = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(child);
                                             if (groupNode != null)
                                             {
                                                 parentGroup.AddGroup(groupNode);
                            childsAdded.Add(groupNode);
                                                 return true;
                                             }
                                             ConfiguredNode node = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(child);
                                             if (node != null)
                                             {
                                                 parentGroup.AddNode(node);
                            childsAdded.Add(node);
                                                 return true;
                                             }
                                             return false;
                                         });

                    // The pause is skipped once the list is empty, so the loop leaves without the
                    // 50 ms delay.
                    if (childsList.Count > 0)
                    {
                        // Pause shortly before trying again
                        Thread.Sleep(50);
                    }
                }
                watch.Stop();
                // Raised once for the whole batch, even when nothing could be attached and
                // childsAdded is empty.
                nmElementsNotifier.ElementsAdded(parentGroup, childsAdded);
                if (childsList.Count > 0)
                {
                    foreach (var child in childsList)
                    {
                        // Each child still missing after the timeout gets its own
                        // information-level log line; it is not attached later by this method.
                        Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NMelementChildsAdded, child {0} not found to add in group {1}", child, parentElementAddress);
                    }
                }
            }
            else
            {
                // With no parent group there is no waiting and no notification; the call only
                // logs.
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NMelementChildsAdded, parent group {0} not found", parentElementAddress);
            }
        }

        /// <summary>
        /// Detaches each listed child from the parent group, searching the parent's groups first
        /// and then its nodes. Unlike the add path, every removal sends its own ElementDeleted
        /// notification. A child that is in neither collection is logged, and the loop moves on to
        /// the next child.
        /// </summary>
        private void NMelementChildsDeleted(Address parentElementAddress, List<Address> childs)
        {
            GroupNode parentGroup = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(parentElementAddress);
            if (parentGroup != null)
            {
                foreach (Address child in childs)
                {
                    // SingleOrDefault throws InvalidOperationException if more than one child
                    // matches the address. Both lookups run before the branch, and a group match
                    // takes precedence over a node match.
                    GroupNode removedGroup = parentGroup.GetGroups().SingleOrDefault(g => g.ElementAddress.Equals(child));
                    IElement removedNode = parentGroup.GetNodes().SingleOrDefault(n => n.ElementAddress.Equals(child));
                    if (removedGroup != null)
                    {
                        // The child is removed from the parent before subscribers are told, so
                        // they see the parent without it.
                        parentGroup.RemoveGroup(removedGroup);
                        nmElementsNotifier.ElementDeleted(parentGroup, removedGroup);
                    }
                    else if (removedNode != null)
                    {
                        parentGroup.RemoveNode(removedNode);
                        nmElementsNotifier.ElementDeleted(parentGroup, removedNode);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NMelementChildsDeleted, child {0} not found to remove from group {1}", child, parentElementAddress);
                    }
                }
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "NMelementChildsDeleted, parent group {0} not found", parentElementAddress);
            }
        }

        /// <summary>
        /// Passes the measurement-started data straight to the scheduler client. This needs
        /// Statics.IWCF_SCH to be an SCH_WCF_Client instance, because the as cast gives null
        /// otherwise.
        /// </summary>
        private void SCHMeasurementStarted(
            SCH_WCF_Command_MeasurementStarted_Object data)
        {
            (Statics.IWCF_SCH as SCH_WCF_Client).MeasurementStartedEventTrigger(data);
        }

        /// <summary>
        /// Passes the trigger statistics straight to the scheduler client, with the same need for
        /// Statics.IWCF_SCH to be an SCH_WCF_Client.
        /// </summary>
        private void SCHScheduledMeasurementTriggerStats(
            SCH_WCF_Command_ScheduledMeasurementTriggerStats_Object data)
        {
            (Statics.IWCF_SCH as SCH_WCF_Client).ScheduledMeasurementTriggerStatsEventTrigger(data);
        }


        /// <summary>
        /// A static event, so handlers receive Statics.ItsIModel as the sender rather than the
        /// Model instance that raised it.
        /// </summary>
        public static event EventHandler<SnmpCountersAddedEventArgs> SnmpCountersAdded;
        /// <summary>
        /// Raises SnmpCountersAdded only when at least one handler is attached.
        /// </summary>
        protected static void OnSnmpCountersAdded(SnmpCountersAddedEventArgs snmpCountersAddedEventArgs)
        {
            if (SnmpCountersAdded != null)
                SnmpCountersAdded(Statics.ItsIModel, snmpCountersAddedEventArgs);
        }
        /// <summary>
        /// Counterpart of SnmpCountersAdded for counters taken out of the northbound list, also
        /// sent with Statics.ItsIModel as sender.
        /// </summary>
        public static event EventHandler<SnmpCountersRemovedEventArgs> SnmpCountersRemoved;
        protected static void OnSnmpCountersRemoved(SnmpCountersRemovedEventArgs snmpCountersRemovedEventArgs)
        {
            if (SnmpCountersRemoved != null)
                SnmpCountersRemoved(Statics.ItsIModel, snmpCountersRemovedEventArgs);
        }

        /// <summary>
        /// Adds counters to the shared northbound list, skipping any already there as judged by
        /// List.Contains equality. Duplicates within the input are filtered too, because each
        /// counter is checked against the list as it grows. Example: the list holds A and the input
        /// is A, B, B; only B is added, and the event reports [B]. The event is raised even when
        /// every input counter was already present and the reported list is empty.
        /// </summary>
        public void AddSnmpNorthboundCounters(List<CounterData> counters)
        {
            // Null or empty input returns early, and no event is raised.
            if (counters == null || counters.Count == 0)
                return;

            List<CounterData> addedCounters = new List<CounterData>();
            foreach (CounterData counter in counters)
            {
                if (!countersAddedToSnmpNorthbound.Contains(counter))
                {
                    countersAddedToSnmpNorthbound.Add(counter);
                    addedCounters.Add(counter);
                }
            }

            OnSnmpCountersAdded(new SnmpCountersAddedEventArgs(addedCounters));
        }

        /// <summary>
        /// Removes the given counters that are in the shared list, and reports only those. Example:
        /// the list holds A and B and the input is B, C; B is removed, C is skipped, and the event
        /// reports [B]. List.Remove takes out the first equal entry only. The event is still raised
        /// when none of the counters were present.
        /// </summary>
        public void RemoveSnmpNorthboundCounters(List<CounterData> counters)
        {
            // Null or empty input returns early, and no removed event is raised.
            if (counters == null || counters.Count == 0)
                return;

            List<CounterData> removedCounters = new List<CounterData>();
            foreach (CounterData counter in counters)
            {
                if (countersAddedToSnmpNorthbound.Contains(counter))
                {
                    countersAddedToSnmpNorthbound.Remove(counter);
                    removedCounters.Add(counter);
                }
            }

            OnSnmpCountersRemoved(new SnmpCountersRemovedEventArgs(removedCounters));
        }

        public void ClearSnmpNorthboundCounters()
        {
            // We need the list before clearing it.
            var removeCounters = CountersAddedToSnmpNorthbound;
            countersAddedToSnmpNorthbound.Clear();
            // Unlike RemoveSnmpNorthboundCounters, which returns early on null or empty input,
            // this raises the removed event on every call, even if the list was already empty.
            OnSnmpCountersRemoved(new SnmpCountersRemovedEventArgs(removeCounters));
        }

        /// <summary>
        /// At startup, the log window requires existing log entries that exist before subscribing to log events.
        /// This method reads existing log entries from server database and enters them in the log window.
        /// </summary>
        public void StartupLogging()
        {
            AppConfig appConfig = AppConfig.Load();
            // Convert.ToInt32 turns a null setting into 0, which the check below replaces with the
            // default.
            int logRange = Convert.ToInt32(appConfig.GetAppSetting("LogRange"));

            // Only exactly 0 selects the default of 10000 entries; any other value, negative ones
            // included, is passed on unchanged.
            if (logRange == 0)
            {
                logRange = 10000;
            }

            // Update log window with previous events
            MethodResult methodResult;
            // Loads history before subscribing, so earlier entries reach the log queue ahead of
            // new events. The cast needs IWCF_LogServer to be a WCFLogServerClient.
            List<WCFLogEvent> wcfLogEvents = ((WCFLogServerClient)Statics.ItsIModel.IWCF_LogServer).RetrieveLogRange(logRange, Statics.UserCookie, out methodResult);
            // If retrieval fails, no history is shown, but the subscription below is still
            // started.
            if (methodResult.Success)
            {
                foreach (WCFLogEvent wcfLogEvent in wcfLogEvents)
                {
                    // Entries go into the model's log queue instead of straight into the window.
                    Statics.ItsIModel.AddToLogQueue(wcfLogEvent);
                }
            }

            // Subscribe to upcoming events
            var spopBw = new BWSubscribe(null, EnumNdacServerId.eNdacLogServer, 0, false, NotificationProfile.CompositionChanges, Statics.UserCookie);
            // The subscription runs on a background worker, and its outcome reaches
            // BwSubscribe_BwDoneEvent.
            spopBw.BwDoneEvent += BwSubscribe_BwDoneEvent;
            spopBw.RunWorkerAsync();
        }

        /// <summary>
        /// Builds one log-window line from a server log event: the timestamp, the user, the element
        /// address text and the translated message. If ComposeLogString returns an empty string, no
        /// line is added.
        /// </summary>
        public void AddToLogWindow(WCFLogEvent logevent)
        {
            // ComposeLogString sets the thread culture to AppLanguage, so the long date and time
            // formats used below follow that language.
            string msg = ComposeLogString(logevent.EventCode, logevent.Parameters);
            string username = string.Empty;
            string name = string.Empty;
            if (msg != string.Empty)
            {
                // A user id is shown as its number; an event with no user id is shown as "System".
                if (logevent.UserId.HasValue)
                {
                    username = logevent.UserId.ToString();
                }
                else
                {
                    username = "System";
                }
                // An event with no element address gets an empty name column.
                if (logevent.ElementAddress == null)
                {
                    name = "";
                }
                else
                {
                    name = logevent.ElementAddress.ToString();
                }

                // Insert message into window
                loggingNotifier.AddLogLine(logevent.TimeStamp.ToLongDateString() + " " + logevent.TimeStamp.ToLongTimeString(), username, name, msg);
            }
        }

        /// <summary>
        /// Turns a log event code and its parameters into display text. It looks the code up in the
        /// GUI translations and fills the template's placeholders with string.Format. If there is
        /// no translation, it returns the code name with each parameter appended after "; ".
        /// Example: code X with parameters a and b gives "X; a; b".
        /// </summary>
        private string ComposeLogString(LogEventCode code, List<string> param)
        {
            // Sets the culture of the calling thread, and it stays changed after return.
            // CultureInfo throws if AppLanguage is not a recognised culture name.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(Statics.ItsIModel.AppLanguage);
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Statics.ItsIModel.AppLanguage);

            // Look up the server event in the resource file
            var stringfromresource = BELROBEX.GuiRD.GuiTranslation.TranslateOrNull(code.ToString());
            // A null result means the code has no translation, so the method falls back to the raw
            // code name.
            if (stringfromresource == null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Log translation failed for event {0}", code.ToString());
                string tempMessage = code.ToString();
                foreach (var o in param)
                {
                    tempMessage = tempMessage + "; " + o;
                }
                return tempMessage;
            }

            // Insert the parameters into the strings
            try
            {
                // string.Format ignores extra parameters but throws FormatException when a
                // placeholder index has no matching parameter.
                return string.Format(stringfromresource, param.ToArray());
            }
            catch (Exception)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Wrong number of parameters for event {0}", code.ToString());
                // Example: template "{0} to {1}" with only one parameter p throws above and
                // returns "{0} to {1}; p".
                string tempMessage = stringfromresource;
                foreach (var o in param)
                {
                    tempMessage = tempMessage + "; " + o;
                }
                return tempMessage;
            }
        }

        /// <summary>
        /// Send all modified properties from an element form to the EM/NC/NM
        /// </summary>
        /// <param name="props"></param>
        public void ApplyProperties(Dictionary<IPropertyGui, string> props)
        {
            // Overwritten by each GetEmImPropData or GetNcPropData call, so it only holds the
            // outcome of the current entry.
            MethodResult res = MethodResult.OK;
            // Make one list of changed props, for sending to EMs
            var emSendList = new Dictionary<PropertyData, SetTo>();
            // Make one list of changed props, for sending to NC's
            var ncSendList = new List<PropertyData>();
            IElement dataForApply = null;
            // Send changed properties to the EMs/NCs
            bool dataForApplyFlag = false;
            foreach (var prop in props)
            {
                // The flag makes the first entry fix dataForApply even when its element is null;
                // in that case every entry is skipped and nothing is sent.
                if (!dataForApplyFlag)
                {
                    dataForApply = prop.Key.Element;
                    dataForApplyFlag = true;
                }
                if (dataForApply != null)
                {
                    switch (dataForApply.NdacServerId)
                    {
                        case EnumNdacServerId.eNdacElementManager:
                        case EnumNdacServerId.eNdacInventoryManager:
                            // Construct an object for sending to the server
                            PropertyData data;
                            SetTo setTo;

                            // A property that fails to convert is left out with no message, unlike
                            // the network configurator branch.
                            prop.Key.GetEmImPropData(prop.Value, out data, out setTo, out res, prop.Key.TableName, prop.Key.TableRow);
                            if (res.Success)
                            {
                                // Dictionary.Add throws ArgumentException if the same PropertyData
                                // key is added twice.
                                emSendList.Add(data, setTo);
                            }
                            break;
                        case EnumNdacServerId.eNdacNetworkConfigurator:
                            prop.Key.GetNcPropData(prop.Value, out data, out res);
                            if (res.Success)
                            {
                                ncSendList.Add(data);
                            }
                            else
                            {
                                // An invalid network configurator value shows an error box, then
                                // OnPropertyChanged is raised on that property.
                                DXMessageBox.Show(BELROBEX.GuiRD.GuiTranslation.Translate("NcIllegalValueUsed", ModuleType.MainApp), BELROBEX.GuiRD.GuiTranslation.Translate("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                                prop.Key.OnPropertyChanged();
                            }
                            break;
                        case EnumNdacServerId.eNdacNetworkMonitor:
                        default:
                            // A network monitor element, or any other server id, throws before any
                            // worker starts, since sending happens only after the loop.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            // Both workers can run for the same call, each with only its own list and the same
            // element.
            if (emSendList.Count != 0)
            {
                BWSetPropertyValues bwPropTask = new BWSetPropertyValues(dataForApply, emSendList, false, Statics.UserCookie);
                bwPropTask.RunWorkerAsync();
            }
            if (ncSendList.Count != 0)
            {
                BWSetPropertyValue bwPropTask = new BWSetPropertyValue(dataForApply, ncSendList, Statics.UserCookie);
                bwPropTask.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Builds one identifier per property, using each property's own table name and row with
        /// its network definition.
        /// </summary>
        private List<PropertyIdentifier> GetPropIds(List<IPropertyGui> props)
        {
            List<PropertyIdentifier> newlist = new List<PropertyIdentifier>();
            foreach (IPropertyGui p in props)
            {
                PropertyIdentifier propid = new PropertyIdentifier(p.TableName, p.GetNetworkDefinition(), p.TableRow);
                newlist.Add(propid);
            }
            return newlist;
        }

        /// <summary>
        /// Like GetPropIds, but every identifier gets the given table name and row id instead of
        /// the property's own.
        /// </summary>
        private List<PropertyIdentifier> GetTablePropIds(List<IPropertyGui> props, string tableName, string rowId)
        {
            List<PropertyIdentifier> newlist = new List<PropertyIdentifier>();
            foreach (IPropertyGui p in props)
            {
                PropertyIdentifier propid = new PropertyIdentifier(tableName, p.GetNetworkDefinition(), rowId);
                newlist.Add(propid);
            }
            return newlist;
        }

        /// <summary>
        /// Requests measured counter values for each address. Port, node and card addresses are
        /// resolved to their configured element, and the counter properties of the requested type
        /// are collected from it. A background worker is started for each element that has
        /// identifiers and an ElementManagerId other than -1. Other address types, and addresses
        /// with no configured element, are skipped. Results arrive later through
        /// BwGetMeasuredPropertyValues_BwDoneEvent.
        /// </summary>
        public void GetCounterValues(List<Address> adressList, EnumCounterType countertype, List<string> propsDefs = null)
        {
            MethodResult res = MethodResult.OK;
            // Go through each selected object
            foreach (Address adress in adressList)
            {
                switch (adress.AddressType)
                {
                    case AddressType.PortAddress:
                        Port portGui = Statics.ItsIModel.ModelGetConfiguredElement<Port>(adress);
                        if (portGui != null)
                        {
                            //Retrieve all properties of the counter type from the network definition cache
                            List<IPropertyGui> counterProperties = portGui.GetCounterProperties(countertype, out res, propsDefs);
                            List<PropertyIdentifier> propids = GetPropIds(counterProperties);

                            // Send the counter definitions to the EM for caching
                            if (portGui.ElementManagerId != -1 && propids.Count > 0)
                            {
                                BWGetPropertyValues bwPropTask = new BWGetPropertyValues(propids, portGui, Selection.Measured, Statics.UserCookie, true);
                                bwPropTask.BwDoneEvent += BwGetMeasuredPropertyValues_BwDoneEvent;
                                bwPropTask.RunWorkerAsync();
                            }
                        }
                        break;
                    case AddressType.NodeAddress:
                        ConfiguredNode nodeGui = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(adress);
                        if (nodeGui != null)
                        {
                            //Retrieve all properties of the counter type from the network definition cache
                            List<IPropertyGui> counterProperties = nodeGui.GetCounterProperties(countertype, out res, propsDefs);
                            List<PropertyIdentifier> propids = GetPropIds(counterProperties);

                            // Send the counter definitions to the EM for caching
                            if (nodeGui.ElementManagerId != -1 && propids.Count > 0)
                            {
                                BWGetPropertyValues bwPropTask = new BWGetPropertyValues(propids, nodeGui, Selection.Measured, Statics.UserCookie, true);
                                bwPropTask.BwDoneEvent += BwGetMeasuredPropertyValues_BwDoneEvent;
                                bwPropTask.RunWorkerAsync();
                            }
                        }
                        break;
                    case AddressType.CardAddress:
                        ConfiguredCard cardGui = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(adress);
                        if (cardGui != null)
                        {
                            //Retrieve all properties of the counter type from the network definition cache
                            List<IPropertyGui> counterProperties = cardGui.GetCounterProperties(countertype, out res, propsDefs);
                            List<PropertyIdentifier> propids = GetPropIds(counterProperties);

                            // Send the counter definitions to the EM for caching
                            if (cardGui.ElementManagerId != -1 && propids.Count > 0)
                            {
                                BWGetPropertyValues bwPropTask = new BWGetPropertyValues(propids, cardGui, Selection.Measured, Statics.UserCookie, true);
                                bwPropTask.BwDoneEvent += BwGetMeasuredPropertyValues_BwDoneEvent;
                                bwPropTask.RunWorkerAsync();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Table version of GetCounterValues: every identifier uses the given table name and row.
        /// Only port and card addresses are handled, so node addresses and all other types are
        /// skipped.
        /// </summary>
        public void GetTableCounterValues(List<Address> adressList, EnumCounterType countertype, string rowIndex, string tableName, List<string> propsDefs = null)
        {
            MethodResult res = MethodResult.OK;
            // Go through each selected object
            foreach (Address adress in adressList)
            {
                switch (adress.AddressType)
                {
                    case AddressType.PortAddress:
                        Port portGui = Statics.ItsIModel.ModelGetConfiguredElement<Port>(adress);
                        if (portGui != null)
                        {
                            //Retrieve all properties of the counter type from the network definition cache
                            List<IPropertyGui> counterProperties = portGui.GetCounterProperties(countertype, out res, propsDefs, tableName, rowIndex);
                            // Table name and row come from the arguments here, not from each
                            // property.
                            List<PropertyIdentifier> propids = GetTablePropIds(counterProperties, tableName, rowIndex);

                            // Send the counter definitions to the EM for caching
                            if (portGui.ElementManagerId != -1 && propids.Count > 0)
                            {
                                BWGetPropertyValues bwPropTask = new BWGetPropertyValues(propids, portGui, Selection.Measured, Statics.UserCookie, true);
                                bwPropTask.BwDoneEvent += BwGetMeasuredPropertyValues_BwDoneEvent;
                                bwPropTask.RunWorkerAsync();
                            }
                        }
                        break;
                    case AddressType.CardAddress:
                        ConfiguredCard cardGui = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(adress);
                        if (cardGui != null)
                        {
                            //Retrieve all properties of the counter type from the network definition cache
                            List<IPropertyGui> counterProperties = cardGui.GetCounterProperties(countertype, out res, propsDefs, tableName, rowIndex);
                            List<PropertyIdentifier> propids = GetTablePropIds(counterProperties, tableName, rowIndex);

                            // Send the counter definitions to the EM for caching
                            if (cardGui.ElementManagerId != -1 && propids.Count > 0)
                            {
                                BWGetPropertyValues bwPropTask = new BWGetPropertyValues(propids, cardGui, Selection.Measured, Statics.UserCookie, true);
                                bwPropTask.BwDoneEvent += BwGetMeasuredPropertyValues_BwDoneEvent;
                                bwPropTask.RunWorkerAsync();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the measured values from a finished request to the element carried in the event
        /// arguments, passing the dirty flag along. Arguments that are not PropertyDataEventArgs,
        /// or that have no property data, are ignored.
        /// </summary>
        private void BwGetMeasuredPropertyValues_BwDoneEvent(object sender, EventArgs e)
        {
            var bwResult = e as PropertyDataEventArgs;
            if (bwResult != null && bwResult.PropData != null)
            {
                bwResult.ModelElement.ProcessMeasuredPropData(bwResult.PropData, bwResult.IsDirty);
            }
        }

        /// <summary>
        /// Only port counters have column definitions; every other counter type returns null, so
        /// callers must handle null.
        /// </summary>
        public List<string> GetMonitoringColumDefinitions(EnumCounterType counterType)
        {
            if (counterType == EnumCounterType.Port)
            {
                // Columns come from the Values of PORTCOUNTERS_COL_DEF. Keys and Values of one
                // Dictionary enumerate in matching order, so this list lines up with
                // GetMonitoringPropertyDefinitions.
                return PORTCOUNTERS_COL_DEF.Values.ToList();
            }
            else
            {
                return null;
            }
        }

        public List<string> GetMonitoringPropertyDefinitions(EnumCounterType counterType)
        {
            if (counterType == EnumCounterType.Port)
            {
                // Property definitions are the Keys of the same dictionary, position for position
                // with the column list.
                return PORTCOUNTERS_COL_DEF.Keys.ToList();
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region ViewModelUpdaters

        /// <summary>
        /// Property notifier with aggregated model elements and links for NM model
        /// </summary>
        public ViewModelUpdater NmElementsNotifier { get { return nmElementsNotifier; } }
        /// <summary>
        /// Property notifier with aggregated model elements and links for NC model
        /// </summary>
        public ViewModelUpdater NcElementsNotifier { get { return ncElementsNotifier; } }
        /// <summary>
        /// Property notifier with aggregated model elements and links for configured EM model
        /// </summary>
        public ViewModelUpdater ConfiguredLinksNotifier { get { return configuredLinksNotifier; } }
        /// <summary>
        /// Property notifier with aggregated model elements and links for measured EM model
        /// </summary>
        public ViewModelUpdater MeasuredLinksNotifier { get { return measuredLinksNotifier; } }
        /// <summary>
        /// Property notifier with aggregated model elements and links for configured EM model
        /// when a new link is added and used by assurace. Used for auto refresh in Assurace tabs
        /// </summary>
        public ViewModelUpdater AssuranceNotifier { get { return assuranceNotifier; } }

        #endregion

        #region ViewModel subscription and notification
        /// <summary>
        /// Connects a view-model client to the notifier that matches the profile. All profiles use
        /// CompositionChanges except AssuranceElements, which uses AssuranceChanges. For the
        /// configured and measured model profiles, nothing happens if the root's ModelNotifier is
        /// not a ViewModelUpdater. A profile with no case is ignored, and client must be non-null
        /// because of the ToString call when logging.
        /// </summary>
        public void SubscribeViewModel(SubscriptionProfile subcribtionProfile, IViewModelUpdate client)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "SubscribeViewModel : {0} from client {1}", subcribtionProfile, client.ToString());
            switch (subcribtionProfile)
            {
                case SubscriptionProfile.ConfiguredModel:
                    (ConfiguredRoot.ModelNotifier as ViewModelUpdater)?.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Subscribe, client);
                    break;
                case SubscriptionProfile.MeasuredModel:
                    (MeasuredRoot.ModelNotifier as ViewModelUpdater)?.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Subscribe, client);
                    break;
                case SubscriptionProfile.ConfiguredLinks:
                    configuredLinksNotifier.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Subscribe, client);
                    break;
                case SubscriptionProfile.MeasuredLinks:
                    measuredLinksNotifier.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Subscribe, client);
                    break;
                case SubscriptionProfile.EntryPoints:
                    dcnEntryPointsNotifier.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Subscribe, client);
                    break;
                case SubscriptionProfile.ncElements:
                    ncElementsNotifier.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Subscribe, client);
                    break;
                case SubscriptionProfile.nmElements:
                    nmElementsNotifier.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Subscribe, client);
                    break;
                case SubscriptionProfile.Logging:
                    loggingNotifier.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Subscribe, client);
                    break;
                case SubscriptionProfile.AssuranceElements:
                    assuranceNotifier.ChangeSubscription(NotificationProfile.AssuranceChanges, SubscriptionType.Subscribe, client);
                    break;
            }
        }

        /// <summary>
        /// Mirror of SubscribeViewModel: the same profile-to-notifier mapping and the same
        /// notification profile per case, but with SubscriptionType.Unsubscribe. Call it with the
        /// profile used to subscribe, or the client stays registered with the other notifier.
        /// </summary>
        public void UnsubscribeViewModel(SubscriptionProfile subcribtionProfile, IViewModelUpdate client)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UnsubscribeViewModel : {0} from client {1}", subcribtionProfile, client.ToString());
            switch (subcribtionProfile)
            {
                case SubscriptionProfile.ConfiguredModel:
                    (ConfiguredRoot.ModelNotifier as ViewModelUpdater)?.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Unsubscribe, client);
                    break;
                case SubscriptionProfile.MeasuredModel:
                    (MeasuredRoot.ModelNotifier as ViewModelUpdater)?.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Unsubscribe, client);
                    break;
                case SubscriptionProfile.ConfiguredLinks:
                    configuredLinksNotifier.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Unsubscribe, client);
                    break;
                case SubscriptionProfile.MeasuredLinks:
                    measuredLinksNotifier.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Unsubscribe, client);
                    break;
                case SubscriptionProfile.EntryPoints:
                    dcnEntryPointsNotifier.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Unsubscribe, client);
                    break;
                case SubscriptionProfile.ncElements:
                    ncElementsNotifier.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Unsubscribe, client);
                    break;
                case SubscriptionProfile.nmElements:
                    nmElementsNotifier.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Unsubscribe, client);
                    break;
                case SubscriptionProfile.Logging:
                    loggingNotifier.ChangeSubscription(NotificationProfile.CompositionChanges, SubscriptionType.Unsubscribe, client);
                    break;
                case SubscriptionProfile.AssuranceElements:
                    assuranceNotifier.ChangeSubscription(NotificationProfile.AssuranceChanges, SubscriptionType.Unsubscribe, client);
                    break;
            }
        }

        #region ElementManager handling regardless if a gui window is open or not

        /// <summary>
        /// Sends one asynchronous all-nodes unsubscribe for configured property changes to each
        /// element manager key. Each outcome goes to BwUnSubscribe_BwDoneEvent.
        /// </summary>
        private void StateChangeSubscription_NoSubscribersLeftEvent()
        {
            //All subscribers for state changes are gone, tell the EM to stop sending state change notifications
            foreach (int key in IWCF_EMs.Keys)
            {
                BWUnSubscribe bwPropertyValuesTask = new BWUnSubscribe(AllNodesAddress.CreateAllNodesAddress(), EnumNdacServerId.eNdacElementManager, key, true, NotificationProfile.ConfiguredPropertyChanges, Statics.UserCookie);
                bwPropertyValuesTask.BwDoneEvent += BwUnSubscribe_BwDoneEvent;
                bwPropertyValuesTask.RunWorkerAsync();
            }
        }

        /// <summary>
        /// First subscriber added
        /// </summary>
        private void StateChangeSubscription_FirstSubscriberAddedEvent()
        {
            // First subscriberadded for state changes, tell the EM to start sending state change notifications
            foreach (int key in IWCF_EMs.Keys)
            {
                BWSubscribe bwPropertyValuesTask = new BWSubscribe(AllNodesAddress.CreateAllNodesAddress(), EnumNdacServerId.eNdacElementManager, key, true, NotificationProfile.ConfiguredPropertyChanges, Statics.UserCookie);
                bwPropertyValuesTask.BwDoneEvent += BwSubscribe_BwDoneEvent;
                bwPropertyValuesTask.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Last gui viewmodel updater has unsubscribes for state changes
        /// Treat it like there are no more viewmodelupdate left, remove all state and modeldata log subscriptions
        /// </summary>
        private void NmStateChangeSubscription_NoSubscribersLeftEvent()
        {
            // Each network monitor gets three separate unsubscribes, for all nodes, all groups and
            // all links, matching the three subscriptions made when the first subscriber is added.
            foreach (int key in IWCF_NMs.Keys)
            {
                BWUnSubscribe bwPropertyValuesTask = new BWUnSubscribe(AllNodesAddress.CreateAllNodesAddress(), EnumNdacServerId.eNdacNetworkMonitor, key, true, NotificationProfile.ConfiguredPropertyChanges, Statics.UserCookie);
                bwPropertyValuesTask.BwDoneEvent += BwUnSubscribe_BwDoneEvent;
                bwPropertyValuesTask.RunWorkerAsync();

                BWUnSubscribe bwPropertyValuesTaskG = new BWUnSubscribe(AllGroupsAddress.CreateAllGroupsAddress(), EnumNdacServerId.eNdacNetworkMonitor, key, true, NotificationProfile.ConfiguredPropertyChanges, Statics.UserCookie);
                bwPropertyValuesTaskG.BwDoneEvent += BwUnSubscribe_BwDoneEvent;
                bwPropertyValuesTaskG.RunWorkerAsync();

                BWUnSubscribe bwPropertyValuesTaskL = new BWUnSubscribe(AllLinksAddress.CreateAllLinksAddress(), EnumNdacServerId.eNdacNetworkMonitor, key, true, NotificationProfile.ConfiguredPropertyChanges, Statics.UserCookie);
                bwPropertyValuesTaskL.BwDoneEvent += BwUnSubscribe_BwDoneEvent;
                bwPropertyValuesTaskL.RunWorkerAsync();

            }
        }

        /// <summary>
        /// For each network monitor, starts a refresh of all group states and all link states, then
        /// subscribes to changes for all nodes, all groups and all links. All five workers run
        /// asynchronously, so the code does not fix the order in which they finish.
        /// </summary>
        private void NmStateChangeSubscription_FirstSubscriberAddedEvent()
        {
            foreach (int key in IWCF_NMs.Keys)
            {
                BWUpdateAllGroupStates bwUpdateAllGroupStates = new BWUpdateAllGroupStates(key);
                bwUpdateAllGroupStates.UpdateAllGroupStatesDone += BwUpdateAllGroupStates_BwDoneEvent;
                bwUpdateAllGroupStates.RunWorkerAsync();

                BWUpdateAllLinkStates bwUpdateAllLinkStates = new BWUpdateAllLinkStates(key);
                bwUpdateAllLinkStates.BwDoneEvent += BwUpdateAllLinkStates_BwDoneEvent;
                bwUpdateAllLinkStates.RunWorkerAsync();

                 BWSubscribe bwPropertyValuesTask = new BWSubscribe(AllNodesAddress.CreateAllNodesAddress(), EnumNdacServerId.eNdacNetworkMonitor, key, true, NotificationProfile.ConfiguredPropertyChanges, Statics.UserCookie);
                bwPropertyValuesTask.BwDoneEvent += BwSubscribe_BwDoneEvent;
                bwPropertyValuesTask.RunWorkerAsync();

                BWSubscribe bwPropertyValuesTaskG = new BWSubscribe(AllGroupsAddress.CreateAllGroupsAddress(), EnumNdacServerId.eNdacNetworkMonitor, key, true, NotificationProfile.ConfiguredPropertyChanges, Statics.UserCookie);
                bwPropertyValuesTaskG.BwDoneEvent += BwSubscribe_BwDoneEvent;
                bwPropertyValuesTaskG.RunWorkerAsync();

                BWSubscribe bwPropertyValuesTaskL = new BWSubscribe(AllLinksAddress.CreateAllLinksAddress(), EnumNdacServerId.eNdacNetworkMonitor, key, true, NotificationProfile.ConfiguredPropertyChanges, Statics.UserCookie);
                bwPropertyValuesTaskL.BwDoneEvent += BwSubscribe_BwDoneEvent;
                bwPropertyValuesTaskL.RunWorkerAsync();
    
            }
        }

        /// <summary>
        /// The group state refresh outcome is not examined here.
        /// </summary>
        private void BwUpdateAllGroupStates_BwDoneEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Logs a warning when the link state refresh failed, unless the first error's SimpleCode
        /// is 5. A failed result needs at least one entry in ErrorCodes, because index 0 is read.
        /// </summary>
        private void BwUpdateAllLinkStates_BwDoneEvent(object sender, EventArgs e)
        {
            var result = e as BWResultEventArgs;
            if (result != null)
                if (result.Result != null)
                    if (!result.Result.Success && result.Result.ErrorCodes[0].SimpleCode != 5)
                        Logging.Write(KnownTracer.GUI, TracingLevel.Warning,"Update All Link States failed: {0}", (e as BWResultEventArgs).Result.ErrorCodes[0].ErrorText.ToString());
        }


        #endregion

        /// <summary>
        /// Registers the subscriber with stateChangeSubscription; the result AddSubscriber writes
        /// is not examined here.
        /// </summary>
        public void SubscribeStateChanges(IViewModelUpdate subscriber)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "SubscribeEmStateChanges from {0}", subscriber.ToString());
            MethodResult methodResult = new MethodResult();
            stateChangeSubscription.AddSubscriber(subscriber, ref methodResult);
        }
        #endregion
    }
}
