using System;
using System.IO;
using System.Linq;
using BELROBEX.Common;
using Xunit;

namespace BELROBEX.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void WriteLandsInTheLogUnderItsTracerAndLevel()
        {
            string message = "logging test " + Guid.NewGuid();

            Logging.Initialize();
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "{0}", message);
            Logging.Flush();

            string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "Tests.log");
            string line;
            using (StreamReader reader = new StreamReader(new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                line = reader.ReadToEnd().Split('\n').Select(l => l.TrimEnd('\r')).Single(l => l.EndsWith(message));
            }
            Assert.Contains("\t[WARNING, DB   ]\t", line);
        }
    }
}
