/*
 * Declares the software report's reads: an element's data and its configured and measured property
 * lists.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.UserManagement;
using BELROBEX.ReportServer.ReportServerDevExReport;
using BELROBEX.NetworkConfigurator;
using BELROBEX.IocContainer;

namespace BELROBEX.ReportServer
{
    public interface ISoftwareReportDataSource
    {
        NetworkElementData GetNetworkElement(Address address, out MethodResult result);
        /// <summary>
        /// Returns nothing directly; both property lists and the outcome come back through out
        /// parameters.
        /// </summary>
        void GetPropertyValues(Address address, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, out MethodResult result);

    }
}
