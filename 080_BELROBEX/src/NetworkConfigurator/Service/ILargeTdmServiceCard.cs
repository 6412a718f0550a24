namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// Card that declares its own jitter buffer ceiling on top of the general TDM card contract.
    /// </summary>
    public interface ILargeTdmServiceCard : ITdmServiceCard
    {
        /// <summary>
        /// Maximal jitter buffer size allowed for this card.
        /// </summary>
        int MaxJitterBufferSize { get; }
    }
}
