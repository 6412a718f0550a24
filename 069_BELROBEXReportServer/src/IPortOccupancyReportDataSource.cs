/*
 * Declares what a port occupancy report reads: element data, connection and service handlers for
 * an address, and all connections and services under a cookie. GetAllServices returns a map from
 * one address to a list of addresses. Property strings are read with a Selection argument.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.UserManagement;
using BELROBEX.ReportServer.ReportServerDevExReport;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using static BELROBEX.NCDefinitions;
using BELROBEX.IocContainer;

namespace BELROBEX.ReportServer
{
    public interface IPortOccupancyReportDataSource
    {
        NetworkElementData GetNetworkElement(Address elementAddress, Cookie cookie, out MethodResult result);
        /// <summary>
        /// Both handler getters take the result by ref, so it must already be assigned.
        /// </summary>
        ConnectionWizardDataHandler GetConnectionData(Address address, ref MethodResult result);
        IServiceWizardDataHandler GetServiceData(Address address, ref MethodResult result);
        ICollection<Address> GetAllConnections(Cookie cookie, out MethodResult result);
        Dictionary<Address, List<Address>> GetAllServices(Cookie cookie, out MethodResult result);
        string GetElementPropertyString(Address address, PropertyName propertyName, Selection select, out MethodResult result);
    }
}
