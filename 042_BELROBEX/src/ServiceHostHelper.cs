/*
 * Creates a WCF ServiceHost for a given service instance only while holding a named mutex from
 * AppConfig. Host construction, which reads the application configuration, therefore cannot
 * overlap with another holder of that lock.
 */
namespace BELROBEX
{
    using BELROBEX.Common;
    using BELROBEX.Common.Util;
    using System;
    using System.ServiceModel;

    public class ServiceHostHelper
    {
        public static ServiceHost Create(object server)
        {
            using (MutexHelper mutex = new MutexHelper(AppConfig.Mutex, 10000))
            {
                if (mutex.MutexAcquired)
                {
                    // The host is returned from inside the using block, so the mutex is released
                    // right after construction, before the host is opened.
                    return new ServiceHost(server);
                }
            }
            throw new Exception("Unable to Create ServiceHost because app.config is locked by another process.");
        }
    }
}
