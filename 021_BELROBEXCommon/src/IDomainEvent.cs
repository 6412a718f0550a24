namespace BELROBEX.Common
{
    /// <summary>
    /// Marks an event that is raised to its registered IDomainEventHandler objects.
    /// </summary>
    public interface IDomainEvent
    {
    }
}
