/*
 * Queue that writes log lines through Logger.Write on a background task. Error lines are the
 * exception: they are written on the caller's thread before Enqueue returns. The worker drains the
 * queue and then waits on an auto-reset event, which Enqueue sets for non-error lines. Every drain
 * runs under one lock, so the caller and the worker never write at the same time, and lines leave
 * in queue order.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Collections.Generic;
using System.Threading;
using System.Collections.Concurrent;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Threading.Tasks;

namespace BELROBEX.Common
{
    public struct QueuedLogLine
    {
        public string Message { get; set; }
        public TracingLevel Level { get; set; }
        public KnownTracer Tracer { get; set; }

        /// <summary>
        /// Categories are built on each read from Logging's lookups, level first, matching what
        /// Logging.Write sends.
        /// </summary>
        public ICollection<string> Categories
        {
            get
            {
                return new[] { Logging.TranslateTracerLevel(Level), Logging.TranslateTracerName(Tracer) };
            }
        }

    }

    public class LoggingItemQueue
    {
        private readonly object syncLock = new object();
        private readonly AutoResetEvent signal = new AutoResetEvent(false);
        private readonly ConcurrentQueue<QueuedLogLine> queue = new ConcurrentQueue<QueuedLogLine>();

        public LoggingItemQueue()
        {
            Task.Factory.StartNew(DequeueWorker);
        }

        public void Enqueue(QueuedLogLine item)
        {
            this.queue.Enqueue(item);

            // An Error drain also writes every earlier line still queued, so order is kept.
            if ( item.Level == TracingLevel.Error)
            {
                this.SynchronousFlush();
            }
            else
            {
                this.signal.Set();
            }
            
        }

        private void DequeueWorker()
        {
            while (true)
            {
                this.SynchronousFlush();
                // The worker drains before its first wait to pick up lines queued before it
                // started. Several Sets before a wake collapse into one wake-up, and the drain
                // still empties the whole queue.
                this.signal.WaitOne();
            }
        }

        private void SynchronousFlush()
        {
            lock (syncLock)
            {
                QueuedLogLine queuedLogLine;
                while (queue.TryDequeue(out queuedLogLine))
                {
                    this.Handle(queuedLogLine);
                }
            }
        } 

        private void Handle(QueuedLogLine item)
        {
            Logger.Write(item.Message, item.Categories);
        }

    }
}
