using System;
using System.Collections.Generic;
using System.Threading;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// This interface shall be used for all connection
    /// point checks. A connection point check is used to
    /// check the integrity of a defined touch point in the
    /// network.
    /// </summary>
    public interface IMeasurement : IDisposable, ISerializable
    {
        /// <summary>
        /// Identifies this measurement to the domain model; result addresses passed to GetResult
        /// and DeleteResult are resolved against it.
        /// </summary>
        Address Address { get; }

        /// <summary>
        /// List of the received results. The keys are the
        /// transaction numbers.
        /// </summary>
        ThreadsafeDictionary<int, IResult> Results { get; }

        /// <summary>
        /// Creates and starts the worker thread that runs the update cycles; Thread holds it while
        /// the check is in progress.
        /// </summary>
        void StartThread();

        /// <summary>
        /// The thread performing the check. Will be null, when the
        /// check is not in progress.
        /// </summary>
        Thread Thread { get; set; }

        /// <summary>
        /// Set to ask the worker thread to leave its loop; the thread is expected to poll it rather
        /// than be aborted, and Thread becomes null once it has finished.
        /// </summary>
        bool ThreadStopping { get; set; }

        /// <summary>
        /// Start the check processing.
        /// </summary>
        /// <param name="result">
        /// The result of the operation.
        /// </param>
        void Start(ref MethodResult result);

        /// <summary>
        /// Stop the check processing.
        /// </summary>
        /// <param name="result">
        /// The result of the operation.
        /// </param>
        void Stop(ref MethodResult result);

        /// <summary>
        /// Returns the index of the latest result.
        /// </summary>
        int LatestResultIndex { get; }

        /// <summary>
        /// Requests the result of the measurement with the given
        /// address.
        /// </summary>
        /// <param name="address">
        /// The address of the result. PositiveNumber(1)=latest result, NegativeNumber(-x)=state
        /// </param>
        /// <param name="result">
        /// The result of the operation.
        /// </param>
        /// <returns>
        /// The result with the given address or null, if the result was not
        /// found.
        /// </returns>
        IResult GetResult(Address address, ref MethodResult result);

        /// <summary>
        /// Deletes the result with the given address.
        /// </summary>
        /// <param name="address">
        /// The address of the result.
        /// PositiveNumber(1) = latest result
        /// NegativeNumber(-x) = state
        /// </param>
        /// <param name="result">
        /// The result of the operation.
        /// </param>
        void DeleteResult(Address address, ref MethodResult result);

        /// <summary>
        /// Exports the given measurement results to a byte array in csv format.
        /// </summary>
        /// <param name="measurementResultAddresses">list of measurement results to be exported.</param>
        /// <param name="result">Will be set to OK if the export was successful.</param>
        /// <returns>Returns an array of bytes which contains the csv export.</returns>
        byte[] ExportResults(List<Address> measurementResultAddresses, ref MethodResult result);

        /// <summary>
        /// Performs some checks before the measurement may be added to the domain model.
        /// For example if some required preconditions are met, or not.
        /// Should be called after start() and GetConfigurationFromAgent().
        /// </summary>
        /// <param name="result">The result of the operation.</param>
        void CheckPreconditions(ref MethodResult result);

        /// <summary>
        /// starts the measurement.
        /// </summary>
        /// <param name="result">The result of the operation.</param>
        void StartMeasuring(ref MethodResult result);

        /// <summary>
        /// stops the measurement.
        /// </summary>
        /// <param name="result">The result of the operation.</param>
        void StopMeasuring(ref MethodResult result);

        /// <summary>
        /// stops the measurement and do some verification.
        /// </summary>
        /// <param name="result">The result of the operation.</param>
        void VerifyStopMeasurement(ref MethodResult result);

        /// <summary>
        /// Type name handed to IResultFactory.CreateResultDetails to build the details object for
        /// each new result of this measurement.
        /// </summary>
        string ResultDetailsTypeName { get; }

        /// <summary>
        /// The update interval in seconds.
        /// </summary>
        int UpdateInterval { get; }

        /// <summary>
        /// The id of this measurement in the database. The id will
        /// be zero if it is not serialized to the database.
        /// </summary>
        long DatabaseId { get; }

        /// <summary>
        /// The name of the configuration.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// All monitored elements.
        /// </summary>
        Dictionary<string, IMonitoredElement> MonitoredElements { get; }

        /// <summary>
        /// Updates the latest results. The operation communicates with
        /// the network elements and performs the next update cycle.
        /// </summary>
        /// <param name="result">
        /// The result of the operation.
        /// </param>
        void UpdateResults(ref MethodResult result);

        /// <summary>
        /// Determines whether the measurement has been completed or not (e.g. if duration has expired).
        /// </summary>
        /// <param name="result">BELROBEX result</param>
        /// <returns>true if the measurements was completed, false otherwise</returns>
        bool IsCompleted(ref MethodResult result);

        /// <summary>
        /// Checks if the measurement parameters of a measurement are valid for
        /// creating new services in the network.
        /// </summary>
        /// <param name="result">The result of the operation.</param>
        void CheckCreationParameters(ref MethodResult result);

        /// <summary>
        /// Adds an monitored element to the monitored element collection.
        /// </summary>
        /// <param name="roleName">
        /// The role name of the element.
        /// </param>
        /// <param name="monitoredElement">
        /// The monitored element.
        /// </param>
        void AddMonitoredElement(string roleName,
                                 IMonitoredElement monitoredElement);

        /// <summary>
        /// Retrieves a monitored element of a specific type from
        /// the collection.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the element to retrieve.
        /// </typeparam>
        /// <param name="roleName">
        /// The role name of the element to retrieve.
        /// </param>
        /// <returns>
        /// The monitored element.
        /// </returns>
        T RetrieveMonitoredElement<T>(string roleName)
            where T : class, IMonitoredElement;

        /// <summary>
        /// Checks if a passed element is monitored by the current measurement.
        /// </summary>
        /// <param name="element">
        /// The element to which it should be checked that this measurement is using it.
        /// </param>
        bool IsMonitoring(IMonitoredElement element);

        /// <summary>
        /// Returns the parameters the measurement was configured with, as used by
        /// CheckCreationParameters and by serialization.
        /// </summary>
        MeasurementParameters GetMeasurementParameters();
        /// <summary>
        /// Returns the properties that outlive a restart and are written by
        /// IMeasurementSerializer.SerializePersistentProperties.
        /// </summary>
        PersistentProperties GetPersistentProperties();

        /// <summary>
        /// Gets/Sets the current state of the measurement as well as the behaviour in the state.
        /// </summary>
        IMeasurementState State { get; set; }

        /// <summary>
        /// The idle state of the measurement.
        /// </summary>
        IMeasurementState StateIdle { get; }

        /// <summary>
        /// The running state of the measurement.
        /// </summary>
        IMeasurementState StateRunning { get; }

        /// <summary>
        /// The failed state of the measurement.
        /// </summary>
        IMeasurementState StateFailed { get; }

        /// <summary>
        /// The connection lost state of the measurement.
        /// </summary>
        IMeasurementState StateConnectionLost { get; }

        /// <summary>
        /// The invalid state of the measurement.
        /// </summary>
        IMeasurementState StateInvalid { get; }

        /// <summary>
        /// Nodes whose elements this measurement observes.
        /// </summary>
        List<INode> MonitoredNodes { get; }

        /// <summary>
        /// Nodes that count this measurement against MaxMeasurementsPerNode, which covers the
        /// source and the destination node.
        /// </summary>
        List<INode> NodesUsedForMeasurementCount { get; }
        /// <summary>
        /// Time the measurement was loaded, taken together with IsLoadedInNode to tell whether it
        /// is active on the node.
        /// </summary>
        DateTime LoadTime { get; }
        /// <summary>
        /// Status of the current state object; it is expected to match State.StatusEnum.
        /// </summary>
        MeasurementStatus Status { get; }
        /// <summary>
        /// True while the measurement is installed on the network node rather than only held in the
        /// domain model.
        /// </summary>
        bool IsLoadedInNode { get; }

        /// <summary>
        /// Checks if a modification of a transport service is allowed. Can be used
        /// to prevent the deletion of a service which is monitored by another measurement.
        /// The method gets called before executing the modification.
        /// </summary>
        /// <param name="address">The address of the service which is about to be modified.</param>
        /// <param name="modificationType">The type of the modification.</param>
        /// <returns>True if the modification is allowed, false if it should be prevented.</returns>
        bool IsServiceModificationAllowed(Address address, ServiceModificationType modificationType);

        /// <summary>
        /// Invalidates the measurement. That is, it places the measurement in the INVALID STATE.
        /// </summary>
        void InvalidateMeasurement(string reason = "unknown reason");

        /// <summary>
        /// Check whether the measurement is in a valid state
        /// Should be checked before starting measurement, when services get added etc
        /// </summary>
        bool IsValidMeasurement(ref MethodResult result);

        /// <summary>
        /// Pseudowire ids the measurement relies on, so that changes to those pseudowires can be
        /// checked against it.
        /// </summary>
        List<int> PseudowireIds { get; }

        /// <summary>
        /// Gets the used service for this measurement
        /// Returns null if no service is used.
        /// </summary>
        IMonitoredElement UsedService { get; }

        /// <summary>
        /// Gets the used connection for this measurement
        /// Returns null if no connection is used.
        /// </summary>
        IMonitoredElement UsedConnection { get; }
    }

    /// <summary>
    /// The network monitor interface.
    /// </summary>
    public interface INetworkMonitor
    {
        /// <summary>
        /// Access to the configuration database.
        /// </summary>
        IConfigDbAccess Database { get; }

        /// <summary>
        /// List of connections. The key is the
        /// database id of the connection.
        /// </summary>
        ThreadsafeDictionary<int, Connection> Connections { get; }

        /// <summary>
        /// The list of measurements. The keys are the
        /// names of the measurements.
        /// </summary>
        ThreadsafeDictionary<string, IMeasurement> Measurements { get; }

        /// <summary>
        /// The maximum number of connection point checks a node can perform
        /// simultaneously. This concerns the source node as well as the destination note
        /// </summary>
        int MaxMeasurementsPerNode { get; }

        /// <summary>
        /// Returns the element with the given address.
        /// </summary>
        /// <typeparam name="T">
        /// The element type.
        /// </typeparam>
        /// <param name="address">
        /// The address of the element.
        /// </param>
        /// <param name="result">
        /// If the element was not found the result is set to
        /// ErrorCodes.ERR_IDNOTFOUND.
        /// </param>
        /// <returns>
        /// The element with the given address or null, if the element was
        /// not found.
        /// </returns>
        T GetElement<T>(Address address, ref MethodResult result)
            where T : class;

        /// <summary>
        /// Gets the number of measurements which are running currently.
        /// </summary>
        int GetRunningMeasurements();

        /// <summary>
        /// Gets the number of measurements that are currently in the failed state, the counterpart
        /// of GetRunningMeasurements.
        /// </summary>
        int GetFailedMeasurements();
    }

    /// <summary>
    /// A network node being monitored; it is reached through its element manager, which serves
    /// GetUptime and GetActiveControllerCard.
    /// </summary>
    public interface INode : IMonitoredElement, INetworkElement, IAddressedElement, IGroupElement
    {
        /// <summary>
        /// Channel used to query the node; calls through it report errors in the MethodResult
        /// rather than by throwing.
        /// </summary>
        IWCFElementManager ElementManager { get; }

        /// <summary>
        /// Returns the uptime.
        /// </summary>
        /// <param name="result">
        /// The result of the operation.
        /// </param>
        /// <returns>
        /// The returned uptime.
        /// </returns>
        TimeSpan GetUptime(ref MethodResult result);

        /// <summary>
        /// Returns the currently active controller card of the SDH node.
        /// </summary>
        /// <param name="result">
        /// The result of the operation.
        /// </param>
        /// <returns>
        /// The active CSM.
        /// </returns>
        ICSM GetActiveControllerCard(ref MethodResult result);
    }

    /// <summary>
    /// One state of the measurement state machine. Each GoTo call performs the transition from this
    /// state; a transition the state does not allow is reported in result.
    /// </summary>
    public interface IMeasurementState
    {
        /// <summary>
        /// Status value this state stands for, as shown through IMeasurement.Status.
        /// </summary>
        MeasurementStatus StatusEnum { get; }

        /// <summary>
        /// The Idle target is StateIdle of the same measurement, and likewise for the other GoTo
        /// calls, so the state objects are reused rather than created per transition.
        /// </summary>
        void GoToIdle(ref MethodResult result);

        void GoToRunning(ref MethodResult result);

        void GoToFailed(ref MethodResult result);

        void GoToConnectionLost(ref MethodResult result);

        void GoToInvalid(ref MethodResult result);
    }

    /// <summary>
    /// An BELROBEX access port.
    /// </summary>
    public interface IPort : IMonitoredElement, INetworkElement, IAddressedElement
    {
        /// <summary>
        /// Services carried over this port; used to find the measurements affected when the port
        /// changes.
        /// </summary>
        List<Service> Services { get; }
        /// <summary>
        /// The link attached to this port, or null when the port is not connected.
        /// </summary>
        ILink Link { get; set; }

        /// <summary>
        /// The state of this endpoint.
        /// </summary>
        BELROBEX.ElementManager.LinkState.Values EndPointState { get; }
    }

    /// <summary>
    /// Element that takes part in alarm tracking. Its local severity covers only the element
    /// itself, while GetAlarmState may combine it with that of related elements.
    /// </summary>
    public interface IMonitoredElement : IPropertyContainerNM
    {
        /// <summary>
        /// Severity that is currently reported; refresh it with UpdateLocalAlarmSeverity and
        /// UpdateAlarmState after property changes.
        /// </summary>
        AlarmSeverity Severity { get; set; }
        BELROBEX.ElementManager.ConnectionState.Values GetConnectionState();
        BELROBEX.ElementManager.AlarmStateProperty.Values GetAlarmState();
        void UpdateAlarmState();
        AlarmSeverity GetLocalAlarmSeverity();
        void UpdateLocalAlarmSeverity();
        /// <summary>
        /// Receives property notifications for this element; address and selection identify the
        /// property that changed.
        /// </summary>
        void OnPropertyChanged(Common.Address address, PropertyData data, Selection selection);
    }

    /// <summary>
    /// Property container that can be stored in the configuration database.
    /// </summary>
    public interface IPropertyContainerNM : IPropertyContainer, IDisposable
    {
        Address ElementAddress { get; }
        /// <summary>
        /// Row id of the element in the database; set after serialization, and zero while it is not
        /// stored.
        /// </summary>
        int DbId { get; set; }
        INMStateNotificationHandler StateNotificationHandler { get; }
    }

    /// <summary>
    /// This interface specifies the behaviour of a property that can store network monitor relevant historical data.
    /// </summary>
    public interface IPropertyNM : IProperty, IDisposable
    {
        /// <summary>
        /// Container that owns this property; its DbId is the key under which the property is
        /// stored.
        /// </summary>
        IPropertyContainerNM ParentElement { get; }
        /// <summary>
        /// Loads the property from the database; setInDatabase also writes the loaded value back.
        /// </summary>
        void Deserialize(IConfigDbAccess database, bool setInDatabase, ref MethodResult result);
        /// <summary>
        /// Removes the stored property within the given database transaction.
        /// </summary>
        void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result);
        void ChangeSubscription(NotificationProfile profile, SubscriptionType type);
    }
}
