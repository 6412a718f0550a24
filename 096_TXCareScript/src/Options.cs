using BELROBEX.Common;

namespace TXCare_Script
{
    /// <summary>
    /// c++ enum TELNET_OPTS
    /// </summary>
    public enum Options
    {
        /// <summary>
        /// Telnet_SGA
        /// </summary>
        SGA = 3,
    }
}
