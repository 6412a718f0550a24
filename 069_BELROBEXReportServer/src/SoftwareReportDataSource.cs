/*
 * Serves the software report's data needs by forwarding each call to a WCF client held in the
 * shared scripting context, passing that context's cookie with every request.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using PythonTxCare = TXCare_Script.PythonTXCare;

namespace BELROBEX.ReportServer
{
    internal class SoftwareReportDataSource : ISoftwareReportDataSource
    {
        public NetworkElementData GetNetworkElement(Address address, out MethodResult result)
        {
            // Fetches the element at the address through the network configurator client; result
            // carries the outcome of the remote call.
            var context = PythonTxCare.Context;
            return context.WcfNetworkConfiguratorClient.GetNetworkElement(address, context.Cookie, out result);
        }

        /// <summary>
        /// An empty identifier list is passed together with Selection.Measured to request values
        /// in a single call.
        /// </summary>
        public void GetPropertyValues(Address address, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, out MethodResult result)
        {
            var context = PythonTxCare.Context;
            // Configured values come back through the same call and are passed out to the caller
            // alongside the measured ones.
            PythonTxCare.Context.WcfInventoryManagerClient.GetBothPropertyValues(
                address, Selection.Measured, new List<PropertyIdentifier>(), out configuredValues, out measuredValues, context.Cookie, out result);
        }
    }
}
