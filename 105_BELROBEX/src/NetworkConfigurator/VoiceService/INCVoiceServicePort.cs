using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.VoiceService
{
    /// <summary>
    /// Interface for a port that takes a Voice Service (an FXS port or an Ethernet port of the service).
    /// </summary>
    public interface INCVoiceServicePort : INCPortServiceEthernetBase
    {
    }
}
