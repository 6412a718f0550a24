/*
 * Because a queue is itself a priority item, queues can nest.
 */
namespace BELROBEX.ElementManager
{
    public interface IQueue : IPriorityQueueItem
    {
        bool RemoveItemOnDequeue { get; set; }
        int Count { get; }
    }
}
