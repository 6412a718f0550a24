using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.MSTP
{
    /// <summary>
    /// Interface functions specific for MSTP ports
    /// </summary>
    public interface IMstpPort : INCPort
    {
        /// <summary>
        /// gets default path cost
        /// </summary>
        /// <param name="service"></param>
        /// <param name="dataTable"></param>
        /// <returns></returns>
        int GetDefaultPathCost(IService service = null, System.Data.DataTable dataTable = null);
    }
}
