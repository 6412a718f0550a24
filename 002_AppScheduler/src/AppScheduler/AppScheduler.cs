/*
 * Wraps one Quartz scheduler and lets registered application clients, each identified by an
 * AppSchedulerType, add, remove and query triggers in their own Quartz group. The constructor
 * creates and starts the scheduler and registers the measurement client. Every method later looks
 * up that client to get the group name, so each trigger key is the pair (id, group). Schedule
 * turns an AppSchedulerTimeInfo into a one-shot, counted or endless trigger and attaches the
 * client's job. ScheduleWithFiredCallback and RegisterScheduleTriggerListener then attach
 * listeners that match exactly that key. Failures are logged and returned as false or null instead
 * of being thrown.
 */
using Quartz;
using System;
using BELROBEX.Common;
using System.Collections.Generic;
using Quartz.Impl;
using Quartz.Impl.Matchers;

using BELROBEX;

namespace AppScheduler
{
    public class AppScheduler : ICommonAppScheduler
    {
        /// <summary>
        /// Filled only through RegisterApplication in the constructor; every public method reads
        /// the Quartz group name of a client from here.
        /// </summary>
        private Dictionary<AppSchedulerType, IApplicationScheduler> registeredApplications;

        /// <summary>
        /// Static, so one handler is shared by every instance and can be reached by the listeners
        /// and the job without a reference to a scheduler.
        /// </summary>
        private static AppSchedulerNotificationHandler notificationHandler = new AppSchedulerNotificationHandler();

        public static AppSchedulerNotificationHandler NotificationHandler => notificationHandler;

        // ---------------------------------------------------
        // public methods to access application schedulers -----
        // ---------------------------------------------------

        public IApplicationScheduler GetMeasurementSchedulerClient()
        {
            // Returns null when no measurement client was registered, for example if the
            // constructor threw before registering it.
            if (registeredApplications.ContainsKey(AppSchedulerType.AppSchedulerMeasurements) )
                return registeredApplications[AppSchedulerType.AppSchedulerMeasurements];
            return null;
        }
        public void CheckWCFConnectionsForRegisteredApps(ref MethodResult result)
        {
            // Every registered client writes into the same result object, so the caller gets the
            // findings of all clients in one place.
            foreach (AppSchedulerType t in registeredApplications.Keys)
                registeredApplications[t].CheckWCFConnections(ref result);
        }

    
        // ------------------------------------
        // -- attributes of AppScheduler
        // ------------------------------------
        public bool IsStarted { get; set; }

        public Guid Guid { get; private set; }
        /// <summary>
        /// Set once in the constructor from a default StdSchedulerFactory; every trigger built in
        /// Schedule is added to it.
        /// </summary>
        public IScheduler Scheduler { get; private set; }

        // ------------------------------------
        // -------------------------------------
        // class methods
        // -------------------------------------
        // ------------------------------------

        public bool Schedule(AppSchedulerType type, string id, AppSchedulerTimeInfo timeInfo)
        {
            ITrigger trigger = null;
            bool isScheduled = false;

            // An unknown type, or a start time that is missing or already past, is rejected before
            // any trigger is built.
            if (!registeredApplications.ContainsKey(type))
                return false;
            if ( !timeInfo.IsValid)
                return false;

            // retrieve application scheduler of given type 
            IApplicationScheduler schedulerApp = registeredApplications[type];

            try
            {
                if (timeInfo.StartTimeOffset != null)
                {
                    // NumberRepeats of 0 gives a trigger that fires once, at the start time.
                    if (!timeInfo.IsPeriodic)
                    {
                        // The trigger key is (id, client group name); UnSchedule,
                        // RetrieveScheduled and the listener registrations rebuild this same key
                        // to find the trigger.
                        trigger = TriggerBuilder.Create()
                            .WithIdentity(id, schedulerApp.ApplicationGroupName)
                            .StartAt(timeInfo.StartTimeOffset.Value)
                            .Build();
                    }
                    else
                    {
                        // A periodic schedule without an interval builds no trigger, so the method
                        // returns false without calling Quartz.
                        if (timeInfo.TimeSpan != null)
                        {
                            if (!timeInfo.IsRepeatForever)
                            {
                                // Quartz's repeat count does not include the first firing, so
                                // NumberRepeats 3 with interval T fires four times: at start,
                                // start+T, start+2T and start+3T.
                                trigger = TriggerBuilder.Create()
                                    .WithIdentity(id, schedulerApp.ApplicationGroupName)
                                    .StartAt(timeInfo.StartTimeOffset.Value)
                                    .WithSimpleSchedule(x =>
                                    {
                                        x.WithInterval(timeInfo.TimeSpan.Value)
                                            .WithRepeatCount(timeInfo.NumberRepeats);
                                    })
                                    .Build();
                            }
                            else
                            {
                                // NumberRepeats of -1 reaches this branch, and the trigger repeats
                                // at the interval until it is unscheduled.
                                trigger = TriggerBuilder.Create()
                                    .WithIdentity(id, schedulerApp.ApplicationGroupName)
                                    .StartAt(timeInfo.StartTimeOffset.Value)
                                    .WithSimpleSchedule(x =>
                                    {
                                        x.WithInterval(timeInfo.TimeSpan.Value)
                                            .RepeatForever();
                                    })
                                    .Build();
                            }
                        }
                    }
                }

                // Wait blocks until Quartz has stored the job and trigger; a failure comes back
                // wrapped in an AggregateException and is handled by the catch below.
                if (trigger != null)
                {
                    // Tell quartz to schedule the job using our trigger
                    Scheduler.ScheduleJob(schedulerApp.GetJob(id), trigger).Wait();
                    isScheduled = true;
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.AppScheduler, TracingLevel.Error,
                    "Failed to schedule job for {0}! Exception:'{1}'", id, ex.ToString());
                return false;
            }
            return isScheduled;
        }
        public bool RegisterScheduleTriggerListener(AppSchedulerType type, string id, ITriggerListener listener)
        {
            
            string groupName = registeredApplications[type].ApplicationGroupName;
            bool isRegistered = true;
            try
            {
                // The key matcher restricts the listener to the single trigger whose key equals
                // (id, group), so it is not told about other jobs.
                Scheduler.ListenerManager.AddTriggerListener(listener, KeyMatcher<TriggerKey>.KeyEquals(new TriggerKey(id, groupName)));
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.AppScheduler, TracingLevel.Error,
                    "Failed to register listener for {0}! Exception:'{1}'", id, ex.ToString());
                isRegistered = false;
            }
            return isRegistered;
        }
        public bool UnSchedule(AppSchedulerType type, string id)
        {
            bool isDeleted = false;
            if (!registeredApplications.ContainsKey(type))
                return false;

            try
            {
                // Result blocks on the task; Quartz gives false when no trigger has this key, and
                // an exception leaves isDeleted false after it is logged.
                isDeleted = Scheduler.UnscheduleJob(new TriggerKey(id, registeredApplications[type].ApplicationGroupName)).Result;
            }
            catch( Exception ex)
            {
                Logging.Write(KnownTracer.AppScheduler, TracingLevel.Error,
                    "Failed to Unschedule {0}! Exception:'{1}'", id, ex.ToString());

            }
            return isDeleted;
        }

        public AppSchedulerTimeInfo RetrieveScheduled(AppSchedulerType type, string id)
        {
            AppSchedulerTimeInfo schedulerSchedule = null;
            try
            {
                // A null scheduler or an unknown type gives null, just like a missing trigger or a
                // trigger with no further firing.
                if (Scheduler != null && registeredApplications.ContainsKey(type))
                {
                    ITrigger trigger = Scheduler.GetTrigger(new TriggerKey(id, registeredApplications[type].ApplicationGroupName)).Result;
                    if (trigger != null)
                    {
                        DateTimeOffset? nextFire = trigger.GetNextFireTimeUtc();
                        if (nextFire != null)
                        {
                            // Only the next fire time is kept, converted from UTC to local time;
                            // the constructor leaves NumberRepeats at 0 and TimeSpan null.
                            schedulerSchedule = new AppSchedulerTimeInfo(nextFire.Value.LocalDateTime);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.AppScheduler, TracingLevel.Error,
                    "Failed to retrieve info on {0}! Exception:'{1}'", id, ex.ToString());

            }
            return schedulerSchedule;
        }
        public bool ScheduleWithFiredCallback(AppSchedulerType type, string id, AppSchedulerTimeInfo timeInfo, TriggerCallbackFired cbFired, object cbData)
        {
            bool bReturn = false;
            try
            {
                // The listener is attached only after Schedule has created the trigger.
                bReturn = Schedule(type, id, timeInfo);
                // For an unregistered type, Schedule returns false and this lookup throws
                // KeyNotFoundException; the catch logs it and false is returned.
                string groupName = registeredApplications[type].ApplicationGroupName;
                if (bReturn)
                {
                    // The listener takes id as its name and calls cbFired with cbData each time
                    // the trigger fires.
                    var triggerListener = new AppSchedulerTriggerListener(id, cbFired, cbData);
                    Scheduler.ListenerManager.AddTriggerListener(triggerListener, KeyMatcher<TriggerKey>.KeyEquals(new TriggerKey(id, groupName)));
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.AppScheduler, TracingLevel.Error,
                    "Failed to Schedule {0} (with fired callback) ! Exception:'{1}'", id, ex.ToString());
            }
            return bReturn;
        }
        public AppScheduler()
        {
            ISchedulerFactory factory = new StdSchedulerFactory();
            registeredApplications = new Dictionary<AppSchedulerType, IApplicationScheduler>();

            try
            {
                // Any failure from here on is logged and leaves IsStarted false, which Ping
                // reports as not fully started; Scheduler may then be null or not started.
                Scheduler = factory.GetScheduler().Result;

                Guid = new Guid();

                // Register all clients of appScheduler here
                RegisterApplication(AppSchedulerType.AppSchedulerMeasurements, new MeasurementsScheduler(this));

                // Wait blocks until Start completes, so IsStarted becomes true only after the
                // scheduler has started.
                Scheduler.Start().Wait();

                IsStarted = true;
            }
            catch ( Exception ex)
            {
                Logging.Write(KnownTracer.AppScheduler, TracingLevel.Error,
                    "AppScheduler Constructor failed ! Exception:'{0}'", ex.ToString());

            }
        }

        /// <summary>
        /// Shutdown AppScheduler. Causes running of schedule to stop.
        /// </summary>
        public void Shutdown()
        {
            // IsStarted is cleared before the shutdown call, so it reads false even if the
            // shutdown throws.
            IsStarted = false;
            try
            {
                Scheduler.Shutdown().Wait();
            }
            catch ( Exception ex)
            {
                Logging.Write(KnownTracer.AppScheduler, TracingLevel.Error,
                    "AppScheduler shutdown failed ! Exception:'{0}'", ex.ToString());

            }

        }

        private void RegisterApplication(AppSchedulerType applicationType, IApplicationScheduler application)
        {
            // The first client registered for a type is kept, and a later one for the same type is
            // ignored.
            if (!registeredApplications.ContainsKey(applicationType))
                registeredApplications[applicationType] = application;
        }

    }
}
