using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    /// <summary>
    /// A port that can take part in IGMP snooping (the link aggregation port and the N50xx ports name it).
    /// </summary>
    public interface IIGMPSnoopingPort : INCPort
    {
    }
}
