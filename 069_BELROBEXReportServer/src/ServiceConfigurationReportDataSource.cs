/*
 * Supplies the report's service data by forwarding each call to the static PythonTXCare scripting
 * entry point or to the WCF clients held in its Context. It adds no logic or caching of its own,
 * and each result comes straight from those calls.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.ReportServer
{
    class ServiceConfigurationReportDataSource : IServiceConfigurationReportDataSource
    {
        #region IServiceConfigurationReportDataSource Members
        public IServiceWizardDataHandler GetServiceData(Address address, ref MethodResult result)
        {
            return TXCare_Script.PythonTXCare.GetServiceData(address, ref result);
        }

        public XtranStickyMacWizardData RetrieveStickyMAC(out MethodResult result)
        {
            return TXCare_Script.PythonTXCare.RetrieveStickyMAC(out result);
        }

        public NetworkElementData GetNetworkElement(
            Address elementAddress,
            Cookie cookie,
            out MethodResult result)
        {
            return TXCare_Script.PythonTXCare.Context.WcfNetworkConfiguratorClient.GetNetworkElement(elementAddress, cookie, out result);

        }

        /// <summary>
        /// Unlike GetNetworkElement, which passes on the caller's cookie, the state query sends the
        /// cookie stored in the scripting context.
        /// </summary>
        public BELROBEX.Common.AlarmSeverity GetState(Address address, out MethodResult result)
        {
            TXCare_Script.IScriptingContext Context = TXCare_Script.PythonTXCare.Context;
            return Context.WcfNetworkMonitorClient.GetState(address, Context.Cookie, out result);
        }

        #endregion

    }
}
