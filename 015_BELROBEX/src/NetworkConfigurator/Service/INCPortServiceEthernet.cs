using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// A port that an Ethernet-based service (Ethernet, voice) may take: the service wizard offers and
    /// Ethernet.InsertPort accepts only such ports.
    /// </summary>
    public interface INCPortServiceEthernetBase : INCPort
    {
    }

    /// <summary>
    /// A port that an Ethernet service takes; its scenario creator adds it to the service VLAN.
    /// </summary>
    public interface INCPortServiceEthernet : INCPortServiceEthernetBase
    {
    }
}
