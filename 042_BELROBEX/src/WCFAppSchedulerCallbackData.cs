/*
 * Callback payloads for the app scheduler. Each one captures an event's arguments in its
 * constructor and later replays them by calling the matching method on a client callback. DeepCopy
 * hands back the same instance and Clear does nothing, so one payload object is shared by everyone
 * it is delivered to.
 */
using BELROBEX.Common;
using ProtoBuf;
using System;

namespace BELROBEX
{
    public abstract class CallbackDataAppScheduler : ICallbackData<IWCFAppSchedulerCallback>
    {
        public abstract void DoCallback(IWCFAppSchedulerCallback client);
        public virtual void Clear() { }
        /// <summary>
        /// Ignores clearData and returns this. Sharing works because the derived payloads keep
        /// their fields private and assign them only in their constructors.
        /// </summary>
        public ICallbackData<IWCFAppSchedulerCallback> DeepCopy(bool clearData = false)
        {
            return this;
        }
    }


    public class DataAppSchedulerMeasurementStartTrigger : CallbackDataAppScheduler
    {
        private Address address;

        private bool isStarted;

        private DateTime dateTime;

        public DataAppSchedulerMeasurementStartTrigger(DateTime dateTime, Address address, bool isStarted)
        {
            this.address = address;
            this.isStarted = isStarted;
            this.dateTime = dateTime;
        }

        public override void DoCallback(IWCFAppSchedulerCallback client)
        {
            client.MeasurementStartTrigger(dateTime, address, isStarted);
        }
    }

    public class DataAppSchedulerScheduledMeasurementTriggerStats : CallbackDataAppScheduler
    {
        private DateTime dateTime;

        private Address address;

        private int numOccurences;

        private int numOccurencesInit;

        private bool completed;

        public DataAppSchedulerScheduledMeasurementTriggerStats(DateTime time, Address address, int numOccurences,
                                                                int numOccurencesInit, bool completed)
        {
            this.dateTime = time;
            this.address = address;
            this.numOccurences = numOccurences;
            this.numOccurencesInit = numOccurencesInit;
            this.completed = completed;
        }

        /// <summary>
        /// Arguments are passed positionally, so their order must match the callback contract.
        /// Time, address, both counts and the completed flag go out exactly as captured.
        /// </summary>
        public override void DoCallback(IWCFAppSchedulerCallback client)
        {
            client.ScheduledMeasurementTriggerStats(dateTime, address, numOccurences, numOccurencesInit, completed);
        }
    }
}
