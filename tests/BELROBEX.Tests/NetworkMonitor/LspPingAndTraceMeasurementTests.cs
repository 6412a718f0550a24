using System.Linq;
using BELROBEX.Common;
using BELROBEX.LspPingAndTrace;
using BELROBEX.NetworkMonitor;
using Xunit;

namespace BELROBEX.Tests.NetworkMonitor
{
    /// <summary>
    /// The LSP ping and trace measurements (050) created through the network monitor's service (on
    /// the monitor of the other network monitor tests: one monitor a test run).
    /// </summary>
    public partial class NetworkMonitorTests
    {
        private static readonly Address LspConnection = Address.CreateExternalLanAddress(99);

        private int RangeErrors(MeasurementParameters parameters, string name)
        {
            MethodResult result;
            fixture.Client.CreateMeasurement(name, parameters, new Cookie { IsAdmin = true, IsTrusted = true }, out result);
            Assert.False(result.Success);
            return result.Errors.Count(e => e.ToString().Contains(nameof(NMErrorCode.minMaxCheck)));
        }

        /// <summary>
        /// An LSP ping's settings are checked when it is created, each value out of range with its
        /// own error; a send interval in milliseconds must be at least 10.
        /// </summary>
        [Fact]
        public void RefusesAnLspPingWithSettingsOutOfRange()
        {
            var ping = new LspPingParameters { ConnectionAddress = LspConnection, SourceNode = TestNodeElementManager.Node, DestinationNode = TestNodeElementManager.Node, NumberOfEchoRequests = 0, PacketSize = 1451, TtlValue = 1, ReceiveTimeout = 1, SendInterval = 5, LspPingSendIntervalTimeUnit = (int)TimeUnit.MilliSeconds, TrafficClassField = 6 };
            ping.Summary.Type = nameof(LspPingMeasurement);
            Assert.Equal(4, RangeErrors(ping, "lsp ping"));

            ping.LspPingSendIntervalTimeUnit = (int)TimeUnit.Seconds;
            Assert.Equal(3, RangeErrors(ping, "lsp ping"));
        }

        /// <summary>
        /// An LSP trace sends packets of 116 to 1450 bytes.
        /// </summary>
        [Fact]
        public void RefusesAnLspTraceWithTooSmallPackets()
        {
            var trace = new LspTraceParameters { ConnectionAddress = LspConnection, SourceNode = TestNodeElementManager.Node, DestinationNode = TestNodeElementManager.Node, NumberOfEchoRequests = 1, PacketSize = 115, ReceiveTimeout = 1, SendInterval = 1, TrafficClassField = 0 };
            trace.Summary.Type = nameof(LspTraceMeasurement);
            Assert.Equal(1, RangeErrors(trace, "lsp trace"));
        }
    }
}
