using BELROBEX.Common;

namespace TXCare_Script
{
    /// <summary>
    /// c++ enum TELNET_CODE
    /// </summary>
    public enum Verbs
    {
        /// <summary>
        /// Telnet_WILL
        /// </summary>
        WILL = 251,

        /// <summary>
        /// Telnet_WONT
        /// </summary>
        WONT = 252,

        /// <summary>
        /// Telnet_DO
        /// </summary>
        DO = 253,

        /// <summary>
        /// Telnet_DONT
        /// </summary>
        DONT = 254,

        /// <summary>
        /// Telnet_IAC
        /// </summary>
        IAC = 255,
    }
}
