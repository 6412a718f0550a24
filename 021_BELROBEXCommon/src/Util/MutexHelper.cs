using System;
using System.Threading;

namespace BELROBEX.Common.Util
{
    /// <summary>
    /// Waits for a mutex for at most the given time and releases it on Dispose, if it was
    /// acquired. A mutex abandoned by another process counts as acquired.
    /// </summary>
    public class MutexHelper : IDisposable
    {
        private readonly Mutex mutex;

        public MutexHelper(Mutex mutex, int timeoutMilliseconds)
        {
            this.mutex = mutex;
            try
            {
                MutexAcquired = mutex.WaitOne(timeoutMilliseconds);
            }
            catch (AbandonedMutexException)
            {
                MutexAcquired = true;
            }
        }

        public bool MutexAcquired { get; private set; }

        public void Dispose()
        {
            if (MutexAcquired)
            {
                MutexAcquired = false;
                mutex.ReleaseMutex();
            }
        }
    }
}
