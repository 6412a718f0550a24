/*
 * A typed queue where TryDequeue returns success as a bool and gives back the item through an out
 * parameter.
 */
using System;
using System.Collections.Generic;

namespace BELROBEX.ElementManager
{
    public interface IQueue<T> : IQueue where T : IQueueItem
    {
        void Enqueue(T item);
        void EnqueueRange(IEnumerable<T> items);
        bool TryDequeue(out T item);
        bool Any(Func<T, bool> predicate = null);
    }
}
