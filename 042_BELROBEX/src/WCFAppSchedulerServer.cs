/*
 * Abstract WCF service base for the app scheduler contract. It covers scheduling and unscheduling
 * measurements and actions, retrieving a measurement's timing, component settings, server
 * switching, connection checks, tracing and notification subscriptions. Concrete subclasses supply
 * every operation, and WCFAppSchedulerClient is the caller-side counterpart that forwards to these
 * same methods.
 */
using BELROBEX.Common;
using System;
using System.Linq;
using System.ServiceModel;

namespace BELROBEX
{
    /// <summary>
    /// One instance serves all calls, calls may run in parallel, and they are not marshalled to a
    /// synchronization context, so implementations must synchronize their own shared state.
    /// Exception details are not put into faults sent to clients.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                     ConcurrencyMode = ConcurrencyMode.Multiple,
                     UseSynchronizationContext = false,
                     IncludeExceptionDetailInFaults = false)]
    public abstract class WCFAppSchedulerServer : IWCFAppScheduler
    {
        /// <summary>
        /// Abstract here, so each concrete server decides how to release what it holds.
        /// </summary>
        public abstract void Dispose();
        public abstract void ScheduleMeasurement(Address address, WCFAppSchedulerTimeInfo timeInfo, out MethodResult result);
        public abstract void UnScheduleMeasurement(Address address, out MethodResult result);
        public abstract WCFAppSchedulerTimeInfo RetrieveScheduledMeasurement(Address address, out MethodResult result);
        public abstract int ScheduleAction(int destServerCompId, int scheduleActionIdentifier, WCFAppSchedulerTimeInfo scheduleInfo, out MethodResult result);
        public abstract void UnScheduleAction(int scheduleIdentifier, out MethodResult result);
        public abstract void Ping(Guid guid, out MethodResult result);
        public abstract void Stop(out MethodResult result);
        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);
        public abstract string GetComponentSetting(string settingKey, out MethodResult result);
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);
        public abstract void CheckWCFConnections(out MethodResult result);
        public abstract string Trace(string tracer, string parameters);
        public abstract void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);
        public abstract void UnSubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);
    }
}
