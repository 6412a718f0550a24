using BELROBEX.Common;
using BELROBEX.LspPingAndTrace;
using System;
using System.Collections.Generic;

namespace BELROBEX.LspPingAndTraceWizard
{
    /// <summary>
    /// The servers' half of RegisteredTypes: the wizard for the network configurator, the
    /// measurements and their results for the network monitor. RegisteredTypes also names the GUI
    /// half's types, so it is built with the GUI library; the servers register these types through
    /// this class (the same names for the same types, so both may be loaded).
    /// </summary>
    public class ServerRegisteredTypes : RegisteredTypesBase
    {
        ///<inheritdoc/>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> result = new Dictionary<string, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                result.Add(LspPingAndTraceWizard.WizardType, typeof(LspPingAndTraceWizard));
            }
            else if (destination == TypeDestination.NetworkMonitorMeasurement)
            {
                result.Add(typeof(LspPingMeasurement).Name, typeof(LspPingMeasurement));
                result.Add(typeof(LspTraceMeasurement).Name, typeof(LspTraceMeasurement));
            }
            else if (destination == TypeDestination.NetworkMonitorResult)
            {
                result.Add(typeof(LspPingResultDetails).Name, typeof(LspPingResultDetails));
                result.Add(typeof(LspTraceResultDetails).Name, typeof(LspTraceResultDetails));
            }
            return result;
        }
    }
}
