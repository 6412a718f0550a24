namespace TelnetClient
{
    /// <summary>
    /// Available connection types.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Secured shell connection.
        /// </summary>
        SSH = 22,
        /// <summary>
        /// Basic telnet connection.
        /// </summary>
        Telnet = 23,
        /// <summary>
        /// Remote access connection needed for ops cuts.
        /// </summary>
        BunkerHillOpsSsh = 6022,
        /// <summary>
        /// User specified connection port.
        /// </summary>
        UserDefined = 7000
    }
}
