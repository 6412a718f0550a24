/*
 * The values are implicit, 0 to 4, so reordering the members changes their numbers.
 */
namespace BELROBEX.ElementManager
{
    public enum PollingMode
    {
        Normal,
        WritableOnly,
        WritableOnlyQuick,
        QuickPoll,
        Invalidate
    }
}
