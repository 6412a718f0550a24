/*
 * The smallest queued contract, which only reports whether it has work.
 */
namespace BELROBEX.ElementManager
{
    public interface IQueueItem
    {
        bool HasWork { get; }
    }
}
