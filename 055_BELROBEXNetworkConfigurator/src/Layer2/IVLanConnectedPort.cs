using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Layer2
{
    /// <summary>
    /// class describing a port that is part of a vlan
    /// </summary>
    public interface IVLanConnectedPort : INCPort
    {
      /// <summary>
      /// True if this port is an end point of the vlan.
      /// </summary>
      bool IsVirtualLanEndPort { get; }
    }
}
