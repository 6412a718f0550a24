// Stand-in for DevExpress.Xpf.Utils.Locker: a counter that skips an action while it is locked.
using System;

namespace DevExpress.Xpf.Utils
{
    public class Locker
    {
        int lockCount;

        public bool IsLocked
        {
            get { return lockCount > 0; }
        }

        public void Lock()
        {
            lockCount++;
        }

        public void Unlock()
        {
            lockCount--;
        }

        public void DoIfNotLocked(Action action)
        {
            if (!IsLocked)
                action();
        }

        public void DoLockedAction(Action action)
        {
            Lock();
            try
            {
                action();
            }
            finally
            {
                Unlock();
            }
        }
    }
}
