using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Service
{
    /// <summary>
    /// A service that supports static MAC tables; the static MAC table add-on is supported only on such services.
    /// </summary>
    public interface IStaticMacTableEnabledService : IService
    {
    }
}
