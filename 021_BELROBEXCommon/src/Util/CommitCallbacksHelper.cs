using System;
using System.Threading;
using System.Threading.Tasks;

namespace BELROBEX.Common.Util
{
    /// <summary>
    /// Interface for CommitCallbacksHelper
    /// </summary>
    public interface ICommitCallbacksHelper
    {
        bool HasPendingCommit { get; }

        /// <summary>
        /// Call this method to request a commit callback to be invoked after a timeout was reached.
        /// </summary>
        /// <param name="forcedCommit">Indicates whether this calls the action right after the call or after the timeout in milliseconds.
        /// Default is to do so after timeout.</param>
        void RequestCommitCallback(bool forcedCommit = false);
    }

    /// <summary>
    /// Helper class to invoke callback methods with a commit timeout.
    /// </summary>
    public class CommitCallbacksHelper : ICommitCallbacksHelper
    {
        private readonly object delayedTaskLock = new object();
        private readonly Action callbackAction;
        private readonly Func<bool> commitPredicate;
        private readonly TimeSpan timeout;

        private CancellationTokenSource cancellationTokenSource;

        public bool HasPendingCommit
        {
            // Read without the lock, so the value may already be outdated when used.
            get { return cancellationTokenSource != null; }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="timeout">Timeout to wait before calling callback</param>
        /// <param name="callbackAction">Callback to be called</param>
        public CommitCallbacksHelper(TimeSpan timeout, Action callbackAction) :
            this(timeout, () => true, callbackAction)
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="timeout">Timeout to wait before calling callback</param>
        /// <param name="predicate">Predicate to check whether the callback should be called or not</param>
        /// <param name="callbackAction">Callback to be called</param>
        public CommitCallbacksHelper(TimeSpan timeout, Func<bool> predicate, Action callbackAction)
        {
            this.timeout = timeout;
            commitPredicate = predicate;
            this.callbackAction = callbackAction;
        }

        /// <summary>
        /// Call this method to request a commit callback to be invoked after a timeout was reached.
        /// </summary>
        /// <param name="forcedCommit">Indicates whether this calls the action right after the call or after the timeout in milliseconds.
        /// Default is to do so after timeout.</param>
        public void RequestCommitCallback(bool forcedCommit = false)
        {
            Logging.Write(KnownTracer.Common, TracingLevel.Debug, $"RequestCommitCallback(force: {forcedCommit}): HasPendingCommit={HasPendingCommit}.");

            // A forced commit runs immediately and cancels any pending delayed one. It bypasses
            // the predicate.
            if (forcedCommit)
            {
                DoCommitCallbacks();
                return;
            }

            // When the predicate is false, nothing is scheduled and any pending callback is kept.
            if (commitPredicate())
            {
                lock (delayedTaskLock)
                {
                    // Each new request cancels the previous delay, so the callback runs only after
                    // a full quiet period of timeout. Example: requests 100 ms apart with a 500 ms
                    // timeout give one call, 500 ms after the last request.
                    var oldCancellationTokenSource = cancellationTokenSource;
                    if (oldCancellationTokenSource != null)
                    {
                        Logging.Write(KnownTracer.Common, TracingLevel.Debug, "RequestCommitCallback() Cancelling previous.");
                        oldCancellationTokenSource.Cancel();
                    }

                    cancellationTokenSource = new CancellationTokenSource();
                    Task.Delay(timeout, cancellationTokenSource.Token).ContinueWith(t =>
                    {
                        // A cancelled delay yields a cancelled task, so superseded requests never
                        // invoke the callback.
                        if (t.IsCompleted && !t.IsCanceled)
                        {
                            DoCommitCallbacks();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Clearing the pending source before calling back means a request made during the callback
        /// schedules a fresh one. The callback runs outside the lock, so calls may overlap.
        /// Callback exceptions are logged and swallowed.
        /// </summary>
        private void DoCommitCallbacks()
        {
            try
            {
                lock (delayedTaskLock)
                {
                    cancellationTokenSource?.Cancel();
                    cancellationTokenSource = null;
                }
            }
            catch (OperationCanceledException)
            {
                return;
            }
            finally
            {
                try
                {
                    callbackAction();
                    Logging.Write(KnownTracer.Common, TracingLevel.Debug, "RequestCommitCallback(): callback executed.");
                }
                catch (Exception e)
                {
                    Logging.LogException(e, KnownTracer.Common);
                    // Swallow
                }
            }
        }
    }
}
