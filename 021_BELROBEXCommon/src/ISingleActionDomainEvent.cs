namespace BELROBEX.Common
{
    /// <summary>
    /// Marks an event that one handler answers: raising it stops at the first handler that
    /// reports it handled the event.
    /// </summary>
    public interface ISingleActionDomainEvent : IDomainEvent
    {
    }
}
