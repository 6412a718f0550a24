/*
 * Turns user-management events into callback payload objects and hands each to the inherited
 * DoCallback, which delivers them to IWCFUmServerCallback clients. Subscriptions change only for
 * the CompositionChanges and AllChanges profiles.
 */
namespace BELROBEX
{
    using BELROBEX.Common;
    using BELROBEX.UserManagement;
    using System;

    public class UmServerNoticicationHandlerCompositionChanges : NotificationHandler<IWCFUmServerCallback>
    {
        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            // Any other profile leaves the subscription untouched, so any profile change can be
            // passed here without effect for unrelated profiles.
            if (profile == NotificationProfile.CompositionChanges || profile == NotificationProfile.AllChanges)
            {
                ChangeSubscription(type);
            }
        }
        public virtual void EventAdded(WCFLogEvent logEvent)
        {
            // Each event creates a new payload object, so one call produces one delivery of that
            // event's data.
            DoCallback(new DataUmLogEventAdded(logEvent));
        }
        public virtual void UserAdded(UserInfo userInfo)
        {
            DoCallback(new DataUmUserAdded(userInfo));
        }
        public virtual void UserDeleted(UserInfo userInfo)
        {
            DoCallback(new DataUmUserDeleted(userInfo));
        }
        public virtual void UserModified(UserInfo userInfo)
        {
            DoCallback(new DataUmUserModified(userInfo));
        }
        public virtual void UserLoggedOff(Guid sessionId, string userName)
        {
            DoCallback(new DataUmUserLoggedOff(sessionId, userName));
        }
        public virtual void TriggerKeepSessionAlive()
        {
            DoCallback(new DataUmTriggerKeepSessionAlive());
        }
        public virtual void Switchover()
        {
            DoCallback(new DataSwitchover());
        }
    }
}
