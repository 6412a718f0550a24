/*
 * Implements the tunnel report's data source by forwarding to the PythonTXCare helpers.
 * GetConnectionData hands the address and result straight through. GetState takes the current
 * scripting context and asks its network monitor client for the address's state, using the
 * context's cookie.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.ReportServer;
using TXCare_Script;

namespace BELROBEX.ReportServer
{
    public interface ITunnelConfigurationReportDataSource
    {
        ConnectionWizardDataHandler GetConnectionData(Address address, ref MethodResult result);
        AlarmSeverity GetState(Address address, out MethodResult result);
    }

    internal class TunnelConfigurationReportDataSource : ITunnelConfigurationReportDataSource
    {
        public ConnectionWizardDataHandler GetConnectionData(Address address, ref MethodResult result)
        {
            return PythonTXCare.GetConnectionData(address, ref result);
        }

        public AlarmSeverity GetState(Address address, out MethodResult result)
        {
            IScriptingContext ctx = PythonTXCare.Context;

            // The alarm severity is returned directly and the outcome comes back through result.
            return ctx.WcfNetworkMonitorClient.GetState(address, ctx.Cookie, out result);
        }
    }
}
