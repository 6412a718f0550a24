/*
 * Entry point that hands a single BootDaemonService instance to ServiceBase.Run.
 */
using System.ServiceProcess;

namespace BELROBEX.BootDaemon
{
    public static class Program
    {
        public static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new BootDaemonService() });
        }
    }
}
