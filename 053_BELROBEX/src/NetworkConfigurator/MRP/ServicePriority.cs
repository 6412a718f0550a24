namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Service priority levels the ring protection checks compare a service's priority with: a VLAN
    /// based ring protection service with connections needs at least HighPriority (2, the minimum
    /// the ring protection wizards ask for).
    /// </summary>
    public enum ServicePriority
    {
        HighPriority = 2
    }
}
