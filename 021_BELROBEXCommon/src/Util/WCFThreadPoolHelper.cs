/*
 * Raises the thread pool's I/O completion-port limits while keeping the current worker-thread
 * limits.
 */
using System.Threading;

namespace BELROBEX.Common.Util
{
    public static class WCFThreadPoolHelper
    {
        public static void SetMinAndMaxThreadPoolWorkers()
        {
            int minWorker, minIOC;
            ThreadPool.GetMinThreads(out minWorker, out minIOC);
            int maxWorker, maxIOC;
            ThreadPool.GetMaxThreads(out maxWorker, out maxIOC);
            // The maximum is set first because SetMinThreads fails if the minimum exceeds the
            // maximum.
            ThreadPool.SetMaxThreads(maxWorker, 20000);
            ThreadPool.SetMinThreads(minWorker, 10000);
        }
    }
}
