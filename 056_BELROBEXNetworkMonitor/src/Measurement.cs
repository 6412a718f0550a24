/*
 * Provides the common base for measurements. Subclasses supply the nodes used, the start and stop
 * logic and the result updates, while this class keeps the state objects, the numbered results and
 * the monitored elements by role. Start checks preconditions, adds a new result and asks the
 * current state to go to Running. A separate thread from StartThread then runs Run: every
 * UpdateInterval seconds it either updates results or, outside Running, checks for node reboots,
 * and it moves the measurement between Running, ConnectionLost, Failed and Idle. Every assignment
 * to State saves the status and sends assurance notifications, and Deserialize restores results
 * and status from the database.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkMonitor.Assurance;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Top level measurement class with all common functionality.
    /// </summary>
    public abstract class Measurement <ParamType, PersistentPropertiesType> : IMeasurement, IDisposable, ISerializable
        where ParamType : MeasurementParameters
        where PersistentPropertiesType : PersistentProperties
    {
        /// <summary>
        /// An admin, trusted cookie passed to each node's AssuranceNodeChecks in
        /// CheckPreconditions.
        /// </summary>
        private Cookie trustedCookie;

        /// <summary>
        /// A new measurement of the given parameters (their Summary names its type): idle, without
        /// results, monitoring the elements its parameters name, and registered for the domain
        /// events it handles (Dispose unregisters it). It gets a database id when serialized.
        /// </summary>
        protected Measurement(string name, MeasurementParameters param)
        {
            Name = name;
            // Throws InvalidCastException when param is not a ParamType; MeasurementFactory's
            // catch logs the failure and returns null.
            Parameters = (ParamType)param;
            PersistentProps = Activator.CreateInstance<PersistentPropertiesType>();
            DatabaseId = -1;
            trustedCookie = new Cookie { IsAdmin = true, IsTrusted = true };
            results = new ThreadsafeDictionary<int, IResult>();
            monitoredElements = new ThreadsafeDictionary<string, IMonitoredElement>();
            // InitState runs first so the state objects exist. InitMonitoredElements is called
            // here, before any derived constructor body runs, so an override can only rely on
            // Name, Parameters and the fields set above.
            InitState();
            InitMonitoredElements();
            Common.DomainEvents.Register(this);
        }

        /// <summary>
        /// A measurement stored in the database: Deserialize reads its parameters, properties,
        /// elements and results.
        /// </summary>
        protected Measurement(string name, Belrobex_Measurement dbMeasurement)
        {
            Name = name;
            // Parameters start as an empty instance here, and unlike the other constructor
            // InitMonitoredElements is not called.
            Parameters = Activator.CreateInstance<ParamType>();
            PersistentProps = Activator.CreateInstance<PersistentPropertiesType>();
            DatabaseId = dbMeasurement.Measurement_Id;
            trustedCookie = new Cookie { IsAdmin = true, IsTrusted = true };
            results = new ThreadsafeDictionary<int, IResult>();
            monitoredElements = new ThreadsafeDictionary<string, IMonitoredElement>();
            InitState();
            Common.DomainEvents.Register(this);
        }

        public abstract bool IsServiceModificationAllowed(Address address, ServiceModificationType modificationType);

        #region state transition related methods

        public abstract List<INode> NodesUsedForMeasurement { get; }
        public abstract void StartMeasuring(ref MethodResult result);
        public abstract void StopMeasuring(ref MethodResult result);
        public abstract void VerifyStopMeasurement(ref MethodResult result);
        public abstract string ResultDetailsTypeName { get; }
        /// <summary>
        /// Number of one-second ticks in Run between two calls to UpdateResults.
        /// </summary>
        public abstract int UpdateInterval { get; }

        /// <summary>
        /// Called by Run while Running; a failed result moves the measurement to ConnectionLost.
        /// </summary>
        public abstract void UpdateResults(ref MethodResult result);

        /// <summary>
        /// Run ends its loop once this returns true with a successful result.
        /// </summary>
        public abstract bool IsCompleted(ref MethodResult result);

        public abstract void InitMonitoredElements();

        public abstract void AddAddressesToParameters();

        #endregion
        
        public abstract byte[] ExportResults(List<Address> measurementResultAddresses, ref MethodResult result);

        public abstract void CheckCreationParameters(ref MethodResult result);

        #region Properties
        public string Name { get; set; }

        public ParamType Parameters { get; set; }

        public PersistentPropertiesType PersistentProps { get; set; }

        /// <summary>
        /// Returns a snapshot copy; AddMonitoredElement is the way to change the set.
        /// </summary>
        public Dictionary<string, IMonitoredElement> MonitoredElements
        {
            get { return new Dictionary<string, IMonitoredElement>(monitoredElements); }
        }

        public bool IsMonitoring(IMonitoredElement element)
        {
            return monitoredElements.Values.Contains(element);
        }

            public MeasurementParameters GetMeasurementParameters() 
        {
            AddAddressesToParameters();
            return Parameters; 
        }

        public PersistentProperties GetPersistentProperties() { return PersistentProps; }

        public long DatabaseId { get; internal set; }


        /// <summary>
        /// Built from Name on every read.
        /// </summary>
        public Address Address
        {
            get { return Address.CreateMeasurementAddress(Name); }
        }

        /// <summary>
        /// Returns the live dictionary, keyed by result index, not a copy.
        /// </summary>
        public ThreadsafeDictionary<int, IResult> Results
        {
            get { return results; }
        }

        public int LatestResultIndex { get { return latestResultIndex; } }

        public Thread Thread
        {
            get { return thread; }
            set { thread = value; }
        }

        public bool ThreadStopping { get; set; }

        
        private INMAssuranceNotificationHandler AssuranceNotificationHandler
        {
            get { return IoContainer.Container.GetInstanceOf<INMAssuranceNotificationHandler>(); }
        }

        protected INetworkMonitor NetworkMonitor
        {
            get { return IoContainer.Container.GetInstanceOf<INetworkMonitor>(); }
        }

        #endregion

        #region State handling
        /// <summary>
        /// sets the new state, initializes all state variables as required and sends notifications for the new state
        /// </summary>
        public IMeasurementState State
        {
            get
            {
                return state;
            }
            // Every assignment writes the status into the summary and into the persistent
            // properties, saves the properties and notifies listeners; errors from the save stay
            // in the local result and are not reported to the caller.
            set
            {
                state = value;
                // Status lives in Parameters.Summary, so the summary sent below already carries
                // the new status.
                Status = value.StatusEnum;
                PersistentProps.Status = (int)value.StatusEnum;
                MethodResult result = new MethodResult();

                SerializePersistentProperties(ref result);
                AssuranceNotificationHandler.MeasurementSummaryChanged(Address, Parameters.Summary);
                // The tile notification gets the current running and failed measurement lists from
                // NetworkMonitor.
                AssuranceNotificationHandler.TileNotification(NetworkMonitor.GetRunningMeasurements(), NetworkMonitor.GetFailedMeasurements());
            }
        }

        public MeasurementStatus Status
        {
            get { return Parameters.Summary.Status; }
            private set { Parameters.Summary.Status = value; }
        }
        /// <summary>
        /// True in Failed, Running and ConnectionLost; false in Idle and Invalid.
        /// </summary>
        public bool IsLoadedInNode
        {
            get
            {
                List<MeasurementStatus> loadedStates =
                    new List<MeasurementStatus>() { MeasurementStatus.Failed, MeasurementStatus.Running, MeasurementStatus.ConnectionLost };
                return loadedStates.Contains(Status);
            }
        }

        /// <summary>
        /// The start time of the latest result, or the current time when there is no result yet;
        /// CheckForNodeReboots compares node boot times against it.
        /// </summary>
        public DateTime LoadTime
        {
            get
            {
                var result = DateTime.Now;
                if (Results.ContainsKey(LatestResultIndex))
                {
                    result = Results[LatestResultIndex].StartTime;
                }
                return result; 
            }
        }

        /// <summary>
        /// All possible states available for this measurement.
        /// These states are created in InitState() and are shared by all measurement instances.
        /// Available states:
        /// StateIdle,
        /// StateRunning, 
        /// StateFailed,
        /// StateConnectionLost,
        /// StateInvalid
        /// </summary>
        public IMeasurementState StateIdle { get; internal set; }
        public IMeasurementState StateRunning { get; internal set; }
        public IMeasurementState StateFailed { get; internal set; }
        public IMeasurementState StateConnectionLost { get; internal set; }
        public IMeasurementState StateInvalid { get; internal set; }

        /// <summary>
        /// Each state object is resolved from the container, with this measurement as its
        /// "measurement" argument.
        /// </summary>
        private void InitState()
        {
            StateIdle = IoContainer.Container.GetInstanceOf<IMeasurementStateIdle>(new Dictionary<string, object> { { "measurement", this } });
            StateRunning = IoContainer.Container.GetInstanceOf<IMeasurementStateRunning>(new Dictionary<string, object> { { "measurement", this } });
            StateFailed = IoContainer.Container.GetInstanceOf<IMeasurementStateFailed>(new Dictionary<string, object> { { "measurement", this } });
            StateConnectionLost = IoContainer.Container.GetInstanceOf<IMeasurementStateConnectionLost>(new Dictionary<string, object> { { "measurement", this } });
            StateInvalid = IoContainer.Container.GetInstanceOf<IMeasurementStateInvalid>(new Dictionary<string, object> { { "measurement", this } });
            // Assigns the field rather than State, so construction neither saves the status nor
            // sends notifications; a measurement starts out Idle.
            state = StateIdle;
        }

        #endregion

        #region IDisposable implementation

        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// Only the first call does anything. Clearing threadRunning makes a running Run loop exit
        /// after its current tick and then go to Idle.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    threadRunning = false;
                    // Dispose managed resources
                }
                // Unregister from DomainEvents
                Common.DomainEvents.Unregister(this);
                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        #region thread related methods

        private ThreadsafeDictionary<int, IResult> results;
        private ThreadsafeDictionary<string, IMonitoredElement> monitoredElements;
        private ThreadsafeDictionary<string, Address> cachedDatabaseLinkedElements;
        private Thread thread;
        /// <summary>
        /// This is a thread save method.
        /// </summary>
        public IResult GetResult(Address address, ref MethodResult result)
        {
            // Results are keyed by the address Id; a missing key adds resultDoesNotExist and
            // returns null.
            if (results.ContainsKey(address.Id))
            {
                return results[address.Id];
            }

            result.AddErrorCode(new NMMethodResult(NMErrorCode.resultDoesNotExist, new object[] { address }));

            return null;
        }

        /// <summary>
        /// This is a thread save method.
        /// </summary>
        public void DeleteResult(Address address, ref MethodResult result)
        {
            // A removed result is announced with ResultDeleted; a missing one only adds
            // resultDoesNotExist.
            if (results.ContainsKey(address.Id))
            {
                results.Remove(address.Id);
                AssuranceNotificationHandler.ResultDeleted(address);
            }
            else
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.resultDoesNotExist, new object[] { address }));
            }
        }

        /// <summary>
        /// sets the measurement to state invalid so that is unusable 
        /// </summary>
        public void InvalidateMeasurement(string reason = "unknown reason")
        {
            Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Debug, "Invalidating measurement {0} (type: {1}); Reason: {2}", Name, GetType().Name, reason);
            // Goes through the State setter, so the Invalid status is saved and notified, and
            // IsValidMeasurement then stops Start.
            State = StateInvalid;
        }

        /// <summary>
        /// is the measurement currently invalid?
        /// </summary>
        /// <returns>true if it is valid false if it is invalid</returns>
        public bool IsValidMeasurement(ref MethodResult result)
        {
            var isValid = State != StateInvalid;
            if (!isValid)
                result.AddErrorCode(new NMMethodResult(NMErrorCode.cannotRunInvalidatedMeasurement));
            return isValid;
        }

        #endregion

        #region Additional PW related services

        public List<int> PseudowireIds { get; private set; }

        #endregion

        public IMonitoredElement UsedService { get; private set; }

        public IMonitoredElement UsedConnection { get; private set; }

        /// <summary>
        /// check if all preconditions for starting the measurement are fulfilled
        /// </summary>
        public virtual void CheckPreconditions(ref MethodResult result)
        {
            // Node checks run only for a valid measurement, and each node's errors are merged into
            // result.
            if (IsValidMeasurement(ref result))
            {
                foreach (INode node in NodesUsedForMeasurement)
                {
                    MethodResult tempResult;
                    node.ElementManager.AssuranceNodeChecks(node.GetElementAddress(), trustedCookie, out tempResult);
                    result.AddErrorCodes(tempResult);
                }
            }

            // The count check is skipped whenever result already holds an error, including errors
            // the caller passed in.
            if (result.Success)
            {
                CheckMeasurementCount(result);
            }
        }

        /// <summary>
        /// Reports each of this measurement's nodes that already appears in at least
        /// MaxMeasurementsPerNode running measurements. Example: with a limit of 2, if running
        /// measurements M1 and M2 both count node N and this one also uses N, then N has 2 running
        /// users, 2 &gt;= 2, and maxMeasurementsPerNodeReached names N; with only M1 the check
        /// passes. This measurement counts itself only if it is already Running.
        /// </summary>
        private void CheckMeasurementCount(MethodResult result)
        {
            var maxMeasurementsPerNode = NetworkMonitor.MaxMeasurementsPerNode;

            var runningMeasurements =
                NetworkMonitor.Measurements.Values.Where(c => c.State.StatusEnum == MeasurementStatus.Running).ToList();

            // Nodes of running measurements that this measurement also uses, one entry per
            // occurrence; repeats are merged by address below.
            IList<INode> nodes = runningMeasurements
                .SelectMany(c => c.NodesUsedForMeasurementCount)
                .Where(node => NodesUsedForMeasurement.Contains(node)).ToList();

            // Groups by node address, maps each address to the running measurements that use it,
            // and keeps the names of nodes at or over the limit.
            var temp = nodes
                        .Select(node => node.ElementAddress).Distinct().ToList()
                        .ToDictionary(
                                    address => nodes.First(node => node.ElementAddress.Equals(address)),
                                    address => runningMeasurements.Where(measurement => measurement.NodesUsedForMeasurementCount.Any(node => node.ElementAddress.Equals(address))).ToList())
                        .Where(c => c.Value.Count >= maxMeasurementsPerNode)
                        .Select(c => c.Key.Name)
                        .ToArray();

            if (temp.Length > 0)
            {
                var nodeName = string.Join(", ", temp);
                result.AddErrorCode(new NMMethodResult(NMErrorCode.maxMeasurementsPerNodeReached, nodeName, Name, maxMeasurementsPerNode));
            }
        }

        /// <summary>
        /// Nodes counted against the per-node limit; the default is MonitoredNodes, and subclasses
        /// may override it.
        /// </summary>
        public virtual List<INode> NodesUsedForMeasurementCount
        {
            get { return this.MonitoredNodes; }
        }

        /// <summary>
        /// pseudo state transition from Idle to Running, sets state variables and starts the measurement. 
        /// </summary>
        /// <param name="result">method result contains errors if the start transition was not successful</param>
        public void Start(ref MethodResult result)
        {
            CheckPreconditions(ref result);

            if (result.Success)
            {
                // The new result is added before the transition, so LoadTime and Run's
                // notifications refer to the result of this run.
                AddNewResult();
                State.GoToRunning(ref result);
            }
        }

        /// <summary>
        /// pseudo state transition to Idle, sets state variables and stops the measurement.
        /// </summary>
        /// <param name="result"> method result containa the error if the transition was not successful</param>
        public void Stop(ref MethodResult result)
        {
            // While the thread runs, clearing the flag lets Run finish its current tick and make
            // the Idle transition itself; otherwise the state goes to Idle directly.
            if (threadRunning)
            {
                threadRunning = false;
            }
            else
            {
                State.GoToIdle(ref result);
            }
        }
        
        /// <summary>
        /// Starts a new thread, named after the measurement, that runs Run until Stop, completion,
        /// failure or Dispose ends the loop.
        /// </summary>
        public void StartThread()
        {
            Thread = new Thread(new ThreadStart(Run));
            Thread.Name = string.Format("Measurement {0} thread", Name);
            Thread.Start();
        }

        /// <summary>
        /// This method periodically checks the state of the measurement on the instrumentation nodes and gradually updates its results
        /// </summary>
        public void Run()
        {
            MethodResult result = new MethodResult();
            try
            {
                threadRunning = true;
                int counter = 0;

                do
                {
                    result.Clear();

                    // One tick per second, with work done only every UpdateInterval ticks: with an
                    // interval of 5, on ticks 5, 10, 15 and so on.
                    Thread.Sleep(1000);

                    counter++;

                    if (counter >= UpdateInterval)
                    {
                        counter = 0;
                        if (State.StatusEnum == MeasurementStatus.Running)
                        {
                            UpdateResults(ref result);
                            Results[LatestResultIndex].SendNotification();

                            // completed holds the negation of IsCompleted, so the loop keeps going
                            // only while IsCompleted reports false.
                            bool completed = !IsCompleted(ref result);
                            if (result.Success)
                            {
                                threadRunning &= completed;
                            }
                            else
                            {
                                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "Measurement {0} updating failed {1}", Name, result);
                                // After a failed update the state goes to ConnectionLost and the
                                // loop keeps running, so later ticks take the reboot-check branch
                                // below.
                                State.GoToConnectionLost(ref result);
                            }
                        }
                        else
                        {
                            // Outside Running, for example after ConnectionLost or a restored
                            // status, the nodes are checked for reboots. This call can block for
                            // up to TimeoutOnlineNodes plus TimeoutReachableNodes, and if the
                            // check itself fails the state is left as it is until a later tick.
                            bool nodesRebooted = CheckForNodeReboots(ref result);
                            if (result.Success)
                            {
                                if (nodesRebooted)
                                {
                                    // After a reboot since load the state goes to Failed and the
                                    // loop ends; without one the measurement goes back to Running.
                                    State.GoToFailed(ref result);
                                    threadRunning = false;
                                }
                                else
                                {
                                    State.GoToRunning(ref result);
                                }
                            }
                        }
                    }
                
                } while (threadRunning);

                // Cleared so that errors from the last tick do not carry into the Idle transition.
                result.Clear();
                State.GoToIdle(ref result);
            }
            catch (ThreadAbortException)
            {
                // An aborted thread is only logged, and the state is not changed.
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "Measurement {0} thread stopped.", Name);
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "Measurement thread {0} stopped with exception: {1}", Name, ex.ToString());

                // Any other exception sends the state to Failed, using the result of the
                // interrupted tick.
                State.GoToFailed(ref result);
            }
        }

        private void AddNewResult()
        {
            // Indices start at 1 for a new measurement because latestResultIndex starts at 0;
            // Deserialize raises it past the restored ids.
            latestResultIndex++;
            var result = new Result(latestResultIndex, this, ResultDetailsTypeName);
            results.Add(latestResultIndex, result);
            AssuranceNotificationHandler.ResultAdded(result.Address, result.Details.Summary);
            // The result is announced before it is serialized.
            result.Serialize();
        }

        /// <summary>
        /// Limits for the two waits in CheckForNodeReboots: up to one hour for nodes to leave the
        /// Measuring connection state, then up to ten minutes for every node to be Reachable with a
        /// readable uptime.
        /// </summary>
        public virtual TimeSpan TimeoutOnlineNodes
        {
            get {return TimeSpan.FromHours(1);}
        }
        public virtual TimeSpan TimeoutReachableNodes
        {
            get {return TimeSpan.FromMinutes(10);}
        }

        /// <summary>
        /// Check if the nodes where checked before the measurements started were rebooted.
        /// </summary>
        /// <param name="result">A MethodResult to reflect the success or failure of the operation.</param>
        public bool CheckForNodeReboots(ref MethodResult result)
        {
            const int checkInterval = 1000;

            // Stays true if the second wait times out, so a run that cannot be confirmed counts as
            // rebooted.
            bool rebootDetected = true;

            TimeSpan timeoutOnlineNodes = TimeoutOnlineNodes;
            TimeSpan timeoutReachableNodes = TimeoutReachableNodes;

            // Wait for all nodes to reach a time when they came back from a reboot
            // or the timeout is hit.
            bool allNodesOnline = false;
            DateTime stopTime = DateTime.Now + timeoutOnlineNodes;
            // The first phase polls every second until no monitored node is in the Measuring
            // state; with no monitored nodes it ends at once.
            while (!allNodesOnline && DateTime.Now < stopTime)
            {
                allNodesOnline = true;
                foreach (var node in MonitoredNodes)
                {
                    if (node.GetConnectionState() == ConnectionState.Values.Measuring)
                    {
                        allNodesOnline = false;
                        break;
                    }
                }

                if (!allNodesOnline)
                {
                    Thread.Sleep(checkInterval);
                }
            }

            // Return true if we timed out.
            if (!allNodesOnline) return true;

            // The second phase needs every node Reachable with a successful uptime read in a
            // single pass; an unreachable node or a failed read sets null, and the pass is retried
            // a second later.
            stopTime = DateTime.Now + timeoutReachableNodes;
            while (DateTime.Now < stopTime)
            {
                bool? rebootResult = false;
                foreach (var node in MonitoredNodes)
                {
                    if (node.GetConnectionState() == ConnectionState.Values.Reachable)
                    {
                        TimeSpan uptime = node.GetUptime(ref result);
                        if (result.Success)
                        {
                            // Boot time is now minus uptime: at 12:00 with 30 minutes of uptime
                            // the node booted at 11:30, which is after a load time of 11:00, so a
                            // reboot is reported.
                            if ((DateTime.Now - uptime) > LoadTime)
                            {
                                //node booted after load. node rebooted.
                                rebootResult = true;
                                break;
                            }
                        }
                        else
                        {
                            rebootResult = null;
                            break;
                        }
                    }
                    else
                    {
                        rebootResult = null;
                        break;
                    }
                }

                // A pass with a definite answer ends the wait, giving false when every node booted
                // before the load time.
                if (rebootResult != null)
                {
                    rebootDetected = rebootResult.Value;
                    break;
                }
                Thread.Sleep(checkInterval);

            }
            return rebootDetected;
        }

        /// <summary>
        /// Replaces any element already stored under the role name.
        /// </summary>
        public void AddMonitoredElement(string roleName, IMonitoredElement monitoredElement)
        {
            if (monitoredElements.ContainsKey(roleName))
            {
                monitoredElements.Remove(roleName);
            }

            monitoredElements.Add(roleName, monitoredElement);
        }

        /// <summary>
        /// Before the lookup, any cached database-linked addresses are resolved and stored under
        /// their role names. The cache is dropped only when every address resolves, so failed ones
        /// are retried on the next call. Returns null when the role is absent or its element is not
        /// a T.
        /// </summary>
        public T RetrieveMonitoredElement<T>(string roleName) where T : class, IMonitoredElement
        {
            T result = null;

            if (cachedDatabaseLinkedElements != null)
            {
                var cachedInitSuccess = true;
                foreach (var entry in cachedDatabaseLinkedElements)
                {
                    MethodResult matrixTypeResult = MethodResult.OK;
                    var monitoredElement = FindMonitoredElement(entry.Value, ref matrixTypeResult);
                    if ((monitoredElement != null) && (matrixTypeResult.Success))
                    {
                        AddMonitoredElement(entry.Key, monitoredElement);
                    }
                    else
                    {
                        cachedInitSuccess = false;
                    }
                }

                if (cachedInitSuccess)
                {
                    cachedDatabaseLinkedElements = null; // Cleanup
                }
            }

            if (monitoredElements.ContainsKey(roleName))
            {
                result = monitoredElements[roleName] as T;
            }
            return result;
        }

        /// <summary>
        /// Overridable lookup used for the cached elements; the default asks NetworkMonitor.
        /// </summary>
        public virtual IMonitoredElement FindMonitoredElement(Address address, ref MethodResult result)
        {
            return this.NetworkMonitor.GetElement<IMonitoredElement>(address, ref result);
        }

        /// <summary>
        /// provides a list of those nodes that the measurement monitors. This allows us to see e.g. if all sorts of nodes
        /// are online so we know if we have to possibility to test a service etc.
        /// </summary>
        public virtual List<INode> MonitoredNodes 
        {
            get
            {
                List<INode> result = new List<INode>();

                // Only elements with a node address that also implement INode are included, each
                // of them once.
                foreach (IMonitoredElement monitoredElement in monitoredElements.Values)
                {
                    if (monitoredElement.ElementAddress.AddressType == AddressType.NodeAddress)
                    {
                        INode node = monitoredElement as INode;

                        if (node != null)
                        {
                            result.AddIfNotInList(node);
                        }
                    }
                }

                return result;
            }
        }

        #region serialization
        private IMeasurementSerializer Serializer { get { return IoContainer.Container.GetInstanceOf<IMeasurementSerializer>(); } }

        public void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            // DatabaseId is set from the value the serializer returns.
            DatabaseId = Serializer.Serialize(this, transactionId, ref result);
        }

        public void SerializePersistentProperties(ref MethodResult result)
        {
            Serializer.SerializePersistentProperties(this, ref result);
        }

        public void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            // deserializationInfo[0] must be the Belrobex_Measurement row; any other type is
            // passed on as null.
            Serializer.Deserialize(this.NetworkMonitor, this, deserializationInfo[0] as Belrobex_Measurement, ref result);

            //ensure the Results-ids are not used by the newly constructed measurement
            foreach (var entry in Results)
            {
                // Example: restored results 1 and 3 give latestResultIndex 3, so the next
                // AddNewResult uses 4.
                latestResultIndex = Math.Max(latestResultIndex, entry.Key);
            }

            //go into state according to the deserialized status (result of last start or stop transition)
            MeasurementStatus status = (MeasurementStatus)PersistentProps.Status;
            IMeasurementState newState = null;
            bool startThread = false;
            // Only Running and ConnectionLost restart the thread; Failed, Idle and Invalid are
            // restored without one.
            switch (status)
            {
                case MeasurementStatus.ConnectionLost:
                    newState = StateConnectionLost;
                    startThread = true;
                    break;
                case MeasurementStatus.Failed:
                    newState = StateFailed;
                    break;
                case MeasurementStatus.Idle:
                    newState = StateIdle;
                    break;
                case MeasurementStatus.Invalid:
                    newState = StateInvalid;
                    break;
                case MeasurementStatus.Running:
                    newState = StateRunning;
                    startThread = true;
                    break;

            }
            // Goes through the State setter, so the restored status is saved and notified again.
            State = newState;
            if (startThread)
            {
                StartThread();
            }

        }

        public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            Serializer.Unserialize(this, transactionId, ref result);
        }

        private void CheckSchedulePreconditions(ref MethodResult result)
        {
        }

        #endregion

        private int latestResultIndex;
        private IMeasurementState state;
        private bool threadRunning;
    }
}
