using System.Net.NetworkInformation;

namespace BELROBEX.Common.Util
{
    public static class PingHelper
    {
        /// <summary>
        /// True when the address answers an ICMP echo within a second; an address that cannot be
        /// pinged at all counts as unreachable.
        /// </summary>
        public static bool PingIpAddress(string ipAddress)
        {
            try
            {
                using (Ping ping = new Ping())
                {
                    return ping.Send(ipAddress, 1000).Status == IPStatus.Success;
                }
            }
            catch (PingException)
            {
                return false;
            }
        }
    }
}
