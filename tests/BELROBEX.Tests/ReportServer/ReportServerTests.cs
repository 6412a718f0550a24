using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        public readonly WCFLogServerClient LogClient;
        private readonly ServiceHost host;
        private readonly ServiceHost logHost;
        private readonly ServiceHost databaseHost;

        public ReportServerFixture()
        {
            IoContainer.Container.Clear();
            IoContainer.Container.LoadBindingFromAssembly(AssemblyScanner.GetBrandAssembly());
            new BELROBEX.LogServer.DefaultBindings().LoadBindings();
            // The servers the event report reads through the scripting context: the log server
            // and the database server on the tests' configuration database.
            logHost = ServiceHostHelper.Create(BELROBEX.Tests.LogServer.LogServerTests.NewLogServer());
            logHost.Open();
            databaseHost = ServiceHostHelper.Create(new BELROBEX.DatabaseServer.DatabaseServer());
            databaseHost.Open();
            LogClient = new WCFLogServerClient("LogServerTestClient");
            LogClient.Ping(Guid.NewGuid(), out MethodResult logPinged);
            // As TXCare-ReportServer: its own bindings last, the scripting context's clients on the
            // servers' endpoints (StartScript builds them from the program's app.config).
            IoContainer.Container.OverrideRegistrations = true;
            new BELROBEX.ReportServer.DefaultBindings().LoadBindings();
            IoContainer.Container.OverrideRegistrations = false;
            TXCare_Script.IScriptingContext context = TXCare_Script.PythonTXCare.Context;
            context.Cookie = new Cookie();
            context.WcfLogClient = LogClient;
            context.WcfDatabaseServerClient = new WCFDatabaseServerClient("WCFDatabaseServerClientConfig");
            context.WcfSecurityServiceClient = new WCFUserManagementClient("UserManagerTestClient");
            Server = new ReportServerDll();
            host = ServiceHostHelper.Create(Server);
            host.Open();
            // A client opens its channel on its first ping, as the servers' own clients do.
            Client = new WCFReportServerClient("ReportServerTestClient");
            MethodResult pinged;
            Client.Ping(Guid.NewGuid(), out pinged);
        }

        /// <summary>
        /// Creates the report (CSV) through the report service, runs it, waits for its last status
        /// (RunSuccessful) and answers the lines of its one CSV file; the report and its file are
        /// deleted again.
        /// </summary>
        public static string[] CreateAndRun(WCFReportServerClient client, Cookie cookie, ReportType report)
        {
            MethodResult result;
            report.Reportformat = new List<ReportFormat> { ReportFormat.Csv };
            client.CreateReport(report, cookie, out result);
            Assert.True(result.Success, result.ToString());
            var statuses = new BlockingCollection<ReportStatus>();
            WCFReportServerClient.ReportStatusUpdateDelegate told = (name, id, status) => { if (name == report.ReportName) statuses.Add(status); };
            client.ReportStatusUpdateEvent += told;
            client.Subscribe(NotificationProfile.AllChanges, cookie, out result);
            try
            {
                Assert.True(client.RunReport(report.ReportName, cookie, out result) > 0, result.ToString());
                ReportStatus status;
                do
                {
                    Assert.True(statuses.TryTake(out status, 60000), "no report status");
                }
                while (status == ReportStatus.ReportStatusPendingToRun || status == ReportStatus.ReportStatusRunning);
                Assert.Equal(ReportStatus.ReportStatusRunSuccessful, status);

                string file = client.GetReportFileList(cookie, out result).Single(f => f.StartsWith(report.GetReportFileName() + "^" + report.ReportName + "^") && f.EndsWith(".csv"));
                string csv;
                using (var reader = new StreamReader(client.GetReportFile(file, cookie)))
                {
                    csv = reader.ReadToEnd();
                }
                client.DeleteReportFiles(new List<string> { file }, cookie, out result);
                return csv.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            finally
            {
                client.ReportStatusUpdateEvent -= told;
                client.DeleteReports(new List<string> { report.ReportName }, cookie, out result);
            }
        }

        public void Dispose()
        {
            Client.Dispose();
            host.Close();
            LogClient.Dispose();
            logHost.Close();
            databaseHost.Close();
            TXCare_Script.PythonTXCare.Context = null;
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

        /// <summary>
        /// A hardware inventory of a node without a row (a node an entry point discovered that no
        /// element manager made) is refused with the database's nodeNotFound, and is not kept.
        /// </summary>
        [Fact]
        public void RefusesAHardwareInventoryOfANodeWithoutARow()
        {
            MethodResult result;
            var node = Address.CreateAddress(null, 7, "7", -1, AddressType.NodeAddress);
            rs.Client.CreateReport(new ReportTypeHardwareInventory { ReportName = "HW of NODE 7", NodeAddressList = new List<Address> { node } }, rs.Cookie, out result);
            Assert.True(result.Contains(ErrorCode.ErrorDomain.Database, (int)DBErrorCode.nodeNotFound), result.ToString());
            Assert.DoesNotContain("HW of NODE 7", rs.Client.GetReportList(rs.Cookie, out result).Keys);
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

        [Fact]
        public void RunsAnEventReportOnTheLogEventsOfTheDatabase()
        {
            MethodResult result;
            string node = "Report-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            rs.LogClient.AddLogEvent(Guid.Empty, new WCFLogEvent(Address.CreateNodeAddress(node), LogEventCode.testLogEvent, "reported"), rs.Cookie, out result);
            Assert.True(result.Success, result.ToString());

            string row = ReportServerFixture.CreateAndRun(rs.Client, rs.Cookie, new ReportTypeEventReport { ReportName = "Events of " + node })
                .Single(line => line.Contains(node));
            Assert.Contains("testLogEvent", row);
        }

        /// <summary>
        /// A report is exported in DOCX, one of the formats its settings offer, to its .docx file.
        /// </summary>
        [Fact]
        public void ExportsAReportInDocx()
        {
            var report = new ReportTypeEventReport { Reportformat = new List<ReportFormat> { ReportFormat.Docx } };
            string path = Path.Combine(Path.GetTempPath(), "EVR-" + Guid.NewGuid().ToString("N"));
            string file = report.ExportReport(new DevExpress.XtraReports.UI.XtraReport(), path).Single();
            try
            {
                Assert.Equal(path + ".docx", file);
                Assert.True(File.Exists(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
