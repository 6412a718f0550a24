// Stand-in for the WeOnlyDo SSH client (WeOnlyDo.Client.SSH), the client whose shape 081_TelnetClient's
// ISSH has: Connect, Send (text or bytes), DataReady, Receive, Disconnect, Dispose and State. The
// session is handed on to SSH.NET (Renci.SshNet): a password login and one interactive shell.
// A class that derives from this one and names ISSH implements it with these members.
using System;
using System.Threading;
using Renci.SshNet;

namespace WeOnlyDo.Client.SSH
{
    /// <summary>
    /// An interactive SSH shell session. Set Hostname, Port, Login and Password, then Connect; Send
    /// writes to the shell, Receive returns what the shell printed since the last Receive.
    /// </summary>
    public class SSH : IDisposable
    {
        private const string TerminalType = "vt100";
        private const uint TerminalColumns = 256;
        private const uint TerminalRows = 24;
        private const int ShellBufferSize = 64 * 1024;

        private readonly object sync = new object();
        private readonly AutoResetEvent dataArrived = new AutoResetEvent(false);
        private SshClient client;
        private ShellStream shell;
        private States state = States.Disconnected;

        public SSH()
        {
            Port = 22;
            Timeout = 30;
        }

        /// <summary>
        /// The host name or address of the SSH server.
        /// </summary>
        public string Hostname { get; set; }

        /// <summary>
        /// The TCP port of the SSH server (22 unless set).
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// The user name to log in with.
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// The password to log in with.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Seconds that Connect waits for the server and Receive waits for the first data (30 unless set).
        /// </summary>
        public int Timeout { get; set; }

        public States State
        {
            get { return state; }
        }

        /// <summary>
        /// Connects, logs in with the password and opens the shell. On failure the session is left
        /// disconnected and SSH.NET's exception (connection, authentication, socket) is thrown.
        /// </summary>
        public void Connect()
        {
            lock (sync)
            {
                if (state != States.Disconnected)
                {
                    throw new InvalidOperationException("The SSH session is already " + state + ".");
                }

                if (string.IsNullOrEmpty(Hostname))
                {
                    throw new InvalidOperationException("Hostname is not set.");
                }

                state = States.Connecting;
            }

            try
            {
                var connectionInfo = new ConnectionInfo(Hostname, Port, Login ?? string.Empty,
                    new PasswordAuthenticationMethod(Login ?? string.Empty, Password ?? string.Empty))
                {
                    Timeout = TimeSpan.FromSeconds(Timeout)
                };

                client = new SshClient(connectionInfo);
                client.Connect();
                shell = client.CreateShellStream(TerminalType, TerminalColumns, TerminalRows, 0, 0, ShellBufferSize);
                shell.DataReceived += (sender, e) => dataArrived.Set();
                shell.Closed += (sender, e) => dataArrived.Set();

                lock (sync)
                {
                    state = States.Connected;
                }
            }
            catch
            {
                Close();
                throw;
            }
        }

        /// <summary>
        /// Sends text to the shell as it is: a command needs its own line end.
        /// </summary>
        public void Send(string data)
        {
            var stream = ConnectedShell();
            stream.Write(data ?? string.Empty);
            stream.Flush();
        }

        /// <summary>
        /// Sends length bytes of data, from offset on, to the shell.
        /// </summary>
        public void Send(byte[] data, int offset, int length)
        {
            var stream = ConnectedShell();
            stream.Write(data, offset, length);
            stream.Flush();
        }

        /// <summary>
        /// True when the shell has printed text that Receive has not returned yet.
        /// </summary>
        public bool DataReady()
        {
            var stream = shell;
            return stream != null && stream.DataAvailable;
        }

        /// <summary>
        /// Returns the text the shell printed since the last Receive. When there is none yet, waits
        /// up to Timeout seconds for some; returns an empty string if none came.
        /// </summary>
        public string Receive()
        {
            var stream = ConnectedShell();
            var deadline = DateTime.UtcNow.AddSeconds(Timeout);
            while (!stream.DataAvailable && state == States.Connected)
            {
                var left = deadline - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                {
                    return string.Empty;
                }

                dataArrived.WaitOne(left);
            }

            return stream.DataAvailable ? stream.Read() : string.Empty;
        }

        /// <summary>
        /// Closes the shell and the connection. Does nothing when not connected.
        /// </summary>
        public void Disconnect()
        {
            Close();
        }

        public void Dispose()
        {
            Close();
            dataArrived.Dispose();
        }

        private ShellStream ConnectedShell()
        {
            var stream = shell;
            if (state != States.Connected || stream == null)
            {
                throw new InvalidOperationException("The SSH session is not connected.");
            }

            return stream;
        }

        private void Close()
        {
            ShellStream oldShell;
            SshClient oldClient;
            lock (sync)
            {
                oldShell = shell;
                oldClient = client;
                shell = null;
                client = null;
                state = States.Disconnected;
            }

            if (oldShell != null)
            {
                oldShell.Dispose();
            }

            if (oldClient != null)
            {
                if (oldClient.IsConnected)
                {
                    oldClient.Disconnect();
                }

                oldClient.Dispose();
            }
        }
    }
}
