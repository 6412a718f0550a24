using System;
using System.Collections.Generic;
using BELROBEX.Common;
using System.ServiceModel;
using System.Security.Cryptography;

namespace BELROBEX
{
    /// <summary>
    /// A single service instance with ConcurrencyMode.Multiple serves every client call on a shared
    /// object, so derived classes must make their state thread-safe themselves.
    /// UseSynchronizationContext = false keeps calls off any UI or host context.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple,
                     UseSynchronizationContext = false, IncludeExceptionDetailInFaults=false)]
    //IncludeExceptionDetailInFaults-> true will return exception trace to client, true - in debug mode only
    public abstract class WCFLogServer : IWCFLogServer, IWCFTracer, IWCFPingable, IWCFServer
    {
        #region Interface Implementations

        #region IDisposable
        /// <summary>
        /// Because the instance is Single, disposal ends the service for all clients, not for a
        /// single session.
        /// </summary>
        public abstract void Dispose();
        #endregion

        /// <summary>
        /// The Subscribe method called by the ComponentLog whenever a new log event is being subscribed for real-time
        /// information The server returns a result or an exception
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        /// <summary>
        /// The Unsubscribe method called by the ComponentLog a subscriber is leaving The server returns a result or an exception
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        public abstract void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        /// <summary>
        /// The AddLogEvent method called by the ComponentLog whenever a new log event is being posted to the server
        /// The server returns a result or an (handled) exception
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="logEvent"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract long AddLogEvent(Guid sessionId, WCFLogEvent logEvent,Cookie cookie, out MethodResult result);

        /// <summary>
        /// Retrieve newest log events. numEvents = number of events to retrieve. 0 (zero) no events. <0 return all
        /// (subject to server limitations)
        /// </summary>
        /// <param name="numEvents"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract List<WCFLogEvent> RetrieveLogRange(int numEvents, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Retrieve an range of sequenced log events. numEvents = number of events to retrieve. 0 (zero) no
        /// events. <0 return all(subject to server limitations)
        /// </summary>
        /// <param name="fromEventId"></param>
        /// <param name="numEvents"></param>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract List<WCFLogEvent> RetrieveLogRange(long fromEventId, int numEvents, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Returns the current log event id on the server if logging is not in operation, returns zero
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public abstract long GetTopEventId(Cookie cookie, out MethodResult result);

        /// <summary>
        /// Callers learn the outcome from result rather than a return value, and the same holds for
        /// every member here.
        /// </summary>
        public abstract void Ping(Guid guid, out MethodResult result);

        /// <summary>
        /// With one shared instance, a stop affects every connected client.
        /// </summary>
        public abstract void Stop(out MethodResult result);

        /// <summary>
        /// Keys and values travel as strings, so any typed setting has to be parsed and checked by
        /// the derived class.
        /// </summary>
        public abstract void UpdateComponentSetting(string settingKey, string value, out MethodResult result);

        public abstract string GetComponentSetting(string settingKey, out MethodResult result);

        /// <summary>
        /// The port is a plain int, so any range check falls to the implementation.
        /// </summary>
        public abstract void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result);

        /// <summary>
        /// Connection state is reported only through result.
        /// </summary>
        public abstract void CheckWCFConnections(out MethodResult result);

        #endregion
        /// <summary>
        /// Both the input and the output are free-form strings, so their format is set entirely by
        /// the implementation.
        /// </summary>
        public abstract string Trace(string tracer, string parameters);
    
    }
}
