// Stand-in for WeOnlyDo.Client.SSH.States (the WeOnlyDo SSH client's connection states), read by
// 081_TelnetClient's ISSH.State. Only the states this stand-in passes through.
namespace WeOnlyDo.Client.SSH
{
    /// <summary>
    /// The state of an SSH session.
    /// </summary>
    public enum States
    {
        /// <summary>
        /// No session: before Connect, after Disconnect, or after a Connect that failed.
        /// </summary>
        Disconnected,

        /// <summary>
        /// Connect is opening the connection, logging in and opening the shell.
        /// </summary>
        Connecting,

        /// <summary>
        /// The shell is open: Send and Receive work.
        /// </summary>
        Connected
    }
}
