/*
 * Declares what a hardware inventory report reads for an address: the element's data and a status
 * string chosen by a property string.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.UserManagement;
using BELROBEX.ReportServer.ReportServerDevExReport;
using BELROBEX.NetworkConfigurator;
using static BELROBEX.NCDefinitions;
using BELROBEX.IocContainer;

namespace BELROBEX.ReportServer
{
    public interface IHardwareInventoryReportDataSource
    {
        NetworkElementData GetNetworkElement(Address address, out MethodResult result);
        /// <summary>
        /// Any failure is reported only through the out result, not through the returned string.
        /// </summary>
        string GetNetworkElementStatus(Address address, string propertyString, out MethodResult result);
    }
}
