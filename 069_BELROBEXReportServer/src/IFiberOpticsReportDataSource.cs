/*
 * Declares the lookups a fiber optics report needs: a network element's data and one of its
 * properties as a string.
 */
using System;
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
    public interface IFiberOpticsReportDataSource
    {
        /// <summary>
        /// The cookie is passed along with the address; the outcome comes back through the out
        /// result.
        /// </summary>
        NetworkElementData GetNetworkElement(Address elementAddress, Cookie cookie, out MethodResult result);
        String GetElementPropertyString(Address address, PropertyName propertyName, out MethodResult result);
    }
}
