/*
 * Client-side proxy for the log server. Each IWCFLogServer operation connects, forwards the call
 * through the base class's Client, and turns any exception into an error code on the MethodResult
 * plus a fallback return value, so no exception reaches the caller. The same object also receives
 * the server's callbacks and raises them again as .NET events. Connect runs before every forwarded
 * operation, and a failed call closes the connection, so the next call runs Connect again.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Multiple concurrency without a synchronization context lets WCF deliver callbacks on its own
    /// threads, possibly at the same time, so handlers of the three events must not assume they run
    /// on a UI thread or one at a time.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple,
                      UseSynchronizationContext = false)]
    public class WCFLogServerClient : WCFClient<IWCFLogServer>, IWCFLogServer, IWCFLogServerCallback
    {
        // LogEventAdded
        public delegate void LogEventAddedDelegate(WCFLogEvent logEvent);
        /// <summary>
        /// Raised from EventAdded when the server reports a new log event; an exception thrown by a
        /// handler is logged and is not passed back to the server.
        /// </summary>
        public event LogEventAddedDelegate LogEventAddedEvent;

        // LogEventsRemoved
        public delegate void LogEventsRemovedDelegate(List<long> removedEventIds);
        public event LogEventsRemovedDelegate LogEventsRemovedEvent;

        // TileNotification
        public event Action<int> TileNotificationEvent;

        /// <summary>
        /// Builds a client for the named endpoint configuration; the true flag is passed unchanged
        /// to the base constructor.
        /// </summary>
        public WCFLogServerClient(string endpointName) : base(endpointName, true)
        {
        }

        public WCFLogServerClient(WCFLogServerClient client) : base(client)
        {
        }

        /// <summary>
        /// The finalizer only calls Dispose(false), which leaves the cleanup work to the base
        /// class's Dispose overload.
        /// </summary>
        ~WCFLogServerClient()
        {
            Dispose(false);
        }

        public void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            // The result starts as OK, and the server may replace it through the out argument. If
            // an exception occurs, the general log error code is added with the operation name and
            // the exception text.
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.Subscribe(profile, cookie, out result);
            }
            catch (Exception e)
            {
                // The connection is closed after any failure, including one thrown by Connect
                // itself, so the next operation goes through Connect again instead of reusing this
                // channel.
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLOGException, "Subscribe", e.ToString()));
            }
        }

        public void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                Client.Unsubscribe(profile, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLOGException, "Unsubscribe", e.ToString()));
            }
        }

        public long AddLogEvent(Guid sessionId, WCFLogEvent logEvent, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.AddLogEvent(sessionId, logEvent, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLOGException, "AddLogEvent", e.ToString()));
                // On failure the returned id is long.MaxValue, which only means something when
                // read together with the error code in result.
                return long.MaxValue;
            }
        }

        public List<WCFLogEvent> RetrieveLogRange(int numEvents, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.RetrieveLogRange(numEvents, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLOGException, "RetrieveLogRange", e.ToString()));
                // Failures return an empty list rather than null, so callers can iterate without a
                // null check but must read result to tell a failure from an empty log.
                return new List<WCFLogEvent>();
            }
        }

        /// <summary>
        /// Uses the same wrapping as the overload above, with fromEventId also forwarded to the
        /// server.
        /// </summary>
        public List<WCFLogEvent> RetrieveLogRange(long fromEventId, int numEvents, Cookie cookie,
                                                  out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.RetrieveLogRange(fromEventId, numEvents, cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLOGException, "RetrieveLogRange", e.ToString()));
                return new List<WCFLogEvent>();
            }
        }

        public long GetTopEventId(Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            try
            {
                Connect();
                return Client.GetTopEventId(cookie, out result);
            }
            catch (Exception e)
            {
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLOGException, "GetTopEventId", e.ToString()));
                // Here the failure value is -1, unlike the long.MaxValue that AddLogEvent returns.
                return -1;
            }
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
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLOGException, "Stop", e.ToString()));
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
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLOGException, "UpdateComponentSetting", e.ToString()));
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
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLOGException, "GetComponentSetting", e.ToString()));
                // On failure this returns an empty string, which callers cannot tell apart from an
                // empty setting unless they check result.
                return string.Empty;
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
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLOGException, "SwitchServer", e.ToString()));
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
                CloseConnection();
                result.AddErrorCode(new WCFMethodResult(WCFErrorCode.generalLOGException, "CheckWCFConnections", e.ToString()));
            }
        }

        /// <summary>
        /// Trace has no MethodResult, so a failure shows only in the returned message text and the
        /// exception details are discarded.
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
                CloseConnection();
                return "Exception while connecting to server!";
            }
        }

        /// <summary>
        /// Because the method is virtual, a subclass can override how the event is raised. The
        /// try/catch stops an exception from a subscriber from escaping into WCF's callback
        /// handling and logs it under the Common tracer at error level.
        /// </summary>
        public virtual void EventAdded(WCFLogEvent eventData)
        {
            try
            {
                // ReSharper disable once UseNullPropagation
                if (LogEventAddedEvent != null)
                {
                    LogEventAddedEvent(eventData);
                }
            }
            catch (Exception e)
            {
                Common.Logging.Write(Common.KnownTracer.Common, Common.TracingLevel.Error, "Exception in callback : {0}", e.ToString());
            }
        }

        /// <summary>
        /// Passes the server's list of removed event ids straight to subscribers; every handler
        /// receives the same list instance.
        /// </summary>
        public virtual void EventsRemoved(List<long> removedEventIds)
        {
            try
            {
                // ReSharper disable once UseNullPropagation
                if (LogEventsRemovedEvent != null)
                {
                    LogEventsRemovedEvent(removedEventIds);
                }
            }
            catch (Exception e)
            {
                Common.Logging.Write(Common.KnownTracer.Common, Common.TracingLevel.Error, "Exception in callback : {0}", e.ToString());
            }
        }

        /// <summary>
        /// Passes on the server's amountOfEvents unchanged; handler exceptions are logged the same
        /// way as in EventAdded.
        /// </summary>
        public virtual void TileNotification(int amountOfEvents)
        {
            try
            {
                // ReSharper disable once UseNullPropagation
                if (TileNotificationEvent != null)
                {
                    TileNotificationEvent(amountOfEvents);
                }
            }
            catch (Exception e)
            {
                Common.Logging.Write(Common.KnownTracer.Common, Common.TracingLevel.Error, "Exception in callback : {0}", e.ToString());
            }
        }
    }
}
