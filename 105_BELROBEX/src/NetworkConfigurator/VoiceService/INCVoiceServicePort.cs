using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.VoiceService
{
    /// <summary>
    /// Interface for a port that takes a Voice Service (an FXS port or an Ethernet port of the service). The
    /// service is an Ethernet service on a VLAN, so its ports take the Ethernet ports' VLAN tag/untag
    /// configuration and user VLAN (ServiceWizardEthernetBase).
    /// </summary>
    public interface INCVoiceServicePort : INCPortServiceEthernet
    {
    }
}
