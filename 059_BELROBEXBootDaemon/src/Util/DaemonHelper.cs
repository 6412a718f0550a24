using System.ServiceModel;

namespace BELROBEX.BootDaemon.Util
{
    public static class DaemonHelper
    {
        /// <summary>
        /// Hosts the daemon's service on the endpoints of the program's config and opens it.
        /// </summary>
        public static ServiceHost HostDaemon(object daemon)
        {
            ServiceHost host = ServiceHostHelper.Create(daemon);
            host.Open();
            return host;
        }
    }
}
