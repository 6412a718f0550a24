/*
 * Forwards app scheduler events to subscribed callback clients by wrapping each event's arguments
 * in a callback data object and passing it to the inherited DoCallback. A subscription change is
 * applied only for the AssuranceChanges and AllChanges profiles.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using System;
using System.ServiceModel;

namespace BELROBEX
{
    public class AppSchedulerNotificationHandler : NotificationHandler<IWCFAppSchedulerCallback>
    {
        public void MeasurementStartTrigger(DateTime dateTime, Address address, bool isStarted)
        {
            this.DoCallback(new DataAppSchedulerMeasurementStartTrigger(dateTime, address, isStarted));
        }

        public void ScheduledMeasurementTriggerStats(DateTime time, Address address, int numOccurences,
                                                     int numOccurencesInit, bool completed) 
        {
            this.DoCallback(new DataAppSchedulerScheduledMeasurementTriggerStats(time, address, numOccurences,
                                                                                 numOccurencesInit, completed));
        }

        public override void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            // Both listed profiles fall through to the same call. Any other profile reaches the
            // default branch and leaves the subscription as it is, so subscribing with another
            // profile has no effect here.
            switch (profile)
            {
                case NotificationProfile.AssuranceChanges:
                case NotificationProfile.AllChanges:
                    this.ChangeSubscription(type);
                    break;
                default:
                    break;
            }
        }
    }
}
