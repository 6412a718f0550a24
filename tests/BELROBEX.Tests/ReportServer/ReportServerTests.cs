using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.ReportServer;
using Xunit;

namespace BELROBEX.Tests.ReportServer
{
    /// <summary>
    /// The report server (069) hosted as TXCare-ReportServer hosts it, at the test service address of
    /// app.config, on the tests' configuration database (the Database collection's), with the
    /// configuration database and settings bindings of its DefaultBindings.
    /// </summary>
    public class ReportServerFixture : IDisposable
    {
        public readonly ReportServerDll Server;
        public readonly WCFReportServerClient Client;
        public readonly Cookie Cookie = new Cookie();
        private readonly ServiceHost host;

        public ReportServerFixture()
        {
            IoContainer.Container.Clear();
            IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new BELROBEX.LogServer.DefaultBindings().LoadBindings();
            Server = new ReportServerDll();
            host = ServiceHostHelper.Create(Server);
            host.Open();
            // A client opens its channel on its first ping, as the servers' own clients do.
            Client = new WCFReportServerClient("ReportServerTestClient");
            MethodResult pinged;
            Client.Ping(Guid.NewGuid(), out pinged);
        }

        public void Dispose()
        {
            Client.Dispose();
            host.Close();
        }
    }

    /// <summary>
    /// The report server through its WCF service: the report and template files it serves, the
    /// reports it keeps in the database, and the requests it refuses.
    /// </summary>
    [Collection("Database")]
    public class ReportServerTests : IClassFixture<ReportServerFixture>
    {
        private readonly ReportServerFixture rs;

        public ReportServerTests(ReportServerFixture rs)
        {
            this.rs = rs;
        }

        [Fact]
        public void ListsTheTemplatesOfAReportType()
        {
            File.WriteAllText(Path.Combine(rs.Server.ReportTemplateDirectory, "TERT_Weekly.repx"), "<layout/>");
            File.WriteAllText(Path.Combine(rs.Server.ReportTemplateDirectory, "HIRT_Default.repx"), "<layout/>");

            MethodResult result;
            List<string> templates = rs.Client.GetTemplateList("TERT", rs.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal(new[] { "TERT_Weekly.repx" }, templates);
        }

        [Fact]
        public void ServesListsAndDeletesReportFiles()
        {
            const string name = "TER^Weekly^2026-12-13 10-00-00.csv";
            File.WriteAllText(Path.Combine(rs.Server.ReportDirectory, name), "TER;Weekly");

            MethodResult result;
            Assert.Contains(name, rs.Client.GetReportFileList(rs.Cookie, out result));
            using (var stream = rs.Client.GetReportFile(name, rs.Cookie))
            {
                Assert.Equal("TER;Weekly", new StreamReader(stream).ReadToEnd());
            }

            rs.Client.DeleteReportFiles(new List<string> { name }, rs.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            Assert.DoesNotContain(name, rs.Client.GetReportFileList(rs.Cookie, out result));
        }

        [Fact]
        public void ServesNoFileOutsideTheReportDirectory()
        {
            string outside = Path.Combine(rs.Server.ReportDirectory, "..", "outside.csv");
            File.WriteAllText(outside, "secret");

            Assert.Null(rs.Client.GetReportFile("../outside.csv", rs.Cookie));
            Assert.Null(rs.Client.GetReportFile("missing.csv", rs.Cookie));

            MethodResult result;
            rs.Client.DeleteReportFiles(new List<string> { "../outside.csv" }, rs.Cookie, out result);
            Assert.False(result.Success);
            Assert.True(File.Exists(outside));
            File.Delete(outside);
        }

        [Fact]
        public void RefusesToRunScheduleOrCreateAReportWithoutAKnownName()
        {
            MethodResult result;
            Assert.Equal(-1, rs.Client.RunReport("No such report", rs.Cookie, out result));
            Assert.Contains(result.Errors, e => e is RSMethodResult);

            rs.Client.UnscheduleReport("No such report", rs.Cookie, out result);
            Assert.False(result.Success);

            rs.Client.CreateReport(null, rs.Cookie, out result);
            Assert.Contains(result.Errors, e => e is RSMethodResult);
        }

        [Fact]
        public void ReadsTheReportsOfTheDatabaseAndNamesATypeItDoesNotKnow()
        {
            var database = IoContainer.Container.GetInstanceOf<IConfigDbAccess>();
            MethodResult result = new MethodResult();
            int id = database.InsertReport(-1, new Belrobex_Report
            {
                Report_Name = "Weekly events", Report_Type = "ReportTypeRemoved", Report_SubType = "TER",
                Report_Template = "Default", Report_Creation = DateTime.Now,
            }, ref result);
            Assert.True(result.Success, result.ToString());
            try
            {
                Dictionary<string, ReportType> reports = rs.Client.GetReportList(rs.Cookie, out result);
                Assert.Empty(reports);
                Assert.Contains(result.Errors, e => string.Join(" ", e.Parameters).Contains("ReportTypeRemoved"));
            }
            finally
            {
                MethodResult deleted = new MethodResult();
                database.DeleteReport(-1, id, ref deleted);
            }
        }
        /// <summary>
        /// A subscriber is told each status of a run it asked for, from PendingToRun to the
        /// run's end (here RunFailed: the tests load no report data sources).
        /// </summary>
        [Fact]
        public void TellsASubscriberTheStatusesOfARun()
        {
            MethodResult result;
            var report = new ReportTypeEventReport { ReportName = "Run " + Guid.NewGuid().ToString("N").Substring(0, 8), Reportformat = new List<ReportFormat> { ReportFormat.Csv } };
            rs.Client.CreateReport(report, rs.Cookie, out result);
            Assert.True(result.Success, result.ToString());
            var statuses = new BlockingCollection<ReportStatus>();
            rs.Client.ReportStatusUpdateEvent += (name, id, status) => { if (name == report.ReportName) statuses.Add(status); };
            rs.Client.Subscribe(NotificationProfile.AllChanges, rs.Cookie, out result);
            try
            {
                Assert.True(rs.Client.RunReport(report.ReportName, rs.Cookie, out result) > 0, result.ToString());
                var told = new List<ReportStatus>();
                ReportStatus status;
                do
                {
                    Assert.True(statuses.TryTake(out status, 30000), "told " + string.Join(", ", told));
                    told.Add(status);
                }
                while (status == ReportStatus.ReportStatusPendingToRun || status == ReportStatus.ReportStatusRunning);
                Assert.Equal(new[] { ReportStatus.ReportStatusPendingToRun, ReportStatus.ReportStatusRunning, ReportStatus.ReportStatusRunFailed }, told.ToArray());
            }
            finally
            {
                rs.Client.DeleteReports(new List<string> { report.ReportName }, rs.Cookie, out result);
            }
        }
    }
}
