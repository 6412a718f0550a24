using System;
using System.Collections.Generic;
using System.Linq;
using Quartz;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using System.Threading;
using BELROBEX.IocContainer;

namespace AppScheduler
{
	/// <summary>
	/// Owns the mapping from configured network monitor ids to clients; construction blocks until
	/// every non-test monitor answers a ping.
	/// </summary>
	public class MeasurementsScheduler : IApplicationScheduler, IMeasurementSchedulerClient
	{
		/// <summary>
		/// Built once in the constructor with admin and trusted flags set, and exposed through the
		/// static TrustedCookie.
		/// </summary>
		private Cookie trustedCookie;
		private ICommonAppScheduler Scheduler { get; set; }
		public static Cookie TrustedCookie { get; private set; }
        /// <summary>
        /// Static, so the last constructed instance decides it; null when no monitor was
        /// discovered.
        /// </summary>
        public static IWCFNetworkMonitor SelectedNetworkMonitor { get; private set; }

		public static readonly string GROUPNAME = "Measurements";
		public static readonly string JOBNAME = "Measurement";

		
		/// <summary>
		/// Queries the Configuration DB for all configured network monitors. Based on this information a Dictionary
		/// with all network monitors is created, mapping the network monitors id with the network monitors object.
		/// </summary>
		private void DiscoverNetworkMonitors()
		{
			Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information,
				"Known network monitors: ");
			Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information,
				"-----------------");

			MethodResult result = MethodResult.OK;
			ConfigDbAccess configDB = new ConfigDbAccess();
			ICollection<Belrobex_Component> configuredNetworkMonitors = null;
			// The out collection stays null unless the query succeeds, so it is read only inside
			// the Success branch.
			configDB.GetConfiguredNetworkMonitors(ref configuredNetworkMonitors, ref result);
			

			if (result.Success)
			{
				foreach (Belrobex_Component configNetworkMonitor in configuredNetworkMonitors)
				{
				Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information,
					"NetworkMonitor {0} configured with WCF endpoint {1}", configNetworkMonitor.Comp_Name, configNetworkMonitor.Comp_WCF_ClientEndPointName);

					WCFNetworkMonitorClient networkMonitor = new WCFNetworkMonitorClient(configNetworkMonitor.Comp_WCF_ClientEndPointName);

					//Unit test adaption
					if (!configNetworkMonitor.Comp_Name.Equals("UnittestEM"))
					{
						Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information,
							"Connecting network monitor {0}.", configNetworkMonitor.Comp_Name);

						// Retries with no limit or timeout: start-up hangs here until the monitor
						// answers, and result ends as the last successful ping.
						do
						{
							networkMonitor.Ping(Scheduler.Guid, out result);
							// The 50 ms pause between pings keeps an unreachable monitor from
							// being polled in a tight loop.
							Thread.Sleep(50);
						}
						while (!result.Success);

						Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information,
							"Connected network monitor {0}.", configNetworkMonitor.Comp_Name);
					}

					// Dictionary.Add throws on a duplicate Comp_Id, so each configured monitor id
					// must be unique.
					networkMonitorsById.Add(configNetworkMonitor.Comp_Id, networkMonitor);
				}
			}

			Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information,
				"-----------------");
		}

		/// <summary>
		/// Replaces every discovered monitor with the given set, leaving no entry from the database
		/// behind.
		/// </summary>
		public void StubNetworkMonitors(Dictionary<int, IWCFNetworkMonitor> networkMonitors)
		{
			networkMonitorsById.Clear();
			foreach (var networkMonitorId in networkMonitors.Keys)
			{
				networkMonitorsById.Add(networkMonitorId, networkMonitors[networkMonitorId]);
			}

		}

		internal List<IWCFNetworkMonitor> NetworkMonitors
		{
			get
			{
				// Returns a copy, so callers can change the list without touching the id map.
				return new List<IWCFNetworkMonitor>(networkMonitorsById.Values);
			}
		}

		public IWCFNetworkMonitor GetNetworkMonitor(int networkMonitorId)
		{
			if (networkMonitorsById.ContainsKey(networkMonitorId))
			{
				return networkMonitorsById[networkMonitorId];
			}
			// An unknown id yields null instead of throwing.
			return null;
		}

		/// <summary>
		/// Linear search by reference equality; returns -1 when the monitor is not in the map.
		/// </summary>
		public int GetNetworkMonitorId(IWCFNetworkMonitor networkMonitor)
		{
			int result = -1;

			foreach (KeyValuePair<int, IWCFNetworkMonitor> entry in networkMonitorsById)
			{
				if (entry.Value == networkMonitor)
				{
					result = entry.Key;
					break;
				}
			}

			return result;

		}
        /// <summary>
        /// Konvertiert die angegebene Adresse in einen Job-Namen
        /// </summary>
        /// <param name="address">Die Adresse, anhand derer ein Job-Name erzeugt werden soll</param>
        /// <returns>Name des Jobs</returns>
        public static string MeasurementAddressToString(Address address)
        {
            // WARNING: obige Funktionsbeschreibung unbedingt aktuell halten
            return address.Name;
        }

        /// <summary>
        /// Konvertiert einen angegebenen Job-Namen in eine Adresse
        /// </summary>
        /// <param name="measurementId">Name des Jobs</param>
        /// <returns>Adresse, die dem Namen entspricht</returns>
        public static Address MeasurementStringToAddress(string measurementId)
        {
            // WARNING: Funktionsbeschreibung unbedingt aktuell halten
            return Address.CreateMeasurementAddress(measurementId);
        }		   


		public string ApplicationGroupName
		{
			get { return GROUPNAME; }
		}


		public string ApplicationJobName
		{
			get { return JOBNAME; }
		}

		public IJobDetail GetJob(string id)
		{
			// The job key is the measurement id inside the Measurements group, so one job exists
			// per address name.
			return JobBuilder.Create<MeasurementsJob>().WithIdentity(id, ApplicationGroupName).Build();
		} 
        /// <summary>
        /// Plant die Ausführung einer Messung
        /// </summary>
        /// <param name="address">Adresse der zu planenden Messung</param>
        /// <param name="timeInfo">Zeit Konfiguration für Planung</param>
        /// <returns>true: Erfolg, false: im Fehlerfall</returns>
		public bool ScheduleMeasurement(Address address, AppSchedulerTimeInfo timeInfo)
		{
			string id = MeasurementAddressToString(address);
			// The job id comes from the address name alone, so two addresses with the same name
			// share one schedule.
			bool scheduled = Scheduler.Schedule(AppSchedulerType.AppSchedulerMeasurements, id, timeInfo);

			if(scheduled)
			{
				// The listener is registered only after a successful schedule, because
				// registration needs an existing schedule.
				MeasurementTriggerListener listener = new MeasurementTriggerListener(address, timeInfo);
				Scheduler.RegisterScheduleTriggerListener(AppSchedulerType.AppSchedulerMeasurements, id, listener);			   
			}
            Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "Schedule Measurement {0} Scheduled={1}", address, scheduled);

			return scheduled;
		}

		public bool ScheduleMeasurementWithTriggerCallBack(Address address, AppSchedulerTimeInfo timeInfo, TriggerCallbackFired cbFired, object cbData)
		{
			string id = MeasurementAddressToString(address);
			bool scheduled = Scheduler.ScheduleWithFiredCallback(AppSchedulerType.AppSchedulerMeasurements, id, timeInfo, cbFired, cbData);
            Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "Schedule Measurement (with trigger fired callback) {0} Scheduled={1}", address, scheduled);
			return scheduled;
		}

		public bool UnScheduleMeasurement(Address address)
		{
			bool result = false;
			string id = MeasurementAddressToString(address);
			result = Scheduler.UnSchedule(AppSchedulerType.AppSchedulerMeasurements, id);
            Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "UnSchedule Measurement {0} Scheduled={1}", address, result);
			return result;
		}
        /// <summary>
        /// Stellt geplant Aufgaben einer bestimmten Adresse zur Abfrage bereit
        /// </summary>
        /// <param name="address">Adresse, von der die geplanten Aufgaben abgefragt werden sollen</param>
        /// <returns>Zeit Konfiguration der geplanten Aufgabe</returns>
		public AppSchedulerTimeInfo RetrieveScheduledMeasurement(Address address)
		{
			string id = MeasurementAddressToString(address);
			AppSchedulerTimeInfo timeInfo = Scheduler.RetrieveScheduled(AppSchedulerType.AppSchedulerMeasurements, id);
			Logging.Write(KnownTracer.AppScheduler, TracingLevel.Debug, "Retrieve Schedule info Measurement {0} Scheduled={1}", address, timeInfo != null);
			return timeInfo;
		}

		public void CheckWCFConnections(ref MethodResult result)
		{
		}

		Dictionary<int, IWCFNetworkMonitor> networkMonitorsById = new Dictionary<int, IWCFNetworkMonitor>();
		
		/// <summary>
		/// Constructor. Initializes the <see cref="Scheduler"/> property and the connection to all configured 
		/// network monitors.
		/// </summary>
		public MeasurementsScheduler(ICommonAppScheduler scheduler)
		{
			Scheduler = scheduler;

			trustedCookie = new Cookie();
			trustedCookie.IsAdmin = true;
			trustedCookie.IsTrusted = true;
			TrustedCookie = trustedCookie;

			MethodResult result = MethodResult.OK;
			// Failures are collected in a local result that is never read, so a missing monitor
			// shows up only in the log and as a null SelectedNetworkMonitor.
			InitializeNetworkMonitorCommunication(ref result);


		}
		
		/// <summary>
		/// Establishes the communication to all network monitors configured in the configuration database.
		/// </summary>
		/// <param name="result">Result</param>
		private void InitializeNetworkMonitorCommunication(ref MethodResult result)
		{
            // Discovery has to complete before selection, because NetworkMonitors is empty until
            // the map is filled.
            DiscoverNetworkMonitors();

			//Initialize the communication with configured network monitors
			SelectedNetworkMonitor = NetworkMonitors.FirstOrDefault();

			if (SelectedNetworkMonitor == null)
			{
                Logging.Write(KnownTracer.AppScheduler, TracingLevel.Information, "No Network Monitor Discovered!");
				result.AddErrorCode(new SCHMethodResult(SCHErrorCode.appSchedulerWCFCommunicationError));
			}
		}
	}
}
