/*
 * Implements the client side of the app scheduler WCF service, plus the type describing when a
 * schedule runs. Every service method follows one pattern: set result to OK, call Connect, then
 * forward to the inherited Client proxy, whose out parameter replaces result. On any exception the
 * method closes the connection, appends a scheduler error code naming the method along with the
 * exception text, and returns a fallback value where the method has a return value. The class also
 * implements the callback contract, turning incoming notifications into its two events.
 */
using BELROBEX.Common;
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace BELROBEX
{
    /// <summary>
    /// Timing of a schedule: start time, repeat count and interval, plus the database id it is
    /// stored under, which defaults to -1.
    /// </summary>
    [DataContract]
    public class WCFAppSchedulerTimeInfo
    {
        public WCFAppSchedulerTimeInfo(DateTime startDateTime, int numberRepeats, TimeSpan timeSpan, int databaseId=-1)
        {
            this.StartTime = startDateTime;
            this.NumberRepeats = numberRepeats;
            this.TimeSpan = timeSpan;
            this.DatabaseId = databaseId;
        }

        /// <summary>
        /// Starts now with zero repeats. TimeSpan is not assigned, so it stays zero.
        /// </summary>
        public WCFAppSchedulerTimeInfo(int databaseId=-1)
        {
            this.StartTime = DateTime.Now;
            this.NumberRepeats = 0;
            this.DatabaseId = databaseId;
        }

        /// <summary>
        /// Compares start time, repeat count and interval only. DatabaseId is ignored, so a stored
        /// schedule equals an unsaved one with the same timing. DateTime.Equals compares ticks and
        /// ignores Kind, so local and UTC values with the same ticks count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var timeInfo = obj as WCFAppSchedulerTimeInfo;
            if(timeInfo != null)
            {
                if(this.StartTime.Equals(timeInfo.StartTime))
                {
                    if(this.NumberRepeats.Equals(timeInfo.NumberRepeats))
                    {
                        if(this.TimeSpan.Equals(timeInfo.TimeSpan))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        
        [DataMember]
        public int DatabaseId { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public int NumberRepeats { get; set; }

        [DataMember]
        public TimeSpan TimeSpan { get; set; }
    }

    /// <summary>
    /// One object both calls the scheduler service, by forwarding each IWCFAppScheduler method, and
    /// receives its notifications, by raising events from the callback methods.
    /// </summary>
    public class WCFAppSchedulerClient : WCFClient<IWCFAppScheduler>, IWCFAppScheduler, IWCFAppSchedulerCallback
    {
        /// <summary>
        /// Raised from MeasurementStartTrigger. Exceptions thrown by handlers are caught and logged
        /// there instead of going back to the service.
        /// </summary>
        public event MeasurementStartedDelegate MeasurementStartedEvent;
        public event ScheduledMeasurementTriggerStatsDelegate ScheduledMeasurementTriggerStatsEvent;

        public WCFAppSchedulerClient(string endpointName) : base(endpointName, true)
        {

        }

        public WCFAppSchedulerClient(WCFAppSchedulerClient client) : base(client)
        {

        }

        public void ScheduleMeasurement(Address address, WCFAppSchedulerTimeInfo timeInfo, out MethodResult result)
        {
            // OK is assigned first so result is set even if Connect throws. On success the proxy's
            // out value overwrites it, so an error reported by the service reaches the caller
            // unchanged.
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.ScheduleMeasurement(address, timeInfo, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSCHException, "ScheduleMeasurement", e.ToString()));
            }
        }

        public void UnScheduleMeasurement(Address address, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.UnScheduleMeasurement(address, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSCHException, "UnScheduleMeasurement", e.ToString()));
            }
        }
        
        public int ScheduleAction(int destServerCompId, int scheduleActionIdentifier, WCFAppSchedulerTimeInfo scheduleInfo, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                // The identifier returned by the service is passed straight through to the caller.
                return Client.ScheduleAction(destServerCompId, scheduleActionIdentifier, scheduleInfo, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSCHException, "ScheduleAction", e.ToString()));
                // -1 is the fallback on failure, so callers should check result before using the
                // value as an identifier.
                return -1;
            }
        }

        public void UnScheduleAction(int scheduleIdentifier, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.UnScheduleAction(scheduleIdentifier, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSCHException, "UnScheduleAction", e.ToString()));
            }
        }

        public WCFAppSchedulerTimeInfo RetrieveScheduledMeasurement(Address address, out MethodResult result)
        {
            result = MethodResult.OK;
            // ret stays null when anything throws, so a null return together with an error in
            // result means no timing was obtained.
            WCFAppSchedulerTimeInfo ret = null;
            try
            {
                Connect();
                ret = Client.RetrieveScheduledMeasurement(address, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSCHException, "RetrieveScheduledMeasurement", e.ToString()));
            }

            return ret;
        }

        public void Stop(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Stop(out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSCHException, "Stop", e.ToString()));
            }
        }

        public void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.UpdateComponentSetting(settingKey, value, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSCHException, "UpdateComponentSetting", e.ToString()));
            }
        }

        public string GetComponentSetting(string settingKey, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                return Client.GetComponentSetting(settingKey, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSCHException, "GetComponentSetting", e.ToString()));
                // An empty string is the fallback on failure, so an empty setting value can only
                // be told apart from a failure by checking result.
                return String.Empty;
            }
        }

        public void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.SwitchServer(componentId, ipAddress, port, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSCHException, "SwitchServer", e.ToString()));
            }
        }

        public void CheckWCFConnections(out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.CheckWCFConnections(out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSCHException, "CheckWCFConnections", e.ToString()));
            }
        }

        /// <summary>
        /// Trace has no result parameter, so a failure is reported by returning a fixed message
        /// instead of an error code, and the exception detail is discarded.
        /// </summary>
        public string Trace(string tracer, string parameters)
        {
            try
            {
                Connect();
                return Client.Trace(tracer, parameters);
            }
            catch (Exception)
            {
                this.CloseConnection();
                return "Exception while connecting to server!";
            }
        }

        /// <summary>
        /// Subscribing through this client is what makes the service send the notifications handled
        /// in the callbacks region below.
        /// </summary>
        public void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.Subscribe(profile, cookie, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSCHException, "Subscribe", e.ToString()));
            }
        }

        public void UnSubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                Connect();
                Client.UnSubscribe(profile, cookie, out result);
            }
            catch (Exception e)
            {
                this.CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalSCHException, "Subscribe", e.ToString()));
            }
        }

        #region callbacks

        /// <summary>
        /// Invoked when the service delivers a notification. The null check skips raising the event
        /// when no handler is attached. The catch keeps a failing handler from propagating back
        /// into the service call and logs it at Information level instead.
        /// </summary>
        public void MeasurementStartTrigger(DateTime dateTime, Address measurementId, bool isStarted)
        {
            try
            {
                if (this.MeasurementStartedEvent != null)
                {
                    this.MeasurementStartedEvent(dateTime, measurementId, isStarted);
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Information, "Exception in callback : {0}", new object[] { e.ToString() });
            }
        }

        /// <summary>
        /// Follows the same pattern as MeasurementStartTrigger: the event is raised with the
        /// arguments unchanged, and a handler's exception is logged rather than rethrown.
        /// </summary>
        public void ScheduledMeasurementTriggerStats(DateTime time, Address measurementAddress, int numberOccurences, int numberOccurencesInit, bool completed)
        {
            try
            {
                if (this.ScheduledMeasurementTriggerStatsEvent != null)
                {
                    this.ScheduledMeasurementTriggerStatsEvent(time, measurementAddress, numberOccurences, numberOccurencesInit, completed);
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Information, "Exception in callback : {0}", new object[] { e.ToString() });
            }
        }

        /// <summary>
        /// Signatures of the two events. They mirror the callback parameters, so each handler
        /// receives exactly what the service sent.
        /// </summary>
        public delegate void MeasurementStartedDelegate(DateTime dateTime, Address address, bool isStarted);
        public delegate void ScheduledMeasurementTriggerStatsDelegate(DateTime time, Address address, int numOccur, int numOccurInit, bool completed);


        #endregion
    }
}
