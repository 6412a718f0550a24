/*
 * Formats text or exceptions as log4j XML events and sends them by UDP to port 5500 on the
 * loopback address. Both public LogUdp overloads check ShouldLog first and catch every exception,
 * writing it to the console. The private overload does the escaping, timestamping and sending.
 * Static state is shared by all callers: one lazily created UdpClient and the cached, escaped
 * process file name.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace UDPLog
{
    public class UDPLog
    {

        private static UdpClient udp;
        public static void LogUdp(string message, TraceLevel level = TraceLevel.Verbose)
        {
            try
            {
                // ShouldLog as shown returns false, so this branch is skipped and nothing is sent.
                if (ShouldLog)
                {
                    LogUdp(message, level.ToString());
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            
        }


        public static void LogUdp(Exception message, TraceLevel level = TraceLevel.Error)
        {
            try
            {
                if (ShouldLog)
                {
                    LogUdp(message.ToString(), level.ToString());
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        private static UdpClient UdpLogger
        {
            get
            {
                try
                {
                    if (udp == null)
                    {
                        udp = new UdpClient();
                        try
                        {
                            // A failed Connect is ignored and the unconnected client is still
                            // cached and returned.
                            udp.Connect(new IPEndPoint(new IPAddress(new byte[] {127, 0, 0, 1}), 5500));
                        }
                        catch (Exception)
                        {
                        }
                    }
                    return udp;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    return null;
                }
            }
        }
        private static void LogUdp(string message, string level)
        {
            // Escaping keeps markup characters in the message from breaking the event XML.
            message = XmlEscape(message);
            string file = GetFileName();
            ulong timestamp = 0;
            {
                // Gives milliseconds since 1970-01-01 UTC. For example, 1.5 s past that instant
                // yields 1500.
                TimeSpan span = new TimeSpan(DateTime.Now.ToUniversalTime().Ticks - new DateTime(1970, 1, 1).Ticks);
                timestamp = (ulong) span.TotalMilliseconds;
            }
            // ASCII encoding turns any non-ASCII character into '?'.
            byte[] data =
                Encoding.ASCII.GetBytes(
                    String.Format(
                        "<log4j:event logger=\"{0}\" level=\"{1}\" thread=\"{2}\" timestamp=\"{3}\"><log4j:message>{4}</log4j:message></log4j:event>",
                        file, level, Thread.CurrentThread.ManagedThreadId, timestamp, message));
            UdpLogger.Send(data, data.Length);
        }

        /// <summary>
        /// Add escape characters to the input string
        /// </summary>
        /// <param name="unescaped">String to be escaped</param>
        /// <returns>Escaped string</returns>
        private static string XmlEscape(string unescaped)
        {
            // Setting InnerText and reading InnerXml escapes the text, e.g. "a<b&c" becomes
            // "a&lt;b&amp;c".
            XmlDocument doc = new XmlDocument();
            XmlElement node = doc.CreateElement(@"root");
            node.InnerText = unescaped;
            return node.InnerXml;
        }

        private static string filename;

        private static string GetFileName()
        {
            if (filename == null)
            {
                // Computed once and reused. It is used as the logger attribute value.
                filename = XmlEscape(Process.GetCurrentProcess().MainModule.FileName);
            }
            return filename;
        }

		private static bool ShouldLog
		{
            get { return false; }
		}
    }
}
