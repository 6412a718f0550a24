using System;
using System.Collections.Generic;
using TelnetClient;
using WeOnlyDo.Client.SSH;
using Xunit;

namespace BELROBEX.Tests
{
    /// <summary>
    /// The WeOnlyDo SSH client has the shape ISSH names, so a class deriving from it implements ISSH.
    /// </summary>
    public class SshSession : SSH, ISSH
    {
    }

    /// <summary>
    /// A command run over an ISSH session against the loopback SSH server that .ci/run starts
    /// (tests/BELROBEX.Tests/TelnetClient/loopback-sshd), its output cut into lines.
    /// </summary>
    public class SshSessionTests
    {
        [Fact]
        public void RunsACommandOnTheLoopbackSshServer()
        {
            string port = Environment.GetEnvironmentVariable("BELROBEX_SSH_PORT");
            Assert.True(port != null, "No loopback SSH server: run eval \"$(bash tests/BELROBEX.Tests/TelnetClient/loopback-sshd)\" first (.ci/run does).");

            ISSH ssh = new SshSession
            {
                Hostname = Environment.GetEnvironmentVariable("BELROBEX_SSH_HOST"),
                Port = int.Parse(port),
                Login = Environment.GetEnvironmentVariable("BELROBEX_SSH_USER"),
                Password = Environment.GetEnvironmentVariable("BELROBEX_SSH_PASSWORD"),
                Timeout = 10
            };
            ssh.Connect();
            string output = "";
            try
            {
                Assert.Equal(States.Connected, ssh.State);
                // The command is sent after the shell's first prompt, so that prompt can't come
                // between the echoed command and its output.
                DateTime end = DateTime.UtcNow.AddSeconds(20);
                while (!output.Contains("$ ") && DateTime.UtcNow < end)
                {
                    output += ssh.Receive();
                }
                output = "";
                // The shell echoes the command as typed; only its output holds the expanded 42.
                ssh.Send("echo marker-$((6*7))\n");
                while (!output.Contains("marker-42\r\n") && DateTime.UtcNow < end)
                {
                    output += ssh.Receive();
                }
            }
            finally
            {
                ssh.Disconnect();
            }

            List<string> lines = StringArrayFunctions.RemoveEmptyLines(new Queue<string>(output.Split('\n')));
            Assert.Contains("marker-42", lines);
            Assert.Equal(States.Disconnected, ssh.State);
        }
    }
}
