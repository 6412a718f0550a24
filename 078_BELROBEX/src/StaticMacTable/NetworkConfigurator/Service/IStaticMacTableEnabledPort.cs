using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Service
{
    /// <summary>
    /// A port that can hold a static MAC table; the static MAC table add-on configures only these ports of its service.
    /// </summary>
    public interface IStaticMacTableEnabledPort : INCPort
    {
    }
}
