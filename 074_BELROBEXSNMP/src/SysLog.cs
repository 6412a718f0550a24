using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace BELROBEX.SNMP
{
    /// <summary>
    /// Syslog severities (RFC 3164): a lower value is more severe.
    /// </summary>
    public enum SysLogSeverity
    {
        Emergency,
        Alert,
        Critical,
        Error,
        Warning,
        Notice,
        Informational,
        Debug
    }

    /// <summary>
    /// The priority part "&lt;PRI&gt;" of a syslog message: facility * 8 + severity.
    /// </summary>
    public class SysLogPriority
    {
        public int Facility { get; set; }
        public SysLogSeverity Severity { get; set; }
    }

    /// <summary>
    /// One syslog datagram: who sent it, its priority and the text after the priority.
    /// </summary>
    public class SysLogMessage
    {
        private static readonly Regex PriorityPattern = new Regex(@"^<(\d{1,3})>");

        public EndPoint Source { get; private set; }
        public SysLogPriority Priority { get; private set; }
        public string Message { get; private set; }

        /// <summary>
        /// A datagram without a valid priority gets the default priority user.notice (RFC 3164,
        /// 4.3.3) and keeps its whole text.
        /// </summary>
        public SysLogMessage(EndPoint source, string datagram)
        {
            Source = source;
            Priority = new SysLogPriority { Facility = 1, Severity = SysLogSeverity.Notice };
            Message = datagram;
            var match = PriorityPattern.Match(datagram);
            int pri;
            if (match.Success && int.TryParse(match.Groups[1].Value, out pri) && pri <= 191)
            {
                Priority = new SysLogPriority { Facility = pri / 8, Severity = (SysLogSeverity)(pri % 8) };
                Message = datagram.Substring(match.Length);
            }
        }

        public override string ToString()
        {
            return string.Format("Syslog from {0} [{1}.{2}]: {3}", Source, Priority.Facility, Priority.Severity, Message);
        }
    }

    /// <summary>
    /// Receives syslog datagrams on a UDP port and hands each one to the callback, on the
    /// receiving thread.
    /// </summary>
    public class SysLog : IDisposable
    {
        private UdpClient client;

        public bool IsDisposed { get; private set; }

        public void StartListening(Action<SysLogMessage> messageReceived, int port)
        {
            client = new UdpClient(port);
            client.BeginReceive(Receive, messageReceived);
        }

        private void Receive(IAsyncResult asyncResult)
        {
            var messageReceived = (Action<SysLogMessage>)asyncResult.AsyncState;
            IPEndPoint source = null;
            byte[] datagram;
            try
            {
                datagram = client.EndReceive(asyncResult, ref source);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (SocketException)
            {
                if (IsDisposed)
                    return;
                datagram = null;
            }
            if (datagram != null)
                messageReceived(new SysLogMessage(source, Encoding.UTF8.GetString(datagram)));
            if (!IsDisposed)
                client.BeginReceive(Receive, messageReceived);
        }

        public void Dispose()
        {
            IsDisposed = true;
            if (client != null)
                client.Close();
        }
    }
}
