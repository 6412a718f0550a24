using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.ServiceModel;
using AppScheduler;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using Xunit;

namespace BELROBEX.Tests.Scheduler
{
    /// <summary>
    /// The scheduler (002) hosted as 095's Program hosts it, called through the project's WCFAppSchedulerClient.
    /// Its network monitor is the configuration database's component named "UnittestEM", which the scheduler
    /// does not wait for; nothing answers on its endpoint, so every measurement start fails.
    /// </summary>
    [Collection("Database")]
    public class SchedulerTests : IDisposable
    {
        private readonly ServiceHost host;
        private readonly WCFAppSchedulerClient client = new WCFAppSchedulerClient("SchedulerTestClient");
        private readonly int networkMonitorId;

        public SchedulerTests()
        {
            using (TxcareDataContext context = TxcareDataContext.CreateContext(Utils.GetConnString(), false))
            {
                if (!context.Belrobex_Components.Any(c => c.Comp_Name == "UnittestEM"))
                {
                    context.Belrobex_Component_Types.InsertOnSubmit(new Belrobex_Component_Type { Component_ShortName = ComponentType.NM.ToString(), Component_Descr = "Network Monitor", Component_Exec = "TXCare-NM.exe", Component_Contract = "BELROBEX.IWCFNetworkMonitor" });
                    context.SubmitChanges();
                    MethodResult inserted = new MethodResult();
                    new ConfigDbAccess().InsertBelrobexComponent(-1, new Belrobex_Component { Comp_Name = "UnittestEM", Comp_WCF_ClientEndPointName = "NetworkMonitorTestClient" }, ComponentType.NM, ref inserted);
                    Assert.True(inserted.Success, inserted.ToString());
                }
                networkMonitorId = context.Belrobex_Components.Single(c => c.Comp_Name == "UnittestEM").Comp_Id;
            }

            AppCommon.Initialize(false);
            host = ServiceHostHelper.Create(new AppSchedulerDaemon());
            host.Open();
            client.Ping(Guid.NewGuid(), out MethodResult ping);
            Assert.True(ping.Success, ping.ToString());
        }

        public void Dispose()
        {
            client.Dispose();
            host.Close();
        }

        private static bool Refused(MethodResult result, SCHErrorCode code) => result.Contains(ErrorCode.ErrorDomain.Scheduler, (int)code);

        [Fact]
        public void ScheduledMeasurementFiresItsJob()
        {
            BlockingCollection<(string, bool)> started = new BlockingCollection<(string, bool)>();
            BlockingCollection<(int, int, bool)> fired = new BlockingCollection<(int, int, bool)>();
            client.MeasurementStartedEvent += (time, address, isStarted) => started.Add((address.Name, isStarted));
            client.ScheduledMeasurementTriggerStatsEvent += (time, address, occurred, planned, completed) => fired.Add((occurred, planned, completed));
            client.Subscribe(NotificationProfile.AllChanges, new Cookie(), out MethodResult subscribed);
            Assert.True(subscribed.Success, subscribed.ToString());

            Address measurement = Address.CreateMeasurementAddress("Gent-Brugge");
            DateTime start = DateTime.Now.AddSeconds(2);
            client.ScheduleMeasurement(measurement, new WCFAppSchedulerTimeInfo(start, 0, TimeSpan.Zero), out MethodResult scheduled);
            Assert.True(scheduled.Success, scheduled.ToString());
            WCFAppSchedulerTimeInfo listed = client.RetrieveScheduledMeasurement(measurement, out MethodResult retrieved);
            Assert.True(retrieved.Success, retrieved.ToString());
            Assert.Equal(start, listed.StartTime, TimeSpan.FromSeconds(1));

            Assert.True(started.TryTake(out var job, 10000), "job not started");
            Assert.Equal(("Gent-Brugge", false), job);
            foreach (var expected in new[] { (1, 1, false), (1, 1, true) })
            {
                Assert.True(fired.TryTake(out var reported, 5000), "trigger not reported");
                Assert.Equal(expected, reported);
            }
            Assert.Null(client.RetrieveScheduledMeasurement(measurement, out retrieved));
        }
    
        [Fact]
        public void MeasurementSchedulesAreListedAndRemovedAndMistakesRefused()
        {
            Address measurement = Address.CreateMeasurementAddress("Brugge-Oostende");
            DateTime start = DateTime.Now.AddHours(1);
            client.ScheduleMeasurement(measurement, new WCFAppSchedulerTimeInfo(start, 3, TimeSpan.FromMinutes(5)), out MethodResult scheduled);
            Assert.True(scheduled.Success, scheduled.ToString());
            Assert.Equal(start, client.RetrieveScheduledMeasurement(measurement, out MethodResult listed).StartTime, TimeSpan.FromSeconds(1));
            Assert.True(listed.Success, listed.ToString());

            client.ScheduleMeasurement(measurement, new WCFAppSchedulerTimeInfo(start, 0, TimeSpan.Zero), out MethodResult twice);
            Assert.True(Refused(twice, SCHErrorCode.scheduleMeasurementFailed), twice.ToString());
            client.ScheduleMeasurement(Address.CreateMeasurementAddress("Gent-Aalst"), new WCFAppSchedulerTimeInfo(DateTime.Now.AddMinutes(-1), 0, TimeSpan.Zero), out MethodResult past);
            Assert.True(Refused(past, SCHErrorCode.scheduleMeasurementFailed), past.ToString());

            client.UnScheduleMeasurement(measurement, out MethodResult removed);
            Assert.True(removed.Success, removed.ToString());
            Assert.Null(client.RetrieveScheduledMeasurement(measurement, out listed));
            client.UnScheduleMeasurement(measurement, out MethodResult unknown);
            Assert.True(Refused(unknown, SCHErrorCode.unScheduleMeasurementFailed), unknown.ToString());
        }

        /// <summary>Retrieving a measurement's schedule writes its debug line, telling whether one was found.</summary>
        [Fact]
        public void RetrievingAMeasurementScheduleIsLogged()
        {
            Address measurement = Address.CreateMeasurementAddress("Aalst-Dendermonde");
            Logging.Initialize();
            Assert.Null(client.RetrieveScheduledMeasurement(measurement, out MethodResult retrieved));
            Logging.Flush();

            string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "Tests.log");
            using (StreamReader reader = new StreamReader(new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Assert.Contains(reader.ReadToEnd().Split('\n'), l => l.TrimEnd('\r').EndsWith("Retrieve Schedule info Measurement " + measurement + " Scheduled=False"));
            }
        }

        [Fact]
        public void ScheduledActionIsStoredAndRemoved()
        {
            DateTime start = new DateTime(2030, 1, 2, 3, 4, 5);
            int actionId = client.ScheduleAction(networkMonitorId, 0, new WCFAppSchedulerTimeInfo(start, 2, TimeSpan.FromSeconds(90.7)), out MethodResult scheduled);
            Assert.True(scheduled.Success, scheduled.ToString());
            using (TxcareDataContext context = TxcareDataContext.CreateContext(Utils.GetConnString(), false))
            {
                Assert.Equal(networkMonitorId, context.Belrobex_Scheduleactions.Single(a => a.ScheduleAction_Id == actionId).Lnk_Belrobex_Components);
                Belrobex_Schedule schedule = context.Belrobex_Schedules.Single(s => s.Lnk_Belrobex_ScheduleActions == actionId);
                Assert.Equal((start, 2, 90L), (schedule.Schedule_StartTime, schedule.Schedule_Repeats, schedule.Schedule_TimeSpan));
            }

            client.UnScheduleAction(actionId, out MethodResult removed);
            Assert.True(removed.Success, removed.ToString());
            using (TxcareDataContext context = TxcareDataContext.CreateContext(Utils.GetConnString(), false))
            {
                Assert.False(context.Belrobex_Scheduleactions.Any(a => a.ScheduleAction_Id == actionId));
                Assert.False(context.Belrobex_Schedules.Any(s => s.Lnk_Belrobex_ScheduleActions == actionId));
            }
        }
    }
}
