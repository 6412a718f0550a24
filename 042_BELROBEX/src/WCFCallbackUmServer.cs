/*
 * Defines the payloads sent to user-management callback clients. Each subclass stores the event's
 * data when it is constructed, and its DoCallback calls the one matching method on the client with
 * that data. The base class keeps no buffer, so Clear does nothing and DeepCopy hands back the
 * instance itself.
 */
namespace BELROBEX
{
    using BELROBEX.Common;
    using BELROBEX.UserManagement;
    using System;

    /// <summary>
    /// Datamembers need to be settable or referencedatatype
    /// otherwise wcf would throw it out.
    /// </summary>
    public abstract class CallbackDataUmServer : ICallbackData<IWCFUmServerCallback>
    {
        public abstract void DoCallback(IWCFUmServerCallback client);
        /// <summary>
        /// Does nothing by default; none of the subclasses here override it, since their data is
        /// fixed at construction.
        /// </summary>
        public virtual void Clear()
        {
        }
        /// <summary>
        /// Returns this same object rather than a new one and ignores clearData, so every caller
        /// asking for a copy shares one payload.
        /// </summary>
        public ICallbackData<IWCFUmServerCallback> DeepCopy(bool clearData = false)
        {
            return this;
        }
    }

    public class DataUmLogEventAdded : CallbackDataUmServer
    {
        /// <summary>
        /// Held as given and not copied, so later changes to the event object are seen when the
        /// callback runs.
        /// </summary>
        private WCFLogEvent eventData;

        public DataUmLogEventAdded(WCFLogEvent eventData)
        {
            this.eventData = eventData;
        }
        public override void DoCallback(IWCFUmServerCallback client)
        {
            client.EventAdded(eventData);
        }
    }

    public class DataUmUserAdded : CallbackDataUmServer
    {
        private UserInfo userInfo;

        public DataUmUserAdded(UserInfo userInfo)
        {
            this.userInfo = userInfo;
        }

        public override void DoCallback(IWCFUmServerCallback client)
        {
            client.UserAdded(userInfo);
        }
    }

    public class DataUmUserDeleted : CallbackDataUmServer
    {
        private UserInfo userInfo;

        public DataUmUserDeleted(UserInfo userInfo)
        {
            this.userInfo = userInfo;
        }

        public override void DoCallback(IWCFUmServerCallback client)
        {
            client.UserDeleted(userInfo);
        }
    }

    public class DataUmUserModified : CallbackDataUmServer
    {
        private UserInfo userInfo;

        public DataUmUserModified(UserInfo userInfo)
        {
            this.userInfo = userInfo;
        }

        public override void DoCallback(IWCFUmServerCallback client)
        {
            client.UserModified(userInfo);
        }
    }

    public class DataUmUserLoggedOff : CallbackDataUmServer
    {
        private Guid sessionId;
        private string userName;
        /// <summary>
        /// Both values are forwarded unchanged to UserLoggedOff; a null userName is passed through
        /// as it is.
        /// </summary>
        public DataUmUserLoggedOff(Guid sessionId, string userName)
        {
            this.sessionId = sessionId;
            this.userName = userName;
        }

        public override void DoCallback(IWCFUmServerCallback client)
        {
            client.UserLoggedOff(sessionId, userName);
        }
    }
    /// <summary>
    /// Carries no data; the call itself is the signal to the client.
    /// </summary>
    public class DataUmTriggerKeepSessionAlive : CallbackDataUmServer
    {
        public DataUmTriggerKeepSessionAlive()
        { }
        public override void DoCallback(IWCFUmServerCallback client)
        {
            client.TriggerKeepSessionAlive();
        }
    }

    /// <summary>
    /// Like the keep-alive payload it carries no data and uses the default constructor.
    /// </summary>
    public class DataSwitchover : CallbackDataUmServer
    {
        public override void DoCallback(IWCFUmServerCallback client)
        {
            client.Switchover();
        }
    }
}
