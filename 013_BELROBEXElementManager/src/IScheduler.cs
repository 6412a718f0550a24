/*
 * Dequeues TItem values and is itself a queue item, so schedulers can be queued.
 */
using System;

namespace BELROBEX.ElementManager
{
    public interface IScheduler<TItem> : IQueueItem where TItem : IQueueItem
    {
        bool TryDequeue(out TItem item);
        bool Any(Func<TItem, bool> predicate = null);
    }
}
