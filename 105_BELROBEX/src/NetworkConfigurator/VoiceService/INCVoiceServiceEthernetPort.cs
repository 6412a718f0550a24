namespace BELROBEX.NetworkConfigurator.VoiceService
{
    /// <summary>
    /// Interface for the Voice Service on an Ethernet Port (the IP phones' and the SIP server's side).
    /// </summary>
    public interface INCVoiceServiceEthernetPort : INCVoiceServicePort
    {
    }
}
