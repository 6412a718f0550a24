/*
 * Declares the link configuration report's data access. A service wizard data handler is fetched
 * first, and the report then passes it to the two link usage methods, which take no result
 * argument. Other members return the configured links and the state of one link.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Links;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using static BELROBEX.NCDefinitions;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.IocContainer;

namespace BELROBEX.ReportServer
{
    public interface ILinkConfigurationReportDataSource
    {
        /// <summary>
        /// The result is passed by ref, so the caller must assign it before the call.
        /// </summary>
        IServiceWizardDataHandler RetrieveLinkConfigurationDataHandler(ref MethodResult result);
        List<LinkData> RetrieveAllConfiguredLinks(out MethodResult result);
        List<LinkAddress> GetAllKnownLinksWithUsage(IServiceWizardDataHandler dataHandler);
        LinkUsage GetLinkUsageForLink(IServiceWizardDataHandler dataHandler, LinkAddress address);
        IServiceWizardDataHandler GetServiceData(Address address, ref MethodResult result);
        PropertyData GetLinkState(LinkAddress address, out MethodResult result);
    }
}
