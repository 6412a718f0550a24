using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Xunit;

namespace BELROBEX.Tests
{
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IReplayTarget
    {
        [OperationContract]
        string Ping(string text);

        [OperationContract]
        void Store(int value);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ReplayTarget : IReplayTarget
    {
        public List<string> Calls { get; } = new List<string>();

        public string Ping(string text)
        {
            lock (Calls) Calls.Add("Ping " + text);
            return "pong " + text;
        }

        public void Store(int value)
        {
            lock (Calls) Calls.Add("Store " + value);
        }
    }

    /// <summary>
    /// The replayer (093_WCFTest) as a user starts it: WCFTest.exe in a folder holding ReplayerSettings.xml
    /// and the logs, replaying to a service hosted here on 127.0.0.1.
    /// </summary>
    public class ReplayerTests
    {
        private static string Record(string time, string source, string action, string body)
        {
            return "<MessageLogTraceRecord Time=\"" + time + "\" Source=\"" + source + "\" Type=\"System.ServiceModel.Channels.BufferedMessage\" xmlns=\"http://schemas.microsoft.com/2004/06/ServiceModel/Management/MessageTrace\">\n"
                + "<s:Envelope xmlns:s=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:a=\"http://www.w3.org/2005/08/addressing\">\n"
                + "<s:Header><a:Action s:mustUnderstand=\"1\">http://tempuri.org/IReplayTarget/" + action + "</a:Action>"
                + "<a:MessageID>urn:uuid:" + Guid.NewGuid() + "</a:MessageID>"
                + "<a:ReplyTo><a:Address>http://www.w3.org/2005/08/addressing/anonymous</a:Address></a:ReplyTo>"
                + "<a:To s:mustUnderstand=\"1\">net.tcp://loggedhost:8000/Target</a:To></s:Header>\n"
                + "<s:Body>" + body + "</s:Body>\n"
                + "</s:Envelope>\n"
                + "</MessageLogTraceRecord>\n";
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Runs WCFTest.exe in the folder and returns what it printed.
        /// </summary>
        private static string RunReplayer(string folder)
        {
            var start = new ProcessStartInfo("mono", "\"" + typeof(WCFTest.WcfReplayer).Assembly.Location + "\"")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000), "WCFTest.exe did not end");
                Assert.Equal(0, process.ExitCode);
                Assert.Equal("", error.Result);
                return output.Replace("\r", "");
            }
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "replayer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void ReplaysTheLoggedRequestsInTimeOrderSkippingIgnoredActionsAndMissingLogs()
        {
            string folder = NewFolder();
            string endpoint = "net.tcp://127.0.0.1:" + FreePort() + "/Target";
            // Two requests logged out of time order, a blank line, a reply (not a request: not
            // replayed) and an ignored action.
            File.WriteAllText(Path.Combine(folder, "target.svclog"),
                Record("2024-03-01T10:00:02.0000000+01:00", "ServiceLevelReceiveRequest", "Ping", "<Ping xmlns=\"http://tempuri.org/\"><text>second</text></Ping>")
                + "\n"
                + Record("2024-03-01T10:00:01.0000000+01:00", "ServiceLevelReceiveRequest", "Ping", "<Ping xmlns=\"http://tempuri.org/\"><text>first</text></Ping>")
                + Record("2024-03-01T10:00:01.5000000+01:00", "ServiceLevelSendReply", "PingResponse", "<PingResponse xmlns=\"http://tempuri.org/\"><PingResult>pong first</PingResult></PingResponse>")
                + Record("2024-03-01T10:00:03.0000000+01:00", "ServiceLevelReceiveRequest", "Store", "<Store xmlns=\"http://tempuri.org/\"><value>42</value></Store>"));
            File.WriteAllText(Path.Combine(folder, "ReplayerSettings.xml"),
                "<Commands>\n"
                + "  <Servers>\n"
                + "    <Server logfile=\"\\target.svclog\" endpoint=\"" + endpoint + "\" />\n"
                + "    <Server logfile=\"\\absent.svclog\" endpoint=\"" + endpoint + "\" />\n"
                + "  </Servers>\n"
                + "  <IgnoredActions>\n"
                + "    <Ignore>Store</Ignore>\n"
                + "  </IgnoredActions>\n"
                + "</Commands>\n");

            var target = new ReplayTarget();
            var host = new ServiceHost(target);
            host.AddServiceEndpoint(typeof(IReplayTarget), new NetTcpBinding(SecurityMode.None), endpoint);
            host.Open();
            string output;
            try
            {
                output = RunReplayer(folder);
            }
            finally
            {
                host.Close();
                Directory.Delete(folder, true);
            }

            Assert.Equal(new[] { "Ping first", "Ping second" }, target.Calls);
            Assert.Equal(
                " -> Will replay all commands in log file " + folder + "\\target.svclog to endpoint " + endpoint + "\n"
                + "Found 3 ServiceLevelSendRequests in 1 logfiles...\n"
                + "2 ServiceLevelSendRequests left after filtering...\n"
                + "[1/2]\thttp://tempuri.org/IReplayTarget/Ping -> " + endpoint + "\n"
                + "[2/2]\thttp://tempuri.org/IReplayTarget/Ping -> " + endpoint + "\n",
                output);
        }

        [Fact]
        public void WithoutSettingsFileItSaysSoAndReplaysNothing()
        {
            string folder = NewFolder();
            try
            {
                Assert.Equal("Settings file '" + folder + "\\ReplayerSettings.xml' not found!\n", RunReplayer(folder));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
