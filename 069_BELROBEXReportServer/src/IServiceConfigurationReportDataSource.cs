/*
 * Declares what a service configuration report reads: service wizard data for an address, the
 * sticky MAC wizard data, element data, and an address's alarm severity.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Wizard;


namespace BELROBEX.ReportServer
{
    public interface IServiceConfigurationReportDataSource
    {
        /// <summary>
        /// The result is passed by ref and must be assigned first.
        /// </summary>
        IServiceWizardDataHandler GetServiceData(Address address, ref MethodResult result);
        XtranStickyMacWizardData RetrieveStickyMAC(out MethodResult result);
        NetworkElementData GetNetworkElement(Address elementAddress, Cookie cookie, out MethodResult result);

        AlarmSeverity GetState(Address address, out MethodResult result);
    }
}
