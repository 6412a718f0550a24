using System.Data;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Service
{
    /// <summary>
    /// A node with MacTable enabled. Provides the generic functionality that allows measuring the current mac table
    /// and configuring the mac limitation number and sticky mac options for nodes that use a compatible CSM.
    /// </summary>
    public interface IMacTableEnabledNode : INode, ILicensedNetworkElement
    {
        /// <summary>
        /// Gets the database table that contains all MACs measured (ServiceNumber, IFName, MacAdress).
        /// </summary>
        /// <param name="resultTable">The derived result table where all mac address are added.</param>
        /// <param name="result">Ref parameter contining the result.</param>
        void FillCurrentMacTable(DataTable resultTable, ref MethodResult result);
    }
}
