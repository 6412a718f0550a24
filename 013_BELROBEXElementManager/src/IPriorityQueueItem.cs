/*
 * Adds an integer Priority to an item that reports pending work.
 */
namespace BELROBEX.ElementManager
{
    public interface IPriorityQueueItem : IQueueItem
    {
        int Priority { get; }
    }
}
