using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace BELROBEX.Common.Util
{
    /// <summary>
    /// Creates, starts and stops named threads. A thread removes itself from its manager when it
    /// ends, so its name can be used again.
    /// </summary>
    public interface IThreadManager : IDisposable
    {
        void CreateThread(string name, ThreadStart threadStart, ref MethodResult result);

        /// <summary>
        /// On stop, cancelationMethod is called first and the thread gets cancelationTimeout
        /// milliseconds to end before it is aborted.
        /// </summary>
        void CreateThread(string name, ThreadStart threadStart, Action cancelationMethod, int cancelationTimeout, ref MethodResult result);

        /// <summary>
        /// A thread that runs work again and again until it is stopped; the token is cancelled on
        /// stop and cancelationMethod is called.
        /// </summary>
        void CreateThreadWork(string name, Action<CancellationToken> work, Action cancelationMethod, ref MethodResult result);

        void StartThread(string name, ref MethodResult result, object parameter = null);

        /// <summary>
        /// Returns only once the thread runs.
        /// </summary>
        void StartThreadBlocking(string name, ref MethodResult result);

        void StopThread(string name, ref MethodResult result);

        bool IsAlive(string name, ref MethodResult result);
    }

    public class ThreadManager : IThreadManager
    {
        /// <summary>
        /// Time a thread without a cancelation method is given to end on its own after a stop.
        /// </summary>
        private const int DefaultStopTimeout = 1000;

        private readonly Dictionary<string, ManagedThread> threads = new Dictionary<string, ManagedThread>();

        public void CreateThread(string name, ThreadStart threadStart, ref MethodResult result)
        {
            Add(name, () => new ThreadWithoutParameters(this, name, threadStart), ref result);
        }

        public void CreateThread(string name, ThreadStart threadStart, Action cancelationMethod, int cancelationTimeout, ref MethodResult result)
        {
            Add(name, () => new ThreadWithoutParameters(this, name, threadStart, cancelationMethod, cancelationTimeout), ref result);
        }

        public void CreateThreadWork(string name, Action<CancellationToken> work, Action cancelationMethod, ref MethodResult result)
        {
            Add(name, () => new ThreadWork(this, name, work, cancelationMethod), ref result);
        }

        private void Add(string name, Func<ManagedThread> create, ref MethodResult result)
        {
            lock (threads)
            {
                if (threads.ContainsKey(name))
                {
                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.threadAlreadyExists, name));
                    return;
                }
                threads.Add(name, create());
            }
        }

        private ManagedThread Find(string name, ref MethodResult result)
        {
            lock (threads)
            {
                ManagedThread thread;
                if (name == null || !threads.TryGetValue(name, out thread))
                {
                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.threadDoesNotExist, name));
                    return null;
                }
                return thread;
            }
        }

        public void StartThread(string name, ref MethodResult result, object parameter = null)
        {
            ManagedThread thread = Find(name, ref result);
            if (thread == null)
            {
                return;
            }
            if (thread.Thread.ThreadState != ThreadState.Unstarted)
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.threadAlreadyRunning, name));
                return;
            }
            try
            {
                thread.SetParameter(parameter);
                thread.Thread.Start();
            }
            catch (Exception ex)
            {
                Remove(thread);
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.threadStartFailed, name, ex.Message));
            }
        }

        public void StartThreadBlocking(string name, ref MethodResult result)
        {
            StartThread(name, ref result);
            ManagedThread thread = Find(name, ref result);
            if (result.Success && thread != null)
            {
                thread.Started.WaitOne();
            }
        }

        public void StopThread(string name, ref MethodResult result)
        {
            ManagedThread thread = Find(name, ref result);
            if (thread == null)
            {
                return;
            }
            try
            {
                thread.Stop(DefaultStopTimeout);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.threadStopFailed, name, ex.Message));
            }
            finally
            {
                Remove(thread);
            }
        }

        public bool IsAlive(string name, ref MethodResult result)
        {
            ManagedThread thread = Find(name, ref result);
            return thread != null && thread.Thread.IsAlive;
        }

        internal void Remove(ManagedThread thread)
        {
            lock (threads)
            {
                ManagedThread registered;
                if (threads.TryGetValue(thread.Name, out registered) && registered == thread)
                {
                    threads.Remove(thread.Name);
                }
            }
        }

        public void Dispose()
        {
            List<string> names;
            lock (threads)
            {
                names = threads.Keys.ToList();
            }
            foreach (string name in names)
            {
                MethodResult result = MethodResult.OK;
                StopThread(name, ref result);
            }
        }

        /// <summary>
        /// Runs its work until it is stopped.
        /// </summary>
        private class ThreadWork : ManagedThread
        {
            private readonly Action<CancellationToken> work;
            private readonly CancellationTokenSource cancellation = new CancellationTokenSource();

            public ThreadWork(ThreadManager threadManager, string name, Action<CancellationToken> work, Action cancelationMethod)
                : base(threadManager, name, cancelationMethod, DefaultStopTimeout)
            {
                this.work = work;
                Thread = new Thread(Run) { Name = name };
            }

            protected override void Run()
            {
                try
                {
                    base.Run();
                    while (!cancellation.IsCancellationRequested)
                    {
                        work(cancellation.Token);
                    }
                }
                catch (ThreadAbortException)
                {
                    Logging.Write(KnownTracer.Common, TracingLevel.Information, "Thread '{0}' stopped", Name);
                }
                catch (Exception ex)
                {
                    Logging.Write(KnownTracer.Common, TracingLevel.Error, "Thread '{0}' stopped with exception: {1}", Name, ex.ToString());
                }
                finally
                {
                    RemoveMeFromThreadManager();
                }
            }

            internal override void Stop(int defaultTimeout)
            {
                cancellation.Cancel();
                base.Stop(defaultTimeout);
            }
        }
    }

    /// <summary>
    /// A thread owned by a ThreadManager. Subclasses create Thread around their Run, which calls
    /// base.Run first and RemoveMeFromThreadManager last.
    /// </summary>
    public abstract class ManagedThread
    {
        private readonly ThreadManager threadManager;
        private readonly Action cancelationMethod;
        private readonly int cancelationTimeout;

        protected ManagedThread(ThreadManager threadManager, string name)
            : this(threadManager, name, null, 0)
        {
        }

        protected ManagedThread(ThreadManager threadManager, string name, Action cancelationMethod, int cancelationTimeout)
        {
            this.threadManager = threadManager;
            Name = name;
            this.cancelationMethod = cancelationMethod;
            this.cancelationTimeout = cancelationTimeout;
        }

        public string Name { get; }

        public Thread Thread { get; protected set; }

        /// <summary>
        /// Set once the thread runs.
        /// </summary>
        internal ManualResetEvent Started { get; } = new ManualResetEvent(false);

        public virtual void SetParameter(object parameter)
        {
        }

        protected virtual void Run()
        {
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, "Thread '{0}' started", Name);
            Started.Set();
        }

        protected void RemoveMeFromThreadManager()
        {
            threadManager.Remove(this);
        }

        /// <summary>
        /// Asks the thread to end through its cancelation method and waits for it; a thread that
        /// does not end in time is aborted.
        /// </summary>
        internal virtual void Stop(int defaultTimeout)
        {
            if (!Thread.IsAlive)
            {
                return;
            }
            cancelationMethod?.Invoke();
            if (!Thread.Join(cancelationMethod != null ? cancelationTimeout : defaultTimeout))
            {
                Thread.Abort();
            }
        }
    }
}
