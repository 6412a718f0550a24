/*
 * Runs the scheduler as a WCF server component and reports every outcome through MethodResult out
 * parameters instead of exceptions. Construction first reads the database access and this
 * component's id from configuration. It then loads the stored scheduled actions into memory and
 * only after that creates the AppScheduler, which starts Quartz. Measurement requests are passed
 * to the measurement client of that AppScheduler. Scheduled actions are written to and deleted
 * from the configuration database and kept in a dictionary keyed by database id. Ping, Subscribe
 * and UnSubscribe manage clients of the shared static notification handler.
 */
using BELROBEX.AppScheduler;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using Devart.Data.Linq.Monitoring;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BELROBEX;

namespace AppScheduler
{
	public class AppSchedulerDaemon : WCFAppSchedulerServer, IAppSchedulerDaemon
	{
		#region Attributes

		/// <summary>
		/// Resolved from the IoC container in Init and used for the component lookup and for
		/// storing and deleting scheduled actions.
		/// </summary>
		IConfigDbAccess database;

		TraceListener<AppSchedulerDaemon> tracer = new TraceListener<AppSchedulerDaemon>();

		/// <summary>
		/// Devart LINQ monitor, turned on in Init only when the DbMonitor application setting is
		/// exactly "True".
		/// </summary>
		LinqMonitor linqMonitor = new LinqMonitor();

		/// <summary>
		/// Keyed by the action's database id; Deserialize replaces it at startup and ScheduleAction
		/// adds each new action to it.
		/// </summary>
		private Dictionary<int, ScheduledAction> scheduledActionsDict = new Dictionary<int, ScheduledAction>();
        
		private AppScheduler Scheduler { get; set; }

		/// <summary>
		/// Static, and left at 0 when the component lookup in Init fails on the first construction.
		/// </summary>
		public static int ComponentId { get; private set; }

        #endregion
		// Constructor
        public AppSchedulerDaemon()
		{
			// Init runs first, so the stored actions are loaded before the Quartz scheduler is
			// created and started.
			this.Init();
			Scheduler = new AppScheduler();
        }

        #region IDisposable requirements

        public bool IsDisposed { get; set; }

		protected virtual void Dispose(bool disposing)
		{
			// Only sets IsDisposed, once; later calls do nothing.
			if (!this.IsDisposed)
			{
				this.IsDisposed = true;
			}
		}

		public override void Dispose()
		{
			// do not change this code. Add cleanup code in "Dispose(bool disposing)" above.
			Dispose(true);
		}
		#endregion
		#region IAppSchedulerDaemon Members

        #region Measurement

        public override void ScheduleMeasurement(Address address, WCFAppSchedulerTimeInfo timeInfo, out MethodResult result)
        {
            // result starts as OK and gets an error code on any failure; the method itself does
            // not throw.
            result = MethodResult.OK;
            bool bScheduled = false;
            try
            {
                if (Scheduler != null)
                {
                    // The as cast gives null when the client is missing or is not a measurement
                    // client, and bScheduled then stays false.
                    var measurementScheduler = Scheduler.GetMeasurementSchedulerClient() as IMeasurementSchedulerClient;
                    if (measurementScheduler != null)
                    {
                        // Only StartTime, NumberRepeats and TimeSpan are carried over from the WCF
                        // object.
                        var appSchedulerTimeInfo = new AppSchedulerTimeInfo(timeInfo.StartTime);
                        appSchedulerTimeInfo.NumberRepeats = timeInfo.NumberRepeats;
                        appSchedulerTimeInfo.TimeSpan = timeInfo.TimeSpan;
                        bScheduled = measurementScheduler.ScheduleMeasurement(address, appSchedulerTimeInfo);
                    }
                }

                // A missing scheduler, a missing client and a refusal from the client all produce
                // this same error code.
                if (!bScheduled)
                    result.AddErrorCode(new SCHMethodResult(SCHErrorCode.scheduleMeasurementFailed, address));
            }
            catch ( Exception ex)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
            }

        }
        public override void UnScheduleMeasurement(Address address, out MethodResult result)
        {
            result = MethodResult.OK;
            bool bScheduled = false;
            try
            {
                if (Scheduler != null)
                {
                    var measurementScheduler = Scheduler.GetMeasurementSchedulerClient() as IMeasurementSchedulerClient;
                    if (measurementScheduler != null)
                    {
                        bScheduled = measurementScheduler.UnScheduleMeasurement(address);
                    }
                }

                // As with scheduling, every failure except an exception is reported as one
                // unScheduleMeasurementFailed code.
                if (!bScheduled)
                    result.AddErrorCode(new SCHMethodResult(SCHErrorCode.unScheduleMeasurementFailed, address));

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
            }
        }

#endregion
        #region ScheduledActions
        public override int ScheduleAction(int destServerCompId, int scheduleActionIdentifier, WCFAppSchedulerTimeInfo scheduleInfo, out MethodResult result)
        {
            Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "ScheduleAction begin:  Calling server component Id {0}, scheduleActionIdentifier {1} ", ComponentId, scheduleActionIdentifier);
            result = MethodResult.OK;

            // An identifier of zero or below means a new action: it is stored in a database
            // transaction and then kept in memory.
            if (scheduleActionIdentifier <= 0)
            {
                var newSchedule = new ScheduledAction(destServerCompId, new List<WCFAppSchedulerTimeInfo>(){scheduleInfo});

                var transactionId = database.CreateTransactionContext(ref result, true);
                newSchedule.Serialize(database, transactionId, ref result);
                // The commit runs only when every insert in Serialize succeeded; otherwise the
                // transaction is destroyed without a commit.
                if (result.Success)
                {
                    database.CommitTransactionContext(transactionId, ref result);
                    if (!result.Success)
                    {
                        Logging.Write(KnownTracer.AppScheduler, TracingLevel.Error, "ScheduleAction error in CommitTransactionContext {0}",
                            result.ToMultiLineString());
                    }
                }
                // The destroy always runs and writes to its own result, so a cleanup error is
                // logged but does not overwrite the outcome held in result.
                var res = new MethodResult();
                database.DestroyTransactionContext(transactionId, ref res);
                if (!res.Success)
                {
                    Logging.Write(KnownTracer.AppScheduler, TracingLevel.Error, "ScheduleAction error in DestroyTransactionContext {0}",
                        res.ToMultiLineString());
                }

                // The action is added only when serialization and commit succeeded. Dictionary.Add throws if the
                // same DatabaseId is already present.
                if (!result.Success)
                    return -1;
                scheduledActionsDict.Add(newSchedule.DatabaseId, newSchedule);
                // This is the id that the database assigned during Serialize.
                return newSchedule.DatabaseId;
            }

            // An identifier above zero leads here; this path returns -1 and leaves result OK.
            Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "ScheduleAction existing action");
            if (scheduledActionsDict.ContainsKey(scheduleActionIdentifier))
            {
                var schedule = scheduledActionsDict[scheduleActionIdentifier];
            }

            return -1;
		}

		public override void UnScheduleAction(int scheduleIdentifier, out MethodResult result)
		{
			result = MethodResult.OK;
			// An unknown identifier is not treated as an error, and result stays OK.
			if (scheduledActionsDict.ContainsKey(scheduleIdentifier))
			{
				var ScheduleActionToDelete = scheduledActionsDict[scheduleIdentifier];
                // ScheduledAction.Deserialize deletes all schedules of the action and then the
                // action row, the second only if the first succeeded, both with transaction id -1.
                ScheduleActionToDelete.Deserialize(database, ref result);
			}
		}
        #endregion

        public override WCFAppSchedulerTimeInfo RetrieveScheduledMeasurement(Address address, out MethodResult result)
        {
            result = MethodResult.OK;
            WCFAppSchedulerTimeInfo wcfTimeInfo = null;
            try
            {
                if (Scheduler != null)
                {
                    var measurementScheduler = Scheduler.GetMeasurementSchedulerClient() as IMeasurementSchedulerClient;
                    if (measurementScheduler != null)
                    {
                        AppSchedulerTimeInfo schedulerSchedule = measurementScheduler.RetrieveScheduledMeasurement(address);
                        if (schedulerSchedule != null)
                        {
                            // Null is returned when there is no schedule or no start time, and the
                            // caller then sees result OK with nothing scheduled.
                            if (schedulerSchedule.StartTime.HasValue)
                            {
                                // With an interval, start time, repeats and interval are all
                                // passed on; without one, only the start time is set on a new
                                // object.
                                if (schedulerSchedule.TimeSpan != null)
                                {
                                    wcfTimeInfo = new WCFAppSchedulerTimeInfo(schedulerSchedule.StartTime.Value,
                                        schedulerSchedule.NumberRepeats, schedulerSchedule.TimeSpan.Value, -1);
                                }
                                else
                                {
                                    wcfTimeInfo = new WCFAppSchedulerTimeInfo(-1)
                                    {
                                        StartTime = schedulerSchedule.StartTime.Value
                                    };
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
            }
            
            return wcfTimeInfo;
        }
		// GENERAL METHODS

		/// <summary>
		/// Trace Gets the state of the server to get debug information.
		/// </summary>
		/// <param name="tracer">The name of the component tracer</param>
		/// <param name="parameters">Query string for tracer</param>
		/// <returns>The traced information</returns>
		public override string Trace(string tracer, string parameters)
		{
			Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "Trace({0}, {1})", tracer, parameters);
			// Measures only the tracer call, so the logged time covers producing the response.
			Stopwatch sw = Stopwatch.StartNew();

			string traceResponse = "";
			try
			{
				traceResponse = this.tracer.Trace(this, tracer, parameters);
			}
			catch (Exception ex)
			{
				// An exception becomes the reply text instead of reaching the WCF client.
				traceResponse = ex.ToString();
			}

			sw.Stop();
			Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "Trace() -> {0}. Time = {1}", traceResponse, sw.ElapsedMilliseconds);

			// Message is send to client
			return traceResponse;
		}

		/// <summary>
		/// Gets the state of the server. Used from EM to check if a component is alive.
		/// </summary>
		/// <param name="result">The result summary.</param>
		/// <remarks>Implementation of ICommonServerFunctionalities</remarks>
		public override void CheckWCFConnections(out MethodResult result)
		{
			result = MethodResult.OK;
            // Each registered application adds its own connection errors to result.
            Scheduler.CheckWCFConnectionsForRegisteredApps(ref result);
        }

		/// <summary>
		/// Switching the server is not supported by this component; an error is always reported.
		/// </summary>
		/// <param name="ipAddress">The IP address of the new server</param>
		/// <param name="port">The port of the new server</param>
		/// <remarks>Implementation of IServerFunctionalities</remarks>
		public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
		{
			// A new MethodResult is used so that this error is its only content.
			result = new MethodResult();
			result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, "Unexpected request to switch server (EM)?"));
		}

		/// <summary>
		/// Gets the value of the given component setting. Not implemented.
		/// </summary>
		/// <param name="settingKey">The component setting Key</param>
		/// <returns>An empty string</returns>
		/// <remarks>Implementation of IServerFunctionalities</remarks>
		public override string GetComponentSetting(string settingKey, out MethodResult result)
		{
			result = MethodResult.OK;
			// result starts as OK but always gets this error, so callers see a failure together
			// with the empty string.
			result.AddErrorCode(new SCHMethodResult(SCHErrorCode.unknownException, "This method has not been implemented yet."));
			return String.Empty;
		}

		/// <summary>
		/// Sets the value to the given component setting. Not implemented.
		/// </summary>
		/// <param name="settingKey">The component setting Key</param>
		/// <param name="value">The new value of the component setting</param>
		/// <remarks>Implementation of IServerFunctionalities</remarks>
		public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
		{
			result = MethodResult.OK;
			result.AddErrorCode(new SCHMethodResult(SCHErrorCode.unknownException, "This method has not been implemented yet."));
		}

		// SERVER SPECIFIC METHODS
		/// <summary>
		/// Stops the server.
		/// </summary>
		/// <param name="result">The result summary.</param>
		public override void Stop(out MethodResult result)
		{
			Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "Disposing");
			result = MethodResult.OK;
			Dispose();
			Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "Disposed");
		}

		/// <summary>
		///     This function is called by a client to check the WCF connection
		/// </summary>
		/// <param name="guid">A client defined guid to subscribe to a notification.</param>
		/// <param name="result">The result summary.</param>
		public override void Ping(Guid guid, out MethodResult result)
		{
			result = new MethodResult();
			try
			{
				// Until the AppScheduler constructor has finished Start, Ping reports
				// appSchedulerNotFullyStarted and registers nothing.
				if (!Scheduler.IsStarted)
				{
					result.AddErrorCode(new SCHMethodResult(SCHErrorCode.appSchedulerNotFullyStarted));
					return;
				}
				// When no callback channel is available, Ping returns an empty result without
				// registering a client.
				var currentCallbackChannel = OperationContextWrapper.GetCurrentCallbackChannel<IWCFAppSchedulerCallback>();
				if (currentCallbackChannel != null)
				{
					try
					{
                        ((IWCFPingCallback)currentCallbackChannel).PingCallback();

                        // The client is registered under the caller's guid only after the ping
                        // callback returned without an exception.
                        NotificationHandler<IWCFAppSchedulerCallback>.AddStaticClient(currentCallbackChannel, guid);
                        NotificationHandler<IWCFAppSchedulerCallback>.AddStaticClient(currentCallbackChannel, guid);

                    }
					catch (Exception ex)
					{
						Logging.Write(KnownTracer.AppScheduler, TracingLevel.Error, "PingCallback failed {0}", ex.ToString());
						// When the callback throws, the registration lines are skipped and
						// callbackFailed is reported.
						result.AddErrorCode(new WCFMethodResult(WCFErrorCode.callbackFailed));
					}
				}
			}
			catch (Exception ex)
			{
				result.AddErrorCode(new IMMethodResult(IMErrorCode.unknownException, ex.ToString()));
			}
		}

		/// <summary>
		/// Subscribes the the server to notification. The client identifies its callback channel via sender
		/// </summary>
		/// <param name="profile">The profile.</param>
		/// <param name="cookie">The cookie.</param>
		/// <param name="result">The result summary.</param>
		public override void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
		{
			// The shared static handler from AppScheduler is cast to its generic handler type to
			// change the subscription for this profile.
			result = MethodResult.OK;
            ((NotificationHandler<IWCFAppSchedulerCallback>)AppScheduler.NotificationHandler).ChangeSubscription(profile, SubscriptionType.Subscribe);
        }

        /// <summary>
        /// Unsubscribes the the server to notification. The client identifies its callback channel via sender
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">The result summary.</param>
        public override void UnSubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
		{
			// Mirrors Subscribe, with SubscriptionType.Unsubscribe.
			result = MethodResult.OK;
            ((NotificationHandler<IWCFAppSchedulerCallback>)AppScheduler.NotificationHandler).ChangeSubscription(profile, SubscriptionType.Unsubscribe);
		}

		#endregion

        #region internal methods
        private void Init()
        {
            // The container bindings, such as DefaultBindings, must be loaded before the daemon is
            // constructed, or this resolve has nothing to return.
            database = IoContainer.Container.GetInstanceOf<IConfigDbAccess>();

            var result = MethodResult.OK;
            // On failure ComponentId keeps its previous value, which is 0 on the first
            // construction.
            var appServerComponentData = database.GetConfiguredServerComponent("SCH", ref result);
            if (result.Success)
            {
                ComponentId = appServerComponentData.Comp_Id;
            }

            Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "Constructing AppScheduler with id {0}.", ComponentId);
            linqMonitor.IsActive = false; // disabled this BC of performance issues...
            // Only the exact, case-sensitive string "True" turns the monitor on.
            if (AppConfig.Load().GetAppSetting("DbMonitor") == "True")
            {
                linqMonitor.IsActive = true;
                Logging.Write(KnownTracer.AppScheduler, TracingLevel.Warning, "AppScheduler: DbMonitor activated");
            }

            // A failed load leaves the dictionary empty.
            Deserialize(database, out result);
        }

        void Deserialize(IConfigDbAccess database, out MethodResult result)
        {
            // Replaces any earlier contents, so each call reloads everything from the database.
            scheduledActionsDict = new Dictionary<int, ScheduledAction>();

            result = MethodResult.OK;

            //get all ScheduledActions
            List<Belrobex_Scheduleaction> scheduledActionsDatabase
                = this.database.GetAllScheduledActions(-1, ref result);
            if (result.Success)
            {
                foreach (var scheduledActiondatabase in scheduledActionsDatabase)
                {
                    var schedules = new List<WCFAppSchedulerTimeInfo>();
                    foreach (Belrobex_Schedule sch in scheduledActiondatabase.Belrobex_Schedules)
                    {
                        // The interval is stored as whole seconds, so a 90.5 second TimeSpan saved
                        // by ScheduledAction.Serialize comes back as 90 seconds.
                        var wcfAppSchedulerTimeInfo = new WCFAppSchedulerTimeInfo(-1)
                        {
                            DatabaseId = sch.Schedule_Id,
                            StartTime = sch.Schedule_StartTime,
                            TimeSpan = TimeSpan.FromSeconds(sch.Schedule_TimeSpan),
                            NumberRepeats = sch.Schedule_Repeats
                        };
                        schedules.Add(wcfAppSchedulerTimeInfo);
                    }
                    // Setting DatabaseId after construction replaces the -1 set by the
                    // constructor, which also skips schedules already in its list.
                    var scheduledAction = new ScheduledAction(scheduledActiondatabase.Belrobex_Component.Comp_Id, schedules)
                    {
                        DatabaseId = scheduledActiondatabase.ScheduleAction_Id
                    };

                    // Add throws on a duplicate action id, and that exception leaves the daemon
                    // constructor because Init has no try block.
                    scheduledActionsDict.Add(scheduledAction.DatabaseId, scheduledAction);
                }
            }

        }


        #endregion
    }
}
