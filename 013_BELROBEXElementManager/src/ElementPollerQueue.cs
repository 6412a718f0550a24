using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BELROBEX.Common.Extensions;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Items are kept in a set, so adding the same item twice keeps one copy, and ties in priority
    /// come out in no fixed order.
    /// </summary>
    [DebuggerDisplay("StrictPriorityQueue {Count} work items")]
    public class StrictPriorityQueue<T> : IQueue<T> where T : IPriorityQueueItem
    {
        /// <summary>
        /// Items of this queue.
        /// </summary>
        private readonly HashSet<T> items = new HashSet<T>();

        /// <summary>
        /// Should Dequeue() remove the object from the queue?
        /// </summary>
        public bool RemoveItemOnDequeue { get; set; } = true;

        /// <summary>
        /// Priority of this queue.
        /// </summary>
        public int Priority { get; }

        public bool HasWork
        {
            get { return this.Any(i => i.HasWork); }
        }

        public int Count
        {
            get
            {
                // When items are queues, Count is the sum of their counts; if not, it is the
                // number of items that have work.
                List<IQueue> subQueues = this.items.OfType<IQueue>().ToList();
                if (subQueues.Any())
                {
                    return subQueues.Sum(q => q.Count);
                }

                return this.items.Count(i => i.HasWork);
            }
        }

        public StrictPriorityQueue() : this(0)
        {
        }

        public StrictPriorityQueue(int prio)
        {
            Priority = prio;
        }

        public void Enqueue(T item)
        {
            this.items.Add(item);
        }

        public void EnqueueRange(IEnumerable<T> items)
        {
            this.items.AddRange(items);
        }

        public bool TryDequeue(out T item)
        {
            // Lowest Priority value comes first; items with no work are skipped. A null check on
            // item relies on T being a reference type.
            item = this.items.OrderBy(i => i.Priority).FirstOrDefault(i => i.HasWork);
            if (item == null)
            {
                return false;
            }
            if (this.RemoveItemOnDequeue)
            {
                this.items.Remove(item);
            }
            return true;
        }

        /// <summary>
        /// Returns true when at least one item in this queue satisfies the provided filter.
        /// </summary>
        /// <param name="predicate">
        /// If not null, filtering expression used. When null, any queue item will satisfy the check.
        /// </param>
        public bool Any(Func<T, bool> predicate = null)
        {
            if (predicate == null)
            {
                return this.items.Count > 0;
            }

            return this.items.Count(predicate) > 0;
        }
    }
    
    /// <summary>
    /// FIFO order. With RemoveItemOnDequeue false, TryDequeue returns the head item and moves it to the back.
    /// </summary>
    [DebuggerDisplay("RoundRobinQueue {Count} work items")]
    public class RoundRobinQueue<T> : IQueue<T> where T : IQueueItem
    {
        /// <summary>
        /// Items of this queue.
        /// </summary>
        private readonly Queue<T> queue = new Queue<T>();

        /// <summary>
        /// Should Dequeue() remove the object from the queue?
        /// </summary>
        public bool RemoveItemOnDequeue { get; set; } = true;

        /// <summary>
        /// Priority of this queue.
        /// </summary>
        public int Priority { get; }

        public bool HasWork
        {
            get { return this.Any(i => i.HasWork); }
        }

        public int Count
        {
            get
            {
                List<IQueue> subQueues = this.queue.OfType<IQueue>().ToList();
                if (subQueues.Any())
                {
                    return subQueues.Sum(q => q.Count);
                }

                return this.queue.Count(i => i.HasWork);
            }
        }

        public RoundRobinQueue() : this(0)
        {
        }

        public RoundRobinQueue(int prio)
        {
            Priority = prio;
        }

        public void Enqueue(T item)
        {
            this.queue.Enqueue(item);
        }
        
        public void EnqueueRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                this.queue.Enqueue(item);
            }
        }

        public bool TryDequeue(out T item)
        {
            if (this.queue.Count == 0)
            {
                item = default;
                return false;
            }
            
            // Unlike StrictPriorityQueue, the head is returned even when it has no work.
            item = this.queue.Dequeue();
            if (!this.RemoveItemOnDequeue)
            {
                this.queue.Enqueue(item);
            }

            return true;
        }

        /// <summary>
        /// Returns true when at least one item in this queue satisfies the provided filter.
        /// </summary>
        /// <param name="predicate">
        /// If not null, filtering expression used. When null, any queue item will satisfy the check.
        /// </param>
        public bool Any(Func<T, bool> predicate = null)
        {
            if (predicate == null)
            {
                return this.queue.Count > 0;
            }

            return this.queue.Count(predicate) > 0;
        }
    }
    
    /// <summary>
    /// Picks a queue from TQueue, then an item from it. Queues are never taken out of the
    /// scheduler, so the same queue can be picked again.
    /// </summary>
    [DebuggerDisplay("Scheduler {Count} work items")]
    public class Scheduler<TQueue, TItem> : IScheduler<TItem>, IQueueItem where TQueue : IQueue<IQueue<TItem>>, new() where TItem : IQueueItem
    {
        /// <summary>
        /// Collection of queues of queues that drives this scheduler.
        /// </summary>
        private readonly TQueue queues = new TQueue();

        public bool HasWork
        {
            get { return this.Any(i => i.HasWork); }
        }

        public int Count
        {
            get { return this.queues.Count; }
        }

        public Scheduler(params IQueue<TItem>[] queues)
        {
            // Must be set before the queues are added so that the sub-queues stay registered
            // when dequeued.
            this.queues.RemoveItemOnDequeue = false;
            foreach (IQueue<TItem> queue in queues)
            {
                this.queues.Enqueue(queue);
            }
        }

        public bool TryDequeue(out TItem element)
        {
            while (this.queues.TryDequeue(out IQueue<TItem> nextQueue))
            {
                // Queues are tried in turn while any queue still has work.
                if (nextQueue.TryDequeue(out element))
                {
                    return true;
                }
                if (!this.HasWork)
                {
                    break;
                }
            }

            element = default;
            return false;
        }

        /// <summary>
        /// Returns true when at least one item in this scheduler or a descendant queue has
        /// work, according to the provided filter.
        /// </summary>
        /// <param name="predicate">
        /// If not null, filtering expression used. When null, any queue item will satisfy the check.
        /// </param>
        public bool Any(Func<TItem, bool> predicate = null)
        {
            // When predicate is null, each sub-queue answers whether it holds any item at all.
            return this.queues.Any(q => q.Any(predicate));
        }
    }
}
