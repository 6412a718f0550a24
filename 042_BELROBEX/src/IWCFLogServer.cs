/*
 * Declares the WCF contract for a server's log: clients add events, read them back by count or
 * from an event id, ask for the top id, and subscribe to IWCFLogServerCallback notifications.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Interface that exposes all methods related to the logging of messages on the Server
    /// </summary>
    [ServiceContractAttribute(SessionMode = SessionMode.Allowed,
        CallbackContract = typeof(IWCFLogServerCallback))]
    public interface IWCFLogServer : IWCFTracer, IWCFPingable, IWCFServer
    {
        /// <summary>
        /// Has no OperationContract, so it is not callable over WCF.
        /// </summary>
        void Dispose();

        [OperationContract]
        void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        long AddLogEvent(Guid sessionId, WCFLogEvent logEvent, Cookie cookie, out MethodResult result);

        /// <summary>
        /// WCF requires a unique operation name within a contract, so the two RetrieveLogRange
        /// overloads get distinct Names, and a client sees them as two separate operations.
        /// </summary>
        [OperationContract(Name = "RetrieveLogRangeWithoutStart")]
        List<WCFLogEvent> RetrieveLogRange(int numEvents, Cookie cookie, out MethodResult result);

        [OperationContract(Name = "RetrieveLogRangeWithStart")]
        List<WCFLogEvent> RetrieveLogRange(long fromEventId, int numEvents, Cookie cookie, out MethodResult result);

        [OperationContract]
        long GetTopEventId(Cookie cookie, out MethodResult result);
    }
}
