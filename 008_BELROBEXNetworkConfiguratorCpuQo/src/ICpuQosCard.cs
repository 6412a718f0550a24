namespace BELROBEX.NetworkConfigurator.CpuQos
{
    /// <summary>
    /// A card whose CPU queues the CPU QoS protocol configures (rate limits and protocol to queue
    /// mappings); the protocol keeps one CpuQosCardProperty per such card.
    /// </summary>
    public interface ICpuQosCard : ICard
    {
    }
}
