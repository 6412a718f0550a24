using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Interface scheduler that gets Notification on Packet capture.
    /// Used by callback system.
    /// </summary>
    [ServiceContract(SessionMode=SessionMode.Allowed, CallbackContract=typeof(IWCFAppSchedulerCallback))]
    public interface IWCFAppScheduler : IWCFTracer, IWCFPingable, IWCFServer
    {
        /// <summary>
        /// Release the resources used.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Start periodic measurement supplied by address [pass-through to underlying scheduler].
        /// </summary>
        /// <param name="address">Address of the measurament that would be added to scheduler.</param>
        /// <param name="timeInfo">Time aspects configured for the supplied measurement.</param>
        /// <param name="result">MethodResult indicating OK or error.</param>
        [OperationContract]
        void ScheduleMeasurement(Address address, WCFAppSchedulerTimeInfo timeInfo, out MethodResult result);
        
        /// <summary>
        /// Stop any sort of periodic running of the supplied measurement [pass-through to underlying scheduler].
        /// </summary>
        /// <param name="address">Address of the measurament that is to be removed from scheduler.</param>
        /// <param name="result">MethodResult indicating OK or error.</param>
        [OperationContract]
        void UnScheduleMeasurement(Address address, out MethodResult result);

        /// <summary>
        /// Schedule generic action.
        /// </summary>
        /// <param name="destServerCompId">Destination server comp Id.</param>
        /// <param name="scheduleActionIdentifier">Identifier send to destination server with action trigger.</param>
        /// <param name="scheduleInfo">Time aspects configured for the supplied measurement.</param>
        /// <param name="result">MethodResult indicating OK or error.</param>
        [OperationContract]
        int ScheduleAction(int destServerCompId, int scheduleActionIdentifier, WCFAppSchedulerTimeInfo scheduleInfo, out MethodResult result);

        /// <summary>
        /// UnSchedule action previously scheduled with ScheduleAction.
        /// </summary>
        /// <param name="scheduleIdentifier">Identifier returned by ScheduleAction.</param>
        /// <param name="result">Method result of operation.</param>
        [OperationContract]
        void UnScheduleAction(int scheduleIdentifier, out MethodResult result);

        /// <summary>
        /// Retrieve the configured time aspects for the supplied measurement.
        /// </summary>
        /// <param name="address">Address identifying the measurement.</param>
        /// <param name="result">MethodResult indicating OK or error.</param>
        /// <returns>Time aspects configured for the supplied measurement.</returns>
        [OperationContract]
        WCFAppSchedulerTimeInfo RetrieveScheduledMeasurement(Address address, out MethodResult result);
        
        /// <summary>
        /// Subscribe to NotificationInterface MeasurementStartTrigger (IWCFAppSchedulerCallback).
        /// </summary>
        /// <param name="profile">Filers for this subscription (used on serverside)</param>
        /// <param name="cookie">Endpoint objects used to connect to callback endpoint + communicationid.</param>
        /// <param name="result">MethodResult indicating OK or error.</param>
        [OperationContract]
        void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Remove registration for callbacks (IWCFAppSchedulerCallback).
        /// </summary>
        /// <param name="profile">The name profile.</param>
        /// <param name="cookie">Endpoint objects used to connect to callback endpoint + communicationid.</param>
        /// <param name="result">MethodResult indicating OK or error.</param>
        [OperationContract]
        void UnSubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);
    }
}
